/*
 * Instantiates the prefab, gets its GhostReward and hands it to an optional initializer. The
 * parent argument is not used here, and Attach does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GhostReward : MonoBehaviour
{
    public void Attach()
    {
        
    }

    public static GhostReward Spawn(GameObject prefab, Transform parent, Action<GhostReward> initComponent)
    {
        var outl = Instantiate(prefab);
        var outc = outl.GetComponent<GhostReward>();

        if (initComponent != null)
            initComponent(outc);

        return outc;
    }
}
