/*
 * Fetches login bonuses from the server and shows them one window at a time. OpenWindow resets
 * state and calls the API. convert turns the response into LoginBonusData. next walks the list by
 * nextIndex, and each shown window calls next when it closes, until end runs the caller's
 * callback. isOpenWindow stops a second run from starting while one is in progress. If the API
 * returns neither an error nor a result, end is never reached.
 */
using System.Collections.Generic;
using game.common;
using game.common.window;
using UnityEngine;

// [作成者用] ログインボースのシステム.
public class LoginBonusSystem : MonoSingleton<LoginBonusSystem> {
    // ウィンドウプレファブ.
    [SerializeField] GameObject LoginBonusWindowPrefab = null;

    // ウィンドウを生成する位置のゲームオブジェクト.
    [SerializeField] Transform windowRoot = null;

    // 確認モーダルが<c>true</c>の時、もらわなくてもモーダルを出す.
    [SerializeField] bool isConfirmation;

    // ウィンドウを開いたか.
    [SerializeField] bool isOpenWindow = false;

    // 次のインデックス.
    [SerializeField] int nextIndex = 0;

    // データ便.
    [SerializeField] List<LoginBonusData> datas;

    /// <summary>
    /// Keeps the raw body of the last response alongside the converted datas.
    /// </summary>
    [SerializeField] loginBonusApi._getLoginBonusResponseBody response;

    /// <summary>
    /// 終わったら.
    /// </summary>
    public delegate void OnEndDelegate();

    /// <summary>
    /// Assigned rather than added to in OpenWindow, so each run replaces the previous end callback.
    /// </summary>
    event OnEndDelegate onEndEvent;

    /// <summary>
    /// ウィンドウのオープン.
    /// </summary>
    /// <param name="callback">終わったら呼ぶ.</param>
    /// <param name="isConfirmation">確認モーダルかどうか.</param>
    public void OpenWindow(OnEndDelegate callback, bool isConfirmation) {
        // 開いてなければ開ける.
        if (isOpenWindow == false) {
            // 開いた事にする.
            isOpenWindow = true;

            // 終了後のコールバックをセットする.
            onEndEvent = callback;

            // The parameter shadows the field, so this. is needed to store it.
            this.isConfirmation = isConfirmation;

            // Clears the last run's progress, so the new run starts at the first bonus.
            nextIndex    = 0;
            datas        = null;
            response     = null;

            // コールバック付きでサーバーに接続する.
            connect(convert);
        }
    }

    // サーバー情報.
    void connect(System.Action<loginBonusApi._getLoginBonusResponseBody, System.Action> convert) {

        // サーバーからログインボーナスデータをloginBonusApiを使って取得する.
        loginBonusApi.getLoginBonus(this,
            (error, res) => {

                // もしエラーが起きてたら.
                if (error != null) {
                    // On error the run ends at once, so the end callback fires and isOpenWindow
                    // is cleared for later OpenWindow calls.
                    Debug.LogError(error.message);
                    end();
                    return;
                }

                // 結果からresponseを取得する.
                if (res != null) {

                    // responseをセットする.
                    response = res.result.body;

                    // responseをUIで表示しやすい形に変換する.
                    // その後次の処理に進む.
                    convert(response, next);
                }
            }
            );
    }

