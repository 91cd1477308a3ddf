using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdTests {
	static GameObject AdObject() {
		Scenes.Register();
		var _go = new GameObject("ADCP");
		_go.AddComponent<Ad_Admob>();
		_go.AddComponent<CYRETIX.Ad_MoreGamers>();
		_go.AddComponent<ADCP>();
		return _go;
	}

	[Fact]
	public void LoadAllAdsLoadsEveryNetwork() {
		AdObject();
		ADCP.LoadAllAds();
		Host.Step(3);
		Assert.True(ADCP.IsReady());
		Assert.True(ADCP.HasSquareAd());
		Assert.True(ADCP.HasInterstitialAd());
		Assert.NotNull(ADCP.GetSquareTexture());
		Assert.StartsWith("moregamers://", ADCP.GetSquareURL());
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
}
