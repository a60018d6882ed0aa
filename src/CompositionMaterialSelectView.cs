using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.selectTab;
using game.common.selectItemWindow;
using game.common.button;

public class CompositionMaterialSelectView : MonoBehaviour
{
	public delegate void OnNodeLongPressedDelegate(PartsItemData data);
	public delegate void OnChangeDelegate();
	public delegate void OnCompositionDelegate(List<PartsItemData> selectedDatas, int needDm, Texture baseTexture, Sprite baseSprite);

	const long kMaxDM = 9999999999;
	const int kSelectMaxCount = 10;
	// 共通パーツ
	[SerializeField]
	CompositionBasePartsView basePartsView;
	// 素材部品
	[SerializeField]
	CompositionPartsView partsView;
	// 素材分類
	[SerializeField]
	SelectTabController mainCategoryTab;
	// 部品種別
	[SerializeField]
	SelectTabController subCategoryTab;
	// 素材分類並び順
	[SerializeField]
	SelectButton selectButton;
	// 部品種別すべて
	[SerializeField]
	GameObject subCategoryAll;
	// 部品種別　テキスト１
	[SerializeField]
	Text subCategoryTabText1;
	// 部品種別　テキスト２
	[SerializeField]
	Text subCategoryTabText2;
	// 部品種別フィールド
	[SerializeField]
	GameObject subCategoryField;
	// 並び順
	[SerializeField]
	SelectButton sortButton;
	// 所持DM
	[SerializeField]
	Text userDm;
	// 必要DM
	[SerializeField]
	Text needDmText;
	// 所持部品数
	[SerializeField]
	Text partsCountText;
	// 選択をクリアボタン
	[SerializeField]
	ButtonController removeButton;
	// 合成を実行するボタン
	[SerializeField]
	ButtonController compositionButton;
	[SerializeField]
	GameObject compositionEffectButton;
	[SerializeField]
	GameObject cautionTextObject;
	PartsItemData basePartsData;
	int needDm;
	int enhanceMax;
	int partsHolder;
	bool mainCategoryTabPressed;
	List<PartsItemData> partsDatas = new List<PartsItemData>();
	List<PartsItemData> temporaryList = new List<PartsItemData>();
	List<PartsItemData> selectedDatas = new List<PartsItemData>();
	private event OnNodeLongPressedDelegate onNodeLongPressedEvent;
	private event OnChangeDelegate onChangeEvent;
	private event OnCompositionDelegate onCompositionEvent;
	string mainCategory = "all";
	string subCategory = "all";
	string sortName = "新しい順";
	public List<SelectItemData> SortConditions = new List<SelectItemData>();
	public Dictionary<string, string> TabSortConditions = new Dictionary<string, string>();
	
	/// <summary>
	/// Ons the node long pressed event.
	/// </summary>
	/// <param name="e">E.</param>
	public void setNodeLongPressedEvent(OnNodeLongPressedDelegate e)
	{
		onNodeLongPressedEvent = e;
	}
	
	private void onNodeLongPressed(PartsItemData data)
	{
		if(onNodeLongPressedEvent != null) {
			onNodeLongPressedEvent(data);
		}
	}
	
	/// <summary>
	/// Ons the change event.
	/// </summary>
	/// <param name="e">E.</param>
	public void setOnChangeEvent(OnChangeDelegate e)
	{
		onChangeEvent = e;
	}
	
	private void onChangeButton()
	{
		if(onChangeEvent != null) {
			selectedDatas.Clear();
			onChangeEvent();
		}
	}
	
	/// <summary>
	/// Ons the composition event.
	/// </summary>
	/// <param name="e">E.</param>
	public void setonCompositionEvent(OnCompositionDelegate e)
	{
		onCompositionEvent = e;
	}
	
