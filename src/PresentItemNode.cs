/*
 * One row of the present list. setParam fills the texts and stores the image load, which
 * downloadImages runs once. The open button passes this row's data to the single registered
 * handler, and compareId lets callers find a row by present id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PresentItemNode : MonoBehaviour
{

	[SerializeField]
	private game.common.UrlToImage urlToImage;

    [SerializeField]
    private Text itemName;

    [SerializeField]
    private Text DateText;

    [SerializeField]
    private Text LimitText;

    [SerializeField]
	private Text InfoText;

    [SerializeField]
	private GameObject openButton;

	PresentItemData data;

	Action downloadImagesEvent;

	public delegate void OnOpenTapEvent(PresentItemData data);

	private event OnOpenTapEvent onOpenTapEvent;

	/// <summary>
	/// Plain assignment replaces any earlier handler instead of adding to it.
	/// </summary>
	public void setOnOpenTapEvent(OnOpenTapEvent e) {
		this.onOpenTapEvent = e;
	}
	
	public void onOpenButtonPressed()
	{
		if(this.onOpenTapEvent != null) {
			this.onOpenTapEvent (data);
		}

	}


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void setParam(PresentItemData data, bool opend)
    {
    	Debug.Log("setParam: "+data.ToString());
		this.data = data;
		itemName.text = data.name; 

		DateTime yyyymmddDatetime;
		DateTime yyyymmddExpiredDatetime;

		// Unix seconds are added to the UTC epoch and then converted to local time. For example,
		// 86400 becomes 1970-01-02 00:00 UTC, which "y/M/d HH:mm" prints as "70/1/2 00:00" in a
		// UTC zone.
		DateTime unixDateTime  = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		yyyymmddDatetime = unixDateTime.AddSeconds(data.dateTime).ToLocalTime();

		DateTime expiredDateTime  = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		yyyymmddExpiredDatetime = expiredDateTime.AddSeconds(data.expireDate).ToLocalTime();

		DateText.text = yyyymmddDatetime.ToString("y/M/d HH:mm");
		LimitText.text = yyyymmddExpiredDatetime.ToString("y/M/d HH:mm");

		InfoText.text = data.infoMessage;

		// The open button is hidden for presents that are already opened.
		openButton.SetActive(!opend);

		// The image is not fetched here; the closure waits for downloadImages.
		downloadImagesEvent = delegate() {
			urlToImage.setUrl(data.imageUrl);
			urlToImage.excute();
		};
    }

	public void downloadImages()
	{
		if (downloadImagesEvent != null) {
		
			downloadImagesEvent();
			// Cleared after running, so repeat calls do nothing until the next setParam.
			downloadImagesEvent = null;
		
		}
	
	}

    public bool compareId(int id){
        bool ret = false;
        // Returns false when no data has been set yet.
        if (data != null && id == data.id) {
            ret = true;
        }

        return ret;
    }


}
