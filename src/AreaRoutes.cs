/*
 * Manages one area's route buttons: it binds route data to them, relays their clicks with this
 * area's ID, and animates them in or hides them. Start records each button's home position and
 * subscribes to its click event; StartRouteButtonAnimation depends on those recorded positions, so
 * Start must run first. Attach fills the buttons with routes by index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AreaRoutes : MonoBehaviour
{
    /// <summary>
    /// ボタンが選択された際のイベントのデリゲート
    /// </summary>
    /// <param name="areaId">選択された路線のあるエリアのID</param>
    /// <param name="routeId">選択された路線のID</param>
    public delegate void OnRouteSelectedDelegate(int areaId, int routeId);
    
    /// <summary>
    /// ボタンが選択された際呼ばれるイベント
    /// </summary>
    public OnRouteSelectedDelegate OnRouteSelected;

    /// <summary>
    /// エリア内の路線（の情報）のリスト
    /// </summary>
    private List<areaRouteApi.RouteInfo> routeList;

    /// <summary>
    /// エリア内の路線ボタンの一覧
    /// </summary>
    [Tooltip("エリア内の路線ボタンの一覧"), SerializeField]
    private SelectRouteButton[] selectRouteButtons;

    /// <summary>
    /// エリアID
    /// </summary>
    [Tooltip("エリアID"), SerializeField]
    private int areaId;

    public int AreaId { get { return areaId; } }

    /// <summary>
    /// ボタンの位置の初期位置のマップ
    /// </summary>
    private Dictionary<SelectRouteButton, Vector2> routeButtonInitialPositionMap;

    private void Start()
    {
        // Each button must appear only once in selectRouteButtons, since Dictionary.Add throws on
        // a repeated key.
        routeButtonInitialPositionMap = new Dictionary<SelectRouteButton, Vector2>();
        foreach(var button in selectRouteButtons)
        {
            var rectTransform = button.GetComponent<RectTransform>();
            var anchoredPosition = rectTransform.anchoredPosition;
            routeButtonInitialPositionMap.Add(button, anchoredPosition);

            // ボタンが押された際のイベントを中継してOnRouteSelectedを呼び出す
            button.OnSelectRouteButton += route =>
            {
                if (OnRouteSelected != null)
                {
                    // Clicks are forwarded with this component's serialized areaId and the clicked
                    // route's ID, and are skipped if nothing is subscribed.
                    OnRouteSelected(areaId, route.routeId);
                }
            };
        }
    }
    private void Update()
    {
    }

    /// <summary>
    /// エリア内の路線情報を与えます
    /// </summary>
    /// <param name="routeList">エリア内の路線</param>
    public void Attach(List<areaRouteApi.RouteInfo> routeList)
    {
        this.routeList = routeList;

        // Route i goes to button i, so the list may not be longer than selectRouteButtons. Buttons
        // past the list's end keep whatever route they had.
        for (var i = 0; i < this.routeList.Count; i++)
        {
            selectRouteButtons[i].AttachRoute(this.routeList[i]);
        }
    }

    /// <summary>
    /// ボタンのアニメーションを開始
    /// エリアが開放された時に呼ばれる関数　
    /// ボタンがエリアの中央から徐々に出てきます
    /// </summary>
    public void StartRouteButtonAnimation()
    {
        // エリアRoutesのRectTransformを取得
        var rectTransform = this.GetComponent<RectTransform>();

        // 中心座標を作る
        var centerOfMap = new Vector2(rectTransform.anchoredPosition.x + rectTransform.sizeDelta.x * rectTransform.pivot.x,
            rectTransform.anchoredPosition.y + rectTransform.sizeDelta.y * rectTransform.pivot.y);

        // ボタンの開始位置を求める（[中心座標]から[十分離れた位置]に移動させている）
        var initialAreaPositions = routeButtonInitialPositionMap.Values.ToList().ConvertAll(value =>
        {
            // LerpUnclamped with t = 10 gives center + 10 * (home - center), pushing each button
            // ten times as far out along its direction from the centre. With centre (0,0) and home
            // (30,-20), the start is (300,-200). Start positions are paired with
            // selectRouteButtons by index i.
            return Vector2.LerpUnclamped(centerOfMap, value, 10);
        }).ToArray();

        // ボタンの位置を開始位置に移動
        for (var i = 0; i < initialAreaPositions.Length; i++)
        {
            var rect = selectRouteButtons[i].GetComponent<RectTransform>();
            rect.anchoredPosition = initialAreaPositions[i];
        }

        // 路線ボタンのオブジェクトをオンにする
        foreach (var button in selectRouteButtons)
        {
            // Buttons hidden by HideRouteButtons become visible again here, already placed at
            // their start positions.
            button.gameObject.SetActive(true);
        }

        // ボタンのアニメーションについて定義
        var animTime = 0.3f;
        var animDelay = 0.1f;
        // Each later button starts delayDelta later and runs delayDelta shorter, so all finish
        // together. With 3 buttons, delayDelta is 0.1, giving delays and durations of 0.1/0.3,
        // 0.2/0.2 and 0.3/0.1, all ending at 0.4 s. With no buttons the loops do not run.
        var delayDelta = animTime / initialAreaPositions.Length;

        for (var i = 0; i < initialAreaPositions.Length; i++)
        {
            // ボタンを取得
            var button = selectRouteButtons[i];

            // ボタンのスケールのアニメーション
            // 2倍の大きさから元の大きさに縮める
            // onupdateでボタンのサイズをアップデート
            iTween.ValueTo(button.gameObject, iTween.Hash("from", new Vector3(2, 2, 2), "to", Vector3.one, "time", animTime, "delay", animDelay, "easeType", iTween.EaseType.easeInOutQuad,
                "onupdate", "onUpdateRouteButtonScale", "onupdatetarget", button.gameObject));

            // ボタンの位置のアニメーション
            // 開始位置から元の位置に戻す
            // onupdateでボタンの座標をアップデート
            iTween.ValueTo(button.gameObject, iTween.Hash("from", initialAreaPositions[i], "to", routeButtonInitialPositionMap[button], "time", animTime, "delay", animDelay, "easeType", iTween.EaseType.easeInOutQuad,
                "onupdate", "onUpdateRouteButtonPos", "onupdatetarget", button.gameObject));

            // 次のボタンのアニメーションのために値を更新する
            animDelay += delayDelta;
            // Scale and position tweens send their onupdate messages to the button's own
            // GameObject, not to this component.
            animTime -= delayDelta;
        }
    }

    /// <summary>
    /// ボタンを非表示にする
    /// </summary>
    public void HideRouteButtons()
    {
        foreach (var selectRouteButton in selectRouteButtons)
        {
            // Buttons are only deactivated; their recorded home positions are kept for the next
            // StartRouteButtonAnimation.
            selectRouteButton.gameObject.SetActive(false);
        }
    }
}
