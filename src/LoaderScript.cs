/*
 * Loads MainScene as soon as this object starts.
 */
using UnityEngine;

public class LoaderScript : MonoBehaviour
{
	
	private void Start()
	{
		Application.LoadLevel("MainScene");
	}
}
