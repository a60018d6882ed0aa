/*
 * Shows a list of PartsItemData as rows of four, reusing a pool of row objects across calls. setup
 * splits the data into chunks, grows the pool if needed, hides unused rows and passes each chunk
 * to its row. Press and long-press events from rows pass up through this view to the handlers set
 * by the two setter methods. Scroll changes call delaySetup on a window of rows around the scroll
 * position, and updateSellIndex reuses the chunks stored by the last setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartsItemView : MonoBehaviour
{
    public delegate void OnNodePressDelegate(PartsItemData data);
    public delegate void OnNodeLongPressDelegate(PartsItemData data);

    // パーツリストの1行あたりのアイテム数
    // 行自体を1個にまとめて、行内のリストはスクロールしない
    private const int kRowNodeMax = 4;

    // 初回表示設定件数
    private const int kRowSetupMax = 4;

    [SerializeField]
    private GameObject partsItemRowNodePrefab;

    /// <summary>
    /// パーツリストの1行単位がインスタンスされる場所
    /// </summary>
    [SerializeField]
    private GameObject partsItemViewContent;

    private event OnNodePressDelegate onNodePressEvent;
    private event OnNodeLongPressDelegate onNodeLongPressEvent;

    // 行単位をリストで管理
    private List<PartsItemRowNode> rowNodeList = new List<PartsItemRowNode>();

    private List<List<PartsItemData>> splitDatas = new List<List<PartsItemData>>();

    private int preRowIndex_ = -1;

    /// <summary>
    /// Plain assignment, so a later call replaces the earlier handler instead of adding to it.
    /// </summary>
    public void setNodePressEvent(OnNodePressDelegate e)
    {
        onNodePressEvent = e;
    }
    public void setNodeLongPressEvent(OnNodeLongPressDelegate e)
    {
        onNodeLongPressEvent = e;
    }

    // PartsItemRowNode.OnNodePressDelegateから届くのでさらに上へ
    private void onNodePressed(PartsItemData data)
    {
        if (onNodePressEvent != null)
        {
            onNodePressEvent(data);
        }
    }

    // PartsItemRowNode.OnNodeLongPressDelegateから届くのでさらに上へ
    private void onNodeLongPressed(PartsItemData data)
    {
        if (onNodeLongPressEvent != null)
        {
            onNodeLongPressEvent(data);
        }
    }

    // setup
    public void setup(List<PartsItemData> datas, bool isEvolution)
    {
        // Resetting this makes the next scroll event run delaySetup even if the scroll position
        // has not changed.
        preRowIndex_ = -1;

        splitDatas.Clear();
        for (int i = 0; i < datas.Count; i += kRowNodeMax)
        {
            int size = kRowNodeMax;

            // 最後の行は残りのデータ分のインスタンスだけにしたい
            if ((i + kRowNodeMax) > datas.Count)
            {
                // 4で割った余りに差し変え
                size = datas.Count % kRowNodeMax;
            }
            splitDatas.Add(datas.GetRange(i, size));
        }

        if (null != splitDatas)
        {
            int rowCount = splitDatas.Count;

            // 必要な行分をインスタンス
            if (rowNodeList.Count < rowCount)
            {
                for (int i = rowNodeList.Count; i < rowCount; i++)
                {
                    GameObject g;
                    // The pool only grows: rows are created for new indices and are never
                    // destroyed, so a shorter list later leaves spare rows.
                    g = game.common.GameObjectInstantiater.create(partsItemRowNodePrefab, partsItemViewContent.transform);
                    g.name = "PartsItemRowNode" + i;
                    PartsItemRowNode rowNode = g.GetComponent<PartsItemRowNode>();
                    // Rows report to this view's methods rather than to the outside handlers, so
                    // replacing a handler later needs no rewiring of existing rows.
                    rowNode.setNodePressEvent(onNodePressed);
                    rowNode.setNodeLongPressEvent(onNodeLongPressed);
                    rowNodeList.Add(rowNode);
                }
            }

            // 全行分のオブジェクトは作成しているので活性フラグで切り替え
            for (int i = 0; i < rowNodeList.Count; i++)
            {
                // Rows beyond the current chunk count stay pooled but hidden.
                bool isActive = (i < rowCount);
                rowNodeList[i].SetActive(isActive);
            }

            // データ設定
            for (int i = 0; i < splitDatas.Count; i++)
            {
                if (rowNodeList.Count > i)
                {
                    // Only the first kRowSetupMax rows get true; later rows get false, and
                    // scrolling later calls delaySetup on them as they come into range.
                    bool isFirstSetup = (i < kRowSetupMax);
                    PartsItemRowNode rowNode = rowNodeList[i];
                    rowNode.setup(splitDatas[i], isEvolution, isFirstSetup);
                }
            }
        }

    }

    // buildすごく重くなるから保持してたほうがよさそう
    public void updateSellIndex()
    {
        if (null != splitDatas)
        {
            for (int i = 0; i < splitDatas.Count; i++)
            {
                if (rowNodeList.Count > i)
                {
                    PartsItemRowNode rowNode = rowNodeList[i];
                    // Refreshes badges from the stored chunks without rebuilding the rows.
                    rowNode.setSellIndexBadge(splitDatas[i]);
                }
            }
        }
    }

    /// <summary>
    /// ScrollRectに差し込む
    /// </summary>
    public void OnScrollRectValueChanged(Vector2 value)
    {
        if (null == splitDatas) return;
        if (null == rowNodeList) return;

        int rowCount = splitDatas.Count;

        // ScrollRect reports y as 1 at the top and 0 at the bottom, so with 20 rows a value of
        // 0.75 maps to row 5; at the very bottom this equals rowCount, so the start is held back
        // to fill the last rows.
        int currentRowIndex = (int)(rowCount * (1.0f - value.y));
        if (currentRowIndex != preRowIndex_)
        {
            // With 20 rows and y at 0, the index is 20 and start becomes min(20, 16) = 16, so rows
            // 16 to 19 are prepared.
            int start = Mathf.Min(currentRowIndex, rowCount - kRowSetupMax);

            // end
            int end = start + kRowSetupMax;
            // end is exclusive, so each scroll step prepares kRowSetupMax rows from start,
            // e.g. rows 5 to 8.
            for (int index = start; index < end; index++)
            {
                // With fewer rows than kRowSetupMax, start can go negative; for 2 rows start is
                // -2, and this check keeps only indices 0 and 1.
                if (0 <= index && index < rowCount)
                {
                    rowNodeList[index].delaySetup();
                }
            }
            preRowIndex_ = currentRowIndex;
        }
    }
}
