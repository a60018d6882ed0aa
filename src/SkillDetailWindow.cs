/*
 * A pop-up describing one skill. setup builds a fitted info panel and a position label, the close
 * button triggers the close animation, and the window destroys itself when that animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;


public class SkillDetailWindow : MonoBehaviour {

	[SerializeField]
	GameObject 	skillInfoPanelParent;
	[SerializeField]
	GameObject 	skillInfoPanelPrefab;
	[SerializeField]
	Text settingTypeText;

	[SerializeField]
	EffectAnimation effectAnimation;

	public void onCloseButtonPressed()
	{
		effectAnimation.setTrigger("OnClose");
	}



	// Use this for initialization
	void Start () {
	
		effectAnimation.setAnimationEndEvent(destroyWindow, "EndState");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void setup(SkillData data,int soulExp,int pvpExp)
	{
		GameObject skillInfoPanelGameObject = GameObjectInstantiater.createFitToParent(skillInfoPanelPrefab, skillInfoPanelParent.transform);
		
		SkillInfoPanel panel = skillInfoPanelGameObject.GetComponent<SkillInfoPanel>();

		// A flag is true only when the requirement is above zero and has been reached. For
		// example, masterExpSoul 100 with soulExp 120 gives true, while a requirement of 0 always
		// gives false.
		bool isCompanyBattleSoulFrag =	data.masterExpSoul >0 && !(soulExp < data.masterExpSoul);
		bool isCompanyBattlePvpFrag = 	data.masterExpTaiman >0 && !(pvpExp < data.masterExpTaiman);
		panel.setup(data, isCompanyBattleSoulFrag, isCompanyBattlePvpFrag, SkillSettingWindow.SkillCategory.companyBattle);
		
		// Values other than 1, 2 or 3 leave the label text as it was.
		switch (data.settingType)
		{
		case 1:
			settingTypeText.text = "前衛";
			break;

		case 2:
			settingTypeText.text = "後衛";
			break;

		case 3:
			settingTypeText.text = "サポート";
			break;
		}
	}

	void destroyWindow()
	{
		// The end event alone is not enough; the window is destroyed only while the close state is
		// current.
		if(effectAnimation.compareCurrentStateHash("SkillDetailWindowUIAnim_Close", "Base Layer", 0)) {
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		}
	}
}
