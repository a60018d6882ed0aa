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
		h.Do("tap tapScreenButton");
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
		GameObject avatar = null;
		Assert.True(h.Until(() => (avatar = Under(h.Find<Mypage3D>().gameObject, "UserAvatar")) != null));
		var user = Under(h.Find<Mypage3D>().gameObject, "userTruckController");
		Assert.NotNull(Under(user, "cabin_0001(Clone)"));
		Assert.Equal("avatar_pivot", avatar.transform.parent.name);
		Assert.True(avatar.transform.IsChildOf(user.transform));
	}

	// A parts list without the right weapon part, which holds the skeleton, builds no avatar and leaves no build
	// running: the next MyPage, whose list has it, builds the avatar.
	[Fact]
	public void MyPage_AvatarWithoutItsSkeletonPart_IsBuiltByTheNextListThatHasIt()
	{
		using var h = new GameHarness("Splash");
		h.Server.SetBody("getMypage", GameHarness.Shipped("getMypage").Replace("avatar/weapon_0001.unity3d", ""));
		Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null));
		h.Do("tap tapScreenButton");
		// The truck, built from the same answer, shows once the avatar has been asked for.
		Assert.True(h.Until(() => h.Find<Mypage3D>() != null && Under(h.Find<Mypage3D>().gameObject, "cabin_0001(Clone)") != null));
		Assert.True(h.Until(() => AvatarManager.GetBuildStatus(AvatarManager.AvatarType.UserAvatar) == AvatarManager.AvatarBuildStatus.Init
			&& !AvatarManager.dontUnloadAvatarAssets));
		h.Server.SetBody("getMypage", GameHarness.Shipped("getMypage"));
		h.Do("scene MyPage");
		Assert.True(h.Until(() => Under(h.Find<Mypage3D>().gameObject, "UserAvatar") != null));
	}

	static byte[] Upload(GameHarness h, string file)
	{
		lock (h.Server.Uploads) return h.Server.Uploads.TryGetValue(file, out byte[] b) ? b : null;
	}

	// A truck photo still to be sent is taken on MyPage from both angles and uploaded; each send state is recorded.
	[Fact]
	public void MyPage_TakesAndSendsTheTruckPhotoWhenOneMustBeSent()
	{
		using var h = new GameHarness();
		TruckPhotographer.setTruckPhotoMustBeSend(true);
		Boot.LoadFirstScene("Splash");
		Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => ScreenshotManager.GetTruckrScreenshotSendState("angle1") && ScreenshotManager.GetTruckrScreenshotSendState("angle2")));
		Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, Upload(h, "100001_truck_angle1.png").Take(4));
		Assert.NotNull(Upload(h, "100001_truck_angle2.png"));
		// Nothing is left to send, whether the photographer's uploads or MyPage's retry of the kept files ends last.
		Assert.True(h.Until(() => !TruckPhotographer.getTruckPhotoMustBeSend() && !ScreenshotManager.HasUnsentScreenshots()));
	}

	// The Garage shows the player's truck; a photo left unsent from an earlier visit is retaken and sent, even with
	// unchanged parts, and the must-send flag is cleared once the shutter has run.
	[Fact]
	public void Garage_ShowsThePlayersTruckAndRetakesAnUnsentPhoto()
	{
		using var h = StartToMyPage();
		Assert.True(h.Until(() => Under(h.Find<Mypage3D>().gameObject, "UserAvatar") != null));
		lock (h.Server.Uploads) h.Server.Uploads.Clear();
		TruckPhotographer.setTruckPhotoMustBeSend(true);
		h.Do("scene Garage");
		Assert.True(h.Until(() => !TruckPhotographer.getTruckPhotoMustBeSend()));
		Assert.True(h.Until(() => Upload(h, "100001_truck_angle1.png") != null && Upload(h, "100001_truck_angle2.png") != null));
		Assert.Equal("3D", h.Obj("UserTruck").transform.parent.name);
	}

	// A photo whose upload fails is kept unsent with its send state false; MyPage sends the kept files on the next visit.
	[Fact]
	public void Screenshot_FailedUploadIsKeptAndSentLaterFromMyPage()
	{
		using var h = new GameHarness("Splash");
		Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null));
		byte[] photo = new Texture2D(4, 4).EncodeToPNG();
		bool done = false;
		Constants.Urls.UsrImgSvr = "http://127.0.0.1:1/img/";   // no image server answers there
		try
		{
			ScreenshotManager.SendTruckScreenshot("angle1", photo, () => done = true);
			Assert.True(h.Until(() => done));
		}
		finally
		{
			Constants.Urls.UsrImgSvr = null;
		}
		Assert.True(ScreenshotManager.HasUnsentScreenshots());
		Assert.False(ScreenshotManager.GetTruckrScreenshotSendState("angle1"));

		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => Upload(h, "100001_truck_angle1.png") != null));
		Assert.Equal(photo, Upload(h, "100001_truck_angle1.png"));
		Assert.True(h.Until(() => !ScreenshotManager.HasUnsentScreenshots()));
		Assert.True(ScreenshotManager.GetTruckrScreenshotSendState("angle1"));
	}

	// The truck photo studio saves the shot of its angle to a file and says where.
	[Fact]
	public void TruckPhotoStudio_SavesTheShotToAFile()
	{
		using var h = new GameHarness("TruckPhotoStudio");
		string file = System.IO.Path.Combine(Application.temporaryCachePath, "truck_angle1.png");
		Assert.True(h.Until(() => Runner.Find("UserTruck", true) != null));
		h.Do("tap saveButton");
		Assert.True(h.Until(() => Runner.Find("DebugErrorDialog", true) != null));
		Assert.True(System.IO.File.Exists(file));
		Assert.StartsWith(file, h.Obj("DebugErrorDialog/bodyText").GetComponent<UnityEngine.UI.Text>().text);
	}

	// The Debug scene's screenshot test: an angle's shot, taken and sent, is filed under that angle and checked as sent.
	[Fact]
	public void ScreenshotTest_SendsTheShotUnderItsAngle()
	{
		using var h = new GameHarness("Debug");
		h.Frames(2);
		h.Do("tap clearImageCacheButton");   // the image caches cleared: no avatar image folder
		h.Do("tap ScreenshotTest");
		Assert.True(h.Until(() => Runner.Find("angle3", true) != null));
		h.Frames(2);
		h.Do("tap angle3/takeShotButton");
		// The shot is filed under the player's id, which the scene's first answer brings.
		Assert.True(h.Until(() => h.Obj("angle3/capturedImage").GetComponent<UnityEngine.UI.Image>().sprite != null && decopriBaseApi.getUserId() != ""));
		h.Do("tap angle3/sendShotButton");
		Assert.True(h.Until(() => Upload(h, "100001_truck_angle3.png") != null));
		Assert.True(h.Until(() => h.Obj("angle3/sentCheckBox").GetComponent<UnityEngine.UI.Toggle>().isOn));
		Assert.False(h.Obj("angle2/sentCheckBox").GetComponent<UnityEngine.UI.Toggle>().isOn);
		// The sent shot is kept in the avatar image cache, whose folder the move makes.
		var cache = typeof(ImageCacheManager).GetNestedType("AvatorFileCache", System.Reflection.BindingFlags.NonPublic).GetMethod("instance").Invoke(null, null);
		Assert.Equal(Upload(h, "100001_truck_angle3.png"), System.IO.File.ReadAllBytes((string)cache.GetType().GetProperty("CacheDirectory").GetValue(cache) + "100001_truck_angle3.png"));
	}
}
