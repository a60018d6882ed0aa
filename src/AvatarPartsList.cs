/*
 * Drives an avatar parts screen that either lists parts for sale or, when the Depot parameter
 * isReinforcement is true, shows the reinforcement variant. Start reads that flag, wires the tab,
 * sort and panel events, then fetches the parts list. The response fills the counts, money,
 * per-tab sort labels and the master partsData list, after which the saved tab is restored and the
 * view drawn. Every filter or sort change goes through updateView, which rebuilds a filtered,
 * sorted copy of partsData. Panel presses keep a numbered sell selection in partsData, and a
 * confirmed sale sends the selected ids and then trims the list, money and count locally.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using game.common.delivery;
using game.common;
using game.common.selectItemWindow;
using game.common.selectTab;
using game.common.button;


public class AvatarPartsList : MonoBehaviour {
    [SerializeField]
    SelectTabController categroyBar = null;
    [SerializeField]
    SelectButton sortButton = null;
    [SerializeField]
    SelectTabController partsListTab = null;
    [SerializeField]
    Text totalNumText = null;
    [SerializeField]
    Text totalMaxText = null;
    [SerializeField]
    Text userMoneyText = null;
    [SerializeField]
    Text totalSellPriceText = null;
    [SerializeField]
    AvatarPartsView partsView = null;
    [SerializeField]
    GameObject partsListTitleObject = null;
    [SerializeField]
    GameObject reinforceemntTitleObject = null;
    [SerializeField]
    GameObject nonStatusPartsTab = null;
    [SerializeField]
    GameObject partsListObject = null;
    [SerializeField]
    GameObject reinforcementObject = null;
    [SerializeField]
    GameObject messageBox = null;
    [SerializeField]
    Button sellButton = null;
    [SerializeField]
    GameObject subCategoryLeftArrow = null;
    [SerializeField]
    GameObject subCategoryRightArrow = null;
    [SerializeField]
    ButtonManager buttonManager = null;

    /// <summary>
    /// Master list from the server; it is only filtered and sorted through copies in updateView,
    /// and it carries each part's selectIndex, where 0 or less means not selected for sale.
    /// </summary>
    List<AvatarPartsItemData> partsData;

    List<SelectItemData> SortConditions = new List<SelectItemData>();
    /// <summary>
    /// Maps each gender tab name ("all", "mens", "ledies") to its own sort label, so switching tabs
    /// restores the order last chosen on that tab.
    /// </summary>
    Dictionary<string, string> TabSortConditions = new Dictionary<string, string>();
    /// <summary>
    /// Order matters: onSortButtonPressed picks indices 0 to 2 for the list screen and 3 to 5 for
    /// reinforcement, in the tab order all, mens, ledies.
    /// </summary>
    List<string> sortRequestKey = new List<string>() {
        "AvatarParts_all", "AvatarParts_mens", "AvatarParts_ledies",
        "AvatarParts_Reinforcement_all", "AvatarParts_Reinforcement_mens", "AvatarParts_Reinforcement_ledies"
    };

    string category;
    string sort;
    string gender;
    bool isReinforcement;

    /// <summary>
    /// Number of parts currently selected for sale, and also the index handed to the next selected
    /// part.
    /// </summary>
    int selectCount = 0;
    long userMoney = 0;
    int partsCount = 0;
    /// <summary>
    /// Display cap used only by toCommaString; the stored userMoney itself is never clamped.
    /// </summary>
    const long kMaxDM = 9999999999;

    // 並び順の初期設定
    void InitSortOrders(List<Dictionary<string, string>> responseList)
    {
        // Both collections are cleared first because Add throws on a duplicate key, and this runs
        // again on every successful list fetch.
        SortConditions.Clear();
        TabSortConditions.Clear();

        // 並び順勝手リスト
        List<string> sortOrderList = new List<string>() {
            "新しい順", "古い順", "装備可能レベル高い順", "装備可能レベル低い順", "強化回数多い順", "強化回数少ない順"
        };

        // The first label, newest first, is the default for every tab until the server sends a
        // saved order.
        string lastSortOrder = sortOrderList[0];
        foreach (string sortOrder in sortOrderList)
        {
            var item = new SelectItemData(sortOrder);
            SortConditions.Add(item);
        }
        sortButton.setDatas(SortConditions.ToArray());

        TabSortConditions.Add("all", lastSortOrder);
        TabSortConditions.Add("mens", lastSortOrder);
        TabSortConditions.Add("ledies", lastSortOrder);

        // With no saved orders the defaults stay; gender must already be one of the three tab
        // names, or the dictionary lookup throws.
        if (responseList == null)
        {
            this.sort = TabSortConditions[gender];

            sortButton.setCurrentSelectedItem(this.sort);
            sortButton.GetComponentInChildren<Text>().text = this.sort;
            return;
        }

        foreach (var response in responseList)
        {
            string key = response["sort_key"];
            string value = response["sort_value"];

            // Only keys for the current mode are applied; keys for the other mode, and unknown
            // keys, are ignored.
            if (isReinforcement)
            {
                switch (key)
                {
                    case "AvatarParts_Reinforcement_all":
                        TabSortConditions["all"] = value;
                        break;
                    case "AvatarParts_Reinforcement_mens":
                        TabSortConditions["mens"] = value;
                        break;
                    case "AvatarParts_Reinforcement_ledies":
                        TabSortConditions["ledies"] = value;
                        break;
                }
            }
            else
            {
                switch (key)
                {
                    case "AvatarParts_all":
                        TabSortConditions["all"] = value;
                        break;
                    case "AvatarParts_mens":
                        TabSortConditions["mens"] = value;
                        break;
                    case "AvatarParts_ledies":
                        TabSortConditions["ledies"] = value;
                        break;

                }
            }
        }

        // At first load gender is still "all" from Start, so the button shows the all tab's saved
        // order.
        this.sort = TabSortConditions[gender];

        sortButton.setCurrentSelectedItem(this.sort);
        sortButton.GetComponentInChildren<Text>().text = this.sort;
    }

    void Start () {
        // A missing parcel leaves isReinforcement at its field default, false, so the sell list is
        // shown.
        Parcels params_ = Depot.instance().get("AvatarPartsList", false);
        if (params_ != null) {
            Parcel isReinforcement_ = params_.get("isReinforcement");
            isReinforcement = isReinforcement_.obtain(false);
        }

        // The two modes are exclusive: each pair of objects is toggled with opposite values of the
        // same flag.
        nonStatusPartsTab.SetActive(!isReinforcement);
        partsListObject.SetActive(!isReinforcement);
        reinforcementObject.SetActive(isReinforcement);
        partsListTitleObject.SetActive(!isReinforcement);
        reinforceemntTitleObject.SetActive(isReinforcement);

        if (isReinforcement)
            MonoSingleton<SharedScene>.instance().setOverrideSceneName("AvatarReinforcementPartsList");

        partsView.setEvent(onPanelPressed);
        categroyBar.setEvent(onCategoryButtonPressed);
        sortButton.onSelectedEvent += onSortButtonPressed;
        partsListTab.setEvent(onTabButtonPressed);

        // Defaults used until InitTab or a button press changes them; category must match a part's
        // category value or updateView shows nothing.
        category = "tops";
        sort = "新しい順";
        gender = "all";

        // パーツを取得（割り込み）
        connectToGetAvatarPartsList(() => {
            // Runs only after a successful fetch, so on an error the saved tab is not restored and
            // the buttons stay disabled.
            if (isReinforcement)
                InitTab(Constants.PlayerPrefsKeys.TabAvatarPartsReinforcementCategory);
            else
                InitTab(Constants.PlayerPrefsKeys.TabAvatarPartsListCategory);

            buttonManager.enableInitializeConnectedDisableButtons();
            updateView();
        });
    }

    /// <summary>
    /// Restores the tab saved by onTabButtonPressed; when nothing is saved, gender keeps its
    /// current value.
    /// </summary>
    void InitTab(string playerPrefKey)
    {
        if (PlayerPrefs.HasKey(playerPrefKey))
        {
            string Key = PlayerPrefs.GetString(playerPrefKey);

            GameObject all = GameObject.Find("all");
            GameObject mens = GameObject.Find("mens");
            GameObject ledies = GameObject.Find("ledies");

            var tabController = GameObject.Find("AvatarPartsListTab").GetComponent<SelectTabController>();
            // Cleared so that any tab name passed to onTabButtonPressed afterwards counts as a
            // change and refreshes the view.
            gender = string.Empty;

            switch (Key)
            {
                case "all":
                    tabController.change(all);
                    break;
                case "mens":
                    tabController.change(mens);
                    break;
                case "ledies":
                    tabController.change(ledies);
                    break;
                // An unknown saved name falls back to the all tab.
                default:
                    tabController.change(all);
                    break;
            }
        }
    }

    void Update () {
	}

    void onCategoryButtonPressed(string buttonName)
    {
        // Pressing the already active category does nothing, which avoids rebuilding the panels.
        if (category != buttonName)
        {
            category = buttonName;
            updateView();
        }
    }

    void onSortButtonPressed(string sortName)
    {
        sort = sortName;

        // The chosen label is stored for the current tab before saving it on the server, so a
        // later tab switch restores it.
        if (TabSortConditions[gender] != null)
        {
            TabSortConditions[gender] = sort;

            string key = string.Empty;
            if (isReinforcement)
            {
                switch (gender)
                {
                    case "all":
                        key = sortRequestKey[3];
                        break;
                    case "mens":
                        key = sortRequestKey[4];
                        break;
                    case "ledies":
                        key = sortRequestKey[5];
                        break;
                }
            }
            else
            {
                switch (gender)
                {
                    case "all":
                        key = sortRequestKey[0];
                        break;
                    case "mens":
                        key = sortRequestKey[1];
                        break;
                    case "ledies":
                        key = sortRequestKey[2];
                        break;
                }
            }
            

            // key stays empty when gender is not a known tab name, and then nothing is sent to the
            // server.
            if (key != string.Empty)
            {
                // The save is not awaited and its result is only logged; the view is re-sorted
                // below whatever the outcome.
                partsListApi.execSavePartsSortOrder(
                    this,
                    key,
                    sortName,
                    (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<partsListApi._execSavePartsSortOrderResponseBody> res) => {

                        if (error == null)
                        {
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
    }

    void onTabButtonPressed(string buttonName)
    {
        if (isReinforcement)
            PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabAvatarPartsReinforcementCategory, buttonName);
        else
            PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabAvatarPartsListCategory, buttonName);

        // Restores the sort label remembered for the new tab before the refresh, so the redrawn
        // list uses that tab's order.
        if (TabSortConditions.Count > 0 && buttonName != string.Empty && TabSortConditions[buttonName] != null)
        {
            sort = TabSortConditions[buttonName];

            sortButton.setCurrentSelectedItem(sort);
            sortButton.GetComponentInChildren<Text>().text = sort;
        }

        // Pressing the active tab again only reapplies its sort label and does not redraw.
        if (gender != buttonName)
        {
            gender = buttonName;
            updateView();
        }
    }

    /// <summary>
    /// value.x is the horizontal scroll position from 0 (left edge) to 1 (right edge): at 0.05 only
    /// the right arrow shows, at 0.95 only the left, and at 0.5 both.
    /// </summary>
    public void onSubCategoryValueChanged(Vector2 value)
    {
        if (value.x < 0.1f)
        {
            subCategoryLeftArrow.SetActive(false);
            subCategoryRightArrow.SetActive(true);
        }
        else if (value.x > 0.9f)
        {
            subCategoryLeftArrow.SetActive(true);
            subCategoryRightArrow.SetActive(false);
        }
        else
        {
            subCategoryLeftArrow.SetActive(true);
            subCategoryRightArrow.SetActive(true);
        }
    }

    // パーツを取得（割り込み）
    void connectToGetAvatarPartsList(System.Action callback)
    {
        // Sends all six sort keys so the response's sortOrder can carry the saved order of every
        // tab for both modes.
        avatarApi.getAvatarPartsList(
            this,
            sortRequestKey,
            (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._getAvatarPartsListResponseBody> res) =>
            {
                // On an error, or a null response, callback is not invoked and no state is
                // changed.
                if (error != null)
                {
                    Debug.LogError("error = " + error.message);
                }
                else if (res != null)
                {
                    partsCount = res.result.body.totalNum;
                    int totalMax = res.result.body.totalMax;

                    totalNumText.text = partsCount + "";
                    totalMaxText.text = totalMax + "";

                    userMoney = res.result.body.userMoney;
                    userMoneyText.text = toCommaString(userMoney);

                    // A fresh list has no selection, so the sell total starts at zero.
                    totalSellPriceText.text = "0";

                    InitSortOrders(res.result.body.sortOrder);

                    // Each server record is wrapped in an AvatarPartsItemData that holds the
                    // selection state.
                    this.partsData = res.result.body.avatarData.ConvertAll((d) => new AvatarPartsItemData(d));

                    if (callback != null)
                        callback.Invoke();
                }
            }
        );
    }

    // パネルを押した時
    void onPanelPressed(AvatarPartsItemData selectData)
    {
        // 装備アイテムの場合
        if (selectData.isEquiped)
            return;

        // 強化済みパーツ
        if (selectData.isReinforcement)
            return;

        // The pressed item may be a display copy from updateView, so the matching entry in
        // partsData is found by id before its index changes.
        int selectIndex = selectData.selectIndex;

        // Selecting appends: the part gets the next number, so selecting A, B and C gives them 1,
        // 2 and 3.
        if (selectIndex <= 0)
        {
            var match = this.partsData.Find(d => d.id == selectData.id);
            if (match != null)
            {
                match.setSelectIndex(++selectCount);
            }
        }
        else
        {
            // Deselecting closes the gap: with A=1, B=2, C=3, pressing B sets B to 0, moves C to
            // 2, leaves A at 1, and selectCount drops from 3 to 2.
            var match = this.partsData.FindAll(d => d.selectIndex > 0);
            if (match != null && match.Count > 0)
            {
                foreach (var d in match)
                {
                    if (d.id == selectData.id)
                    {
                        d.setSelectIndex(0);
                    }
                    else if (d.selectIndex > selectIndex)
                    {
                        d.setSelectIndex(d.selectIndex - 1);
                    }
                }

                selectCount--;
            }
        }

        // Sums the sell prices of all selected parts; for example 1500 and 300 give "1,800".
        int totalSellPrice = 0;
        if (selectCount > 0)
        {
            foreach (var d in this.partsData)
            {
                if (d.selectIndex > 0)
                    totalSellPrice += d.sellPrice;
            }
        }

        totalSellPriceText.text = totalSellPrice.ToString("#,0");

        sellButton.interactable = (selectCount > 0) ? true : false;

        // Passing true skips rebuilding the panels and only refreshes the selection numbers.
        updateView(true);
    }

    // 表示更新
    void updateView(bool isOnlySellSelect = false)
    {
        // Before the first fetch succeeds there is no data, so nothing is drawn.
        if (this.partsData == null)
            return;

        // Works on a copy so that filtering and sorting never reorder or shrink the master list.
        var viewPartsData = new List<AvatarPartsItemData>(this.partsData);

        viewPartsData.RemoveAll(d => d.category != category);

        if (gender != "all")
        {
            if (gender == "mens")
            {
                viewPartsData.RemoveAll(d => ! d.isMens);
            }
            else
            {
                // Any gender other than "all" and "mens" keeps only parts that are not for men.
                bool isGender = true;
                viewPartsData.RemoveAll(d => d.isMens == isGender);
            }
        }

        // Labels not listed here leave the copy in the order of partsData; the attack and defense
        // labels are handled although InitSortOrders does not offer them.
        switch (sort)
        {
            case "新しい順":
                viewPartsData.Sort((a, b) => b.id - a.id);
                break;
            case "古い順":
                viewPartsData.Sort((a, b) => a.id - b.id);
                break;
            case "攻撃力高い順":
                viewPartsData.Sort((a, b) => b.atk - a.atk);
                break;
            case "攻撃力低い順":
                viewPartsData.Sort((a, b) => a.atk - b.atk);
                break;
            case "防御力高い順":
                viewPartsData.Sort((a, b) => b.def - a.def);
                break;
            case "防御力低い順":
                viewPartsData.Sort((a, b) => a.def - b.def);
                break;
            case "必殺攻撃力高い順":
                viewPartsData.Sort((a, b) => b.hissatuAtk - a.hissatuAtk);
                break;
            case "必殺攻撃力低い順":
                viewPartsData.Sort((a, b) => a.hissatuAtk - b.hissatuAtk);
                break;
            case "必殺防御力高い順":
                viewPartsData.Sort((a, b) => b.hissatuDef - a.hissatuDef);
                break;
            case "必殺防御力低い順":
                viewPartsData.Sort((a, b) => a.hissatuDef - b.hissatuDef);
                break;
            case "強化回数多い順":
                viewPartsData.Sort((a, b) => b.reinforcement - a.reinforcement);
                break;
            case "強化回数少ない順":
                viewPartsData.Sort((a, b) => a.reinforcement - b.reinforcement);
                break;
            case "装備可能レベル高い順":
                viewPartsData.Sort((a, b) => b.enableEquipLevel - a.enableEquipLevel);
                break;
            case "装備可能レベル低い順":
                viewPartsData.Sort((a, b) => a.enableEquipLevel - b.enableEquipLevel);
                break;
        }

        // The view gets fresh copies, which is why onPanelPressed finds its target in partsData by
        // id.
        var result = viewPartsData.ConvertAll((d) => new AvatarPartsItemData(d));

        if (! isOnlySellSelect)
        {
            partsView.setup(result, isReinforcement);
        }

        partsView.setSellIndex(result);
    }

    // パーツ売却
    public void onSellButton()
    {
        // The total is recomputed from partsData instead of read from the label, which is
        // formatted text.
        int totalSellPrice = 0;
        foreach (var d in this.partsData)
        {
            if (d.selectIndex > 0)
                totalSellPrice += d.sellPrice;
        }

        // Shows the price, current money and money after the sale; each number goes through
        // toCommaString, so a sum above the cap is shown as 9,999,999,999.
        string sellText = toCommaString(totalSellPrice) 
            + "DMで\nパーツを売却しますか？\n\n所持DM：\n" 
            + toCommaString(userMoney) + "\n↓\n"
            + toCommaString(userMoney + totalSellPrice);

        // sellAvatarParts runs only when the sell button of this confirmation box is pressed.
        MessageBox.ShowMessageBox(
                    messageBox,
                    this.transform,
                    "売却確認",
                    sellText,
                    "売却",
                    "",
                    "閉じる",
                    true,
                    false,
                    true,
                    sellAvatarParts,
                    null,
                    null
                );
    }

    void sellAvatarParts()
    {
        List<int> sellPartsList = new List<int>();

        // Every part with a positive selectIndex is sold, in partsData order and not in selection
        // order.
        foreach (var d in this.partsData)
        {
            if (d.selectIndex > 0)
                sellPartsList.Add(d.id);
        }

        avatarApi.execAvatarSell(
            this,
            sellPartsList,
            (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._execAvatarSellResponseBody> res) =>
            {
                if (error != null)
                {
                    Debug.LogError("Error = " + error.message);
                }
                else if (res != null)
                {
                    var body = res.result.body;
                    // When status is false, nothing changes locally and the selection stays as it
                    // was.
                    if (body.status)
                    {
                        MessageBox.ShowMessageBox(
                            messageBox,
                            this.transform,
                            "売却完了",
                            "パーツを売却しました",
                            "閉じる",
                            "",
                            "",
                            true,
                            false,
                            false,
                            null,
                            null,
                            null
                            );

                        // The price and count are summed before RemoveAll, because after it the
                        // selected parts are no longer in the list.
                        int totalSellPrice = 0;
                        int soldCount = 0;

                        foreach (var d in this.partsData)
                        {
                            if (d.selectIndex > 0)
                            {
                                totalSellPrice += d.sellPrice;
                                soldCount++;
                            }
                        }

                        //売却済みをリストから削除
                        this.partsData.RemoveAll(d => d.selectIndex > 0);

                        //所持DMの更新
                        userMoney += totalSellPrice;
                        userMoneyText.text = toCommaString(userMoney);

                        //所持数の更新
                        partsCount -= soldCount;
                        totalNumText.text = partsCount + "";

                        // With the sold parts gone no selection is left, so the counter, sell
                        // button and total all go back to their empty state.
                        selectCount = 0;

                        sellButton.interactable = false;

                        totalSellPriceText.text = "0";

                        // A full rebuild, since the sold parts must disappear from the panels.
                        updateView();
                    }
                }
            }
        );
    }

    /// <summary>
    /// Formats with thousands separators, for example 1234567 as "1,234,567"; values above kMaxDM
    /// show the cap.
    /// </summary>
    string toCommaString(long number)
    {
        if (number > kMaxDM)
        {
            number = kMaxDM;
        }

        return string.Format("{0:#,0}", number);
    }
}
