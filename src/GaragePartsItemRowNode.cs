/*
 * Lays out one row of part nodes and relays their events, plus an optional remove button, to the
 * row's owner. setup walks the node slots in order, hides slot 0 when a remove button is shown,
 * assigns the items to the remaining slots and hides any left over. Handlers must be set before
 * setup, because setup can press a node or the remove button right away.
 */
using System.Collections.Generic;
using UnityEngine;

public class GaragePartsItemRowNode : MonoBehaviour
{
    [SerializeField] private List<GameObject> nodes;
    [SerializeField] private GameObject removeButton;

    public delegate void OnNodePressDelegate(GaragePartsItemNode node);
    public delegate void OnRemoveButtonPressDelegate(Transform removeButtonTransform);
    public delegate void OnNodeImageLongPressDelegate(GaragePartsItemData data);
    /// <summary>
    /// Each setter keeps one handler, and the private relays below pass item-node events on to it.
    /// </summary>
    private event OnNodePressDelegate onNodePressEvent;
    private event OnRemoveButtonPressDelegate onRemoveButtonPressEvent;
    private event OnNodeImageLongPressDelegate onNodeImageLongPressEvent;

    /// <summary>
    /// onNodePressed 時に実行するイベント設定
    /// </summary>
    /// <param name="e"></param>
    public void setOnNodePressEvent (OnNodePressDelegate e) {
        this.onNodePressEvent = e;
    }
    /// <summary>
    /// 選択ノード
    /// </summary>
    void onNodePressed (GaragePartsItemNode node) {
        if (this.onNodePressEvent != null) this.onNodePressEvent(node);
    }

    /// <summary>
    /// onNodeImagePressed 時に実行するイベント設定
    /// </summary>
    /// <param name="e"></param>
    public void setOnNodeImageLongPressEvent (OnNodeImageLongPressDelegate e) {
        this.onNodeImageLongPressEvent = e;
    }
    /// <summary>
    /// 部品画像長押し
    /// </summary>
    void onNodeImageLongPressed (GaragePartsItemData data) {
        if (this.onNodeImageLongPressEvent != null) { this.onNodeImageLongPressEvent(data); }
    }

    /// <summary>
    /// onRemoveButtonPressed時に実行するイベントの設定
    /// </summary>
    /// <param name="e"></param>
    public void setOnRemoveButtonPressEvent (OnRemoveButtonPressDelegate e) {
        this.onRemoveButtonPressEvent = e;
    }
    /// <summary>
    /// 解除ボタン
    /// </summary>
    public void onRemoveButtonPressed () {
        if (this.onRemoveButtonPressEvent != null) { this.onRemoveButtonPressEvent(this.removeButton.transform); }
    }

    public void setup (List<GaragePartsItemData> datas, bool isRemoveButton = false, int equipedNumber = 0) {
        // flg is always true, so isRemoveButton == flg is simply isRemoveButton.
        bool flg = true;
        // x counts items used and o counts slots, and a hidden remove slot uses no item.
        int x = 0;
        for (int o = 0; o < this.nodes.Count; o++) {
            GameObject n = this.nodes[o];
            if (datas.Count > x) {
                GaragePartsItemData data = datas[x];
                // Example: with 4 slots, 2 items and the remove button on, slot 0 is hidden, slot
                // 1 gets item 0, slot 2 gets item 1 and slot 3 is hidden.
                if (o == 0 && isRemoveButton == flg) {
                    n.SetActive(false);
                } else {
                    n.SetActive(true);
                    GaragePartsItemNode itemNode = n.GetComponent<GaragePartsItemNode>();
                    itemNode.setup(data);
                    itemNode.setOnPressEvent(this.onNodePressed);
                    itemNode.setOnImageLongPressEvent(this.onNodeImageLongPressed);
                    // A node marked equipped whose equipNumber matches equipedNumber is pressed at
                    // once and reaches onNodePressEvent. With the default of 0, this matches an
                    // equipped item whose equipNumber was never set.
                    if (data.equipNumber == equipedNumber && data.isEquiped) {
                        itemNode.onPressed();
                    }
                    x++;
                }
            } else {
                n.SetActive(false);
            }
        }
        this.removeButton.SetActive(isRemoveButton == flg);
        // With a remove button and equipedNumber 0, the remove handler fires at once and receives
        // the remove button's transform.
        if (isRemoveButton && equipedNumber == 0) {
            this.onRemoveButtonPressed();
        }
    }
}
