/*
 * Lays out a list of shop items as a grid of row nodes under content, rowNodeMax items per row.
 * setup creates rows from the prefab only when more are needed than already exist, reuses earlier
 * rows, hides the surplus and gives each visible row its share of the items. Row nodes report
 * presses and long presses of an item node back to this view, which forwards that node's shop data
 * to the one handler set for each event.
 */
using UnityEngine;
using System.Collections.Generic;
using game.common;

public  class AvatarShopPartsItemView : MonoBehaviour {
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private GameObject partsItemRowNodePrefab;

    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    private GameObject removeButtonNode;

    //一行当たりに生成するノードの数を示す。
    [SerializeField]
    private int rowNodeMax = 4;
    private List<GameObject> rowNodeList = new List<GameObject>();

    public delegate void OnNodePressDelegate(AvatarShopItemData data);
    private event OnNodePressDelegate onNodePressEvent;
    public void setNodePressEvent(OnNodePressDelegate e) {
        onNodePressEvent = e;
    }
    private void onNodePressed(AvatarPartsItemNode node) {
        if(onNodePressEvent != null) {
            onNodePressEvent( node.shopData );
        }
    }

    public delegate void OnNodeImageLongPressDelegate(AvatarShopItemData data);
    private event OnNodeImageLongPressDelegate onNodeImageLongPressEvent;
    public void setNodeImageLongPressEvent(OnNodeImageLongPressDelegate e) {
        onNodeImageLongPressEvent = e;
    }
    public void onNodeImageLongPressed(AvatarPartsItemNode node) {
        if( onNodeImageLongPressEvent != null ) {
            onNodeImageLongPressEvent( node.shopData );
        }
    }

	
    void Start () {
        // The remove button starts hidden.
        removeButtonNode.SetActive(false);
    }
	
	
    void Update () {
		
	}

    public void setup(List<AvatarShopItemData> datas) {
        // A null list leaves the rows exactly as they were, while an empty list hides them all.
        if(datas == null) {
            return;
        }
        int requestRowCount = 0;
        if(datas.Count > 0) {
            //必要な行数を算出
            requestRowCount = (datas.Count - 1) / rowNodeMax + 1;
            //足りない分だけ、　生成して格納する。
            if(rowNodeList.Count < requestRowCount) {
                // Rows are never destroyed here, so the list only grows, and each new row is
                // connected to both press handlers once, when it is created.
                for(int i = rowNodeList.Count; i < requestRowCount; i++) {
                    GameObject rowOb = GameObjectInstantiater.create(partsItemRowNodePrefab,content.transform);
                    rowNodeList.Add( rowOb );
                    AvatarPartsItemRowNode node = rowOb.GetComponent<AvatarPartsItemRowNode>();
                    node.setOnNodePressEvent(onNodePressed);
                    node.setOnNodeImageLongPressEvent(onNodeImageLongPressed);
                }
            }
        }

        //必要な分だけ表示し、他はアクティブを無効化する。
        for(int i = 0; i < rowNodeList.Count; i++) {   
            // With an empty list requestRowCount stays 0, so every existing row is hidden.
            rowNodeList[i].SetActive( ( i < requestRowCount ? true : false) );
        }

        //各行に対してデータを格納する
        int setupNodeIndex = 0;
        List<StatusData> setupDatas = new List<StatusData>();
        if(datas.Count > 0) {
            foreach(var data in datas) {
                // A row is filled only when it is full and another item arrives, so with 9 items
                // rows 0 and 1 each get 4 items here and the last item waits for the remainder
                // step.
                if(setupDatas.Count >= rowNodeMax) {
                    GameObject node = rowNodeList[setupNodeIndex];
                    AvatarPartsItemRowNode node_script = node.GetComponent<AvatarPartsItemRowNode>();
                    node_script.setup(setupDatas);
                    setupNodeIndex++;
                    setupDatas.Clear();
                }
                setupDatas.Add(data);
            }
            //残りのデータを追加する。
            if(setupDatas.Count > 0) {
                // setupNodeIndex now points at the last visible row, e.g. row 2 holding 1 item
                // when there are 9 items.
                GameObject node = rowNodeList[setupNodeIndex];
                AvatarPartsItemRowNode node_script = node.GetComponent<AvatarPartsItemRowNode>();
                node_script.setup(setupDatas);
            }
        }
    }
	
}
