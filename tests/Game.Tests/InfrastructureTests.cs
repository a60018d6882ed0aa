// Tests of the shared services every job rests on: server images fetched into the cache and shown, and the
// connect-error dialog whose retry sends the failed call again.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InfrastructureTests
{
	[Fact]
	public void UrlToImage_FetchesTheImageIntoTheCacheAndShowsIt()
	{
		using (var h = new GameHarness())
		{
			foreach (string old in CachedIcons())
				File.Delete(old);
			var go = new GameObject("icon");
			Image image = go.AddComponent<Image>();
			var loader = go.AddComponent<game.common.UrlToImage>();
			loader.setUrl(h.Server.ImgUrl + "ui/icon_7.png");
			loader.excute();
			Assert.True(h.Until(() => image.sprite != null));
			// The image caches are static, as in the game: they keep the cache folder of the first data folder of the run.
			Assert.True(h.Until(() => CachedIcons().Any()));
		}
	}

	static string[] CachedIcons()
	{
		return Directory.GetDirectories(Path.GetTempPath(), "game-tests-*")
			.SelectMany(d => Directory.GetFiles(d, "icon_7.png", SearchOption.AllDirectories)).ToArray();
	}

	[Fact]
	public void ConnectError_RetrySendsTheFailedCallAgain()
	{
		using (var h = new GameHarness())
		{
			// The API address is wrong until the player retries.
			Constants.Urls.APIUrl = h.Server.BaseUrl + "missing";
			h.Do("scene MyPage");
			GameObject dialog = null;
			Assert.True(h.Until(() => (dialog = h.Obj("/PersistentObjects/UICanvas/connectErrorDialog")) != null && dialog.activeInHierarchy));
			lock (h.Server.Calls) Assert.DoesNotContain(h.Server.Calls, c => c.method == "getMypage");

			Constants.Urls.APIUrl = null;
			h.Do("tap /PersistentObjects/UICanvas/connectErrorDialog/positive1Button");
			Assert.True(h.Until(() => { lock (h.Server.Calls) return h.Server.Calls.Any(c => c.method == "getMypage"); }));
			// The retried call hands MyPage the answer alone, not the error first (which MyPage would log).
			Assert.DoesNotContain(h.Logs, l => l.Contains("404"));
		}
	}
}
