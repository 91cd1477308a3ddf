/*
 * Title menu: Play requests an interstitial for this object, OnInterstitialClosed then loads the
 * empty scene, and Quit exits.
 */
using UnityEngine;

public class TitleScreenBH : MonoBehaviour
{
	public AdManager ADMGR;

	// Use this for initialization
	void Start ()
	{
	}

	private void BTN_Play(){
		St.Log("BTN_Play");
		ADMGR.ShowInterstitial( this.gameObject ) ;

	}

	private void OnInterstitialClosed(){
		Application.LoadLevel("EmptyScene");
	}
	
	private void BTN_Quit(){
		Application.Quit();
	}

}
