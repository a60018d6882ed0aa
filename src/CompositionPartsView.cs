using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Part list of the composition screens: rows of PartsItemRowNode holding the given parts, the press and
/// long-press of a part passed up, and the pick-number badges refreshed from each part's selectIndex.
/// </summary>
public class CompositionPartsView : MonoBehaviour
{
    public delegate void OnNodePressedDelegate(PartsItemData data);
    public delegate void OnNodeLongPressedDelegate(PartsItemData data);

    // パーツリストの1行あたりのアイテム数
    private const int kRowNodeMax = 4;

    [SerializeField]
    private GameObject partsItemRowNodePrefab;

    /// <summary>
    /// パーツリストの1行単位がインスタンスされる場所
    /// </summary>
    [SerializeField]
    private GameObject partsItemViewContent;

    private OnNodePressedDelegate onNodePressedEvent;
    private OnNodeLongPressedDelegate onNodeLongPressedEvent;

    private List<PartsItemRowNode> rowNodeList = new List<PartsItemRowNode>();

    private List<List<PartsItemData>> splitDatas = new List<List<PartsItemData>>();

    public void setNodePressedEvent(OnNodePressedDelegate e)
    {
        onNodePressedEvent = e;
    }

    public void setNodeLongPressedEvent(OnNodeLongPressedDelegate e)
    {
        onNodeLongPressedEvent = e;
    }

    private void onNodePressed(PartsItemData data)
    {
        if (onNodePressedEvent != null)
        {
            onNodePressedEvent(data);
        }
    }

    private void onNodeLongPressed(PartsItemData data)
    {
        if (onNodeLongPressedEvent != null)
        {
            onNodeLongPressedEvent(data);
        }
    }

    /// <summary>
    /// Splits the parts into rows of four; rows are created when needed, reused later and hidden
    /// beyond the data.
    /// </summary>
    public void setup(List<PartsItemData> datas)
    {
        splitDatas.Clear();
        for (int i = 0; i < datas.Count; i += kRowNodeMax)
        {
            splitDatas.Add(datas.GetRange(i, Mathf.Min(kRowNodeMax, datas.Count - i)));
        }

        for (int i = rowNodeList.Count; i < splitDatas.Count; i++)
        {
            GameObject g = game.common.GameObjectInstantiater.create(partsItemRowNodePrefab, partsItemViewContent.transform);
            g.name = "PartsItemRowNode" + i;
            PartsItemRowNode rowNode = g.GetComponent<PartsItemRowNode>();
            rowNode.setNodePressEvent(onNodePressed);
            rowNode.setNodeLongPressEvent(onNodeLongPressed);
            rowNodeList.Add(rowNode);
        }

        for (int i = 0; i < rowNodeList.Count; i++)
        {
            rowNodeList[i].SetActive(i < splitDatas.Count);
            if (i < splitDatas.Count)
            {
                rowNodeList[i].setup(splitDatas[i], false);
            }
        }
    }

    /// <summary>
    /// Redraws the pick-number badges of the shown parts from their selectIndex.
    /// </summary>
    public void updateCursorIndex()
    {
        for (int i = 0; i < splitDatas.Count && i < rowNodeList.Count; i++)
        {
            rowNodeList[i].setSellIndexBadge(splitDatas[i]);
        }
    }
}
