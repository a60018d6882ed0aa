/*
 * Animates a Text label counting from one number to another over time and raises onEndCount_ when
 * it arrives. setup stores the direction and the endpoints, play turns the distance into a
 * per-second rate and starts the animation, Update advances the value each frame while it runs,
 * and skip jumps straight to the final value. The count type, not the sign of the distance,
 * decides when counting stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace game.common
{
    /// <summary>
    /// numericTextに対してカウンターアニメーションを行うcomponent
    /// </summary>
    public class NumericTextCountAnimation : MonoBehaviour
    {
        // カウント種別
        public enum CountType
        {
            CountUp,    // カウントアップ
            CountDown   // カウントダウン
        }
        [SerializeField]
        private CountType countType_;

        // カウント対象となるText
        [SerializeField]
        private Text target_;

        // カウント対象となるPointのnow値
        [SerializeField]
        private float nowPoint_;

        // カウント対象となるPointのafter値
        [SerializeField]
        private float affterPoint_;

        // カウントにかける秒数
        // 0ならnow-affter分を1秒でカウントする
        [SerializeField]
        private int time_;

        // カウント終了時に呼ばれる
        [SerializeField]
        private UnityEvent onEndCount_;

        // 1秒ごとにnowPoint_に何ポイント足す必要があるのか
        private float oneSecondAddPoint_;

        // アニメーション中か
        private bool isAnimation;

        public bool IsAnimation { get { return isAnimation; } }

        // Update is called once per frame
        void Update()
        {
            if (isAnimation)
            {
                updateCountAnimation();
            }
        }

        /// <summary>
        /// カウントアニメーション初期設定
        /// </summary>
        /// <param name="countType"></param>
        /// <param name="nowPoint"></param>
        /// <param name="affterPoint"></param>
        public void setup(CountType countType, int nowPoint, int affterPoint)
        {
            countType_ = countType;
            nowPoint_ = nowPoint;
            affterPoint_ = affterPoint;
        }

        /// <summary>
        /// 実行
        /// </summary>
        public void play()
        {
            // Holds the signed distance despite its name; e.g. now 100, after 250 and time_ 3 give
            // a rate of 50 per second, while time_ 0 or below gives 150 per second, so the count
            // takes about one second.
            float abs = affterPoint_ - nowPoint_;
            if (time_ > 0)
            {
                oneSecondAddPoint_ = abs / time_;
            }
            else
            {
                oneSecondAddPoint_ = abs;
            }

            // カウント開始
            start();
        }

        /// <summary>
        /// 即終了する
        /// </summary>
        public void skip()
        {
            // カウント終了
            end();
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        private void start()
        {
            isAnimation = true;
        }

        /// <summary>
        /// アニメーション終了
        /// </summary>
        private void end()
        {
            isAnimation = false;

            nowPoint_ = affterPoint_;
            updateText((int)nowPoint_);

            // Snapping to the exact target means the label never stays on a value truncated short
            // of it; skip reaches here even when no animation is running, so the event still
            // fires.
            onEndCount_.Invoke();
        }


        /// <summary>
        /// カウントアニメーションの更新
        /// </summary>
        private void updateCountAnimation()
        {
            // Time.deltaTime is scaled time, so setting timeScale to 0 pauses the count; the float
            // is truncated toward zero for display, so 149.8 shows as 149 until end snaps it to
            // the target.
            nowPoint_ += oneSecondAddPoint_ * Time.deltaTime;

            updateText((int)nowPoint_);

            // カウント終了
            if (isEnd())
            {
                // カウント終了
                end();
            }
        }

        /// <summary>
        /// テキスト更新
        /// </summary>
        /// <param name="point"></param>
        private void updateText(int point)
        {
            if (target_ != null)
            {
                target_.text = point.ToString();
            }
        }

        /// <summary>
        /// カウントが終了しているか判断する
        /// </summary>
        /// <returns></returns>
        private bool isEnd()
        {
            // Counting up stops at or past the target and counting down stops at or below it; any
            // other enum value never ends on its own.
            switch (countType_)
            {
                case CountType.CountUp:
                    if (nowPoint_ >= affterPoint_) { return true; }
                    break;

                case CountType.CountDown:
                    if (nowPoint_ <= affterPoint_) { return true; }
                    break;

                default:
                    break;
            }
            return false;
        }
    }

}
