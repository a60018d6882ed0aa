/*
 * Shows one avatar part as a pressable icon. setParam points the image loader at the part's URL
 * and shows or hides the equipped marker. A press then opens either a ticket-selection window or a
 * detail window, depending on the flag passed to setParam.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class AvatarPartsItemIconPanel : MonoBehaviour {

    [SerializeField]
    private UrlToImage urlToImage;
    [SerializeField]
    private GameObject equipedImage;
    [SerializeField]
    private GameObject windowPrefab;
    [SerializeField]
    private GameObject selectTicketWindowPrefab;// 強化チケット選択ウィンドウのプレハブ

    /// <summary>
    /// Set only by setParam and read by onButtonPressed, so setParam has to run before the first
    /// press.
    /// </summary>
    AvatarPartsItemData partsData;

    private bool isReinforcement;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    //ボタン対応処理
    public void onButtonPressed() {
        if(isReinforcement)
        {
            // Only the part's id is passed on; the other two arguments are fixed at 0 and null.
            SelectTicketWindow.createInstance(this.selectTicketWindowPrefab,this.partsData.id,0,null);
        }
        else
        {
            AvatarPartsDetailWindow.createInstance(windowPrefab, this.partsData);
        }
    }

    public void setParam(AvatarPartsItemData partsData,bool isReinforcement) {
        this.partsData = partsData;
        this.isReinforcement = isReinforcement;
        // The URL is assigned before excute is called, so excute works on this part's image URL.
        urlToImage.setUrl(partsData.partsImageUrl);
        urlToImage.excute();
        equipedImage.SetActive(partsData.isEquiped);
    } 
}
