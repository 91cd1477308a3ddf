/*
 * Cycles a label through "Loading" with zero to three dots, advancing one step each time 0.2
 * seconds of frame time accumulate.
 */
using UnityEngine;

public class LoadingPanelBH : MonoBehaviour {

	UILabel m_Label;
	int dotcounter = 0;
	float f_elapsed = 0f;

	float f_goal = 0.2f;
	
	void Awake(){
		m_Label = GetComponent<UILabel>();
		gameObject.SetActive(false);
	}
	
	
	// Update is called once per frame
	void Update () {
		if(f_elapsed < f_goal){
			f_elapsed += Time.deltaTime;	
		}
		else{
			f_elapsed = 0f;

			dotcounter++;

			string str = "Loading";

			// A fourth step wraps back to plain "Loading" with no dots.
			if(dotcounter == 4){
				dotcounter = 0;
			}

			if(dotcounter > 0){
				for(int i=0; i<dotcounter; i++){
					str += ".";
				}
			}

			m_Label.text = str;
		}
	}
}
