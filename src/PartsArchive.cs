/*
 * Drives the parts and summon-girl archive screen. Start fetches the archive list once, turns
 * every category array in the response into PartsArchiveData entries in datas, registers the tab
 * and rarity handlers, and then restores the main tab saved in PlayerPrefs. Each tab or rarity
 * change updates the mainCategory, subCategory or rarity field and calls setupPartsArchiveView.
 * That method filters a copy of datas by all three fields and hands the result to
 * PartsArchiveView. The first time a sub-category with NEW entries is shown, the view is filled
 * only after the server accepts clearing those marks, and a long press on a node fetches that
 * entry's detail and opens a girl or parts window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.selectTab;
using game.common.selectItemWindow;
using game.common.button;
using game.common.window;

/// <summary>
/// 「設定」>「パーツ/召喚嬢図鑑」
/// </summary>
public class PartsArchive : MonoBehaviour
{
    /// <summary>
    /// ビュークラス
    /// </summary>
    [SerializeField]
    private PartsArchiveView partsArchiveView;
    /// <summary>
    /// キャンバス
    /// </summary>
    [SerializeField]
    private GameObject canvas;
    /// <summary>
    /// パーツ詳細ウィンドウ
    /// </summary>
    [SerializeField]
    private GameObject partsDetailWindowPrefab;
    /// <summary>
    /// 召喚嬢詳細ウィンドウ最小単位
    /// </summary>
    [SerializeField]
    private GameObject girlDetailWindowPrefab;
    /// <summary>
    /// メインカテゴリータブ
    /// </summary>
    [SerializeField]
    private SelectTabController mainCategoryTab;
    /// <summary>
    /// サブカテゴリータブ
    /// </summary>
    [SerializeField]
    private SelectTabController subCategoryTab;
    /// <summary>
    /// レアリティ選択ボタン
    /// </summary>
    [SerializeField]
    private SelectButton raritySelectButton;
    /// <summary>
    /// ソート名テキスト
    /// </summary>
    [SerializeField]
    private Text sortNameText;
    /// <summary>
    /// サブカテゴリーの初期化で選択させておくタブ
    /// </summary>
    [SerializeField]
    private GameObject subCategoryDefaultTab;
    /// <summary>
    /// サブカテゴリータブテキスト１
    /// </summary>
    [SerializeField]
    private Text subCategoryTabText1;
    /// <summary>
    /// サブカテゴリータブテキスト２
    /// </summary>
    [SerializeField]
    private Text subCategoryTabText2;
    /// <summary>
    /// パーツ登録数テキスト
    /// </summary>
    [SerializeField]
    private Text partsNumText;
    /// <summary>
    /// パーツ登録数最大テキスト
    /// </summary>
    [SerializeField]
    private Text partsMaxText;
    /// <summary>
    /// ボタンマネージャー
    /// </summary>
    [SerializeField]
    private ButtonManager buttonManager;

    /// <summary>
    /// データ
    /// </summary>
    private List<PartsArchiveData> datas = new List<PartsArchiveData>();
    /// <summary>
    /// 読込完了したかどうか
    /// </summary>
    private bool bLoaded = false;
    /// <summary>
    /// メインカテゴリー
    /// </summary>
    private string mainCategory = "core";
    /// <summary>
    /// サブカテゴリー
    /// </summary>
    private string subCategory = "cabin";
    /// <summary>
    /// レアリティ
    /// </summary>
    private string rarity = "全て";
    /// <summary>
    /// NEWをチェックを行ったサブカテゴリー名リスト
    /// </summary>
    private List<string> newCheckSubCategoryNameList = new List<string>();

    /// <summary>
    /// メインカテゴリータブ押下
    /// </summary>
    /// <param name="buttonName"></param>
    private void onMainCategoryTabPressed(string buttonName)
    {
        // bLoaded only turns true near the end of the list callback in Start, after datas is
        // filled and the first view setup has run, so tab events raised before that neither save a
        // tab nor rebuild the view.
        if (!bLoaded)
        {
            // 初回起動時のイベントはスルー
            return;
        }

        //PlayerPrefsに前回開いていたタブを保存
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabPartsArchiveCategory, buttonName);

        // Reselecting the current main tab only saves it. InitTab blanks mainCategory beforehand
        // so that a restored tab always passes this check.
        if (mainCategory != buttonName)
        {
            mainCategory = buttonName;
            // Each case renames the two sub-tab button objects to the sub-category strings that
            // PartsArchiveData maps to this main category, for example 'visor' and 'mirrorStay'
            // for 'top', and sets their captions.
            switch (mainCategory)
            {
                case "core":
                    subCategoryTab.gameObject.SetActive(true);
                    subCategoryTabText1.transform.parent.gameObject.name = "cabin";
                    subCategoryTabText2.transform.parent.gameObject.name = "chassis";
                    subCategoryTabText1.text = "キャビン";
                    subCategoryTabText2.text = "シャシー";
                    break;
                case "top":
                    subCategoryTab.gameObject.SetActive(true);
                    subCategoryTabText1.transform.parent.gameObject.name = "visor";
                    subCategoryTabText2.transform.parent.gameObject.name = "mirrorStay";
                    subCategoryTabText1.text = "バイザー";
                    subCategoryTabText2.text = "ミラステ";
                    break;
                case "under":
                    subCategoryTab.gameObject.SetActive(true);
                    subCategoryTabText1.transform.parent.gameObject.name = "andong";
                    subCategoryTabText2.transform.parent.gameObject.name = "bumper";
                    subCategoryTabText1.text = "Fパネル";
                    subCategoryTabText2.text = "Fバンパー";
                    break;
                case "box":
                    subCategoryTab.gameObject.SetActive(true);
                    subCategoryTabText1.transform.parent.gameObject.name = "boxParts";
                    subCategoryTabText2.transform.parent.gameObject.name = "sideBumper";
                    subCategoryTabText1.text = "ハコ";
                    subCategoryTabText2.text = "Sバンパー";
                    break;
                case "girl":
                    subCategoryTab.gameObject.SetActive(true);
                    subCategoryTabText1.transform.parent.gameObject.name = "girl";
                    subCategoryTabText2.transform.parent.gameObject.name = "boxPicture";
                    subCategoryTabText1.text = "召喚嬢";
                    subCategoryTabText2.text = "箱絵";
                    break;
                case "material":
                    // Material has only one sub-category ("katamari"), so the sub-tab row is
                    // hidden; the default tab still reports it below.
                    subCategoryTab.gameObject.SetActive(false);
                    // Only the first tab object is renamed here. The second keeps the name the
                    // previous main category gave it while the row is hidden.
                    subCategoryTabText1.transform.parent.gameObject.name = "katamari";
                    break;
            }

            // パーツアーカイブの表示を更新
            setupPartsArchiveView();
            // At this point subCategory still holds the previous main category's value, so the
            // refresh above filters with a pair such as 'top' and 'cabin' and shows an empty list.
            // Selecting the default sub-tab here is what brings subCategory in line, through
            // onSubCategoryTabPressed if the controller raises the event registered in Start.
            subCategoryTab.change(subCategoryDefaultTab);
        }
    }

    //前回開いていたタブをロード
    private void InitTab()
    {
        // With no saved key nothing is selected, so the screen stays on the 'core' and 'cabin'
        // view built at the end of Start.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabPartsArchiveCategory))
        {
            //前回のタブを開く
            string maincategory = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabPartsArchiveCategory);
            GameObject tabGameObject = null;
            switch (maincategory)
            {
                case "core":
                case "top":
                case "under":
                case "box":
                case "girl":
                case "material":
                    //何も無し
                    break;
                // Any saved value that is not one of the six main category names falls back to
                // 'core'.
                default:
                    maincategory = "core";
                    break;
            }
            // Clearing mainCategory makes even 'core', the field's starting value, differ from the
            // tab name, so onMainCategoryTabPressed runs its full switch and refresh when the tab
            // change reports it.
            mainCategory = string.Empty;
            // GameObject.Find looks the tab up by object name in the scene, so each main tab
            // object needs exactly its category string as its name.
            tabGameObject = GameObject.Find(maincategory);
            mainCategoryTab.change(tabGameObject.gameObject);
        }
    }

    /// <summary>
    /// サブカテゴリータブ押下
    /// </summary>
    /// <param name="buttonName"></param>
    private void onSubCategoryTabPressed(string buttonName)
    {
        // Presses on the current sub-tab are ignored, so the filter only reruns when the
        // sub-category actually changes.
        if (subCategory != buttonName)
        {
            subCategory = buttonName;
            // パーツアーカイブの表示を更新
            setupPartsArchiveView();
        }
    }

    /// <summary>
    /// レアリティー押下
    /// </summary>
    /// <param name="buttonName"></param>
    private void onRarityButtonPressed(string buttonName)
    {
        // The pressed button name doubles as the rarity key: '全て' keeps all rarities, and 'N',
        // 'R', 'SR' and 'SSR' are matched in setupPartsArchiveView. The same name is shown as the
        // sort label.
        if (rarity != buttonName)
        {
            rarity = buttonName;
            sortNameText.text = buttonName;
            // パーツアーカイブの表示を更新
            setupPartsArchiveView();
        }
    }

    /// <summary>
    /// ノード押下
    /// </summary>
    /// <param name="data"></param>
    private void onNodePressed(PartsArchiveData data)
    {
        // 詳細情報を取得
        partsArchiveApi.getArchiveDetail(this, data.id, (error, res) => 
        {
            // エラーハンドル
            if (error != null)
            {
                // If the detail request fails, the error is only logged and no window opens.
                Debug.LogError("error = " + error.message);
                return;
            }

            if (res != null)
            {
                partsArchiveApi._getArchiveDetailResponseBody body = res.result.body;
                // Only the 'girl' sub-category opens the summon-girl window. 'boxPicture',
                // although it sits under the girl main category, uses the parts detail window.
                if (data.subCategory == "girl")
                {
                    GameObject w = WindowInstantiater.create(girlDetailWindowPrefab);
                    SummonGirlDetailWindow gw = w.GetComponent<SummonGirlDetailWindow>();
                    gw.setup(new GaragePartsItemData(data, body));
                    gw.setupOneButtonView();
                    gw.disableSecretLevel();
                }
                else
                {
                    // Parts go through a PartsItemData built from the same entry and body before
                    // being wrapped in GaragePartsItemData for the window.
                    PartsItemData part = new PartsItemData(data, body);
                    GameObject w = WindowInstantiater.create(partsDetailWindowPrefab);
                    GaragePartsDetailWindow pw = w.GetComponent<GaragePartsDetailWindow>();
                    pw.setupOneButtonView(new GaragePartsItemData(part));
                }
            }
        });
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // ノード長押しイベントを登録
        partsArchiveView.setOnNodeLongPressEvent(this.onNodePressed);

        // パーツ図鑑一覧を取得
        partsArchiveApi.getArchiveList(this, (error, res) =>
        {
            // エラーハンドル
            if (error != null)
            {
                // If the list request fails, the handlers are never registered and bLoaded stays
                // false, so the screen stays empty and ignores tab input.
                Debug.LogError("error = " + error.message);
                return;
            }

            if (res != null)
            {
                // データをセットアップ
                partsArchiveApi._getArchiveListResponseBody body = res.result.body;
                // imageUri and imageExt come once per response and are shared by every entry; each
                // PartsArchiveData wraps its own image path with them.
                string imageUri = body.imageUri;
                string imageExt = body.imageExt;

                // キャビン
                datas.AddRange(
                    body.partsData.cabin.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "cabin", imageUri, imageExt))
                );

                // シャシー
                datas.AddRange(
                    body.partsData.chassis.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "chassis", imageUri, imageExt))
                );

                // バイザー
                datas.AddRange(
                    body.partsData.visor.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "visor", imageUri, imageExt))
                );

                // ミラーステイ
                datas.AddRange(
                    body.partsData.mirrorStay.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "mirrorStay", imageUri, imageExt))
                );

                // Fパネル
                datas.AddRange(
                    body.partsData.andong.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "andong", imageUri, imageExt))
                );

                // Fバンパー
                datas.AddRange(
                    body.partsData.bumper.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "bumper", imageUri, imageExt))
                );

                // ハコ
                datas.AddRange(
                    body.partsData.boxParts.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "boxParts", imageUri, imageExt))
                );

                // Sバンパー
                datas.AddRange(
                    body.partsData.sideBumper.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "sideBumper", imageUri, imageExt))
                );

                // 召喚嬢
                datas.AddRange(
                    body.partsData.girl.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "girl", imageUri, imageExt))
                );

                // 箱絵
                datas.AddRange(
                    body.partsData.boxPicture.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "boxPicture", imageUri, imageExt))
                );

                // 素材
                datas.AddRange(
                body.partsData.katamari.ConvertAll<PartsArchiveData>(d => new PartsArchiveData(d, "katamari", imageUri, imageExt))
                );

                // 登録数と最大数をセット
                partsNumText.text = body.partsArchiveCount.ToString();
                // Both counts are taken as sent by the server and are not changed by filtering or
                // by clearing NEW marks.
                partsMaxText.text = body.partsArchiveTotal.ToString();

                // Handlers are registered only after datas is complete, so no filter ever runs
                // against a partly filled list.
                mainCategoryTab.setEvent(this.onMainCategoryTabPressed);
                subCategoryTab.setEvent(this.onSubCategoryTabPressed);
                raritySelectButton.onSelectedEvent += this.onRarityButtonPressed;
                // The sub-tab objects get the 'core' pair of names to match the starting values
                // 'core' and 'cabin' of mainCategory and subCategory.
                subCategoryTabText1.transform.parent.gameObject.name = "cabin";
                subCategoryTabText2.transform.parent.gameObject.name = "chassis";

                buttonManager.enableInitializeConnectedDisableButtons();

                // 初回セットアップ
                setupPartsArchiveView();

                // bLoaded is set after the first view setup and before InitTab, so the tab change
                // that InitTab triggers is handled rather than skipped.
                bLoaded = true;

                //前回開いていたタブを開く
                InitTab();
            }
        });
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
    }


    /// <summary>
    /// パーツアーカイブ情報をセットアップ
    /// </summary>
    private void setupPartsArchiveView()
    {
        // Filtering works on a copy, so RemoveAll never drops entries from datas, which every
        // later tab change filters again.
        List<PartsArchiveData> tmp = new List<PartsArchiveData>(this.datas);
        
        // カテゴリーでフィルタリング
        tmp.RemoveAll(d => d.mainCategory != this.mainCategory);
        // subCategory fixes mainCategory in PartsArchiveData, so the two filters leave the
        // selected sub-category's entries, or nothing when the pair does not belong together.
        tmp.RemoveAll(d => d.subCategory != this.subCategory);

        // レアリティーでフィルタリング
        if (this.rarity != "全て")
        {
            // Each rarity string maps to one Rare value. Any other name applies no rarity filter,
            // the same as '全て'.
            switch (this.rarity)
            {
                case "N":
                    tmp.RemoveAll(d => d.rarity != PartsArchiveData.Rare.N);
                    break;
                case "R":
                    tmp.RemoveAll(d => d.rarity != PartsArchiveData.Rare.R);
                    break;
                case "SR":
                    tmp.RemoveAll(d => d.rarity != PartsArchiveData.Rare.SR);
                    break;
                case "SSR":
                    tmp.RemoveAll(d => d.rarity != PartsArchiveData.Rare.SSR);
                    break;
            }
        }

        // NEW列表示
        List<PartsArchiveData> newParts = new List<PartsArchiveData>();
        // List.Find returns null when the name is absent, so NEW entries are collected only until
        // a clear for this sub-category succeeds. After that, visits go straight to the plain
        // setup.
        if (string.IsNullOrEmpty(this.newCheckSubCategoryNameList.Find(s => s == this.subCategory)))
        {
            foreach (PartsArchiveData data in tmp)
            {
                if (data.isNew)
                {
                    newParts.Add(data);
                }
            }
        }

        // For example, if three filtered entries are NEW, their three ids go to the server in one
        // call, and the view is filled only inside the callback.
        if (newParts.Count > 0)
        {
            // APIからNEWを非表示にしてフラグを更新
            List<string> ids = newParts.ConvertAll<string>(d => d.id);
            partsArchiveApi.hideNewMarkOfArchive(this, ids, (error, res) =>
            {
                // On an error or a false status the view is left unfilled and the sub-category
                // stays off the checked list, so the next refresh of it sends the request again.
                if (error != null)
                {
                    Debug.LogError("error = " + error.message);
                }
                else if (res != null && res.result.body.status)
                {
                    // 一覧情報をセットアップ
                    this.partsArchiveView.setup(tmp);

                    // NEWを外す
                    foreach(PartsArchiveData newPart in newParts)
                    {
                        // The rows filled just above read isNew before it is cleared here, so they
                        // still show the mark. datas holds these same objects, so later refreshes
                        // treat them as not new.
                        newPart.updateNew();
                    }
                    // このセットアップ処理は一回だけ
                    this.newCheckSubCategoryNameList.Add(this.subCategory);
                }
            });
        }
        else
        {
            // 一覧情報をセットアップ
            this.partsArchiveView.setup(tmp);
        }
    }
}
