/*
 * Shows one row of archive nodes, filling one PartsArchiveNode per data entry and hiding the rest.
 * setup stores the row's data and marks the row Reserve. The nodes are then filled either at once
 * or later by dilaySetup, which does the work only once per setup call. Long presses from the
 * nodes are forwarded to the handler the view registers.
 */
using System.Collections.Generic;
using UnityEngine;
using game.common;

/// <summary>
/// パーツ/召喚嬢図鑑の１行分のノード
/// </summary>
public class PartsArchiveRowNode : MonoBehaviour
{
    /// <summary>
    /// 長押しデリゲート
    /// </summary>
    public delegate void OnLongPressedNodeDelegate(PartsArchiveData data);

    /// <summary>
    /// 処理状態
    /// </summary>
    private enum SetupState
    {
        /// <summary>
        /// Not means no data has been given yet, Reserve means data is stored but the nodes are not
        /// filled, and Complete means the nodes show the current data.
        /// </summary>
        Not,
        Reserve,
        Complete,
    }

    /// <summary>
    /// 処理状態
    /// </summary>
    private SetupState setupState = SetupState.Not;
    /// <summary>
    /// データリスト
    /// </summary>
    [SerializeField]
    private List<PartsArchiveData> datas;
    /// <summary>
    /// ノードリスト
    /// </summary>
    [SerializeField]
    private List<GameObject> nodes;
    /// <summary>
    /// 長押しイベント
    /// </summary>
    private OnLongPressedNodeDelegate onLongPressedNodeEvent;

    /// <summary>
    /// 長押しイベントを登録
    /// </summary>
    /// <param name="e"></param>
    public void setOnLongPressedNodeEvent(OnLongPressedNodeDelegate e) { this.onLongPressedNodeEvent = e; }

    /// <summary>
    /// 長押しブロック
    /// </summary>
    /// <param name="data"></param>
    private void onLongPressedNode(PartsArchiveData data)
    {
        if (this.onLongPressedNodeEvent != null)
        {
            this.onLongPressedNodeEvent(data);
        }
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="datas"></param>
    public void setup(List<PartsArchiveData> datas, bool isForceSetup = true)
    {
        // Setting Reserve first makes the next dilaySetup rebuild the nodes even if this row was
        // already Complete with older data.
        this.setupState = SetupState.Reserve;

        this.datas = datas;

        if (isForceSetup)
        {
            this.dilaySetup();
        }
    }

    /// <summary>
    /// 遅延セットアップ
    /// </summary>
    public void dilaySetup()
    {
        // A row that is not in Reserve returns at once, so repeated scroll calls do not rebuild a
        // filled row until setup is called again.
        if (this.setupState != SetupState.Reserve)
        {
            return;
        }

        if (this.datas == null || this.nodes == null)
        {
            return;
        }

        // For example, with four node objects and three entries, nodes 0 to 2 are shown and filled
        // and node 3 is hidden.
        for (int i = 0; i < nodes.Count; ++i)
        {
            GameObject node = nodes[i];

            // データ分のノードを表示
            if (this.datas.Count > i)
            {
                PartsArchiveData data = this.datas[i];
                node.SetActive(true);
                
                // ノードにデータをセット
                PartsArchiveNode partsNode = node.GetComponent<PartsArchiveNode>();
                partsNode.setup(data);
                partsNode.setOnLongPressEvent(this.onLongPressedNode);
            }
            else
            {
                node.SetActive(false);
            }
        }

        this.setupState = SetupState.Complete;
    }

    /// <summary>
    /// ノードの表示・非表示を設定
    /// </summary>
    /// <param name="isActive"></param>
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);

        // 非表示化するときにノードも全て非表示化
        if (!isActive && this.nodes != null)
        {
            // Hiding a row also hides its nodes. dilaySetup turns the needed ones back on when the
            // row is filled again.
            foreach(GameObject node in nodes)
            {
                node.SetActive(false);
            }
        }
    }
}
