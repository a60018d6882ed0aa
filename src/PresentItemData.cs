/*
 * A read-only item model copied from presentApi.presentData. value becomes num, imgUrl becomes
 * imageUrl and description becomes infoMessage; dateTime and expireDate are kept as Unix seconds.
 */
using UnityEngine;


public class PresentItemData{

	public int               id { get; private set; }
	public string         name { get; private set; }
	public long            num { get; private set; }
	public string    imageUrl { get; private set; }
	public string infoMessage { get; private set; }
	/// <summary>
	/// Seconds since the Unix epoch; PresentItemNode converts them to local time for display.
	/// </summary>
	public long       dateTime { get; private set; }
	public long     expireDate { get; private set; }

    public bool        isOpen { get; private set; }



	private PresentItemData(){

	}

	public PresentItemData(presentApi.presentData data)
	{
		id = data.id;
		name = data.name;
		num = data.value;
		imageUrl = data.imgUrl;
		infoMessage = data.description;
		dateTime = data.dateTime;
		expireDate = data.expireDate;
	}

}
