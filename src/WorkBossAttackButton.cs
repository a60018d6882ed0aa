/*
 * Creates a boss attack button from a prefab and forwards presses to a callback. Spawn
 * instantiates the prefab, keeps the prefab's name instead of the clone name, plays the
 * BossAttackBtn animation, subscribes the callback and parents the button without keeping its
 * world position; onAttack then invokes every subscribed callback with the button itself.
 */
using UnityEngine;

public class WorkBossAttackButton : MonoBehaviour
{
    [SerializeField] private EffectAnimation effectAnimation;
    [SerializeField] private Animator animator;

    public delegate void onFightBossDelegate(WorkBossAttackButton attackButton);
    public onFightBossDelegate onFightBoss;

    private static int bossAttackBtnHash = Animator.StringToHash("BossAttackBtn");
    private static int bossAttackBtnFeverHash = Animator.StringToHash("BossAttackBtnFever");

    void Start()
    {
    }

    void Update()
    {
    }

    public void Attach()
    {
        animator.Play(bossAttackBtnHash);
    }

    public void onAttack()
    {
        if (onFightBoss != null) {
            onFightBoss(this);
        }
    }

    public static WorkBossAttackButton Spawn(GameObject prefab, Transform parent, onFightBossDelegate onFightBoss)
    {
        var image = (GameObject)Instantiate(prefab);
        image.name = prefab.name;
        var attackButton = image.GetComponent<WorkBossAttackButton>();

        attackButton.Attach();
        attackButton.onFightBoss += onFightBoss;

        image.transform.SetParent(parent, false);

        return attackButton;
    }
}
