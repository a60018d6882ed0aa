/*
 * Confirms evolving one part with a limit-over item. showWindow fills in the part's stats and the
 * item counts, keeps the part id and the item, and asks the server for the player's money and the
 * evolution cost. That answer decides whether the evolve button can be used. Pressing evolve first
 * registers a close callback that destroys the window and loads the production scene, then sends
 * the evolution request. Only a successful response packs the result and the isContinue flag into
 * parcels in the shared depot before the window closes; errors are only logged and the window
 * stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using windows = game.common.window;
using delivery = game.common.delivery;
using game.common;

public class ConfEvolutionWindow : game.common.window.WindowBase
{
    [SerializeField]
    private Text userEvolutionItemText;

    [SerializeField]
    private Text needEvolutionItemText;

    [SerializeField]
    private Text userEvolutionItemCountText;

    [SerializeField]
    private Text userMoneyText;

    [SerializeField]
    private Text needMoneyText;

    [SerializeField]
    private Button evolutionButton;

    [SerializeField]
    private GameObject cautionTextObj;

    [SerializeField]
    private GameObject equipedBadge;

    [SerializeField]
    private UrlToImage partsImage;

    [SerializeField]
    private Text partsNameText;

    [SerializeField]
    private Text atkText;

    [SerializeField]
    private Text defText;

    [SerializeField]
    private Text hissatsuAtkText;

    [SerializeField]
    private Text hissatsuDefText;

    [SerializeField]
    private Text equipPointText;

    [SerializeField]
    private Text enhanceCountText;

    /// <summary>
    /// The item chosen in showWindow; onEvolutionButton reads its id, so showWindow must run before
    /// the button can be pressed.
    /// </summary>
    private LimitOverItemData itemData;

    private int primaryId;

    /// <summary>
    /// Passed on to the production scene through the depot; showWindow sets it from isLastParts and
    /// the item count.
    /// </summary>
    private bool isContinue;


    public void showWindow (LimitOverItemData itemData, PartsItemData partsData, bool isLastParts)
    {
        partsNameText.text = partsData.name;
        partsImage.setUrl (partsData.partsImageUrl);
        equipedBadge.SetActive (partsData.isEquiped);

        atkText.text = partsData.atk.ToString ();
        defText.text = partsData.def.ToString ();
        hissatsuAtkText.text = partsData.hissatuAtk.ToString ();
        hissatsuDefText.text = partsData.hissatuDef.ToString ();
        equipPointText.text = partsData.equipPoint.ToString ();

        enhanceCountText.text = partsData.enhanceCount.ToString () + "/" + partsData.enhanceMax.ToString ();

        // Both labels use the same item name with different prefixes, while the count text shows
        // how many the player holds.
        userEvolutionItemText.text = "所持" + itemData.getName ();
        needEvolutionItemText.text = "必要" + itemData.getName ();
        userEvolutionItemCountText.text = itemData.getPossessionNumber ().ToString ();

        primaryId = partsData.id;
        this.itemData = itemData;
        // The cost check is asynchronous: the money texts and the button state change only when
        // the response arrives, and they keep their earlier state if the request fails.
        getEvolutionInfo (partsData.id, itemData.getRarity ());

        // Continuing needs another part after this one and more than one item in hand. For
        // example, 2 items with isLastParts false gives true, while 1 item gives false whatever
        // isLastParts is.
        if (!isLastParts && itemData.getPossessionNumber () > 1) {
            isContinue = true;
        } else {
            isContinue = false;
        }
    }

    private void getEvolutionInfo (int primaryId, int rarity)
    {
        EvolutionApi.checkEvolutionParts (this, rarity, primaryId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EvolutionApi._checkEvolutionPartsResponseBody> res) => {
            if (error != null) {
                Debug.LogError ("Error = " + error.message);
            } else if (res != null) {
                EvolutionApi._checkEvolutionPartsResponseBody body = res.result.body;
                // "#,0" groups thousands and shows zero as "0", so 1234567 becomes "1,234,567".
                userMoneyText.text = body.dm.ToString ("#,0");
                needMoneyText.text = body.cost.ToString ("#,0");

                // Equal values still allow evolution: dm 500 with cost 500 keeps the button
                // enabled, while cost 501 disables it and shows the caution.
                if (body.cost > body.dm) {
                    cautionTextObj.SetActive (true);
                    evolutionButton.interactable = false;
                } else {
                    cautionTextObj.SetActive (false);
                    evolutionButton.interactable = true;
                }
            }
        });
    }

    private void executeEvolution (int primaryId, string itemId)
    {
        EvolutionApi.executeEvolution (this, primaryId, itemId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EvolutionApi._executeEvolutionResponseBody> res) => {
            if (error != null) {
                Debug.LogError ("Error = " + error.message);
            } else if (res != null) {
                EvolutionApi._executeEvolutionResponseBody body = res.result.body;
                // Copies each field of the returned part, including the before and after maxima,
                // into the object the production scene receives.
                ExecuteEvolutionPartsData execEvoPartsData = new ExecuteEvolutionPartsData (
                                                                 body.partsData.userPartsId, body.partsData.partsId, body.partsData.name, body.partsData.rarity,
                                                                 body.partsData.imageUrl, body.partsData.atk, body.partsData.beforeMaxAtk, body.partsData.afterMaxAtk,
                                                                 body.partsData.def, body.partsData.beforeMaxDef, body.partsData.afterMaxDef,
                                                                 body.partsData.hissatsuAtk, body.partsData.beforeMaxHissatsuAtk, body.partsData.afterMaxHissatsuAtk,
                                                                 body.partsData.hissatsuDef, body.partsData.beforeMaxHissatsuDef, body.partsData.afterMaxHissatsuDef,
                                                                 body.partsData.enhanceCount, body.partsData.beforeMaxEnhanceCount, body.partsData.afterMaxEnhanceCount);

                delivery.Parcels parcels = new delivery.Parcels ();
                parcels.add (delivery.Parcel.create<ExecuteEvolutionPartsData> ("evolutionParts", execEvoPartsData));
                parcels.add (delivery.Parcel.create<bool> ("isContinue", isContinue));
                // The parcels are stored under the same key as the scene name onEvolutionButton
                // loads, and they are added before close() is reached.
                ISingleton<delivery.Depot>.instance ().add ("EvolutionProduction", parcels);

                disableButtons ();
                close ();
            }
        });
    }


    public void onEvolutionButton ()
    {
        // The scene switch is registered before the request is sent, so it is tied to the window's
        // close and not to the request callback itself.
        setOnEndCloseAnimationEvent (() => {
            Destroy (gameObject);
            string distScene = "EvolutionProduction";
            string backScene = "PartsList";
            SceneUtils.Instance.LoadScene (distScene, SceneUtils.SceneEffectType.fade, backScene);
        });
        // itemData is null here if showWindow has not run.
        executeEvolution (primaryId, itemData.getId ());
    }

    public void onCloseButton ()
    {
        setOnEndCloseAnimationEvent (() => {
            Destroy (gameObject);
        });
        // Closing this way only destroys the window; no evolution request is sent.
        disableButtons ();
        close ();
    }
}
