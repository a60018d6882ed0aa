using UnityEngine;

/// <summary>
/// Settings of one photo angle: the camera placed around the truck (or avatar), the size it
/// renders at, and the part of that picture kept as the photo.
/// </summary>
public class TruckPhotographerAssistant : MonoBehaviour
{
	/// <summary>
	/// Angle name the photo is filed under, e.g. "angle1".
	/// </summary>
	public string angle = "angle1";

	public Camera truckCamera;

	/// <summary>
	/// Size in pixels the camera renders at.
	/// </summary>
	public int imageWidth = 500;
	public int imageHeight = 354;

	/// <summary>
	/// Part of the rendered picture kept as the photo, in pixels from the bottom left.
	/// </summary>
	public Rect clipRect = new Rect(0, 0, 500, 354);
}
