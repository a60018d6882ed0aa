/*
 * Shows the currently equipped soul with its image, master marker, learnable skills and two exp
 * bars. Skill presses from its skill panel are forwarded together with that soul's battle and PvP
 * exp.
 */
using UnityEngine;
using game.common;


public class SettingSoulPanel : MonoBehaviour {

	public delegate void onLearningPossibleSkillPressDelegate(SkillData data,int soulExp,int pvpExp);

	event onLearningPossibleSkillPressDelegate onLearningPossibleSkillPressEvent;



	[SerializeField]
	GameObject	soulMaster;
	[SerializeField]
	UrlToImage	urlToSoulImage;
	[SerializeField]
	SoulExpBar	battleSoulExpBar;
	[SerializeField]
	SoulExpBar	pvpSoulExpBar;
	[SerializeField]
	LearningPossibleSkillPanel	learningPossibleSkillPanel;

	SoulData	soulData;



	public void setOnLearningPossibleSkillPressEvent(onLearningPossibleSkillPressDelegate e)
	{
		onLearningPossibleSkillPressEvent = e;
	}

	void onLearningPossibleSkillPressed(SkillData data)
	{
		if (onLearningPossibleSkillPressEvent != null)
		{
			onLearningPossibleSkillPressEvent(data,soulData.battleExp,soulData.pvpExp);
		}
	}

	// Use this for initialization
	void Start () {
		
		learningPossibleSkillPanel.setOnSkillPanelPressEvent(onLearningPossibleSkillPressed);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setup(SoulData data)
	{
		soulData				= data;
		
		soulMaster.SetActive(data.isMaster);
		// The limit marker on each bar can show only when the soul is mastered and
		// isNextSoulPublic was set during scene setup. The bar itself also requires exp at or
		// above the maximum.
		battleSoulExpBar.setup(data.battleExp, data.battleMasterExp, data.isMaster && data.isNextSoulPublic);
		pvpSoulExpBar.setup(data.pvpExp, data.pvpMasterExp, data.isMaster && data.isNextSoulPublic);

		urlToSoulImage.setUrl(data.imageUrl);
		urlToSoulImage.excute();

		learningPossibleSkillPanel.setup(data);
	}
}
