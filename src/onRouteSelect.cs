/*
 * Opens the route selection panel with a grow-from-zero scale animation driven by iTween.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel is activated first, then its scale is zeroed, and then iTween grows it to 1 on x and
/// y. The Vector2 assignment also sets z to 0.
/// </summary>
public class onRouteSelect : MonoBehaviour {

    /// <summary>
    /// ルート選択のメニューの表示領域オブジェクト
    /// </summary>
    public GameObject selectRoutePanel;

	/// <summary>
	/// ルート選択ボタン押下時の処理。（左フッタ内の「ルート選択」ボタン）
    /// selectRoutePanelを表示状態に戻す
	/// </summary>
	public void onRouteSelectButtonDown() {
        // タッチしたら開始
        selectRoutePanel.SetActive(true);

        //スケールを0に
        selectRoutePanel.transform.localScale = new Vector2(0, 0);

        //等倍率にアニメーション
        iTween.ScaleTo(selectRoutePanel, iTween.Hash("x", 1, "y",1));
    }
}
