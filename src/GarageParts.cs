/*
 * Runs the screen for choosing which part goes into one equipment slot. Start reads the selection
 * parcels that the Depot holds under "GarageParts" and labels the category bar and the
 * sub-category tabs. It then asks garageApi for the parts list, and the callback sets the point
 * budget and the sort order before it builds the list. setupPartsItemView filters a copy of the
 * cached parts by category and equip type, sorts it by sortType and hands it to partsItemView. The
 * item view's press, remove, sell and enhance callbacks update the shared selection fields or lead
 * to server calls and scene loads. equipParts sends the unequip and equip entries and reloads the
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using game.common.button;
using UnityEngine;

public class GarageParts : MonoBehaviour
{
    #region Constants
    
    /// <summary>
    /// Upper limit used by getCommaString, so a displayed amount never has more than ten digits;
    /// 12345678901 is shown as 9,999,999,999.
    /// </summary>
    private const long kMaxDM = 9999999999L;
    private const int kRarityR = 3;
    /// <summary>
    /// Rarity threshold for the SR tier: confSellParts warns at 5 or above, and onEnhanceButton
    /// treats rarity 5 and 6 as SR.
    /// </summary>
    private const int kRaritySR = 5;
    /// <summary>
    /// Rarity threshold for the SSR tier: onEnhanceButton accepts only the SSR evolution item for
    /// rarity 7 or above.
    /// </summary>
    private const int kRaritySSR = 7;
    
    #endregion

    #region Serialize
    
    /// <summary>
    /// Holds the main category label plus a slot suffix; Start copies the text into
    /// selectMainCategoryName before it adds the suffix.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Text categoryBarText;

    [SerializeField] private GameObject categoryTabParent;

    /// <summary>
    /// Gets onSubCategoryTabEvent only when selectEquipType is "sub"; its parent object is hidden
    /// for "main".
    /// </summary>
    [SerializeField] private game.common.selectTab.SelectTabController subCategoryTab;

    /// <summary>
    /// Start renames this object to a category key such as "cabin" that matches the current main
    /// category.
    /// </summary>
    [SerializeField] private GameObject subCategoryTab1;

    [SerializeField] private UnityEngine.UI.Text subCategoryTab1Name;

    [SerializeField] private GameObject subCategoryTab2;

    [SerializeField] private UnityEngine.UI.Text subCategoryTab2Name;

    [SerializeField] private game.common.selectItemWindow.SelectButton sortButton;
    
    /// <summary>
    /// Start first sets this to equipped points over the maximum, and setupPartsItemView then
    /// overwrites it with the shown part count over maxHoldsParts.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Text holderPartsCount;

    /// <summary>
    /// Shows the points left after the previewed change; it turns red when the figure is below
    /// zero.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Text reallyEquipPointText;
    
    [SerializeField] private GaragePartsItemView partsItemView;

    /// <summary>
    /// onNodePressed and onNodeRemoveButtonPressed enable or disable its Button and tint its Image
    /// and first-child Text, both together.
    /// </summary>
    [SerializeField] private GameObject determinationButton;

    [SerializeField] private GameObject messageBoxPrefab;

    [SerializeField] private ButtonManager buttonManager;

    /// <summary>
    /// Visible only while the previewed part would push the remaining points below zero.
    /// </summary>
    [SerializeField] private GameObject equipmentPointButton;

    #endregion
    
    #region Private variable

    /// <summary>
    /// Full part list from the server, null until the Start request returns. setupPartsItemView
    /// copies it, and a successful sale removes the sold entry from it.
    /// </summary>
    private List<GaragePartsItemData> partsItemData;
    /// <summary>
    /// Rebuilt by InitSortOrders and pushed into sortButton as its choices.
    /// </summary>
    private List<game.common.selectItemWindow.SelectItemData> SortConditions = new List<game.common.selectItemWindow.SelectItemData>();
    /// <summary>
    /// Main category label without the slot suffix; the conflict message in onDeterminationButton
    /// starts from it.
    /// </summary>
    private string selectMainCategoryName = string.Empty;
    /// <summary>
    /// Sort label that setupPartsItemView matches in its switch. A value that matches no case
    /// leaves the list in server order.
    /// </summary>
    private string sortType = "新しい順";

    /// <summary>
    /// Sent with getGaragePartsList; onSortEvent saves under the same "GarageEquip" key.
    /// </summary>
    private List<string> sortRequestKey = new List<string> { "GarageEquip" };

    /// <summary>
    /// Entry of the response's infoData whose category equals selectMainCategory; it supplies the
    /// point totals.
    /// </summary>
    private garageApi.garageCategoryInfoData infoData;
    
    /// <summary>
    /// Part taken from the "removeParts" parcel. equipParts sends it with equipNumber 0, and Start
    /// adds its equipPoint back to the budget; null when there is no such parcel or it holds
    /// nothing.
    /// </summary>
    private GaragePartsItemData removePartsData;
    /// <summary>
    /// Part picked in the list; null until onNodePressed runs and cleared again by the remove
    /// button.
    /// </summary>
    private GaragePartsItemData changePartsData;

    /// <summary>
    /// Slot number sent as equipNumber for the picked part. It is static, so it keeps its value
    /// across instances until Start reads a new parcel. Values 2 to 5 map to the labels sub 1 to
    /// sub 4.
    /// </summary>
    private static int selectEquipNumber;
    
    /// <summary>
    /// Points left with the current part taken out: equipMaxPoint minus equipedTotalPoint plus
    /// removePartsData.equipPoint. For example, max 100, total 90 and a current part of 15 give 25.
    /// </summary>
    private int reallyEquipPoint;

    /// <summary>
    /// Currency balance from the list response, raised locally by the sale price after each
    /// successful sale.
    /// </summary>
    private long userDM;

    /// <summary>
    /// True only when Start found the "GarageParts" parcel. It decides whether the no-change paths
    /// reload the scene.
    /// </summary>
    private bool isFromGarage = false;
    
    //進化素材
    private bool isHaveREvolutionItem = false;
    /// <summary>
    /// These three flags come from the list response and decide, by rarity tier, whether
    /// onEnhanceButton offers the evolution hint.
    /// </summary>
    private bool isHaveSREvolutionItem = false;
    private bool isHaveSSREvolutionItem = false;
    
    /// <summary>
    /// Starts true, so pressing determination before picking anything calls equipParts straight
    /// away. That sends only the unequip entry for removePartsData, if there is one.
    /// </summary>
    private bool isRemoveButtonPressed = true;

    /// <summary>
    /// Passed to partsItemView.setup. Start clears it for main cabin and chassis slots, and for
    /// girl slots it keeps it only when the current part's equipNumber is 101 or more.
    /// </summary>
    private bool isAbleRemove = true;
    
    private int maxHoldsParts;

    #endregion
    
    #region Public overriden function

    /// <summary>
    /// Rebuilds the list only when the tab actually changes, so tapping the active tab again does
    /// nothing.
    /// </summary>
    void onSubCategoryTabEvent(string buttonName)
    {
        if (selectSubCategory != buttonName)
        {
            selectSubCategory = buttonName;
            setupPartsItemView();
        }
    }

    /// <summary>
    /// These three statics start at these defaults, Start overwrites them from parcels, and they
    /// carry over between instances.
    /// </summary>
    private static string selectMainCategory = "coreParts";
    private static string selectSubCategory = "all";
    private static string selectEquipType = "main";
    /// <summary>
    /// Saves the chosen order to the server and only logs the result. The list is rebuilt at once,
    /// without waiting for the save.
    /// </summary>
    private void onSortEvent(string buttonName)
    {
        sortType = buttonName;
        
        //ソート順を保存
        partsListApi.execSavePartsSortOrder(this,"GarageEquip",sortType, (error, res) =>
        {
            if (error != null)
            {
                Debug.Log("Error");
            }else
            {
                Debug.Log("Success");
            }
        });

        setupPartsItemView();
    }

    /// <summary>
    /// Previews picking a part. It updates only the label and the button state, and
    /// onDeterminationButton later reads changePartsData and isRemoveButtonPressed.
    /// </summary>
    private void onNodePressed(GaragePartsItemData data)
    {
        changePartsData = data;
        isRemoveButtonPressed = false;
        // Works on a local copy, so repeated presses always start from the same base budget.
        int calcReallyEquipPoint = reallyEquipPoint;
        int removePartsID = -1;
        if (removePartsData != null)
        {
            removePartsID = removePartsData.id;
        }

        // Subtracts the cost only for a part that is not equipped, or for the slot's current part
        // whose points Start added back. For example, picking a free part of 30 from 25 gives -5;
        // re-picking the current part of 15 gives 10.
        if (!data.isEquiped || removePartsID == changePartsData.id)
        {
            calcReallyEquipPoint -= changePartsData.equipPoint;
        }

        reallyEquipPointText.text = calcReallyEquipPoint.ToString();

        // A negative result disables the determination button and shows equipmentPointButton; the
        // else branch restores both.
        if (calcReallyEquipPoint < 0)
        {
            reallyEquipPointText.color = Color.red;
            equipmentPointButton.SetActive(true);
            determinationButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
            determinationButton.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
            // Expects the button's label Text as its first child.
            GameObject backButtonTextObj = determinationButton.transform.GetChild(0).gameObject;
            backButtonTextObj.GetComponent<UnityEngine.UI.Text>().color = Color.gray;
        }
        else
        {
            reallyEquipPointText.color = Color.white;
            equipmentPointButton.SetActive(false);
            determinationButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
            determinationButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
            GameObject backButtonTextObj = determinationButton.transform.GetChild(0).gameObject;
            backButtonTextObj.GetComponent<UnityEngine.UI.Text>().color = Color.white;
        }
    }

    /// <summary>
    /// Clears the pick and goes back to the base budget. Unlike onNodePressed, it leaves the
    /// determination button enabled even when the base is negative.
    /// </summary>
    private void onNodeRemoveButtonPressed()
    {
        changePartsData = null;
        isRemoveButtonPressed = true;
        reallyEquipPointText.text = reallyEquipPoint.ToString();
        reallyEquipPointText.color = reallyEquipPoint >= 0 ? Color.white : Color.red;
        determinationButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
        determinationButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        equipmentPointButton.SetActive(false);
        GameObject backButtonTextObj = determinationButton.transform.GetChild(0).gameObject;
        backButtonTextObj.GetComponent<UnityEngine.UI.Text>().color = Color.white;
    }

    /// <summary>
    /// Only stores the "Garage" parcel with the category and equip type; this method loads no
    /// scene.
    /// </summary>
    public void onBackButtonPressed()
    {
        game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
        parcels.add(game.common.delivery.Parcel.create("mainCategory", selectMainCategory));
        parcels.add(game.common.delivery.Parcel.create("equipType", selectEquipType));
        game.common.ISingleton< game.common.delivery.Depot >.instance().add("Garage", parcels);
    }
    
    /// <summary>
    /// Picks one of four outcomes: a remove request, a plain reload, a confirmation for a part
    /// equipped in another slot, or equipParts directly.
    /// </summary>
    public void onDeterminationButton()
    {
        int removePartsID = -1;
        if (removePartsData != null)
        {
            removePartsID = removePartsData.id;
        }
        
        // Remove was the last action, so equipParts runs with changePartsData null and sends at
        // most the unequip entry.
        if (isRemoveButtonPressed)
        {
            equipParts();
        }else if (removePartsID == changePartsData.id && isFromGarage)
        {
            // The current part was picked again after entering from the garage, so the scene
            // reloads with no server call.
            game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
            parcels.add(game.common.delivery.Parcel.create("mainCategory", selectMainCategory));
            parcels.add(game.common.delivery.Parcel.create("equipType", selectEquipType));
            game.common.ISingleton< game.common.delivery.Depot >.instance().add("Garage",parcels );
            // Here and in onEnhanceButton, the literal scene name is passed first and the active
            // scene's name last.
            string from = "Garage";
            string to = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            SceneUtils.Instance.LoadScene(from, SceneUtils.SceneEffectType.fade, to);
        }else if (changePartsData.isEquiped && removePartsID != changePartsData.id)
        {
            // The picked part sits in another slot, so the message names that slot.
            string mainCategoryAndSubCategoryText = selectMainCategoryName;
            // equipNumber 1 adds the part's own category label, and 2 to 5 add sub 1 to sub 4. Any
            // other number adds nothing.
            if (changePartsData.equipNumber == 1)
            {
                string category = changePartsData.category;
                switch (category)
                {
                    case "cabin":
                        mainCategoryAndSubCategoryText += "\u3000キャビン";
                        break;
                    case "chassis": 
                        mainCategoryAndSubCategoryText += "\u3000シャシー";
                        break;
                    case "visor": 
                        mainCategoryAndSubCategoryText += "\u3000バイザー";
                        break;
                    case "mirrorStay": 
                        mainCategoryAndSubCategoryText += "\u3000ミラステ";
                        break;
                    case "andong": 
                        mainCategoryAndSubCategoryText += "\u3000Fパネル";
                        break;
                    case "bumper":
                        mainCategoryAndSubCategoryText += "\u3000Ｆバンパー";
                        break;
                    case "boxParts":
                        mainCategoryAndSubCategoryText += "\u3000ハコ";
                        break;
                    case "sideBumper": 
                        mainCategoryAndSubCategoryText += "\u3000Ｓバンパー";
                        break;
                    case "girl": 
                        mainCategoryAndSubCategoryText += "\u3000召喚嬢";
                        break;
                    case "boxPicture": 
                        mainCategoryAndSubCategoryText += "\u3000箱絵";
                        break;
                }
                
            }else
            {
                switch (changePartsData.equipNumber)
                {
                    case 2:
                        mainCategoryAndSubCategoryText += " サブ1";
                        break;
                    case 3:
                        mainCategoryAndSubCategoryText += " サブ2";
                        break;
                    case 4:
                        mainCategoryAndSubCategoryText += " サブ3";
                        break;
                    case 5:
                        mainCategoryAndSubCategoryText += " サブ4";
                        break;
                }
            }
            
            // Confirmation dialog that gets equipParts as its callback, so accepting overwrites
            // the other slot's assignment.
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                "確認", "選択しているパーツは既に\n\n" + mainCategoryAndSubCategoryText + "\n\nに装備されています。\n装備の変更を続行しますか？" + 
                         "\n\n<color=red>※装備の変更を行うと元の装備設定は解除されます。</color>", "はい", string.Empty,
                "キャンセル",true,false, true, equipParts);   
        }
        else
        {
            // The picked part is not equipped anywhere, so the change goes ahead without asking.
            equipParts();
        }
    }
    

    /// <summary>
    /// Builds at most two entries, the unequip (equipNumber 0) first and then the equip for
    /// selectEquipNumber, and sends both in one setGarageEquip call.
    /// </summary>
    public void equipParts()
    {
        //装備非装備処理を行う駆動機
        List<garageApi.equipParts> setGarageEquipData = new List<garageApi.equipParts>();

        if (removePartsData != null)
        {
            garageApi.equipParts addData = new garageApi.equipParts();
            addData.id = removePartsData.id;
            addData.equipNumber = 0;
            addData.mainCategory = selectMainCategory;
            addData.subCategory =  removePartsData.category;
            setGarageEquipData.Add(addData);
        }

        if (changePartsData != null)
        {
            garageApi.equipParts addData = new garageApi.equipParts();
            addData.id = changePartsData.id;
            addData.equipNumber = selectEquipNumber;
            addData.mainCategory = selectMainCategory;
            addData.subCategory =  changePartsData.category;
            setGarageEquipData.Add(addData);
        }

        // With no entries, the scene reloads only when isFromGarage is set; otherwise nothing
        // happens.
        if (setGarageEquipData.Count > 0)
        {
            // Asks for the PvP state first, and the equip request goes out only when it reports
            // false.
            garageApi.confPvpState(this, (confError, confRes) =>
            {
                if (confError != null)
                {
                    Debug.LogError("Error = " + confError.message);
                }else if (confRes != null)
                {
                    if (!confRes.result.body.isPvp)
                    {
                        garageApi.setGarageEquip(setGarageEquipData, this, (error, res) =>
                        {
                            if (error != null)
                            {
                                Debug.LogError("error = " + error.message);
                            }else if (res != null)
                            {
                                garageApi._setGarageEquipResponseBody setGarageEquipResponse = res.result.body;
                                // Only a true status reloads the scene; a false status or a
                                // request error leaves the screen as it is.
                                if (setGarageEquipResponse.status)
                                {
                                    game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
                                    parcels.add(game.common.delivery.Parcel.create("mainCategory", selectMainCategory));
                                    parcels.add(game.common.delivery.Parcel.create("equipType", selectEquipType));
                                    game.common.ISingleton< game.common.delivery.Depot >.instance().add("Garage",parcels );
                                    string from = "Garage";
                                    string to = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                                    SceneUtils.Instance.LoadScene(from, SceneUtils.SceneEffectType.fade, to);
                                }
                            }
                        });
                    }
                    else
                    {
                        // Shown instead of sending the change while PvP is reported active.
                        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                            "確認", "現在タイマンが行われています。\n※タイマン中は装備の変更が出来ません。", string.Empty, string.Empty,
                            "閉じる",false,false, true, null, null, null);
                    }
                }
            });
        }else if (isFromGarage)
        {
            game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
            parcels.add(game.common.delivery.Parcel.create("mainCategory", selectMainCategory));
            parcels.add(game.common.delivery.Parcel.create("equipType", selectEquipType));
            game.common.ISingleton< game.common.delivery.Depot >.instance().add("Garage",parcels );
            string from = "Garage";
            string to = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            SceneUtils.Instance.LoadScene(from, SceneUtils.SceneEffectType.fade, to);
        }
    }

    #endregion

    #region Unity functions
    
    /// <summary>
    /// Registers the item-view and sort callbacks before the list request, so they are in place
    /// once the view is filled.
    /// </summary>
    void Start()
    {
        sortButton.onSelectedEvent += onSortEvent;
        partsItemView.setOnNodePressEvent(onNodePressed);
        partsItemView.setOnNodeRemoveButtonPressEvent(onNodeRemoveButtonPressed);
        partsItemView.setEnhanceEvent(onEnhanceButton);
        partsItemView.setSellEvent(confSellParts);

        game.common.delivery.Parcels garagePartsParcels = game.common.ISingleton<game.common.delivery.Depot>.instance().get("GarageParts", false);
      
        if(garagePartsParcels != null)
        {
            game.common.delivery.Parcel removePartsParcel = garagePartsParcels.get("removeParts");
            // Each obtain call uses the same default the static field starts with, so a parcel
            // missing a value falls back to coreParts, all, main or 0.
            removePartsData = removePartsParcel.obtain< GaragePartsItemData >();
      
            game.common.delivery.Parcel selectEquipNumberParcel = garagePartsParcels.get("selectEquipNumber");
            selectEquipNumber = selectEquipNumberParcel.obtain< int >(0);
        
            game.common.delivery.Parcel selectMainCategoryParcel = garagePartsParcels.get("selectMainCategory");
            selectMainCategory = selectMainCategoryParcel.obtain< string >("coreParts");

            game.common.delivery.Parcel selectSubCategoryParcel = garagePartsParcels.get("selectSubCategory");
            selectSubCategory = selectSubCategoryParcel.obtain< string >("all");

            game.common.delivery.Parcel selectEquipTypeParcel = garagePartsParcels.get("selectEquipType");
            selectEquipType = selectEquipTypeParcel.obtain< string >("main");

            isFromGarage = true;
        }
        
        // Sub slots always start on the combined "all" tab, whatever sub-category the parcel held.
        if (selectEquipType == "sub")
        {
            selectSubCategory = "all";
        }
        
        // A main category that matches no case leaves the label's existing text, which then
        // becomes selectMainCategoryName.
        switch (selectMainCategory)
        {
            case "coreParts":
                categoryBarText.text = "コア";
                break;
            case "topParts":
                categoryBarText.text = "トップ";
                break;
            case "underParts":
                categoryBarText.text = "アンダー";
                break;
            case "boxParts":
                categoryBarText.text = "ハコ";
                break;
            case "summonGirl":
                categoryBarText.text = "嬢";
                break;
        }

        // Captured before any suffix is added, so later messages can add their own suffix.
        selectMainCategoryName = categoryBarText.text;

        // Main slots hide the tabs and add the sub-category label. Cabin and chassis parts can
        // never be removed from a main slot.
        if (selectEquipType == "main")
        {
            categoryTabParent.SetActive(false);

            switch (selectSubCategory)
            {
                case "cabin":
                    isAbleRemove = false;
                    categoryBarText.text += "\u3000キャビン";
                    break;
                case "chassis":
                    isAbleRemove = false;
                    categoryBarText.text += "\u3000シャシー";
                    break;
                case "visor":
                    categoryBarText.text += "\u3000バイザー";
                    break;
                case "mirrorStay":
                    categoryBarText.text += "\u3000ミラステ";
                    break;
                case "andong":
                    categoryBarText.text += "\u3000Fパネル";
                    break;
                case "bumper":
                    categoryBarText.text += "\u3000Ｆバンパー";
                    break;
                case "boxParts":
                    categoryBarText.text += "\u3000ハコ";
                    break;
                case "sideBumper":
                    categoryBarText.text += "\u3000Ｓバンパー";
                    break;
                case "girl":
                    // Removal of a girl part is allowed only when the current part's equipNumber
                    // is 101 or above.
                    isAbleRemove = removePartsData != null && removePartsData.equipNumber >= 101;
                    categoryBarText.text += "\u3000召喚嬢";
                    break;
                case "boxPicture":
                    categoryBarText.text += "\u3000箱絵";
                    break;
            }
        }
        else
        {
            // Sub slots show two tabs whose object names become the category keys for the main
            // category.
            categoryTabParent.SetActive(true);
            subCategoryTab.setEvent(onSubCategoryTabEvent);
            switch (selectMainCategory)
            {
                case "coreParts":
                    subCategoryTab1.name = "cabin";
                    subCategoryTab1Name.text = "キャビン"; 
                    subCategoryTab2.name = "chassis";
                    subCategoryTab2Name.text = "シャシー"; 
                    break;
                case "topParts":
                    subCategoryTab1.name = "visor";
                    subCategoryTab1Name.text = "バイザー";
                    subCategoryTab2.name = "mirrorStay";
                    subCategoryTab2Name.text = "ミラステ";
                    break;
                case "underParts":
                    subCategoryTab1.name = "andong";
                    subCategoryTab1Name.text = "Fパネル";
                    subCategoryTab2.name = "bumper";
                    subCategoryTab2Name.text = "Ｆバンパー";
                    break;
                case "boxParts":
                    subCategoryTab1.name = "boxParts";
                    subCategoryTab1Name.text = "ハコ";
                    subCategoryTab2.name = "sideBumper";
                    subCategoryTab2Name.text = "Ｓバンパー";
                    break;
                case "summonGirl":
                    subCategoryTab1.name = "girl";
                    subCategoryTab1Name.text = "召喚嬢";  
                    subCategoryTab2.name = "boxPicture";
                    subCategoryTab2Name.text = "箱絵";           
                    break;
            }

            // Slot numbers 2 to 5 add sub 1 to sub 4; other numbers add no suffix.
            switch (selectEquipNumber)
            {
                case 2:
                    categoryBarText.text += " サブ1";
                    break;
                case 3:
                    categoryBarText.text += " サブ2";
                    break;
                case 4:
                    categoryBarText.text += " サブ3";
                    break;
                case 5:
                    categoryBarText.text += " サブ4";
                    break;
            }
        }

        // Everything that needs the part list, such as the budget, the sort order and the first
        // build, runs inside this callback.
        garageApi.getGaragePartsList(this, sortRequestKey, (error, res) =>
        {
            if (error != null)
            {
                Debug.LogError("error = " + error.message);
            }
            else if (res != null)
            {
                garageApi._getGaragePartsListResponseBody getGaragePartsList = res.result.body;
                
                if (getGaragePartsList.partsData != null)
                {
                    // Wraps each server record in a GaragePartsItemData; a null partsData gives an
                    // empty list.
                    partsItemData = getGaragePartsList.partsData.ConvertAll<GaragePartsItemData>(
                        (garageApi.garagePartsData d) => { return new GaragePartsItemData(d); });
                }
                else
                {
                    partsItemData = new List<GaragePartsItemData>();
                }

                infoData = getGaragePartsList.infoData.Find((garageApi.garageCategoryInfoData d) =>
                {
                    return d.category == selectMainCategory;
                });
                
                // Must run before setupPartsItemView, because it sets the sortType that the build
                // uses.
                InitSortOrders(getGaragePartsList.sortOrder);
                userDM = getGaragePartsList.userDM;
                maxHoldsParts = getGaragePartsList.maxHoldsParts;
                
                //進化素材保持状況
                isHaveREvolutionItem = getGaragePartsList.isHaveREvolutionItem;
                isHaveSREvolutionItem = getGaragePartsList.isHaveSREvolutionItem;
                isHaveSSREvolutionItem = getGaragePartsList.isHaveSSREvolutionItem;
                
                holderPartsCount.text = infoData.equipedTotalPoint + "/" + infoData.equipMaxPoint;
                // For example, max 100 and equipped 90 give 10, and a current part worth 15 raises
                // this to 25.
                reallyEquipPoint = infoData.equipMaxPoint - infoData.equipedTotalPoint;

                if (removePartsData != null)
                {
                    reallyEquipPoint += removePartsData.equipPoint;
                }
                
                reallyEquipPointText.text = reallyEquipPoint.ToString();

                // Re-enables the connected buttons only after the data has arrived.
                buttonManager.enableInitializeConnectedDisableButtons();
                setupPartsItemView();
            }
        });
    }

    /// <summary>
    /// Fills the sort button with the six fixed labels and defaults to the first. Each dictionary
    /// must have a "sort_value" key, and the last entry wins: with two entries, the second one's
    /// value is used.
    /// </summary>
    private void InitSortOrders(List<Dictionary<string, string>> list)
    {
        SortConditions.Clear();
        var appointments = new List<string>()
        {
            "新しい順", "古い順", "レア度高い順",
            "レア度低い順","装備P高い順","装備P低い順"
        };

        foreach (var dic in appointments)
        {
            game.common.selectItemWindow.SelectItemData selectItem = new game.common.selectItemWindow.SelectItemData(dic);
            SortConditions.Add(selectItem);
        }
        sortButton.setDatas(SortConditions.ToArray());
        sortType = appointments[0];

        if (list != null && list.Count > 0)
        {
            foreach (var dic in list)
            {
                var sort = dic["sort_value"];
                sortType = sort;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    #endregion

    #region My function
    /// <summary>
    /// Filters, hides, sorts and shows the list. It needs partsItemData to be loaded, because the
    /// copy below fails on null.
    /// </summary>
    private void setupPartsItemView()
    {
        // Works on a copy so filtering never changes the cached list.
        List<GaragePartsItemData> creatingItemData = new List<GaragePartsItemData>(partsItemData);

        // Main slots show only the exact sub-category, whatever the tab state.
        if (selectEquipType == "main")
        {
            creatingItemData.RemoveAll((GaragePartsItemData d) =>
            {
                return d.category != selectSubCategory;
            });
        }
        else if (selectSubCategory == "all")
        {
            // The "all" tab keeps both sub-categories of the main category. A main category that
            // matches no case keeps every part.
            switch (selectMainCategory)
            {
                case "coreParts":
                    creatingItemData.RemoveAll((GaragePartsItemData d) =>
                    {
                        return d.category != "cabin" && d.category != "chassis";
                    });
                    break;
                case "topParts":
                    creatingItemData.RemoveAll((GaragePartsItemData d) =>
                    {
                        return d.category != "visor" && d.category != "mirrorStay";
                    });
                    break;
                case "underParts":
                    creatingItemData.RemoveAll((GaragePartsItemData d) =>
                    {
                        return d.category != "andong" && d.category != "bumper";
                    });
                    break;
                case "boxParts":
                    creatingItemData.RemoveAll((GaragePartsItemData d) =>
                    {
                        return d.category != "boxParts" && d.category != "sideBumper";
                    });
                    break;
                case "summonGirl":
                    creatingItemData.RemoveAll((GaragePartsItemData d) =>
                    {
                        return d.category != "girl" && d.category != "boxPicture";
                    });
                    break;
            }
        }
        else
        {
            creatingItemData.RemoveAll((GaragePartsItemData d) =>
            {
                return d.category != selectSubCategory;
            });
        }

        if (selectEquipType == "main")
        {
            // Hides girls equipped in slot 1 when the slot has no current part or the current
            // part's equipNumber is 101 or above.
            if (removePartsData == null || removePartsData != null && removePartsData.equipNumber >= 101)
            {
                List<GaragePartsItemData> equipedPartsData = creatingItemData.FindAll((GaragePartsItemData d) =>
                {
                    bool isEquip = true;
                    return d.isEquiped == isEquip;
                });
                
                foreach (var parts in equipedPartsData)
                {
                    if (parts.category == "girl" && parts.equipNumber == 1)
                    {
                        creatingItemData.Remove(parts);
                    }
                }
            }
        }

        if (selectEquipType == "sub")
        {
            // Sub slots hide cabin, chassis and girl parts already equipped in slot 1 or in a slot
            // numbered 101 or above.
            List<GaragePartsItemData> equipedPartsData = creatingItemData.FindAll((GaragePartsItemData d) =>
            {
                bool isEquip = true;
                return d.isEquiped == isEquip;
            });
            
            foreach (var parts in equipedPartsData)
            {
                if(parts.category == "cabin" ||
                   parts.category == "chassis" ||
                   parts.category == "girl")
                {
                    if (parts.equipNumber == 1 || parts.equipNumber >= 101)
                    {
                        creatingItemData.Remove(parts);
                    }
                }
            }
        }
        
        // Keeps the button's selection and label in line with sortType, including a value loaded
        // from the server.
        sortButton.setCurrentSelectedItem(sortType);
        sortButton.GetComponentInChildren<UnityEngine.UI.Text>().text = sortType;
        // Each comparison subtracts two ints, and descending orders subtract a from b. For
        // example, ids 3 and 7 sorted newest first give 7 then 3. The stat-based labels can match
        // only through a saved sort_value, since InitSortOrders offers just six.
        switch (sortType)
        {
            case "新しい順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.id - a.id;
                });
                break;
            case "古い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.id - b.id;
                });
                break;
            case "レア度高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.rarity - a.rarity;
                });
                break;
            case "レア度低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.rarity - b.rarity;
                });
                break;
            case "装備P高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.equipPoint - a.equipPoint;
                });
                break;
            case "装備P低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.equipPoint - b.equipPoint;
                });
                break;
            case "攻撃力高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.atk - a.atk;
                });
                break;
            case "攻撃力低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.atk - b.atk;
                });
                break;
            case "防御力高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.def - a.def;
                });
                break;
            case "防御力低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.def - b.def;
                });
                break;
            case "必殺攻撃力高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.hissatuAtk - a.hissatuAtk;
                });
                break;
            case "必殺攻撃力低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.hissatuAtk - b.hissatuAtk;
                });
                break;
            case "必殺防御力高い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return b.hissatuDef - a.hissatuDef;
                });
                break;
            case "必殺防御力低い順":
                creatingItemData.Sort((GaragePartsItemData a, GaragePartsItemData b) =>
                {
                    return a.hissatuDef - b.hissatuDef;
                });
                break;
        }

        // 0 means there is no current part for the item view.
        int removePartsNumber = 0;
        if (removePartsData != null)
        {
            removePartsNumber = removePartsData.equipNumber;
        }
        
        partsItemView.setup(creatingItemData, removePartsNumber, isAbleRemove);
        // Counts only the parts shown after filtering, not every part held.
        holderPartsCount.text = creatingItemData.Count + "/" + maxHoldsParts;
    }

    /// <summary>
    /// Rarity 5 or more, or any enhancement, first triggers a warning listing the reasons; a rare
    /// enhanced part gets both lines. Either way, sellParts still asks for a price confirmation.
    /// </summary>
    private void confSellParts(GaragePartsItemData data)
    {
        bool isHighRarity = false;
        bool isEnhanced = false;
        if (data.rarity >= kRaritySR)
        {
            isHighRarity = true;
        }

        if (data.enhanceCount > 0)
        {
            isEnhanced = true;
        }

        if (isEnhanced || isHighRarity)
        {
            string message = "選択されたパーツは\n\n";
            if (isHighRarity)
            {
                message += "SR以上のレアリティのパーツです。\n";
            }

            if (isEnhanced)
            {
                if (isHighRarity)
                {
                    message += "また、";
                }
                
                message += "強化しているパーツです。\n";
            }

            message += "\nパーツの売却を続けますか？";
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                "売却確認", message, string.Empty, "売却する", "キャンセル",
                false, true, true,null, () =>
                {
                    sellParts(data);
                },null); 
        }
        else
        {
            sellParts(data);
        }
    }
    
    /// <summary>
    /// Shows the price, the balance and the balance after the sale, each capped by getCommaString,
    /// and sells only when the dialog is confirmed.
    /// </summary>
    private void sellParts(GaragePartsItemData data)
    {
        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
            "確認", getCommaString(data.price) + "DMで売却しますか？\n\n所持DM：\n" + getCommaString(userDM) + "\n↓\n" + getCommaString(userDM + data.price), "はい", string.Empty,
            "閉じる",true,false, true, () =>
            {
                    // Sends a one-element id list, so each call sells exactly one part.
                    List<long> ids = new List<long>();
                    ids.Add(data.id);
                    partsListApi.execPartsSell(this,ids,(error, res) =>
                    {
                        if (error != null)
                        {
                            Debug.LogError("Error = " + error.message);
                        }else if (res != null)
                        {
                            //売却
                            GaragePartsItemData result = partsItemData.Find((GaragePartsItemData d) =>
                            {
                                return data.id == d.id;
                            });

                            if (result != null)
                            {
                                userDM += data.price;
                                partsItemData.Remove(result);
                                setupPartsItemView();
                                MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                                    "確認", "パーツを売却しました。", string.Empty, string.Empty,
                                    "閉じる",false,false, true, null, null, null);
                            }
                        }
                    });
            }, null, null);
    }

    /// <summary>
    /// A part with all four stats at max gets an explanatory dialog first; any other part goes
    /// straight to the composition scene as the base.
    /// </summary>
    private void onEnhanceButton(GaragePartsItemData data)
    {
        //max値まで強化していてかつ限界突破素材を持っていない場合、または同じ奥義攻撃を持っていない場合に表示
        if ((data.isAtkMax && 
             data.isDefMax && 
             data.isHissatsuAtkMax && 
             data.isHissatsuDefMax))
        {
            //進化素材を持っているかを判別
            bool isHaveEvolutionMaterial = false;
            string confMessage = data.name + "は\nこれ以上パラメータ強化は行えません。";
            
            //レア
            if (data.rarity >= kRaritySSR)
            {
                isHaveEvolutionMaterial = isHaveSSREvolutionItem;
            }else if (data.rarity >= kRaritySR)
            {
                isHaveEvolutionMaterial = isHaveSREvolutionItem ||isHaveSSREvolutionItem;
            }
            else
            {
                isHaveEvolutionMaterial = isHaveREvolutionItem ||  isHaveSREvolutionItem || isHaveSSREvolutionItem;
            }
            
            bool isLevelUp = false;
            // Girls below max level point to skill training and set isLevelUp. That flag fills the
            // slot the other dialogs set to true when they pass a first button label.
            if (data.category == "girl")
            {
                if (data.level < data.maxLevel)
                {
                    confMessage += "\n\n<color=red>※同じ奥義を持ったパーツを合成することで\n奥義の強化は可能です。</color>";
                    isLevelUp = true;
                }else if (!data.isAlreadyEvolution && isHaveEvolutionMaterial != false)
                {
                    confMessage += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
                }else
                {
                    confMessage += "\n\n<color=red>※奥義の強化もこれ以上は行えません。</color>";
                }
            }else if (isHaveEvolutionMaterial && !data.isAlreadyEvolution)
            {
                confMessage += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
            }
            
            MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                "確認", confMessage, "ベース決定", string.Empty,
                "閉じる",isLevelUp,false, true, () =>
                {
                    // The part id goes to the composition scene in a "Composition" parcel under
                    // base_parts_id.
                    game.common.ISingleton<game.common.delivery.Depot>.instance()
                        .add("Composition", game.common.delivery.Parcel.create<int>("base_parts_id", data.id));
                    string from = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                    string to = "CompositionTopScene";
                    SceneUtils.Instance.LoadScene(to, SceneUtils.SceneEffectType.fade, from);
                });
        }
        else
        {
            game.common.ISingleton<game.common.delivery.Depot>.instance()
                .add("Composition", game.common.delivery.Parcel.create<int>("base_parts_id", data.id));
            string from = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            string to = "CompositionTopScene";
            SceneUtils.Instance.LoadScene(to, SceneUtils.SceneEffectType.fade, from);
        }
    }

    /// <summary>
    /// Caps at kMaxDM and formats with the current culture's group separators; for example, 1234567
    /// becomes "1,234,567". Negative values are not capped.
    /// </summary>
    private string getCommaString(long number)
    {
        if (number > kMaxDM)
        {
            number = kMaxDM;
        }

        return string.Format("{0:#,0}", number);
    }

    /// <summary>
    /// Only logs that the component was destroyed.
    /// </summary>
    public void OnDestroy()
    {
        Debug.Log("GarageParts OnDestroy");
    }
    #endregion
}
