/*
 * Connects the AdMob plugin to the Ad_Base status lists for banners and interstitials. Awake lists
 * both types as Asleep and marks the network ready to load at once. Start initialises the plugin
 * with the static IDs, so they must be set before then. Load and LoadInterstitial mark a type
 * Loading and request it. The agent events then set it to Loaded on success or Tried on failure,
 * which ADCP's done-loading count waits on. Event handlers stay attached only while the component
 * is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using CYRETIX;

public class Ad_Admob : Ad_Base {
	public static string BannerID = string.Empty;
	public static string InterstitialID = string.Empty;
	private AdmobAd.BannerAdType m_Banner;

	private AdmobAdAgent m_Agent;

	void Awake() {
		l_AdTypes = new List<AdType>();
		l_AdTypes.Add(AdType.Banner);
		l_AdTypes.Add(AdType.Interstitial);
		PrepareStatuses();
		b_ReadyToLoad = true;
	}

	void Start () {
		AdmobAd.Instance().Init(BannerID, InterstitialID);
	}

	void OnEnable() {
		AdmobAdAgent.OnReceiveAd 						+= OnReceiveBanner;
		AdmobAdAgent.OnFailedToReceiveAd 				+= OnFailedToReceiveBanner;

		AdmobAdAgent.OnReceiveAdInterstitial 			+= OnReceiveFull;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial  	+= OnFailedToReceiveFull;
		AdmobAdAgent.OnDismissScreenInterstitial		+= OnDismissScreenFull;

	}

	void OnDisable() {
		AdmobAdAgent.OnReceiveAd 						-= OnReceiveBanner;
		AdmobAdAgent.OnFailedToReceiveAd 				-= OnFailedToReceiveBanner;

		AdmobAdAgent.OnReceiveAdInterstitial 			-= OnReceiveFull;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial  	-= OnFailedToReceiveFull;
		AdmobAdAgent.OnDismissScreenInterstitial		-= OnDismissScreenFull;
	}

	public override void Load() {
		SetAdStatus(AdType.Banner, AdStatus.Loading);
		// The banner loads at the top; ADCP later applies BannerPosition through TogglePosition.
		AdmobAd.Instance().LoadBannerAd(m_Banner, AdmobAd.AdLayout.Top, true);
		
		SetAdStatus(AdType.Interstitial, AdStatus.Loading);
		AdmobAd.Instance().LoadInterstitialAd(true);
	}

	public override void LoadInterstitial() {
		ADCP.Log ("Ad_Admob LoadInterstitial");
		SetAdStatus(AdType.Interstitial, AdStatus.Loading);
		AdmobAd.Instance().LoadInterstitialAd(true);
	}

	public override void TogglePosition(AdPosition _pos) {
		// Any position other than Top maps to Bottom.
		AdmobAd.Instance().RepositionBannerAd(_pos == AdPosition.Top ? AdmobAd.AdLayout.Top : AdmobAd.AdLayout.Bottom);
	}

	public override void ToggleBanner(bool _b) {
		b_BannerShown = _b;
		if(b_BannerShown) {
			AdmobAd.Instance().ShowBannerAd();
		}
		else {
			AdmobAd.Instance().HideBannerAd();
		}
	}

	public override void ShowInterstitial() {
		ADCP.Log ("Ad_Admob ShowInterstitial");
		AdmobAd.Instance().ShowInterstitialAd();
	}

	void OnReceiveBanner() {
		SetAdStatus(AdType.Banner, AdStatus.Loaded);
	}
	
	void OnFailedToReceiveBanner(string err) {
		SetAdStatus(AdType.Banner, AdStatus.Tried);
	}
	
	void OnReceiveFull() {
		ADCP.Log ("Ad_Admob OnReceiveFull");
		SetAdStatus(AdType.Interstitial, AdStatus.Loaded);
	}
	
	void OnFailedToReceiveFull(string err) {
		ADCP.Log ("Ad_Admob OnFailedToReceiveFull! Error: " + err);
		SetAdStatus(AdType.Interstitial, AdStatus.Tried);
	}
	
	void OnDismissScreenFull() {
		ADCP.Log ("Ad_Admob OnDismissScreenFull");
		// A dismiss starts the next interstitial load at once, then broadcasts
		// OnInterstitialClosed on this GameObject so that ADCP can forward it.
		SetAdStatus(AdType.Interstitial, AdStatus.Loading);
		AdmobAd.Instance().LoadInterstitialAd(true);
		gameObject.BroadcastMessage("OnInterstitialClosed");
	}
}
