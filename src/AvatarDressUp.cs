/*
 * Drives the avatar dress-up screen, where the player picks which owned parts to equip. Start
 * wires tab, sort and item-view callbacks, then loads the owned parts from the server. The owned
 * parts are filtered to the player's gender and flagged as equipable by level. The parts equipped
 * at that moment are recorded as a baseline. Each tap only records a pending add, remove or change
 * against that baseline; getEquipAfterPartsList applies them to build the preview, the status
 * panel, the highlighted item and the save request. Saving first checks the PvP state, then sends
 * the full equipped set, and on success marks the new flags, rebuilds the baseline and reloads the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using game.common.selectTab;
using game.common.selectItemWindow;
using game.common.button;

/// <summary>
/// Screen controller. Serialized references must be assigned in the scene, because nearly every
/// handler dereferences them without null checks.
/// </summary>
public class AvatarDressUp : MonoBehaviour
{
    [SerializeField]
    AvatarShopStatusPanel statusPanel;

    [SerializeField]
    GameObject canvas;

    [SerializeField]
    GameObject confirmationWindowPrefab;

    [SerializeField]
    GameObject messageBoxPrefab;

    [SerializeField]
    GameObject detailWindowPrefab;

    [SerializeField]
    SelectTabController mainCategoryTab;

    [SerializeField]
    SelectTabController subCategoryTab;

    [SerializeField]
    SelectButton sortButton;

    [SerializeField]
    GameObject subCategoryCoordination;
    [SerializeField]
    GameObject subCategoryMakeOver;

    [SerializeField]
    GameObject subCategoryLeftArrow;

    [SerializeField]
    GameObject subCategoryRightArrow;

    /// <summary>
    /// Scrollable list of parts for the current sub category; it reports taps, remove presses and
    /// long presses back through the delegates set in Start.
    /// </summary>
    [SerializeField]
    AvatarPartsItemView dressUpItemView;

    [SerializeField]
    Button saveButton;

    [SerializeField]
    GameObject coodinationStartSubTabButtton;

    [SerializeField]
    GameObject makeoverStartSubTabButtton;

    [SerializeField]
    Text totalPartsNumText;

    [SerializeField]
    Animator dressUpAnimator;

    [SerializeField]
    ButtonManager buttonManager;

    /// <summary>
    /// Every part the player owns of the player's gender, as returned by the server; its isEquiped
    /// flags are updated in place after a successful save.
    /// </summary>
    List<AvatarPartsItemData> havePartsList;

    /// <summary>
    /// Baseline of equipped parts, built as new AvatarPartsItemData instances from the owned
    /// entries flagged isEquiped, at load and again after each save. Pending edits are always
    /// measured against this list.
    /// </summary>
    List<AvatarPartsItemData> equipBeforePartsList = new List<AvatarPartsItemData>();
    /// <summary>
    /// Parts to equip in categories that have nothing equipped in the baseline; onNodeButtonPressed
    /// keeps at most one entry per category by replacing the earlier one.
    /// </summary>
    List<AvatarPartsItemData> equipAddPartsList = new List<AvatarPartsItemData>();
    /// <summary>
    /// Baseline entries to unequip. They are the same instances held in equipBeforePartsList, which
    /// lets List.Remove in getEquipAfterPartsList match them.
    /// </summary>
    List<AvatarPartsItemData> equipRemovePartsList = new List<AvatarPartsItemData>();
    /// <summary>
    /// Replacement parts for categories that already have a baseline part; at most one per
    /// category, and never the baseline part itself.
    /// </summary>
    List<AvatarPartsItemData> equipChangePartsList = new List<AvatarPartsItemData>();

    /// <summary>
    /// Player level from the server; a part is equipable only when its enableEquipLevel is at or
    /// below this value.
    /// </summary>
    int userLevel;
    /// <summary>
    /// Gender flag from the server; owned parts whose isMens differs are dropped from
    /// havePartsList.
    /// </summary>
    bool isMens;

    /// <summary>
    /// Zoom state toggled by the zoom button to choose which animator trigger to fire.
    /// </summary>
    bool isZoomin;

    /// <summary>
    /// Current main tab, "coordination" or "makeover"; it keys TabSortConditions and chooses the
    /// server sort key.
    /// </summary>
    string selectMainCategory = "coordination";
    /// <summary>
    /// Current sub category. It filters the item view and is the category used by every
    /// pending-edit lookup in the tap handlers.
    /// </summary>
    string selectSubCategory = "tops";

    /// <summary>
    /// Current sort label; setupDressUpItemView matches it literally against its switch cases.
    /// </summary>
    string sortType = "新しい順";

    /// <summary>
    /// Sort options handed to sortButton, rebuilt by InitSortOrders.
    /// </summary>
    List<SelectItemData> SortConditions = new List<SelectItemData>();
    /// <summary>
    /// Sort label remembered per main tab, so switching tabs restores that tab's order.
    /// </summary>
    Dictionary<string, string> TabSortConditions = new Dictionary<string, string>();

    /// <summary>
    /// Server keys for the saved sort order: index 0 belongs to coordination and index 1 to
    /// makeover, both when reading the response and when saving.
    /// </summary>
    List<string> sortRequestKey = new List<string>() { "AvatarDressUp_Coordination", "AvatarDressUp_Makeover"};

    /// <summary>
    /// Scene parent for the loaded avatar model.
    /// </summary>
    public GameObject avatarRoot;

    [SerializeField]
    AvatarPhotographer avatarPhotographer;

    /// <summary>
    /// Rebuilds the sort menu and the per-tab sort labels. Both tabs default to the first label.
    /// Entries in the server response override them by key, and any entry with an unknown key is
    /// ignored. Finally the label for the current tab becomes sortType and is shown on the button.
    /// </summary>
    private void InitSortOrders(List<Dictionary<string, string>> response) {

        // Clearing first matters because Dictionary.Add below throws on an existing key if this
        // runs more than once.
        SortConditions.Clear ();
        TabSortConditions.Clear ();

        List<string> sortOrders = new List<string>();
        sortOrders.Add("新しい順");
        sortOrders.Add("古い順");
        sortOrders.Add("装備可能レベル高い順");
        sortOrders.Add("装備可能レベル低い順");
        sortOrders.Add("強化回数多い順");
        sortOrders.Add("強化回数少ない順");

        // The first label is the default; setupDressUpItemView sorts it by descending id.
        string defaultSortCond = sortOrders [0];

        // SortConditions にリスト登録
        foreach (string order in sortOrders) {
            SelectItemData selectItemData = new SelectItemData(order);
            SortConditions.Add(selectItemData);
        }
        sortButton.setDatas(SortConditions.ToArray());

        // 初期値登録
        TabSortConditions.Add ("coordination", defaultSortCond);
        TabSortConditions.Add ("makeover", defaultSortCond);

        // responseがnullの場合 初期表示に戻す
        if (response == null) {
            // With no saved orders, this yields the default label for the current tab, which is
            // coordination on first load.
            sortType = TabSortConditions [selectMainCategory];
            sortButton.setCurrentSelectedItem(sortType);
            sortButton.GetComponentInChildren<Text>().text = sortType;

            return;
        }

        // 保存用辞書にレスポンスを置き換える
        foreach (Dictionary<string, string> sortData in response) {
            // Each response entry must carry both keys, or the dictionary indexer throws.
            string sortKey   = sortData["sort_key"];
            string sortValue = sortData["sort_value"];
                
            // For example, an entry with sort_key equal to sortRequestKey[1] sets the makeover
            // label to its sort_value; the value is stored without being checked against the
            // offered labels.
            if (sortKey == this.sortRequestKey[0]) {
                TabSortConditions["coordination"] = sortValue;
            } else if (sortKey == this.sortRequestKey[1]) {
                TabSortConditions["makeover"] = sortValue;
            }
        }

        // 初期表示
        sortType = TabSortConditions[selectMainCategory];
        sortButton.setCurrentSelectedItem(sortType);
        sortButton.GetComponentInChildren<Text>().text = sortType;
    }

    /// <summary>
    /// Handlers are registered before the request, so taps are routed here once data arrives. Until
    /// the callback runs, havePartsList is null and TabSortConditions is empty.
    /// </summary>
    void Start()
    {
        mainCategoryTab.setEvent( new SelectTabController.OnChangeEvent( onMainCategoryButtonPressed ) );
        subCategoryTab.setEvent( new SelectTabController.OnChangeEvent( onSubCategoryButtonPressed ) );
        sortButton.onSelectedEvent += new SelectButton.OnSelectedDelegate( onSortButtonPressed );

        dressUpItemView.setNodePressEvent(new AvatarPartsItemView.OnNodePressDelegate(onNodeButtonPressed));
        dressUpItemView.setRemoveButtonPressed(new AvatarPartsItemView.OnRemoveButtonPressDelegate(onRemoveNodeButtonPressed));
        dressUpItemView.setNodeImageLongPressEvent(new AvatarPartsItemView.OnNodeImageLongPressDelegate(onNodeImageLongPressed));

        // Asks the server for the owned parts together with the saved sort orders for both keys.
        // An error is only logged, and the screen stays unpopulated.
        avatarApi.getAvatarPartsList(this, this.sortRequestKey, (error, res) =>
        {
            if (error != null)
            {
                Debug.LogError("error = " + error.message);
                return;
            }

            if (res != null)
            {
                userLevel = res.result.body.userLevel;
                isMens = res.result.body.isMens;

                int totalNum = res.result.body.totalNum;
                int totalMax = res.result.body.totalMax;
                totalPartsNumText.text = totalNum + "/" + totalMax;

                // Each server record is wrapped as an AvatarPartsItemData.
                havePartsList = res.result.body.avatarData.ConvertAll(d => new AvatarPartsItemData(d));

                // 並び順初期化
                InitSortOrders(res.result.body.sortOrder);

                // Keeps only parts matching the player's gender.
                havePartsList.RemoveAll ((AvatarPartsItemData d) => {
                    return d.isMens != isMens;
                });

                foreach (AvatarPartsItemData data in havePartsList)
                {
                    // For example, userLevel 10 with enableEquipLevel 12 gives false, and
                    // onNodeButtonPressed then ignores taps on that part.
                    data.isEnableEquip = data.enableEquipLevel <= userLevel;
                }

                // Takes the baseline snapshot from the freshly loaded flags.
                equipBeforePartsList.Clear();
                foreach(AvatarPartsItemData data in this.havePartsList)
                {
                    if (data.isEquiped)
                    {
                        equipBeforePartsList.Add(new AvatarPartsItemData(data));
                    }
                }
                
                InitTab();

                setupStatusView();
                setupDressUpItemView();

                // Re-enables buttons held disabled until this first load completes.
                buttonManager.enableInitializeConnectedDisableButtons();

                // サーバー通信済みのパーツリストと、現在の3Dモデルのパーツリストを比較し、
                // パーツリストに変更があった場合のみ、写真撮影を行う
                var avatarPartsInfoList = AvatarManager.GetAvatarPartsInfoList(AvatarManager.AvatarType.UserAvatar);
                // True when the server's part list differs from the one on the current user avatar
                // model; only then is a new photo taken.
                bool partsChanged = !res.result.body.avatarPartsInfoList.Equals(avatarPartsInfoList);
                // Loads or reuses the avatar model for the server's part list and places it under
                // avatarRoot.
                AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.UserAvatar, res.result.body.avatarPartsInfoList,
                                                       avatar =>
                {
                    avatar.SetActive(true);
                    avatar.transform.localPosition = Vector3.zero;
                    avatar.transform.localRotation = Quaternion.identity;
                    // worldPositionStays is false, so the zero local position and identity
                    // rotation set above hold relative to avatarRoot.
                    avatar.transform.SetParent(this.avatarRoot.transform, false);
                    var animator = avatar.GetComponent<Animator>();
                    animator.Play("prop");
                    // Captured so the coroutine can put the avatar back under avatarRoot after the
                    // photographer has attached it elsewhere.
                    var parent = avatar.transform.parent;
                    StartCoroutine(Take3DAvatarPhotograph(avatar, parent, partsChanged));
                });
            }
        });
    }

    /// <summary>
    /// Restores the main tab last stored in PlayerPrefs; without a stored value, nothing changes
    /// here.
    /// </summary>
    private void InitTab()
    {
        // PlayerPrefsにタブの情報が残っていた場合はそこから
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabAvatarDressUpCategory))
        {
            string categoryName = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabAvatarDressUpCategory);
            // Tab buttons are looked up by name in the scene; Find returns null if no active
            // object has that name.
            GameObject coord = GameObject.Find("coordination");
            GameObject make  = GameObject.Find("makeover");

            // Clearing the current tab makes the inequality check in onMainCategoryButtonPressed
            // pass for whatever name arrives next. Without it, a stored "coordination" would match
            // the initial value and skip the tab setup.
            selectMainCategory = string.Empty;

            switch (categoryName)
            {
                case "coordination":
                    sortType = TabSortConditions["coordination"];

                    mainCategoryTab.change(coord);
                    sortButton.setCurrentSelectedItem(sortType);
                    sortButton.GetComponentInChildren<Text>().text = sortType;
                    break;

                case "makeover":
                    sortType = TabSortConditions["makeover"];

                    mainCategoryTab.change(make);
                    sortButton.setCurrentSelectedItem(sortType);
                    sortButton.GetComponentInChildren<Text>().text = sortType;
                    break;

                // An unrecognised stored name falls back to coordination but leaves sortType and
                // the button label as InitSortOrders set them.
                default:
                    mainCategoryTab.change(coord);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the avatar and, when takePhoto is true, photographs it before reparenting it to
    /// parent. The reparent runs whether or not a photo is taken.
    /// </summary>
    private IEnumerator Take3DAvatarPhotograph(GameObject avatarObject, Transform parent, bool takePhoto)
    {
        avatarObject.SetActive(true);

        if (takePhoto)
        {
            // アタッチフレームの問題でコルーチン内でやらないといけない
            yield return null;

            this.avatarPhotographer.AttachTruck(avatarObject);
            // Waits for the photo to be taken and sent before restoring the parent.
            yield return StartCoroutine(this.avatarPhotographer.TakePhotoAndSendPhotoCoroutine());
        }

        avatarObject.transform.SetParent(parent, false);
    }

    /// <summary>
    /// Rebuilds the item view from a filtered copy of havePartsList, sorted by sortType, with the
    /// currently chosen part of this category marked.
    /// </summary>
    void setupDressUpItemView()
    {
        var dataList = new List<AvatarPartsItemData>(this.havePartsList);
        // Keeps only the current sub category; havePartsList itself is not modified.
        dataList.RemoveAll(d => d.category != selectSubCategory);
        // A label with no matching case, such as an unrecognised value from the server, leaves the
        // list in its owned order.
        switch (this.sortType)
        {
            case "新しい順":
                // Descending by id: for ids 5 and 3, b - a is -2, so 5 comes first.
                dataList.Sort((a, b) => b.id - a.id);
                break;
            case "古い順":
                dataList.Sort((a, b) => a.id - b.id);
                break;
            case "攻撃力高い順":
                dataList.Sort((a, b) => b.atk - a.atk);
                break;
            case "攻撃力低い順":
                dataList.Sort((a, b) => a.atk - b.atk);
                break;
            case "防御力高い順":
                dataList.Sort((a, b) => b.def - a.def);
                break;
            case "防御力低い順":
                dataList.Sort((a, b) => a.def - b.def);
                break;
            case "必殺攻撃力高い順":
                dataList.Sort((a, b) => b.hissatuAtk - a.hissatuAtk);
                break;
            case "必殺攻撃力低い順":
                dataList.Sort((a, b) => a.hissatuAtk - b.hissatuAtk);
                break;
            case "必殺防御力高い順":
                dataList.Sort((a, b) => b.hissatuDef - a.hissatuDef);
                break;
            case "必殺防御力低い順":
                dataList.Sort((a, b) => a.hissatuDef - b.hissatuDef);
                break;
            case "強化回数多い順":
                dataList.Sort((a, b) => b.reinforcement - a.reinforcement);
                break;
            case "強化回数少ない順":
                dataList.Sort((a, b) => a.reinforcement - b.reinforcement);
                break;
            case "装備可能レベル高い順":
                dataList.Sort((a, b) => b.enableEquipLevel - a.enableEquipLevel);
                break;
            case "装備可能レベル低い順":
                dataList.Sort((a, b) => a.enableEquipLevel - b.enableEquipLevel);
                break;
        }

        int diaNum = 0;
        // Uses the after list, so a pending add or change is the one marked, rather than the
        // baseline part.
        AvatarPartsItemData equipAfterParts = this.getEquipAfterPartsList().Find(d => d.category == selectSubCategory);
        if ( equipAfterParts != null )
        {
            // For example, the chosen part at index 2 gives 3. A chosen part missing from the
            // filtered list gives FindIndex -1, which becomes 0, the same as no chosen part.
            diaNum = dataList.FindIndex(d => d.id == equipAfterParts.id) + 1; // idが0を避けるため要素に+1した
        }
        this.dressUpItemView.setup(dataList, diaNum);
    }

    /// <summary>
    /// Passes only the baseline when there are no pending edits; otherwise it passes the baseline
    /// and the after list, so the panel can compare them.
    /// </summary>
    void setupStatusView()
    {
        if(0 == equipAddPartsList.Count && 0 == equipRemovePartsList.Count && 0 == equipChangePartsList.Count)
        {
            // パーツの装備変更がないとき
            this.statusPanel.setParamList(equipBeforePartsList);
        }
        else
        {
            // パーツの装備変更があるとき
            this.statusPanel.setParamList(equipBeforePartsList, this.getEquipAfterPartsList());
        }
    }

    /// <summary>
    /// Derives the equipment that would result from saving. It copies the baseline, appends adds,
    /// drops removes, then swaps each change in for the part of the same category. For example,
    /// with baseline {tops A, shoes B}, add {hat C}, remove {shoes B} and change {tops D}, the
    /// result is {hat C, tops D}.
    /// </summary>
    private List<AvatarPartsItemData> getEquipAfterPartsList()
    {
        var equipAfterPartsList = new List<AvatarPartsItemData>(this.equipBeforePartsList);

        // 追加するパーツを登録
        foreach (AvatarPartsItemData data in this.equipAddPartsList)
        {
            equipAfterPartsList.Add(data);
        }

        // 削除するパーツを登録
        foreach (AvatarPartsItemData data in this.equipRemovePartsList)
        {
            // Matches by Equals; remove entries come from equipBeforePartsList, so they are the
            // same instances as those copied here.
            equipAfterPartsList.Remove(data);
        }

        // 置き換えるパーツを置き換える
        foreach (AvatarPartsItemData data in this.equipChangePartsList)
        {
            // A change is skipped if no part of its category is present; the tap handlers prevent
            // a category from holding both a remove entry and a change.
            var removeItemData = equipAfterPartsList.Find(d => d.category == data.category);
            if (removeItemData != null)
            {
                equipAfterPartsList.Remove(removeItemData);
                equipAfterPartsList.Add(data);
            }
        }
        return equipAfterPartsList;
    }

    /// <summary>
    /// Stores the pressed tab in PlayerPrefs on every press, even a repeat, so InitTab can restore
    /// it next time.
    /// </summary>
    public void onMainCategoryButtonPressed( string buttonName )
    {
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabAvatarDressUpCategory, buttonName);

        if ( selectMainCategory != buttonName )
        {
            selectMainCategory = buttonName;

            // Before the server response, the dictionary is empty and the sort label is left as it
            // is.
            if (this.TabSortConditions.Count > 0 && this.TabSortConditions.ContainsKey(selectMainCategory))
            {
                sortType = TabSortConditions[selectMainCategory];
                sortButton.setCurrentSelectedItem(sortType);
                sortButton.GetComponentInChildren<Text>().text = sortType;
            }

            if(selectMainCategory == "coordination")
            {
                subCategoryCoordination.SetActive(true);
                subCategoryMakeOver.SetActive(false);
                subCategoryLeftArrow.SetActive(true);
                subCategoryRightArrow.SetActive(true);
                // Presses the first sub-tab of the new group through the sub-tab controller.
                this.subCategoryTab.OnClick(this.coodinationStartSubTabButtton);
            }
            else if(selectMainCategory == "makeover")
            {
                subCategoryCoordination.SetActive(false);
                subCategoryMakeOver.SetActive(true);
                subCategoryLeftArrow.SetActive(false);
                subCategoryRightArrow.SetActive(false);
                this.subCategoryTab.OnClick(this.makeoverStartSubTabButtton);
            }

            // Refreshes the list so it reflects the new sort label and sub category.
            setupDressUpItemView();
        }
    }

    /// <summary>
    /// Repeated presses of the current sub category are ignored.
    /// </summary>
    public void onSubCategoryButtonPressed( string buttonName )
    {
        if ( selectSubCategory != buttonName )
        {
            selectSubCategory = buttonName;

            setupDressUpItemView();
        }
    }

    /// <summary>
    /// Applies the chosen label, stores it for the current tab, sends it to the server and re-sorts
    /// the list.
    /// </summary>
    public void onSortButtonPressed(string buttonName)
    {
        sortType = buttonName;

        // The indexer requires selectMainCategory to be a key in the dictionary; it throws
        // otherwise, for example before the first tab has been chosen.
        if (this.TabSortConditions[selectMainCategory] != null)
        {
            this.TabSortConditions[selectMainCategory] = sortType;
        }

        string sortKey = String.Empty;
        // Any tab other than coordination uses the makeover key.
        if(this.selectMainCategory == "coordination")
        {
            sortKey = this.sortRequestKey[0];
        }
        else
        {
            sortKey = this.sortRequestKey[1];
        }

        if (sortKey != String.Empty)
        {
            // The outcome is only logged, and the local order changes whether or not the save
            // succeeds.
            partsListApi.execSavePartsSortOrder(this, sortKey, sortType,
                (error, res) =>
                {
                    if (error == null)
                    {
                        Debug.Log("Success");
                    }
                    else
                    {
                        Debug.Log("Error");
                    }
            });
        }

        setupDressUpItemView();
    }

    /// <summary>
    /// Records a pending equip for the current sub category. Parts below the player's level are
    /// ignored. If the baseline has a part in this category, earlier remove and change entries for
    /// it are dropped. A change is added only when the tapped part differs, so tapping the baseline
    /// part again cancels the edit. Otherwise the tapped part replaces any earlier pending add.
    /// </summary>
    void onNodeButtonPressed(AvatarPartsItemData data)
    {
        if (!data.isEnableEquip)
        {
            return;
        }

        // Looked up by the sub category rather than by data.category, so it relies on the view
        // only showing parts of selectSubCategory.
        AvatarPartsItemData equipParts = this.equipBeforePartsList.Find(d => d.category == selectSubCategory);

        if (equipParts != null)
        {
            AvatarPartsItemData removedParts = this.equipRemovePartsList.Find(d => d.category == selectSubCategory);
            if (removedParts != null)
            {
                equipRemovePartsList.Remove(removedParts);
            }

            AvatarPartsItemData changedParts = this.equipChangePartsList.Find(d => d.category == selectSubCategory);
            if (changedParts != null)
            {
                equipChangePartsList.Remove(changedParts);
            }

            if (equipParts.id != data.id)
            {
                // 現在装備してパーツが指定したパーツと異なるとき
                this.equipChangePartsList.Add(data);
            }
        } else {

            AvatarPartsItemData addedParts = equipAddPartsList.Find(d => d.category == selectSubCategory);

            if (addedParts != null)
            {
                equipAddPartsList.Remove( addedParts );
            }

            equipAddPartsList.Add( data );
        }
            
        setupStatusView();

        // Save is enabled and drawn white only while at least one edit is pending; otherwise it is
        // disabled and grey.
        bool requiredSaveButtonEnable = this.equipAddPartsList.Count > 0 || this.equipRemovePartsList.Count > 0 || this.equipChangePartsList.Count > 0;
        this.saveButton.enabled = requiredSaveButtonEnable;
        this.saveButton.GetComponent<Image>().color = requiredSaveButtonEnable ? Color.white : Color.gray;
        // Assumes the button's first child holds its label Text.
        this.saveButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = requiredSaveButtonEnable ? Color.white : Color.gray;
    }

    /// <summary>
    /// Records a pending unequip for the current sub category. A baseline part loses any pending
    /// change and is queued for removal once. Without a baseline part, only a pending add is
    /// dropped.
    /// </summary>
    void onRemoveNodeButtonPressed()
    {
        AvatarPartsItemData equipParts = this.equipBeforePartsList.Find(d => d.category == selectSubCategory);

        if (equipParts != null)
        {
            AvatarPartsItemData changedParts = this.equipChangePartsList.Find(d => d.category == selectSubCategory);
            if (changedParts != null)
            {
                equipChangePartsList.Remove(changedParts);
            }

            AvatarPartsItemData removedParts = this.equipRemovePartsList.Find(d => d.category == selectSubCategory);
            if (removedParts == null)
            {
                // 装備解除するパーツリストに未登録の場合は、装備解除するパーツリストへ登録
                this.equipRemovePartsList.Add(equipParts);
            }
        }
        else
        {
            AvatarPartsItemData addedParts = this.equipAddPartsList.Find(d => d.category == selectSubCategory);

            if (addedParts != null)
            {
                equipAddPartsList.Remove(addedParts);
            }
        }

        setupStatusView();

        bool requiredSaveButtonEnable = this.equipAddPartsList.Count > 0 || this.equipRemovePartsList.Count > 0 || this.equipChangePartsList.Count > 0;
        this.saveButton.enabled = requiredSaveButtonEnable;
        this.saveButton.GetComponent<Image>().color = requiredSaveButtonEnable ? Color.white : Color.gray;
        this.saveButton.transform.GetChild(0).gameObject.GetComponent<Text>().color = requiredSaveButtonEnable ? Color.white : Color.gray;
    }

    /// <summary>
    /// Opens a detail window for the long-pressed part.
    /// </summary>
    void onNodeImageLongPressed(AvatarPartsItemData data)
    {
        GameObject detailObj = game.common.window.WindowInstantiater.create(detailWindowPrefab);

        AvatarPartsDetailWindow detailWindow = detailObj.GetComponent<AvatarPartsDetailWindow>();
        detailWindow.setParam(data);
    }

    /// <summary>
    /// Shows the sub-category scroll arrows according to the horizontal scroll position. For
    /// example, x 0.05 hides the left arrow, 0.95 hides the right arrow, and 0.5 shows both. Only
    /// coordination reacts, because the makeover tab hides both arrows when it is selected.
    /// </summary>
    public void onSubCategoryValueChanged(Vector2 value)
    {
        if (this.selectMainCategory == "coordination")
        {
            if(value.x < 0.1f)
            {
                this.subCategoryLeftArrow.SetActive(false);
                this.subCategoryRightArrow.SetActive(true);
            }
            else if(value.x > 0.9f)
            {
                this.subCategoryLeftArrow.SetActive(true);
                this.subCategoryRightArrow.SetActive(false);
            }
            else
            {
                this.subCategoryLeftArrow.SetActive(true);
                this.subCategoryRightArrow.SetActive(true);
            }
        }
    }


    public void onSaveButtonPressed()
    {
        // Pending edit count; for example, one add and two changes give 3, which is shown in the
        // confirmation message.
        int savedRequireNum = this.equipAddPartsList.Count + this.equipRemovePartsList.Count + this.equipChangePartsList.Count;
        if (savedRequireNum > 0)
        {
            GameObject confObj = game.common.window.WindowInstantiater.create(this.confirmationWindowPrefab);

            DressUpConfirmationWindow confWindow = confObj.GetComponent<DressUpConfirmationWindow>();
            string message = string.Format("{0}パーツ変更されています\n変更を保存しますか？", savedRequireNum);
            confWindow.setup(message, "保存", "キャンセル", equipBeforePartsList, this.getEquipAfterPartsList());
            
            confWindow.setSaveButtonPressEvent(() =>
            {
                // The request lists every part in the after list, not just the changed ones.
                List<avatarApi.equipRequestData> equipRequestData = new List<avatarApi.equipRequestData>();
                foreach (AvatarPartsItemData data in this.getEquipAfterPartsList())
                {
                    int equipItemId = data.id;
                    string category = data.category;
                    avatarApi.equipRequestData requestData = new avatarApi.equipRequestData(equipItemId, category);
                    equipRequestData.Add(requestData);
                }

                // Equipment cannot change during a PvP match, so the state is checked before
                // anything is sent. An error only logs, and the pending edits stay in place.
                garageApi.confPvpState(this, (confError, confRes) =>
                {
                    if (confError != null)
                    {
						Debug.LogError("Error = " + confError.message);
						return;
                    }

                    if (confRes != null)
                    {
                        // Only when no match is running is the equip request sent; otherwise a
                        // notice is shown and nothing is saved.
                        if (!confRes.result.body.isPvp)
                        {
                            avatarApi.equipAvatarParts(this, equipRequestData, (error, res) =>
                            {
                                if (error != null)
                                {
                                    Debug.LogError("error = " + error.message);
                                    return;
                                }

                                if (res != null)
                                {
                                    // On a false status, or on a request error, nothing local
                                    // changes and the edits remain pending.
                                    if (res.result.body.status)
                                    {
                                        MessageBox.ShowMessageBox(messageBoxPrefab, this.canvas.transform, "装備変更完了", "変更を保存しました", "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);

                                        // Applies the saved edits to the owned flags so the
                                        // rebuilt baseline matches the server.
                                        foreach (AvatarPartsItemData data in this.equipAddPartsList)
                                        {
                                            AvatarPartsItemData equipitemData = this.havePartsList.Find(d => d.id == data.id);
                                            if (equipitemData != null)
                                            {
                                                equipitemData.isEquiped = true;
                                            }
                                        }
                                        this.equipAddPartsList.Clear();

                                        foreach (AvatarPartsItemData data in this.equipRemovePartsList)
                                        {
                                            AvatarPartsItemData equipitemData = this.havePartsList.Find(d => d.id == data.id);
                                            if (equipitemData != null)
                                            {
                                                equipitemData.isEquiped = false;
                                            }
                                        }
                                        this.equipRemovePartsList.Clear();

                                        foreach (AvatarPartsItemData data in this.equipChangePartsList)
                                        {
                                            // Clears the previously equipped part of the category
                                            // before flagging the new one, so each category keeps
                                            // one equipped part.
                                            AvatarPartsItemData equipitemData = this.havePartsList.Find(d => d.category == data.category && d.isEquiped == true);
                                            if (equipitemData != null)
                                            {
                                                equipitemData.isEquiped = false;
                                            }

                                            equipitemData = this.havePartsList.Find(d => d.id == data.id);
                                            if (equipitemData != null)
                                            {
                                                equipitemData.isEquiped = true;
                                            }
                                        }
                                        this.equipChangePartsList.Clear();

                                        // The new baseline comes from the updated flags, which
                                        // leaves no pending edits.
                                        this.equipBeforePartsList.Clear();
                                        foreach (AvatarPartsItemData data in this.havePartsList)
                                        {
                                            if (data.isEquiped)
                                            {
                                                equipBeforePartsList.Add(new AvatarPartsItemData(data));
                                            }
                                        }

                                        setupStatusView();

                                        setupDressUpItemView();

                                        // Reloads this same screen, passing the current scene name
                                        // as the scene to return to.
                                        string backSceneName = "AvatarDressUp";
                                        string backBackSceneName = SceneManager.GetActiveScene().name;
                                        SceneUtils.Instance.LoadScene(backSceneName, SceneUtils.SceneEffectType.fade, backBackSceneName);
                                    }
                                }
                            });
						}
						else
						{
                            MessageBox.ShowMessageBox(this.messageBoxPrefab, this.transform, "確認", "現在タイマンが行われています。\n※タイマン中は装備の変更が出来ません。", string.Empty, string.Empty, "閉じる", false, false, true, null, null, null);
						}
                    }
                });
            });
        }
    }

    /// <summary>
    /// Leaves for the avatar top screen. With pending edits, it first asks to save, and it leaves
    /// only after a successful save. Without pending edits, it leaves at once.
    /// </summary>
    public void onBackButtonPressed()
    {
        int savedRequireNum = this.equipAddPartsList.Count + this.equipRemovePartsList.Count + this.equipChangePartsList.Count;
        if (savedRequireNum > 0)
        {
            GameObject confObj = game.common.window.WindowInstantiater.create(this.confirmationWindowPrefab);

            DressUpConfirmationWindow confWindow = confObj.GetComponent<DressUpConfirmationWindow>();
            string message = string.Format("{0}パーツ変更されています\n変更を保存して\nアバタートップへ戻りますか？", savedRequireNum);
            confWindow.setup(message, "保存", "破棄", equipBeforePartsList, this.getEquipAfterPartsList());

            confWindow.setSaveButtonPressEvent(() =>
            {
                List<avatarApi.equipRequestData> equipRequestData = new List<avatarApi.equipRequestData>();
                foreach (AvatarPartsItemData data in this.getEquipAfterPartsList())
                {
                    int equipItemId = data.id;
                    string category = data.category;
                    avatarApi.equipRequestData requestData = new avatarApi.equipRequestData(equipItemId, category);
                    equipRequestData.Add(requestData);
                }

                // 保存時にtimanの状態を確認する
                garageApi.confPvpState(this, (confError, confRes) =>
                {
                    if (confError != null)
                    {
						Debug.LogError("Error = " + confError.message);
						return;
                    }

                    if (confRes != null)
                    {
                        if (!confRes.result.body.isPvp)
                        {
                            avatarApi.equipAvatarParts(this, equipRequestData, (error, res) =>
                            {
                                if (error != null)
                                {
                                    Debug.LogError("error = " + error.message);
                                    return;
                                }

                                if (res != null)
                                {
                                    if (res.result.body.status)
                                    {
                                        string backSceneName = "AvatarTop";
                                        // The current scene name is passed along as the scene to
                                        // return to.
                                        string backBackSceneName = Application.loadedLevelName;
                                        SceneUtils.Instance.LoadScene(backSceneName, SceneUtils.SceneEffectType.fade, backBackSceneName);
                                    }
                                }
                            });
						}
						else
						{
                            MessageBox.ShowMessageBox(this.messageBoxPrefab, this.transform, "確認", "現在タイマンが行われています。\n※タイマン中は装備の変更が出来ません。", string.Empty, string.Empty, "閉じる", false, false, true, null, null, null);
						}
                    }
                });
                
            });
        }
        else
        {
            // No pending edits, so it navigates straight away.
            string backSceneName = "AvatarTop";
            string backBackSceneName = Application.loadedLevelName;
            SceneUtils.Instance.LoadScene(backSceneName, SceneUtils.SceneEffectType.fade, backBackSceneName);
        }
    }

    /// <summary>
    /// Each press flips the zoom state and fires the matching animator trigger.
    /// </summary>
    public void onAvatarZoomButtonPressed()
    {
        this.isZoomin = !this.isZoomin;
        if(this.isZoomin)
        {
            this.dressUpAnimator.SetTrigger("isZoomIn");
        }else{
            this.dressUpAnimator.SetTrigger("isZoomOut");
        }
    }
}