    // レスポンスをデータに変える.
    void convert(loginBonusApi._getLoginBonusResponseBody response, System.Action next) {

        // もしレスポンスが空でなければ変換する.
        if (response != null) {

            // Empties the old list before dropping it. When the response has no bonus list, datas
            // stays null and next ends the run at once.
            if (datas != null) {

                datas.Clear();

            }

            datas = null;

            // ボーナスリストがnullじゃなければ変換する.
            // ボーナスリストのことを一般的に便って呼んでいるので、datasを初期化する.
            if (response.bonus != null) {

                datas = new List<LoginBonusData>();

                // APIからLoginBonusDataを順に参照して行う.
                foreach (loginBonusApi.LoginBonusData bonusesFromApiDatas in response.bonus) {

                    // アイテムと直接紐づいてる情報(loginBonusTable, ItemName, imageUrl, isRecieve)をAPIから参照して扱える形にする.

                    // ログインボーナスのアイテムたちを入れるリスト便.
                    List<LoginBonusItemData> items = null;

                    // テーブルがあるかどうか.
                    if (bonusesFromApiDatas.loginBonusTable != null) {

                        // Table entries are numbered as days from 1 and compared with countLogin.
                        // For example, with countLogin 3, days 1 and 2 become Gotten, day 3
                        // becomes TodayGotten when isRecieve is true and Gotten when it is false,
                        // and day 4 onward becomes NotGotten.
                        items = new List<LoginBonusItemData>();

                        // 連続ログイン日数.
                        int countLoginDays = 1;

                        // ログインボーナステーブルを見る
                        foreach (loginBonusApi.LoginBonusItemData itemsFromApiDatas in bonusesFromApiDatas.loginBonusTable) {

                            // デフォルトは受け取っていない状態で設定する.
                            LoginBonusItemData.GottenState result = LoginBonusItemData.GottenState.NotGotten;

                            // 今日分かどうか.
                            if (bonusesFromApiDatas.countLogin == countLoginDays) {

                                // 受け取ったかどうか.
                                if (bonusesFromApiDatas.isRecieve == true) {
                                    // 受け取り済み.
                                    result = LoginBonusItemData.GottenState.TodayGotten;

                                } else {
                                    // 受け取れる状態.
                                    result = LoginBonusItemData.GottenState.Gotten;
                                }
                            } else if (bonusesFromApiDatas.countLogin > countLoginDays) {
                                // 受け取り済み.
                                result = LoginBonusItemData.GottenState.Gotten;
                            } else {
                                // 受け取ってない.
                                result = LoginBonusItemData.GottenState.NotGotten;
                            }


                            // データを追加する.
                            items.Add(new LoginBonusItemData(
                                    imageUrl : itemsFromApiDatas.imageUrl,
                                    name     : itemsFromApiDatas.name,
                                    value    : itemsFromApiDatas.value,
                                    date     : countLoginDays, gottenState: result
                                )
                            );
                            // Counts up once per table entry, so entry n is shown as day n+1.
                            countLoginDays++;
                        }

                    }

                    // データ便.
                    List<LoginBonusNavigationData> naviDatas = null;

                    // ナビゲーションが存在するかどうか.
                    if (bonusesFromApiDatas.serif != null) {

                        // A bonus with no serif list keeps naviDatas as null, which
                        // LoginBonusWindow then treats as having no navigation.
                        naviDatas = new List<LoginBonusNavigationData>();

                        foreach (loginBonusApi.LoginBonusNavigationData naviFromApiDatas in bonusesFromApiDatas.serif) {

                            naviDatas.Add(new LoginBonusNavigationData(
                                        title     : naviFromApiDatas.title,
                                        message   : naviFromApiDatas.text,
                                        imageUrl  : naviFromApiDatas.imageUrl,
                                        itemName  : naviFromApiDatas.name,
                                        itemValue : naviFromApiDatas.value,
                                        isGotton  : naviFromApiDatas.recieved
                                    )
                                );

                        }
                    }

                    // LoginBonusDataに直接使う情報を渡して作ったデータをdatasに入れる.
                    LoginBonusData data = new LoginBonusData(
                            title             : bonusesFromApiDatas.title,
                            date              : bonusesFromApiDatas.dateText,
                            nokoriDay         : bonusesFromApiDatas.nokoriDay,
                            isTodayRecieve    : bonusesFromApiDatas.isRecieve,
                            itemDatas         : items,
                            navigationDatas   : naviDatas,
                            imageUrl          : bonusesFromApiDatas.imageUrl
                        );

                    // One entry is added per API bonus, in the server's order, which is the order
                    // the windows appear.
                    datas.Add(data);
                }
            }
        }

        // 次の処理に進む.
        next();
    }

    // データを順に参照して、ウィンドウに渡したら消すを繰り返す.
    void next() {

        // log : ログボーナスのデータはnullだった.
        if (datas == null) {
            // A null list means there is nothing to show, so the end callback fires straight away.
            end();
            return;
        }

        // log : datasの中身が0か、０より小さい.
        if (datas.Count <= nextIndex || nextIndex < 0) {
            // Once nextIndex passes the last entry, the run is over. This is also how the chain of
            // window closes comes to an end.
            end();
            return;
        }

        // datas内に存在するログインボーナスデータを順に参照する.
        LoginBonusData data = datas[nextIndex];

        // InstantiateWindow.
        nextIndex++;

        // 確認モーダルの場合は、受け取っていなくてもウィンドウを出す.
        // 通常モーダルはログインボーナスを受け取ってない場合、ウィンドウを出さない
        if (isConfirmation == false && data.IsTodayRecieve == false) {
            // Skipped bonuses recurse straight into the next one. For example, with three bonuses
            // flagged false, true, false outside confirmation mode, only the second opens a
            // window, and its close skips the third and ends the run.
            next();
            return;
        }

        // 最後のウィンドウを設定する.
        setup(data);
    }

    // 最後のウィンドウのセットアップ.
    // { 静的メソッドじゃなくていいの？ -> UnityにPrefab情報を参照してもらうためです }.
    void setup(LoginBonusData data) {
        // windowをUnity側に生成してもらう.
        GameObject go = WindowInstantiater.create(LoginBonusWindowPrefab);

        // next is passed as the window's close callback, so closing this window moves the run on
        // to the next bonus.
        LoginBonusWindow window        = go.GetComponent<LoginBonusWindow>();
        window.open(windowRoot, data, next);
    }

    /**
       サーボックスのオープンが終了したら呼ばれる
     */
    void end() {
        // 終了のコールバックを呼ぶ.
        if (onEndEvent != null) {
            // The callback runs while isOpenWindow is still true, so an OpenWindow call made from
            // inside it is ignored.
            onEndEvent();
        }

        // ウインドウのオープンが終わった事にする.
        isOpenWindow = false;
    }
}
