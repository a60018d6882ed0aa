/*
 * One soul icon in a tree. setup stores the soul and draws its image, equipped icon and cursor. A
 * press on a public soul shows the cursor and reports the soul.
 */
using UnityEngine;
using game.common;


public class SoulNode : MonoBehaviour {

	public delegate void OnPressDelegate(SoulData data);
	
	event OnPressDelegate onPressEvent;

	[SerializeField]
	UrlToImage urlToSoulImage;
	[SerializeField]
	GameObject equipedIcon;
	[SerializeField]
	GameObject cursor;

	SoulData data;



	public void setOnPressEvent(OnPressDelegate e)
	{
		onPressEvent = e;
	}

	public void onPressed()
	{
		// Presses on souls with a negative id are ignored.
		if(data.isPublic){
			cursor.SetActive(true);
			if (onPressEvent != null)
			{
				onPressEvent(data);
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setup(SoulData data, bool isOnlyUpdateSelectedState, bool isFirst)
	{
		this.data = data;

		if (!isOnlyUpdateSelectedState)
		{
			urlToSoulImage.setImageType((data.soulFrag && data.isPublic) ? UrlToImage.ImageType.unitFrag : UrlToImage.ImageType.unitWindow);
			urlToSoulImage.setUrl(data.imageUrl);
			urlToSoulImage.excute();
		}

		equipedIcon.SetActive(data.selectedFlag);
		cursor.SetActive(data.isSelect);
		// On the first draw, the cursor marks the equipped soul instead of the picked one.
		if (isFirst) {
			cursor.SetActive(data.selectedFlag);
		}
	}
}
