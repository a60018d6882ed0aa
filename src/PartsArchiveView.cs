/*
 * Lays the filtered archive entries out in rows of kRowNodeMax nodes under nodeParent. Row objects
 * are reused between tab changes, and more are created only when a list needs them. Only the first
 * kRowSetupMax rows are filled at once, and onValueChange fills the others as scrolling nears
 * them, through PartsArchiveRowNode.dilaySetup. Long presses from any row reach the handler set by
 * setOnNodeLongPressEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;

using PartsData = PartsArchiveData;

/// <summary>
/// パーツ/召喚嬢図鑑画面のビュークラス
/// </summary>
public class PartsArchiveView : MonoBehaviour
{
    private const int kRowNodeMax = 4;
    private const int kRowSetupMax = 6;

    /// <summary>
    /// 長押しデリゲート
    /// </summary>
    /// <param name="data"></param>
    public delegate void OnNodeLongPressDelegate(PartsArchiveData data);
    
    /// <summary>
    /// 行ノードプレハブ
    /// </summary>
    [SerializeField]
    private GameObject rowNodePrefab;
    /// <summary>
    /// ノード親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject nodeParent;
    /// <summary>
    /// ノードリスト
    /// </summary>
    private List<PartsArchiveRowNode> nodes = new List<PartsArchiveRowNode>();
    /// <summary>
    /// 行毎に分割したデータリスト
    /// </summary>
    private List<List<PartsData>> splitDatas = new List<List<PartsData>>();
    /// <summary>
    /// セットアップ行番号記憶
    /// </summary>
    private int preRowNodeIndex = -1;
    /// <summary>
    /// 長押しイベント
    /// </summary>
    private OnNodeLongPressDelegate onNodeLongPressEvent;

    /// <summary>
    /// ノード長押しイベント登録
    /// </summary>
    /// <param name="e"></param>
    public void setOnNodeLongPressEvent(OnNodeLongPressDelegate e) { this.onNodeLongPressEvent = e; }

    /// <summary>
    /// ノード長押しイベント処理
    /// </summary>
    /// <param name="data"></param>
    private void onNodeLongPressed(PartsData data)
    {
        if (this.onNodeLongPressEvent != null)
        {
            this.onNodeLongPressEvent(data);
        }
    }

    /// <summary>
    /// タブ切り替えされて、データが変わった際に呼び出すセットアップ関数
    /// </summary>
    /// <param name="datas"></param>
    public void setup(List<PartsData> datas)
    {
        // 位置を先頭に戻す
        this.nodeParent.transform.localPosition = Vector3.zero;
        // Resetting to -1 makes the next scroll event fill rows even if it lands on the same index
        // as before the tab change.
        this.preRowNodeIndex = -1;

        // データを作り直す
        this.splitDatas.Clear();
        // For example, 10 entries give rows of 4, 4 and 2: at i = 8, 8 + 4 exceeds 10, so count is
        // 10 % 4 = 2. An empty list gives no rows.
        for (int i = 0; i < datas.Count; i += kRowNodeMax)
        {
            int count = kRowNodeMax;
            if (i + kRowNodeMax > datas.Count)
            {
                // 最終行
                count = datas.Count % kRowNodeMax;
            }

            // 行ごとのデータをcountで分割して挿入
            this.splitDatas.Add(datas.GetRange(i, count));
        }

        // 表示データを再設定
        if (this.splitDatas != null)
        {
            int dataCount = this.splitDatas.Count;

            // 行ノードを足りない分生成
            if (dataCount > this.nodes.Count)
            {
                // Row objects are only added here and never destroyed, so nodes can hold more rows
                // than the current list needs.
                for (int i = this.nodes.Count; i < this.splitDatas.Count; ++i)
                {
                    // インスタンスを生成し、起動
                    GameObject instance = GameObjectInstantiater.create(this.rowNodePrefab, nodeParent.transform);
                    PartsArchiveRowNode rowNode = instance.GetComponent<PartsArchiveRowNode>();
                    rowNode.setOnLongPressedNodeEvent(onNodeLongPressed);
                    this.nodes.Add(rowNode);
                }
            }

            // データ数に応じてノードの表示のON・OFF
            for (int i = 0; i < this.nodes.Count; ++i)
            {
                // Spare rows left from a longer earlier list are hidden together with their nodes.
                this.nodes[i].setActive(i < dataCount);
            }

            // 行ノード分のデータを設定
            for (int i = 0; i < this.splitDatas.Count; ++i)
            {
                if (this.nodes.Count > i)
                {
                    // Rows 0 to 5 are filled now. Later rows stay in Reserve until onValueChange
                    // reaches them.
                    bool isForceSetup = i < kRowSetupMax;

                    PartsArchiveRowNode node = this.nodes[i];
                    node.setup(this.splitDatas[i], isForceSetup);
                }
            }
        }
    }


    /// <summary>
    /// スクロール時にセットアップしていない行をセットアップする関数
    /// </summary>
    public void onValueChange(Vector2 value)
    {
        if (this.splitDatas == null) { return; }
        if (this.nodes == null) { return; }

        int dataCount = this.splitDatas.Count;
        // Reading value.y as 1 at the top and 0 at the bottom, index is the row near the top of
        // the view. For example, 20 rows at y = 0.5 give index 10.
        int index = (int)((dataCount) * (1f - value.y));
        if (index != this.preRowNodeIndex)
        {
            // start is clamped so the window ends at the last row. For example, 20 rows with index
            // 18 give start min(18, 15) = 15, and rows 15 to 19 are filled, kRowSetupMax - 1 rows
            // in all.
            int start = Mathf.Min(index, dataCount - (kRowSetupMax - 1));
            int end = start + kRowSetupMax - 1;
            for (int i = start; i < end; ++i)
            {
                // With fewer than five rows start is negative, and this check skips those indices.
                if (0 <= i && i < dataCount)
                {
                    this.nodes[i].dilaySetup();
                }
            }
        }

        this.preRowNodeIndex = index;
    }
}
