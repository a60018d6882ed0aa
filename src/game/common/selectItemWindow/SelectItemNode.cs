using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace game.common.selectItemWindow
{
    /// <summary>
    /// [common] アイテム選択node スクリプト
    /// 
    /// SelectItemWindowで生成されるnodeに付与
    /// </summary>
    public class SelectItemNode : MonoBehaviour
    {
        /// <summary>
        /// アイテム名テキストオブジェクト
        /// </summary>
        [SerializeField]
        private Text nameText;

        /// <summary>
        /// カーソルオブジェクト
        /// </summary>
		[SerializeField]
        private GameObject cursorObject;

        /// <summary>
        /// ボタンコンポーネント
        /// </summary>
		[SerializeField]
        private Button buttonComponent;

        /// <summary>
        /// 受け取るアイテム情報
        /// </summary>
        private SelectItemData data;
        public SelectItemData Data
        {
            get { return data; }
            set
            {
                data = value;
                // Setting null throws here, since Name is read straight away.
                nameText.text = data.Name;
            }
        }

        /// <summary>
        /// ボタン押下した際の処理を設定する
        /// </summary>
        /// <param name="call"></param>
        public void setOnClickEvent(UnityAction call)
        {
            // Listeners accumulate; calling this twice on one node runs both actions per click.
            buttonComponent.onClick.AddListener(call);
        }

        /// <summary>
        /// カーソルの表示を管理
        /// </summary>
        /// <param name="active"></param>
        public void setActiveCursor(bool active)
        {
            cursorObject.SetActive(active);
        }
    }
}
