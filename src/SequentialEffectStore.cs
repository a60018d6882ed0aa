/*
 * Plays effects one at a time, in the order they were added. The list head is the running effect,
 * created from its factory. When it ends, its own callback runs, the head is removed and the next
 * head is spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SequentialEffectStore
{
    public delegate EffectAnimation EffectFactory();
    public class EffectInfo
    {
        public EffectFactory effectFactory;
        public EffectAnimation.OnAnimationEndDelegate onAnimationEnd;
    }

    private EffectAnimation currentEffect;
    private List<EffectInfo> effectFactories = new List<EffectInfo>();

    public void AddEffect(EffectFactory effectFactory, EffectAnimation.OnAnimationEndDelegate onAnimationEnd = null)
    {
        bool noPreviousEffect = currentEffect == null;

        effectFactories.Add(new EffectInfo { effectFactory = effectFactory, onAnimationEnd = onAnimationEnd });

        // For example, adding A then B spawns A at once and leaves B waiting until A ends.
        if (noPreviousEffect)
            SpawnFirstEffect();
    }

    private void onEffectAnimationEnd()
    {
        currentEffect = null;

        if (effectFactories.Count > 0)
            effectFactories.RemoveAt(0);

        if (effectFactories.Count > 0)
            SpawnFirstEffect();
    }

    private void SpawnFirstEffect()
    {
        EffectInfo effectInfo = effectFactories[0];
        currentEffect = effectInfo.effectFactory();
        EffectAnimation.OnAnimationEndDelegate onAnimationEnd = () =>
        {
            // The caller's callback runs before the queue advances, and currentEffect is still set
            // at that point, so an effect added from it is only queued.
            effectInfo.onAnimationEnd?.Invoke();
            onEffectAnimationEnd();
        };
        currentEffect.onAnimationEndEvent += onAnimationEnd;
    }
}
