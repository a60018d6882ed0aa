/*
 * Fires a serialized callback once the pointer has been held on this object for longPressTime
 * seconds: OnPointerDown records the start time, Update polls each frame until the hold is long
 * enough, and OnPointerUp cancels a hold that hasn't reached that length.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.common
{
    /// <summary>
    /// 長押しで実行するやつ
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class LongPressComponent : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
    {
        // 長押し時に呼ばれる処理
        [SerializeField]
        private Button.ButtonClickedEvent callback;

        // 押しているか
        private bool press;

        // 何秒押しているか
        [SerializeField]
        private float longPressTime = 1.0f;

        // 押した時間を記録しておく
        private float time;

        private void Start()
        {
            press = false;
            time = 0.0f;
        }

        void Update()
        {
            // Uses real time, so Time.timeScale doesn't change the hold length; with longPressTime
            // 1.0 and a press at 10.0, the callback fires on the first frame after 11.0, and
            // clearing press makes it fire once per press.
            if (press && time + longPressTime < Time.realtimeSinceStartup)
            {
                // 長押し処理
                press = false;

                if (callback != null)
                {
                    callback.Invoke();

                    if (GetComponent<Toggle>() != null)
                    {
                        GetComponent<Toggle>().isOn = true;
                    }
                }
            }
        }

        // 押した時
        public void OnPointerDown(PointerEventData eventData)
        {
            press = true; // 押している
            time = Time.realtimeSinceStartup; // 押し始めの時間を記録
        }

        // 離した時
        public void OnPointerUp(PointerEventData eventData)
        {
            press = false; // 無効にする
        }
    }
}
