/*
 * Animates a lamp material in one of two modes. In the first, it steps the texture offset through
 * a u_ndiv by v_ndiv grid of cells, with an optional dimming blink. In the second, used while
 * flash is set, it pulses _Color with a sine wave. A counter t advances by speed cells per second
 * and picks the cell; with pingpong it bounces between 0 and nunit. When uv_scroll is on, Start
 * also turns on with_flash, so a timer switches flash on and off and the two modes alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class DP_lampTextureScroll : MonoBehaviour {

	public Material mat;
	public Color color = new Color (1f, 1f, 1f);

	public float speed = 6.5f;
	public bool uv_scroll = true;

	public bool subtle_blink = true;
	public float dimtime = 0.2f;

	public float u_ndiv = 4f;	//	横の分割数
	public float v_ndiv = 4f;	//	縦の分割数
	public float u_div = 4f;	//	横方向の分割比
	public float v_div = 4f;	//	縦方向の分割比

	public bool clamp = true;

	public bool pingpong = false;

	public bool flash = false;
	public Color flash_color = new Color (1f, 1f, 1f);
	public float flash_bias = 3f;

	public bool with_flash = false;

	float t = 0f;
	float lt = 0f;
	float u = 0f;
	float v = 0f;
	private float nunit = 16f;
	private float dtSign = 1f;

	private float flashIntervalTime = 2f;
	private float flashElapsedTime = 0f;
	private float flashOffTime = 3f;

	private float flashIntervalElapsedTime = 0f;

	private float withFlashIntervalTime = 3f;
	private float withFlashOffTime = 20f;
	private float withFlashElapsedTime = 0f;
	private float withFlashIntervalElapsedTime = 0f;

	// Use this for initialization
	void Start () {
		// nunit is the cell count, for example 4 × 4 = 16. u_div and v_div are overwritten with
		// the cell size, 0.25 here, whatever the inspector held.
		nunit = u_ndiv * v_ndiv;
		u_div = 1f / u_ndiv;
		v_div = 1f / v_ndiv;

		// The flash timings shrink as speed grows: at speed 6.5 they are about 3.08 and 2.0.
		flashIntervalTime = 20f / speed;
		flashOffTime = 13f / speed;

		if (uv_scroll)
			with_flash = true;
	}
	
	// Update is called once per frame
	void Update () {

		float dt = Time.deltaTime * speed;

		t += dt * dtSign;

		if (pingpong) {
			if (t < 0f) {
				dtSign = 1f;
				t = 0;
			}
			if (t > nunit) {
				dtSign = -1f;
				t = nunit;
			}
		}

		// Without pingpong, t wraps back to cell 0 after passing the last cell.
		if (t > nunit)
			t = 0f;

		if (with_flash) {
			// The flash-on phase lasts until the counter reaches 10. It grows by dt × speed, which
			// is deltaTime × speed². The off phase then counts dt up to withFlashOffTime before
			// both counters reset.
			if (withFlashElapsedTime < 10f) {
				withFlashElapsedTime += dt * speed;
				flash = true;
			} else {
				flash = false;
				if (withFlashIntervalElapsedTime < withFlashOffTime) {
					withFlashIntervalElapsedTime += dt;
				} else {
					withFlashElapsedTime = 0f;
					withFlashIntervalElapsedTime = 0f;
				}
			}
		}

		if (flash) {
			if (flashElapsedTime < flashIntervalTime) {
				flashElapsedTime += dt * speed * 0.4f;
				// t1 is the fractional part, so sin(π·t1) rises from 0 to 1 and back within each
				// unit. Scaled by flash_bias, the colour can go above 1: at t1 = 0.5 it is 3 ×
				// flash_color.
				float t1 = flashElapsedTime % 1f;

				float fmt = Mathf.Sin (Mathf.PI * t1) * flash_bias;

				mat.SetColor ("_Color", new Color (fmt * flash_color.r, fmt * flash_color.g, fmt * flash_color.b));
			} else {
				// Without with_flash, the base colour is held for flashOffTime before the pulse
				// restarts. With with_flash, the pulse restarts at once and the outer timer
				// decides when flashing ends.
				if (!with_flash) {
					if (flashIntervalElapsedTime < flashOffTime) {
						flashIntervalElapsedTime += dt;

						mat.SetColor ("_Color", color);
					} else {
						flashElapsedTime = 0f;
						flashIntervalElapsedTime = 0f;
					}
				} else {
					flashElapsedTime = 0f;
				}
			}
		} else {
			//	UV-uv_scroll.
			if (uv_scroll) {
				// Worked example for a 4×4 grid at t = 5.7: with clamp, u = floor(1.7) × 0.25 =
				// 0.25; without clamp, u = 0.425. v = floor(1.425) × 0.25 = 0.25.
				if (clamp)
					u = Mathf.Floor (t % u_ndiv) * u_div;
				else
					u = (t % u_ndiv) * u_div;

				v = Mathf.Floor (t / v_ndiv) * v_div;

				mat.mainTextureOffset = new Vector2 (u, v);

			}

			//	優しい瞬き
			if (subtle_blink) {
				lt += dt;
				float t1 = lt % 1f;
				lt = lt - Mathf.Floor (lt);
				// lt is kept in [0,1). During the first dimtime fraction of each cycle the colour
				// is a grey whose level stays between 0.5 and 1 because negative sine values are
				// clipped to 0. For the rest of the cycle the base colour is shown.
				if (t1 <= dimtime) {
					float fmt = Mathf.Sin (Mathf.PI / 2f / (t1 / dimtime));
					float int_fmt = 0.5f + (fmt < 0f ? 0f : fmt) / 2f;
					mat.SetColor ("_Color", new Color (int_fmt, int_fmt, int_fmt));
				} else {
					mat.SetColor ("_Color", color);
				}

			}
		}
	}
}
