/*
 * Carries a companion's id, name, area, secrets name and description, and level figures to the
 * status panel; the values are set only by the constructor. As filled by the reinforcement screen,
 * exp is the exp within the current level after earlier thresholds are subtracted, nextFullExp is
 * the companion's nextFullSecretsExp, and maxSkillLevel is the level of the table's last row.
 */
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SummonGirlReinforcementStatusData {

	private SummonGirlReinforcementStatusData() {}

	public SummonGirlReinforcementStatusData (int primaryId, string name, string areaName, string skillName, string skillDescription, int exp, int nextFullExp, int skillLevel, int maxSkillLevel ) {
		this.primaryId = primaryId;
		this.name = name;
		this.areaName = areaName;
		this.skillName = skillName;
		this.skillDescription = skillDescription;
		this.exp = exp;
		this.nextFullExp = nextFullExp;
		this.skillLevel = skillLevel;
		this.maxSkillLevel = maxSkillLevel;

	}
	public int primaryId { get; private set; }
	public string name { get; private set; }
	public string areaName { get; private set; }
	public string skillName { get; private set; }
	public string skillDescription { get; private set; }

	public int exp { get; private set; }
	public int nextFullExp { get; private set; }
	public int skillLevel { get; private set; }
	public int maxSkillLevel { get; private set; }

}
