using UnityEngine;

/// <summary>
/// The battle's effect prefabs in one place; battles instantiate them on the truck they hit.
/// </summary>
public class BattleEffectData : MonoBehaviour
{
	public GameObject BarrierEffect;
	public GameObject HitEffect;
	public GameObject RepairEffect;
	public GameObject RecoveryEffect;
	public GameObject RestraintEffect;
	public GameObject UnRestraintEffect;
	public GameObject HornUpEffect;
	public GameObject HornDownEffect;
	public GameObject MalfunctionEffect;
	public GameObject DpPlayerEffect;
	public GameObject DpEnemyEffect;
}
