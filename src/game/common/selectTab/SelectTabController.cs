/*
 * Tracks which tab button is selected and shows it. The previous button is switched back to its
 * unselected look, the new one gets the selected look, and the listener is told the new button's
 * GameObject name. The look is a sprite swap when both sprites are assigned and a gray or white
 * tint on the button's Image otherwise, so each tab needs an Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game.common.selectTab
{
    /// <summary>
    ///  タブ一括管理
    /// </summary>
    public class SelectTabController : MonoBehaviour
    {
        /// <summary>
        /// タブ切り替えイベント発行デリゲート
        /// </summary>
        public delegate void OnChangeEvent(string buttonName);

        /// <summary>
        /// タブ親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject selectedButton;

        /// <summary>
        /// 選択中標示スプライト
        /// </summary>
        [SerializeField]
        private Sprite selectedSprite;

        /// <summary>
        /// 非選択標示スプライト
        /// </summary>
        [SerializeField]
        private Sprite nonSelectedSprite;

        /// <summary>
        /// タブ切り替えイベント
        /// </summary>
        private event OnChangeEvent onChangeEvent;

        /// <summary>
        /// The tab assigned in the inspector gets the selected look at startup, and the listener
        /// isn't notified.
        /// </summary>
        public void Start()
        {
            // 初期設定
            selected();
        }

        /// <summary>
        /// タブ切り替え時イベント設定
        /// </summary>
        /// <param name="e"></param>
        public void setEvent(OnChangeEvent e)
        {
            // Assignment replaces any earlier listener, so only one handler receives tab changes.
            this.onChangeEvent = e;
        }

        /// <summary>
        /// 押された時の処理
        /// </summary>
        /// <param name="button"></param>
        public void OnClick(GameObject button)
        {
            // Takes the clicked tab as an argument, so one controller serves every tab.
            change(button);
        }

        /// <summary>
        /// 切り替え
        /// </summary>
        /// <param name="button"></param>
        public void change(GameObject button)
        {
            // 外部から強制切り替えが走った場合用
            setSelectedButton(button);

            // 呼び出し元に選択中のボタンを連絡する
            if (onChangeEvent != null)
            {
                // The listener is called even when the same tab is chosen again.
                onChangeEvent(button.name);
            }
        }

        // ボタンを選択する
        private void setSelectedButton(GameObject button)
        {
            // Must run before the field is reassigned, since it restores the look of whichever
            // button is currently stored.
            nonSelected();

            this.selectedButton = button;

            // 色変更
            selected();
        }

        /// <summary>
        /// 選択中
        /// </summary>
        private void selected()
        {
            if (selectedButton != null)
            {
                // スプライト使用
                if (hasSelectedSprite())
                {
                    selectedButton.GetComponent<Image>().sprite = selectedSprite;
                }
                // 使用しない
                else
                {
                    selectedButton.GetComponent<Image>().color = Color.gray;
                }
            }
        }

        /// <summary>
        /// 未選択
        /// </summary>
        private void nonSelected()
        {
            if (selectedButton != null)
            {
                // スプライト使用
                if (hasSelectedSprite())
                {
                    selectedButton.GetComponent<Image>().sprite = nonSelectedSprite;
                }
                // 使用しない
                else
                {
                    selectedButton.GetComponent<Image>().color = Color.white;
                }
            }
        }

        /// <summary>
        /// タブスプライト設定を持っているかどうか
        /// </summary>
        /// <returns></returns>
        private bool hasSelectedSprite()
        {
            // Both sprites are required; with just one assigned, tinting is used.
            return selectedSprite != null && nonSelectedSprite != null;
        }
    }
}
