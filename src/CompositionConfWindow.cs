/*
 * Shows a confirmation for combining material parts into a base part. setup fills in the before
 * values and the currency before and after, then asks compositionApi.confComposition for the
 * result and enables the composition button only after a successful response fills in the after
 * values. Pressing that button closes the window and records the press. destroyWindow, registered
 * as the end-of-close callback, then passes the response's partsData to the handler at most once
 * and does not destroy the window. Closing any other way deactivates and destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
using game.common.window;
using game.common;
using game.common.button;

public class CompositionConfWindow : WindowBase
{
	const long kMaxDM = 9999999999;
	
    public delegate void OnExecuteCompositionDelegate(compositionApi.partsData data);
    private event OnExecuteCompositionDelegate onExecuteCompositionEvent;
	
	[SerializeField] UnityEngine.UI.Text partsName;
	[SerializeField] UnityEngine.UI.Text rarityText;
	
	[SerializeField] UnityEngine.UI.Text beforeAtkText;
	[SerializeField] UnityEngine.UI.Text afterAtkText;

	[SerializeField] UnityEngine.UI.Text beforeDefText;
	[SerializeField] UnityEngine.UI.Text afterDefText;

	[SerializeField] UnityEngine.UI.Text beforeHissatsuAtkText;
	[SerializeField] UnityEngine.UI.Text afterHissatsuAtkText;

	[SerializeField] UnityEngine.UI.Text beforeHissatsuDefText;
	[SerializeField] UnityEngine.UI.Text afterHissatsuDefText;

	[SerializeField] UnityEngine.UI.Text beforeEnhanceCountText;
	[SerializeField] UnityEngine.UI.Text afterEnhanceCountText;
	
	[SerializeField] UnityEngine.UI.Text beforeSkillLevelText;
	[SerializeField] UnityEngine.UI.Text afterSkillLevelText;
	[SerializeField] UnityEngine.GameObject skillLevelView;

	[SerializeField] UnityEngine.UI.Text beforeUserDm;
	[SerializeField] UnityEngine.UI.Text afterUserDm;

	[SerializeField] UrlToImage partsImage;

	[SerializeField] UnityEngine.GameObject atkMaxBadge;
	[SerializeField] UnityEngine.GameObject defMaxBadge;
	[SerializeField] UnityEngine.GameObject hissatsuAtkMaxBadge;
	[SerializeField] UnityEngine.GameObject hissatsuDefMaxBadge;
	[SerializeField] ButtonController compositionButton;

	[SerializeField] GameObject equipedImage;

    [SerializeField] UnityEngine.UI.Text partsSkillText;

	/// <summary>
	/// Read by destroyWindow to choose between raising the execute event and destroying the window.
	/// </summary>
	bool isPressedExecuteComposition = false;
	
	/// <summary>
	/// Ensures the execute event fires at most once, even if destroyWindow runs again.
	/// </summary>
	bool isExecuteEvent = false;
	
	/// <summary>
	/// Holds the confirmation result; it stays null until a response arrives.
	/// </summary>
	compositionApi.partsData afterData;
	

    public void setExecuteCompositionEvent(OnExecuteCompositionDelegate e)
	{
		onExecuteCompositionEvent = e;
	}
	
	/// <summary>
	/// Starts the close and then sets the flag, which destroyWindow reads when it runs.
	/// </summary>
	public void onExecuteCompositionButton()
	{
		onCloseButton();
		isPressedExecuteComposition = true;
	}

	public void setup(PartsItemData data, List<PartsItemData> materialDatas, long userDm, int needDm)
	{
		// Stays disabled until the response arrives, so afterData is set before composition can be
		// pressed.
		compositionButton.disable();
		setOnEndCloseAnimationEvent(destroyWindow);
		
		var ids = new List<long>();
		
		foreach(var d in materialDatas)
		{
			ids.Add((long)d.id);
		}
		
		partsName.text = data.name;
		
		// Zero stats show a dash, and the same zero checks later decide the after values and the
		// max badges.
		if (data.atk != 0)
		{
			beforeAtkText.text = data.atk.ToString();
		}
		else
		{
			beforeAtkText.text = "-";
		}
		
		if (data.def != 0)
		{
			beforeDefText.text = data.def.ToString();
		}
		else
		{
			beforeDefText.text = "-";
		}
		
		if (data.hissatuAtk != 0)
		{
			beforeHissatsuAtkText.text = data.hissatuAtk.ToString();
		}
		else
		{
			beforeHissatsuAtkText.text = "-";
		}
		
		if (data.hissatuDef != 0)
		{
			beforeHissatsuDefText.text = data.hissatuDef.ToString();
		}
		else
		{
			beforeHissatsuDefText.text = "-";
		}
		
		partsImage.setUrl(data.partsImageUrl);
		partsImage.excute();
		
		equipedImage.SetActive(data.isEquiped);
		
		// 召喚嬢の場合にスキルレベルを表示する
		var isSummonGirl = data.subCategory == "girl";
		skillLevelView.SetActive(isSummonGirl);
		if (isSummonGirl)
		{
			beforeSkillLevelText.text = data.secretLevel.ToString();			
		}
				
		beforeEnhanceCountText.text = data.enhanceCount.ToString();

		rarityText.text = string.Empty;
		
		var star = data.viewRarity();
		
		// Adds one star per unit of viewRarity, so 3 gives three stars.
		for (var i = 0; i < star; i++)
		{
			rarityText.text += "★";
		}
		
		var displayText = userDm > kMaxDM ? kMaxDM.ToString("#,0") : userDm.ToString("#,0");
		
		// The after amount is the current amount minus the cost, so 5,000 minus 1,200 shows 3,800.
		var beforeNum = userDm - needDm;
		var toDisplayText = beforeNum > kMaxDM ? kMaxDM.ToString("#,0") : beforeNum.ToString("#,0");
		beforeUserDm.text = displayText;
		afterUserDm.text = toDisplayText;

        partsSkillText.text = data.partsSkill;
		
		compositionApi.confComposition(
			this,
			data.id,
			ids,
			(error, res) => 
			{
				// On error the after fields stay blank and the button stays disabled.
				if (error != null)
				{
					Debug.LogError("Error = " + error.message);
				}else if (res != null){
					var body = res.result.body;
					afterData = body.parts_data;
					
					if (data.atk != 0)
					{
						afterAtkText.text = body.parts_data.atk.ToString();
					}
					else
					{
						afterAtkText.text = "-";
					}
					
					if (data.def != 0)
					{
						afterDefText.text = body.parts_data.def.ToString();
					}
					else
					{
						afterDefText.text = "-";
					}
					
					if (data.hissatuAtk != 0)
					{
						afterHissatsuAtkText.text = body.parts_data.hissatsu_atk.ToString();
					}
					else
					{
						afterHissatsuAtkText.text = "-";
					}
					
					if (data.hissatuDef != 0)
					{
						afterHissatsuDefText.text = body.parts_data.hissatsu_def.ToString();
					}
					else
					{
						afterHissatsuDefText.text = "-";
					}
					
					// After counts are shown against the base part's maximums, unlike the before
					// fields, which show the count alone.
					afterEnhanceCountText.text = body.parts_data.enhance.ToString() + "/" + data.enhanceMax.ToString(); 		
					
					if (isSummonGirl)
					{
						afterSkillLevelText.text = body.parts_data.secret_level.ToString() + "/" + data.secretMaxLevel.ToString();
					}
										
					atkMaxBadge.SetActive(data.atk != 0 && body.parts_data.isAtkMax);
					defMaxBadge.SetActive(data.def != 0 && body.parts_data.isDefMax);
					hissatsuAtkMaxBadge.SetActive(data.hissatuAtk != 0 && body.parts_data.isHissatsuAtkMax);
					hissatsuDefMaxBadge.SetActive(data.hissatuDef != 0 && body.parts_data.isHissatsuDefMax);
					compositionButton.enable();
				}
			}
		);
	}
	
    public void onCloseButton()
	{
		disableButtons();
		close();
	}

    private void destroyWindow()
	{
		if (isPressedExecuteComposition)
		{
			if (onExecuteCompositionEvent != null && !isExecuteEvent)
			{
				onExecuteCompositionEvent(afterData);
				isExecuteEvent = true;
			}
		}
		else
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
