/*
 * Shows one part's details in a popup that destroys itself when closed, when the part is sold, or
 * when reinforcement is chosen. open copies the data into the texts and greys out selling when the
 * part is equipped or isSellableOrMaterial is false. The sell button hands the shown data to the
 * one callback set by setOnSelledEvent, which replaces any earlier callback. The reinforcement
 * button reaches an object named "CompositionBaseSelect" in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class PartsItemDetailWindow : MonoBehaviour
{
    public enum ButtonType
    {
        Default,
        Hokyou
    }


    [SerializeField] private Text partsName;
    [SerializeField] private UrlToImage urlToImage;
    [SerializeField] private GameObject equipedImagel;
    [SerializeField] private Text rareText;
    [SerializeField] private Text atkText;
    [SerializeField] private Text defText;
    [SerializeField] private Text hissatuAtkText;
    [SerializeField] private Text hissatuDefText;
    [SerializeField] private Text equipPointText;
    [SerializeField] private Text sellPriceText;
    [SerializeField] private GameObject sellButtonObj;
    [SerializeField] private GameObject compositionButtonObj;
    private PartsItemData data;
    /// <summary>
    /// A single callback field. The private event accessors below also edit it, but they can only
    /// be reached inside this class.
    /// </summary>
    private OnSelledDelegate OnSelledEvent;
    public delegate void OnSelledDelegate(PartsItemData data);


    private event OnSelledDelegate onSelledEvent
    {
        add
        {
            OnSelledEvent += value;
        }
        remove
        {
            OnSelledEvent -= value;
        }
    }


    public void setOnSelledEvent(OnSelledDelegate e)
    {
        OnSelledEvent = e;
    }


    public void onCloseButtonPressed()
    {
        Destroy (gameObject);
    }


    public void onSellButtonPressed()
    {
        if (OnSelledEvent != null) {
            // The callback runs before Destroy, so it still receives the data; with no callback
            // set, the window just closes.
            OnSelledEvent (data);
        }

        Destroy (gameObject);
    }


    public void onReinforcementButtonPressed()
    {
        // The object is found by name; if no such object exists, nothing happens and the window
        // stays open.
        GameObject obj = GameObject.Find("CompositionBaseSelect");
        if (obj != null)
        {
            CompositionBaseSelect win = obj.GetComponent<CompositionBaseSelect>();
            win.OnBasePartsComit();
            Destroy (gameObject);
        }       
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void setupButton(ButtonType type)
    {
    }


    public void open(PartsItemData data, ButtonType type)
    {
        setupButton (type);
        open (data);
    }


    public void open(PartsItemData data)
    {
        this.data = data;

        partsName.text = data.name;
        urlToImage.setUrl (data.partsImageUrl);
        urlToImage.excute ();

        equipedImagel.SetActive(data.isEquiped);

        rareText.text = string.Empty;
        // Adds one star per rarity point, using the raw rarity rather than viewRarity. Rarity 3
        // gives "★★★", and 0 or below leaves the text empty.
        for (int n = 0; n < data.rarity; ++n) {
            rareText.text += "★";
        }

        atkText.text = getCommaString (data.atk);
        defText.text = getCommaString (data.def);
        hissatuAtkText.text = getCommaString (data.hissatuAtk);
        hissatuDefText.text = getCommaString (data.hissatuDef);
        equipPointText.text = data.equipPoint.ToString ();
        sellPriceText.text = getCommaString (data.price);

        // Disables the button component and greys its image instead of hiding it, so the button
        // stays visible but cannot be used.
        if (data.isEquiped || !data.isSellableOrMaterial) {
            var button = sellButtonObj.GetComponent<Button> ();
            button.enabled = false;
            var image = sellButtonObj.GetComponent<Image> ();
            image.color = Color.gray;
        }
    }


    public void open(PartsItemData data, bool isCloseOnly)
    {
        open (data);

        // Runs after the full open, so isCloseOnly true hides both action buttons and leaves only
        // closing.
        sellButtonObj.SetActive (!isCloseOnly);
        compositionButtonObj.SetActive (!isCloseOnly);
    }


    private string getCommaString(int number)
    {
        // Adds thousands separators and shows zero as "0"; for example, 1234567 gives "1,234,567".
        return string.Format ("{0:#,0}", number);
    }
}
