/*
 * Shows one login bonus. open stores the data and the close callback, then builds the title, rows
 * of up to six items, date and buttons, or closes at once if there are no items. load makes the
 * row nodes load one after another. A tap closes the window, or first opens a single navigation
 * window whose finish calls Close. Close runs the stored callback before destroying the window,
 * and LoginBonusSystem uses that to move on.
 */
using System.Collections.Generic;
using game.common.window;
using UnityEngine;
using UnityEngine.UI;
using game.common;

// ログインボーナス.
public class LoginBonusWindow : WindowBase {
    /// <summary>
    /// アイテム一行の個数.
    /// </summary>
    private const int kItemNumberInRow = 6;

    /// <summary>
    /// 最後に(ローカルで)閉じるのためのデリゲート.
    /// </summary>
    public delegate void OnClosedDelegate();
    /// <summary>
    /// Set in open and invoked once from Close. LoginBonusSystem passes its next method here.
    /// </summary>
    event OnClosedDelegate onClosedEvent;

    /// <summary>
    /// 一行のノード・プレファブ
    /// </summary>
    [SerializeField] GameObject nodePrefab = null;

    /// <summary>
    /// 一行のノード達の親.
    /// </summary>
    [SerializeField] Transform nodeRoot = null;

    /// <summary>
    /// Prefab used for the single "NaviWindow" created on tap.
    /// </summary>
    [SerializeField] GameObject naviWindowPrefab = null;

    /// <summary>
    /// ナビゲーション・ウィンドウの親.
    /// </summary>
    [SerializeField] Transform naviRoot = null;

    /// <summary>
    /// フレーム.
    /// </summary>
    [SerializeField] GameObject frameGameObject = null;

    /// <summary>
    /// 現在のターゲット、ターゲット以前のボーナスのグループプレファブ.
    /// </summary>
    [SerializeField] GameObject lastSiblingGroup = null;

    /// <summary>
    /// スキップボタン.
    /// </summary>
    [SerializeField] GameObject skipButton = null;

    /// <summary>
    /// ボタン群.
    /// </summary>
    [SerializeField] GameObject buttonField = null;

    /// <summary>
    /// デイリーボーナスのワイププレファブ.
    /// </summary>
    [SerializeField] GameObject dailyBonusTitle = null;

    /// <summary>
    /// 新人キャンペーンのワイプのプレファブ.
    /// </summary>
    [SerializeField] GameObject rookieCampaignTitle = null;

    /// <summary>
    /// [作成者用] イベントのプレファブ.
    /// </summary>
    [SerializeField] GameObject eventTitle = null;

    /// <summary>
    /// 日付テキスト.
    /// </summary>
    [SerializeField] Text dateText = null;

    /// <summary>
    /// 期間のゲームオブジェクト.
    /// </summary>
    [SerializeField] GameObject dateObject = null;

    /// <summary>
    /// 残り日数のテキスト.
    /// </summary>
    [SerializeField] Text nokoriText = null;

    /// <summary>
    /// ターゲットデータ.
    /// </summary>
    [SerializeField] LoginBonusData data;

    /// <summary>
    /// ウインドウを開いているか.
    /// </summary>
    [SerializeField] bool isOpen = false;

    // 行ノードのリスト.
    List<LoginBonusRowNode> rowNodes = new List<LoginBonusRowNode>();

    /// <summary>
    /// ウインドウを開く.
    /// </summary>
    /// <param name="parent">親.</param>
    /// <param name="data">便.</param>
    /// <param name="callback">ウィンドウを消したらしたいこと.</param>
    public void open(Transform parent, LoginBonusData data, OnClosedDelegate callback) {

        // 開けていない場合
        if (isOpen == false) {

            // openしていることに
            isOpen = true;
            // naviRoot is overwritten with the parent from the caller, so the navigation window is
            // created under that transform and not the serialized one.
            this.data      = data;
            naviRoot       = parent;
            onClosedEvent  = callback;

            // nullチェック.
            if (data == null || data.ItemDatas == null) {

                // Both branches close, so missing data or items ends this window at once, and its
                // callback still advances the caller.
                if (data == null || data.NavigationDatas == null) {

                    // windowを消す.
                    Close();

                } else {
                    // windowを消す.
                    Close();
                }
            } else {
                // ターゲットデータからウインドウのセットアップをする.
                setup(data);
            }
        }
    }

