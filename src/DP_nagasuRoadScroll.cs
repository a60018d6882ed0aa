/*
 * Scrolls a material's main texture offset over time at a speed set per axis. MakeSpeedFast
 * doubles both speeds and ResetSpeed restores them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DP_nagasuRoadScroll : MonoBehaviour {
	public float scrollSpeedX;
	/// <summary>
	/// The initial speeds are captured in Start. A call to MakeSpeedFast before Start doubles the
	/// field defaults instead: 0 for X and 0.5 for Y.
	/// </summary>
	private float initialScrollSpeedX;
	public float scrollSpeedY = 0.5f;
	private float initialScrollSpeedY = 0.5f;
	public Material mat;

	// Use this for initialization
	void Start () {
		initialScrollSpeedX = scrollSpeedX;
		initialScrollSpeedY = scrollSpeedY;
	}

	public void MakeSpeedFast () {
		scrollSpeedX = initialScrollSpeedX * 2f;
		scrollSpeedY = initialScrollSpeedY * 2f;
	}

	public void ResetSpeed () {
		scrollSpeedX = initialScrollSpeedX;
		scrollSpeedY = initialScrollSpeedY;
	}

	// Update is called once per frame
	void Update () {

		// The offset is Time.time × speed, so a change in speed moves the offset at once rather
		// than continuing from it. At Time.time 10.3, speed 0.5 gives 0.15, and doubling the speed
		// gives 0.3.
		float val_x = Time.time * scrollSpeedX;//手動scroll用の時間でscroll
		float val_y = Time.time * scrollSpeedY;

		mat.mainTextureOffset = new Vector2 (val_x % 1, val_y % 1);
	}
}
