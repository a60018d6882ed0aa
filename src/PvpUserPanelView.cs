/*
 * Opponent list that reuses its row objects. setup runs UpdateList, which creates rows when there
 * is more data than rows and hides surplus rows when there is less. It then fills every visible
 * row, loads images row by row, and finally shows or hides the update button at the bottom. Each
 * row's battle press is routed through this view to the single handler set by
 * setOnPvpBattleButtonPressEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.common;
using static pvpApi;

/// <summary>
/// リストビュー
/// </summary>
public class PvpUserPanelView : MonoBehaviour
{

    public delegate void OnPvpBattleButtonPressDelegate (PvpUserData data);

    // リストノードの親
    [SerializeField]
    private GameObject nodeParent;

    // リストノードのプレハブ
    [SerializeField]
    private GameObject nodePrefab;

    // 一覧更新ボタン表示のためのオブジェクト
    [SerializeField]
    private GameObject updateButtonNode;

    // 戦闘ボタンが押された時
    private event OnPvpBattleButtonPressDelegate onPvpBattleButtonPressEvent;

    // ノード格納用
    private List<GameObject> nodes = new List<GameObject> ();

    /// <summary>
    /// True until the first UpdateList finishes. While it is set, creating and filling each row
    /// waits a frame, which spreads the first build over several frames.
    /// </summary>
    private bool isFirstListUpdate = true;

    /// <summary>
    /// ボタン押下イベント登録
    /// </summary>
    /// <param name="e">登録イベント</param>
    public void setOnPvpBattleButtonPressEvent (OnPvpBattleButtonPressDelegate e)
    {
        this.onPvpBattleButtonPressEvent = e;
    }

    /// <summary>
    /// リストノードのボタンが押下された時
    /// </summary>
    /// <param name="data">対戦相手データ</param>
        private void onPvpBattleButtonPressed (PvpUserData data)
    {
        if (this.onPvpBattleButtonPressEvent != null) {
            this.onPvpBattleButtonPressEvent (data);
        }
    }

    // Use this for initialization
    private void Start ()
    {
    }

    private void Update ()
    {
    }

    public IEnumerator setup (List<PvpUserData> datas, bool isHistory)
    {
        // The caller's coroutine resumes only after the whole update, including image loading, has
        // finished.
        yield return StartCoroutine (this.UpdateList (datas, isHistory));
    }

    /// <summary>
    /// リストを更新
    /// </summary>
    /// <param name="datas">リストノードに表示するデータリスト</param>
    private IEnumerator UpdateList (List<PvpUserData> datas, bool isHistory)
    {
        // リストのゲームオブジェクトの生成、破棄
        if (nodes.Count < datas.Count) {
            // Only the missing rows are created; with 3 existing rows and 5 data items, rows 3 and
            // 4 are added.
            for (int i = nodes.Count; i < datas.Count; ++i) {
                GameObject nodeObj = GameObjectInstantiater.create (this.nodePrefab, this.nodeParent.transform);

                nodes.Add (nodeObj);
                PvpUserPanelNode node = nodeObj.GetComponent<PvpUserPanelNode> ();

                // The handler is bound once when the row is created, and reused rows keep it.
                node.setOnPvpBattleButtonPressEvent (this.onPvpBattleButtonPressed);

                if (this.isFirstListUpdate) {
                    yield return null;
                }
            }
        } else if (nodes.Count > datas.Count) {
            // Surplus rows are hidden, not destroyed, so a later longer list can reuse them.
            for (int i = datas.Count; i < nodes.Count; ++i) {
                GameObject nodeObj = nodes [i];

                nodeObj.SetActive (false);
            }
        }

        // リストの更新
        for (int i = 0; i < datas.Count; ++i) {
            GameObject nodeObj = nodes [i];

            // Reactivates rows that an earlier, shorter list had hidden.
            nodeObj.SetActive (true);

            PvpUserPanelNode node = nodeObj.GetComponent<PvpUserPanelNode> ();

            node.setup (datas [i]);

            if (this.isFirstListUpdate) {
                yield return null;
            }
        }

        // 画像の初期化
        for (int i = 0; i < datas.Count; ++i) {
            GameObject nodeObj = nodes [i];

            nodeObj.SetActive (true);
            PvpUserPanelNode node = nodeObj.GetComponent<PvpUserPanelNode> ();

            // Each row's two end-of-frame image loads finish before the next row starts.
            yield return StartCoroutine (node.initImages ());
        }

        if (!isHistory) {
            this.updateButtonNode.SetActive (true);
            // Moving the update button to the last sibling keeps it below any rows created in this
            // call.
            this.updateButtonNode.transform.SetAsLastSibling ();
        } else {
            this.updateButtonNode.SetActive (false);
        }

        this.isFirstListUpdate = false;
    }
}
