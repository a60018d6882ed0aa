/*
 * Plays the tutorial gacha presentation, in which the player drags upward to raise a chain of four
 * shutter pieces and a long enough drag starts the gacha animations. Update turns mouse input into
 * a drag amount, width, scaled to a 320-unit wide screen, and every frame positions and stretches
 * the shutter pieces from it. A drag above 100 starts PlayAnime, which runs three clips in order
 * and then sets gachaAnimationCompleted. ShowGachaScene waits for that flag, then for a tap, and
 * then fades out and deactivates the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorialガチャの演出処理を定義
/// </summary>
public class TutorialGachaScene : MonoBehaviour
{
    // ガチャレンダリング演出全体
    [SerializeField]
    private GameObject[] gachaScenes;

    // ガチャ演出
    [SerializeField]
    private Animation gachaAnimation;

    // シャッター
    [SerializeField]
    private GameObject mShutter2;

    // ミニカード演出
    [SerializeField]
    private GameObject miniCards;

    // 星演出
    [SerializeField]
    private GameObject particle3dStar;

    // 結果背景
    [SerializeField]
    private GameObject resultBg;

    // 矢印アイコン
    [SerializeField]
    private GameObject mArrow;

    // シャッター演出用リスト
    private GameObject[] mShutters;

    // 起動時間
    private float mStartTime = -1.0f;

    // シャッター演出開始座標
    private float mStartPos;

    // 上がるか
    private bool mDirUp;

    // タッチ開始座標
    private Vector3 mTouchPos;

    // タッチ開始時間
    private float mTouchTime = -1.0f;

    // ガチャ演出アニメ再生完了
    private bool gachaAnimationCompleted;

    public virtual IEnumerator ShowGachaScene(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        // A negative value means no shutter motion is running, so Update accepts a new drag.
        this.mStartTime = -1f;

        foreach (GameObject gachaObj in this.gachaScenes)
        {
            gachaObj.SetActive(true);
        }

        // ガチャ演出アニメの完了待ち
        this.gachaAnimationCompleted = false;
        // Only PlayAnime sets this flag, and it starts only from a drag in Update, so this wait
        // lasts until the player drags far enough.
        while (!this.gachaAnimationCompleted)
        {
            yield return null;
        }

        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.WaitForTap(false));

        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(0.2f));

        this.gameObject.SetActive(false);
    }

    public IEnumerator PlayAnime()
    {
        gachaAnimation.Play("GachaStart_Bronze");
        this.particle3dStar.SetActive(true);
        // Each clip is polled until isPlaying turns false before the next Play call, so the three
        // clips run one after another.
        while (gachaAnimation.isPlaying)
        {
            yield return null;
        }
        
        gachaAnimation.Play("Gacha_Light_Plural");
        while (gachaAnimation.isPlaying)
        {
            yield return null;
        }
        
        resultBg.SetActive(true);
        miniCards.SetActive(true);

        gachaAnimation.Play("GachaResult_Bronze");
        while (gachaAnimation.isPlaying)
        {
            yield return null;
        }

        // 演出完了フラグ設定
        this.gachaAnimationCompleted = true;
    }

    // Update is called once per frame
    void Update()
    {
        float width = 0;
        float now = Time.time;
        Vector3 pos = Input.mousePosition;
        int scrW = UnityEngine.Screen.width;

        if (mStartTime < 0.0f)
        {
            // アニメーションが起動していない

            // タップ開始検出
            if (Input.GetMouseButtonDown(0))
            {
                // マウスプレス
                mTouchTime = Time.time;
                mTouchPos = pos;
            }
            if (Input.GetMouseButton(0))
            {
                // マウスプレス中
                width = (pos.y - mTouchPos.y) * 320.0f / scrW;
                if (width < 0)
                {
                    width = 0;
                }
                mStartPos = width;

                // Above 100 the drag commits: the animation starts and mStartTime leaves the idle
                // state, so this input block no longer runs.
                if (width > 100)
                {
                    StartCoroutine(PlayAnime());
                    mStartTime = now;
                    mArrow.SetActive(false);
                    mDirUp = true;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // This width is replaced below, because mStartTime is now set and the fall starts
                // from mStartPos, the last width while held.
                width = (pos.y - mTouchPos.y) * 320.0f / scrW;
                if (width < 0) {
                    width = 0;
                }
                mStartTime = now;
                mDirUp = false;
            }
        }

        if (mStartTime >= 0.0f)
        {
            if (mDirUp)
            {
                // Rising at 1000 units per second. The timer is not reset here, so width keeps
                // growing while ly is capped at d below.
                width = this.mStartPos + (now - mStartTime) * 1000.0f;
            }
            else
            {
                // Falling at 200 units per second. For example, from 80 it reaches 0 after 0.4 s
                // and returns to the idle state.
                width = mStartPos - (now - mStartTime) * 200.0f;
                if (width <= 0)
                {
                    mStartTime = -1.0f;
                    width = 0.0f;
                }
            }
        }



        // シャッター演出

        // 初回ゲット
        if (mShutters == null)
        {
            // Looked up once by name, Shutter00 to Shutter03, under mShutter2. Each child must
            // exist and carry a RectTransform.
            mShutters = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                mShutters[i] = mShutter2.transform.Find("Shutter" + i.ToString("00")).gameObject;
            }
		}

        // d is the length of a piece and r the radius used around each joint. Both equal the
        // 142-unit piece height used for scaling below.
        float d = 142.0f;
        float r = 142.0f;
        float lx = -d;
        // The chain starts three pieces below -d and rises with width. Width 0 gives ly = -426,
        // and 568 or more caps it at 142.
        float ly = -d * 3 + width;
        if (ly > d)
        {
            ly = d;
        }

        for (int i = 3; i >= 0; --i) {
            float x1 = lx;
            float y1 = ly + r;
            float a = 0.0f;
            float b = 1.0f;
            float c = -d;
            float x2 = lx;
            float y2 = ly;
            // Intersects the line y = d (a=0, b=1, c=-d) with a circle of radius r around (lx,
            // ly). When they meet, (x1, y1) becomes the point on that line at x = lx + sqrt(w).
            float z = a * x2 + b * y2 + c;
            float w = (a * a + b * b) * r * r - z * z;
            if (w >= 0.0f) {
                float s = Mathf.Sqrt(w);
                float px = (-a * z + b * s) / (a * a + b * b) + x2;
                float qy = (-b * z - a * s) / (a * a + b * b) + y2;
                x1 = px;
                y1 = qy;
            }

            float lx1 = lx;
            float ly1 = ly + r;
            if (i > 0) {
                // For pieces above the first, intersects the circle of radius d around the origin
                // with the circle of radius r around (lx, ly). A solution is kept only where x ≤ 0
                // and y ≥ 0.
                float e = (lx * lx + ly * ly + d * d - r * r) / 2 ;
                float w1 = (lx * lx + ly * ly) * d * d - e * e;
                if (w1 >= 0.0f) {
                    float s1 = Mathf.Sqrt((lx * lx + ly * ly) * d * d - e * e);
                    float x1a = (e * lx + ly * s1) / (lx * lx + ly * ly);
                    float y1b = (e * ly - lx * s1) / (lx * lx + ly * ly);
                    if (x1a <= 0 && y1b >= 0) {
                        lx1 = x1a;
                        ly1 = y1b;
                    }
                }
            }
            // The lower candidate top is used. The piece spans from ly to that top, is centred at
            // its midpoint plus 142, and gets a Y scale of its length over 142. That top becomes
            // the next piece's start.
            if (y1 > ly1) {
                float l = ly1 - ly;
                mShutters[i].GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(0, ly + l / 2 + 142);
                mShutters[i].GetComponent<RectTransform>().localScale =
                        new Vector3(1, l / 142, 1);

                lx = lx1;
                ly = ly1;
            }else {
                float l1 = y1 - ly;
                mShutters[i].GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(0, ly + l1 / 2 + 142);
                mShutters[i].GetComponent<RectTransform>().localScale =
                        new Vector3(1, l1 / 142, 1);

                lx = x1;
                ly = y1;
            }
        }
    }
}
