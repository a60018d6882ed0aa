/*
 * Holds one equipment category's point allocation. pointBefore is the fetched assigned value and
 * pointAfter the edited one; each change moves a point to or from the pool shared through the
 * static EquipmentPoints.availablePoints. After every change, UpdateInfo refreshes labels and
 * button states, and the registered callback lets EquipmentPoints refresh its own display.
 * GetCategorySetInfo reports pointAfter for saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointsCell : MonoBehaviour
{
	public Text pointBeforeText;
	public Text pointAfterText;
	public Text pointUnUsed;
	public Text equipInfo;
	public Text categoryText;
	public Button upButton;
	public Button downButton;
	
	private string categoryName;
	private int pointBefore;
	private int pointAfter;
	
	private int recommendedEquipPoint = 99;
	
	private int initialRemainPoint;
	
	public delegate void ChangeAvailablePointDelegate();
	private event ChangeAvailablePointDelegate changeAvailablePointEvent;
	
	public void init(EquipPointApi.categoryGetInfo info)
	{
		// 29. 装備ポイント設定初期化(#25245)
		Dictionary<string, string> categoryName_table = new Dictionary<string, string>() {
			{ "coreParts", "コア" },
			{ "topParts", "トップ" },
			{ "underParts", "アンダー" },
			{ "boxParts", "ハコ" },
			{ "summonGirl", "嬢" }
		};

		pointBefore = pointAfter = info.assignPoint;
		// An unknown category string makes the dictionary indexer throw KeyNotFoundException.
		categoryText.text = categoryName_table[info.category];
		categoryName = info.category;
		
		initialRemainPoint = info.remainPoint;
		
		recommendedEquipPoint = info.recommendedEquipPoint;
		
		int sumCount = info.slotsCount;
		int usedCount = sumCount - info.openSlotsCount;
		equipInfo.text = "装備枠：" + usedCount + " / " + sumCount;
		
		UpdateInfo();
	}
	
	public void AddPoint()
	{
		// The pool is shared by all cells, so once it reaches 0, AddPoint on every cell returns
		// without change.
		if(EquipmentPoints.availablePoints <= 0){
			return;
		}
		EquipmentPoints.availablePoints--;
		pointAfter++;
		UpdateInfo();
		
		if(changeAvailablePointEvent != null){
			changeAvailablePointEvent();
		}
	}
	
	public void ReducePoint()
	{
		// A cell never drops below its fetched value; only points added in this session can be
		// returned.
		if(pointBefore >= pointAfter){
			return;
		}
		EquipmentPoints.availablePoints++;
		pointAfter--;
		UpdateInfo();
		
		if(changeAvailablePointEvent != null){
			changeAvailablePointEvent();
		}
	}
	
	public void SetRecommended()
	{
		// The recommendation is added on top of pointBefore, for example before 3 and recommended
		// 4 gives 7, and the shared pool is set to 0 directly.
		pointAfter = recommendedEquipPoint + pointBefore;
		EquipmentPoints.availablePoints = 0;
		
		UpdateInfo();
		
		if(changeAvailablePointEvent != null){
			changeAvailablePointEvent();
		}
	}
	
	public void UpdateInfo()
	{
		pointBeforeText.text = pointBefore.ToString();
		pointAfterText.text = pointAfter.ToString();
		
		// Unused count is initialRemainPoint plus this session's change: remain 5, before 3, after
		// 5 shows 7.
		pointUnUsed.text = "未使用ポイント：" + (initialRemainPoint + pointAfter - pointBefore).ToString();
		
		upButton.interactable = true;
		downButton.interactable = true;
		
		// Up is disabled when the pool is empty, and down when nothing has been added above
		// pointBefore.
		if(EquipmentPoints.availablePoints <= 0){
			upButton.interactable = false;
		}
		
		if(pointBefore >= pointAfter){
			downButton.interactable = false;
		}
	}
	
	public EquipPointApi.categorySetInfo GetCategorySetInfo()
	{
		return new EquipPointApi.categorySetInfo()
		{
			category = categoryName,
			equipPoint = pointAfter
		};
	}
	
	public void SetChangeAvailablePointEvent(ChangeAvailablePointDelegate e)
	{
		// Assignment replaces any earlier handler, so each cell notifies a single listener.
		changeAvailablePointEvent = e;
	}
}
