/*
 * Fills one horizontal row with part tiles, one per data entry. Tiles made by earlier setup calls
 * are reused, and the surplus are hidden instead of destroyed. Each tile's press and image long
 * press are routed through this row to one handler per event, set by the row's owner. The second
 * setup overload first moves a supplied remove button under the same parent. It also flags the row
 * so that setCursor shifts its index by one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;

/*
 * 着せ替え画面、ショップ画面のパーツの数だけノード（縦）を生成し
 * 横並びにセットする画面のRowに使用
 */
public class AvatarPartsItemRowNode : MonoBehaviour
{
    // -------------------- インスペクタ ----------------------
    [SerializeField] GameObject parent;
    [SerializeField] GameObject prefab;

    // 追加のアイテム削除ボタンが付いたノードかどうか
    bool isRemoveButtonNode = false;

    // -------------------- インスタンス変数 ------------------
    List<GameObject> nodes = new List<GameObject>();

    //----------------- プロパティ ---------------
    // ボタンが押された時のイベント
    public delegate void OnNodePressDelegate(AvatarPartsItemNode node);
    /// <summary>
    /// Both setters assign rather than add, so each event reaches at most one handler.
    /// </summary>
    private event OnNodePressDelegate onNodePressEvent;

    // 強化時（アイコン長押し時）イベント
    public delegate void OnNodeImageLongPressDelegate(AvatarPartsItemNode node);
    private event OnNodeImageLongPressDelegate onNodeImageLongPressEvent;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setOnNodePressEvent(OnNodePressDelegate e)
    {
        onNodePressEvent = e;
    }
    /// <summary>
    /// ボタンが押された時のイベント
    /// </summary>
    /// <param name="node"></param>
    private void onNodePressed(AvatarPartsItemNode node)
    {
        if(onNodePressEvent != null)
        {
            onNodePressEvent(node);
        }
    }

    public void setOnNodeImageLongPressEvent(OnNodeImageLongPressDelegate e)
    {
        onNodeImageLongPressEvent = e;
    }
    /// <summary>
    /// アイコンが長押しされた時のイベント
    /// </summary>
    /// <param name="node"></param>
    private void onNodeImageLongPressed(AvatarPartsItemNode node)
    {
        if(onNodeImageLongPressEvent != null)
        {
            onNodeImageLongPressEvent(node);
        }
    }

    /// <summary>
    /// parentに置くインスタンスをstatusの数だけ生成する
    /// </summary>
    /// <param name="datas"></param>
    public void setup(List<StatusData> datas)
    {
        int i;
        // i is declared outside the loop so that, afterwards, it equals datas.Count and the
        // cleanup below starts from there.
        for(i=0;i<datas.Count;i++)
        {
            // 必要なデータを取り出す
            StatusData data = datas[i];
            
            // 既に生成されているなら
            GameObject go;
            // Example: with 3 existing tiles and 5 entries, indexes 0 to 2 are reused, and 3 and 4
            // are created and appended.
            if(nodes.Count > i)
            {
                // 使いまわす
                go = nodes[i];
                go.SetActive(true);
            }
            // まだ存在していないなら
            else
            {
                // インスタンスを生成
                go = GameObjectInstantiater.create(prefab, parent.transform);
                // リストに格納
                nodes.Add(go);
            }

            // AvatarPartsItemNodeを取得
            AvatarPartsItemNode node = go.GetComponent<AvatarPartsItemNode>();

            // 個別のイベント登録
            node.setOnPressEvent(onNodePressed);
            // Handlers are reassigned on every setup, replacing the earlier ones, so a reused tile
            // forwards each press once.
            node.setOnImageLongPressEvent(onNodeImageLongPressed);

            // データによるセットアップ
            node.setup(data);
        }

        // 使われなくなったノードを非表示にしてストックしておく
        if(nodes.Count > i)
        {
            // Example: with 5 tiles and 2 entries, tiles 2 to 4 are deactivated but stay in nodes
            // for later reuse.
            for(;i<nodes.Count;i++)
            {
                nodes[i].SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// parentに置くインスタンスをstatusの数だけ生成する
    /// また、引数に与えられた削除ボタンの存在するノードを生成する
    /// </summary>
    /// <param name="datas"></param>
    /// <param name="removeButton"></param>
    public void setup(List<StatusData> datas, GameObject removeButton)
    {
        removeButton.SetActive(true);
        removeButton.transform.SetParent(parent.transform);
        // SetParent keeps world scale by default, so local scale is reset to one after
        // reparenting.
        removeButton.transform.localScale = Vector3.one;
        this.setup(datas);
        // Set after setup has run. setCursor relies on this flag to treat the remove button as
        // index 0.
        isRemoveButtonNode = true;
    }

    /// <summary>
    /// 指定したインデックスをタップする
    /// </summary>
    /// <param name="index"></param>
    public void setCursor(int index)
    {
        // With the remove button present, index 1 presses the first tile. There is no bounds
        // check, so an index past nodes throws ArgumentOutOfRangeException, and a hidden surplus
        // tile can still be pressed.
        if(isRemoveButtonNode)
        {
            index = index - 1;
        }

        GameObject go = nodes[index];
        AvatarPartsItemNode node = go.GetComponent<AvatarPartsItemNode>();
        // Calls the tile's onPressed, which reaches onNodePressEvent through the same path as a
        // real tap.
        node.onPressed();
    }
}
