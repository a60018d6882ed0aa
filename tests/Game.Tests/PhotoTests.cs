// Tests of the truck/avatar 3D views and the photo job (truck and avatar screenshots made and sent to the image
// server), started as play starts the game, against the server stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class PhotoTests
{
	static bool Logged(GameHarness h, string start)
	{
		lock (h.Logs) return h.Logs.Any(l => l.StartsWith(start));
	}

	// Splash -> tap -> MyPage, as the player starts the game.
	static GameHarness StartToMyPage()
	{
		var h = new GameHarness("Splash");
		Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null));
		h.Do("call Splash Splash onTapScreen");
		Assert.True(h.Until(() => Logged(h, "[scene] loaded MyPage")));
		return h;
	}

	static GameObject Under(GameObject root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	[Fact]
	public void MyPage_BuildsThePlayersTruckWithTheAvatarDriving()
	{
		using var h = StartToMyPage();
		GameObject root3d = null;
		Assert.True(h.Until(() => (root3d = Under(h.Find<Mypage3D>().gameObject, "UserAvatar")) != null));
		var user = Under(h.Find<Mypage3D>().gameObject, "userTruckController");
		Assert.NotNull(Under(user, "cabin_0001(Clone)"));
		Assert.Equal("avatar_pivot", root3d.transform.parent.name);
		Assert.True(root3d.transform.IsChildOf(user.transform));
	}
}
