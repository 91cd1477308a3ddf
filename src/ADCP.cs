/*
 * Puts one static front end over the ad network components on the same GameObject. Awake gathers
 * every Ad_Base component into a_Ads and stores the first ADCP in a static field, which every
 * static method goes through. The load calls set loading flags, and Update polls the networks each
 * frame. It first waits until every network reports ready to load. It then clears the interstitial
 * or square flag once any network holds that ad. When every network has left the Loading state, it
 * marks the set ready and pushes the stored banner position to the networks. Banner show, hide and
 * rotation track one network index, where -1 means none is chosen.
 */
using UnityEngine;
using CYRETIX;

public class ADCP : MonoBehaviour {
	/// <summary>
	/// Shared instance behind every static method; only the first ADCP to wake takes it.
	/// </summary>
	private static ADCP adcp;
	/// <summary>
	/// Holds the networks in GetComponents order, and that order decides which network wins each
	/// first-match search below.
	/// </summary>
	private Ad_Base[] a_Ads;
	private bool b_Loading;
	private bool b_LoadingFull;
	private bool b_LoadingSquare;
	private bool b_Ready;
	private bool b_ReadyToLoad;
	/// <summary>
	/// When false, the load calls do nothing and HasInterstitial and HasSquare return false; banner
	/// and show calls do not check it.
	/// </summary>
	private bool b_Active = true;
	public bool b_DebugMode;
	public AdPosition BannerPosition;
	public bool b_AlternateBanners;
	private int i_CurrentBannerIdx = -1;
	private bool b_BannerShown;

	private GameObject go_Target;

	public static void Log(string _str) {
		if(adcp.b_DebugMode) {
			St.Log("[ADCP] - " + _str);
		}
	}

	void Awake() {
		if(adcp == null) {
			adcp = this;
		}
		// If the shared instance has no list yet, it is filled from this object's components.
		if(adcp.a_Ads == null) {
			adcp.a_Ads = GetComponents<Ad_Base>();
		}
	}

	void Start() {
	}

	public static void Activate() {
		// Enabling every MonoBehaviour here also enables the network components, which lets
		// Ad_Admob's OnEnable attach its event handlers.
		var _behaviours = adcp.gameObject.GetComponents<MonoBehaviour>();
		foreach (var _behaviour in _behaviours) {
			_behaviour.enabled = true;
		}
	}

	public static void ToggleActive(bool _b) {
		adcp.b_Active = _b;
	}

	public static void LoadAllAds() {
		adcp.Load();
	}

	public static void LoadSquareAd() {
		adcp.LoadSquare();
	}

	public static void LoadInterstitialAd() {
		adcp.LoadInterstitial();
	}

