/*
 * Runs the garage screen: it restores the last chosen main category and main/sub equip type, loads
 * the player's parts from the server and builds the parts view for that choice. It also drives
 * auto-equip, the detail windows, reinforcement, selling and the truck photo. Start must run
 * first, because it registers the tab, button and long-press handlers and then fills datas, infos,
 * userDM and the evolution-item flags from the server response. Only then does it switch the tabs,
 * which is what builds the view. The handlers share that state and the two selection fields, and
 * they refresh the view through setupGaragePartsView after any local change. Data meant for other
 * scenes is handed over as Parcels in the Depot singleton under fixed keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.common;
using game.common.window;
using game.common.button;
using game.common.delivery;
using game.common.selectItemWindow;
using game.common.selectTab;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// ガレージ画面のスクリプト
/// </summary>
public class Garage : MonoBehaviour
{
    /// <summary>
    /// getCommaString caps every DM value it formats at this number, so any larger amount is shown
    /// as exactly this figure.
    /// </summary>
    private const long kMaxDM = 9999999999;		/// 所持できる最大DM：99億9999万9999

    /// <summary>
    /// These thresholds are compared with &gt;= in onReinforceParts. A rarity of 6 therefore counts
    /// as SR and a rarity of 4 counts as R.
    /// </summary>
    private const int kRarityR = 3;				/// レアリティ：R
    private const int kRaritySR = 5;				/// レアリティ：SR
    private const int kRaritySSR = 7;				/// レアリティ：SSR

    // -------- SerializeFields..

    /// <summary>
    /// ステータスパネルのスクリプト
    /// </summary>
    [SerializeField]
    private EquipStatusPanel statusPanel;

    /// <summary>
    /// パーツビューのスクリプト
    /// </summary>
    [SerializeField]
    private GaragePartsView garagePartsView;

    /// <summary>
    /// カテゴリータブのスクリプト
    /// </summary>
    [SerializeField]
    private SelectTabController categoryTab;

    /// <summary>
    /// カテゴリータブボタン一覧
    /// </summary>
    [SerializeField]
    private List<GameObject> categoryTabButtons;

    /// <summary>
    /// 装備タイプタブのスクリプト
    /// </summary>
    [SerializeField]
    private SelectTabController equipTypeTab;

    /// <summary>
    /// 装備タイプタブボタン一覧
    /// </summary>
    [SerializeField]
    private List<GameObject> equipTypeTabButtons;

    /// <summary>
    /// キャンバス
    /// </summary>
    [SerializeField]
    private GameObject canvas;

    /// <summary>
    /// パーツ詳細画面
    /// </summary>
    [SerializeField]
    private GameObject garagePartsDetailWindowPrefab;

    /// <summary>
    /// 召喚嬢詳細画面
    /// </summary>
    [SerializeField]
    private GameObject summonGirlDetailWindowPrefab;

    /// <summary>
    /// メッセージボックスプレハブ
    /// </summary>
    [SerializeField]
    private GameObject messageBoxPrefab;
	
	/// <summary>
	/// チーム変更ボタンのスクリプト
	/// </summary>
    [SerializeField]
	private SelectButton selectButton;
	
	/// <summary>
	/// ボタンマネージャー
	/// </summary>
    [SerializeField]
	private ButtonManager buttonManager;

	/// <summary>
	/// ShowTruck enables this animator as its last visual step, after the truck has been
	/// photographed, parented and had its shaders restored.
	/// </summary>
	[SerializeField]
	private Animator shutterAnimator;	// シャッター

    // -------- private..

    /// <summary>
    /// サーバーから受け取ったデータを保存するクラス
    /// </summary>
    private List<GaragePartsItemData> datas;

    /// <summary>
    /// サーバーから受け取ったインフォデータを入れるクラス
    /// </summary>
	private	List<garageApi.garageCategoryInfoData> infos;

    /// <summary>
    /// ステータスパネルのデータ
    /// </summary>
    private EquipStatusPanelData statusPanelData;
	
	/// <summary>
	/// トラック撮影用カメラ
	/// </summary>
	[SerializeField]
	private TruckPhotographer truckPhotographer;

    /// <summary>
    /// ユーザーが持っているDM
    /// </summary>
    private long userDM;


    /// <summary>
    /// R進化アイテムをプレイヤーが持っているか
    /// </summary>
    private bool isHaveREvolutionItem;

    /// <summary>
    /// SR進化アイテムをプレイヤーが持っているか
    /// </summary>
    private bool isHaveSREvolutionItem;

    /// <summary>
    /// SSR進化アイテムをプレイしが持っているか
    /// </summary>
    private bool isHaveSSREvolutionItem;

    /// <summary>
    /// Picks the branch in setupGaragePartsView: "main" shows the fixed equipNumber 1 slots and
    /// "sub" shows the numbered extra slots. Any other value builds nothing.
    /// </summary>
    [SerializeField]
    private string selectEquipType = "main"; //コアパーツ/その他パーツ

    /// <summary>
    /// Being static, this keeps its value across scene loads for the life of the app. Start still
    /// overwrites it from the Depot parcel and then from PlayerPrefs.
    /// </summary>
    private static string selectMainCategory = "coreParts";

    /// <summary>
    /// The handlers are registered before any data arrives, and the server call comes last. The tab
    /// switches inside its callback are what first build the view, so infos and datas are set
    /// before setupGaragePartsView can read them.
    /// </summary>
    private void Start()
    {
        //　各タブのイベント登録
        categoryTab.setEvent(onCategoryTabButtonPressed);
        // Both tab handlers compare the pressed name with the current selection and rebuild only
        // on a change. This is why the server callback blanks the selection before switching tabs.
        equipTypeTab.setEvent(onEquipTypeTabButtonPressed);

        // 装備変更モード
        selectButton.onSelectedEvent += onAutoEpuipSubPartsButtonPressed;

        // 装備変更・変更ボタン・強化ボタン登録
        garagePartsView.setOnChangeButtonPressEvent(onChangeButtonPressed);
        // The reinforcement handler only stores the part id in the Depot under "SummonGirl" for
        // whatever reads that key later.
        garagePartsView.setOnReinforcementPressEvent(onReinforcementButtonPressed);

        // 長押しイベント
        garagePartsView.setOnImageLongPressEvent(onImageLongPressed);


        // -- 保存場所取得
        Parcels p = ISingleton<Depot>.instance().get("Garage", true);

        // p is null when nothing was stored under "Garage". The saved defaults of "coreParts" and
        // "main" then stay in place.
        if (p != null)
        {
            Parcel parcel = p.get("mainCategory");
            if (parcel != null)
            {

                // obtain is given "coreParts" as its default, and the equipType read below is
                // given "main" in the same way.
                selectMainCategory = parcel.obtain<string>("coreParts");
            }

            parcel = p.get("equipType");
            if (parcel != null)
            {

                selectEquipType = parcel.obtain<string>("main");
            }
            
        }

        // This runs after the Depot read, so a main category saved in PlayerPrefs overrides the
        // Depot one. The equip type from the Depot is left as it is.
        initSelectedTab();
        // サーバー問い合わせ
        garageApi.getGaragePartsList(this,null, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<garageApi._getGaragePartsListResponseBody> res){

            // 成功
            if (error == null)
            {
                // データ保存
                if (res != null)
                {
                    // course and res.result.body are the same response body; later lines read
                    // fields from either name.
                    garageApi._getGaragePartsListResponseBody course = res.result.body;

                    // パーツ情報取得
					if(course.partsData != null){
						// Each server record is wrapped in a GaragePartsItemData. A null partsData
						// becomes an empty list so that the Find calls in setupGaragePartsView and
						// the auto-equip code have a list to search.
						datas = course.partsData.ConvertAll(d => new GaragePartsItemData(d));
					}else{
						datas = new List<GaragePartsItemData>();
					}

                    // タブ情報情報取得
                    infos = res.result.body.infoData;

                    // ユーザーのDM保存
                    userDM = res.result.body.userDM;

                    // R進化アイテムを持っているか
                    isHaveREvolutionItem = res.result.body.isHaveREvolutionItem;

                    // SR進化アイテムを持っているか
                    isHaveSREvolutionItem = res.result.body.isHaveSREvolutionItem;

                    // SSR進化アイテムを持っているか
                    isHaveSSREvolutionItem = res.result.body.isHaveSSREvolutionItem;

                    // -- 保存場所取得
                    var selectedMainCategory = categoryTabButtons.Find(o => o.name == selectMainCategory);

                    // nullじゃなかったら
                    if (selectedMainCategory != null)
                    {
                        // Blanking the name before change() means onCategoryTabButtonPressed sees
                        // a different value. If change() raises the registered event, the view is
                        // built and the name is saved back to PlayerPrefs.
                        selectMainCategory = string.Empty;
                        categoryTab.change(selectedMainCategory);
                    }



                    // -- 保存場所取得
                    var selectEquipMainType = equipTypeTabButtons.Find(o => o.name == selectEquipType);

                    // nullじゃなかったら
                    if (selectEquipMainType != null)
                    {
                        // The equip type is blanked for the same reason, so
                        // onEquipTypeTabButtonPressed treats the switch as a change and rebuilds
                        // the view.
                        selectEquipType = string.Empty;
                        equipTypeTab.change(selectEquipMainType);
                    }

					// ステータスパネルの初期取得
					statusPanelData = new EquipStatusPanelData(course);
                    // The panel is first filled from the whole response body; later, auto-equip
                    // refreshes it through changeEquipPartsStatus.
                    statusPanel.setParam(statusPanelData);

					// ボタン有効化
					buttonManager.enableInitializeConnectedDisableButtons();
					
					//トラック表示
					var savedPartsInfoList = TruckManager.GetTruckPartsInfoList(TruckManager.TruckType.UserTruck);
					// This flag stays true while an earlier photo has not finished its send,
					// because ShowTruck clears it only as its last step.
					var mustBeSendTruckPhoto = TruckPhotographer.getTruckPhotoMustBeSend();
					
					// A new photo is needed when the server's parts list differs from the locally
					// saved one, or when a previous photo is still pending. The flag is raised
					// before capture, so an interrupted capture leaves it set for the next visit.
					bool partsChanged = !res.result.body.partsInfoList.Equals(savedPartsInfoList);
					if (partsChanged)
					{
						TruckPhotographer.setTruckPhotoMustBeSend(true);
					}
					else
					{
						if (mustBeSendTruckPhoto) partsChanged = true;	// 未送信の写真があれば撮り直す
					}
					
					// The truck object arrives in a callback, possibly after this screen has
					// already been left.
					TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, res.result.body.partsInfoList, (truckObject) =>
					{
						// Unity's overloaded equality reports a destroyed component as null.
						// Returning here avoids starting a coroutine on a destroyed Garage.
						if (this == null) return;
						
						StartCoroutine(ShowTruck(truckObject, partsChanged));
					});
                }
            }else{
				// API実行に失敗
                Debug.LogError("error = " + error.message);
            }
        });

    }

    /// <summary>
    /// 保存されているタブを初期状態に設定する
    /// </summary>
    private void initSelectedTab()
    {
        // 選択されたタブがあるか
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabGarageMainCategory)) {
            // Only the five garage category names are accepted; any other stored value falls back
            // to "coreParts". A valid name still only takes effect if Start later finds a tab
            // button with that name.
            string selectedTab = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabGarageMainCategory);
            GameObject selectTab = null;

            selectMainCategory = selectedTab;
            // 保存されたタブ名称がガレージのタブに含まれるか確認する
            switch (selectMainCategory) {
                case "coreParts":
                case "topParts":
                case "underParts":
                case "boxParts":
                case "summonGirl":
                    break;
                    
                default:
                    // An unknown name, for example one left over from another screen, resets the
                    // selection to "coreParts".
                    selectMainCategory = "coreParts";
                    break;
            }
        }        
    }

	/// <summary>
	/// The photo is taken while the truck is still attached to the photographer and before it is
	/// reparented and its shaders are restored. The pending-photo flag is cleared only when the
	/// coroutine reaches its end.
	/// </summary>
	private IEnumerator ShowTruck(GameObject truckObject, bool takePhoto)
	{
		truckObject.SetActive(true);
		
		// トラック撮影
		if (takePhoto)
		{
			truckPhotographer.AttachTruck(truckObject);
			yield return StartCoroutine(truckPhotographer.TakePhotoAndSendPhotoCoroutine());
		}
		truckPhotographer.gameObject.SetActive(false);
		
		// A scene object named "3D" must exist for Find to succeed. Passing false to SetParent
		// keeps the truck's local transform instead of its world position.
		truckObject.transform.SetParent(GameObject.Find("3D").transform, false);	// 3D非表示用のゲームオブジェクトに親付け
		// Sets the fixed display orientation under the "3D" parent, with rotations of 270, 180 and
		// 0 degrees about x, y and z.
		truckObject.transform.localRotation =  Quaternion.Euler(270, 180, 0);
		TruckManager.RestoreStandardShaders(truckObject);
		
		shutterAnimator.enabled = true;
		TruckPhotographer.setTruckPhotoMustBeSend(false);	// シャッター完了したのでフラグを更新
	}

    /// <summary>
    /// カテゴリータブが押されたら
    /// </summary>
    private void onCategoryTabButtonPressed(string buttonName)
    {
        // When the selection changes, the view is rebuilt and the name is saved to PlayerPrefs,
        // which initSelectedTab reads on the next Start.
        if (selectMainCategory != buttonName)
        {
            selectMainCategory = buttonName;
            setupGaragePartsView();

            // 選択したメインカテゴリーをPlayerPrefsに保存
            PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabGarageMainCategory, buttonName);
        }
    }

    /// <summary>
    /// Unlike the category handler, this one does not persist the choice to PlayerPrefs; only the
    /// Depot parcel read in Start carries the equip type.
    /// </summary>
    private void onEquipTypeTabButtonPressed(string buttonName)
    {
        if (selectEquipType != buttonName)
        {
            selectEquipType = buttonName;

            setupGaragePartsView();

        }
    }

    private void onReinforcementButtonPressed(GaragePartsItemData data)
    {
        // The selected part's id is stored as "primaryId" under the "SummonGirl" Depot key.
        ISingleton<Depot>.instance().add("SummonGirl",Parcel.create<int>("primaryId",data.id));
    }

    /// <summary>
    /// ビューの再構築を行う
    /// </summary>
    private void setupGaragePartsView()
    {
        // データの取得に失敗している可能性が高い
        if (infos == null)
        {
            // infos is still null when the server call failed or has not yet returned, so the
            // method logs and builds nothing.
            Debug.LogError("Error - API「getGaragePartsList」にて「infoData」の値が受け取れていない為、「setupGaragePartsView」の処理に失敗しました。");
            return;
        }

        // In main mode every category has fixed slots with equipNumber 1. The three lists are
        // built in parallel and in the same order, so the label at index i belongs with the
        // category key and the part at the same index.
        if (selectEquipType == "main")
        {
            // タブ情報設定
            var info = infos.Find(d => d.category == selectMainCategory);

            // 表示のためパーツ別文字列リストを作成
            var typeStringList = new List<string>();
            // These keys are the part category strings, which are also used to filter datas.
            var categoryStringList = new List<string>();


            // パーツ情報リスト
            var partsDataList = new List<GaragePartsItemData>();

            // An unknown selectMainCategory matches no case, so empty lists are passed to
            // setupMainView.
            switch (selectMainCategory)
            {
                case "coreParts":
                    // パーツ別文字列リスト設定
                    typeStringList.Add("キャビン");
                    typeStringList.Add("シャシー");

                    // カテゴリー文字設定
                    categoryStringList.Add("cabin");
                    categoryStringList.Add("chassis");

                    // パーツ情報リストセット
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "cabin"));
                    // Find returns null when nothing is equipped in that slot, so partsDataList
                    // may hold nulls while keeping its length aligned with the label list.
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "chassis"));
                    break;

                case "topParts":
                    // パーツ別文字列リスト設定
                    typeStringList.Add("バイザー");
                    typeStringList.Add("ミラステ");

                    // カテゴリー文字設定
                    categoryStringList.Add("visor");
                    categoryStringList.Add("mirrorStay");

                    // パーツ情報リストセット
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "visor"));
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "mirrorStay"));
                    break;

                case "underParts":
                    // パーツ別文字列リスト設定
                    typeStringList.Add("Fパネル");
                    typeStringList.Add("Fバンパー");

                    // カテゴリー文字設定
                    categoryStringList.Add("andong");
                    categoryStringList.Add("bumper");

                    // パーツ情報リストセット
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "andong"));
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "bumper"));
                    break;

                case "boxParts":
                    // パーツ別文字列リスト設定
                    typeStringList.Add("ハコ");
                    typeStringList.Add("Sバンパー");

                    // カテゴリー文字設定
                    categoryStringList.Add("boxParts");
                    categoryStringList.Add("sideBumper");

                    // パーツ情報リストセット
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "boxParts"));
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "sideBumper"));
                    break;
                case "summonGirl":
                    // パーツ別文字列リスト設定
                    typeStringList.Add("召喚嬢");
                    typeStringList.Add("召喚嬢");
                    typeStringList.Add("箱絵");

                    // カテゴリー文字設定
                    categoryStringList.Add("girl");
                    categoryStringList.Add("girl");
                    categoryStringList.Add("boxPicture");

                    // パーツ情報リストセット
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "girl"));
                    // The summon girl tab has two girl slots, equipNumber 1 and equipNumber 101,
                    // plus one box picture slot. This gives three entries where the other
                    // categories have two.
                    partsDataList.Add(datas.Find(d => d.equipNumber == 101 && d.category == "girl"));
                    partsDataList.Add(datas.Find(d => d.equipNumber == 1 && d.category == "boxPicture"));
                    break;

            }

            garagePartsView.setupMainView(typeStringList, categoryStringList, partsDataList,info);
        }
        else if(selectEquipType == "sub")
        {
            // タブ情報設定
            var info = infos.Find(d => d.category == selectMainCategory);

            // パーツ情報リスト
            var partsDataList = new List<GaragePartsItemData>();

            // Sub slots are numbered from 2 upward, up to the slotsCount from the category info.
            // For example, a slotsCount of 3 searches for equipNumber 2, 3 and 4, and a slotsCount
            // of 0 passes an empty list.
            for (int slot = 0; slot < info.slotsCount; slot++)
            {
                // Each sub slot accepts either category of the tab's pair, so the first part that
                // Find meets with that number fills the slot.
                int equipNumber = 2 + slot;
                switch (selectMainCategory)
                {
                    case "coreParts":
                        // パーツ情報リストセット
                        partsDataList.Add(datas.Find(d => d.equipNumber == equipNumber && (d.category == "cabin" || d.category == "chassis")));
                        
                        break;

                    case "topParts":
                        // パーツ情報リストセット
                        partsDataList.Add(datas.Find(d => d.equipNumber == equipNumber && (d.category == "visor" || d.category == "mirrorStay")));
                        break;

                    case "underParts":
                        partsDataList.Add(datas.Find(d => d.equipNumber == equipNumber && (d.category == "andong" || d.category == "bumper")));
                        break;

                    case "boxParts":
                        // パーツ情報リストセット
                        partsDataList.Add(datas.Find(d => d.equipNumber == equipNumber && (d.category == "boxParts" || d.category == "sideBumper")));
                        break;
                    case "summonGirl":
                        // パーツ情報リストセット
                        partsDataList.Add(datas.Find(d => d.equipNumber == equipNumber && (d.category == "girl" || d.category == "boxPicture")));
                        break;

                }

            }
            // Any empty slot appears as a null entry in the list, because Find returns null when
            // nothing matches.
            garagePartsView.setupSubView(partsDataList, info);
        }
    }
	
	
	/// <summary>
	/// 自動装備ボタン
	/// </summary>
	public void onAutoEpuipSubPartsButtonPressed(string patternName)
	{
        // Auto-equip keeps this tab's parts, sorts them by the chosen stat per cost, and keeps the
        // equipNumber 1 parts fixed. It then fills sub slots greedily within the remaining equip
        // points and sends one server request that unequips the rest and numbers the picks from 2.
        var info = infos.Find(d => d.category == selectMainCategory);
        // The total is rebuilt from zero: first from the fixed main parts below, then from the
        // chosen sub parts once the server accepts the change.
        info.equipedTotalPoint = 0;
        int baseEquipPoint = info.equipMaxPoint;
        // Working on a copy lets the filtering and removals below leave datas untouched until the
        // server confirms.
        List<GaragePartsItemData> tempDatas = new List<GaragePartsItemData>(this.datas);
        switch (selectMainCategory)
        {
            case "coreParts":
                // Every other removal in this switch works the same way, keeping only the two
                // categories that belong to the selected tab.
                tempDatas.RemoveAll(d => d.category != "cabin" && d.category != "chassis");
                break;
            case "topParts":
                tempDatas.RemoveAll(d => d.category != "visor" && d.category != "mirrorStay");
                break;
            case "underParts":
                tempDatas.RemoveAll(d => d.category != "andong" && d.category != "bumper");
                break;
            case "boxParts":
                tempDatas.RemoveAll(d => d.category != "boxParts" && d.category != "sideBumper");
                break;
            case "summonGirl":
                tempDatas.RemoveAll(d => d.category != "girl" && d.category != "boxPicture");
                break;
        }

        // The sort is descending by oneCostPower of the chosen stat, so the best value per cost
        // comes first. A pattern name that matches no case leaves the list in its existing order.
        switch (patternName)
        {
            case "総戦闘力重視":
                tempDatas.Sort((a, b) => (b.oneCostPower(b.totalPower()) - a.oneCostPower(a.totalPower())));
                break;
            case "攻撃重視":
                tempDatas.Sort((a, b) => (b.oneCostPower(b.atk) - a.oneCostPower(a.atk)));
                break;
            case "防御重視":
                tempDatas.Sort((a, b) => (b.oneCostPower(b.def)  - a.oneCostPower(a.def)));
                break;
            case "必殺攻撃重視":
                tempDatas.Sort((a, b) => (b.oneCostPower(b.hissatuAtk) - a.oneCostPower(a.hissatuAtk)));
                break;
            case "必殺防御重視":
                tempDatas.Sort((a, b) => (b.oneCostPower(b.hissatuDef) - a.oneCostPower(a.hissatuDef)));
                break;

        }

        List<GaragePartsItemData> partsDataList = new List<GaragePartsItemData>();

        // Parts in equipNumber 1 stay equipped and use up the budget first. For example, an
        // equipMaxPoint of 100 with fixed parts costing 30 and 25 leaves 45 for sub slots and sets
        // equipedTotalPoint to 55.
        List<GaragePartsItemData> alwaysEquipDatas = tempDatas.FindAll(d=> d.equipNumber==1);

        if (alwaysEquipDatas != null)
        {
            foreach (var alwaysEquipData in alwaysEquipDatas)
            {
                baseEquipPoint -= alwaysEquipData.equipPoint;
                info.equipedTotalPoint += alwaysEquipData.equipPoint;
                tempDatas.Remove(alwaysEquipData);
            }
        }

        List<GaragePartsItemData> selectDatas = new List<GaragePartsItemData>();
        if (tempDatas != null)
        {
            if (tempDatas.Count > 0)
            {
                foreach (var data in tempDatas)
                {
                    // This is a greedy pick in sorted order. With a budget of 45, slotsCount of 3
                    // and costs of 20, 30, 15 and 10, it takes 20 (25 left), skips 30, takes 15
                    // (10 left), takes 10 and stops at three picks.
                    if (data.equipPoint > baseEquipPoint) continue;
                    if (data.equipNumber == 1) { continue; }
                    selectDatas.Add(data);
                    baseEquipPoint -= data.equipPoint;
                    if (selectDatas.Count >= info.slotsCount) break;
                }
            }

        }

        // After this loop, tempDatas holds only this tab's parts that were not picked.
        foreach (var data in selectDatas)
        {
            tempDatas.Remove(data);
        }
        var equipList = new List<garageApi.equipParts>();
        if (tempDatas != null)
        {
            if (tempDatas.Count > 0)
            {
                foreach (var data in tempDatas)
                {
                    // An unpicked part that currently sits in any slot above zero is sent with
                    // equipNumber 0, which frees its old sub slot.
                    if (data.equipNumber > 0)
                    {
                        var equipParts = new garageApi.equipParts();
                        equipParts.id = data.id;
                        equipParts.mainCategory = selectMainCategory;
                        equipParts.subCategory = data.category;
                        equipParts.equipNumber = 0;
                        equipList.Add(equipParts);
                    }
                }
            }
        }
        // Picks are numbered 2, 3 and so on in sorted order, so the best-ranked part takes the
        // first sub slot.
        int equipNumber = 2;
        foreach (var  data in selectDatas)
        {
            var equipParts = new garageApi.equipParts();

            equipParts.id = data.id;
            equipParts.mainCategory = selectMainCategory;
            equipParts.subCategory = data.category;
            equipParts.equipNumber = equipNumber;
            equipList.Add(equipParts);
            equipNumber += 1;
        }
        // Nothing is sent when there is nothing to pick and nothing to unequip.
        if (equipList.Count > 0)
        {
            // The PvP state is checked first. The equip request is sent only when isPvp is false;
            // otherwise a message box is shown and no data changes.
            garageApi.confPvpState(this, (confError, confRes) => {
                if (confError != null)
                {
                    // API実行に失敗
                    Debug.LogError("Error = " + confError.message);
                }
                else if (confRes != null)
                {
                    if (!confRes.result.body.isPvp)
                    {
                        garageApi.setGarageEquip(equipList, this, delegate (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<garageApi._setGarageEquipResponseBody> res)
                        {

                            // 成功
                            if (error == null)
                            {
                                if (res != null)
                                {
                                    // メッセージを表示するかどうか
                                    bool isShowMessage = res.result.body.status;
                                    // Local data is updated only when status is true. Each sent
                                    // part gets its new slot number, and only parts left in a slot
                                    // add their points back to equipedTotalPoint.
                                    if (isShowMessage)
                                    {
                                        foreach (var equipParts in equipList)
                                        {
                                            GaragePartsItemData selectedData = this.datas.Find(d => d.id == equipParts.id);
                                            if (selectedData != null)
                                            {
                                                selectedData.setEquipNumber(equipParts.equipNumber);
                                                if (selectedData.equipNumber > 0)
                                                {
                                                    info.equipedTotalPoint += selectedData.equipPoint;
                                                }
                                            }
                                        }

                                        //画面更新
                                        setupGaragePartsView();

                                        //ステータスパネル更新
                                        statusPanelData.changeEquipPartsStatus(new List<GaragePartsItemData>(this.datas));
                                        // The panel receives a copy of datas, built after the slot
                                        // numbers were updated.
                                        statusPanel.setParam(statusPanelData);
                                    }
                                }
                            }
                            else
                            {
                                // API実行に失敗
                                Debug.LogError("error = " + error.message);
                            }
                        });
                    }
                    else
                    {
                        // メッセージを表示
                        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                            "確認",
                            "現在タイマンが行われています。\n※タイマン中は装備の変更が出来ません。",
                            string.Empty,
                            string.Empty,
                            "閉じる",
                            false,
                            false,
                            true);
                    }

                }
            });
        }
    }

    /// <summary>
    /// 決定するボタンが押された
    /// </summary>
    private void onChangeButtonPressed(GaragePartsItemData data, int equipNumber, string subCategory)
    {
        // シーン間で値を引き継ぎたい値を作成
        var p = new Parcels ();

        // keyをつけて作成したvalueを保存する
        p.add (Parcel.create<GaragePartsItemData>("removeParts", data));
        // The slot number, main category, sub category and equip type travel with the part in one
        // Parcels bundle under "GarageParts", for whatever reads that key from the Depot.
        p.add (Parcel.create<int>("selectEquipNumber", equipNumber));
        p.add (Parcel.create<string>("selectMainCategory", selectMainCategory));
        p.add (Parcel.create<string>("selectSubCategory", subCategory));
        // This carries the current "main" or "sub" mode along with the part.
        p.add (Parcel.create<string>("selectEquipType", selectEquipType)); // Main or Sub

        // keyを指定して値を取り出すことができる場所に保存する
        ISingleton<Depot>.instance().add("GarageParts", p);
    }

    /// <summary>
    /// パーツ画像を長押しした時のイベント
    /// </summary>
    /// <param name="data">長押しされたパーツ</param>
    private void onImageLongPressed (GaragePartsItemData data)
    {
        // A null part, for example an empty slot, opens no window.
        if (data != null)
        {
            
            // Girls open the summon girl detail window and every other category opens the parts
            // detail window. Both windows get the same reinforce and sell handlers.
            if (data.category == "girl")
            {
                // 長押しされたパーツ情報で装備詳細情報を作成、表示
                GameObject w = WindowInstantiater.create(summonGirlDetailWindowPrefab);
                SummonGirlDetailWindow garagePartsDetail = w.GetComponent<SummonGirlDetailWindow>();
                garagePartsDetail.setup(data);
                garagePartsDetail.setupThreeButtonView();
                garagePartsDetail.setEnhanceEvent(onReinforceParts);
                garagePartsDetail.setSellEvent(onSellParts);
            }
            else
            {
                // 長押しされたパーツ情報で装備詳細情報を作成、表示
                GameObject w = WindowInstantiater.create(garagePartsDetailWindowPrefab);
                GaragePartsDetailWindow garagePartsDetail = w.GetComponent<GaragePartsDetailWindow>();
                garagePartsDetail.setupThreeButtonView(data, true, true, false);
                garagePartsDetail.setEnhanceEvent(onReinforceParts);
                garagePartsDetail.setSellEvent(onSellParts);
            }
        }

    }
    

    /// <summary>
    /// 装備詳細画面の強化ボタンが押された
    /// </summary>
    private void onReinforceParts(GaragePartsItemData data){
        // Only when all four stats are at their maximum does a message appear first. Otherwise the
        // part goes straight to the composition scene as the base part.
        if (data.isAtkMax && data.isDefMax && data.isHissatsuAtkMax && data.isHissatsuDefMax)
        {
            bool isEvoItemFlag = false;

            string msg = data.name + "は\nこれ以上パラメータ強化は行えません。";

            // The evolution item that counts depends on the part's rarity. SSR needs the SSR item,
            // SR accepts the SR or SSR item, and anything lower accepts any of the three.
            if (data.rarity >= kRaritySSR)
            {
                isEvoItemFlag = isHaveSSREvolutionItem;
            }
            else if (data.rarity >= kRaritySR)
            {
                isEvoItemFlag = isHaveSREvolutionItem || isHaveSSREvolutionItem;
            }
            else
            {
                isEvoItemFlag = isHaveREvolutionItem || isHaveSREvolutionItem||isHaveSSREvolutionItem;
            }


            // 召喚嬢かどうか
            bool canComposParts = false;
            // canComposParts goes to the message box together with the "ベース決定" label. It is true
            // only for a girl below maxLevel, because merging can still improve her skill.
            if (data.category == "girl")
            {

                // 最大レベル未満であるか
                if (data.level < data.maxLevel)
                {
                    msg = msg + "\n\n<color=red>※同じ奥義を持ったパーツを合成することで\n奥義の強化は可能です。</color>";
                    canComposParts = true;
                }
                else if(!data.isAlreadyEvolution && isEvoItemFlag != false)
                {
                    msg = msg + "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
                }
                else
                {
                    msg = msg + "\n\n<color=red>※奥義の強化もこれ以上は行えません。</color>";
                }
            }
            else
            {
                if (isEvoItemFlag && !data.isAlreadyEvolution)
                {
                    msg = msg + "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
                }
            }

            // メッセージを表示
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                "確認",
                msg,
                "ベース決定",
                string.Empty,
                "閉じる",
                canComposParts,
                false,
                true,
                delegate()
                {
                    // Uses the same Depot key and scene change as the direct path below, passing
                    // the current scene name to LoadScene.
                    ISingleton<Depot>.instance().add("Composition", Parcel.create<int>("base_parts_id", data.id));
                    string curSceneName = SceneManager.GetActiveScene().name;
                    var nextSceneName = "CompositionTopScene";
                    SceneUtils.Instance.LoadScene(nextSceneName, SceneUtils.SceneEffectType.fade, curSceneName);
                });
        }
        else
        {

            // The part id is stored as "base_parts_id" under "Composition" before the fade into
            // the composition scene.
            ISingleton<Depot>.instance().add("Composition", Parcel.create<int>("base_parts_id", data.id));

            string curSceneName = SceneManager.GetActiveScene().name;
            var nextSceneName = "CompositionTopScene";
            SceneUtils.Instance.LoadScene(nextSceneName, SceneUtils.SceneEffectType.fade, curSceneName);
        }
    }


    /// <summary>
    /// 詳細画面の売却ボタンを押した
    /// </summary>
    private void onSellParts(GaragePartsItemData data)
    {
        // The prompt shows the price, the current DM and the DM after the sale, each capped by
        // getCommaString. For example, a userDM of 1000 and a price of 250 show 1,000, then 1,250.
        if(data.isSellableOrMaterial){
            // メッセージを表示
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
            "確認",
                                      getCommaString(data.price) + "DMで売却しますか？\n\n所持DM：\n" + getCommaString(userDM) + "\n↓\n" + getCommaString(userDM + data.price),
            "はい",
                                      string.Empty,
            "閉じる",
                                      true,
                                      false,
                                      true,
            delegate()
            {
                // The sell call takes a list, but only this one part's id is sent.
                var selectParts = new List<long>();


                selectParts.Add(data.id);

                // サーバー問い合わせ
                partsListApi.execPartsSell(this, selectParts, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<partsListApi._execPartsSellResponseBody> res){
            
                    // 成功
                    if (error == null)
                    {
                        // データ保存
                        if (res != null)
                        {
                            // 売ったデータを探す
                            GaragePartsItemData selectedData = this.datas.Find(d => data.id == d.id);

                            // データがnullチェック
                            if (selectedData != null)
                            {
                                // 所持DMに売ったパーツの値段を足す
                                userDM += data.price;

                                // パーツリストから売ったパーツ1個のみ削除
                                this.datas.Remove(selectedData);

                                // 表示更新
                                setupGaragePartsView();

                                // userDM and datas change only when the part is still found
                                // locally, and the success message appears only in that case.
                                MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                                    "確認",
                                    "パーツを売却しました。",
                                    string.Empty,
                                    string.Empty,
                                    "閉じる",
                                    false,
                                    false,
                                    true);
                            }
                        }
                    }else{
                        // API実行に失敗
                        Debug.LogError("Error = " + error.message);
                    }
                });

            });

        }else{
        
            // メッセージを表示
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                "確認",
                "このパーツは売却することができません。",
                string.Empty,
                string.Empty,
                "閉じる",
                false,
                false,
                true,
                null);
        }
    }

    /// <summary>
    /// DMを最大値で制限しセパレータ付き文字列にする
    /// </summary>
    /// <param name="number">DM</param>
    /// <returns>セパレータ（カンマ）付き文字列</returns>
    private string getCommaString(long number)
    {
        // 上限DM値を設定する
        if (number > kMaxDM)
        {
            // For example, 12000000000 is clamped and shown as 9,999,999,999.
            number = kMaxDM;
        }
        // The "#,0" format groups thousands with commas and still prints 0 for zero; 12345678
        // becomes "12,345,678".
        return string.Format("{0:#,0}", number);
    }


}
