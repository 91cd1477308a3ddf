/*
 * Clickable ad that shows a texture over a background ten percent larger and opens its URL on
 * click; Toggle keeps it hidden when ads are turned off or before Setup has run.
 */
using UnityEngine;

public class SquareAdBH : MonoBehaviour {

	/// <summary>
	/// The default image.
	/// </summary>
	public Texture2D t_DefaultImage;
	protected Texture2D tImage;
	protected string sURL;

	public bool b_Setup;
	public bool b_Shown;

	public UIWidget BG;
	
	/// <summary>
	/// The AD image.
	/// </summary>
	public UITexture AD;
	
	Rect PI;
	
	protected virtual void Awake(){
		
		AD = transform.Find("AD").GetComponent<UITexture>();
		BG = transform.Find("BG").GetComponent<UIWidget>();
		
		// Ensures a collider exists, since Setup and Toggle use it unconditionally.
		if(GetComponent<BoxCollider>() == null){
			gameObject.AddComponent<BoxCollider>();
		}
		
		GetComponent<BoxCollider>().isTrigger = true;
	
	}
	
	// Use this for initialization
	void Start () {
		SetDefault();
	}
	
	public void SetDefault(){


		St.Log("SquareAdBH SetDefault");
		this.Setup(t_DefaultImage, MoreGamesBTN.sURL);
	}
	
	public virtual void Setup(Texture2D t2d, string url){
		
		tImage = t2d;
		sURL = url;
		
		if(tImage != null){
			AD.mainTexture = tImage;
		}
		
		// For example, a 200 by 100 ad gives a 220 by 110 background; the cast truncates.
		BG.width = (int)(AD.width * 1.10f);
		BG.height = (int)(AD.height * 1.10f);
		
		GetComponent<BoxCollider>().size = new Vector3( AD.width, AD.height, 1f );
		
		b_Setup = true;
		
	}
	
	void OnClick(){
		AdClick();
	}
	
	protected virtual void AdClick(){
		St.Log("Ad clicked!");
		
		Application.OpenURL(sURL);
	}
	
	public virtual void Toggle(bool b){
		
		// A stored AdStatus of 1 forces hiding whatever was requested.
		if( PlayerPrefs.GetInt("AdStatus", 0) == 1 ){
			b = false;
		}
		
		if(!b_Setup){
			b = false;
		}
		
		BG.enabled = b;
		AD.enabled = b;
		GetComponent<BoxCollider>().enabled = b;
		b_Shown = b;
	}
	
}
