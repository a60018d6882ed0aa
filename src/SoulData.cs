/*
 * Client-side copy of one soul from the API, with its skills split into three lists and derived
 * master and public flags. selectedFlag, isSelect and isNextSoulPublic are the only members other
 * classes can set.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulData {

	public int		id{get; private set;}
	public int		type{get; private set;}
	public string	imageUrl{get; private set;}
	public string	name{get; private set;}
	public int		battleExp{get; private set;}
	public int		pvpExp{get; private set;}
	public int		battleMasterExp{get; private set;}
	public int		pvpMasterExp{get; private set;}
	public string	formerJob{get; private set;}
	public List<SkillData>	frontSkillList{get; private set;}
	public List<SkillData>	backSkillList{get; private set;}
	public List<SkillData>	supportSkillList{get; private set;}
	public bool 	soulFrag{get; private set;}
	public bool 	selectedFlag{get; set;}
	public bool 	isMaster{get; private set;}
	public bool 	isSelect{get; set;}
	public bool 	isPublic{get; private set;}
	public bool 	isNextSoulPublic{get; set;}

	private SoulData()
	{

	}

	public SoulData(soulApi.SoulData data)
	{
		id = data.id;
		type = data.type;
		imageUrl = data.imageUrl;
		name = data.name;
		battleExp = data.battleExp;
		pvpExp = data.pvpExp;
		battleMasterExp = data.masterBattleExp;
		pvpMasterExp = data.masterPvpExp;
		formerJob = data.formerJob;
		frontSkillList = data.skillList.front.ConvertAll<SkillData>(d => {
			// The third argument is 1 for front, 2 for back and 3 for support skills.
			return new SkillData(d, true, 1);
		});
		backSkillList = data.skillList.back.ConvertAll<SkillData>(d => {
			return new SkillData(d, true, 2);
		});
		supportSkillList = data.skillList.support.ConvertAll<SkillData>(d => {
			return new SkillData(d, true, 3);
		});
		soulFrag = data.soulFlag;
		selectedFlag = data.selectedFlag;
		// A soul counts as mastered only when both exp values reach their maximums. For example,
		// battle 500 of 500 but PvP 90 of 100 gives false.
		isMaster = battleExp >= battleMasterExp && !(pvpExp < pvpMasterExp);
		isSelect = false;
		// For example, id 12 is public and id -3 is not.
		isPublic = data.id >= 0 ? true : false;			// idがマイナス値なら、非公開ソウル
	}
}
