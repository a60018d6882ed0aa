/*
 * Shows the result of a part evolution. Start takes the "EvolutionProduction" parcels from Depot
 * and fills in the part image, name, current stats and the before/after maxima. Each changed
 * maximum gets an outline in an up or down color. Tapping the screen returns to EvolutionTop. When
 * the parcels flagged isContinue, the tap instead hands clusterData to the PartsList scene through
 * Depot and loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.delivery;

public class EvolutionProduction : MonoBehaviour {

	[SerializeField]
	private UrlToImage urlToPartsImage;
	[SerializeField]
	private Text PartsNameText;
	[SerializeField]
	private Text atkParamText;
	[SerializeField]
	private Text atkMaxBeforeText;
	[SerializeField]
	private Text atkMaxAfterText;
	[SerializeField]
	private Text defParamText;
	[SerializeField]
	private Text defMaxBeforeText;
	[SerializeField]
	private Text defMaxAfterText;
	[SerializeField]
	private Text hissatsuAtkParamText;
	[SerializeField]
	private Text hissatsuAtkMaxBeforeText;
	[SerializeField]
	private Text hissatsuAtkMaxAfterText;
	[SerializeField]
	private Text hissatsuDefParamText;
	[SerializeField]
	private Text hissatsuDefMaxBeforeText;
	[SerializeField]
	private Text hissatsuDefMaxAfterText;
	[SerializeField]
	private Text reinforcementMaxBeforeText;
	[SerializeField]
	private Text reinforcementMaxAfterText;
	[SerializeField]
	private Color paramUpColor;
	[SerializeField]
	private Color paramDownColor;
	private bool isContinue;

	private LimitOverItemData clusterData;

	public void onScreenButtonPressed()
	{
		// The continue path puts clusterData under "data" in a fresh Parcels stored at the
		// "PartsList" key, then loads PartsList with EvolutionTop as the third argument; the other
		// path passes EvolutionTop for both names.
		if (isContinue) {
			Parcels sendParcels = new Parcels ();
			sendParcels.add (Parcel.create<LimitOverItemData> ("data", clusterData));
			Depot.instance ().add ("PartsList", sendParcels);
			
    		string sceneNameToLoad = "PartsList";
    		string loadScenePreLoadName = "EvolutionTop";
    		SceneUtils.Instance.LoadScene(
				sceneNameToLoad, 
				SceneUtils.SceneEffectType.fade, 
				loadScenePreLoadName
			);


			return;
		}

		string sceneNameToLoad2 = "EvolutionTop";
		string loadScenePreLoadName2 = "EvolutionTop";
		SceneUtils.Instance.LoadScene(
			sceneNameToLoad2,
			SceneUtils.SceneEffectType.fade,
			loadScenePreLoadName2
		);
	}

	void Start()
	{
		var parcels = Depot.instance().get("EvolutionProduction", true);
		
		// With no entry, Start returns early: every text keeps its scene value and isContinue
		// stays false, so a tap leads back to EvolutionTop.
		if(parcels == null)
		{
			return;
		}

		var parcel = parcels.get("evolutionParts");
    	var data = parcel.obtain<ExecuteEvolutionPartsData>();

		var parcel2 = parcels.get("isContinue");
		// isContinue falls back to false when the parcel has no value, which selects the
		// EvolutionTop path; clusterData is only used on the continue path.
		isContinue = parcel2.obtain<bool> (false); 

		// 同接制限アイテムならば入る
		var parcel3 = parcels.get("clusterData");
		clusterData = parcel3.obtain<LimitOverItemData>();

		// A null data leaves the texts at their scene values, but isContinue and clusterData are
		// still kept for the tap handler.
		if (data != null) {
			urlToPartsImage.setUrl(data.getPartsImageUrl());
			urlToPartsImage.excute();
			PartsNameText.text = data.getName();
			atkParamText.text = data.getAtk().ToString();
			atkMaxBeforeText.text = "MAX " + data.getAtkMaxBefore().ToString();
			atkMaxAfterText.text = data.getAtkMaxAfter().ToString();
			defParamText.text = data.getDef().ToString();
			defMaxBeforeText.text = "MAX " + data.getDefMaxBefore().ToString();
			defMaxAfterText.text = data.getDefMaxAfter().ToString();
			hissatsuAtkParamText.text = data.getHissatsuAtk().ToString();
			hissatsuAtkMaxBeforeText.text = "MAX " + data.getHissatsuAtkMaxBefore().ToString();
			hissatsuAtkMaxAfterText.text = data.getHissatsuAtkMaxAfter().ToString();
			hissatsuDefParamText.text = data.getHissatsuDef().ToString();
			hissatsuDefMaxBeforeText.text = "MAX " + data.getHissatsuDefMaxBefore().ToString();
			hissatsuDefMaxAfterText.text = data.getHissatsuDefMaxAfter().ToString();
			// Reinforcement shows current over previous maximum, for example 12/20, while the
			// after field shows the new maximum alone.
			reinforcementMaxBeforeText.text = data.getEnhance() + "/" + data.getEnhanceMaxBefore();
			reinforcementMaxAfterText.text = data.getEnhanceMaxAfter().ToString();

			// After
			var outlineContact = atkMaxAfterText.gameObject.GetComponent<Outline>();
		
			// Each of the four max-after texts must carry an Outline component. The rule is the
			// same for all four: lower than before gets paramDownColor, higher gets paramUpColor
			// (100 to 120 is up), and an unchanged maximum disables the outline.
			if(data.getAtkMaxBefore() > data.getAtkMaxAfter())
			{
				outlineContact.effectColor = paramDownColor;
			}
			else if(data.getAtkMaxBefore() < data.getAtkMaxAfter())
			{
				outlineContact.effectColor = paramUpColor;
			}
			else
			{
				outlineContact.enabled = false;
			}	
			
			var outlineLast = defMaxAfterText.gameObject.GetComponent<Outline>();
		
			if(data.getDefMaxBefore() > data.getDefMaxAfter())
			{
				outlineLast.effectColor = paramDownColor;
			}
			else if(data.getDefMaxBefore() < data.getDefMaxAfter())
			{
				outlineLast.effectColor = paramUpColor;
			}
			else
			{
				outlineLast.enabled = false;
			}

			// After
			var outlineHissatsuAtk = hissatsuAtkMaxAfterText.gameObject.GetComponent<Outline>();
			
			if(data.getHissatsuAtkMaxBefore() > data.getHissatsuAtkMaxAfter())
			{
				outlineHissatsuAtk.effectColor = paramDownColor;
			}
			else if(data.getHissatsuAtkMaxBefore() < data.getHissatsuAtkMaxAfter())
			{
				outlineHissatsuAtk.effectColor = paramUpColor;
			}
			else
			{
				outlineHissatsuAtk.enabled = false;
			}	
			
			var outlineHissatsuDef = hissatsuDefMaxAfterText.gameObject.GetComponent<Outline>();
			
			if(data.getHissatsuDefMaxBefore() > data.getHissatsuDefMaxAfter())
			{
				outlineHissatsuDef.effectColor = paramDownColor;
			}
			else if(data.getHissatsuDefMaxBefore() < data.getHissatsuDefMaxAfter())
			{
				outlineHissatsuDef.effectColor = paramUpColor;
			}
			else
			{
				outlineHissatsuDef.enabled = false;
			}
		}
	}

	void Update()
	{
	}

}
