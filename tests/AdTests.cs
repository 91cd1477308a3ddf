using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Its handlers are private and are reached only by message name: InterstitialCloseIsRelayed
/// expects closed to be 1 after one ShowInterstitialAd, and RemovedAds expects squareStatus to be
/// false after "HasSquare" is broadcast.
/// </summary>
public class Receiver : MonoBehaviour {
	public int closed;
	/// <summary>
	/// Typed object so it stays null until the message arrives, which lets Assert.Equal(false, ...)
	/// tell a reply of false from no reply at all.
	/// </summary>
	public object squareStatus;
	void OnInterstitialClosed() { closed++; }
	void SetSquareAdStatus(bool _b) { squareStatus = _b; }
}

public class AdTests {
	/// <summary>
	/// Scene registration comes first, then reachability is forced through the host-side setter, so
	/// that online or offline does not depend on the test machine's network.
	/// </summary>
	static void Register(bool online) {
		Scenes.Register();
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The networks are added before ADCP; with twoBanners the object carries three network
	/// components (Admob, MoreGamers, Admob), and the wrap test's index values 0, 2, 0 come from
	/// that set.
	/// </summary>
	static GameObject AdObject(bool twoBanners = false, bool online = true) {
		Register(online);
		var _go = new GameObject("ADCP");
		_go.AddComponent<Ad_Admob>();
		_go.AddComponent<CYRETIX.Ad_MoreGamers>();
		if(twoBanners) {
			_go.AddComponent<Ad_Admob>();
		}
		_go.AddComponent<ADCP>();
		return _go;
	}

	/// <summary>
	/// LoadLevel only queues the scene until the end of the frame, so the three steps are what
	/// actually load MainMenu and let its ads finish loading.
	/// </summary>
	static void Menu(bool online = true) {
		Register(online);
		Application.LoadLevel("MainMenu");
		Host.Step(3);
	}

	/// <summary>
	/// Looked up again on every use, so it always reads the current scene's square.
	/// </summary>
	static SquareAdBH Square { get { return GameTests.Go("SquareAD").GetComponent<SquareAdBH>(); } }

	[Fact]
	public void LoadAllAdsLoadsEveryNetworkAndEndsWhenASquareFails() {
		AdObject();
		Assert.True(ADCP.HasInterstitialAd(false));
		ADCP.LoadAllAds();
		Assert.True(ADCP.IsLoading());
		// Loading is still under way right after LoadAllAds; only the three logged steps move ADCP
		// to ready, and the banner-move message appears in that log.
		string _log = MenuTests.Logged(() => Host.Step(3));
		Assert.True(ADCP.IsReady());
		Assert.Contains("banner moved to Top", _log);
		Assert.True(ADCP.HasSquareAd());
		Assert.True(ADCP.HasInterstitialAd());
		Assert.Equal("MoreGamers LARGE", ADCP.GetSquareTexture().name);
		Assert.Equal("moregamers://banner/LARGE", ADCP.GetSquareURL());
		Assert.Null(ADCP.GetBannerTexture());
		// A second, offline ad object is built and loaded; afterwards the framework is still ready
		// but holds no square ad.
		AdObject(online: false);
		ADCP.LoadAllAds();
		Host.Step(3);
		Assert.True(ADCP.IsReady());
		Assert.False(ADCP.HasSquareAd());
	}

	[Fact]
	public void InactiveFrameworkLoadsNothing() {
		AdObject();
		ADCP.ToggleActive(false);
		ADCP.LoadAllAds();
		Host.Step(3);
		Assert.False(ADCP.IsLoading());
		Assert.False(ADCP.HasSquareAd());
		Assert.Null(ADCP.GetSquareTexture());
	}

	[Fact]
	public void BannersToggleMoveAndChangeNetworkWrappingRound() {
		var _adcp = AdObject(true).GetComponent<ADCP>();
		// The current banner index is private, so it is read by reflection to check that
		// ChangeBanner goes 0 to 2 and then wraps back to 0.
		var _index = typeof(ADCP).GetField("i_CurrentBannerIdx", BindingFlags.NonPublic | BindingFlags.Instance);
		ADCP.LoadAllAds();
		Host.Step(3);
		_adcp.ToggleBanner();
		Assert.True(_adcp.IsBannerShown());
		_adcp.ChangeBanner();
		Assert.Equal(2, _index.GetValue(_adcp));
		Assert.True(_adcp.IsBannerShown());
		_adcp.ChangeBanner();
		Assert.Equal(0, _index.GetValue(_adcp));
		Assert.True(_adcp.IsBannerShown());
		_adcp.ToggleBanner();
		Assert.False(_adcp.IsBannerShown());
		Assert.Contains("banner moved to Bottom", MenuTests.Logged(() => _adcp.ToggleBannerPosition(CYRETIX.AdPosition.Bottom)));
	}

	[Fact]
	public void NoLoadedBannerShowsNothingAndChangingToNoOtherNetworkKeepsItShown() {
		var _adcp = AdObject().GetComponent<ADCP>();
		// Before any load, toggling does not show a banner; after loading with a single banner
		// network, ChangeBanner keeps the banner shown.
		_adcp.ToggleBanner();
		Assert.False(_adcp.IsBannerShown());
		ADCP.LoadAllAds();
		Host.Step(3);
		_adcp.ToggleBanner();
		_adcp.ChangeBanner();
		Assert.True(_adcp.IsBannerShown());
	}

	[Fact]
	public void InterstitialCloseIsRelayedAndActivateEnablesBehaviours() {
		var _go = AdObject();
		var _target = new GameObject("Target").AddComponent<Receiver>();
		ADCP.LoadAllAds();
		Host.Step(3);
		ADCP.ShowInterstitialAd(_target.gameObject);
		Assert.Equal(1, _target.closed);
		_go.GetComponent<ADCP>().enabled = false;
		_go.GetComponent<Ad_Admob>().enabled = false;
		ADCP.Activate();
		Assert.True(_go.GetComponent<ADCP>().enabled);
		Assert.True(_go.GetComponent<Ad_Admob>().enabled);
	}

	[Fact]
	public void TitlePlayShowsTheInterstitialThenLoadsTheGameOncePerManager() {
		Menu();
		Assert.True(ADCP.HasInterstitialAd());
		var _title = GameTests.Go("TitleScreen");
		string _log = MenuTests.Logged(() => {
			_title.BroadcastMessage("BTN_Play");
			_title.GetComponent<TitleScreenBH>().ADMGR.ShowInterstitial(_title);
		});
		// Both the broadcast BTN_Play and the direct ShowInterstitial call run, yet the log must
		// contain exactly one "interstitial shown".
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(_log, "interstitial shown"));
		Host.Step();
		Assert.Equal("EmptyScene", Application.loadedLevelName);
	}