	void Load() {
		if(b_Active) {
			// Asks every network to load all of its types; Update then waits for all of them to
			// leave the Loading state.
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				a_Ads[_i].Load();
			}
			b_Loading = true;
		}
	}

	void LoadSquare() {
		if(b_Active) {
			Log("LoadSquare " + a_Ads.Length);
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				// HasSquare(false) only asks whether the network offers square ads at all, loaded
				// or not.
				if(a_Ads[_i].HasSquare(false)) {
					a_Ads[_i].LoadSquare();
				}
			}
			b_LoadingSquare = true;
		}
	}

	void LoadInterstitial() {
		if(b_Active) {
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				if(a_Ads[_i].HasInterstitial(false)) {
					a_Ads[_i].LoadInterstitial();
				}
			}
			b_LoadingFull = true;
		}
	}
	
	void Update() {
		// Nothing below runs until every network reports ready to load, so a single network that
		// never becomes ready holds back every later step.
		if(!b_ReadyToLoad) {
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				if(!a_Ads[_i].IsReadyToLoad()) {
					return;
				}
			}
			Log ("ADCP b_ReadyToLoad");
			b_ReadyToLoad = true;
		}

		if(b_LoadingFull) {
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				if(a_Ads[_i].HasInterstitial()) {
					// Returns at once, so the square and full-load checks wait for the next frame.
					b_LoadingFull = false;
					return;
				}
			}
		}

		if(b_LoadingSquare) {
			for (int _i = 0; _i < a_Ads.Length; _i++) {
				if(a_Ads[_i].HasSquare()) {
					b_LoadingSquare = false;
					return;
				}
			}
		}

		if(b_Loading) {
			int _canShow = 0;
			for(int _i=0; _i<a_Ads.Length; _i ++) {
				// Example with two networks: one Loaded and one still Loading gives 1, so the wait
				// goes on; once the second ends Loaded or Tried, the count reaches 2.
				_canShow += a_Ads[_i].IsDoneLoading() ? 1 : 0;
			}
			if(_canShow == a_Ads.Length) {
				Log ("Done loading! b_Ready = true!");
				b_Loading = false;
				// -1 lets the next ToggleBanner pick the first network with a loaded banner; a shown
				// banner keeps its network, so that it is hidden there.
				if(!b_BannerShown) {
					i_CurrentBannerIdx = -1;
				}
				b_Ready = true;
				// Applies the stored position to every network whose banner is loaded at this
				// moment.
				ToggleBannerPosition(BannerPosition);
			}
		}
	}

	public static bool IsLoading() {
		return adcp.b_Loading;
	}

	public static bool IsReady() {
		return adcp.b_Ready;
	}

	public static bool IsReadyToLoad() {
		return adcp.b_ReadyToLoad;
	}

	public static bool HasInterstitialAd(bool loaded=true) {
		return adcp.HasInterstitial(loaded);
	}

	public static bool HasSquareAd(bool loaded=true) {
		return adcp.HasSquare(loaded);
	}

	/// <summary>
	/// True when any network holds a loaded banner; unlike HasInterstitial, it ignores b_Active.
	/// </summary>
	public bool HasBanner() {
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].HasBanner(true)) {
				return true;
			}
		}
		return false;
	}

	public bool IsBannerShown() {
		return b_BannerShown;
	}

	/// <summary>
	/// With loaded false, it answers whether any network offers interstitials at all.
	/// </summary>
	public bool HasInterstitial(bool loaded=true) {
		if(!b_Active) {
			return false;
		}
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].HasInterstitial(loaded)) {
				return true;
			}
		}
		return false;
	}

	public bool HasSquare(bool loaded=true) {
		if(!b_Active) {
			return false;
		}
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].HasSquare(loaded)) {
				return true;
			}
		}
		return false;
	}

	public static Texture2D GetBannerTexture() {
		return adcp.GetBNRTexture();
	}

	public static string GetBannerURL() {
		return adcp.GetBNRURL();
	}

	public static Texture2D GetSquareTexture() {
		return adcp.GetSQTexture();
	}

	public static string GetSquareURL() {
		return adcp.GetSQURL();
	}

	/// <summary>
	/// The first network with a non-null texture wins; the URL lookup is a separate search, so the
	/// texture and the URL can come from different networks.
	/// </summary>
	public Texture2D GetBNRTexture() {
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].GetBannerTexture() != null) {
				return a_Ads[_i].GetBannerTexture();
			}
		}
		return null;
	}

	public string GetBNRURL() {
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].GetBannerURL() != null) {
				return a_Ads[_i].GetBannerURL();
			}
		}
		return null;
	}

	public Texture2D GetSQTexture() {
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].GetSquareTexture() != null) {
				return a_Ads[_i].GetSquareTexture();
			}
		}
		return null;
	}

	public string GetSQURL() {
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].GetSquareURL() != null) {
				return a_Ads[_i].GetSquareURL();
			}
		}
		return null;
	}

	/// <summary>
	/// Hiding first switches off the current network's banner, then with b_AlternateBanners picks
	/// the first other network with a loaded banner for the next show. Showing with index -1 picks
	/// the first loaded banner; if none is found nothing is shown.
	/// </summary>
	public void ToggleBanner() {
		if(b_BannerShown) {
			b_BannerShown = false;
			// Hides the banner on the network that was showing before the index may move.
			a_Ads[i_CurrentBannerIdx].ToggleBanner(b_BannerShown);
			if(b_AlternateBanners) {
				for(int _i=0; _i<a_Ads.Length; _i ++) {
					// Example: with three networks that all hold banners and index 0, the next
					// show goes to 1; if only network 0 has one, the index stays 0.
					if(a_Ads[_i].HasBanner() && _i != i_CurrentBannerIdx) {
						i_CurrentBannerIdx = _i;
						break;
					}
				}
			}
		} else {
			if(i_CurrentBannerIdx == -1) {
				for(int _i=0; _i<a_Ads.Length; _i ++) {
					if(a_Ads[_i].HasBanner()) {
						i_CurrentBannerIdx = _i;
						break;
					}
				}
			}
			// No network has a loaded banner, so the shown flag stays false.
			if(i_CurrentBannerIdx == -1) {
				return;
			}
			b_BannerShown = true;
			a_Ads[i_CurrentBannerIdx].ToggleBanner(b_BannerShown);
		}
	}

	/// <summary>
	/// Hides a visible banner, then moves to the next network after the current one that has a
	/// banner, wrapping to the first one from the last slot, and shows again if it was visible.
	/// </summary>
	public void ChangeBanner() {
		bool _wrapped = false;
		bool _showing= false;
		int _idx = i_CurrentBannerIdx;
		if(b_BannerShown) {
			ToggleBanner();
			// Undoes ToggleBanner's alternate step, as the next network is picked below.
			i_CurrentBannerIdx = _idx;
			_showing = true;
		}
		// From the last slot, the search restarts at the first network with a banner, which may be
		// the last one again; with three networks and index 2, a loaded banner on network 0 moves
		// the index to 0.
		if(i_CurrentBannerIdx == (a_Ads.Length-1)) {
			_wrapped = true;
			for(int _i=0; _i<a_Ads.Length; _i ++) {
				if(a_Ads[_i].HasBanner()) {
					i_CurrentBannerIdx = _i;
					break;
				}
			}
		}
		if(!_wrapped) {
			// With index -1, the search starts at 0; if no later network holds a banner, the index
			// stays unchanged.
			for(int _i=i_CurrentBannerIdx + 1; _i<a_Ads.Length; _i ++) {
				if(a_Ads[_i].HasBanner()) {
					i_CurrentBannerIdx = _i;
					break;
				}
			}
		}
		if(_showing) {
			ToggleBanner();
		}
	}

	/// <summary>
	/// Stores the position for the next finished load and moves only the networks whose banner is
	/// loaded now.
	/// </summary>
	public void ToggleBannerPosition(AdPosition _pos) {
		BannerPosition = _pos;
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].HasBanner()) {
				a_Ads[_i].TogglePosition(_pos);
			}
		}
	}

	public static void ShowInterstitialAd(GameObject _go=null) {
		adcp.ShowInterstitial(_go);
	}

	public void ShowInterstitial(GameObject go=null) {
		// Kept so that OnInterstitialClosed can forward the close to it; only the first network
		// with a loaded interstitial shows one.
		go_Target = go;
		for(int _i=0; _i<a_Ads.Length; _i ++) {
			if(a_Ads[_i].HasInterstitial()) {
				Log ("showing interstitial of Ad n." +_i);
				a_Ads[_i].ShowInterstitial();
				break;
			}
		}
	}

	/// <summary>
	/// Ad_Admob sits on this same GameObject and broadcasts this message here after a dismiss; it
	/// is passed on to the target given to ShowInterstitial, if there is one.
	/// </summary>
	void OnInterstitialClosed() {
		if(go_Target) {
			go_Target.BroadcastMessage("OnInterstitialClosed");
		}
	}
}
