using UnityEngine;

/// <summary>
/// Button handlers are private and called by name; URLs are set in the inspector.
/// </summary>
public class PhoneBTNs : MonoBehaviour {

	public string URL_GPlay;
	public string URL_IOS;
	public string URL_Amazon;
	public string URL_WP8;

	// Use this for initialization
	void Start () {
	}
	
	private void GPlayBTN(){
		Application.OpenURL(URL_GPlay);
	}

	private void IOSBTN(){
		Application.OpenURL(URL_IOS);
	}
	
	private void AmazonBTN(){
		Application.OpenURL(URL_Amazon);
	}

	private void WP8BTN(){
		Application.OpenURL(URL_WP8);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
