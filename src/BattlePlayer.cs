/*
 * Drives one truck's HUD and its battle effects from successive server snapshots. InitPlayerInfo
 * stores the first snapshot and shows the HUD. Each UpdatePlayerInfo call compares a new snapshot
 * with the stored one, queues effect actions on playEffectEvent and then stores the new snapshot.
 * Nothing is spawned until playEffect runs the queue and empties it. Lasting effects such as
 * malfunction, barrier and restraint are kept in fields so that later snapshots can remove them.
 */
using UnityEngine;


public class BattlePlayer : MonoBehaviour
{
    public delegate void playEffectDelegate();
    private battleInfoApi.regularInfo oldPlayerInfo;
    /// <summary>
    /// Starts as an empty delegate so invoking it needs no null check; playEffect resets it to
    /// this.
    /// </summary>
    private playEffectDelegate playEffectEvent = delegate { };

    [SerializeField]
    GameObject truckHud;
    [SerializeField]
    BattleEffectData effect;

    GameObject effectObj;
    GameObject malfunctionEffect;
    GameObject barrierEffect;
    GameObject restraintEffect;

    public bool isActiveTruck;

    public void InitPlayerInfo(battleInfoApi.regularInfo info, bool isStart = true)
    {
        oldPlayerInfo = info;
        truckHud.SetActive(true);
        isActiveTruck = true;
        truckHud.GetComponent<truckHud>().InitTruckHud(info.nickname);
        if (!isStart)
        {
            // When isStart is false, a recovery effect is queued and the queue is played at once,
            // including anything queued before.
            playEffectEvent += () => PlayBattleEffect(effect.RecoveryEffect);
            playEffect();
        }
    }

    public void UpdatePlayerInfo(battleInfoApi.regularInfo info, bool isAlly = true)
    {
        truckHud.GetComponent<truckHud>().UpdateTruckHud(info.taikyu, info.taikyu_max, info.bind_limit);

        if (info.deko_p > oldPlayerInfo.deko_p)
        {
            if (isAlly)
                playEffectEvent += () => PlayBattleEffect(effect.DpPlayerEffect);
            else
                playEffectEvent += () => PlayBattleEffect(effect.DpEnemyEffect);
        }

        if (info.trans > oldPlayerInfo.trans)
            playEffectEvent += () => PlayBattleEffect(effect.HornUpEffect);
        else if (info.trans < oldPlayerInfo.trans)
            playEffectEvent += () => PlayBattleEffect(effect.HornDownEffect);

        bool isMalfunction = false;
        // When the same snapshot arrives again, a truck already at zero taikyu still counts as
        // malfunctioning. Otherwise only a drop from above zero to zero counts, for example taikyu
        // 5 then 0.
        if (oldPlayerInfo.Equals(info))
        {
            isMalfunction = oldPlayerInfo.taikyu == 0;
        }
        else
        {
            isMalfunction = oldPlayerInfo.taikyu > 0 && info.taikyu == 0;
        }

        // The null checks happen at queue time, while a queued Destroy reads the field only when
        // it runs.
        if (isMalfunction && malfunctionEffect == null)
            playEffectEvent += () => SetMalfunctionEffect();
        else if (info.taikyu > 0 && malfunctionEffect != null)
            playEffectEvent += () => Destroy(malfunctionEffect);

        // Only one of repair, hit or recovery plays, so going from 0 to 4 is a repair, not a
        // recovery.
        if (oldPlayerInfo.taikyu == 0 && info.taikyu > 0)
            playEffectEvent += () => PlayBattleEffect(effect.RepairEffect);
        else if (oldPlayerInfo.taikyu > info.taikyu)
            playEffectEvent += () => PlayBattleEffect(effect.HitEffect);
        else if (info.taikyu > oldPlayerInfo.taikyu)
            playEffectEvent += () => PlayBattleEffect(effect.RecoveryEffect);

        // Restraint is spawned once while bind_limit stays above zero and is removed, with an
        // extra effect, when bind_limit falls to zero.
        if (info.bind_limit > 0 && restraintEffect == null)
            playEffectEvent += () => SetRestraintEffect();
        else if (oldPlayerInfo.bind_limit > 0 && info.bind_limit == 0)
        {
            playEffectEvent += () => Destroy(restraintEffect);
            playEffectEvent += () => PlayBattleEffect(effect.UnRestraintEffect);
        }

        if (info.shield == true && barrierEffect == null)
            playEffectEvent += () => SetBarrierEffect();
        else if (info.shield == false && barrierEffect != null)
            playEffectEvent += () => Destroy(barrierEffect);

        oldPlayerInfo = info;
    }

    /// <summary>
    /// Runs the queued actions in the order UpdatePlayerInfo added them, then clears the queue so
    /// they do not repeat.
    /// </summary>
    public void playEffect()
    {
        playEffectEvent();
        playEffectEvent = delegate { };
    }

    void PlayBattleEffect(GameObject effectPrefab)
    {
        effectObj = Instantiate<GameObject>(effectPrefab);
        // Passing false keeps the prefab's local transform, and the next line centres it on the
        // truck; effectObj holds only the latest one.
        effectObj.transform.SetParent(gameObject.transform, false);
        effectObj.transform.localPosition = Vector3.zero;
    }

    void SetMalfunctionEffect()
    {
        malfunctionEffect = Instantiate<GameObject>(effect.MalfunctionEffect);
        malfunctionEffect.transform.SetParent(gameObject.transform, false);
        malfunctionEffect.transform.localPosition = Vector3.zero;
    }

    void SetBarrierEffect()
    {
        barrierEffect = Instantiate<GameObject>(effect.BarrierEffect);
        barrierEffect.transform.SetParent(gameObject.transform, false);
        barrierEffect.transform.localPosition = Vector3.zero;
    }

    void SetRestraintEffect()
    {
        restraintEffect = Instantiate<GameObject>(effect.RestraintEffect);
        restraintEffect.transform.SetParent(gameObject.transform, false);
        restraintEffect.transform.localPosition = Vector3.zero;
    }
}
