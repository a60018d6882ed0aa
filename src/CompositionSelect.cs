/*
 * Shows a filterable, sortable list of composition parts and reports which ones the user picks,
 * acting as either a base-part or a material-part picker depending on selectionMode.
 * CompositionTop pushes the full parts list through OnPartsListChanged. That method narrows the
 * list for the mode into availablePartsList, then reaches FillParts through ActivateAllCategory.
 * FillParts filters by mode, main and sub category, sorts by currentSortCondition, reuses or
 * creates one CompositionParts view per wrapper, and keeps the result in selectedPartsList. Toggle
 * changes on those views come back through OnPartsItemSelected, which raises
 * OnPartsItemSelectedEvent and OnPartsItemsSelected; a base-mode instance prepares a material-mode
 * instance with SetupMaterialSelect, and long-pressing a view opens a detail window whose sell
 * path goes through confirmation boxes before CompositionTop sells the part.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using game.common;
using game.common.selectItemWindow;

using PartsDataWrapper = CompositionTop.PartsDataWrapper;

/// <summary>
/// One instance can drive another: SetupMaterialSelect and GoBackToBaseSelect take a second
/// CompositionSelect and reset its state and list.
/// </summary>
public class CompositionSelect : MonoBehaviour {

	[SerializeField]
	private CompositionTop compositionTop;

	[SerializeField]
	private CompositionData compositionData;

	[SerializeField]
	private CompositionCategoryButton allPartsButton;

	[SerializeField]
	private CompositionCategory compositionCategory;

	[SerializeField]
	private CompositionCategoryButton materialPartsButton;

	[SerializeField]
	private game.common.selectItemWindow.SelectButton sortConditionSelectButton;

	[SerializeField]
	private Text sortConditionText;

	[SerializeField]
	private Text numOfFilteredParts;

	[SerializeField]
	private GameObject partsListContainer;

	[SerializeField]
	private GameObject itemPrefab;

	[SerializeField]
	private GameObject detailWindowPrefab;

	[SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// Pool that FillParts filters. It is null until OnPartsListChanged first runs, and FillParts
	/// shows nothing while it is null. After each OnPartsListChanged it is replaced by the list
	/// FillParts produced under the "all" category.
	/// </summary>
	private List<PartsDataWrapper> availablePartsList;

	/// <summary>
	/// Holds the wrappers currently shown, after filtering and sorting, not only the ones whose
	/// toggle is on. FillParts assigns a new list on each run, so a reference obtained earlier
	/// through GetSelectedPartsData keeps the old contents.
	/// </summary>
	private List<PartsDataWrapper> selectedPartsList;

	/// <summary>
	/// Wrappers hidden from a material-mode list whatever their other data. It is filled only by
	/// SetupMaterialSelect, which clears it first, so it holds just the current base part.
	/// </summary>
	private List<PartsDataWrapper> excludedPartsList;

	/** ソート条件 */
	private SortCondition currentSortCondition;

	/** メインコンポジションの種類 */
	private string mainCategory;

	/** サブコンポジションの種類 */
	private string subCategory;

	public delegate void OnPartsListUpdateDelegate(List<PartsDataWrapper> selectedPartsList);
	
	/// <summary>
	/// Raised at the end of FillParts with the freshly sorted list, after every view is parented
	/// and active.
	/// </summary>
	public OnPartsListUpdateDelegate OnPartsListUpdate;

	public delegate void OnPartsItemSelectedDelegate(PartsDataWrapper selectedPartsItem);

	/**
	 * パーツアイテム選択状態が変わったときに実行するイベント
	 */
	public OnPartsItemSelectedDelegate OnPartsItemSelectedEvent;

	public delegate void OnPartsItemsSelectedDelegate(List<PartsDataWrapper> selectedPartsItem);

	/**
	 * マテリアルパーツのみを対象に、パーツアイテム選択状態が変わったときに実行するイベント
	 */
	public OnPartsItemsSelectedDelegate OnPartsItemsSelected;

	/**
	 * 選択モード
	 */
	[SerializeField]
	private SelectionMode selectionMode;

	/// <summary>
	/// Set per instance in the inspector. It decides the mode filter in FillParts and
	/// OnPartsListChanged, whether the material button shows, and single versus multiple selection
	/// in OnPartsItemSelected.
	/// </summary>
	public enum SelectionMode {
		BaseParts, // 土台選択
		MaterialParts // 素材選択
	}

	/**
	 * 画面表示に使用するパーツリストのソート条件
	 */
	private enum SortCondition {
		Newer,
		RarityDesc,
		RarityAsc,
		EquipPtDesc,
		EquipPtAsc,
		AtkDesc,
		AtkAsc,
		DefDesc,
		DefAsc,
		SpecialAtkDesc,
		SpecialAtkAsc,
		SpecialDefDesc,
		SpecialDefAsc
	}

	/// <summary>
	/// Subscribes to CompositionTop so that every later change of the full parts list refills this
	/// view; the material-only category button is shown only in MaterialParts mode.
	/// </summary>
	void Start() {
		InitSortCondition();

		materialPartsButton.gameObject.SetActive(selectionMode == SelectionMode.MaterialParts);

		compositionTop.OnPartsListChanged += OnPartsListChanged;
    }
    
	void Update()
	{
	}

	/// <summary>
	/// Fills the sort selector with one entry per SortCondition, each carrying its enum value under
	/// the key "sort" in the item's object dictionary. It marks as current the entry matching
	/// currentSortCondition, which is Newer, the enum's default value, on first use.
	/// </summary>
	private void InitSortCondition() {
		// ソート条件ボタン追加
		var items = new List<SelectItemData>();
		var sortConditions = new KeyValuePair<SortCondition, string>[] {
			new KeyValuePair<SortCondition, string>(SortCondition.Newer, "新しい順"),
			new KeyValuePair<SortCondition, string>(SortCondition.RarityDesc, "レア度高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.RarityAsc, "レア度低い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.EquipPtDesc, "装備P高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.EquipPtAsc, "装備P低い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.AtkDesc, "攻撃高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.AtkAsc, "攻撃低い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.DefDesc, "防御高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.DefAsc, "防御低い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.SpecialAtkDesc, "必殺攻撃高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.SpecialAtkAsc, "必殺攻撃低い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.SpecialDefDesc, "必殺防御高い順"),
			new KeyValuePair<SortCondition, string>(SortCondition.SpecialDefAsc, "必殺防御低い順")
		};
		foreach (var item in sortConditions) {
			var objects = new Dictionary<string, System.Object>();
			objects.Add("sort", item.Key);
			var itemData = new SelectItemData(item.Value, objects);
			items.Add(itemData);

			if (currentSortCondition == item.Key) {
				sortConditionSelectButton.setCurrentSelectedItem(item.Value);
			}
		}

		sortConditionSelectButton.setDatas(items.ToArray());
		// Choosing an entry reads the enum back from the same "sort" key, so that key must match
		// the one used in the loop above; the list is then rebuilt in the new order.
		sortConditionSelectButton.onSelectedItemDataEvent += delegate(SelectItemData data) {
			currentSortCondition = (SortCondition)data.Objects["sort"];
			sortConditionText.text = data.Name;
			UpdatePartsList();
		};
	}

	/// <summary>
	/// Stores the key that FillParts compares against its main-category cases; a key other than the
	/// listed ones makes FillParts keep nothing.
	/// </summary>
	public void SetMainCategory(CompositionCategoryButton activeCategory) {
		Debug.Log(activeCategory.category);
		mainCategory = activeCategory.category;
	}

	/// <summary>
	/// Read by FillParts only for main categories that have sub cases: "all" keeps both category_2
	/// values of the main group, and any other key must equal category_2 exactly.
	/// </summary>
	public void SetSubCategory(CompositionCategoryButton activeCategory) {
		Debug.Log(activeCategory.category);
		subCategory = activeCategory.category;
	}

	/// <summary>
	/// Every existing view is hidden first, so views whose parts are filtered out stay hidden;
	/// FillParts then reactivates only the ones it keeps.
	/// </summary>
	public void UpdatePartsList() {
		ResetContent();
		FillParts();
	}

	/// <summary>
	/// Resets the main category to the all-parts button and refills. With mainCategory "all" both
	/// category filters pass everything, so only the mode filter and the sort apply; subCategory is
	/// left as it was but is ignored in that case.
	/// </summary>
	private void ActivateAllCategory() {
		var allPartsButton = this.allPartsButton.GetComponent<CompositionCategoryButton>();
		compositionCategory.ActivateCategory(allPartsButton);
		SetMainCategory(allPartsButton);
		UpdatePartsList();
	}

	private void AddExcludedParts(PartsDataWrapper excludedPartsItem) {
		if (excludedPartsList == null) {
			excludedPartsList = new List<PartsDataWrapper>();
		}
		excludedPartsList.Add(excludedPartsItem);
	}

	/// <summary>
	/// Brings a material-mode instance to its starting state after SetupMaterialSelect: all
	/// categories, list scrolled to the top, and both selection events raised with null so
	/// listeners drop any earlier choice.
	/// </summary>
	protected void InitMaterialMode(PartsDataWrapper basePartsItem) {
		ActivateAllCategory();

		UpdateFilteredPartsText();
		ResetPartsListScroll();
		FireOnPartsItemSelected(null);
		FireOnPartsItemsSelected(null);
	}

	/// <summary>
	/// Reloads the full list from CompositionTop first, which already refills under the "all"
	/// category, then resets the category, scroll and selection for listeners.
	/// </summary>
	protected void ResetBaseSelectMode(PartsDataWrapper basePartsItem) {
		OnPartsListChanged(compositionTop.allPartsList);

		ActivateAllCategory();
		UpdateFilteredPartsText();
		ResetPartsListScroll();
		FireOnPartsItemSelected(null);
		FireOnPartsItemsSelected(null);
	}

	/// <summary>
	/// Moves the container back to y = 0 while keeping x and z, which brings the top of the
	/// scrolled list into view.
	/// </summary>
	private void ResetPartsListScroll() {
		Vector3 pos = partsListContainer.transform.localPosition;
		partsListContainer.transform.localPosition = new Vector3(pos.x, 0, pos.z);
	}

	/// <summary>
	/// Called on the base-select instance with the material-select instance. The material
	/// instance's exclusion list is emptied and given only the chosen base part before the full
	/// list goes through its OnPartsListChanged, because exclusions are applied there.
	/// InitMaterialMode then resets its category, scroll and selection.
	/// </summary>
	public void SetupMaterialSelect(CompositionSelect materialSelect, PartsDataWrapper basePartsItem) {
		if (materialSelect.excludedPartsList != null) {
			materialSelect.excludedPartsList.Clear();
		}
		materialSelect.AddExcludedParts(basePartsItem);
		materialSelect.OnPartsListChanged(compositionTop.allPartsList);
		materialSelect.InitMaterialMode(basePartsItem);
	}

	public void GoBackToBaseSelect(CompositionSelect baseSelect, PartsDataWrapper basePartsItem) {
		baseSelect.ResetBaseSelectMode(basePartsItem);
	}

	public System.Collections.Generic.List<PartsDataWrapper> GetSelectedPartsData() {
		return selectedPartsList;
	}
	
	/// <summary>
	/// Turns off the toggle of every shown view; it needs FillParts to have set selectedPartsList
	/// first, since ForEach on a null list throws.
	/// </summary>
	public void ResetSelection() {
		selectedPartsList.ForEach(obj => obj.partsItem.selected.isOn = false);
	}

	private void UpdateFilteredPartsText() {
	}

	/// <summary>
	/// Only deactivates children; views stay parented and stored in their wrappers, so FillParts
	/// can reuse them instead of instantiating again.
	/// </summary>
	private void ResetContent() {
		for (int i = 0; i < partsListContainer.transform.childCount; i++) {
			Transform child = partsListContainer.transform.GetChild(i);
			child.gameObject.SetActive(false);
		}
	}

	/**
	 * 土台/素材の種類とメインカテゴリ・サブカテゴリで絞り込みして、表示するパーツを決定する
	 */
	private void FillParts() {
		// Returning here leaves the container empty, because UpdatePartsList has already hidden
		// every view, and selectedPartsList keeps its previous contents.
		if (availablePartsList == null) {
			return;
		}

		Debug.Log(availablePartsList.Count + " items are existing");

		// 使用するアイテムセットからパーツの種類によって抽出
		IEnumerable<PartsDataWrapper> partsList = availablePartsList.Where(arg => {
		
			partsListApi.partsData partsData = arg.partsData;

			// Mode filter: base mode drops only katamari parts. Material mode drops parts that are
			// not sellable-or-material and any with a nonzero main_sub, the same checks
			// OnPartsListChanged already applied for that mode.
			if (selectionMode == SelectionMode.BaseParts) {
				// カタマリだけは土台パーツとして使用しない
				if (string.Equals(partsData.category_2, "katamari") && selectionMode == SelectionMode.BaseParts) {
					return false;
				}
			} else if (selectionMode == SelectionMode.MaterialParts) {
				// 売却もしくは分解できない場合はマテリアルリストに表示しない
				if (partsData.isSellableOrMaterial == false) {
					return false;
				}

				// 装備中のパーツはマテリアルリストに表示しない
				if (partsData.main_sub != 0) {
					return false;
				}
			}
			
			return true;
		
		});

		// The Where chains are lazy, so this ToList and each one below re-run every filter over
		// the pool; the counts feed the logs and the counter text.
		Debug.Log(partsList.ToList().Count + " items were filtered");

		// パーツの種類で絞り込みをしたときに、カテゴリで絞られて存在しない場合でも終わらないので存在チェック無し

		// メインカテゴリで絞り込み
		IEnumerable<PartsDataWrapper> filteredPartsListAboutMain = partsList.Where(arg => {

			partsListApi.partsData partsData = arg.partsData;

			// Maps each main-category key to the category_2 values it covers; for example, "core"
			// keeps cabin and chassis, and "materials" keeps katamari. A null or unknown key falls
			// to default and keeps nothing.
			switch (mainCategory) {
			case "all":
				return true;
			case "core":
				return (string.Equals(partsData.category_2, "cabin") || string.Equals(partsData.category_2, "chassis"));
			case "top":
				return (string.Equals(partsData.category_2, "visor") || string.Equals(partsData.category_2, "mirrorStay"));
			case "under":
				return (string.Equals(partsData.category_2, "andong") || string.Equals(partsData.category_2, "bumper"));
			case "container":
				return (string.Equals(partsData.category_2, "container") || string.Equals(partsData.category_2, "sideBumper"));
			case "materials":
				return string.Equals(partsData.category_2, "katamari");
			case "girls":
				return (string.Equals(partsData.category_2, "girl") || string.Equals(partsData.category_2, "boxPicture"));
			default:
				return false;
			}

		});

		// Denominator of the counter text: the parts left after the mode and main-category
		// filters, before any sub-category narrowing.
		int totalParts = filteredPartsListAboutMain.ToList().Count;
		Debug.Log(totalParts + " items were filtered");

		// サブカテゴリで絞り込み
		IEnumerable<PartsDataWrapper> filteredPartsListAboutAll = filteredPartsListAboutMain.Where(arg => {

			partsListApi.partsData partsData = arg.partsData;

			// Repeats the main-category match, then narrows by subCategory: sub "all" reproduces
			// the main group, and any other value must equal category_2 exactly, so a sub key from
			// a different group yields zero. "materials" and "all" ignore subCategory.
			switch (mainCategory) {
			case "all":
				return true;
			case "core":
				switch (subCategory) {
				case "all":
					return (string.Equals(partsData.category_2, "cabin") || string.Equals(partsData.category_2, "chassis"));
				default:
					return string.Equals(partsData.category_2, subCategory);
				}
			case "top":
				switch (subCategory) {
				case "all":
					return (string.Equals(partsData.category_2, "visor") || string.Equals(partsData.category_2, "mirrorStay"));
				default:
					return string.Equals(partsData.category_2, subCategory);
				}
			case "under":
				switch (subCategory) {
				case "all":
					return (string.Equals(partsData.category_2, "andong") || string.Equals(partsData.category_2, "bumper"));
				default:
					return string.Equals(partsData.category_2, subCategory);
				}
			case "container":
				switch (subCategory) {
				case "all":
					return (string.Equals(partsData.category_2, "container") || string.Equals(partsData.category_2, "sideBumper"));
				default:
					return string.Equals(partsData.category_2, subCategory);
				}
			case "materials":
				return string.Equals(partsData.category_2, "katamari");
			case "girls":
				switch (subCategory) {
				case "all":
					return (string.Equals(partsData.category_2, "girl") || string.Equals(partsData.category_2, "boxPicture"));
				default:
					return string.Equals(partsData.category_2, subCategory);
				}
			default:
				return false;
			}
		});

		int totalPartsFiltered = filteredPartsListAboutAll.ToList().Count;
		Debug.Log(totalPartsFiltered + " items were filtered");

		selectedPartsList = filteredPartsListAboutAll.ToList();
		
		// Shows the filtered count over the main-category total; for example, main "core" with 5
		// cabins and 3 chassis and sub "cabin" gives "5/8".
		numOfFilteredParts.text = string.Format("{0}/{1}", totalPartsFiltered, totalParts);
		Debug.Log(currentSortCondition);

		// Each order uses rarity and/or cost as tie-breakers in the same direction as its primary
		// key, and Newer sorts by ascending index. LINQ ordering is stable, so parts equal on
		// every key keep their pool order.
		switch(currentSortCondition) {
		case SortCondition.Newer:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.index).ToList();
			break;
		case SortCondition.RarityDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.rarity).ThenByDescending(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.RarityAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.rarity).ThenBy(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.EquipPtDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.cost).ThenByDescending(arg => arg.partsData.rarity).ToList();
			break;
		case SortCondition.EquipPtAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.cost).ThenBy(arg => arg.partsData.rarity).ToList();
			break;
		case SortCondition.AtkDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.atk).ThenByDescending(arg => arg.partsData.rarity).ThenByDescending(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.AtkAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.atk).ThenBy(arg => arg.partsData.rarity).ThenBy(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.DefDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.def).ThenByDescending(arg => arg.partsData.rarity).ThenByDescending(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.DefAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.def).ThenBy(arg => arg.partsData.rarity).ThenBy(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.SpecialAtkDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.hissatsu_atk).ThenByDescending(arg => arg.partsData.rarity).ThenByDescending(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.SpecialAtkAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.hissatsu_atk).ThenBy(arg => arg.partsData.rarity).ThenBy(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.SpecialDefDesc:
			selectedPartsList = selectedPartsList.OrderByDescending(arg => arg.partsData.hissatsu_def).ThenByDescending(arg => arg.partsData.rarity).ThenByDescending(arg => arg.partsData.cost).ToList();
			break;
		case SortCondition.SpecialDefAsc:
			selectedPartsList = selectedPartsList.OrderBy(arg => arg.partsData.hissatsu_def).ThenBy(arg => arg.partsData.rarity).ThenBy(arg => arg.partsData.cost).ToList();
			break;
		}

		if (selectedPartsList != null && selectedPartsList.Count > 0) {
			List<partsListApi.partsData> partsDataList = new List<partsListApi.partsData>();

			// 並び替え
			foreach (var partsItem in selectedPartsList) {

				// First showing of this wrapper: a view is instantiated, its long-press and
				// selection callbacks are hooked, and it is stored in the wrapper so later runs
				// take the reuse branch instead of creating a duplicate.
				if (partsItem.partsItem == null) {

					partsListApi.partsData partsData = partsItem.partsData;
					GameObject go = Instantiate(itemPrefab) as GameObject;

					go.name += "_" + partsData.id;

					CompositionParts parts = go.GetComponent<CompositionParts>();
					parts.onLongPressEvent += OnPartsLongPressed;
					parts.Attach(partsItem);

					parts.OnSelectStateChanged = OnPartsItemSelected;

					go.transform.SetParent(partsListContainer.transform);
					// Scale is reset after parenting because SetParent with one argument keeps the
					// world transform, and the container's scale would otherwise carry into the
					// item.
					go.transform.localScale = Vector3.one;

					// サムネイル画像のDL済みの数を更新したいためにリストに格納
					if (!partsDataList.Exists(obj => obj.id == partsData.id)) {
						partsDataList.Add(partsData);
					}

					partsItem.partsItem = parts;

					// 画像セット
					partsItem.partsItem.urlToImage.setUrl(partsItem.partsData.imgUrl);
					partsItem.partsItem.urlToImage.excute();
				} else {
					// Reused view: its toggle and SelectedIndex from the previous run are cleared
					// and the callback is rebound before it is shown again.
					partsListApi.partsData partsData = partsItem.partsData;

					partsItem.partsItem.selected.isOn = false;
					partsItem.partsItem.SelectedIndex = -1;
					partsItem.partsItem.OnSelectStateChanged = OnPartsItemSelected;

					partsItem.partsItem.gameObject.SetActive(true);
					
					// Detaching and re-attaching moves the view to the end of the container's
					// children, so walking the sorted list rebuilds the child order to match the
					// sort.
					partsItem.partsItem.transform.SetParent(null);
					partsItem.partsItem.transform.SetParent(partsListContainer.transform);
					partsItem.partsItem.transform.localScale = Vector3.one;

					// 画像セット
					partsItem.partsItem.urlToImage.setUrl(partsItem.partsData.imgUrl);
					partsItem.partsItem.urlToImage.excute();
				}
			}
		}

		if (OnPartsListUpdate != null) {
			OnPartsListUpdate(selectedPartsList);
		}
			
		// スクロールをトップ位置に戻してリストの一番上が見える状態に
		ResetPartsListScroll();

		// 表示上での選択状態を解除する
		selectedPartsList.ForEach(item => { item.partsItem.selected.isOn = false; });
		
		// 素材選択の処理を行うために公開選択を解除しておく
		FireOnPartsItemSelected(null);
		// Both events fire with null after every refill, so listeners treat a refreshed list as
		// having no chosen part.
		FireOnPartsItemsSelected(null);
	}

	/// <summary>
	/// Maps the pressed view back to its wrapper in the shown list, where First throws if no shown
	/// wrapper holds that view; the detail window opens with selling allowed.
	/// </summary>
	void OnPartsLongPressed(CompositionParts compositionParts) {
		PartsDataWrapper selected = selectedPartsList.First(arg => arg.partsItem.Equals(compositionParts));
		ShowPartsDetailWindow(selected, true, false);
	}

	/**
	 * パーツアイテムが長押しされた場合はパーツの情報ウィンドウを表示
	 */
	public void ShowPartsDetailWindow(CompositionTop.PartsDataWrapper partsData, bool canTrySell, bool canComposit) {
		var goWindow = game.common.window.WindowInstantiater.create(detailWindowPrefab);
		var clsWindow = goWindow.GetComponent<GaragePartsDetailWindow>();
		// Sell requests from the window start the sell confirmation, or only show the cannot-sell
		// message when canTrySell is false.
		clsWindow.setSellEvent(delegate (GaragePartsItemData data) {
			if (canTrySell) {
				ConfirmSellParts(partsData);
			} else {
				ShowCannotSellParts();
			}
		});

		bool isFromBaseSelect = false;
		// The window layout depends on whether an active object named CompositionBaseSelect exists
		// in the scene, not on this instance's selectionMode.
		var compositionBaseSelect = GameObject.Find("CompositionBaseSelect");
		if (compositionBaseSelect != null && compositionBaseSelect.activeInHierarchy == true) {
			isFromBaseSelect = true;
		}

		// The enhance action commits the base part through that object's CompositionBaseSelect, if
		// the object was found when the window was created.
		clsWindow.setEnhanceEvent(delegate (GaragePartsItemData data) {
			if (compositionBaseSelect != null) {
				compositionBaseSelect.GetComponent<CompositionBaseSelect>().OnBasePartsComit();
			}
		});

		if (isFromBaseSelect) {
			clsWindow.setupThreeButtonView(new GaragePartsItemData(new PartsItemData(partsData.partsData)), true, true, false);
		} else {
			clsWindow.setupOneButtonView(new GaragePartsItemData(new PartsItemData(partsData.partsData)));
		}
	}

	private void ShowCannotSellParts() {
		MessageBox.ShowMessageBox(messageBoxPrefab, compositionTop.transform,
			"このパーツは売却できません。",
			"閉じる", string.Empty, true, false);
	}

	/**
	 * パーツアイテムが選択又は選択解除されたときの処理
	 * 選択モードによって動作が違う
	 */
	void OnPartsItemSelected(CompositionParts partsItem) {
		// In base mode the list acts as single selection: switching one view on turns every other
		// shown toggle off and reports that wrapper, and switching it off reports null.
		switch (selectionMode) {
		case SelectionMode.BaseParts:
			if (partsItem.selected.isOn) {
				selectedPartsList.ForEach(item => {
					if(item.partsItem != partsItem) {
						item.partsItem.selected.isOn = false;
					}
				});

				FireOnPartsItemSelected(selectedPartsList.Find(obj => obj.partsItem.Equals(partsItem)));	
			} else {
				FireOnPartsItemSelected(null);
			}
			break;

		// In material mode several views may be on at once: the toggled wrapper is reported
		// whether it went on or off, followed by the list of every shown wrapper whose toggle is
		// on.
		case SelectionMode.MaterialParts:
			Debug.Log("OnPartsItemSelected(MaterialParts)");
			FireOnPartsItemSelected(selectedPartsList.Find(obj => obj.partsItem.Equals(partsItem)));
			FireOnPartsItemsSelected(selectedPartsList.Where(obj => obj.partsItem.selected.isOn).ToList());
			break;
		}
	}
	
	/**
	 * 選択状態が1つ変わったときに発生するイベント
	 */
	private void FireOnPartsItemSelected(PartsDataWrapper selectedPartsItem) {
		if (OnPartsItemSelectedEvent != null) {
			OnPartsItemSelectedEvent(selectedPartsItem);
		}
	}

	/**
	 * 選択状態が変わったときに発生するイベント
	 */
	private void FireOnPartsItemsSelected(System.Collections.Generic.List<PartsDataWrapper> selectedPartsItems) {
		if (OnPartsItemsSelected != null) {
			OnPartsItemsSelected(selectedPartsItems);
		}
	}

	/// <summary>
	/// Two-step sale: the unsellable check runs first, then a confirmation box; on confirm, parts
	/// above rarity 4 need a second yes before CompositionTop sells them.
	/// </summary>
	private void ConfirmSellParts(PartsDataWrapper partsItem) {
		if (IsUnsellableParts(partsItem)) {
			ShowUnsellablePartsMessage(partsItem);
			return;
		}

		MessageBox.ShowMessageBox(messageBoxPrefab, compositionTop.transform,
		                          partsItem.partsData.name + " を売却",
		                          "このパーツを売却しますか？",
		                          "売却する", string.Empty, "キャンセル", true, false, true,
		                          () => {
	        if (IsHighRarityParts(partsItem)) {
				ConfirmSellHighRarityParts(partsItem);
	       	} else {
				compositionTop.ExecueSellParts(partsItem);
			}
		}, null, null);
	}

	private void ConfirmSellHighRarityParts(PartsDataWrapper partsItem) {
		MessageBox.ShowMessageBox(messageBoxPrefab, compositionTop.transform,
		                          "このパーツは\nSレア以上です。\n\n売却しますか？",
		                          "はい", "いいえ", true, false,
		                          () => {
			compositionTop.ExecueSellParts(partsItem);
		}, null);
	}

	/// <summary>
	/// Entry point for new data from CompositionTop. Material mode drops the excluded base part,
	/// equipped parts (nonzero main_sub) and parts that are not sellable-or-material before
	/// anything is shown; base mode takes the list as it is.
	/// </summary>
	public void OnPartsListChanged(List<PartsDataWrapper> allPartsList) {
		switch (selectionMode) {
		case SelectionMode.BaseParts:
			availablePartsList = allPartsList;
			break;
		case SelectionMode.MaterialParts:
			availablePartsList = allPartsList.Where(obj =>
  {
  	if (excludedPartsList != null && excludedPartsList.Contains(obj)) {
			return false;
		}
		return obj.partsData.main_sub == 0 && obj.partsData.isSellableOrMaterial;
			}).ToList();
			break;
		}

		// ActivateAllCategory runs FillParts with category "all", so selectedPartsList now holds
		// the whole mode-filtered pool in the current sort order, and that list becomes the new
		// pool.
		ActivateAllCategory();
		availablePartsList = selectedPartsList;

		UpdateFilteredPartsText();
		
		FireOnPartsItemSelected(null);
		FireOnPartsItemsSelected(null);
	}

	/**
	 * 売却又は分解できないパーツか判定
	 */
	private bool IsUnsellableParts(PartsDataWrapper partsItem) {
		if (partsItem.partsData.isSellableOrMaterial == false) {
			return true;
		}

		// Equipped means a positive main_sub in this check, while the list filters treat any
		// nonzero value as equipped.
		if (partsItem.partsData.main_sub > 0) {
			return true;
		}

		return false;
	}

	/**
	 * 売却又は分解できない理由を示すメッセージを表示
	 */
	private void ShowUnsellablePartsMessage(PartsDataWrapper partsItem) {
		// The branches follow IsUnsellableParts in the same order; this method is only called
		// after that check returned true, so one branch always sets the message.
		string message = string.Empty;
		if (partsItem.partsData.isSellableOrMaterial == false) {
			message = "このパーツは売却できません。";
		} else if (partsItem.partsData.main_sub > 0) {
			message = "装備中のパーツは売却できません。";
		}

		MessageBox.ShowMessageBox(messageBoxPrefab, compositionTop.transform,
			message, "閉じる", string.Empty, true, false);
	}

	private bool IsHighRarityParts(PartsDataWrapper partsItem) {
		// Rarity 5 and above counts as high; for example, 5 triggers the extra confirmation and 4
		// does not.
		return partsItem.partsData.rarity > 4;
	}
}
