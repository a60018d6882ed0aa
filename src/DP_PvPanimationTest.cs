/*
 * Plays a short PvP hit sequence: it sets Animator bools on a camera rig and two trucks, tilts
 * both driver avatars through avatarDir, and plays a sound effect, then restores everything four
 * seconds later. ShowAttackEffect and ShowDamageEffect mirror each other: an attack marks the own
 * truck as winner and the enemy as failing, and damage does the reverse. Each call starts its
 * state coroutine and DelayReset together, and the reset clears the win and fail bools, raises
 * restart, zeroes avatarDir and clears isPlayEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DP_PvPanimationTest : MonoBehaviour
{
	public GameObject CamCar, truckSelf, truckEnemy;
	public DP_PvPavatarDriveController pvpadcSelf, pvpadcEnemy;
	public bool isPlayEffect;

	[SerializeField]
	AudioClip audio1, audio2;
	/// <summary>
	/// Read by SetCallAttackSE 0.8 s after a call, so a second call inside that window changes
	/// which clip the first one plays.
	/// </summary>
	int comboType;

	public void ShowAttackEffect(int comboType)
	{
		isPlayEffect = true;
		this.comboType = comboType;
		StartCoroutine (SetAttackState ());
		StartCoroutine (DelayReset (4f));
	}

	public void ShowDamageEffect()
	{
		isPlayEffect = true;
		comboType = 0;
		StartCoroutine (SetDamageState ());
		StartCoroutine (DelayReset (4f));
	}

	IEnumerator DelayReset(float delay)
	{
		yield return new WaitForSeconds (delay);
		SetResetState ();
		isPlayEffect = false;
	}

	void Update()
	{
	}

	/// <summary>
	/// Waits 0.8 s and plays only while the se setting is on. It needs an AudioSource on this
	/// object. comboType 0 plays audio1 and any other value plays audio2, so the damage path, which
	/// sets 0, always plays audio1.
	/// </summary>
	IEnumerator SetCallAttackSE()
	{
		yield return new WaitForSeconds (0.8f);
		if (Constants.Settings.se) {
			AudioSource audio = this.gameObject.GetComponent<AudioSource> ();
			if (comboType == 0) {
				audio.clip = audio1;
			}else {
				audio.clip = audio2;
			}
			audio.Play ();
		}
	}

	IEnumerator SetAttackState()
	{
		// The opposite and restart flags are cleared first, so bools left over from an earlier
		// effect or reset cannot drive the Animator alongside the new win flag.
		CamCar.GetComponent<Animator> ().SetBool ("self_win", true);
		CamCar.GetComponent<Animator> ().SetBool ("self_fail", false);
		CamCar.GetComponent<Animator> ().SetBool ("restart", false);
		truckSelf.GetComponent<Animator> ().SetBool ("fail", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("win", false);
		truckSelf.GetComponent<Animator> ().SetBool ("restart", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("restart", false);

		// These values feed the drive controller's steering mapping and double and mirror each
		// avatar's turn. Damage uses the same values.
		pvpadcSelf.avatarDir = -2.0f;
		pvpadcEnemy.avatarDir = 2.0f;

		truckSelf.GetComponent<Animator> ().SetBool ("win", true);
		StartCoroutine ("SetCallAttackSE");

		// The enemy reacts 0.2 s after the own truck's win flag.
		yield return new WaitForSeconds (0.2f);

		truckEnemy.GetComponent<Animator> ().SetBool ("fail", true);
	}

	IEnumerator SetDamageState()
	{
		CamCar.GetComponent<Animator> ().SetBool ("self_win", false);
		CamCar.GetComponent<Animator> ().SetBool ("self_fail", true);
		CamCar.GetComponent<Animator> ().SetBool ("restart", false);
		truckSelf.GetComponent<Animator> ().SetBool ("win", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("fail", false);
		truckSelf.GetComponent<Animator> ().SetBool ("restart", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("restart", false);

		pvpadcSelf.avatarDir = -2.0f;
		pvpadcEnemy.avatarDir = 2.0f;

		truckEnemy.GetComponent<Animator> ().SetBool ("win", true);
		StartCoroutine ("SetCallAttackSE");

		yield return new WaitForSeconds (0.2f);

		truckSelf.GetComponent<Animator> ().SetBool ("fail", true);
	}

	void SetResetState()
	{
		pvpadcSelf.avatarDir = 0.0f;
		pvpadcEnemy.avatarDir = 0.0f;

		CamCar.GetComponent<Animator> ().SetBool ("self_win", false);
		CamCar.GetComponent<Animator> ().SetBool ("self_fail", false);
		CamCar.GetComponent<Animator> ().SetBool ("restart", true);

		truckSelf.GetComponent<Animator> ().SetBool ("win", false);
		truckSelf.GetComponent<Animator> ().SetBool ("fail", false);
		truckSelf.GetComponent<Animator> ().SetBool ("restart", true);

		truckEnemy.GetComponent<Animator> ().SetBool ("win", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("fail", false);
		truckEnemy.GetComponent<Animator> ().SetBool ("restart", true);
	}
}
