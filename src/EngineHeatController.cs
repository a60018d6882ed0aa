/*
 * Tints a set of gear images toward red while heat is on and fades them back to white. SetHeat
 * picks the target colors and restarts a timer. Update turns heat off after three seconds without
 * another SetHeat(true), damps two source images toward their targets and copies the results to
 * the other images.
 */
using UnityEngine;
using UnityEngine.UI;

public class EngineHeatController : MonoBehaviour
{
	public Image bg;

	public Image gear1;

	public Image gear1HL;

	public Image gear2;

	public Image gear2b;

	public Image gear2HL;

	public Image gear3;

	/// <summary>
	/// Seconds since the last SetHeat call; once it passes resetTime, heat turns off and the count
	/// starts again.
	/// </summary>
	private float elapsedTime;

	private Vector3[] heatColors_A = new Vector3[]
	{
		new Vector3(1f, 1f, 1f),
		new Vector3(1f, 0.68f, 0.68f)
	};

	private Vector3[] heatColors_B = new Vector3[]
	{
		new Vector3(1f, 1f, 1f),
		new Vector3(1f, 0.25f, 0.1f)
	};

	private float heatColorSmoothTime_A = 0.2f;

	private Vector3 heatColorVelocity_A = Vector3.zero;

	private float heatColorSmoothTime_B = 0.8f;

	private Vector3 heatColorVelocity_B = Vector3.zero;

	private Color currentColor = Color.white;

	private Vector3 heatColorTarget_A = Vector3.zero;

	private Vector3 heatColorTarget_B = Vector3.zero;

	private float resetTime = 3f;

	public void SetHeat(bool on = true)
	{
		this.elapsedTime = 0f;
		if (on)
		{
			this.heatColorTarget_A = this.heatColors_A[1];
			this.heatColorTarget_B = this.heatColors_B[1];
		}
		else
		{
			this.heatColorTarget_A = this.heatColors_A[0];
			this.heatColorTarget_B = this.heatColors_B[0];
		}
	}

	private void Start()
	{
		this.SetHeat(false);
	}

	private void Update()
	{
		this.elapsedTime += Time.deltaTime;
		if (this.elapsedTime > this.resetTime)
		{
			this.SetHeat(false);
		}
		// The image's own color is the damped state and is read back each frame; the velocity
		// fields carry the rest of the state between frames.
		this.currentColor = this.gear1.color;
		Vector3 a = new Vector3(this.currentColor.r, this.currentColor.g, this.currentColor.b);
		// Body colors fade over about 0.8 s, while highlights are faster at 0.2 s.
		a = Vector3.SmoothDamp(a, this.heatColorTarget_B, ref this.heatColorVelocity_B, this.heatColorSmoothTime_B);
		this.gear1.color = new Color(a.x, a.y, a.z, 1f);
		this.currentColor = this.gear1HL.color;
		a = new Vector3(this.currentColor.r, this.currentColor.g, this.currentColor.b);
		a = Vector3.SmoothDamp(a, this.heatColorTarget_A, ref this.heatColorVelocity_A, this.heatColorSmoothTime_A);
		this.gear1HL.color = new Color(a.x, a.y, a.z, 1f);
		// gear1 drives bg, gear2, gear2b and gear3; gear1HL drives gear2HL.
		this.bg.color = this.gear1.color;
		this.gear2.color = this.bg.color;
		this.gear2b.color = this.gear1.color;
		this.gear2HL.color = this.gear1HL.color;
		this.gear3.color = this.gear1.color;
	}
}
