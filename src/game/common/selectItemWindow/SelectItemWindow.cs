/*
 * Shows a scrollable list of SelectItemData as nodes, lets the user move a cursor between them,
 * and reports the chosen item when OK is pressed. The opener calls setDatas, which rebuilds the
 * nodes, finds the item named as current, highlights it and scrolls to it. Node clicks only change
 * the held selection and refresh the name, explanation and cursors. OK raises onSelectedEvent with
 * that selection and closes, Cancel closes without raising it, and once the close animation ends
 * the window destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using game.common.window;

namespace game.common.selectItemWindow
{
    /// <summary>
    /// [common] アイテム選択ウィンドウ スクリプト
    /// </summary>
    public class SelectItemWindow : WindowBase
    {
        /// <summary>
        /// 決定ボタンイベントデリゲート
        /// </summary>
        public delegate void OnSelectedDelegate(SelectItemData data);
        public event OnSelectedDelegate onSelectedEvent;

        /// <summary>
        /// 選択node親オブジェクトの生成に使用
        /// </summary>
        [SerializeField]
        private GameObject nodePrefab;

        /// <summary>
        /// 選択node親オブジェクト
        /// </summary>
		[SerializeField]
        private GameObject panel;

        /// <summary>
        /// node生成オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject content;

        /// <summary>
        /// タイトルテキスト
        /// </summary>
        [SerializeField]
        private Text titleText;

        /// <summary>
        /// サブタイトルテキスト
        /// </summary>
        [SerializeField]
        private Text subTitleText;

        /// <summary>
        /// 現在選択しているアイテム表示テキスト
        /// </summary>
        [SerializeField]
        private Text itemNameText;

        /// <summary>
        /// 現在選択しているアイテムの説明テキスト
        /// </summary>
        [SerializeField]
        private Text explanationText;

        /// <summary>
        /// 決定ボタンテキスト
        /// </summary>
        [SerializeField]
        private Text okButtonText;

        /// <summary>
        /// キャンセルボタンテキスト
        /// </summary>
        [SerializeField]
        private Text cancelButtonText;

        /// <summary>
        /// スクロールを管理するスクロールレクト
        /// </summary>
        [SerializeField]
        private ScrollRect scrollRect;

        /// <summary>
        /// 並べる選択nodeの配列
        /// </summary>
        private List<GameObject> nodes = new List<GameObject>();

        /// <summary>
        /// 現在選択しているアイテム情報
        /// </summary>
        private SelectItemData currentSelectedData;

        /// <summary>
        /// タイトルテキスト設定
        /// </summary>
        /// <param name="text"></param>
        public void setTitle(string text)
        {
            // Each setter tolerates an unassigned Text and then leaves that part of the window as
            // the prefab has it.
            if (titleText != null) { titleText.text = text; }
        }

        /// <summary>
        /// サブタイトルテキスト設定
        /// </summary>
        /// <param name="text"></param>
        public void setSubTitle(string text)
        {
            if (subTitleText != null) { subTitleText.text = text; }
        }

        /// <summary>
        /// 決定ボタンテキスト設定
        /// </summary>
        /// <param name="text"></param>
        public void setOkButton(string text)
        {
            if (okButtonText != null) { okButtonText.text = text; }
        }

        /// <summary>
        /// キャンセルボタンテキスト設定
        /// </summary>
        /// <param name="text"></param>
        public void setCancelButton(string text)
        {
            if (cancelButtonText != null) { cancelButtonText.text = text; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void initialize()
        {
            // 表示終了イベント設定
            this.setOnEndCloseAnimationEvent(() =>
            {
                // Deactivating first hides the window right away, since Destroy only takes effect
                // at the end of the frame.
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            });
        }

        /// <summary>
        /// 表示配列設定
        /// </summary>
        /// <param name="datas"></param>
        public void setDatas(SelectItemData[] datas, string currentSelectedItem)
        {
            // 現時点では一回のOpen中に作成しっぱなしなので不要
            // 今後多重起動する可能性を考慮。
            destroyNodes();

            // 全データnodeを作成する
            foreach (SelectItemData data in datas)
            {
                // obj生成
                GameObject itemObj = GameObjectInstantiater.create(nodePrefab, content.transform);
                // Nodes are named after their item, so they can be found by name in the hierarchy.
                itemObj.name = data.Name;
                nodes.Add(itemObj);

                // init
                SelectItemNode node = itemObj.GetComponent<SelectItemNode>();
                // Setting Data also writes the node's label; the click handler below reads
                // node.Data at click time, so it gets whatever item the node holds then.
                node.Data = data;

                // set event
                node.setOnClickEvent(delegate () { OnNodeClick(node.Data); });

                // カーソル表示のために、現在選択しているアイテムの情報を持っておく
                if (!string.IsNullOrEmpty(currentSelectedItem))
                {
                    // CompareTo is a culture-aware string comparison, and when several items share
                    // the name the last one wins; if no item matches, currentSelectedData keeps
                    // whatever it held before.
                    if (currentSelectedItem.CompareTo(data.Name) == 0)
                    {
                        currentSelectedData = data;
                    }
                }
            }

            // 現在選択中のアイテム情報を反映
            updateComponents();

            // 選択中のnodeまでスクロールさせる
            setupScrollRectNormalizePositionInSelectedNode();
        }

        /// <summary>
        /// 詳細表示オブジェクトの更新を行う
        /// </summary>
        private void updateComponents()
        {
            if (currentSelectedData == null)
            {
                // With nothing selected, the name, the explanation and every cursor are left as
                // the prefab set them.
                return;
            }

            // 選択アイテム名表示
            if (itemNameText != null)
            {
                itemNameText.text = currentSelectedData.Name;
            }

            // 説明文を表示
            if (explanationText != null)
            {
                explanationText.text = currentSelectedData.Explanation;
            }

            // すべてのnodeに対して
            if (nodes != null)
            {
                int arrayCount = nodes.Count;
                for (int i = 0; i < arrayCount; i++)
                {
                    // カーソル表示
                    GameObject nodeObj = nodes[i];
                    SelectItemNode node = nodeObj.GetComponent<SelectItemNode>();
                    // Cursors go by name, so every node whose item shares the selected name is
                    // highlighted.
                    bool active = node.Data.Name.CompareTo(currentSelectedData.Name) == 0;
                    node.setActiveCursor(active);
                }
            }
        }

        // 対象の要素までスクロールさせておく
        private void setupScrollRectNormalizePositionInSelectedNode()
        {
            // Scrolling is skipped when there is no ScrollRect or no current item, leaving the
            // list at its default position.
            if (nodes == null)
            {
                return;
            }
            if (scrollRect == null)
            {
                return;
            }
            if (currentSelectedData == null)
            {
                return;
            }

            int arrayCount = nodes.Count;
            for (int i = 0; i < arrayCount; i++)
            {
                GameObject nodeObj = nodes[i];
                SelectItemNode node = nodeObj.GetComponent<SelectItemNode>();
                if (node.Data.Name.CompareTo(currentSelectedData.Name) == 0)
                {
                    // A vertical normalized position of 1 is the top; e.g. with 10 nodes the item
                    // at index 4 gives 1 - 0.1 × 4 = 0.6. This spreads positions by index rather
                    // than by node height, and the first match ends the search.
                    scrollRect.normalizedPosition = new Vector2(0f, 1f - (1f / arrayCount * i));
                    break;
                }
            }
        }

        /// <summary>
        /// 表示終了
        /// </summary>
        private void close()
        {
            // ボタン操作無効化
            disableButtons();

            // 終了
            base.close();
        }

        /// <summary>
        /// 選択ノードを破棄する
        /// </summary>
        private void destroyNodes()
        {
            // Deactivated first so old nodes disappear at once even though Destroy completes
            // later; clearing the list keeps updateComponents from touching destroyed objects.
            foreach (GameObject node in nodes)
            {
                node.SetActive(false);
                Destroy(node);
            }

            nodes.Clear();
        }

        /// <summary>
        /// node押下時処理
        /// </summary>
        private void OnNodeClick(SelectItemData data)
        {
            // 内部で保持している選択アイテム情報を更新する
            currentSelectedData = data;

            // 現在選択中のアイテム情報を反映
            updateComponents();
        }

        /// <summary>
        /// 選択ウィンドウ決定時
        /// </summary>
        public void OnOkButton()
        {
            if (onSelectedEvent != null)
            {
                // currentSelectedData is null here if setDatas matched no item and no node was
                // clicked.
                onSelectedEvent(currentSelectedData);
            }

            // 終了
            close();
        }

        /// <summary>
        /// 選択ウィンドウキャンセル時
        /// </summary>
        public void OnCancelButton()
        {
            // Cancelling closes without notifying listeners, so the opener keeps its previous
            // selection.
            close();
        }
    }
}
