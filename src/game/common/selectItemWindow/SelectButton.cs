/*
 * Turns a button into a picker: clicking it opens a selection window built from datas. When that
 * window reports a choice, the button stores it, optionally shows its name on its own label, and
 * forwards it through two events, one with just the name and one with the full SelectItemData.
 * Items can be set in the inspector or replaced at runtime with setItems or setDatas before the
 * window is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using game.common.window;

namespace game.common.selectItemWindow
{
    public class SelectButton : MonoBehaviour
    {
        public delegate void OnSelectedDelegate(string selectedItem);
        public delegate void OnSelectedItemDataDelegate(SelectItemData data);
        public event OnSelectedDelegate onSelectedEvent;
        public event OnSelectedItemDataDelegate onSelectedItemDataEvent;

        /// <summary>
        /// 生成するウィンドウのプレハブ(SelectItemWindow or SelectItemDetailWindow)
        /// </summary>
        [SerializeField, Tooltip("生成するウィンドウのプレハブ(SelectItemWindow or SelectItemDetailWindow)")]
        protected GameObject selectItemWindowPrefab;

        /// <summary>
        /// システムUI以外に親Objectを設定したい場合に設定
        /// </summary>
        [SerializeField, Tooltip("システムUI以外に親オブジェクトを設定したい場合に設定します。")]
        private Transform parentTransform;

        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        [SerializeField]
        protected string windowTitle;

        /// <summary>
        /// ウィンドウサブタイトル
        /// </summary>
        [SerializeField]
        protected string windowSubTitle;

        /// <summary>
        /// 決定ボタンテキスト
        /// </summary>
        [SerializeField]
        protected string okButtonText;

        /// <summary>
        /// キャンセルボタンテキスト
        /// </summary>
        [SerializeField]
        protected string cancelButtonText;

        /// <summary>
        /// アイテム決定時ボタンテキスト上書きフラグ
        /// </summary>
        [SerializeField, Tooltip("アイテム決定時、ボタンのテキストを上書きするかどうかの判別フラグ")]
        protected bool isOverwriteToButtonText = true;

        /// <summary>
        /// 初回に選んでいるアイテム名
        /// </summary>
        [SerializeField, Tooltip("初回に選んでいるアイテム名を設定してください。未設定の場合は初回のみカーソルが非表示になります。")]
        protected string currentSelectedItem;

        /// <summary>
        /// 選択肢生成用配列
        /// </summary>
        [SerializeField, Tooltip("アイテムの情報配列(SelectItemWindowを使用する場合はexplanationの設定は空文字で問題ありません)")]
        private SelectItemData[] datas;

        /// <summary>
        /// 現在選んでいるアイテムを設定
        /// </summary>
        /// <param name="name"></param>
        public void setCurrentSelectedItem(string name)
        {
            currentSelectedItem = name;

            if (isOverwriteToButtonText)
            {
                // Writes to the first Text found on this object or its children, so the button
                // needs a Text somewhere under it when the overwrite flag is on.
                GetComponentInChildren<Text>().text = name;
            }
        }

        /// <summary>
        /// 選択肢作成用の配列を設定
        /// </summary>
        /// <param name="itemNames"></param>
        public void setItems(string[] itemNames)
        {
            List<SelectItemData> listNames = new List<SelectItemData>();
            foreach (string name in itemNames)
            {
                // Each name becomes an item with no explanation and no extra objects.
                listNames.Add(new SelectItemData(name));
            }
            setDatas(listNames.ToArray());
        }

        /// <summary>
        /// 作成ウィンドウの設定
        /// </summary>
        /// <param name="datas"></param>
        public void setDatas(SelectItemData[] datas)
        {
            // The array reference is stored as given and only read when OpenWindow runs.
            this.datas = datas;
        }

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                // Only wired when a Button is on the same object; otherwise OpenWindow has to be
                // called from elsewhere.
                GetComponent<Button>().onClick.AddListener(() => OpenWindow());
            }
        }

        // アイテム選択ウィンドウを開く
        public void OpenWindow()
        {
            // Opening is skipped without notice when there is nothing to choose from.
            if (datas == null)
            {
                return;
            }
            if (datas.Length <= 0)
            {
                return;
            }

            GameObject instantiatedWindow = WindowInstantiater.create(selectItemWindowPrefab);
            if (parentTransform != null)
            {
                // false keeps the window's local layout instead of preserving its world position
                // under the new parent.
                instantiatedWindow.transform.SetParent(parentTransform, false);
            }

            // The prefab must carry a SelectItemWindow or a subclass of it, as the calls below use
            // the component directly.
            SelectItemWindow window = instantiatedWindow.GetComponent<SelectItemWindow>();

            window.setTitle(windowTitle);
            window.setSubTitle(windowSubTitle);
            // The window matches currentSelectedItem by name to place the cursor and the initial
            // scroll.
            window.setDatas(datas, currentSelectedItem);
            // The window raises this only from its OK button; cancelling raises nothing here.
            window.onSelectedEvent += selectedItem;

            // ボタン元の文言が設定されていたら
            if (!string.IsNullOrEmpty(okButtonText))
            {
                window.setOkButton(okButtonText);
            }

            // ボタン元の文言が設定されていたら
            if (!string.IsNullOrEmpty(cancelButtonText))
            {
                window.setCancelButton(cancelButtonText);
            }
        }

        // 内部処理でアイテムが選択された際に呼ばれる
        protected void selectedItem(SelectItemData selectedData)
        {
            // Storing the name makes the next OpenWindow start on this item.
            setCurrentSelectedItem(selectedData.Name);

            if (isOverwriteToButtonText)
            {
                GetComponentInChildren<Text>().text = selectedData.Name;
            }

            // The name event fires before the data event.
            if (onSelectedEvent != null)
            {
                onSelectedEvent(selectedData.Name);
            }
            if (onSelectedItemDataEvent != null)
            {
                onSelectedItemDataEvent(selectedData);
            }
        }
    }
}
