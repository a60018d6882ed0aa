/*
 * Runs a parts inventory screen in two modes, normal list and evolution picker, chosen from the
 * "PartsList" entry in Depot. Start loads every part plus saved per-tab sort orders from the
 * server, and only then allows tab presses. Every tab, sort or sale change rebuilds the view in
 * updatePartsItemView: it copies the full list, filters it, sorts it and hands it to
 * partsItemView. A tap toggles a part's place in an ordered sell selection, or in evolution mode
 * opens the evolution confirm window. Selling goes through an optional rarity/enhancement warning,
 * then a price confirmation, then the sell API, then local list and selection upkeep.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.window;
using game.common.button;
using game.common.delivery;
using game.common.selectTab;
using game.common.selectItemWindow;

public class PartsList : MonoBehaviour
{
	/// <summary>
	/// Display cap for DM amounts; getCommaString clamps anything larger to this value before
	/// formatting.
	/// </summary>
	private const long kMaxDM = 9999999999;

	private const int kRarityR = 3;
	/// <summary>
	/// Parts at or above this rarity trigger the extra sell warning in confSelectedParts.
	/// </summary>
	private const int kRaritySR = 5;
	private const int kRaritySSR = 7;
    
	[SerializeField]
	private SelectTabController mainCategoryTab;
    
	[SerializeField]
	private SelectTabController subCategoryTab;
    
	[SerializeField]
	private GameObject subCategoryAllTab;
    
	[SerializeField]
	private Text subCategoryTabText1;
    
	[SerializeField]
	private Text subCategoryTabText2;
    
	[SerializeField]
	private Text nowPartsNumText;
    
	[SerializeField]
	private Text maxPartsNumText;
    
	[SerializeField]
	private Text sortNameText;

	[SerializeField]
	private SelectButton sortButton;

	[SerializeField]
	private PartsItemView partsItemView;

	[SerializeField]
	private Text sellDmText;
    
	[SerializeField]
	private Text haveDmText;
    
	[SerializeField]
	private GameObject detailWindowPrefab;

	[SerializeField]
	private GameObject girlDetailWindowPrefab;

	[SerializeField]
	private GameObject messageBoxPrefab;
    
	[SerializeField]
	private GameObject confEvolutionWindowPrefab;

	[SerializeField]
	private GameObject canvas;

	[SerializeField]
	private ButtonController releaseButton;
    
	[SerializeField]
	private GameObject sellButtonObj;

	[SerializeField]
	private ButtonController sellButton;
    
	[SerializeField]
	private GameObject sellPriceObject;

	[SerializeField]
	private GameObject evolutionTextObject;

	[SerializeField]
	private GameObject partsListTitleObj;

	[SerializeField]
	private GameObject evolutionTitleObj;

	[SerializeField]
	private GameObject noneEvolutionPartsTextObject;

	[SerializeField]
	private GameObject materialTabObject;
    
	[SerializeField]
	private ButtonManager buttonManager;
    
	/// <summary>
	/// Full list from the server, minus parts sold in this screen; selection state lives on these
	/// objects through selectIndex.
	/// </summary>
	private List<PartsItemData> partsItemDatas;
	/// <summary>
	/// Filtered and sorted copy rebuilt by updatePartsItemView; it is what partsItemView shows.
	/// </summary>
	private List<PartsItemData> temporaryList;
    
	/// <summary>
	/// Current main tab key, one of the TabSortConditions keys; initSelectedTab sets it to empty
	/// for a moment.
	/// </summary>
	private string mainCategory = "all";
	private string subCategory = "all";
	private string sortName = "新しい順";
	/// <summary>
	/// Number of selected parts; selected parts carry selectIndex 0..selectedCount-1 in the order
	/// they were picked.
	/// </summary>
	private int selectedCount = 0;
	/// <summary>
	/// DM the player holds, read from the server in Start and raised locally after each successful
	/// sale.
	/// </summary>
	private long haveDm;

	private List<SelectItemData> SortConditions = new List<SelectItemData> ();
	/// <summary>
	/// Sort label chosen for each main tab, keyed "all", "core", etc.; filled by InitSortOrders.
	/// </summary>
	private Dictionary<string, string> TabSortConditions = new Dictionary<string, string> ();
	/// <summary>
	/// Keys requested from the server in Start; they match the "PartsList_" + mainCategory keys
	/// that onSortButtonPressed saves and that InitSortOrders reads back.
	/// </summary>
	private List<string> sortRequestKey = new List<string>{ "PartsList_all", "PartsList_core", "PartsList_top", "PartsList_under", "PartsList_box", "PartsList_material", "PartsList_girl" };
    
	private void onMainCategoryTabButtonPressed (string buttonName)
	{
		// Ignores presses until Start has received the parts list, since updatePartsItemView needs
		// partsItemDatas.
		if (!bisEnableTabBarPush) {
			return;
		}
		if (mainCategory != buttonName) {
			// Stored so initSelectedTab can reopen this tab the next time the screen starts.
			PlayerPrefs.SetString (Constants.PlayerPrefsKeys.TabPartsListCategory, buttonName);

			mainCategory = buttonName;
			// A new main tab always starts on the "all" sub-tab, both in state and in the tab's
			// visuals.
			subCategory = "all";
			subCategoryTab.change (subCategoryAllTab);

			// Each main tab keeps its own sort, so switching tabs restores that tab's last choice
			// on the sort button.
			string sortValue = TabSortConditions [mainCategory];
			sortName = sortValue;
			sortButton.GetComponentInChildren<Text> ().text = sortName;
			sortButton.setCurrentSelectedItem (sortName);

			// "all" and "material" have no sub-tabs. For the others, the two sub-tab objects are
			// renamed to the subCategory values they stand for, e.g. "cabin"/"chassis" under
			// "core", and their labels change to match.
			switch (mainCategory) {
			case "all": 
				subCategoryTab.gameObject.SetActive (false);
				break;
			case "core": 
				subCategoryTab.gameObject.SetActive (true);
				subCategoryTabText1.transform.parent.gameObject.name = "cabin";
				subCategoryTabText2.transform.parent.gameObject.name = "chassis";
				subCategoryTabText1.text = "キャビン";
				subCategoryTabText2.text = "シャシー";
				break;
			case "top": 
				subCategoryTab.gameObject.SetActive (true);
				subCategoryTabText1.transform.parent.gameObject.name = "visor";
				subCategoryTabText2.transform.parent.gameObject.name = "mirrorStay";
				subCategoryTabText1.text = "バイザー";
				subCategoryTabText2.text = "ミラステ";
				break;
			case "under": 
				subCategoryTab.gameObject.SetActive (true);
				subCategoryTabText1.transform.parent.gameObject.name = "andong";
				subCategoryTabText2.transform.parent.gameObject.name = "bumper";
				subCategoryTabText1.text = "Fパネル";
				subCategoryTabText2.text = "Fバンパー";
				break;
			case "box": 
				subCategoryTab.gameObject.SetActive (true);
				subCategoryTabText1.transform.parent.gameObject.name = "boxParts";
				subCategoryTabText2.transform.parent.gameObject.name = "sideBumper";
				subCategoryTabText1.text = "ハコ";
				subCategoryTabText2.text = "Sバンパー";
				break;
			case "girl": 
				subCategoryTab.gameObject.SetActive (true);
				subCategoryTabText1.transform.parent.gameObject.name = "girl";
				subCategoryTabText2.transform.parent.gameObject.name = "boxPicture";
				subCategoryTabText1.text = "召喚嬢";
				subCategoryTabText2.text = "箱絵";
				break;
			case "material": 
				subCategoryTab.gameObject.SetActive (false);
				break;
			}

			updatePartsItemView ();
		}
	}
    
	/// <summary>
	/// Only a change of sub-tab triggers a rebuild of the list.
	/// </summary>
	private void onSubCategoryTabButtonPressed (string buttonName)
	{
		if (subCategory != buttonName) {
			subCategory = buttonName;
			updatePartsItemView ();
		}
	}

	private void onSortButtonPressed (string buttonName)
	{
		// Stores the label both here and in TabSortConditions, because updatePartsItemView reads
		// the sort back from that dictionary.
		sortName = buttonName;
		sortNameText.text = sortName;

		// 表示中のタブの現在のソート条件を更新
		if (TabSortConditions [mainCategory] != null) {
			TabSortConditions [mainCategory] = sortName;
		}

		// Saves under the same "PartsList_<tab>" key that Start requests and InitSortOrders maps
		// back; it is skipped while no main tab is set.
		if (mainCategory != string.Empty) {
			// ソート順をDBに保存する
			partsListApi.execSavePartsSortOrder (this, "PartsList_" + mainCategory, sortName, (error, res) => {
				if (error != null) {
					Debug.Log ("Error");
				} else {
					Debug.Log ("Success");
				}
			});
		}
		updatePartsItemView ();

	}

	/// <summary>
	/// Returns true when it has shown a warning, i.e. at least one part is rarity 5 or higher or
	/// has enhanceCount above 0. In that case sellEvent runs only if the player confirms. On false,
	/// callers show the sell window themselves.
	/// </summary>
	private bool confSelectedParts (List<PartsItemData> datas, Action sellEvent)
	{
		bool isConf = false;
		bool isOverRarity = false;
		bool isReinforceParts = false;
		if (datas.FindAll (d => d.rarity >= kRaritySR).Count > 0) {
			isOverRarity = true;
		}
		if (datas.FindAll (d => d.enhanceCount > 0).Count > 0) {
			isReinforceParts = true;
		}
		if (isReinforceParts || isOverRarity) {
			isConf = true;

			bool useMultiple = datas.Count > 1;

			// Wording changes with the count. For two parts, one SR and also enhanced, the text is
			// the plural opener, the SR line, "また、" and then the enhanced line.
			string messageBoxMessage = useMultiple ? "選択されたパーツには\n\n" : "選択されたパーツは\n\n";
            
			if (isOverRarity) {
				if (useMultiple) {
					messageBoxMessage += "SR以上のレアリティのパーツが含まれています。\n";
				} else {
					messageBoxMessage += "SR以上のレアリティのパーツです。\n";
				}
			}
			if (isReinforceParts) {
				if (isOverRarity) {
					messageBoxMessage += "また、";
				}
				if (useMultiple) {
					messageBoxMessage += "強化しているパーツが含まれています。\n";
				} else {
					messageBoxMessage += "強化しているパーツです。\n";
				}
			}
           
			messageBoxMessage += "\nパーツの売却を続けますか？";
			MessageBox.ShowMessageBox (
				messageBoxPrefab, 
				gameObject.transform, 
				"売却確認", 
				messageBoxMessage, 
				string.Empty, "売却", "キャンセル", 
				false, true, true,
				null,
				() => {
					if (sellEvent != null) {
						sellEvent ();
					}
				},
				null);


		}
		return isConf;
	}

	public void onSelledButtonPressed ()
	{
		// Every part with selectIndex 0 or more is sold together; the price window appears either
		// after the warning or directly.
		List<PartsItemData> datas = partsItemDatas.FindAll (d => d.selectIndex >= 0);
		if (!confSelectedParts (datas, () => {
			// 売却ウインドウの表示
			setupSellConfirmationWindow (datas);
		})) {
			// 売却ウインドウの表示
			setupSellConfirmationWindow (datas);
		}
	}
    
	public void onReleaseButtonPressed ()
	{
		// Clears every selection mark; because selectedCount is then 0, the total below is always
		// 0.
		foreach (PartsItemData data in partsItemDatas) {
			data.setSelectIndex (-1);
		}
		selectedCount = 0;
		int selectedPrice = 0;
		if (selectedCount > 0) {
			foreach (PartsItemData d in partsItemDatas) {
				if (d.selectIndex >= 0) {
					selectedPrice += d.price;
				}
			}
		}
		sellDmText.text = getCommaString (selectedPrice);
		// Refreshes the sell/release buttons and the on-node selection numbers.
		updateSelectedCursor ();
	}
    
    public void onNodePressed (PartsItemData selectData)
    {
        // In evolution mode a tap does not select anything; it offers the tapped part as the
        // evolution material for itemData.
        if (isEvolution) {
            var window = WindowInstantiater.create (confEvolutionWindowPrefab);
            var evolution = window.GetComponent<ConfEvolutionWindow> ();
            evolution.showWindow (itemData, selectData, isLastParts);
        } else {
            // Equipped parts and parts flagged neither sellable nor material cannot be selected.
            if (selectData.isEquiped ||  !selectData.isSellableOrMaterial) {
                return;
            }
            int index = selectData.selectIndex;
            // Not yet selected: the part gets the next order number, which is selectedCount before
            // the increment.
            if (index < 0) {
                PartsItemData pit = partsItemDatas.Find (d => d.id == selectData.id);
                if (pit != null) {
                    pit.setSelectIndex (selectedCount);
                    selectedCount++;
                }
            } else {       
                // Already selected: the part is unmarked and every later pick moves up one. With
                // A=0, B=1, C=2, removing B leaves A=0, C=1 and a count of 2.
                List<PartsItemData> partsItemDatasSelections = partsItemDatas.FindAll (d => d.selectIndex >= 0);
                if (partsItemDatasSelections != null && partsItemDatasSelections.Count > 0) {
                    foreach (PartsItemData d in partsItemDatasSelections) {
                        if (d.id == selectData.id) {
                            d.setSelectIndex (-1);
                        } else if (d.selectIndex > index) {
                            d.setSelectIndex (d.selectIndex - 1);
                        }
                    }
                    selectedCount--;
                }
            }
            sellDmText.text = getCommaString (calkSellPriceTotal ());
            updateSelectedCursor ();
        }
    }
    
	/// <summary>
	/// Sub-category "girl" opens the character detail window; all other parts open the parts detail
	/// window. Both route enhance to onReinforceParts and sell to onWindowSelledButtonPressed.
	/// </summary>
	public void onNodeLongPressed (PartsItemData selectData)
	{
		if (selectData.subCategory == "girl") {
			// 確認ウィンドウ表示
			var window = WindowInstantiater.create (girlDetailWindowPrefab);
			var girlDetailWindow = window.GetComponent<SummonGirlDetailWindow> ();
			girlDetailWindow.setup (new GaragePartsItemData (selectData));
			girlDetailWindow.setupThreeButtonView ();
			girlDetailWindow.setEnhanceEvent (onReinforceParts);
			girlDetailWindow.setSellEvent (onWindowSelledButtonPressed);

		} else {
			// 確認ウィンドウ表示
			var window = WindowInstantiater.create (detailWindowPrefab);
			var stockPartsDetailWindow = window.GetComponent<GaragePartsDetailWindow> ();
			stockPartsDetailWindow.setSellEvent (onWindowSelledButtonPressed);
			stockPartsDetailWindow.setEnhanceEvent (onReinforceParts);
			stockPartsDetailWindow.setupThreeButtonView (new GaragePartsItemData (selectData), true, true, false);
		}
	}

	/// <summary>
	/// Sells one part from a detail window; the part is wrapped in a one-item list so it takes the
	/// same warning and price path as a batch sale.
	/// </summary>
	public void onWindowSelledButtonPressed (GaragePartsItemData data)
	{
		List<PartsItemData> datas = new List<PartsItemData> ();
		datas.Add (new PartsItemData (data));

		if (!confSelectedParts (datas, () => {
			// 売却ウインドウの表示
			setupSellConfirmationWindow (datas);
		})) {
			// 売却ウインドウの表示
			setupSellConfirmationWindow (datas);
		}
	}

	// ソート順のインデックスを初期化
	private void InitSortOrders (List<Dictionary<string, string>> list)
	{
		// ソート条件を作成し、SelectButtonにセットするリストを作成
		SortConditions.Clear ();
		// Both collections are rebuilt from scratch, so calling this again does not hit
		// duplicate-key errors from Add.
		TabSortConditions.Clear();

		// ソート条件　デフォルトは、"新しい順"
		List<string> sortConditionsList = new List<string> { "新しい順", "古い順", "レア度高い順", "レア度低い順", "装備P高い順", "装備P低い順" }; 
		string initSortValue = sortConditionsList[0];
		foreach (string v in sortConditionsList) {
			SelectItemData selectUnitItem = new SelectItemData (v);
			SortConditions.Add (selectUnitItem);
		}
		// The sort button offers these six labels; updatePartsItemView sorts by the same strings.
		sortButton.setDatas (SortConditions.ToArray ());

		// Every main tab starts on the first label ("新しい順"), so any tab the server has no saved
		// row for still has an entry.
		TabSortConditions.Add ("all", initSortValue);
		TabSortConditions.Add ("core", initSortValue);
		TabSortConditions.Add ("top", initSortValue);
		TabSortConditions.Add ("under", initSortValue);
		TabSortConditions.Add ("box", initSortValue);
		TabSortConditions.Add ("material", initSortValue);
		TabSortConditions.Add ("girl", initSortValue);

		if (list == null) {
			return;
		}
		// Server rows replace the defaults. Each row needs "sort_key" and "sort_value"; rows with
		// any other sort_key are ignored.
		foreach (Dictionary<string,string> info in list) {
			string sortKey = info ["sort_key"];
			string sortValue = info ["sort_value"];
			switch (sortKey) {
			case "PartsList_all":
				TabSortConditions ["all"] = sortValue;
				break;
			case "PartsList_core":
				TabSortConditions ["core"] = sortValue;
				break;
			case "PartsList_top":
				TabSortConditions ["top"] = sortValue;
				break;
			case "PartsList_under":
				TabSortConditions ["under"] = sortValue;
				break;
			case "PartsList_box":
				TabSortConditions ["box"] = sortValue;
				break;
			case "PartsList_material":
				TabSortConditions ["material"] = sortValue;
				break;
			case "PartsList_girl":
				TabSortConditions ["girl"] = sortValue;
				break;
			}
		}
	}

	/// <summary>
	/// Reopens the tab saved by onMainCategoryTabButtonPressed; an unknown saved name falls back to
	/// "all".
	/// </summary>
	private void initSelectedTab() {
		if (PlayerPrefs.HasKey (Constants.PlayerPrefsKeys.TabPartsListCategory)) {
			var tabName = PlayerPrefs.GetString (Constants.PlayerPrefsKeys.TabPartsListCategory);
			GameObject restoreTab = null;
			
			switch (tabName) {
				case "all":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/all");
					break;
				case "core":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/core");
					break;
				case "top":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/top");
					break;
				case "under":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/under");
					break;
				case "box":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/box");
					break;
				case "material":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/material");
					break;
				case "girl":
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/girl");
					break;
				default:
					restoreTab = GameObject.Find("PartsList/MainCategoryTab/all");
					break;				
			}

			if (null != restoreTab) {
				// Emptying mainCategory first makes the tab handler see the restored name as a
				// change, even when it is "all", so its setup and rebuild run.
				mainCategory = string.Empty;

				mainCategoryTab.change(restoreTab);
			}
		}
	}

	/// <summary>
	/// Set from Depot in Start; it switches the screen between the sell list and the evolution
	/// material picker.
	/// </summary>
	private bool isEvolution = false;
	/// <summary>
	/// The part being evolved, read from Depot; in evolution mode it limits which parts are listed
	/// and is passed to the confirm window.
	/// </summary>
	private LimitOverItemData itemData;
	/// <summary>
	/// True when the loaded list, after evolution filtering, holds one part or none; it is passed
	/// to the confirm window.
	/// </summary>
	private bool isLastParts = false;
	private bool isHaveREvolutionItem;
	private bool isHaveSREvolutionItem;
	private bool isHaveSSREvolutionItem;
	/// <summary>
	/// Stays false until the parts list has loaded, which blocks tab presses before then.
	/// </summary>
	private bool bisEnableTabBarPush = false;

	private void Start ()
	{
		var depot = Depot.instance ().get ("PartsList");
		if (depot != null) {
			var parcel = depot.get ("data");
			itemData = parcel.obtain<LimitOverItemData> (null);

			parcel = depot.get ("isEvolution");
			isEvolution = parcel.obtain (false);
		}

		// Evolution mode overrides the shared scene name, hides the sell price and sell button,
		// and shows the evolution text.
		if (isEvolution) {
			MonoSingleton<SharedScene>.instance ().setOverrideSceneName ("EvolutionPartsList");
		}
		sellPriceObject.SetActive (!isEvolution);
		sellButtonObj.SetActive (!isEvolution);
		evolutionTextObject.SetActive (isEvolution);
        
		//タブと倉庫
		mainCategoryTab.setEvent (onMainCategoryTabButtonPressed);
		subCategoryTab.setEvent (onSubCategoryTabButtonPressed);
		sortButton.onSelectedEvent += onSortButtonPressed;
        
		//呼び出し
		partsItemView.setNodePressEvent (onNodePressed);

		partsItemView.setNodeLongPressEvent (onNodeLongPressed);
        
        // materialを強化で開いた場合はタブを見えなくする
        materialTabObject.SetActive (!isEvolution);
        partsListTitleObj.SetActive (!isEvolution);
        evolutionTitleObj.SetActive (isEvolution);

		// サブカテゴリタブを非表示にする
		subCategoryTab.gameObject.SetActive(false);

		// All later setup runs in this callback; if the request fails the list stays null and tab
		// presses stay blocked.
		partsListApi.getPartsList (this
			, sortRequestKey
			, (error, res) => {
				if (error != null) {
					Debug.LogError ("error = " + error.message);
				} else if (res != null) {
					var body = res.result.body;

					partsItemDatas = body.parts_data.ConvertAll (d => new PartsItemData (d));

					// For evolution, only parts no rarer than the target and marked able to evolve
					// are kept.
					if (itemData != null && isEvolution) {
						partsItemDatas.RemoveAll (d => d.rarity > itemData.getRarity ());
						partsItemDatas.RemoveAll (d => !d.isAbleEvolution);
					}
                    
					// if parts count is greater than 1, then it isn't a last parts.
					if (partsItemDatas.Count > 1) {
						isLastParts = false;
					} else {
						isLastParts = true;
					}

					// ソート順のインデックスを初期化
					InitSortOrders (res.result.body.sortOrder);

					haveDm = body.user_info.dm;

					isHaveREvolutionItem = body.isHaveREvolutionItem;
					isHaveSREvolutionItem = body.isHaveSREvolutionItem;
					isHaveSSREvolutionItem = body.isHaveSSREvolutionItem;
										                    
					// Shows the server's total here; updatePartsItemView then overwrites it with
					// the count of the filtered list.
					nowPartsNumText.text = body.totalNum.ToString ();
					maxPartsNumText.text = body.user_info.max_holds_parts.ToString ();
					haveDmText.text = getCommaString (haveDm);
					sellDmText.text = "0";
                    
					buttonManager.enableInitializeConnectedDisableButtons ();

					// Set before initSelectedTab, so the tab change it makes is not dropped by the
					// press guard.
					bisEnableTabBarPush = true;

					initSelectedTab();
					updatePartsItemView ();
					updateReleaseAndSellButton ();
				}
			}
		);
	}
    
	/// <summary>
	/// Release and sell can be pressed only while at least one part is selected.
	/// </summary>
	private void updateReleaseAndSellButton ()
	{
		if (selectedCount > 0) {
			releaseButton.enable ();
			sellButton.enable ();

		} else {
			releaseButton.disable ();
			sellButton.disable ();
		}
	}
    
	private void updateSelectedCursor ()
	{
        updateReleaseAndSellButton ();
        partsItemView.updateSellIndex ();
	}
    
	private void updatePartsItemView ()
	{
		// Works on a copy, so filtering and sorting never reorder or shrink partsItemDatas.
		temporaryList = new List<PartsItemData> (partsItemDatas);

		if (mainCategory != "all") {
			temporaryList.RemoveAll (d => d.mainCategory != mainCategory);
		}
		if (subCategory != "all") {
			temporaryList.RemoveAll (d => d.subCategory != subCategory);
		}

		// 表示中のタブのソート条件を取得
		if (TabSortConditions [mainCategory] != null) {
			// The sort always comes from the current tab's entry, which keeps sortName in step
			// after tab switches and restores.
			sortName = TabSortConditions [mainCategory];
			sortButton.setCurrentSelectedItem (sortName);
			sortButton.GetComponentInChildren<Text> ().text = sortName;
		}

		// Each comparator subtracts the two fields and casts the result to int, with b - a for the
		// "高い" (high-first) labels and a - b for the rest. "新しい順" sorts ids from high to low. A
		// label with no case here leaves the server order.
		switch (sortName) {
		case "新しい順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.id - a.id);
			});
			break;
		case "古い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.id - b.id);
			});
			break;
		case "攻撃力高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.atk - a.atk);
			});
			break;
		case "攻撃力低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.atk - b.atk);
			});
			break;
		case "防御力高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.def - a.def);
			});
			break;
		case "防御力低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.def - b.def);
			});
			break;
		case "必殺攻撃力高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.hissatuAtk - a.hissatuAtk);
			});
			break;
		case "必殺攻撃力低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.hissatuAtk - b.hissatuAtk);
			});
			break;
		case "必殺防御力高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.hissatuDef - a.hissatuDef);
			});
			break;
		case "必殺防御力低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.hissatuDef - b.hissatuDef);
			});
			break;
		case "レア度高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.rarity - a.rarity);
			});
			break;
		case "レア度低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.rarity - b.rarity);
			});
			break;
		case "装備P高い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(b.equipPoint - a.equipPoint);
			});
			break;
		case "装備P低い順": 
			temporaryList.Sort (delegate (PartsItemData a, PartsItemData b) {
				return (int)(a.equipPoint - b.equipPoint);
			});
			break;
		}
		nowPartsNumText.text = temporaryList.Count.ToString ();

		// The "no parts" notice appears only in evolution mode; an empty tab in normal mode just
		// shows an empty list.
		if (temporaryList.Count == 0 && isEvolution) {
			noneEvolutionPartsTextObject.SetActive (true);
		} else {
			noneEvolutionPartsTextObject.SetActive (false);
		}

		partsItemView.setup (temporaryList, isEvolution);

	}
    
	private void setupSellConfirmationWindow (List<PartsItemData> datas)
	{
		// The price is summed before the dialog opens, so the new-balance preview and the later
		// credit both use it.
		int sellPrice = 0;
		foreach (var data in datas) {
			sellPrice += data.price;
		}

		var window = WindowInstantiater.create (messageBoxPrefab);
		MessageBox msg = window.GetComponent<MessageBox> ();
		msg.enablePositive1Button = true;
		msg.enableNegativeButton = true;
		msg.positive1Label = "はい";
		msg.negativeLabel = "いいえ";
		string titleMessage = "売却確認";
		msg.SetTitleText (titleMessage);
		// The preview shows the current DM and the DM after the sale, each capped by
		// getCommaString.
		string message = getCommaString (sellPrice)
			+ "DMで売却しますか?\n\n"
			+ "所持DM：\n"
			+ getCommaString (haveDm)
			+ "\n↓\n"
			+ getCommaString (haveDm + sellPrice)
			+ "\n";
		msg.SetMessageText (message);
		// The server call happens only on "はい"; on "いいえ" nothing changes.
		msg.OnPositive1ButtonPressed += delegate {
			List<long> uids = new List<long> ();
			foreach (var data in datas) {
				uids.Add (data.id);
			}
			// 確認完了後、送信処理を呼ぶ
			partsListApi.execPartsSell(this
				, uids
				, (error,res) => {
					if (error != null) {
						Debug.LogError("error = " + error.message);
					} else if (res != null) {
						var body = res.result.body;
						// Local state changes only when the server reports success; an error is
						// only logged.
						if (body.status == true) {
							// 所持DMを増やし、表示
							haveDm = haveDm + sellPrice;
							// haveDm is credited with the full sale price before sellPrice is
							// reused below for the selection total.
							haveDmText.text = getCommaString(haveDm);

							// A single-part sale may come from a detail window while other parts
							// stay selected, so the remaining order numbers are closed up as in
							// onNodePressed. A batch sale always sells the whole selection, so the
							// count simply returns to 0.
							if (datas.Count == 1) {
								sellPrice = 0;
								if (selectedCount > 0) {
									foreach (PartsItemData d in partsItemDatas) {
										if (d.selectIndex >= 0) {
											sellPrice += d.price;
										}
									}
								}
								sellDmText.text = getCommaString(sellPrice);
            	                
								var sellData = datas [0];
								var target = partsItemDatas.Find (d => d.id == sellData.id);
								if (target != null) {
									partsItemDatas.Remove (target);
									if (sellData.selectIndex >= 0) {
										selectedCount--;
										int index = sellData.selectIndex;
										List<PartsItemData> partsItemDatasSelections = partsItemDatas.FindAll (d => d.selectIndex >= 0);				            	    		                    
										foreach (PartsItemData d in partsItemDatasSelections) {
											if (d.selectIndex > index) {
												d.setSelectIndex (d.selectIndex - 1); 
											}
										}
									} 
								}
							} else {
								sellDmText.text = "0"; 
								foreach (var data in datas) {
									var target = partsItemDatas.Find (d => d.id == data.id);
									if (target != null) {
										partsItemDatas.Remove (target);
									} 
								}

								selectedCount = 0;
							}
							nowPartsNumText.text = partsItemDatas.Count.ToString ();
							// The list is rebuilt after removal so sold parts disappear from the
							// current tab.
							updatePartsItemView ();
							updateReleaseAndSellButton ();

							// セレクトの合計値
							sellDmText.text = getCommaString(calkSellPriceTotal());


							//売却完了ダイアログ表示
							var window2 = WindowInstantiater.create (messageBoxPrefab);
							MessageBox msg2 = window2.GetComponent<MessageBox> ();
							msg2.enablePositive1Button = true;
							msg2.enableNegativeButton = false;
							msg2.positive1Label = "閉じる";
							string titleMessage2 = "売却完了";
							msg2.SetTitleText (titleMessage2);
							string message2 = "パーツを売却しました";
							msg2.SetMessageText (message2);


						}
					}
				}
			);
		};
	}

	/// <summary>
	/// Sum of prices of all parts with selectIndex 0 or more; returns 0 when nothing is selected.
	/// </summary>
	private int calkSellPriceTotal(){
		int selectedPrice = 0;
		if (selectedCount > 0) {
			foreach (PartsItemData d in partsItemDatas) {
				if (d.selectIndex >= 0) {
					selectedPrice += d.price;
				}
			}
		}
		return selectedPrice;
	}
    
	/// <summary>
	/// If any of the four stats can still rise, this goes straight to the composition scene with
	/// this part as the base. Otherwise it first explains why it cannot be raised further.
	/// </summary>
	private void onReinforceParts (GaragePartsItemData data)
	{
        
		if (data.isAtkMax && data.isDefMax && data.isHissatsuAtkMax && data.isHissatsuDefMax) {
            
			bool isHaveStatusEvolutionItem = false;
			string reinforceMessage = data.name + "は\nこれ以上パラメータ強化は行えません。";
			// A limit-break item counts only at or above the part's rarity tier. A rarity-5 part
			// needs an SR or SSR item, so holding only an R item gives false.
			if (data.rarity >= 7) {
				isHaveStatusEvolutionItem = isHaveSSREvolutionItem;
			} else if (data.rarity >= 5) {
				isHaveStatusEvolutionItem = isHaveSREvolutionItem || isHaveSSREvolutionItem;
			} else {
				isHaveStatusEvolutionItem = isHaveREvolutionItem || isHaveSREvolutionItem || isHaveSSREvolutionItem;
			}
            
			bool isMultiButton = false;
			// For a girl below max level, the note says skill enhancement is still possible and
			// isMultiButton becomes true. Otherwise it offers limit break or says nothing more can
			// be raised.
			if (data.category == "girl") { 

                // キャラの場合
                if (data.level < data.maxLevel) {
					reinforceMessage += "\n\n<color=red>※同じ奥義を持ったパーツを合成することで\n奥義の強化は可能です。</color>";
					isMultiButton = true;

				} else if (!data.isAlreadyEvolution && isHaveStatusEvolutionItem == true) {
					reinforceMessage += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
				} else {
					reinforceMessage += "\n\n<color=red>※奥義の強化もこれ以上は行えません。</color>";
				} 

			} else {

                // キャラ以外の場合
                if (isHaveStatusEvolutionItem && !data.isAlreadyEvolution) {
					reinforceMessage += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
				}
			}

			// ベース指定のみのメッセージボックスを表示する
			MessageBox.ShowMessageBox (
				messageBoxPrefab, 
				gameObject.transform, 
				"確認", 
				reinforceMessage,
				"ベース決定", 
				string.Empty,
				"閉じる", 
				isMultiButton,
				false,
				true,
				delegate {
					Depot.instance ().add ("Composition", Parcel.create ("base_parts_id", data.id));

					string fromSceneName = SceneManager.GetActiveScene().name;
					string toSceneName = "CompositionTopScene";

					SceneUtils.Instance.LoadScene (toSceneName, SceneUtils.SceneEffectType.fade, fromSceneName);
				},
				null,
				null);

		} else {
			Depot.instance ().add ("Composition", Parcel.create ("base_parts_id", data.id));

			string fromSceneName = SceneManager.GetActiveScene().name;
			string toSceneName = "CompositionTopScene";

			SceneUtils.Instance.LoadScene (toSceneName, SceneUtils.SceneEffectType.fade, fromSceneName);
		}
	}
    
	/// <summary>
	/// Formats with thousands separators, e.g. 12345 gives "12,345"; 12000000000 is first clamped
	/// and shows "9,999,999,999".
	/// </summary>
	private string getCommaString (long number)
	{
		if (number > kMaxDM) {
			number = kMaxDM;
		}
		return String.Format ("{0:#,0}", number);
	}
}
