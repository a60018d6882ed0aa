/*
 * Runs the composition top scene. On start it shows the base part selection screen, registers a
 * shared image holder and requests the owned parts list from the server. The response is cached
 * and wrapped into indexed PartsDataWrapper entries. Subscribers are then notified through
 * OnPartsListChanged, followed by OnInitComposition. If the Depot holds a base_parts_id left by an
 * earlier scene, the view jumps straight to material selection for that part. Selling a part and
 * resetting the enhance count call the server and report the outcome in a message box, and on some
 * paths the scene reloads to redraw from fresh data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using game.common;
using game.common.delivery;
using UnityEngine;


/// <summary>
/// 合成トップシーンを統括するコンポーネント
/// 
/// 1.現在の合成対象のパーツと、作成シーンから戻った時に選択される素材パーツの受け渡し
/// 2.トラブル発生時の各画面の初期化
/// 3.①合成パーツ②素材パーツ選択の順序で表示するための初期表示先の選択
/// 4.選択したパーツの売却
/// </summary>
public class CompositionTop : MonoBehaviour
{
    /// <summary>
    /// 合成シーン内およびシーン間で持ちまわるデータ
    /// </summary>
    [SerializeField, Tooltip("合成シーン内およびシーン間で持ちまわるデータ")]
    private CompositionData compositionData;

    /// <summary>
    /// 合成パーツを選択する画面
    /// </summary>
    [SerializeField]
    private CompositionSelect baseSelect;

    /// <summary>
    /// 素材パーツを選択する画面
    /// </summary>
    [SerializeField]
    private CompositionSelect materialSelect;

    /// <summary>
    /// Prefab used for every dialog this component shows, including error, sale and reset results.
    /// </summary>
    [SerializeField] private GameObject messageBoxPrefab;

    /// <summary>
    /// 持っているパーツのリスト
    /// </summary>
    public List<PartsDataWrapper> allPartsList;

    /// <summary>
    /// 合成初期化完了時のデリゲート
    /// (awakeが存在しないため)
    /// </summary>
    /// <param name="response"></param>
    public delegate void OnInitCompositionDelegate(partsListApi._getPartsListResponseBody response);
    /// <summary>
    /// Receives the raw response body only after OnPartsListChanged has fired, so handlers must be
    /// attached before the parts list response arrives.
    /// </summary>
    public OnInitCompositionDelegate OnInitComposition;

    /// <summary>
    /// パーツ一覧が更新された時のデリゲート
    /// </summary>
    /// <param name="allPartsList"></param>
    public delegate void OnPartsListChangedDelegate(List<PartsDataWrapper> allPartsList);
    public OnPartsListChangedDelegate OnPartsListChanged;

    ///初期化時のキャッシュ情報
    public partsListApi._getPartsListResponseBody cachedResponce;

    /// <summary>
    /// パーツの所持数と合成候補を含んだパーツデータ
    /// </summary>
    public class PartsDataWrapper
    {
        /// <summary>
        /// Position of the part in the server's parts_data list at load time; entries are not
        /// renumbered when a sale removes one.
        /// </summary>
        public int index;
        public partsListApi.partsData partsData;
        public CompositionParts partsItem;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // The base selection screen is shown first; the parts list callback may swap to material
        // selection later.
        baseSelect.gameObject.SetActive(true);
        materialSelect.gameObject.SetActive(false);

        // The holder name carries the current Unix time so that each entry into the scene gets its
        // own holder, which later scenes can find by this name.
        compositionData.imageHolderName = "ImageHolder_Composition_" + UnixTime.Now();

        //この後のシーンで共有したいのでインスタンスを ImageHolder へ保管する
        ImageHolder.Inject(compositionData.imageHolderName);

        //scenario start
        InterScenarioModeController.StartScenarioIfNotCompleted("FirstComposition");

        //パーツ一覧を取得する
        partsListApi.getPartsList(this, (error, response) =>
        {
            // On a server error nothing is cached and allPartsList is not set; the dialog's
            // callback returns the player to the Splash scene.
            if (response.result.error != null)
            {
                ShowInitCompositionError();
            }
            else
            {
                cachedResponce = response.result.body;

                //レスポンス情報をアプリケーションで扱いやすい構造へ変換する
                int index = 0;
                // ConvertAll keeps the server order and the captured counter advances once per
                // element, so three parts get indexes 0, 1 and 2.
                allPartsList = response.result.body.parts_data
                                      .ConvertAll(input => new PartsDataWrapper
                                     {
                                         index = index++,
                                         partsData = input
                                     });

                Debug.Log(allPartsList.Count + " items are existing");

                //等シーンへ反映させるためにデリゲートを経由して各シーンへ通知する
                if (OnPartsListChanged != null)
                {
                    OnPartsListChanged(allPartsList);
                }

                if (OnInitComposition != null)
                {
                    OnInitComposition(response.result.body);
                }

                System.Diagnostics.Debug.Assert(baseSelect != null, "baseSelect must not be null.");

                //合成する時の最初の表示を操作する
                //前のシーンがパーツ選択シーンだった場合、直接 素材パーツ選択 へ飛んでくる
                Parcels composition = Depot.instance().get("Composition", true);

                // A base part id of -1, the default passed to obtain, means no base part was
                // carried over, and the normal base selection flow stays visible.
                if (composition != null)
                {
                    Parcel parcel = composition.get("base_parts_id");

                    long basePartsId = parcel.obtain<long>(-1);
                    if (basePartsId != -1)
                    {
                        // Single throws unless exactly one owned part has this id, so the
                        // carried-over id must be present once in the freshly loaded list.
                        PartsDataWrapper base_parts_data = allPartsList.Single(arg => arg.partsData.id == basePartsId);

                        baseSelect.gameObject.SetActive(false);
                        materialSelect.gameObject.SetActive(true);

                        // The base screen is given the material screen first, and only then is the
                        // material screen set up with the same wrapper.
                        baseSelect.SetupMaterialSelect(materialSelect, base_parts_data);
                        materialSelect.GetComponent<CompositionMaterialSelect>().SetUp(base_parts_data);
                    }
                }
            }
        });
    }

    void ShowInitCompositionError()
    {
        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
            "エラー",
            string.Empty,
            string.Empty
            , true, false, () =>
            {
                SceneUtils.Instance.LoadSceneWithFade("Splash");
            });
    }

    /// <summary>
    /// 選択したパーツを売却する
    /// </summary>
    /// <param name="partsItem"></param>
    public void ExecueSellParts(PartsDataWrapper partsItem)
    {
        //変更対象は一つだけだが API は複数対応なので作成する
        var targetPartsList = new List<PartsDataWrapper> { partsItem }.ToList();
        // The sell API takes a list of ids as long values, so the single part is wrapped in a
        // list.
        var sellParts = targetPartsList.ConvertAll(input => (long)input.partsData.id);

        //売却パーツ
        partsListApi.execPartsSell(this, sellParts,
            result => MessageBox.ShowMessageBox(messageBoxPrefab, transform,
                result.result.error == null ? "売った" : "エラー",
                string.Empty,
                string.Empty,
               true, false, () =>
                    {
                        //エラーが発生した場合は表示がおかしくなるので画面を再度読み込む
                        if (result.result.error != null)
                        {
                            // After a failed sale the scene reloads, so the list is rebuilt from
                            // the server instead of being patched locally.
                            SceneUtils.Instance.LoadSceneWithFade("CompositionTopScene");
                        }
                        else
                        {
                            // The wrapper is removed by reference, and listeners receive the same
                            // list instance, now without the sold part.
                            allPartsList.Remove(partsItem);
                            if (OnPartsListChanged != null)
                            {
                                OnPartsListChanged(allPartsList);
                            }
                        }

                    }, null
            ));
    }

    /// <summary>
    /// 素材パーツの状況をリセットする
    /// </summary>
    /// <param name="resetPartsId"></param>
    public void EcxecuteResetCompositonCount(int resetPartsId)
    {
        compositionApi.resetCountComposition(this, resetPartsId, result =>
        {
            if (result.result.error != null)
            {
                // Neither outcome changes local state directly; each is handled through a dialog.
                ShowResetCompositonCountError();
            }
            else
            {
                OnResetCompositonSuccess();
            }
        });
    }

    void ShowResetCompositonCountError()
    {
        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
           "エラー",
           "閉じる",
           string.Empty
           , true, false, null, null);
    }

    void OnResetCompositonSuccess()
    {
        MessageBox.ShowMessageBox(messageBoxPrefab, transform,
            "強化回数をリセットしました",
            "閉じる",
            string.Empty
            , true, false, () =>
            {
                // The scene reloads only when OnPartsListChanged has a subscriber; otherwise
                // closing the dialog leaves the screen as it is.
                if (OnPartsListChanged != null)
                {
                    SceneUtils.Instance.LoadSceneWithFade("CompositionTopScene");
                }
            }, null);
    }

}
