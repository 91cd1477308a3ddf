/*
 * Counts the static timeLeft down from startingSeconds and shows it as mm:ss in this object's
 * GUIText. From ten whole seconds left, FlashingCR fades the text to red and pulses it; at the
 * end, TimeOutCR holds zero, shows the out-of-time text and, if timeLeft is still zero three
 * seconds later, goes to the main menu.
 */
using UnityEngine;
using System.Collections;

public class TimerScript : MonoBehaviour {
	
	public float startingSeconds;
	public static float timeLeft;
	string minutes;
	string seconds;
	Color origColor;
	Color invisColor;
	Color redColor;
	bool flashing = false;
	GameObject outOfTimeText;

	// Use this for initialization
	void Start () {
		outOfTimeText = GameObject.Find("OutOfTimeText");
		outOfTimeText.SetActive(false);
		timeLeft = startingSeconds;
		guiText.fontSize = Screen.width/18;
		origColor = guiText.color;
		redColor = new Color(0.933f,0.365f,0.365f,1);
		invisColor = redColor;
		invisColor.a = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(!flashing){
			guiText.color = origColor;
		}
		
		// The floor test stops the count early: at 1.02 with a 0.03 step, floor(0.99) is 0, so the
		// timeout starts with time still above zero.
		if(Mathf.Floor(timeLeft - Time.deltaTime) > 0){
			outOfTimeText.SetActive(false);
			timeLeft -= Time.deltaTime;
		}else if(!outOfTimeText.activeSelf){
			StartCoroutine("TimeOutCR");
		}
		
		minutes = Mathf.Floor(timeLeft/60).ToString("00");
		seconds = (Mathf.Floor(timeLeft % 60)).ToString("00");
		
		guiText.text = minutes + ":" + seconds;
		
		// At 10.9 the floor is 10, so flashing starts; the zero check keeps it off after a
		// timeout.
		if(Mathf.Floor(timeLeft) < 11 && !flashing && timeLeft != 0){
			flashing = true;
			StartCoroutine("FlashingCR");
		}
	}
	
	IEnumerator TimeOutCR () {
		timeLeft = 0;
		StopCoroutine("FlashingCR");
		flashing = false;
		guiText.color = redColor;
		outOfTimeText.SetActive(true);
		yield return new WaitForSeconds(3);
		if(timeLeft == 0){
			FinishTransition.DoTransitionTo("MainMenuWEB");
		}else{
			outOfTimeText.SetActive(false);
		}
	}
	
	IEnumerator FlashingCR (){
		if(!flashing){
			guiText.color = origColor;
		}
		while(guiText.color.r < 0.95f){
			guiText.color = Color.Lerp(guiText.color, redColor, 7*Time.deltaTime);
			yield return null;
		}
		
		guiText.color = redColor;
		while (flashing){
			
			// If timeLeft climbs above ten whole seconds, the color resets and every coroutine
			// here stops, including a pending timeout.
			if(Mathf.Floor(timeLeft) > 10){
				guiText.color = origColor;
				flashing = false;
				StopAllCoroutines();
			}
			while(guiText.color.a > 0.05f){
				guiText.color = Color.Lerp(guiText.color, invisColor, 7*Time.deltaTime);
				yield return null;
			}
			
			guiText.color = invisColor;
			while(guiText.color.a < 0.95f){
				guiText.color = Color.Lerp(guiText.color, redColor, 7*Time.deltaTime);
				yield return null;
			}
			
			guiText.color = redColor;
		}
	}
}