    // ウィンドウの設定を行う.
    void setup(LoginBonusData data) {

        // タイトルのプレファブをTypeによって分けて見えなくする.
        dailyBonusTitle.SetActive(false);
        // All titles are hidden first so that at most one shows. A TitleType that matches no
        // branch leaves them all hidden.
        rookieCampaignTitle.SetActive(false);
        eventTitle.SetActive(false);

        // ワイプの種類がデイリーボーナスだった場合.
        if (data.TitleTypeProp == LoginBonusData.TitleType.DailyBonus) {

            // GameObjectの名前をDailyBonusWindow.
            gameObject.name = "DailyBonusWindow";

            // ワイプのプレファブだけを見える.
            dailyBonusTitle.SetActive(true);

            // 新人キャンペーンだった場合.
        } else if (data.TitleTypeProp == LoginBonusData.TitleType.RookieCampaign) {

            // GameObjectの名前をRookieCampaignBonusWindow.
            gameObject.name = "RookieCampaignBonusWindow";

            // ワイプのプレファブだけを見える.
            rookieCampaignTitle.SetActive(true);

            // イベントだった場合.
        } else if (data.TitleTypeProp == LoginBonusData.TitleType.EventBonus) {

            // GameObjectの名前を設定する.
            gameObject.name = "EventLoginBonusWindow";

            // ワイプのプレファブだけを見える.
            eventTitle.SetActive(true);

            // URL-> Image.
            UrlToImage urlToImage = eventTitle.GetComponent<UrlToImage>();

            // コンポーネントがnullではない場合.
            if (urlToImage != null) {

                // URLをセットする.
                urlToImage.setUrl(data.ImageUrl);

                // 関数を開始する.
                urlToImage.excute();

            }

        }

        // Only the list is reset; row objects already under nodeRoot are left as they are.
        rowNodes.Clear();

        // ボーナスノードに入れるデータ.
        List<LoginBonusItemData> data_ = new List<LoginBonusItemData>();

        // アイテムの数を繰り返す.
        for (int i=0; i<data.ItemDatas.Count; i++) {

            // アイテムを取得する.
            LoginBonusItemData item = data.ItemDatas[i];

            // 最後のノードかどうかを確かめるフラグ.
            bool isLastRow = i == data.ItemDatas.Count - 1;

            // Items build up until a row holds six or the last item is reached. For example, 14
            // items make rows of 6, 6 and 2, and only the row of 2 gets isLastRow.
            data_.Add(item);

            // データが一行分に達してない場合.
            if (data_.Count < kItemNumberInRow && isLastRow == false) {
                continue;
            }

            // ノードのGameObject.
            GameObject node = Instantiate(nodePrefab);

            // ノードがnullじゃなかったら
            if (node != null) {

                // 親をセットする.
                node.transform.SetParent(nodeRoot);

                // scaleを設定する.
                node.transform.localScale = Vector3.one;

                // Only rows that have the component are set up and added to rowNodes, so rows
                // without it are never loaded.
                LoginBonusRowNode rowNode = node.GetComponent<LoginBonusRowNode>();

                if (rowNode != null) {

                    // データ=Itemをセットする.
                    rowNode.setup(data_, isLastRow);
                    rowNodes.Add(rowNode);
                }
            }

            // データ配列を空にして、次の一行分のデータのスペースを確保する.
            data_.Clear();
        }

        // 現在のターゲット、ターゲット以前のグル－ぷを一番上に持ってくる.
        lastSiblingGroup.transform.SetAsLastSibling();

        // 日付テキストを入れる.
        if (data.DateText != string.Empty) {
            // An empty date text hides the whole period object instead of showing the label alone.
            dateText.text = "期間：" + data.DateText;
        } else {
            dateObject.SetActive(false);
        }

        // 残り日数をセットする.
        nokoriText.text = data.NokoriDay;

        // もしメニューが開かれた日にこのボーナスを受け取っていた場合は、スキップボタンを作る.
        skipButton.SetActive(data.IsTodayRecieve);

        // もしメニューが開かれた日にこのボーナスを受け取っていないなら、ボタンたちを表示する.
        buttonField.SetActive(data.IsTodayRecieve == false);

    }

