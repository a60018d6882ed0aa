using UnityEngine;

/// <summary>
/// Easing curves for camera shakes and truck motion. Each interpolation eases value (0 to 1) from
/// start to end.
/// </summary>
public static class DP_Mathfx {

	/// <summary>
	/// Eases in and out (cubic Hermite, smoothstep).
	/// </summary>
	public static float Hermite(float start, float end, float value) {
		return Mathf.Lerp (start, end, value * value * (3.0f - 2.0f * value));
	}

	/// <summary>
	/// Eases in and out more softly (quintic Hermite, smootherstep): also flat in acceleration at
	/// both ends.
	/// </summary>
	public static float Hermite2(float start, float end, float value) {
		return Mathf.Lerp (start, end, value * value * value * (value * (value * 6.0f - 15.0f) + 10.0f));
	}

	/// <summary>
	/// Eases out: fast at the start, slow at the end.
	/// </summary>
	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp (start, end, Mathf.Sin (value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Eases in: slow at the start, fast at the end.
	/// </summary>
	public static float Coserp(float start, float end, float value) {
		return Mathf.Lerp (start, end, 1.0f - System.MathF.Cos (value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Overshoots the end and springs back to it (boing).
	/// </summary>
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01 (value);
		value = (Mathf.Sin (value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * System.MathF.Pow (1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	/// <summary>
	/// Berp that leaves the start smoothly: the value is eased with Hermite first.
	/// </summary>
	public static float Berp2(float start, float end, float value) {
		return Berp (start, end, Hermite (0f, 1f, Mathf.Clamp01 (value)));
	}

	/// <summary>
	/// A bounce that dies away: 0 at x = 0 and x = 1.
	/// </summary>
	public static float Bounce(float x) {
		return Mathf.Abs (Mathf.Sin (6.28f * (x + 1f) * (x + 1f)) * (1f - x));
	}
}
