/*
 * Reports horizontal swipes over this UI object through OnLeft and OnRight. OnBeginDrag arms
 * detection and records the start point, each OnDrag compares the pointer with its position on the
 * previous drag event, and OnEndDrag disarms detection. With isCallOneTime set, only the first
 * direction seen in a drag fires; otherwise an event fires on every drag step that moves
 * horizontally.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace game.common
{
    /// <summary>
    /// スワイプ検出スクリプト
    /// 
    /// 登録されたオブジェクトのスワイプ検出を行い、
    /// スワイプ方向をイベントで返します
    /// </summary>
    public class Swipe : MonoBehaviour, IEventSystemHandler, IDragHandler , IBeginDragHandler , IEndDragHandler
    {
        /// <summary>
        /// 左スワイプ時に呼ばれるイベント
        /// </summary>
        [SerializeField]
        private UnityEvent OnLeft;

        /// <summary>
        /// 右スワイプ時に呼ばれるイベント
        /// </summary>
        [SerializeField]
        private UnityEvent OnRight;

        /// <summary>
        /// 最初のスワイプ一回のみで反応
        /// </summary>
        [SerializeField]
        private bool isCallOneTime;


        // スワイプ検知中かどうか
        private bool isTouch;

        // 前回のポジション
        private Vector2 prePosition_ = Vector2.zero;

        private void Start()
        {
        }

        private void Update()
        {

        }

        /// <summary>
        /// ドラッグ開始
        /// </summary>
        /// <param name="e"></param>
        public void OnBeginDrag( PointerEventData e )
        {
            prePosition_ = e.position;

            isTouch = true;
        }

        /// <summary>
        /// ドラッグ中
        /// </summary>
        /// <param name="e"></param>
        public void OnDrag( PointerEventData e )
        {
            if( isTouch )
            {

                // Measures from the previous event, not from the drag start, so a drag that moves
                // right 30 pixels and then back left 10 fires OnRight and then OnLeft; purely
                // vertical steps fire nothing.
                Vector2 diff = e.position - prePosition_;

                // 右スワイプ（開始が左から終点が右のスワイプ）
                if( 0 < diff.x )
                {
                    OnRight.Invoke();

                    // Disarming stops further events until the next OnBeginDrag.
                    if( isCallOneTime ) { isTouch = false; }
                }
                // 左スワイプ（開始が右から終点が左のスワイプ）
                else if( 0 > diff.x )
                {
                    OnLeft.Invoke();

                    if( isCallOneTime ) { isTouch = false; }
                }

                // 更新
                prePosition_ = e.position;
            }
        }

        /// <summary>
        /// ドラッグ終了
        /// </summary>
        /// <param name="e"></param>
        public void OnEndDrag( PointerEventData e )
        {
            prePosition_ = Vector2.zero;
            isTouch = false;

        }

    }
}
