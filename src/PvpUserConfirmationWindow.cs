/*
 * Confirmation dialog shown before starting a one-on-one battle against a chosen user. setup fills
 * it from a PvpUserConfirmationWindowData. With free battles or tickets left, it shows the
 * opponent and the cost and offers the battle button; otherwise it shows a shortage message and
 * offers a shop button. Either button only records a flag and closes. destroyWindow, registered in
 * initialize to run after the close animation, then calls the registered battle handler or stores
 * a tab name in the Depot and loads the item shop scene.
 */
using UnityEngine;
using game.common;
using UnityEngine.UI;
using game.common.delivery;
using game.common.window;

/// <summary>
/// タイマン確認ダイアログ
/// </summary>
public class PvpUserConfirmationWindow : WindowBase {

    public delegate void OnPvpBattleButtonPressDelegate ();

    // タイトルテキスト
    [SerializeField]
    private Text titleText;

    // メッセージテキスト
    [SerializeField]
    private Text message;

    // 無料回数テキスト
    [SerializeField]
    private Text freePvpText;

    // チケット枚数テキスト
    [SerializeField]
    private Text pvpTicketNumText;

    // 消費チケット数テキスト
    [SerializeField]
    private Text costPvpTicketText;

    // タイマン実行ボタン
    [SerializeField]
    private GameObject pvpBattleButton;

    // チケットの購入（シヨップへ移動）ボタン
    [SerializeField]
    private GameObject shopButton;

    /// <summary>
    /// Set by onShopButtonPressed and read after the close animation to open the shop.
    /// </summary>
    private bool isPressedShop;

    private bool isPressedPvp;

    // タイマン実行ボタンが押された時
    private event OnPvpBattleButtonPressDelegate onPvpBattleButtonPressEvent;

    /// <summary>
    /// タイマン実行ボタン押下イベント登録
    /// </summary>
    /// <param name="e">登録イベント</param>
    public void setOnPvpBattleButtonPressEvent (OnPvpBattleButtonPressDelegate e)
    {
        // Replaces any earlier handler; only one is kept.
        this.onPvpBattleButtonPressEvent = e;
    }

    protected override void initialize ()
    {
        this.setOnEndCloseAnimationEvent (this.destroyWindow);
    }

    /// <summary>
    /// 実行ボタンが押された時
    /// </summary>
    public void onPvpBattleButtonPressed ()
    {
        // The handler is not called here but in destroyWindow, after the window has finished
        // closing.
        this.isPressedPvp = true;
        onCloseButtonPressed ();
    }

    /// <summary>
    /// ショップボタン押下時
    /// </summary>
    public void onShopButtonPressed ()
    {
        this.isPressedShop = true;
        onCloseButtonPressed ();
    }


    /// <summary>
    /// 閉じるボタン押下時
    /// </summary>
    public void onCloseButtonPressed ()
    {
        this.disableButtons ();
        this.close ();
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    public void setup (PvpUserConfirmationWindowData data)
    {
        // Either resource is enough to allow a battle. For example, 0 free battles and 3 tickets
        // takes this branch with a cost of 1 ticket, while 0 and 0 takes the shortage branch.
        if (data.getFreePvpNum () > 0 || data.getPvpTicketNum () > 0) {
            this.titleText.text = "対戦相手確認";
            this.message.text = data.getUserName () + "にタイマンを仕掛けますか？";

            int costTicketNum = 1;

            if (data.getFreePvpNum () > 0) {
                this.freePvpText.gameObject.SetActive (true);
                this.freePvpText.text = "無料タイマン　あと <color=#ff0000>" + data.getFreePvpNum ().ToString () + "回</color>";
                // Free battles are counted before tickets, so the shown cost drops to 0 whenever
                // any free battle remains, whatever the ticket count.
                costTicketNum = 0;
            } else {
                this.freePvpText.gameObject.SetActive (false);
            }

            this.pvpTicketNumText.text = data.getPvpTicketNum ().ToString () + "枚";
            this.costPvpTicketText.text = "タイマンチケット" + costTicketNum.ToString () + "枚消費";

            this.pvpBattleButton.SetActive (true);
            this.shopButton.SetActive (false);
        } else {
            this.titleText.text = "タイマンチケット不足";
            this.message.text = "タイマンチケットが不足しています";

            this.freePvpText.gameObject.SetActive (false);
            // The count is written as a fixed 0, since this branch is reached only when neither
            // count is above 0.
            this.pvpTicketNumText.text = "0枚";
            this.costPvpTicketText.text = "タイマンチケット1枚消費";

            this.pvpBattleButton.SetActive (false);
            // The dialog offers either the battle button or the shop button, never both, so a
            // press leads to one deferred action.
            this.shopButton.SetActive (true);
        }
    }
    /// <summary>
    /// ウィンドウを破棄する
    /// </summary>
    private void destroyWindow ()
    {
        this.gameObject.SetActive (false);
        Destroy (this.gameObject);

        if (isPressedPvp) {
            // タイマンが押された場合は続きの行動を行う
            if (this.onPvpBattleButtonPressEvent != null) {
                this.onPvpBattleButtonPressEvent ();
            }
        }

        if (isPressedShop) {
            // ショップの副業タブへ遷移する
            Parcels parcels = new Parcels ();
            // The tab name is stored in the Depot under the "ItemShop" key before the scene load
            // is requested.
            parcels.add (Parcel.create<string> ("TabName", "SideBizTab"));
            ISingleton<Depot>.instance ().add ("ItemShop", parcels);

            // Application.loadedLevelName gives the current scene, which is passed as the scene to
            // return to.
            SceneUtils.Instance.LoadScene ("ItemShop", SceneUtils.SceneEffectType.fade, Application.loadedLevelName);
        }
    }
}
