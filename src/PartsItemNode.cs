/*
 * Draws one part cell in a list. setup binds a PartsItemData, starts the image load, fills in the
 * stat texts and shows either the normal or the limit-over status panel. Press and long press hand
 * the bound data to the single callback set for each gesture. setupSellIndex writes a selection
 * index into that same data object and shows the index as a numbered badge.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;


public class PartsItemNode : MonoBehaviour
{
    [SerializeField] private UrlToImage urlToImage;
    [SerializeField] private GameObject equipImage;
    [SerializeField] private GameObject badgeImage;
    [SerializeField] private Text badgeNumber;
    [SerializeField] private Text equipPointText;
    [SerializeField] private Text sellPriceText;
    [SerializeField] private Text atkPointText;
    [SerializeField] private Text defPointText;
    [SerializeField] private Text enhanceCountText;
    [SerializeField] private GameObject statusPanel;
    [SerializeField] private GameObject limitOverStatusPanel;
    private PartsItemData data;
    /// <summary>
    /// One callback per gesture. Each setter replaces any earlier callback, and the private event
    /// accessors can only be reached inside this class.
    /// </summary>
    private OnPressDelegate OnPressEvent;
    public delegate void OnPressDelegate(PartsItemData data);
    private OnLongPressDelegate OnLongPressEvent;
    public delegate void OnLongPressDelegate(PartsItemData data);


    private event OnPressDelegate onPressEvent
    {
        add
        {
            OnPressEvent += value;
        }
        remove
        {
            OnPressEvent -= value;
        }
    }


    private event OnLongPressDelegate onLongPressEvent
    {
        add
        {
            OnLongPressEvent += value;
        }
        remove
        {
            OnLongPressEvent -= value;
        }
    }


    public void setPressEvent(OnPressDelegate e)
    {
        OnPressEvent = e;
    }

    public void setLongPressEvent(OnLongPressDelegate e)
    {
        OnLongPressEvent = e;
    }


    public void onButtonPressed()
    {
        // Sends the data bound by the last setup, or null if setup has not run.
        if (OnPressEvent != null) {
            OnPressEvent (data);
        }
    }


    public void onButtonLongPressed()
    {
        if (OnLongPressEvent != null) {
            OnLongPressEvent (data);
        }
    }


    public void setup(PartsItemData data, bool isEvolution)
    {
        this.data = data;
        urlToImage.setUrl (data.partsImageUrl);
        urlToImage.excute ();
        equipImage.SetActive (data.isEquiped);
        equipPointText.text = getCommaString (data.equipPoint);
        sellPriceText.text = getCommaString (data.price);
        atkPointText.text = getCommaString (data.atk);
        defPointText.text = getCommaString (data.def);
        enhanceCountText.text = data.enhanceCount.ToString ();

        // isEvolution decides which panel is shown; exactly one of the two is active.
        statusPanel.SetActive (!isEvolution);
        limitOverStatusPanel.SetActive (isEvolution);
    }


    public void setupSellIndex(int index)
    {
        // The index is stored in the data object itself, so it survives a row rebuild:
        // PartsItemRowNode passes data.selectIndex back in on each setup. setup must run first,
        // because data is read here.
        data.setSelectIndex (index);

        // Index -1 hides the badge. A shown badge counts from one, so index 0 displays "1".
        badgeImage.SetActive ((index >= 0));
        badgeNumber.text = (index + 1).ToString ();
    }


    private string getCommaString(int number)
    {
        return string.Format ("{0:#,0}", number);
    }
}
