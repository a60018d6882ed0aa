/*
 * Bonus swipe effect that holds three trucks. Spawn stores the trucks and parents the object, and
 * Start then listens to workBonusSwipe. A completed swipe hands the trucks to onSwipeEnd, destroys
 * the effect and plays the end sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusChance : MonoBehaviour
{
    [SerializeField]
    [Tooltip("スワイプ")]
    private WorkBonusSwipe workBonusSwipe;

    EnemyTruck enemyTruck1;
    EnemyTruck enemyTruck2;
    EnemyTruck enemyTruck3;

    public delegate void onSwipeEndDelegate(EnemyTruck enemyTruck1, EnemyTruck enemyTruck2, EnemyTruck enemyTruck3);
    public onSwipeEndDelegate onSwipeEnd;

    // 演出終了時に鳴らす音
    [SerializeField]
    private SEData swipeEndSe;

    // Use this for initialization
    void Start()
    {
        // Subscribed in Start, which Unity runs after Spawn has already stored the trucks.
        workBonusSwipe.OnSwipeEnd += (swiped) =>
        {
            if (swiped == true)
            {
                // Without an onSwipeEnd listener the effect is not destroyed, but the sound still
                // plays.
                if (onSwipeEnd != null)
                {
                    onSwipeEnd(enemyTruck1, enemyTruck2, enemyTruck3);
                    // Destroy is deferred until the end of the frame, so the code below still
                    // runs.
                    Destroy(gameObject);
                }

                if (swipeEndSe != null)
                {
                    swipeEndSe.play();
                }
            }
                
        };
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void StartBonusChance(EnemyTruck enemyTruck1, EnemyTruck enemyTruck2, EnemyTruck enemyTruck3)
    {
        this.enemyTruck1 = enemyTruck1;
        this.enemyTruck2 = enemyTruck2;
        this.enemyTruck3 = enemyTruck3;
    }

    public static BonusChance Spawn(GameObject prefab, Transform parent, EnemyTruck enemyTruck1, EnemyTruck enemyTruck2, EnemyTruck enemyTruck3)
    {
        var outl = Instantiate(prefab);
        var outc = outl.GetComponent<BonusChance>();

        outc.StartBonusChance(enemyTruck1, enemyTruck2, enemyTruck3);

        outl.transform.SetParent(parent, false);

        return outc;
    }
}
