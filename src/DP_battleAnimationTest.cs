using UnityEngine;

/// <summary>
/// Plays one attack of the battle stage: the attacking truck's motion, then the hit on the target.
/// in_battle stays true while the attack plays, and callers poll it to wait for the end.
/// </summary>
public class DP_battleAnimationTest : MonoBehaviour
{
	/// <summary>バトル演出のAnimator</summary>
	[SerializeField]
	private Animator battleAnimator;

	/// <summary>攻撃演出の再生中</summary>
	public bool in_battle;

	/// <summary>
	/// attacker is the number of the attacking truck and damage the number shown on the hit; the
	/// motion names the animator state to play (e.g. "simpleCombo"). A new attack restarts the
	/// motion even when one is still playing.
	/// </summary>
	public void setAttackData(int attacker, int damage, string motion)
	{
		battleAnimator.SetFloat("attacker", attacker);
		battleAnimator.SetFloat("damage", damage);
		battleAnimator.Play(motion, 0, 0f);
		in_battle = true;
	}

	void Update()
	{
		// The attack is over once its motion has played through once.
		if (in_battle && battleAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
		{
			in_battle = false;
		}
	}
}
