/*
 * Shows the player's work status, setting the route completion gauge, both guts values and the DM
 * balance from a work item list response, and the route name separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkStatus : MonoBehaviour {

	/// <summary>
	/// Display cap for the DM balance; any larger balance shows this value instead.
	/// </summary>
	private const long kMaxDM = 9999999999;

	[Tooltip("ナガしている路線名")]
	[SerializeField]
	private Text currentRouteName;			// 現在路線
	
    [SerializeField]
    private GameObject compGaugeObject;

    [Tooltip("走破度ゲージ")]
	[SerializeField]
	private Image currentRouteAcheveGauge; // ゲージ

	[SerializeField]
	[Tooltip("走破度テキスト")]
	private Text currentRouteAcheveExp;		// 達成ゲージ
	[SerializeField]
	[Tooltip("根性Pテキスト")]
	private Text currentStatusGuts;         // 現在の根性P
	[Tooltip("タイマン根性Pテキスト")]
	[SerializeField]
	private Text currentStatusPvpGuts;         // 現在のタイマン根性P

	[SerializeField]
	[Tooltip("所持DMテキスト")]
	private Text currentStatusMoney;        // 現在のDM

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    #region Public method

    public void UpdateWorkStatus(workApi._getWorkItemListResponseBody responce)
	{
		// routeAchieve is treated as a percentage: 75 fills the gauge to 0.75 and shows "75%".
		currentRouteAcheveGauge.fillAmount = (float)responce.routeAchieve / 100.0f;
		currentRouteAcheveExp.text = responce.routeAchieve + "%";
		currentStatusGuts.text = System.Convert.ToString(responce.guts);
		currentStatusPvpGuts.text = System.Convert.ToString(responce.pvpGuts);
		// "#,0" adds group separators and drops decimals, e.g. 1234567 shows as 1,234,567 under a
		// culture that groups with commas.
		string dm = (responce.userDm <= kMaxDM) ? string.Format("{0:#,0}", responce.userDm): string.Format("{0:#,0}", kMaxDM);
		currentStatusMoney.text = dm;

        // The completion gauge is hidden whenever boss event info is present.
        if (responce.bossEventInfo != null)
        {
            compGaugeObject.SetActive(false);
        }
        else
        {
            compGaugeObject.SetActive(true);
        }
    }

	public void SetRouteName(string routeName)
	{
        // Turns each literal backslash-n pair in the name into a real line break.
        currentRouteName.text = routeName.Replace("\\n", "\n");
    }

    #endregion
}
