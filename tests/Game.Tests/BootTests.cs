// Tests of the boot jobs (splash, maintenance, web view redirect, debug tools), started as play starts the game,
// against the server stand-in.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Copies the recorded method names, in call order, while holding the lock on Calls, so later
	/// assertions work on a snapshot that cannot change mid-read.
	/// </summary>
	static string[] Methods(GameHarness h)
	{
		lock (h.Server.Calls) return h.Server.Calls.Select(c => c.method).ToArray();
	}

	/// <summary>
	/// Counts only exact lines, so a scene whose name merely starts with the given one is not
	/// counted, and each load of the scene adds one.
	/// </summary>
	static int Loads(GameHarness h, string scene)
	{
		lock (h.Logs) return h.Logs.Count(l => l == "[scene] loaded " + scene);
	}

	/// <summary>
	/// True once any line starts with start; unlike Loads, the rest of the line may hold anything.
	/// </summary>
	static bool Logged(GameHarness h, string start)
	{
		lock (h.Logs) return h.Logs.Any(l => l.StartsWith(start));
	}

	/// <summary>
	/// Does not use h: looks the name up through Runner.Find with true and treats any object found
	/// as active.
	/// </summary>
	static bool Active(GameHarness h, string name)
	{
		return Runner.Find(name, true) != null;
	}

	static string Cached(string file)
	{
		return Path.Combine(Application.temporaryCachePath, file);
	}

	[Fact]
	public void Splash_TapFetchesChangedBundlesAndOpensMyPage()
	{
		using var h = new GameHarness("Splash");
		Directory.CreateDirectory(Application.temporaryCachePath);
		// cabin_0000.unity3d matches no path in the stored list; the test expects it deleted after
		// the tap, while cabin_0001 keeps its text.
		File.WriteAllText(Cached("cabin_0001.unity3d"), "kept");
		File.WriteAllText(Cached("cabin_0000.unity3d"), "removed");
		// Version 1 of the cabin is recorded, the chassis only at 0: the cabin is skipped, the chassis fetched.
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.CurrentAssetBundleListKey, "{\"assetBundleList\":["
			+ "{\"path\":\"truck/cabin_0001.unity3d\",\"version\":1,\"md5\":\"\",\"cache\":true},"
			+ "{\"path\":\"truck/chassis_0001.unity3d\",\"version\":0,\"md5\":\"\",\"cache\":true}],\"removedAssetBundleList\":[]}");

		Assert.True(h.Until(() => Active(h, "tapScreenButton")));
		// getNavigationBarInfo is filtered out, so the check pins only the boot's own calls before
		// any tap: userExists, then getSubTutorialState.
		Assert.Equal(new[] { "userExists", "getSubTutorialState" }, Methods(h).Where(m => m != "getNavigationBarInfo"));
		h.Do("tap tapScreenButton");
		// The debug button is checked only after the "processed " log, so its absence is not just
		// a screen still loading.
		Assert.True(h.Until(() => Logged(h, "processed ")));
		Assert.False(Active(h, "debugButton"));
		Assert.True(h.Until(() => Logged(h, "[scene] unloaded Splash")));

		Assert.Equal(1, Loads(h, "MyPage"));
		Assert.Equal("kept", File.ReadAllText(Cached("cabin_0001.unity3d")));
		Assert.StartsWith("stand-in asset bundle truck/chassis_0001", File.ReadAllText(Cached("chassis_0001.unity3d")));
		Assert.False(File.Exists(Cached("cabin_0000.unity3d")));
		Assert.Contains("\"path\":\"truck/chassis_0001.unity3d\",\"version\":1", PlayerPrefs.GetString(Constants.PlayerPrefsKeys.CurrentAssetBundleListKey));
	}

	[Fact]
	public void Splash_NewUserFetchesNoSubTutorialStates()
	{
		// The second constructor argument is the only change from the first splash case; with it
		// the tap screen comes up without getSubTutorialState being asked.
		using var h = new GameHarness("Splash", "newuser");
		Assert.True(h.Until(() => Active(h, "tapScreenButton")));
		Assert.DoesNotContain("getSubTutorialState", Methods(h));
	}

	[Fact]
	public void Splash_DebugButtonShowsWhenTheServerSaysDebugAndOpensDebug()
	{
		using var h = new GameHarness("Splash");
		// The header is set before the tap, but its effect shows only after it: the debug button
		// appears and Constants.isDebug turns true.
		h.Server.SetHeader("debug", true);
		Assert.True(h.Until(() => Active(h, "tapScreenButton")));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => Active(h, "debugButton")));
		Assert.True(Constants.isDebug);
		h.Do("tap debugButton");
		Assert.True(h.Until(() => Loads(h, "Debug") == 1));
	}

	[Fact]
	public void Maintenance_OverReturnsToSplash()
	{
		using var h = new GameHarness("Maintenance");
		// With the default maintenance answer the screen leaves by itself: one Splash load follows
		// the getMaintenanceInfo call.
		Assert.True(h.Until(() => Loads(h, "Splash") == 1));
		Assert.Contains("getMaintenanceInfo", Methods(h));
	}

	[Fact]
	public void Maintenance_StillOnRetryReloadsMaintenance()
	{
		using var h = new GameHarness();
		// The body is set before Boot.LoadFirstScene, so the screen's first getMaintenanceInfo
		// already gets the still-in-maintenance answer.
		h.Server.SetBody("getMaintenanceInfo", "{\"message\":\"15時まで\",\"maintenance\":true,\"forceUpdate\":false}");
		Boot.LoadFirstScene("Maintenance");
		Assert.True(h.Until(() => h.Find<Maintenance>()?.info.text == "15時まで"));
		// Thirty frames with no second Maintenance load show the screen waits for the tap; the tap
		// then reloads Maintenance and never reaches Splash.
		h.Frames(30);
		Assert.Equal(1, Loads(h, "Maintenance"));
		h.Do("tap updateButton");
		Assert.True(h.Until(() => Loads(h, "Maintenance") == 2));
		Assert.Equal(0, Loads(h, "Splash"));
	}

	[Fact]
	public void Maintenance_ForceUpdateOpensTheStore()
	{
		using var h = new GameHarness();
		h.Server.SetBody("getMaintenanceInfo", "{\"message\":\"新しい版があります\",\"maintenance\":false,\"forceUpdate\":true}");
		Boot.LoadFirstScene("Maintenance");
		Assert.True(h.Until(() => h.Find<Maintenance>()?.title.text == "アップデート情報"));
		// Clearing OpenedUrls and counting calls right before the tap ties both checks to the tap
		// alone: it opens the store URL and asks the server nothing.
		NativeUtils.OpenedUrls.Clear();
		int asked = Methods(h).Length;
		h.Do("tap updateButton");
		Assert.Equal(new[] { Constants.Urls.StoreUrl }, NativeUtils.OpenedUrls);
		Assert.Equal(asked, Methods(h).Length);
	}

	[Fact]
	public void Redirect_SceneFromAnyCallOpensMaintenance()
	{
		using var h = new GameHarness("Splash");
		h.Server.SetHeader("redirectScene", "Maintenance");
		Assert.True(h.Until(() => Loads(h, "Maintenance") == 1));
		// Cleared once Maintenance has loaded, so later answers no longer carry the redirect and
		// the maintenance screen can make its own calls.
		h.Server.SetHeader("redirectScene", null);
		// Splash's first call was turned to the maintenance screen, which asks for its notice.
		Assert.True(h.Until(() => Methods(h).Contains("getMaintenanceInfo") && Methods(h).Contains("userExists")));
	}

	[Fact]
	public void Redirect_UrlFromAnyCallOpensWebViewScene()
	{
		using var h = new GameHarness("Splash");
		string url = h.Server.WebUrl + "info/notice";
		h.Server.SetHeader("redirectUrl", url);
		Assert.True(h.Until(() => Loads(h, "WebViewScene") == 1));
		// Cleared after the first WebViewScene load for the same reason; the page must then show
		// the exact URL the header named.
		h.Server.SetHeader("redirectUrl", null);
		Assert.True(h.Until(() => h.Find<WebViewScene>()?.webView.url == url));
		// The page's close button goes back to the screen it was opened from.
		h.Frames(2);
		h.Do("tap closeButton");
		// Splash counts 2: the load at start and the one the close button causes.
		Assert.True(h.Until(() => Loads(h, "Splash") == 2));
	}

	[Fact]
	public void Debug_SaveStoresTheAddresses()
	{
		using var h = new GameHarness("Debug");
		// Waiting for the CDN field to show the server's CDN URL means the panel is filled before
		// typing, so the save keeps that CDN and changes only the API address.
		Assert.True(h.Until(() => h.Find<DebugPanel>()?.CDNUrl.text == h.Server.CdnUrl));
		h.Do("type APIURLInputField http://127.0.0.1:9/Api");
		h.Do("tap saveButton");
		Assert.Equal("http://127.0.0.1:9/Api", PlayerPrefs.GetString(Constants.PlayerPrefsKeys.APIUrlDebugKey));
		Assert.Equal("http://127.0.0.1:9/Api", Constants.Urls.APIUrl);
		Assert.Equal(h.Server.CdnUrl, Constants.Urls.CDNUrl);
		Assert.True(NativeUtils.KillRequested);
	}

	[Theory]
	[InlineData("ステージング", "https://api-stg.example/Api")]
	[InlineData("qa1", "http://qa1.api-test.example/Api")]
	public void Debug_DomainButtonComposesTheApiAddress(string label, string url)
	{
		using var h = new GameHarness("Debug");
		h.Frames(2);
		h.Do("tap " + label);
		// Each label's button writes its composed address into the API input field, which is read
		// back without tapping save.
		Assert.Equal(url, Runner.Has<InputField>(h.Obj("APIURLInputField")).text);
	}

	[Fact]
	public void Debug_SceneButtonLoadsTheNamedScene()
	{
		using var h = new GameHarness("Debug");
		h.Frames(2);
		h.Do("tap Menu");
		Assert.True(h.Until(() => Loads(h, "Menu") == 1));
	}

	// An area toggle saves the area of its label; the boss switch saves the first area toggled on, by its place, and
	// switched off clears both.
	[Fact]
	public void Debug_BossAreaToggleSavesItsArea()
	{
		using var h = new GameHarness("Debug");
		h.Frames(2);
		// bossDebugAreaId2 stores 3 and bossDebugAreaId0 stores 1; with both on, the boss switch
		// keeps 1, and switched off the id reads -1 with the flag false.
		h.Do("tap bossDebugAreaId2");
		Assert.Equal(3, DebugPanel.getBossDebugAreaId());
		h.Do("tap bossDebugAreaId0");
		h.Do("tap bossDebug");
		Assert.True(DebugPanel.getBossDebugFlag());
		Assert.Equal(1, DebugPanel.getBossDebugAreaId());
		h.Do("tap bossDebug");
		Assert.False(DebugPanel.getBossDebugFlag());
		Assert.Equal(-1, DebugPanel.getBossDebugAreaId());
	}

	// The scenario test lists each shipped scenario once and plays the one tapped.
	[Fact]
	public void ScenarioModeTest_PlaysTheTappedScenario()
	{
		using var h = new GameHarness("Debug");
		h.Frames(2);
		h.Do("tap ScenarioModeTest");
		Assert.True(h.Until(() => Active(h, "scenarioPlayButton(Clone)")));
		var labels = h.Obj("buttonContainer").GetComponentsInChildren<Text>().Select(t => t.text).ToList();
		// A distinct count equal to the full count proves no scenario label appears twice.
		Assert.Equal(labels.Distinct().Count(), labels.Count);
		Assert.Contains("FirstTutorial", labels);
		// The #n suffix counts clones from 1, hence IndexOf plus one to reach the AreaBossArrival
		// button, taking the clones to be in the same order as the labels.
		h.Do("tap scenarioPlayButton(Clone)#" + (labels.IndexOf("AreaBossArrival") + 1));
		Assert.True(h.Until(() => Loads(h, "ScenarioModeScene") == 1));
		Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif")?.GetComponent<Text>().text.Contains("エリアボス") == true));
	}
}
