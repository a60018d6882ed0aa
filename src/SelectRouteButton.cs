/*
 * Shows one route as a button: name, completion gauge, enemy count, lock state and the boss,
 * current and newest markers. AttachRoute stores the route and redraws everything from it. A click
 * hands that stored route to the OnSelectRouteButton delegate. The marker objects are created from
 * prefabs the first time they are needed and are only shown or hidden after that.
 */
using UnityEngine;
using static areaRouteApi;
using UnityEngine.UI;
using System;
using game.common;

public class SelectRouteButton : MonoBehaviour {
	/// <summary>
	/// ルートボタンを押したとのデリゲート
	/// </summary>
	public delegate void OnSelectRouteButtonDelegate(RouteInfo route);

	#region 外部参照設定

	[Tooltip("ボタン")]
	[SerializeField]
	private Button selectRouteButotn;

	[SerializeField]
	[Tooltip("路線名")]
	private Text selectRouteLabel;

	[SerializeField]
	[Tooltip("走破度ゲージ")]
	private Image routeAchieveGauge;

	[Tooltip("走破度テキスト")]
	[SerializeField]
	private Text routeAchieveText;

	[Tooltip("走破度")]
	[SerializeField]
	private GameObject routeAchieve;

	[SerializeField]
	[Tooltip("ボス出現中")]
	private GameObject bossArrival;

	[Tooltip("未開放路線用イメージ")]
	[SerializeField]
	private GameObject RouteLockedImage;

	[SerializeField]
	[Tooltip("敵車数")]
	private Text enemyNum;

	[SerializeField]
	private GameObject nowRoutePrefab;

	[SerializeField]
	private GameObject nextPrefab;

	#endregion

	#region デリゲート変数

	/// <summary>ルートボタンを押されたときのデリゲート</summary>
	public OnSelectRouteButtonDelegate OnSelectRouteButton = null;

	#endregion

	/// <summary>
	/// The route from the last AttachRoute call, passed on unchanged when the button is clicked.
	/// </summary>
	private RouteInfo route = null;

	/// <summary>
	/// Created lazily from nowRoutePrefab and reused for later routes.
	/// </summary>
	private GameObject nowRouteObject;

	private GameObject nextObject;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// ボタンにRouteInfoを記録して、表示を更新します。
	/// </summary>
	/// <param name="route">Route.</param>
	public void AttachRoute(RouteInfo route) {
		Debug.Log("AttachRoute");
		this.route = route;

		routeAchieve.SetActive(!route.isBoss);
		bossArrival.SetActive(route.isBoss);

		selectRouteLabel.text = route.routeName;

		SetRouteEnabled(route.availableFlag != 0);
		// The 100.0f divisor forces float division to turn the percentage into a fill amount, e.g.
		// 75 gives 0.75.
		routeAchieveGauge.fillAmount = route.routeAchieve / 100.0f;
		routeAchieveText.text = route.routeAchieve + "%";

		RouteLockedImage.SetActive(route.availableFlag == 0);

		enemyNum.text = string.Format("敵ﾄﾗｯｸ {0}/{1} 台", Convert.ToString(route.workCount), Convert.ToString(route.workCountMax));

		// Any nonzero status shows the current-route marker. A zero status hides the marker if it
		// exists and creates nothing.
		if (route.status != 0) {
			if (nowRouteObject == null) {
				nowRouteObject = GameObject.Instantiate(nowRoutePrefab);
				nowRouteObject.transform.SetParent(transform, false);
			}
			nowRouteObject.SetActive(true);
		} else if (nowRouteObject != null) {
			nowRouteObject.SetActive(false);
		}

		if (route.isNewest) {
			if (nextObject == null) {
				// The prefab's scale is read first and reapplied after positioning, so the
				// instance ends up at the prefab's scale whatever parenting does in create.
				var bkscale = nextPrefab.transform.localScale;

				nextObject = GameObjectInstantiater.create(nextPrefab, transform);
				nextObject.transform.localPosition = new Vector3(-50, 53, 0);

				nextObject.transform.localScale = bkscale;
			}
			nextObject.SetActive(true);
		} else if (nextObject != null) {
			nextObject.SetActive(false);
		}
	}

    /// <summary>ルートボタンが押されたとき呼ばれます。</summary>
    public void OnSelectRouteButtonClicked() {
		Debug.Log("OnSelectRouteButtonClicked");

		// デリゲートを呼んでSelectAreaに通知。
		if (OnSelectRouteButton != null) {
			// Skipped when no listener is assigned.
			OnSelectRouteButton(route);
		}
	}

	/// <summary>ボタンを押せるように設定。</summary>
	private void SetRouteEnabled(bool enabled) {
		// Turning off the Button component stops it from reacting to clicks, and the label turns
		// gray to show this.
		selectRouteButotn.enabled = enabled;
		selectRouteLabel.color = !enabled ? Color.gray : Color.white;
	}

	/// <summary>
	/// Writes the scale and the anchored position directly to this button's RectTransform.
	/// </summary>
	void onUpdateRouteButtonScale(Vector3 value) {
		GetComponent<RectTransform>().localScale = value;
	}

	void onUpdateRouteButtonPos(Vector2 value) {
		GetComponent<RectTransform>().anchoredPosition = value;
	}
}
