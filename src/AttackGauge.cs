using UnityEngine;

/// <summary>
/// Action gauge of the battle: a needle turns once around the gauge; a tap stops it early, and
/// either way the gauge then plays its end state, which the battle waits for.
/// </summary>
public class AttackGauge : MonoBehaviour
{
	private const string RotationState = "battle_rotation_gauge";
	private const string EndState = "battle_rotation_gauge_end";

	private Animator animator;
	private bool rotating;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Shows the gauge and starts the needle from the top. Calling it again restarts the turn.
	/// </summary>
	public void Initialize()
	{
		gameObject.SetActive(true);
		animator.Play(RotationState, 0, 0f);
		rotating = true;
	}

	void Update()
	{
		if (!rotating)
		{
			return;
		}
		// One full turn of the rotation clip ends the gauge as a tap would.
		bool turned = animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f;
		if (turned || Input.GetButtonDown("Fire1"))
		{
			rotating = false;
			animator.Play(EndState, 0, 0f);
		}
	}
}
