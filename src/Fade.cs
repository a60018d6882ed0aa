/*
 * Ramps the alpha of this object's Image from 0 to 1 over frame/samples seconds of unscaled time,
 * or from 1 to 0 when fadeout is set. Changing fadeout at any time restarts the ramp from that
 * moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

	public float frame = 6.0f;
	public int samples = 30;
	public bool fadeout = false;

	bool mStarted = false;
    private float mStartTime;

	bool mPrevFadeOut = false;

	Image mImage;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		float t = Time.unscaledTime;
		if (!mStarted) {
			mStarted = true;
			mStartTime = t;
			mPrevFadeOut = fadeout;
		}

		if (mPrevFadeOut != fadeout) {
			mStartTime = t;
			mPrevFadeOut = fadeout;
		}

		// With the defaults, 30/6 gives 5 per second: 0.1 s in, phase is 0.5, so alpha is 0.5 in
		// either direction.
		float phase = (float)(t - mStartTime)*samples/frame;

		if (mImage == null) {
			mImage = GetComponent<Image> ();
		}

		Color c = mImage.color;
		float alpha = 0.0f;
		if (phase > 0 && phase < 1.0f) {
			alpha = phase;
		} else if (phase >= 1.0f) {
			alpha = 1.0f;
		}
		if (fadeout) {
			alpha = 1.0f - alpha;
		}
		c.a = alpha;

		mImage.color = c;
	}
}
