/*
 * Shows the stored hi-score on this label, or hides the object if none exists.
 */
using UnityEngine;

public class HiScoreLabel : MonoBehaviour {

	
	void Awake () {
		
		if(!PlayerPrefs.HasKey("DubaiHiScore")){
			gameObject.SetActive(false);
		}
		else{
			gameObject.GetComponent<UILabel>().text = "Hi-Score: "+PlayerPrefs.GetInt("DubaiHiScore", 0);
		}
		
	}
}
