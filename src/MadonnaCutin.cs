/*
 * Madonna cut-in effect. Spawn runs the initializer before parenting; there, Attach can pick the
 * sprite for the madonna kind and end handlers can be registered. Start hooks effectAnimation's
 * end event to OnAnimationEnd, which calls every handler collected in chg.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MadonnaCutin : MonoBehaviour
{
    // アニメーション終了時にイベントを呼ぶためのスクリプトを持ったオブジェクトへの参照
    [SerializeField]
    private EffectAnimation effectAnimation;
    // マドンナ演出用アニメータ
    [SerializeField]
    private Animator animator;

    // マドンナ画像
    [SerializeField]
    private Image madonnaImage;
    [SerializeField]
    private Sprite madonnaImageNormal;
    [SerializeField]
    private Sprite madonnaImageBronze;
    [SerializeField]
    private Sprite madonnaImageSilver;
    [SerializeField]
    private Sprite madonnaImageGold;

    // Use this for initialization
    void Start()
    {
        // End events are relayed only from Start on. Handlers added earlier are kept in chg and
        // called at that point.
        effectAnimation.onAnimationEndEvent += OnAnimationEnd;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public delegate void OnAnimationEndDelegate();
    private OnAnimationEndDelegate chg;

    public event OnAnimationEndDelegate onAnimationEndEvent
    {
        add { chg += value; }
        remove { chg -= value; }
    }

    public void setAnimationEndEvent(OnAnimationEndDelegate e)
    {
        // Adds to the existing handlers rather than replacing them, just like the event's add
        // accessor.
        this.chg += e;
    }

    private void OnAnimationEnd()
    {
        if (chg != null)
        {
            chg();
        }
    }

    public void Attach(EnemyTruck.EnemyKindType madonnaType, int drop)
    {
        // Kinds 6 to 9 each pick one sprite. The other listed kinds assert, and a value outside
        // the enum leaves the sprite unchanged.
        switch (madonnaType)
        {
            // マドンナトラック以外はありえないのでアサート
            case EnemyTruck.EnemyKindType.enemy_kind_1:
            case EnemyTruck.EnemyKindType.enemy_kind_2:
            case EnemyTruck.EnemyKindType.enemy_kind_3:
            case EnemyTruck.EnemyKindType.enemy_kind_4:
            case EnemyTruck.EnemyKindType.enemy_kind_5:
            case EnemyTruck.EnemyKindType.enemy_kind_1001:
                Debug.Assert(false);
                break;

            // マドンナトラックの種類ごとの画像
            case EnemyTruck.EnemyKindType.enemy_kind_6:
                madonnaImage.sprite = madonnaImageNormal;
                break;
            case EnemyTruck.EnemyKindType.enemy_kind_7:
                madonnaImage.sprite = madonnaImageBronze;
                break;
            case EnemyTruck.EnemyKindType.enemy_kind_8:
                madonnaImage.sprite = madonnaImageSilver;
                break;
            case EnemyTruck.EnemyKindType.enemy_kind_9:
                madonnaImage.sprite = madonnaImageGold;
                break;

        }
    }

    public static MadonnaCutin Spawn(GameObject prefab, Transform parent, Action<MadonnaCutin> initComponent)
    {
        var outl = Instantiate(prefab);
        var outc = outl.GetComponent<MadonnaCutin>();
        // Callers must pass an initializer, because it is invoked directly.
        initComponent(outc);

        outl.transform.SetParent(parent, false);

        return outc;
    }
}
