/*
 * Drives a scene's ad requests through ADCP's static methods and shows square ads through a
 * SquareAdBH found by the tag "squareAD". With no internet connection, Start sets that square to
 * its default and stops. Otherwise it sets b_Wait4ADCP. Update then waits until ADCP is ready to
 * load, requests an interstitial and a square when needed, and polls each frame until a square is
 * loaded so it can set it up. A PlayerPrefs "AdStatus" of 1 skips loading and ends the square
 * wait. Interstitial outcomes reach callers as an OnInterstitialClosed message.
 */
using UnityEngine;

using CYRETIX;

public class AdManager : MonoBehaviour {
	public SquareAdBH m_SQ;
	private SquareAdBH m_Bnr;
	
	public bool b_Wait4ADCP;
	public bool b_HasBanner;
	public bool b_AutoShowBanner;
	bool b_LoadingBanner;

	public bool b_NeedSquare;
	public bool b_AutoShowSquare;
	bool b_LoadingSquare;

	public bool b_NeedInterstitial;
	bool b_LoadingInterstitial;

	bool b_InterstitialShown;

	static AdManager mgr;

	void Awake() {
		mgr = this;
	}

	void FindSQ() {
		m_SQ = GameObject.FindWithTag("squareAD") ? GameObject.FindWithTag("squareAD").GetComponent<SquareAdBH>() : null;
	}

	void Start () {
		FindSQ();
		if(!ConnectionMGR.HasInternet) {
			St.Log("AdManager No connection!");
			if(m_SQ != null) {
				m_SQ.SetDefault();
			}
			return;
		}
		b_Wait4ADCP = true;
	}

	void Update () {
		if(b_Wait4ADCP && ADCP.IsReadyToLoad()) {

			// Cleared before requesting, so the requests run only once per wait.
			b_Wait4ADCP = false;
			if (PlayerPrefs.GetInt("AdStatus", 0) != 1) {
				ADCP.Log("ADCP.IsReady() Loading ads!");
				
				if(b_NeedInterstitial) {
					if(!ADCP.HasInterstitialAd()) {
						b_LoadingInterstitial = true;
						ADCP.LoadInterstitialAd();
					}					
					else ADCP.Log("ADCP.HasInterstitialAd!");
				}
				
				if(b_NeedSquare) {
					// Without a square holder, the square is dropped for the rest of the scene.
					if(m_SQ == null) {
						b_NeedSquare = false;
						return;
					}
					ADCP.Log ("LoadSquare");
					b_LoadingSquare = true;
					ADCP.LoadSquareAd();
				}
			}
		}
		if(b_LoadingSquare) {
			if(PlayerPrefs.GetInt("AdStatus", 0) == 1) {
				b_LoadingSquare = false;
			}
			if(ADCP.HasSquareAd()) {
				b_LoadingSquare = false;
				// The object is switched on for Setup and switched off again unless the square
				// should show at once.
				m_SQ.gameObject.SetActive(true);
				m_SQ.Setup(ADCP.GetSquareTexture(), ADCP.GetSquareURL());
				if(b_AutoShowSquare) {
					m_SQ.Toggle(true);
				}
				else {
					m_SQ.gameObject.SetActive(false);
				}
			}
		}		
	}
	
	void ToggleBanner(bool b) {
		if(b_HasBanner) {
			m_Bnr.Toggle(b);
		}
	}
	
	public void ToggleSquare(bool b) {
		if(b_NeedSquare) {
			if(b) {
				m_SQ.gameObject.SetActive(b);
				m_SQ.Toggle(b);
			}
			else {
				// Hiding queues a fresh square with auto-show off, so the next loaded square is
				// set up but kept hidden.
				b_AutoShowSquare = false;
				ADCP.LoadSquareAd();
				b_LoadingSquare = true;
				m_SQ.Toggle(b);
				m_SQ.gameObject.SetActive(b);
			}
		}
	}
	
	void HasSquare(GameObject go) {
		go.BroadcastMessage("SetSquareAdStatus", (PlayerPrefs.GetInt("AdStatus", 0) == 0));
	}

	public bool HasInterstitial() {
		return ADCP.HasInterstitialAd();
	}
	
	void ShowInterstitialAd() {
		ShowInterstitial(null);
	}

	public void ShowInterstitial(GameObject go=null) {
		// Only the first successful show per AdManager gets past here, as nothing in this class
		// clears the flag again.
		if(b_InterstitialShown) return;
		if(!b_NeedInterstitial) {
			ADCP.Log ("Can't Show Interstitial - b_NeedInterstitial is false!");
			if(go != null) {
				go.BroadcastMessage("OnInterstitialClosed");
			}
			else {
				BroadcastMessage("OnInterstitialClosed");
			}
			return;
		}
		if(ADCP.HasInterstitialAd()) {
			ADCP.Log("AdController SHOWInterstitial");
			b_InterstitialShown = true;
			if(go == null) {
				// Passes its own GameObject as the target, so ADCP sends the close message back
				// here.
				ADCP.ShowInterstitialAd(gameObject);
			}
			else {
				ADCP.ShowInterstitialAd(go);
			}
		}
		else {
			ADCP.Log("AdController No Interstitial found! :(");
			if(go != null) {
				go.BroadcastMessage("OnInterstitialClosed");
			}
			else {
				BroadcastMessage("OnInterstitialClosed");
			}
		}
	}
}
