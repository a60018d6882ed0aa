/*
 * Event announcement window. Spawn instantiates the prefab and lets the caller configure the
 * component. Attach fills in the period, the two remaining-day digit sprites, one rule-name image
 * and the rule text, then starts the effect animation. The window raises its initialized callback
 * in Start and its closed callback when the close button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VendettaEventEffect : MonoBehaviour {

	[SerializeField] private Text eventSpanText;

    [SerializeField] private Image remainDayTens;

    [SerializeField] private Image remainDayOnes;

    [SerializeField] private List<Sprite> numberImageList;

    [SerializeField] private Text ruleDescriptionText;

    // ウィンドウが初期化した時に呼ばれる
	private event System.Action onWindowInitializedEvent;

    // ウィンドウが閉じられた時に呼ばれる
    private event System.Action onWindowClosedEvent;

    // ウィンドウが初期化した時のイベントをセットする.
	public void setWindowInitializedEvent( System.Action e ){
		// Plain assignment replaces any earlier handler instead of adding to it.
		onWindowInitializedEvent = e;
	}

    // ウィンドウが閉じられた時のイベントをセットする.
	public void setWindowClosedEvent( System.Action e ){
		onWindowClosedEvent = e;
	}

    [SerializeField]
     private UnityEngine.UI.Image[] ruleNameImages;

    [SerializeField]
     private EffectAnimation effectAnimation;

    // 生成メソッド
	public static VendettaEventEffect Spawn( GameObject prefab, System.Action<VendettaEventEffect> initComponent )
	{
		// ウィンドウのインスタンス生成
	 	var gobj = game.common.window.WindowInstantiater.create(prefab);

		// コンポーネント取得
		var component = gobj.GetComponent<VendettaEventEffect>();

		// コンポーネントオブジェクトを使用して初期化
		if( initComponent != null ){
			// This runs right after instantiation and before Start, so any handler set here is in
			// place when Start fires.
			initComponent( component );
		}

		// コンポーネントを返す.
		return component;
	}

	public void Attach(mypageApi.EventBattleData info)
	{
        eventSpanText.text = info.period;

        // Each digit indexes numberImageList directly. For example, remainDay 27 uses sprite 2 for
        // the tens and sprite 7 for the ones.
        var tens = info.remainDay / 10;
        var ones = info.remainDay % 10;

        remainDayTens.sprite = numberImageList[tens];
        remainDayOnes.sprite = numberImageList[ones];

		// Every rule image is hidden first, so after a repeated Attach only the newly chosen one
		// stays visible.
		foreach(var img in ruleNameImages)
		{
            img.gameObject.SetActive(false);
		}

		// Rule ids map to image slots out of order; ruleId 1, for example, shows slot 4. Any other
		// id fails the assert and leaves every rule image hidden.
		switch(info.ruleId)
		{
			case 1:
				ruleNameImages[4].gameObject.SetActive(true);	//　疾走
				break;
            case 2:
                ruleNameImages[6].gameObject.SetActive(true);	//　ガチガチ
                break;
            case 3:
                ruleNameImages[5].gameObject.SetActive(true);	//　搾取
                break;
            case 4:
                ruleNameImages[3].gameObject.SetActive(true);	//　無給
                break;
            case 5:
                ruleNameImages[0].gameObject.SetActive(true);	//　献身
                break;
            case 6:
                ruleNameImages[2].gameObject.SetActive(true);	//　ロスト
                break;
            case 7:
                ruleNameImages[1].gameObject.SetActive(true);	//　強運
                break;
			default:
				Debug.Assert(false);
				break;
			 
		}

        ruleDescriptionText.text = info.rule_description;
        effectAnimation.setTrigger("Start");
    }

    // Attach runs inside Spawn, before the caller sets the handler, so the window reports itself initialized on its
    // first frame.
	private void Start()
	{
		if( onWindowInitializedEvent != null ){
			onWindowInitializedEvent();
		}
	}

    // 閉じるボタンを押された時に呼ばれる.
	public void OnCloseButton()
	{
		// イベントを呼び出して、閉じられたことを通知する.
		if( onWindowClosedEvent != null ){
			onWindowClosedEvent();
		}

        // Destroy takes effect at the end of the frame, so SetActive(false) hides the window
        // immediately.
        gameObject.SetActive(false);
		Destroy( gameObject );
	}
}