    // 中に入っているロジックに命令して、読み込みを開始する.
    public void load() {

        // 行ごとに読み込む.
        IncrementLoad(0);

    }

    /// <summary>
    /// Loads the rows in sequence: each row's completion callback starts the next index, and the
    /// chain stops when the index reaches Count. "index += 1" changes only the captured parameter,
    /// so it passes index+1.
    /// </summary>
    void IncrementLoad(int index) {
        // rowNodesが空の時.
        if (rowNodes == null) {
            // return.
            return;
        }

        // 引数で渡されたインデックスが範囲外の場合.
        if (rowNodes.Count <= index) {

            // return.
            return;
        }

        // 引数で渡された行を読み込んで、完了したら次の行を読み込み始める.
        rowNodes[index].load(() => {

            // ターゲットインデックスを加算する.
            IncrementLoad(index += 1);

        });
    }

    // 説明ウィンドウが消えてから呼ぶ.
    public void Close() {
        // 閉じた時のコールバックを呼ぶ.
        if (onClosedEvent != null) {
            // The callback runs before the destroy, and the destroy takes effect only at the end
            // of the frame, so isOpen is still reset afterwards.
            onClosedEvent();
        }

        // 自分を破棄する.
        Destroy();

        // 開いてないことにする.
        isOpen = false;
    }

    /// <summary>
    /// Resolves to UnityEngine.Object.Destroy on this window's GameObject.
    /// </summary>
    void Destroy() {
        Destroy(gameObject);
    }

    /// <summary>
    /// 画面タッチ時の処理.
    /// </summary>
    public void OnWindowPressed() {

        // もしログインボーナスを受け取ったら.
        if (data.IsTodayRecieve == true) {

            // ナビゲーションのリストがnullだったら、もしくは、もう全部表示したら.
            if (data.NavigationDatas == null || data.NavigationDatas.Count <= 0) {

                // windowを消す.
                Close();

            } else {

                // 単独のウィンドウが生成されていないか確認.
                if (!ISingleton<SingleWindowManager>.instance().IsCreatedSingleWindow("NaviWindow")) {

                    // 単独のナビゲーションウィンドウの生成.
                    GameObject obj = ISingleton<SingleWindowManager>.instance().CreateSingleWindowFitToParent("NaviWindow", naviWindowPrefab, naviRoot);

                    // 生成成功.
                    if (obj != null) {

                        // Goの生成順番-> 一番上に持ってくる.
                        obj.transform.SetAsLastSibling();

                        // Not opened again while a "NaviWindow" already exists, so repeated taps
                        // do nothing until it is gone.
                        LoginBonusNavigationWindow navigationWindow = obj.GetComponent<LoginBonusNavigationWindow>();

                        // LoginBonusNavigationWindowを発見したら初期設定を行う.
                        if (navigationWindow != null) {

                            // Close is passed as the navigation window's finish callback, so this
                            // window closes after the navigation ends.
                            navigationWindow.Open(data.NavigationDatas, Close);

                        }
                    }
                }
            }
        } else {
            // A bonus not received today has no navigation step, so a tap closes the window
            // directly.
            Close();
        }

    }

    /// <summary>
    /// タップでウィンドウを消す.
    /// </summary>
    public void OnSkipButtonPressed() {

        // windowを消す.
        Close();

    }

    /// <summary>
    /// タップでウィンドウを消す.
    /// </summary>
    public void OnCloseButtonPressed() {

        // windowを消す.
        Close();

    }
}
