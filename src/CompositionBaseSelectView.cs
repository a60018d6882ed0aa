/*
 * Drives a parts selection screen. setup stores the parts list, clears every item's select index
 * and restores the main category tab. Tab presses or a sort choice then rebuild a filtered, sorted
 * copy of the list for partsView in updateView. Tapping a node selects it, or clears the selection
 * when tapped again, and updateCursor then enables either the decide or the reset button depending
 * on the part's enhance count. The decide, reset and long-press events pass data to callbacks
 * registered through the set methods, and each set replaces any earlier callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.common.selectTab;
using game.common.button;
using game.common.selectItemWindow;

public class CompositionBaseSelectView : MonoBehaviour
{
	/// <summary>
	/// Display cap for the currency value, so 12,345,678,901 shows as 9,999,999,999 while 1234567
	/// shows as 1,234,567.
	/// </summary>
	const long kMaxDM = 9999999999;
	
    public delegate void OnDecideDelegate(PartsItemData data);
    /// <summary>
    /// Assigned rather than added by setDecideEvent, so only the last registered handler is
    /// invoked; the reset and long-press events work the same way.
    /// </summary>
    private event OnDecideDelegate onDecideEvent;
	
    public delegate void OnResetDelegate(PartsItemData data);
    private event OnResetDelegate onResetEvent;
	
    public delegate void OnNodeLongPressedDelegate(PartsItemData data);
    private event OnNodeLongPressedDelegate onNodeLongPressedEvent;
	
	[SerializeField] ButtonController decideButton;
	[SerializeField] ButtonController resetButton;
	[SerializeField] SelectTabController mainCategoryTab;
	[SerializeField] SelectTabController subCategoryTab;
	[SerializeField] SelectButton selectButton;
	[SerializeField] CompositionPartsView partsView;
	[SerializeField] UnityEngine.UI.Text userDmText;
	[SerializeField] UnityEngine.UI.Text userPartsCountText;
	[SerializeField] UnityEngine.UI.Text enhanceCountText;

	[SerializeField] UnityEngine.GameObject subCategoryAll;
	[SerializeField] UnityEngine.UI.Text subCategoryTabText1;
	[SerializeField] UnityEngine.UI.Text subCategoryTabText2;
	
	[SerializeField] GameObject cautionTextObject;
	
	/// <summary>
	/// Full list given to setup; updateView never removes from it and filters a copy held in
	/// temporaryList instead.
	/// </summary>
	List<PartsItemData> partsDatas;
	List<PartsItemData> temporaryList;
	/// <summary>
	/// The value all turns off the filter for that level in updateView.
	/// </summary>
	string mainCategory = "all";
	string subCategory = "all";
	string sortName = "新しい順";
	private PartsItemData selectedItemData;
    /// <summary>
    /// Denominator of the count text, so 12 filtered parts with a holder of 200 shows 12/200.
    /// </summary>
    private int partsHolder;
	public List<SelectItemData> SortConditions = new  List<SelectItemData>();
	/// <summary>
	/// Maps each main category to its current sort label; updateView reads the entry for
	/// mainCategory, and the sort selection writes it back.
	/// </summary>
	public Dictionary<string, string> TabSortConditions = new Dictionary<string, string>();


    public void setDecideEvent(OnDecideDelegate e)
	{
		onDecideEvent = e;
	}
	
	/// <summary>
	/// Passes the current selection, which is null when nothing is chosen; setup and onNodeSelect
	/// disable this button in that state.
	/// </summary>
	public void onDecideButton()
	{
		if (onDecideEvent != null)
		{
			onDecideEvent(selectedItemData);
		}
	}
	
    public void setResetEvent(OnResetDelegate e)
	{
		onResetEvent = e;
	}
	
	public void onResetButton()
	{
		if (onResetEvent != null)
		{
			onResetEvent(selectedItemData);
		}
	}
	
	public void setNodeLongPressedEvent(OnNodeLongPressedDelegate e)
	{
		onNodeLongPressedEvent = e;
	}

    /// <summary>
    /// Forwarded from partsView, and unlike decide and reset it passes the pressed node rather than
    /// the selection.
    /// </summary>
    private void onNodeLongPressed(PartsItemData data)
	{
		if (onNodeLongPressedEvent != null)
		{
			onNodeLongPressedEvent(data);
		}
	}
	
	void Start()
	{
		mainCategory = "all"; 		
		subCategory = "all";
		
		// Handlers are registered first so that node and tab presses reach this view; both buttons
		// start disabled until a node is selected.
		partsView.setNodeLongPressedEvent(onNodeLongPressed);
		partsView.setNodePressedEvent(onNodeSelect);
		mainCategoryTab.setEvent(onMainCategoryTabPressed);
		subCategoryTab.setEvent(onSubCategoryPressed);

		decideButton.disable();
		resetButton.disable();

		// A picked sort label is stored for the current main category and saved through
		// partsListApi under CompositionBase_ followed by the category; the save result is only
		// logged, and the list is redrawn either way.
		selectButton.onSelectedEvent += delegate(string buttonName) {
			sortName = buttonName;
			if(TabSortConditions[mainCategory] != null)
			{
				TabSortConditions[mainCategory] = sortName;
				if (mainCategory != string.Empty)
				{
				
					partsListApi.execSavePartsSortOrder(
							this,
							$"CompositionBase_{mainCategory}",
							sortName,
							(error, res) =>
							{
								if(error == null){
									Debug.Log("Success");
								}
								else
								{
									Debug.Log("Error");
								}
							}
					);
				}				
			}
			updateView();			
		};
	}
	
	/// <summary>
	/// Restores the last main tab from PlayerPrefs and falls back to the all tab. Clearing
	/// mainCategory first makes the inequality check in onMainCategoryTabPressed pass for any tab
	/// name, including all.
	/// </summary>
	public void initSelectedTab(){
		if(PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabCompositionMainCategory)){
			string buttonName = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabCompositionMainCategory);
			GameObject selectedObject = null;
			mainCategory = string.Empty;
			switch(buttonName){
				case "all":
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/all");
					break;
				case "core" :
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/core");
					break;
				case "top" :
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/top");
					break;
				case "under" :
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/under");
					break;
				case "box" :
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/box");
					break;
				case "girl" :
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/girl");
					break;
				default :
					mainCategory = string.Empty;
					selectedObject = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/all");
					break;			
			}
			// Tabs are found by absolute scene path, so a missing object skips the change call.
			if(null != selectedObject){
				mainCategoryTab.change(selectedObject);
			}
		}
		else
		{
			GameObject defaultTargetTab = null;
			defaultTargetTab = GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/all");
			if(null != defaultTargetTab)
			{
				mainCategory = string.Empty;
				mainCategoryTab.change(defaultTargetTab);
			}
		}
	}
	
	/// <summary>
	/// Stores the sort options and the per-tab sort map before the common setup, which hands the
	/// options to selectButton.
	/// </summary>
	public void setup(List<PartsItemData> datas,long userDM, int partsHolder, List<SelectItemData> conditions, Dictionary<string,string> tabAndDefaultConditions)
	{
		SortConditions = conditions;
		TabSortConditions = tabAndDefaultConditions;
		
		setup(datas,userDM,partsHolder);
	}

	public void setup(List<PartsItemData> datas,long userDM, int partsHolder)
	{
		selectedItemData = null;

		string DMDisplayText = userDM <= kMaxDM ? userDM.ToString("#,0") : kMaxDM.ToString("#,0");
		userDmText.text = DMDisplayText;

		partsDatas = datas;
        this.partsHolder = partsHolder;

		decideButton.disable();
		resetButton.disable();

		foreach(var data in partsDatas)
		{
			data.setSelectIndex(-1);
		}

		enhanceCountText.text = string.Empty;
		// Options reach selectButton only when both collections have entries; the three-argument
		// overload on its own keeps whatever was set before.
		if(SortConditions.Count > 0 && TabSortConditions.Count > 0)
		{
			selectButton.setDatas(SortConditions.ToArray());
		}
		
		initSelectedTab();
	}
	
	void onMainCategoryTabPressed(string buttonName)
	{
		// Saved on every press, even for the current tab, so that initSelectedTab can restore it.
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabCompositionMainCategory,buttonName);
		if (mainCategory != buttonName)
		{
			mainCategory = buttonName;
			// Switching main category resets the sub filter to all. The two sub tab objects are
			// renamed to sub category keys such as cabin or chassis, and their text gets the
			// display label.
			subCategory = "all";
			subCategoryTab.change(subCategoryAll);
			switch(mainCategory)
			{
				case "all":
					subCategoryTab.gameObject.SetActive(false);
					break;
				case "core" :
					subCategoryTab.gameObject.SetActive(true);
					subCategoryTabText1.transform.parent.gameObject.name = "cabin";
					subCategoryTabText2.transform.parent.gameObject.name = "chassis";
					subCategoryTabText1.text = "キャビン";
					subCategoryTabText2.text = "シャシー";
					break;
				case "top" :	
					subCategoryTab.gameObject.SetActive(true);
					subCategoryTabText1.transform.parent.gameObject.name = "visor";
					subCategoryTabText2.transform.parent.gameObject.name = "mirrorStay";
					subCategoryTabText1.text = "バイザー";
					subCategoryTabText2.text = "ミラステ";				
					break;
				case "under" :
					subCategoryTab.gameObject.SetActive(true);
					subCategoryTabText1.transform.parent.gameObject.name = "andong";
					subCategoryTabText2.transform.parent.gameObject.name = "bumper";
					subCategoryTabText1.text = "Fパネル";
					subCategoryTabText2.text = "Fバンパー";
					break;
				case "box" :
					subCategoryTab.gameObject.SetActive(true);
					subCategoryTabText1.transform.parent.gameObject.name = "boxParts";
					subCategoryTabText2.transform.parent.gameObject.name = "sideBumper";
					subCategoryTabText1.text = "ハコ";
					subCategoryTabText2.text = "Sバンパー";
					break;
				case "girl" :
					subCategoryTab.gameObject.SetActive(true);
					subCategoryTabText1.transform.parent.gameObject.name = "girl";
					subCategoryTabText2.transform.parent.gameObject.name = "boxPicture";
					subCategoryTabText1.text = "召喚嬢";
					subCategoryTabText2.text = "箱絵";				
					break;
				// The all and material tabs hide the sub tabs; any unlisted name keeps the
				// previous sub tab state.
				case "material" :
					subCategoryTab.gameObject.SetActive(false);				
					break;
			}
			updateView();
		}
	}
	
	void onSubCategoryPressed(string buttonName)
	{
		if (subCategory != buttonName)
		{
			subCategory = buttonName;
			updateView();
		}
	}
	
    void updateView()
	{
		// A fresh copy is made on each call, so filters from earlier calls never accumulate.
		temporaryList = new List<PartsItemData> (partsDatas);
		if(mainCategory != "all")
		{
			// For example, core with chassis keeps only items whose categories are core and
			// chassis.
			temporaryList.RemoveAll(d => d.mainCategory != mainCategory);
		}
		
		if(subCategory != "all")
		{
			temporaryList.RemoveAll(d => d.subCategory != subCategory);
		}
		
		// The stored sort for the current main tab overrides sortName and is shown on the sort
		// button.
		if(TabSortConditions[mainCategory] != null)
		{
			sortName = TabSortConditions[mainCategory];
			selectButton.setCurrentSelectedItem(sortName);
			selectButton.GetComponentInChildren<UnityEngine.UI.Text>().text = sortName;
		}
				
		switch(sortName)
		{
			case "新しい順" :
				// Values are cast to int and subtracted. Descending cases subtract a from b, so
				// ids 5 and 9 give 4 and 9 sorts first.
				temporaryList.Sort((a, b) => (int)b.id - (int)a.id);
				break;
			case "古い順" :
				temporaryList.Sort((a, b) => (int)a.id - (int)b.id);
				break;
			case "攻撃力高い順" :
				temporaryList.Sort((a, b) => (int)b.atk - (int)a.atk);
				break;
			case "攻撃力低い順" :
				temporaryList.Sort((a, b) => (int)a.atk - (int)b.atk);
				break;
			case "防御力高い順" :
				temporaryList.Sort((a, b) => (int)b.def - (int)a.def);
				break;
			case "防御力低い順" :
				temporaryList.Sort((a, b) => (int)a.def - (int)b.def);
				break;
			case "必殺攻撃力高い順" :
				temporaryList.Sort((a, b) => (int)b.hissatuAtk - (int)a.hissatuAtk);
				break;
			case "必殺攻撃力低い順" :
				temporaryList.Sort((a, b) => (int)a.hissatuAtk - (int)b.hissatuAtk);
				break;
			case "必殺防御力高い順" :
				temporaryList.Sort((a, b) => (int)b.hissatuDef - (int)a.hissatuDef);
				break;
			case "必殺防御力低い順" :
				temporaryList.Sort((a, b) => (int)a.hissatuDef - (int)b.hissatuDef);
				break;
			case "レア度高い順" :
				temporaryList.Sort((a, b) => (int)b.rarity - (int)a.rarity);
				break;
			case "レア度低い順":
				temporaryList.Sort((a, b) => (int)a.rarity - (int)b.rarity);
				break;
			case "装備P高い順":
				temporaryList.Sort((a, b) => (int)b.equipPoint - (int)a.equipPoint);
				break;
			case "装備P低い順":
				temporaryList.Sort((a, b) => (int)a.equipPoint - (int)b.equipPoint);
				break;
		}
				
		// The caution text is shown only when filtering leaves no items.
		cautionTextObject.SetActive(temporaryList.Count == 0);
		userPartsCountText.text = temporaryList.Count.ToString() + "/" + partsHolder;
		partsView.setup(temporaryList);
	}
	
	/// <summary>
	/// Tapping a new node selects it and shows its enhance count, such as 3/10; tapping the
	/// selected node again clears the selection and disables both buttons.
	/// </summary>
	private void onNodeSelect(PartsItemData data)
	{
		if (selectedItemData != data)
		{
			selectedItemData = data;
			
			enhanceCountText.text = string.Concat(
				data.enhanceCount.ToString(),
				"/",
				data.enhanceMax.ToString()
			);
		}
		else
		{
			selectedItemData = null;
			
			decideButton.disable();
			resetButton.disable();
			
			enhanceCountText.text = string.Empty;
		}

		// All indices are reset, and then the item whose id matches the selection gets index 0,
		// matched by id rather than by reference.
		foreach(var data2 in partsDatas)
		{
			data2.setSelectIndex(-1);
		}

		if (selectedItemData != null)
		{
			var d = partsDatas.Find(d_ => d_.id == selectedItemData.id);
			if (d != null)
			{
				d.setSelectIndex(0);
			}
		}
		updateCursor();
	}
	
	/// <summary>
	/// A selected part at its enhance maximum can only be reset; otherwise it can only be decided.
	/// With no selection, the buttons stay as onNodeSelect left them.
	/// </summary>
	void updateCursor()
	{	
		if (selectedItemData != null)
		{
			if (selectedItemData.enhanceCount >= selectedItemData.enhanceMax)
			{
				decideButton.disable();
				resetButton.enable();
			}
			else
			{
				decideButton.enable();
				resetButton.disable();
			}
		}
		
		partsView.updateCursorIndex();
	}
}
