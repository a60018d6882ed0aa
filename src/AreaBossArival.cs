/*
 * Boss arrival window. Spawn creates it through WindowInstantiater and passes it to an optional
 * initializer, where the boss data can be attached and callbacks set. onFight and onEscape each
 * report the stored BossInfo to their callback, if one is set, and then destroy the window, so
 * each instance answers once.
 */
using game.common;
using game.common.window;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AreaBossArival : MonoBehaviour
{
    private workApi.BossInfo bossInfo;

    // ボス名
    [SerializeField]
    private Text bossNameText;
    // ボスのセリフ
    [SerializeField]
    private Text bossSerifText;
    // ボス画像
    [SerializeField]
    private UrlToImage bossImage;

    public delegate void onFightBossDelegate(workApi.BossInfo bossInfo);
    public delegate void onEscapeBossDelegate(workApi.BossInfo bossInfo);

    public onFightBossDelegate onFightBoss = null;
    public onEscapeBossDelegate onEscapeBoss = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Attach(workApi.BossInfo bossInfo)
    {
        this.bossInfo = bossInfo;
    }

    public void onFight()
    {
        if (onFightBoss != null)
            onFightBoss(bossInfo);

        onClose();
    }

    public void onEscape()
    {
        if (onEscapeBoss != null)
            onEscapeBoss(bossInfo);

        onClose();
    }

    private void onClose()
    {
        // Destroy takes effect at the end of the frame, after the callback has already run.
        Destroy(gameObject);
    }

    public static AreaBossArival Spawn(GameObject prefab, Action<AreaBossArival> initComponent = null)
    {
        var outl = WindowInstantiater.create(prefab);
        var outc = outl.GetComponent<AreaBossArival>();

        if (initComponent != null)
        {
            initComponent(outc);
        }

        return outc;
    }
}
