/*
 * Test row for one truck camera angle. It renders a capture off screen, downloads the stored
 * screenshot for that angle and sends the capture. It also shows and edits the angle's sent flag
 * through a checkbox. The captured bytes are kept so that a later send uses the latest capture.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotTestItem : MonoBehaviour {
	[SerializeField]
	private ScreenshotTest screenshotTest;

	[SerializeField]
	private Camera truckCamera;

	[SerializeField]
	private string angle;

	[SerializeField]
	private Image capturedImage;

	[SerializeField]
	private Image downloadedImage;

	[SerializeField]
	private Toggle sentCheckBox;

	/// <summary>
	/// Last bytes passed to SetCapturedImage, which SendTruckShotTest sends; this is null until a
	/// capture has arrived.
	/// </summary>
	private byte[] imageBytes;

	void Start() {
		UpdateScreenshotSendState();
	}

	void Update() {
	}

	public void UpdateScreenshotSendState() {
		sentCheckBox.isOn = ScreenshotManager.GetTruckrScreenshotSendState(angle);
	}

	public void SetCapturedImage(byte[] bytes) {
		imageBytes = bytes;
		// LoadImage resizes the texture to the decoded image, so 180x180 is only the initial size
		// and the sprite rect uses the real width and height.
		var texture = new Texture2D(180, 180);
		texture.LoadImage (bytes);

		var sprite = Sprite.Create(texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.0f, 0.0f), 100.0f);
		capturedImage.sprite = sprite;
	}

	public void SetDownloadedImage(byte[] bytes) {
		var texture = new Texture2D(180, 180);
		texture.LoadImage (bytes);

		var sprite = Sprite.Create(texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.0f, 0.0f), 100.0f);
		downloadedImage.sprite = sprite;
	}

	public void TakeTruckShotTest() {
		// Renders 506x433 off screen, then clips a 500x354 rect starting at (6, 79).
		OffScreenRenderer.TakeOffScreenShot(this, truckCamera, 500 + 6, 354 + 79, new Rect(6, 79, 500, 354), (bytes) => {
			this.SetCapturedImage(bytes);
		});
	}

	public void GetTruckImageTest() {
		ScreenshotManager.DownloadTruckScreenshot(this, angle, (bytes) => {
			this.SetDownloadedImage(bytes);
		});
	}

	public void SendTruckShotTest() {
		// After the send, this row's checkbox and the parent's unsent-screenshot button are both
		// refreshed.
		ScreenshotManager.SendTruckScreenshot(angle, imageBytes, () => {
			this.UpdateScreenshotSendState();
			screenshotTest.UpdateUnsentScreenshotButtonState();
		});
	}

	public void OnToggleSentState() {
		ScreenshotManager.SetTruckrScreenshotSendState(angle, sentCheckBox.isOn);
	}
}
