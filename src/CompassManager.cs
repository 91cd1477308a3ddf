/*
 * Draws an arrow that turns toward the Arch-tagged object relative to the car's heading on the XZ
 * plane.
 */
using UnityEngine;

public class CompassManager : MonoBehaviour
{
	public int arrowSize;
	public Texture arrow;
	private GameObject car;
	private GameObject arch;
	private Rect rect;
	private Vector2 pivot;
	private float angle;
	
	void Awake()
	{
		car = GameObject.FindGameObjectWithTag("Car");
		// This object's x and y are read as screen fractions, with y flipped for GUI's top-down
		// origin; the box is a square a tenth of the screen wide.
		rect = new Rect(transform.position.x * Screen.width, (1 - transform.position.y) * Screen.height, Screen.width / 10, Screen.width / 10);
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
	
	void Update()
	{
		arch = GameObject.FindGameObjectWithTag("Arch");
		if (arch != null)
		{
			// figure out the angle
			Vector2 carPos = new Vector2(car.transform.position.x, car.transform.position.z);
			Vector2 archPos = new Vector2(arch.transform.position.x, arch.transform.position.z);
			
			Vector2 carDir = new Vector2(car.transform.forward.x, car.transform.forward.z).normalized;
			Vector2 archDir = (archPos - carPos).normalized;
			
			// Example: a car facing +x (0 degrees) with the arch due +z (90 degrees) gives -90.
			// With no arch found, the last angle stays.
			angle = (Mathf.Atan2(carDir.y, carDir.x) - Mathf.Atan2(archDir.y, archDir.x)) * Mathf.Rad2Deg;
		}
	}
	
	void OnGUI()
	{
		GUIUtility.RotateAroundPivot (angle, pivot);
		GUI.DrawTexture (rect, arrow);
	}
}