	private void Start() 
	{
		mainCategoryTabPressed = false;
		partsView.setNodeLongPressedEvent(onNodeLongPressed);
		partsView.setNodePressedEvent(onNodePressed);
		basePartsView.setOnLongPressedEvent(onNodeLongPressed);
		basePartsView.setOnChangeButtonEvent(onChangeButton);
		mainCategoryTab.setEvent(onMainCategoryTabPressed);
		subCategoryTab.setEvent(onSubCategoryPressed);
		initSelectedTab();
		selectButton.onSelectedEvent += (buttonName) => {
			
			sortName = buttonName;
			
			if(TabSortConditions[mainCategory] != null){
				TabSortConditions[mainCategory] = sortName;
				if(mainCategory != string.Empty){
						
						partsListApi.execSavePartsSortOrder(
							this, 
							"CompositionMaterial_" + mainCategory,
							sortName,
							(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<partsListApi._execSavePartsSortOrderResponseBody> res) =>
							{
								if (error != null)
								{
									Debug.Log ("Error");
								}
								else
								{
									Debug.Log ("Success");
								}
							});
				}
			}
			
			updateView();
		};
	}
	private void initSelectedTab()
	{
		GameObject tabToPress = null;
		if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabCompositionMaterialCategory))
		{
			var tabGroupName = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabCompositionMaterialCategory);
			tabToPress = null;
			
			//temporarily set as "" so onMainCategoryTabPressed is called
			this.mainCategory = "";
			
			switch (tabGroupName)
			{
			case "all":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "all"));
				break;
			case "core":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "core"));
				break;
			case "top":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "top"));
				break;
			case "under":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "under"));
				break;
			case "box":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "box"));
				break;
			case "girl":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "girl"));
				break;
			case "material":
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "material"));
				break;
				
			default:
				//assign the all category if not found
				this.mainCategory = "all";
				tabToPress = GameObject.Find(string.Format("CompositionTop/CompositionMaterialSelect/MainCategory/{0}", "all"));
				break;
			}
			
			if(null != tabToPress)
			{
				this.mainCategoryTab.change(tabToPress);
				this.updateView();
			}
		}
		else
		{
			// 初期表示設定　サブカテゴリ　all
			GameObject button = null;
			button = GameObject.Find ("CompositionTop/CompositionMaterialSelect/MainCategory/all");
			if (null != button)
			{
				this.mainCategory = "";
				mainCategoryTab.change (button);
				updateView ();
			}
		}
	}
	
	/// <summary>
	/// 画面データのセットアップ
	/// </summary>
	/// <param name="datas">画面データ</param>
	/// <param name="userDm">所持DM</param>
	/// <param name="partsHolder">最大所持可能数</param>
	/// <param name="isSelectedClear">選択中データを初期化するのフラグ(default = false)</param>
	public void setup(List<PartsItemData> datas, PartsItemData baseParts, long userDm, int partsHolder, 
	                  List<SelectItemData> conditions, Dictionary<string, string> tabAndDefaultConditions, bool isSelectedClear = false) 
	{	
		this.SortConditions = conditions;
		this.TabSortConditions = tabAndDefaultConditions;
		
		if(this.SortConditions.Count > 0 && this.TabSortConditions.Count > 0){
			this.selectButton.setDatas(this.SortConditions.ToArray());
		}
		
		this.setup(datas, baseParts, userDm, partsHolder, isSelectedClear);
	}
	
	public void setup(List<PartsItemData> datas, PartsItemData baseParts, long userDm, int partsHolder, bool isSelectedClear = false) 
	{	
		if(isSelectedClear) {
			selectedDatas.Clear();
		}
		// 所持DM
		string userDmText = (userDm <= kMaxDM) ? userDm.ToString("#,0") : kMaxDM.ToString("#,0");
		this.userDm.text = userDmText;
		this.partsHolder = partsHolder;
		this.partsDatas = datas;
		this.compositionEffectButton.SetActive(false);
		
		// 基本パーツデータを保存
		basePartsData = baseParts;
		
		// 素材部品のデータ分回す
		foreach(PartsItemData data in partsDatas) {
			data.setSelectIndex(-1);
		}
		
		int selectIndex = 0;
		// 一旦更新前の選択したパーツリストを保存
		List<PartsItemData> selectedDataTempList = new List<PartsItemData>(selectedDatas);
		// 選択しているパーツリストを空にする
		selectedDatas.Clear();
		// 更新前の選択パーツリスト分回す
		foreach(PartsItemData selected in selectedDataTempList) {
			// 新しい素材リストから更新前選択したパーツが存在するか検索する
			PartsItemData data = partsDatas.Find((PartsItemData d) => {
				return d.id == selected.id;
			});
			// 存在したら選択状態にする
			if(data != null) {
				data.setSelectIndex(selectIndex);
				selectIndex++;
				// 選択リスト格納
				selectedDatas.Add(data);
			}
		}
		
		// 共通パーツの強化回数表示
		basePartsView.setup(baseParts, selectedDatas.Count);
		
		if(selectedDatas.Count > 0) {
			compositionButton.enable();
			compositionEffectButton.SetActive(true);
			removeButton.enable();
		} else {
			compositionEffectButton.SetActive(false);
			compositionButton.disable();
			removeButton.disable();
		}
		
		if(this.mainCategoryTabPressed && !string.IsNullOrEmpty(this.mainCategory))
		{
			string  mainCat = this.mainCategory;
			this.mainCategory = "";
			onMainCategoryTabPressed(mainCat);
		}
		
		// 必要ＤＭ計算
		needDm = calcCompositionCost();
		needDmText.text = needDm.ToString("#,0");		
		enhanceMax = baseParts.enhanceMax - baseParts.enhanceCount;
		
		// 演出確認
		proccessScenario();
	}

	private void proccessScenario()
	{
		const string scenarioName1 = "FirstComposition2";		// 初回合成演出
		const string scenarioName2 = "FirstComposition3";		// 初回合成演出　大敗北
		
		// if scenario1 is not yet finished, play it
		if( !InterScenarioModeController.GetScenarioCompleted(scenarioName1) )
		{
			//will only run once
			InterScenarioModeController.StartScenarioIfNotCompleted(scenarioName1, null);
		}
		else
		{
			//スタートしない可能性。Emptyでダミー入れてます。
			const string EmptyItem = "";
			List<string> scenarios = new List<string>() { EmptyItem, scenarioName2, EmptyItem};
			string scenarioName = scenarios[UnityEngine.Random.Range( 0, scenarios.Count )];
			if(!string.IsNullOrEmpty(scenarioName))
			{
				//will play everytime
				InterScenarioModeController.ForceStartScenario(scenarioName, null);
			}
		}
	}

	/// <summary>
	/// Ons the main category tab pressed.
	/// 素材分類が押された
	/// </summary>
	/// <param name="buttonName">ボタン名</param>
	private void onMainCategoryTabPressed(string buttonName) {
		this.mainCategoryTabPressed = true;
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabCompositionMaterialCategory, buttonName);
		if(mainCategory != buttonName) {
			mainCategory = buttonName;
			subCategory = "all";
			subCategoryTab.change(subCategoryAll);
			switch(mainCategory)
			{
			case "all":
				subCategoryTab.gameObject.SetActive(false);
				break;
			case "core":
				subCategoryTab.gameObject.SetActive(true);
				this.subCategoryTabText1.transform.parent.gameObject.name = "cabin";
				this.subCategoryTabText2.transform.parent.gameObject.name = "chassis";
				subCategoryTabText1.text = "キャビン";
				subCategoryTabText2.text = "シャシー";
				break;
			case "top":
				subCategoryTab.gameObject.SetActive(true);
				this.subCategoryTabText1.transform.parent.gameObject.name = "visor";
				this.subCategoryTabText2.transform.parent.gameObject.name = "mirrorStay";
				subCategoryTabText1.text = "バイザー";
				subCategoryTabText2.text = "ミラステ";
				break;
			case "under":
				subCategoryTab.gameObject.SetActive(true);
				this.subCategoryTabText1.transform.parent.gameObject.name = "andong";
				this.subCategoryTabText2.transform.parent.gameObject.name = "bumper";
				subCategoryTabText1.text = "Fパネル";
				subCategoryTabText2.text = "Fバンパー";
				break;
			case "box":
				subCategoryTab.gameObject.SetActive(true);
				this.subCategoryTabText1.transform.parent.gameObject.name = "boxParts";
				this.subCategoryTabText2.transform.parent.gameObject.name = "sideBumper";
				subCategoryTabText1.text = "ハコ";
				subCategoryTabText2.text = "Sバンパー";
				break;
			case "girl":
				subCategoryTab.gameObject.SetActive(true);
				this.subCategoryTabText1.transform.parent.gameObject.name = "girl";
				this.subCategoryTabText2.transform.parent.gameObject.name = "boxPicture";
				subCategoryTabText1.text = "召喚嬢";
				subCategoryTabText2.text = "箱絵";
				break;
			case "material":
				subCategoryTab.gameObject.SetActive(false);
				break;
			}
			updateView();
		}
	}
	
	/// <summary>
	/// Ons the sub category pressed.
	/// 部品種別が押された
	/// </summary>
	/// <param name="buttonName">ボタン名</param>
	private void onSubCategoryPressed(string buttonName) {
		if(subCategory != buttonName) {
			subCategory = buttonName;
			updateView();
		}
	}
	
	/// <summary>
	/// 画面データを更新する
	/// 大分類、部品種別、並び替えが押された場合はリストを大分類、部品種別、並び替えで再表示する
	/// </summary>
	private void updateView() {
		temporaryList = new List<PartsItemData>(partsDatas);
		// 大分類で一致しないものを削除する
		if(mainCategory != "all") {
			temporaryList.RemoveAll((PartsItemData d) => {
				return d.mainCategory != mainCategory;
			});
		}
		// 部品種別で一致しないものを削除する
		if(subCategory != "all" && mainCategory != "material") {
			temporaryList.RemoveAll((PartsItemData d) => {
				return d.subCategory != subCategory;
			});
		}
		//並び替え
		//EditPartsBuilderTopController.execSavePartsSortOrderで保存したデータが
		//存在する場合は、それを使用するので、ここででもこのデータを使用して
		//sortNameに反映する。
		if(TabSortConditions[mainCategory] != null){
			sortName = TabSortConditions[mainCategory] as string;
			selectButton.setCurrentSelectedItem(sortName);
			selectButton.GetComponentInChildren<Text>().text = sortName;
		}
		switch(sortName) {
		case "新しい順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.id - a.id;
			});
			break;
		case "古い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.id - b.id;
			});
			break;
		case "攻撃力高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.atk - a.atk;
			});
			break;
		case "攻撃力低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.atk - b.atk;
			});
			break;
		case "防御力高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.def - a.def;
			});
			break;
		case "防御力低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.def - b.def;
			});
			break;
		case "必殺攻撃力高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.hissatuAtk - a.hissatuAtk;
			});
			break;
		case "必殺攻撃力低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.hissatuAtk - b.hissatuAtk;
			});
			break;
		case "必殺防御力高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.hissatuDef - a.hissatuDef;
			});
			break;
		case "必殺防御力低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.hissatuDef - b.hissatuDef;
			});
			break;
		case "レア度高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.rarity - a.rarity;
			});
			break;
		case "レア度低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.rarity - b.rarity;
			});
			break;
		case "装備P高い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return b.equipPoint - a.equipPoint;
			});
			break;
		case "装備P低い順":
			temporaryList.Sort((PartsItemData a, PartsItemData b) => {
				return a.equipPoint - b.equipPoint;
			});
			break;
		}
		// 所持部品数 ex) 678/1000
		partsCountText.text = temporaryList.Count + "/" + partsHolder;
		
		if(temporaryList.Count <= 0)
		{
			cautionTextObject.SetActive(true);
		}
		else
		{
			cautionTextObject.SetActive(false);
		}
		// 素材部品の表示
		partsView.setup(temporaryList);
	}
	
	/// <summary>
	/// Ons the node pressed.
	/// 素材部品のノードボタンが押された
	/// </summary>
	/// <param name="data">データ</param>
	private void onNodePressed(PartsItemData data) {
		// 選択しているリストから今回押されたパーツの情報を取得する
		PartsItemData target = selectedDatas.Find((PartsItemData d) => {
			return d.id == data.id;
		});
		// 既に選択中だった場合は、選択を解除する
		if(target != null) {
			selectedDatas.Remove(target);
			PartsItemData con = partsDatas.Find((PartsItemData d) => {
				return d.id == data.id;
			});
			if(con != null) {
				// 押したパーツより後ろのパーツを動的に取得し、トナインデックス番号の数値を−１する
				List<PartsItemData> afters = selectedDatas.FindAll((PartsItemData d) => {
					return d.selectIndex > data.selectIndex;
				});
				foreach(PartsItemData d in afters) {
					d.setSelectIndex(d.selectIndex - 1);
				}
				con.setSelectIndex(-1);
			}
		} else {
			// まだ選択してない場合は選択解除されているパーツを選択状態にする
			// ただし、最大合成数を超えないようにチェック
			if(selectedDatas.Count < kSelectMaxCount && selectedDatas.Count < enhanceMax) {
				selectedDatas.Add(data);
				PartsItemData con = partsDatas.Find((PartsItemData d) => {
					return d.id == data.id;
				});
				if(con != null) {
					con.setSelectIndex(selectedDatas.Count - 1);
				}
			}
		}
		// 共通パーツの強化回数と画像を更新
		basePartsView.updateEnhanceCount(selectedDatas.Count);
		// 合成を実行するボタンの状態更新
		if(selectedDatas.Count > 0) {
			compositionButton.enable();
			compositionEffectButton.SetActive(true);
			removeButton.enable();
		} else {
			compositionEffectButton.SetActive(false);
			compositionButton.disable();
			removeButton.disable();
		}
		// 必要ＤＭ計算
		needDm = calcCompositionCost();
		needDmText.text = needDm.ToString("#,0");
		partsView.updateCursorIndex();
	}
	
	/// <summary>
	/// Raises the execute composition event.
	/// 合成の実行が押された
	/// </summary>
	public void onExecuteComposition() {
		if(onCompositionEvent != null) {
			onCompositionEvent(selectedDatas, needDm, 
			                   basePartsView.getTexture(),
			                   basePartsView.getSprite());
		}
	}

	private int calcCompositionCost()
	{
		float atk = 0f;
		foreach(PartsItemData d in selectedDatas)
		{   
			if(d.subCategory == "katamari"){
				atk += d.atk * 0.005f;
			}else{
				atk += d.total * 0.005f;
			}
		}


		// 合成必要DM = 選択合成個数×(基材の基礎補正値×0.4)×((強化回数+1)/50) + 選択素材補正値
		return (int) System.Math.Round((selectedDatas.Count
			 * (basePartsData.baseTotal * 0.4f)
	                 * ((basePartsData.enhanceCount + 1) / 50.0f) + atk
	                 ), System.MidpointRounding.AwayFromZero);
	}
	
	/// <summary>
	/// Ons the remove material.
	/// 選択をクリアボタンが押された
	/// </summary>
	public void onRemoveMaterialSelect() {
		selectedDatas.Clear();
		foreach(PartsItemData d in partsDatas) {
			d.setSelectIndex(-1);
		}
		removeButton.disable();
		compositionButton.disable();
		compositionEffectButton.SetActive(false);
		partsView.updateCursorIndex();
		needDm = 0;
		needDmText.text = "0";
		basePartsView.updateEnhanceCount(selectedDatas.Count);
	}
}
