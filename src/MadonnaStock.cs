/*
 * Keeps up to nine stocked Madonna cards (EnemyTruck objects) in fixed holder slots and handles
 * sending one of them out. UpdateMadonnaStock rebuilds the card list from the API list: it reuses
 * cards whose workId still appears and creates the others from a prefab chosen by workType. The
 * position of a card in stockedMadonnaList is also its holder slot and its transporting slot. When
 * a card raises OnBeginTransportEvent, OnBeginExecuteMadonna locks input and passes the card to
 * work; OnCompleteExecuteMadonna later plays the card's result, destroys it, unlocks input and
 * closes the panel. ShowMadonnaStock registers the animation-end callback that HideMadonnaStock's
 * close animation relies on to deactivate the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class MadonnaStock : MonoBehaviour
{
    [SerializeField][Tooltip("ナガす")]
    private Work work = null;
    [SerializeField]
    private game.common.button.ButtonController closeButton = null;
    [SerializeField][Tooltip("マドンナのプレファブ")]
    private GameObject madonnaPrefab = null;
    [SerializeField][Tooltip("マドンナの一覧")]
    private GameObject madonnaListContent = null;
    [Tooltip("マドンナを配置する場所")][SerializeField]
    private GameObject[] madonnaHolder;
    [SerializeField][Tooltip("マドンナストック（配送中用）")]
    private GameObject madonnaStockTransporting = null;
    [Tooltip("マドンナストック（配送中用）")][SerializeField]
    private GameObject[] madonnaHolderTransporting;
    [Tooltip("マドンナ配送中に他のマドンナを配送させないためのマスク"), SerializeField]
    private GameObject madonnaListTouchMask = null;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaNormal = null;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaBronze = null;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaSilver = null;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaGold = null;
    [SerializeField]
    private EffectAnimation effectAnimation = null;

    /** ストックしているマドンナ一覧 */
    List<EnemyTruck> stockedMadonnaList = new List<EnemyTruck>();
    /** マドンナを閉じた時のイベント */
    private onCloseMadonnaStockEvent onCloseMadonnaStock = null;
    /** マドンナ一覧を隠すときのイベント */
    public Action onHideMadonnaStockEvent = null;

    public delegate void onCloseMadonnaStockEvent();

    /** マドンナを閉じた時のイベント登録 */
    public void setOnCloseMadonnaStock(MadonnaStock.onCloseMadonnaStockEvent e)
    {
        // Handlers are combined with +=, so each registration stays and runs on every immediate
        // close; registering the same handler twice makes it run twice.
        onCloseMadonnaStock += e;
    }

	// Use this for initialization
	void Start () {
	
	}
	
    /** マドンナストックの更新 */
    public void UpdateMadonnaStock(List<workApi.Madonna> madonnaList, long stadonFlag, int eventDmFlag, int eventExpFlag)
    {
        // マドンナストックが更新されたときは既存のカードを貼り直すので、一度保持している辞書は空にする
        // マドンナを破棄するとアニメーションが消えるのでマドンナを破棄しない
        List<EnemyTruck> preStockedMadonnaList = new List<EnemyTruck>(stockedMadonnaList);
        // The snapshot is taken before clearing so that cards already on screen can still be found
        // by workId and reused.
        stockedMadonnaList.Clear();

        // APIから取得した状況を反映させる
        int max = Mathf.Min(madonnaList.Count, 9); // 配置できるマドンナのストック数の最大は9
        for (int i = 0; i < max; i++)
        {
            // A match by workId keeps the existing card and its animation state; SetParent with
            // false keeps its local layout inside the new slot.
            var existingTruck = preStockedMadonnaList.Find(o => o.workItem.workId.Equals(madonnaList[i].workId));
            if (existingTruck != null)
            {
                existingTruck.transform.SetParent(madonnaHolder[i].transform, false);
            }
            else
            {
                // マドンナ1枚を作って差し込む
                GameObject targetPrefab = null;
                // The numeric workType is cast to the enum; only kinds 6 to 9 select a prefab
                // (normal, bronze, silver, gold).
                var candidateKind = (EnemyTruck.EnemyKindType)madonnaList[i].workType;

                switch (candidateKind)
                {
                    case EnemyTruck.EnemyKindType.enemy_kind_1:
                    case EnemyTruck.EnemyKindType.enemy_kind_2:
                    case EnemyTruck.EnemyKindType.enemy_kind_3:
                    case EnemyTruck.EnemyKindType.enemy_kind_4:
                    case EnemyTruck.EnemyKindType.enemy_kind_5:
                        Debug.Assert(false); // 出現しないはず
                        break;

                    case EnemyTruck.EnemyKindType.enemy_kind_6:
                        targetPrefab = enemyTruckPrefabMadonnaNormal;
                        break;

                    case EnemyTruck.EnemyKindType.enemy_kind_7:
                        targetPrefab = enemyTruckPrefabMadonnaBronze;
                        break;

                    case EnemyTruck.EnemyKindType.enemy_kind_8:
                        targetPrefab = enemyTruckPrefabMadonnaSilver;
                        break;

                    case EnemyTruck.EnemyKindType.enemy_kind_9:
                        targetPrefab = enemyTruckPrefabMadonnaGold;
                        break;

                    case EnemyTruck.EnemyKindType.enemy_kind_1001:
                        Debug.Assert(false); // 出現しないはず
                        break;
                }
                Debug.Assert(targetPrefab != null);

                // The card is named after its workId, so each card can be told apart in the
                // hierarchy.
                GameObject newCard = GameObject.Instantiate(targetPrefab) as GameObject;
                newCard.name = ("EnemyTruck_" + madonnaList[i].workId);
                existingTruck = newCard.GetComponent<EnemyTruck>();
                // The card is not yet flagged as stocked while AttachWorkItem runs; the flag is
                // set to true after the branch for new and reused cards alike.
                existingTruck.IsStockedMadonna = false;
                // The work item is copied field by field from the API entry, with color always set
                // to 5.
                existingTruck.AttachWorkItem(new WorkItem()
                {
                    workId = madonnaList[i].workId,
                    workType = madonnaList[i].workType,
                    name = madonnaList[i].name,
                    level = madonnaList[i].level,
                    exp = madonnaList[i].exp,
                    dm = madonnaList[i].dm,
                    success = madonnaList[i].success,
                    color = 5
                }, stadonFlag, eventDmFlag, eventExpFlag, false);
                // The handler is added only when the card is created, so a reused card keeps the
                // subscription it got the first time.
                existingTruck.OnBeginTransportEvent += (EnemyTruck madonna) => OnBeginExecuteMadonna(madonna);

                // レイアウトをマドンナ一覧画面のアンカーにあわせる
                newCard.transform.SetParent(madonnaHolder[i].transform);
                // 翻訳したときにスケールがずれるバグが有ったので、ここで修正
                newCard.transform.localScale = Vector3.one;
                newCard.transform.localPosition = Vector3.zero; 
            }
            // 常に辞書の更新を行う
            stockedMadonnaList.Add(existingTruck);
            // These flags are set on every card in the new list, whether it was reused or new.
            existingTruck.IsStockedMadonna = true;
            existingTruck.IsTransportable = true;
            existingTruck.enemyPosition = EnemyTruck.EnemyPosition.StockedMadonna;
        }
    }

    /** stadonFlagの更新 */
    public void UpdateStadonFlag(long stadonFlag)
    {
        // Walks the children of each holder rather than stockedMadonnaList, so a card currently
        // moved to a transporting holder is not updated.
        foreach (GameObject holder in madonnaHolder)
        {
            foreach (Transform card in holder.transform)
            {
                EnemyTruck enemyTruck = card.GetComponent<EnemyTruck>();
                if (enemyTruck != null)
                {
                    enemyTruck.UpdateStadonFlag(stadonFlag);
                }
            }
        }
    }

    /** eventCoefficientの更新 */
    public void UpdateEventCoefficient(int eventDmFlag, int eventExpFlag)
    {
        // Same walk as UpdateStadonFlag: only EnemyTruck children still sitting in the stock slots
        // get the new coefficients.
        foreach (GameObject holder in madonnaHolder)
        {
            foreach (Transform card in holder.transform)
            {
                EnemyTruck enemyTruck = card.GetComponent<EnemyTruck>();
                if (enemyTruck != null)
                {
                    enemyTruck.UpdateEventCoefficient(eventDmFlag, eventExpFlag);
                }
            }
        }
    }

    /** マドンナを送る準備をする */
    public void OnBeginExecuteMadonna(EnemyTruck madonna)
    {
        // The index is searched so that the card goes to the transporting holder with the same
        // index; a card not in the list is ignored.
        for (int ix = 0; ix < stockedMadonnaList.Count; ++ix)
        {
            var truck = stockedMadonnaList[ix];
            // Unity's overloaded comparison treats a destroyed card as null, so entries whose
            // cards were destroyed after a send are skipped.
            if (truck != null && truck.Equals(madonna))
            {
                closeButton.disable();
                // With false, the card keeps its local layout in the transporting slot instead of
                // jumping to its old world position.
                madonna.transform.SetParent(madonnaHolderTransporting[ix].transform, false);
                madonnaListTouchMask.SetActive(true);
                this.work.OnBeginTransPort(madonna);
                break;
            }
            
        }
    }

    /** マドンナを送った */
    public IEnumerator OnCompleteExecuteMadonna(EnemyTruck madonna, bool succeeded, bool hideNow, EnemyTruck.OnTransportCompleteDegate callback = null)
    {
        // The result coroutine runs on the card itself, and the card is destroyed only after that
        // coroutine completes.
        yield return madonna.StartCoroutine( madonna.OnTransportExecuted(succeeded, callback) );
        // マドンナストックから送ったマドンナを削除する
        GameObject.Destroy(madonna.gameObject);
        madonnaListTouchMask.SetActive(false);
        closeButton.enable();
        // On success the panel closes at once without animation; on failure it closes with
        // animation only if hideNow is set, and otherwise stays open so another card can be sent.
        if (succeeded)
        {
            // 次からはマドンナストックから配送できないので、マドンナを持っていたか確認する必要がなくなる
            HideMadonnaStockImmidiate();
        }
        else if (hideNow)
        {
            // 失敗したときはマドンナストックから配送できる可能性があるので、後で閉じることにする
            HideMadonnaStock();
        }
    }

    /** マドンナストックを表示 */
    public void ToggleMadonnaStock()
    {
        // Chooses the action from the panel's own active flag: an active panel is hidden with
        // animation and an inactive one is shown.
        if (this.gameObject.activeSelf)
        {
            this.HideMadonnaStock();
        }
        else
        {
            this.ShowMadonnaStock();
        }
    }

    /** マドンナストックを表示 */
    public void ShowMadonnaStock()
    {
        // コールバック登録
        effectAnimation.setAnimationEndEvent( () => {
            // 戻るのアニメーション再生終了を検出する
            if(this.effectAnimation.compareCurrentStateHash("MadonnaStockUIAnim_Close", "Base Layer", 0) == true)
            {
                // The end callback fires for every animation that reaches EndState, but the panel
                // is deactivated only when the close animation is the one playing.
                HideMadonnaStockImmidiate();
            }
        }, "EndState");

        // アニメーション開始
        this.gameObject.SetActive(true);

        // カードアニメーションを停止
        foreach (GameObject holder in madonnaHolder)
        {
            // Only cards still inside stock holders have their card animation stopped each time
            // the panel opens.
            foreach (Transform card in holder.transform)
            {
                EnemyTruck enemyTruck = card.GetComponent<EnemyTruck>();
                if (enemyTruck != null)
                {
                    enemyTruck.StopCardAnimation();
                }
            }
        }

        // Absolute path to the persistent SystemUI canvas; both this panel and the transporting
        // panel are moved there.
        Transform uiTransform = GameObject.Find("/PersistentObjects/UICanvas/SystemUI").transform;

        // MadonnaStockをUICanvasのサブへ退避させる(シーン遷移に巻き込まれないように)
        this.transform.SetParent(uiTransform, false);
        // Only the y of the anchored position is reset to 0; x keeps its value after reparenting.
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        Vector2 anchoredPosition = rectTransform.anchoredPosition;
        anchoredPosition.y = 0;
        rectTransform.anchoredPosition = anchoredPosition;

        // The transporting panel is moved as well, so a card in transit is not lost in a scene
        // change either.
        madonnaStockTransporting.transform.SetParent(uiTransform, false);
        RectTransform madonnaStockTransportingTransform = madonnaStockTransporting.GetComponent<RectTransform>();
        Vector2 transportingAnchoredPosition = madonnaStockTransportingTransform.anchoredPosition;
        transportingAnchoredPosition.y = 0;
        madonnaStockTransportingTransform.anchoredPosition = transportingAnchoredPosition;

    }

    /** マドンナストックを非表示 */
    private void HideMadonnaStock()
    {
        // The panel stays active here; it is deactivated by the animation-end callback registered
        // in ShowMadonnaStock once the close state ends.
        effectAnimation.setTrigger("onClose");

        // onHideMadonnaStockEvent fires at once, before the close animation has finished.
        if (this.onHideMadonnaStockEvent != null)
        {
            this.onHideMadonnaStockEvent();
        }
    }

    /** マドンナストックを非表示 */
    private void HideMadonnaStockImmidiate()
    {
        // Close handlers run before the panel is deactivated.
        if (onCloseMadonnaStock != null)
        {
            onCloseMadonnaStock();
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The transporting panel was moved out of this object's hierarchy by ShowMadonnaStock, so it
    /// is not destroyed along with this object and must be destroyed here.
    /// </summary>
    void OnDestroy()
    {
        // 配送用のマドンナストックを削除
        // Destroyを遅延実行するので、一旦前処理
        if (madonnaStockTransporting != null)
        {
            // Destroy is deferred to the end of the frame, so the panel is deactivated first to
            // hide it straight away.
            madonnaStockTransporting.gameObject.SetActive(false);
            GameObject.Destroy(madonnaStockTransporting);
        }
    }
}
