// Stand-in for the car physics asset-store package (CarDynamics, Drivetrain, CarDamage,
// SoundController), with only the members the game's scripts use. Not the package's code: the car
// is moved by its Rigidbody's velocity alone.
using UnityEngine;

public class CarDynamics : MonoBehaviour {
	public enum Controller { keyboard, mobile }
	public Controller controller;
}

public class Drivetrain : MonoBehaviour {}

public class CarDamage : MonoBehaviour {
	public float adjustedThrottle = 1;
}

public class SoundController : MonoBehaviour {
	public AudioSource crashHiSpeedSource;
	public AudioSource crashLowSpeedSource;
}
