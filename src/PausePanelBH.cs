/*
 * Pause overlay shown by scaling its transform to one and enabling the sibling background; opening
 * freezes game time, and resuming or leaving restores it.
 */
using UnityEngine;

public class PausePanelBH : MonoBehaviour {
	
	UIPanel m_Panel;
	UIWidget m_BGalpha;

	SoundController m_SFXCNT;

	void Awake(){
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_BGalpha = transform.parent.Find("BGalpha").GetComponent<UIWidget>();

		m_SFXCNT = GameObject.Find("Toyota").GetComponent<SoundController>();
		
		Toggle(false);
	}
	
	private void Toggle(bool _b){
		m_BGalpha.enabled = _b;
		transform.localScale = _b ? Vector3.one : Vector3.zero;
	}
	
	private void Activate(){
		Toggle(true);
		Time.timeScale = 0;
	}
	
	private void BTN_Resume(){
		Toggle(false);
		Time.timeScale = 1;
	}
	
	private void BTN_Menu(){
		// Reset first, because the time scale is global and carries into the loaded scene.
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
}
