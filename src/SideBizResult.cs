/*
 * Shows a side-job result from a server response. Spawn instantiates the prefab and calls Attach,
 * which writes the earned amounts, picks the banner by job type, starts the level-up display and
 * shows the first obtained item. OnClose notifies OnCloseSideBizResult, then closes the window and
 * destroys it once the close animation ends.
 */
using System;
using game.common;
using game.common.window;
using UnityEngine;
using UnityEngine.UI;

public class SideBizResult : WindowBase {
    [SerializeField] Image banner = null; //副業のバナーの画像
    [SerializeField] Text earnedExp = null; //獲得経験値
    [SerializeField] Text earnedDm = null; //獲得DM
    [SerializeField] Text earnedGuts = null; //獲得根性
    [SerializeField] Text earnedPvPGuts = null; //獲得タイマン
    [SerializeField] GameObject gotParts = null; //獲得したパーツの名前を記載しているオブジェクト
    [SerializeField] Text gotPartsText = null; //獲得したパーツの名前
    [SerializeField] GameObject itemNotice = null; //p6の獲得アイテム「多分やで」表真
    [SerializeField] GameObject levelUpPrefab; //レベルアップのPrefab
    [SerializeField] Sprite sideBizType1; //副業の画像１
    [SerializeField] Sprite sideBizType2; //副業の画像２
    [SerializeField] Sprite sideBizType3; //副業の画像３

    public OnCloseSideBizResultDelegate OnCloseSideBizResult = null;
    //副業のResult画面を生成
    public static SideBizResult Spawn(GameObject prefab, Transform parent, sideBizApi._resultSideBizResponseBody result) {
        GameObject instance = game.common.window.WindowInstantiater.create(prefab);
        SideBizResult view = instance.GetComponent<SideBizResult>();
        view.Attach(result, instance.transform);
        return view;
    }
    
    //データをセットする
    void Attach(sideBizApi._resultSideBizResponseBody result, Transform parent) {
        earnedExp.text = Convert.ToString(result.sideBizResults.exp); //経験値獲得数
        earnedDm.text = Convert.ToString(result.sideBizResults.money); //DM獲得数
        // Guts and PvP guts get a leading plus, so 5 shows as "+5"; exp and money show the bare
        // number.
        earnedGuts.text = "+"+Convert.ToString(result.sideBizResults.guts); //根性獲得数
        earnedPvPGuts.text = "+"+Convert.ToString(result.sideBizResults.pvpGuts); //タイマン獲得数
        
        // Only types 0, 1 and 2 set a banner. Any other value keeps the current sprite.
        switch(result.sideBizResults.sideBizType)
        {
            case 0://副業A
                banner.sprite = sideBizType1;
                break;
            case 1://副業B
                banner.sprite = sideBizType2;
                break;
            case 2://副業C
                banner.sprite = sideBizType3;
                break;
        } 
        
        if(result.lvupFlg) //レベルアップがあれば
        {
            ShowLevelUp(parent, result);
        }
        // Runs on every Attach, with or without a level-up.
        MonoSingleton<SharedScene>.instance().updateNavigationBar();
        // Only the first item's name is shown, even if the list holds several. itemNotice is
        // hidden only when there is no item.
        if(result.sideBizResults.item != null && result.sideBizResults.item.Count > 0) //アイテムがあれば
        {
            gotPartsText.text = result.sideBizResults.item[0].itemName; //パーツの名前
            gotParts.SetActive(true); //獲得したパーツの名前を記載しているオブジェクト
        }
        else
        {
            gotParts.SetActive(false);
            itemNotice.SetActive(false);
        }
    }
    
    //レベルアップ時の演出
    void ShowLevelUp(Transform parent, sideBizApi._resultSideBizResponseBody result) {
        //Level up.png＋２ずつ+を増やしたいが、動かさないようにしたいため、Prefabで表示する。
        LevelUp.ShowLevelUp(levelUpPrefab, result.levelUpFrom, result.levelUpTo, result.lvupPresent.equipPoint, result.lvupPresent.message);
    }

	public void OnClose() {
        if(OnCloseSideBizResult!=null){
            OnCloseSideBizResult();
        }
		// The destroy step is registered before close() starts, so it is in place when the close
		// animation ends. Buttons are disabled just before closing.
		setOnEndCloseAnimationEvent (() => {
			gameObject.SetActive(false);
			GameObject.Destroy(gameObject);
		});
		disableButtons ();
		close ();
	}
	public delegate void OnCloseSideBizResultDelegate();
}
