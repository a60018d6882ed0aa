/*
 * Lays out one row of part cells, with child node i showing list entry i. setup stores the list
 * and marks it Reserve; delaySetup does the filling only from that state and then marks it
 * Complete, so a caller can pass forceSetup false and fill the row later. Presses on any cell go
 * through the row to one callback per gesture. setSellIndexBadge refreshes the cells' selection
 * badges once the row is complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartsItemRowNode : MonoBehaviour
{
    /// <summary>
    /// Tracks whether delaySetup still has work to do; it acts only in Reserve.
    /// </summary>
    private enum SetupState
    {
        Not ,
        Reserve ,
        Complete ,
    }
    [SerializeField] private List<PartsItemData> datas_ = null;
    [SerializeField] private List<GameObject> nodes = null;
    [SerializeField] private GameObject underLineObject = null;
    [SerializeField] private Animator animator_ = null;
    private SetupState setupState_;
    private bool isEvolution_;
    private OnNodePressDelegate OnNodePressEvent;
    public delegate void OnNodePressDelegate(PartsItemData data);
    private OnNodeLongPressDelegate OnNodeLongPressEvent;
    public delegate void OnNodeLongPressDelegate(PartsItemData data);


    private event OnNodePressDelegate onNodePressEvent
    {
        add
        {
            OnNodePressEvent += value;
        }
        remove
        {
            OnNodePressEvent -= value;
        }
    }


    private event OnNodeLongPressDelegate onNodeLongPressEvent
    {
        add
        {
            OnNodeLongPressEvent += value;
        }
        remove
        {
            OnNodeLongPressEvent -= value;
        }
    }


    /// <summary>
    /// Handed to each node in delaySetup so node presses reach the row's callback. That callback
    /// can be replaced later without wiring the nodes again.
    /// </summary>
    private void onNodePress(PartsItemData data)
    {
        if (OnNodePressEvent != null) {
            OnNodePressEvent (data);
        }
    }


    public void setNodePressEvent(OnNodePressDelegate e)
    {
        OnNodePressEvent = e;
    }


    private void onNodeLongPress(PartsItemData data)
    {
        if (OnNodeLongPressEvent != null) {
            OnNodeLongPressEvent (data);
        }
    }


    public void setNodeLongPressEvent(OnNodeLongPressDelegate e)
    {
        OnNodeLongPressEvent = e;
    }


    public void ClearSetupState()
    {
        // Goes back to Not, so delaySetup does nothing until setup stores data again.
        setupState_ = SetupState.Not;
    }

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        if(isActive == false)
        {
            // Hiding the row also hides every node. Showing it again does not bring them back;
            // that takes another setup and delaySetup.
            if(nodes != null)
            {
                foreach(var node in nodes)
                {
                    node.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// パーツをセットアップする
    /// </summary>
    /// <param name="datas">パーツのデータ</param>
    /// <param name="forceSetup">パーツデータを設定したらその場ですぐにスクリーンに反映するかしないか。（初期化処理を遅延させる時に使う）</param>
    public void setup(List<PartsItemData> datas, bool isEvolution, bool forceSetup = true)
    {
        // The list is kept by reference, not copied. The Start trigger fires on each setup when an
        // animator is assigned.
        datas_ = datas;
        isEvolution_ = isEvolution;
        setupState_ = SetupState.Reserve;
        if (animator_ != null)
        {
            animator_.SetTrigger("Start");
        }
        if (forceSetup) {
            // With forceSetup false, the row stays in Reserve until the caller calls delaySetup.
            delaySetup();
        }
    }


    /// <summary>
    /// この関数を呼ぶとパーツ情報が設定され、スクリーンに反映される
    /// </summary>
    public void delaySetup()
    {
        // Each guard returns without changing the state, so a later call can still finish a
        // Reserve setup.
        if (setupState_ != SetupState.Reserve) {
            return;
        }

        if (datas_ == null) {
            return;
        }

        if (nodes == null) {
            return;
        }

        // Stays true only if every node gets an entry. With 4 nodes and 3 entries, the last node
        // is hidden and so is the underline. Entries beyond the node count are not shown.
        bool count = true;

        for (int n = 0; n < nodes.Count; ++n) {
            GameObject node = nodes [n];

            if (datas_.Count > n) {
                PartsItemData data = datas_ [n];

                node.SetActive (true);

                PartsItemNode itemNode = node.GetComponent<PartsItemNode> ();
                itemNode.setup (data, isEvolution_);
                // Restores the badge from the index stored in the data, so selections survive a
                // rebuild of the row.
                itemNode.setupSellIndex (data.selectIndex);
                itemNode.setPressEvent (this.onNodePress);
                itemNode.setLongPressEvent (this.onNodeLongPress);
            } else {
                node.SetActive (false);
                count = false;
            }
        }

        // underLineObject is used without a null check, unlike animator_.
        underLineObject.SetActive (count);
        setupState_ = SetupState.Complete;
    }


    public void setSellIndexBadge(List<PartsItemData> datas)
    {
        if (datas != null) {
            for (int n = 0; n < nodes.Count; ++n) {
                GameObject node = nodes [n];

                if (datas.Count > n) {
                    // Before Complete this call changes nothing. The list is matched to the nodes
                    // by position, so badges line up only if it is in the same order as the list
                    // given to setup.
                    if (setupState_ == SetupState.Complete) {
                        PartsItemData data = datas [n];
                        PartsItemNode itemNode = node.GetComponent<PartsItemNode> ();
                        itemNode.setupSellIndex (data.selectIndex);
                    }
                }
            }
        }
    }


    public void OnScrollRectValueChanged(Vector2 value)
    {
    }
}
