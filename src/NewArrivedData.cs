/*
 * A serializable snapshot of which my-page menu buttons and badges to show. It is built from the
 * new-arrivals response plus a flag computed from mission info. Read-only properties expose it;
 * some of them return fixed values instead of the stored flags. The private parameterless
 * constructor allows creation without arguments for serialization.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NewArrivedData {

	[SerializeField]
	private bool showNew;

	[SerializeField]
	private bool showPresent;

	[SerializeField]
	private bool showEquipPoint;

	[SerializeField]
	private bool showSalary;

	[SerializeField]
	private bool showNotification;

	[SerializeField]
	private bool showNotificationNew;

	[SerializeField]
	private bool showDecoFriend;

    /// <summary>
    /// The only public field; it also feeds ShowMain and ShowNew.
    /// </summary>
    public bool showMission;

	[SerializeField]
	private int countPresent;

	[SerializeField]
	private int countEquipPoint;

	[SerializeField]
	private int countDecoFriend;

	[SerializeField]
	private string notificationUrl;


	public NewArrivedData(bool showNew, bool showPresent, bool showEquipPoint, bool showSalary, bool showNotification, bool showNotificationNew, bool showDecoFriend, bool showMission, int countPresent, int countEquipPoint, int countDecoFriend)
	{
		this.showNew = showNew;
		this.showPresent = showPresent;
		this.showEquipPoint = showEquipPoint;
		this.showSalary = showSalary;
		this.showNotification = showNotification;
		this.showNotificationNew = showNotificationNew;
		this.showDecoFriend = showDecoFriend;
        this.showMission = showMission;
		this.countPresent = countPresent;
		this.countEquipPoint = countEquipPoint;
		this.countDecoFriend = countDecoFriend;
	}

    /// <summary>
    /// ShowPresent always returns true, so ShowMain is true whatever the stored flags are.
    /// </summary>
    public bool ShowMain { get { return ShowPresent || showEquipPoint || showSalary || showNotification || showDecoFriend || showMission; } }
	/// <summary>
	/// The "new" marker lights for new arrivals or for unreceived mission rewards.
	/// </summary>
	public bool ShowNew { get { return showNew || showMission; } }
	/// <summary>
	/// Returns true regardless of the stored showPresent value.
	/// </summary>
	public bool ShowPresent { get { return true; } }
	public bool ShowSalary { get { return showSalary; } }
	public bool ShowEquipPoint { get {return showEquipPoint; } }
	public bool ShowNotification { get { return showNotification; } }
	public bool ShowNotificationNew { get { return showNotificationNew; } }
	public bool ShowDecoFriend { get { return showDecoFriend; } }
	/// <summary>
	/// The login bonus button is always shown.
	/// </summary>
	public bool ShowLoginBonus { get { return true; } }

	public int CountPresent { get {return countPresent; } }
	public int CountEquipPoint { get { return countEquipPoint; } }
	public int CountDecoFriend { get { return countDecoFriend; } }

	private NewArrivedData()
	{
	}


}
