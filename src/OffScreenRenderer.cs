using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Renders a camera into an off-screen texture and hands back the clipped part as PNG bytes, so
/// photos can be taken of objects the player never sees.
/// </summary>
public static class OffScreenRenderer
{
	/// <summary>
	/// Renders camera at width x height and returns the clipRect part of the picture (pixels,
	/// origin at the bottom left) as PNG bytes. Runs at the end of the frame, after the scene has
	/// been updated.
	/// </summary>
	public static IEnumerator TakeOffScreenShotCoroutine(Camera camera, int width, int height, Rect clipRect, Action<byte[]> callback)
	{
		yield return new WaitForEndOfFrame();

		byte[] bytes = Render(camera, width, height, clipRect);
		if (callback != null)
		{
			callback(bytes);
		}
	}

	/// <summary>
	/// Same as TakeOffScreenShotCoroutine, run on owner.
	/// </summary>
	public static void TakeOffScreenShot(MonoBehaviour owner, Camera camera, int width, int height, Rect clipRect, Action<byte[]> callback)
	{
		owner.StartCoroutine(TakeOffScreenShotCoroutine(camera, width, height, clipRect, callback));
	}

	static byte[] Render(Camera camera, int width, int height, Rect clipRect)
	{
		var renderTexture = new RenderTexture(width, height, 24);
		RenderTexture previousTarget = camera.targetTexture;
		RenderTexture previousActive = RenderTexture.active;

		camera.targetTexture = renderTexture;
		camera.Render();

		// ReadPixels copies from the active render texture.
		RenderTexture.active = renderTexture;
		var texture = new Texture2D((int)clipRect.width, (int)clipRect.height, TextureFormat.ARGB32, false);
		texture.ReadPixels(clipRect, 0, 0);
		texture.Apply();

		camera.targetTexture = previousTarget;
		RenderTexture.active = previousActive;
		UnityEngine.Object.Destroy(renderTexture);

		byte[] bytes = texture.EncodeToPNG();
		UnityEngine.Object.Destroy(texture);
		return bytes;
	}
}
