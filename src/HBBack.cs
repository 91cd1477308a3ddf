using UnityEngine;

public class HBBack : MonoBehaviour {
	/// <summary>
	/// The health bar value.
	/// </summary>
	public static float barDisplay;
}
