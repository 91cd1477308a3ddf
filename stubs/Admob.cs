// Stand-in for the Admob plug-in (AdmobAd, AdmobAdAgent), with only the members the game's scripts
// call. There is no ad server: every load succeeds at once through AdmobAdAgent's events, and an
// interstitial is shown and closed at once. Not the plug-in's code.
using System;
using UnityEngine;

public class AdmobAd {
	public enum BannerAdType { Standard }
	public enum AdLayout { Top, Bottom }

	static AdmobAd s_Instance;
	public string bannerID;
	public string interstitialID;

	public static AdmobAd Instance() {
		return s_Instance ?? (s_Instance = new AdmobAd());
	}

	public void Init(string _bannerID, string _interstitialID) {
		bannerID = _bannerID;
		interstitialID = _interstitialID;
	}

	public void LoadBannerAd(BannerAdType _type, AdLayout _layout, bool _hidden) {
		Debug.Log("Admob: banner loaded at " + _layout + (_hidden ? ", hidden" : ", shown"));
		AdmobAdAgent.Raise(AdmobAdAgent.OnReceiveAd);
	}

	public void LoadInterstitialAd(bool _hidden) {
		AdmobAdAgent.Raise(AdmobAdAgent.OnReceiveAdInterstitial);
	}

	public void ShowBannerAd() { Debug.Log("Admob: banner shown"); }
	public void HideBannerAd() { Debug.Log("Admob: banner hidden"); }
	public void RepositionBannerAd(AdLayout _layout) { Debug.Log("Admob: banner moved to " + _layout); }

	public void ShowInterstitialAd() {
		Debug.Log("Admob: interstitial shown and closed");
		AdmobAdAgent.Raise(AdmobAdAgent.OnDismissScreenInterstitial);
	}
}

public class AdmobAdAgent {
	public static Action OnReceiveAd;
	public static Action<string> OnFailedToReceiveAd;
	public static Action OnReceiveAdInterstitial;
	public static Action<string> OnFailedToReceiveAdInterstitial;
	public static Action OnDismissScreenInterstitial;

	internal static void Raise(Action _event) {
		if(_event != null) {
			_event();
		}
	}
}
