using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar at the top of every screen (on the persistent UI canvas): player name, level, company,
/// the remaining time to the next battle event and the news badges. SharedScene fills it from
/// getNavigationBarInfo.
/// </summary>
public class NavigationBar : MonoBehaviour {

	private static NavigationBar instance_;

	[SerializeField]
	private Text userNameText;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text companyNameText;
	[SerializeField]
	private Text remainTimeDescriptionText;
	[SerializeField]
	private Text remainTimeText;
	[SerializeField]
	private GameObject userNewsBadge;
	[SerializeField]
	private GameObject companyNewsBadge;
	[SerializeField]
	private GameObject freeGachaIcon;

	void Awake() {
		instance_ = this;
	}

	/// <summary>
	/// Clears the company chat badge once the chat has been read.
	/// </summary>
	public static void RemoveCompanyChatBadge() {
		if (instance_ != null && instance_.companyNewsBadge != null) {
			instance_.companyNewsBadge.SetActive(false);
		}
	}

	public void setup(navigationBarApi._getNavigationBarInfoResponseBody info) {
		// The server hides the bar on screens that have none.
		gameObject.SetActive(!info.hideFlag);
		setText(userNameText, info.userName);
		setText(levelText, "Lv." + info.level);
		setText(companyNameText, info.companyName);
		setText(remainTimeDescriptionText, info.remainTimeDescription);
		setRemainTime(info.remainTime);
		if (userNewsBadge != null) {
			userNewsBadge.SetActive(info.userNews > 0);
		}
		if (companyNewsBadge != null) {
			companyNewsBadge.SetActive(info.companyNews > 0);
		}
		if (freeGachaIcon != null) {
			freeGachaIcon.SetActive(info.isExistFreeGacha);
		}
	}

	/// <summary>
	/// Shows the seconds left as h:mm:ss.
	/// </summary>
	public void setRemainTime(int seconds) {
		if (seconds < 0) {
			seconds = 0;
		}
		setText(remainTimeText, string.Format("{0}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60));
	}

	private static void setText(Text text, string value) {
		if (text != null) {
			text.text = value ?? string.Empty;
		}
	}
}
