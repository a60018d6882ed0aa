/*
 * Shows the boss panel for either a normal or an event boss: each Attach overload fills the
 * matching child, activates it and hides the other. A first meeting plays BossEmerge, and the
 * handler registered with EffectAnimation in Start switches to BossEmerge_Loop when it reports the
 * animation end; later meetings start straight in the loop.
 */
using UnityEngine;

public class WorkBoss : MonoBehaviour
{
    [SerializeField] private WorkNormalBoss workNormalBoss;
    [SerializeField] private WorkEventBoss workEventBoss;
    [SerializeField] private EffectAnimation effectAnimation;
    [SerializeField] private Animator animator;

    private static int bossEmergeHash = Animator.StringToHash("BossEmerge");
    private static int bossEmergeLoopHash = Animator.StringToHash("BossEmerge_Loop");

    void Start()
    {
        // アニメーション終了時に呼ばれるイベントを登録
        effectAnimation.onAnimationEndEvent += OnAnimationEnd;
    }

    void Update()
    {
    }

    public void Attach(workApi.BossInfo bossInfo)
    {
        workNormalBoss.Attach(bossInfo);
        workNormalBoss.gameObject.SetActive(true);
        workEventBoss.gameObject.SetActive(false);
        if (bossInfo.firstMeeting) {
            animator.Play(bossEmergeHash);
        }
        else {
            animator.Play(bossEmergeLoopHash);
        }
    }
    public void Attach(workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo)
    {
        workEventBoss.Attach(bossEventInfo);
        workNormalBoss.gameObject.SetActive(false);
        workEventBoss.gameObject.SetActive(true);
        if (bossEventInfo.firstMeeting) {
            animator.Play(bossEmergeHash);
        }
        else {
            animator.Play(bossEmergeLoopHash);
        }
    }

    private void OnAnimationEnd()
    {
        animator.Play(bossEmergeLoopHash);
    }
}
