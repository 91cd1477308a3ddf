/*
 * Shows a reset button while the object is rolled far over and slow along z; once the static
 * busted flag is set, it shows the wasted text and hands the main menu scene to FinishTransition
 * three seconds later. The respawn event runs TiltMonitor, which restores driving and puts the
 * body, stopped and upright, at the stored checkpoint.
 */
using UnityEngine;
using System.Collections;

public class RespawnManager : MonoBehaviour {
	
	bool tilted;
	Drivetrain DT;
	CarDamage CD;
	GameObject wastedText;
	public GameObject resetButton;

	public static bool busted;

	// Use this for initialization
	void Start () {
		busted = false;
		resetButton.SetActive(false);
		DT = GameObject.FindGameObjectWithTag("Car").GetComponent<Drivetrain>();
		CD = GameObject.FindGameObjectWithTag("Car").GetComponent<CarDamage>();
		wastedText = GameObject.Find("WastedText");
		wastedText.SetActive(false);
		EventManager.OnCarRespawn += RespawnIt;
	}
	
	// Update is called once per frame
	void Update () {
		// Euler z lies in 0 to 360, so 50 to 310 means over 50 degrees off upright either way; 320
		// counts as upright.
		if(transform.eulerAngles.z > 50 && transform.eulerAngles.z < 310 && Mathf.Abs(rigidbody.velocity.z) < 5){
			tilted = true;
			resetButton.SetActive(true);
		}else{
			if(busted){
				// The shown text marks the game-over coroutine as already started.
				if(!wastedText.activeSelf){
					StartCoroutine("GameOverCR");
				}
			}else{
				tilted = false;
				resetButton.SetActive(false);
			}
		}
	}

	IEnumerator TiltMonitor (){
		busted = false;
		tilted = false;
		DT.enabled = true;
		CD.adjustedThrottle = 1;

		transform.rigidbody.velocity = Vector3.zero;
		transform.localPosition = ArchManager.checkpointPosition;

		transform.eulerAngles = Vector3.zero;
		resetButton.SetActive(false);
		yield return null;
	}

	IEnumerator GameOverCR () {
		wastedText.SetActive(true);
		yield return new WaitForSeconds(3);
		FinishTransition.DoTransitionTo("MainMenuWEB");
	}

	void RespawnIt () {
		StartCoroutine("TiltMonitor");
	}
	void OnDestroy () {
		EventManager.OnCarRespawn -= RespawnIt;
	}

}
