/*
 * Plays a looping 1.4-second arrow animation in unscaled time, so it keeps running while
 * Time.timeScale is 0. Start caches the Back, Front, Front1 and Front2 child objects, and each
 * Update turns the current cycle fraction into the Front offset and three alphas.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour {

	float mStartTime;

	RectTransform mFrontTransform;
	Image mImageBack;
	Image mImageFront1;
	Image mImageFront2;

	// Use this for initialization
	void Start () {
		mStartTime = Time.unscaledTime;
		mImageBack = transform.Find ("Back").GetComponent<Image> ();
		GameObject ofront = transform.Find ("Front").gameObject;
		mFrontTransform = transform.Find ("Front").GetComponent<RectTransform> ();
		mImageFront1 = ofront.transform.Find ("Front1").GetComponent<Image> ();
		mImageFront2 = ofront.transform.Find ("Front2").GetComponent<Image> ();
	}

	/// <summary>
	/// Clamps t to [start, end] and maps that range linearly onto [from, to], so end must differ
	/// from start. Example: inter(0.3, -160, 0, 0, 0.6) gives -160 + 160*0.5 = -80.
	/// </summary>
	float inter(float t, float from, float to, float start, float end)
	{
		if (t < start) {
			t = start;
		}
		if (t > end) {
			t = end;
		}
		return from + (to-from)*(t-start)/(end-start);
	}

	// Update is called once per frame
	void Update () {
		float t = Time.unscaledTime;
		// Example: 2.1 s after Start, phase is 1.5, phase_slip is 1 and phase_1 is 0.5, the
		// position inside the current cycle.
		float phase = (t - mStartTime)/1.4f; 
		float phase_slip = Mathf.Floor (phase);
		float phase_1 = phase - phase_slip;

		Color col = mImageBack.color;
		Color col1 = mImageFront1.color;
		Color col2 = mImageFront2.color;

		// The first 60% of a cycle slides Front up from -160 to 0. The rest fades Back out while
		// both fronts stay hidden.
		if (phase_1 < 0.6f) {
			float y = inter (phase_1, -160.0f, 0.0f, 0.0f, 0.6f);
			mFrontTransform.anchoredPosition = new Vector2 (0.0f, y);
			col.a = inter (phase_1, 0.0f, 1.0f, 0.0f, 0.2f);
			if (phase_1 < 0.3f) {
				col1.a = inter (phase_1, 0.0f, 1.0f, 0.0f, 0.1f);
				col2.a = inter (phase_1, 0.0f, 1.0f, 0.05f, 0.15f);
			} else {
				// The fronts hold full alpha until 0.55, then fade to 0 by 0.6 as the slide ends.
				float v = inter (phase_1, 1.0f, 0.0f, 0.55f, 0.6f);
				col1.a = v;
				col2.a = v;
			}
		} else {
			col.a = inter (phase_1, 1.0f, 0.0f, 0.6f, 1.0f);
			col1.a = 0.0f;
			col2.a = 0.0f;
		}

		mImageBack.color = col;
		mImageFront1.color = col1;
		mImageFront2.color = col2;
	}
}
