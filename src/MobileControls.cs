using UnityEngine;

public class MobileControls : MonoBehaviour {

	void Awake(){
		
		CarDynamics cd = GetComponent<CarDynamics>();
		// Needs CarDynamics on this same GameObject and switches it to mobile input.
		cd.controller = CarDynamics.Controller.mobile;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
