/*
 * Drives the scene through the Game and Server helpers to check interstitial pacing: which level
 * starts open an ad, the gaps Show keeps since the last interstitial and since any ad, no-fill,
 * the ads switch and a per-device debug panel. Game.Start resets prefs, both gap clocks and
 * no-fill, so each test begins from zero.
 */
using ServiceManager;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void S6_EveryThirdLevelStartShowsAnInterstitialCountedInTheUserData()
	{
		Game.Start();
		Assert.True(Game.Until(() => (bool)DataUtil.SettingsDataSync.Value && Game.UserId != ""));
		Game.Play(1);
		Game.EndLevel("Failed");
		Game.Tap("Close");
		Assert.Equal(0, Game.Count("Interstitial AdOpened"));
		Game.EndLevel("Failed");
		Game.Tap("Close");
		// Play is level start one and each Close replays the level, so the second Close is start
		// three and the first to open an ad.
		Assert.Equal(1, Game.Count("Interstitial AdOpened"));
		Game.SyncUserData();
		Assert.Equal(1, Server.Send("GET", "classes/UserData/" + Game.UserId)["iads_count_iadmob"]);
	}

	[Fact]
	public void S6_ShowKeepsItsGapsAndEnableAdsShowsOnlyALoadedAdAndCallsBackOnce()
	{
		Game.Start();
		EngineHost.RunFrames(2);
		int calls = 0;
		Assert.True(IAdsManager.Instance.Show(delegate { calls++; }));
		Assert.True(IAdsManager.Instance.Show(null, 0, 0));
		Assert.Equal(1, calls);
		Assert.Equal(2, Game.Count("Interstitial AdOpened"));

		int now = Util.GetCurrentSecondTime();
		IAdsUtil.lastShowTime = now - 5;
		// The last interstitial was 5 s ago, inside the 60 s gap given by the second argument.
		Assert.False(IAdsManager.Instance.Show(null, 60, 0));
		IAdsUtil.lastShowTime = 0;
		AdsUtil.anyAdsLastShowTime = now - 5;
		// The third argument gaps against an ad of any kind: 5 s ago is inside 10 s.
		Assert.False(IAdsManager.Instance.Show(null, 0, 10));

		AdsUtil.anyAdsLastShowTime = 0;
		IAdsManager.Instance.ShowOnStart(delegate { calls++; }, 2, 0);
		IAdsManager.Instance.ShowOnStart(delegate { calls++; }, 2, 0);
		Assert.Equal(2, calls);

		GoogleMobileAds.Api.InterstitialAd.NoFill = true;
		// The ad loaded before no-fill was set still shows; the next request finds none to show.
		Assert.True(IAdsManager.Instance.Show(null, 0, 0));
		Assert.False(IAdsManager.Instance.Show(null, 0, 0));

		BaseSettings.EnableAds.Value = false;
		Assert.False(IAdsManager.Instance.Show(null, 0, 0));
	}

	[Fact]
	public void S7_TheDebugPanelShowsForThisDeviceAndEachButtonReachesItsManager()
	{
		Game.Start();
		Assert.True(Game.Until(() => Game.UserId != ""));
		Server.SetSetting("debug_uuid", DataUtil.GetDeviceUUID());
		try
		{
			Game.Start(Game.DataPath);
			Assert.True(Game.Until(() => DataUtil.IsDebugStat()));
			// The debug setting arrives after this start's services have spawned, so the panel
			// appears on the next start with the same data path.
			Assert.Null(Object.FindObjectOfType(typeof(TestAds)));
			Game.Start(Game.DataPath);
			EngineHost.RunFrames(2);
			Assert.NotNull(Object.FindObjectOfType(typeof(TestAds)));
			foreach (int y in new[] { 150, 450, 600, 600, 900, 1050, 1200, 1200, 1350 })
			{
				// Cleared before every click so the any-ad gap cannot block a button's ad.
				AdsUtil.anyAdsLastShowTime = 0;
				EngineHost.Click(20, y);
				EngineHost.RunFrames(2);
			}
			Assert.Equal(3, Game.Count("VUnityAdsWrapper stand-in: played a blank video to its end"));
			Assert.Equal(1, Game.Count("IAdsOnVideoFinished-VAdsType:VUnityAds-finish:True-hasReward:True"));
			Assert.Equal(3, Game.Count("InterstitialAd stand-in: showing"));
			Assert.Equal(2, Game.Count("IAdsOnVideoFinished:IAdMob"));
			Assert.Equal(1, Game.Count("BAdMobWrapper stand-in: banner requested"));
		}
		finally
		{
			Server.SetSetting("debug_uuid", "");
		}
	}
}
