/*
 * Shows a success-streak counter and optional extra experience as digit sprites, driving an
 * Animator-based effect with countup and finish triggers. Spawn instantiates and parents the
 * prefab, and the update methods redraw the digits and step the count. After finish, the end-state
 * callback destroys the object once the animator is in the end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorkWinningStreakEffect : MonoBehaviour
{
    [SerializeField] private EffectAnimation effectAnimation;
    [SerializeField] private Animator animator;

    [SerializeField] private Sprite[] numberImages;

    [SerializeField] private Image[] successCountDigits;
    [SerializeField] private Image[] extraExpDigits;

    [SerializeField] private GameObject extraExpObject;

    private int lastSuccessWorkCount = -1;

    void Start()
    {
        effectAnimation.setAnimationEndEvent(onEndAnimation, "EndState");
    }

    void Update()
    {

    }

    private void onEndAnimation()
    {
        // The object is destroyed only when the current state matches this end state name on Base
        // Layer.
        if (effectAnimation.compareCurrentStateHash("WinningStreakEffectUIAnimEnd", "Base Layer", 0)) { Destroy(this.gameObject); }
    }

    public void EndWorkWinningStreakEffect() {
        effectAnimation.setTrigger("finish");
    }

    public static WorkWinningStreakEffect Spawn(GameObject prefab, Transform parent, System.Action<WorkWinningStreakEffect> initComponent)
    {
        var gameObject = Instantiate(prefab);
        var component = gameObject.GetComponent<WorkWinningStreakEffect>();
        Debug.Assert(component != null);

        // Runs before parenting: Instantiate has already run Awake, but Start has not run yet.
        initComponent?.Invoke(component);

        var transform = gameObject.transform;
        transform.SetParent(parent, false);

        return component;
    }

    public void ResetSuccess() {
        this.gameObject.SetActive(false);
        UpdateSuccessCountDigits(0);
    }

    public void UpdateSuccessWorkCount(int successWorkCount, bool countup = false, bool repeatUntilReach = false) {
        bool doRepeat = false;
        // On the first call, lastSuccessWorkCount is still -1, so the digits are set directly.
        // ResetSuccess does not restore that -1.
        if (lastSuccessWorkCount != -1) {
            int diff = successWorkCount - lastSuccessWorkCount;
            // A gap of exactly 3 is animated step by step: going from 4 to 7 shows 5, 6 and 7 at
            // 0.2 s intervals, each with a countup trigger. A larger gap hits the assert and is
            // then set directly, as is a gap of 2 or less.
            if (diff > 2) {
                if (diff > 3)
                    Debug.Assert(false);
                else
                    doRepeat = true;
            }
        }
        if (doRepeat) {
            StartCoroutine(RepeatUpdateSuccessCountDigits(lastSuccessWorkCount+1, successWorkCount));
        }
        else {
            UpdateSuccessCountDigits(successWorkCount);
            if (countup) { effectAnimation.setTrigger("countup"); }
        }
        // Updated at once, even while the step coroutine is still counting.
        lastSuccessWorkCount = successWorkCount;
    }

    private void UpdateSuccessCountDigits(int successWorkCount) {
        UpdateDigits(successWorkCount, successCountDigits);
    }

    private IEnumerator RepeatUpdateSuccessCountDigits(int countFrom, int countTo) {
        for (int i = countFrom; i <= countTo; i++) {
            UpdateSuccessCountDigits(i);
            effectAnimation.setTrigger("countup");
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void UpdateSuccessWorkCountWithExtraExp(int successWorkCount, int extraExp, bool countup = false) {
        extraExpObject.SetActive(true);
        UpdateExtraExpDigits(extraExp);
        UpdateSuccessWorkCount(successWorkCount, countup, true);
    }

    private void UpdateExtraExpDigits(int extraExp)
    {
        UpdateDigits(extraExp, extraExpDigits);
    }

    private void UpdateDigits(int number, Image[] digitImages)
    {
        foreach (var image in digitImages) {
            image.gameObject.SetActive(false);
        }

        char[] chars = System.Convert.ToString(number).ToCharArray();
        int digitsCount = 0;

        // Fills images starting from the ones digit: 205 puts 5 in digitImages[0], 0 in [1] and 2
        // in [2]. The number must be non-negative and must have no more digits than there are
        // images.
        for (int i = chars.Length - 1; i >= 0; --i)
        {
            var image = digitImages[digitsCount];
            var char_ = chars[i];
            int num = System.Convert.ToInt32(System.Convert.ToString(char_));
            image.sprite = numberImages[num];
            digitImages[digitsCount].gameObject.SetActive(true);
            digitsCount++;
        }
    }

}