	[Fact]
	public void TitlePlayWithoutInterstitialLoadsAtOnceAndQuitQuits() {
		Menu(false);
		Assert.False(ADCP.HasInterstitialAd());
		GameTests.Go("TitleScreen").BroadcastMessage("BTN_Quit");
		Assert.True(Host.quit);
		// Host.quit is static and shared with later tests, so it is reset here before the play
		// path is checked.
		Host.quit = false;
		GameTests.Go("TitleScreen").BroadcastMessage("BTN_Play");
		Host.Step();
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Menu();
		// With the manager's need for an interstitial turned off, BTN_Play must still load
		// EmptyScene on the next step.
		GameTests.Go("AdManager").GetComponent<AdManager>().b_NeedInterstitial = false;
		GameTests.Go("TitleScreen").BroadcastMessage("BTN_Play");
		Host.Step();
		Assert.Equal("EmptyScene", Application.loadedLevelName);
	}

	[Fact]
	public void TitleWorksOnASecondVisitThroughThePauseMenu() {
		Menu();
		Application.LoadLevel("MainScene");
		// Reaches the title screen a second time through the pause menu; Host.errors must stay
		// empty across that round trip.
		Host.Step(2);
		GameTests.Go("PausePanel").BroadcastMessage("BTN_Menu");
		Host.Step(3);
		GameTests.Go("TitleScreen").BroadcastMessage("BTN_Play");
		Host.Step();
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SquareIsSetUpFromTheNetworkShownHiddenAndClicked() {
		Menu();
		var _sq = Square;
		Assert.Equal("MoreGamers LARGE", _sq.AD.mainTexture.name);
		Assert.Equal(330, _sq.BG.width);
		Assert.Equal(275, _sq.BG.height);
		Assert.Equal(new Vector3(300, 250, 1), _sq.GetComponent<BoxCollider>().size);
		Assert.True(_sq.b_Shown && _sq.AD.enabled && _sq.BG.enabled);
		Assert.Contains("OpenURL(moregamers://banner/LARGE)", MenuTests.Logged(() => _sq.gameObject.BroadcastMessage("OnClick")));
		var _mgr = GameTests.Go("AdManager").GetComponent<AdManager>();
		// Hiding takes effect over the following steps, and the square object ends up inactive;
		// showing it again takes effect at once, with no steps.
		_mgr.ToggleSquare(false);
		Host.Step(3);
		Assert.False(_sq.gameObject.activeSelf);
		Assert.False(_sq.b_Shown);
		_mgr.ToggleSquare(true);
		Assert.True(_sq.gameObject.activeSelf && _sq.b_Shown);
	}

	[Fact]
	public void OfflineTheSquareShowsItsDefaultAndNothingIsRequested() {
		// Set before the offline menu loads, so a click on the default square opens this URL
		// rather than a network URL.
		MoreGamesBTN.sURL = "more://games";
		Menu(false);
		Assert.Equal("default square", Square.AD.mainTexture.name);
		Assert.Contains("OpenURL(more://games)", MenuTests.Logged(() => Square.gameObject.BroadcastMessage("OnClick")));
		Assert.False(ADCP.HasSquareAd());
	}

	[Fact]
	public void RemovedAdsLoadNothingAndKeepTheSquareHidden() {
		Register(true);
		// Stored before MainMenu loads, so the scene starts with ads already removed.
		PlayerPrefs.SetInt("AdStatus", 1);
		Application.LoadLevel("MainMenu");
		Host.Step(3);
		Assert.False(ADCP.HasSquareAd());
		Assert.False(ADCP.HasInterstitialAd());
		GameTests.Go("AdManager").GetComponent<AdManager>().ToggleSquare(true);
		Assert.False(Square.b_Shown || Square.AD.enabled);
		var _asker = new GameObject("Asker").AddComponent<Receiver>();
		GameTests.Go("AdManager").BroadcastMessage("HasSquare", _asker.gameObject);
		Assert.Equal(false, _asker.squareStatus);
	}
}
