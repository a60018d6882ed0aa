/*
 * One row of the opponent list, filled from a PvpUserData by setup. setup writes the texts,
 * decides which buttons and result markers are visible, and stores two closures that load the
 * truck and avatar images. Those closures run only when PvpUserPanelView later drives the
 * initImages coroutine. Pressing the battle button forwards this row's data to the handler the
 * view registered. The result view button stores the appearance id and the current scene name in
 * the Depot under "PvpResult".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using static pvpApi;
using game.common.delivery;
using game.common;
using game.common.button;
using game.common.window;

/// <summary>
/// リストノード
/// </summary>
public class PvpUserPanelNode : MonoBehaviour
{

    public delegate void OnPvpBattleButtonPressDelegate (PvpUserData data);

    // トラック画像URLクラス
    [SerializeField]
    private UrlToImage truckUrlToImage;

    // アバター画像URLクラス
    [SerializeField]
    private UrlToImage avatarUrlToImage;

    // ユーザー名テキスト
    [SerializeField]
    private Text userNameText;

    // レベルテキスト
    [SerializeField]
    private Text levelText;

    // 会社名テキスト
    [SerializeField]
    private Text companyNameText;

    // 合計タイマンポイントテキスト
    [SerializeField]
    private Text totalBattlePointText;

    // タイマンボタン（本体）
    [SerializeField]
    private GameObject battleButton;

    // タイマンボタンテキスト
    [SerializeField]
    private Text battleButtonText;

    // 戦闘結果（win）
    [SerializeField]
    private GameObject winObject;

    // 戦闘結果（lose）
    [SerializeField]
    private GameObject loseObject;
    
    // 戦闘結果（draw）
    [SerializeField]
    private GameObject drawObject;

    [SerializeField]
    private GameObject buttonField;

    // 戦闘結果を見るボタンの親オブジェクト
    [SerializeField]
    private GameObject resultViewButton;

    // 仕返しボタンの親オブジェクト
    [SerializeField]
    private GameObject revengeButton;
    
    // イベントモードの際に発生するオブジェクトの親トランスフォーム
    [SerializeField]
    private GameObject eventObject;

    // イベントポイント表示テキスト
    [SerializeField]
    private Text eventPoint;

    // 戦闘ボタンが押された時
    private event OnPvpBattleButtonPressDelegate onPvpBattlePressEvent;

    // ノードのデータ
    private PvpUserData data;

    /// <summary>
    /// Built in setup and invoked by initImages without a null check, so initImages requires setup
    /// to have run first.
    /// </summary>
    private Action initTruckImagesEvent;

    private Action initAvatarImagesEvent;

    /// <summary>
    /// ボタン押下イベント登録
    /// </summary>
    /// <param name="e">登録イベント</param>
    public void setOnPvpBattleButtonPressEvent (OnPvpBattleButtonPressDelegate e)
    {
        // Replaces any earlier handler rather than adding to it.
        this.onPvpBattlePressEvent = e;
    }

    /// <summary>
    /// タイマンボタンが押された時
    /// </summary>
    public void onPvpBattleButtonPressed ()
    {
        if (this.onPvpBattlePressEvent != null) {
            // Passes the data from the most recent setup, so a reused row reports its current
            // opponent.
            this.onPvpBattlePressEvent (this.data);
        }
    }

    public IEnumerator initImages ()
    {
        // Waiting for the end of the frame before each load spreads the truck and avatar loads
        // over separate frames.
        yield return new WaitForEndOfFrame ();

        this.initTruckImagesEvent ();

        yield return new WaitForEndOfFrame ();

        this.initAvatarImagesEvent ();
        
    }

    /// <summary>
    /// リストノードの初期設定
    /// </summary>
    public void setup (PvpUserData data)
    {
        this.data = data;
        
        // The closure captures the data argument, so the URL is the one passed to this setup call
        // even though it runs later.
        this.initTruckImagesEvent = () =>
        {
            this.truckUrlToImage.setUrl (data.getTruckImageUrl ());
            this.truckUrlToImage.excute ();
        };

        this.initAvatarImagesEvent = () =>
        {
            this.avatarUrlToImage.setUrl (data.getAvatarImageUrl ());
            this.avatarUrlToImage.excute ();
        };

        this.userNameText.text = data.getUserName();
        // -1 marks an unknown level and shows "Lv ???"; a level of 12 shows "Lv 12".
        this.levelText.text = "Lv " + (data.getUserLevel() == -1 ? "???" : data.getUserLevel().ToString());
        this.companyNameText.text = data.getCompanyName();
        // -1 likewise shows "????" in place of the point total.
        this.totalBattlePointText.text = (data.getTotalBattlePoint() == -1 ? "????" : data.getTotalBattlePoint().ToString());
        this.revengeButton.SetActive(data.getIsAbleRevenge());
        this.resultViewButton.SetActive(data.getIsHistoryUser());
        // The button area is visible when either the result view button or the revenge button is.
        this.buttonField.SetActive(data.getIsHistoryUser() || data.getIsAbleRevenge());
        
        // Event points show for non-history opponents and for history opponents that allow
        // revenge, and only when the value is 0 or more. For example, a history opponent without
        // revenge with 50 points keeps the area hidden.
        if ((!data.getIsHistoryUser() && data.getEventPoint() >= 0) ||
                (data.getIsAbleRevenge() && data.getEventPoint() >= 0))
        {
            this.eventObject.SetActive(true);
            this.eventPoint.text = data.getEventPoint().ToString();
        } else {
            this.eventObject.SetActive(false);
        }
        
        // Order matters: a win or lose result wins over the battle flags, and an unresulted battle
        // wins over an existing one. Only the last two cases show the battle button.
        if (data.getIsWin())
        {
            this.battleButton.SetActive(false);
            this.winObject.SetActive(true);
            this.loseObject.SetActive(false);
            this.drawObject.SetActive(false);
        }
        else if (data.getIsLose())
        {
            this.battleButton.SetActive(false);
            this.winObject.SetActive(false);
            this.loseObject.SetActive(true);
            this.drawObject.SetActive(false);
        }
        else if (data.getIsBattleUnresultedData())
        {
            this.battleButton.SetActive(false);
            this.winObject.SetActive(false);
            this.loseObject.SetActive(false);
            this.drawObject.SetActive(true);
        }
        else if (data.getIsBattleExistData())
        {
            // Existing battle data only changes the button label; a press still goes to the same
            // handler.
            this.battleButton.SetActive(true);
            this.winObject.SetActive(false);
            this.loseObject.SetActive(false);
            this.drawObject.SetActive(false);
            this.battleButtonText.text = "タイマン中！";
        }
        else
        {
            this.battleButton.SetActive(true);
            this.winObject.SetActive(false);
            this.loseObject.SetActive(false);
            this.drawObject.SetActive(false);
            this.battleButtonText.text = "タイマンする";
        }
    }

    /// <summary>
    /// Only stores the data in the Depot; it does not change scenes.
    /// </summary>
    public void onResultViewButton ()
    {
        // 結果表示用データを作成
        var parcel = new Parcels();
        // The appearance id is 0 for rows built from a plain opponent entry.
        parcel.add(Parcel.create("appearID", data.getAppearId()));
        // Stores the active scene name as the scene to go back to.
        parcel.add(Parcel.create("backSceneName", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name));

        // データを登録する
        ISingleton<Depot>.instance().add("PvpResult", parcel);
    }
}
