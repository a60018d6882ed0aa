/*
 * Runs the item shop screen. On start it clears the item lists and requests the shop data. It then
 * waits for the intro UI animation and part of the character's entry motion, picks the opening tab
 * from a delivered parcel, and only after that builds the item entries into the list groups. Item
 * clicks go either to PurchaseManager or to an exchange detail window, and both completion paths
 * destroy every entry and fetch the shop data again. itemListBody holds the last loaded response
 * and is read by the click and gold-detail handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ItemShopManager : MonoBehaviour
{
	/// <summary>
	/// Indexed in tab order, 0 GoldTab, 1 WorkTab, 2 GachaTab, 3 SideBizTab, 4 LimitedTab; each
	/// group's first child is the container that receives entries, and the group carries a
	/// ScrollRect.
	/// </summary>
	[SerializeField] private GameObject[] listGrp;
	[SerializeField] private GameObject[] tabs;
	[SerializeField] private GameObject itemPrefab;
	[SerializeField] private Text goldText;
	[SerializeField] private GameObject messageBoxPrefab;
	[SerializeField] private GameObject itemDetailWindowPrefab;
	[SerializeField] private game.common.banner.BannerView eventBannerView;
	[SerializeField] private SEData exchangeSeData;
	[SerializeField] private game.common.selectTab.SelectTabController selectTabController;

	[SerializeField] private GameObject scrollRightArrow;
	[SerializeField] private GameObject scrollLeftArrow;

	[SerializeField] private VoiceData voiceData;
	[SerializeField] private string welcomeVoiceName;
	[SerializeField] private string soldVoiceName;

	[SerializeField] private EmotePlayer emotePlayer;
	[SerializeField] private string soldMotionName;
	[SerializeField] private GameObject emoteObject;
	[SerializeField] private GameObject emoteCameraObject;

	[SerializeField] private EffectAnimation effectAnimation;

	/// <summary>
	/// Candidates for onTapNavigator, one picked at random per tap, each pairing a timeline name
	/// with an optional voice.
	/// </summary>
	[SerializeField] private List<motionData> tapMotionDatas = new List<motionData>();
	[System.Serializable]
	public class motionData
	{
		public string motionName;
		public string voiceName;
	}

	/// <summary>
	/// playEmotion returns to this timeline after every motion; the entry motion's length also sets
	/// the wait in initItemShop.
	/// </summary>
	private const string kIdonMotionName = "待機";
	private const string kEntryMotionName = "登場";
	private string currentMotionName = string.Empty;
	private bool isIdolMotion = true;


	/// <summary>
	/// Last shop response; it stays null until the first successful load, so handlers that read
	/// gold from it need a finished load.
	/// </summary>
	itemShopApi._getItemShopResponseBody itemListBody;
	/// <summary>
	/// Banner count from the last refresh; InitItemShopList skips rebuilding banners while the
	/// count is unchanged.
	/// </summary>
	int preBannerCount = 0;

	bool isExistEmoteObject = false;

	private void Awake()
	{
		// Sets the arrows for group 1, which is also the default tab in initItemShop.
		InitScrollArrow(listGrp[1].gameObject);
	}

	/// <summary>
	/// Set by the effect animation's "EndState" event; initItemShop polls it before showing the
	/// character.
	/// </summary>
	bool uiAnimationEnd = false;
	// Use this for initialization
	void Start()
	{
		uiAnimationEnd = false;
		effectAnimation.setAnimationEndEvent(() =>
		{
			uiAnimationEnd = true;
		}, "EndState");

		StartCoroutine(initItemShop());
	}

	private IEnumerator initItemShop()
	{
		DestroyAllItemList();

		System.Action initItemShopListEvent = null;
		yield return itemShopApi.getItemShopCoroutine(
			this,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<itemShopApi._getItemShopResponseBody> res) =>
			{
				if (error != null)
				{
					Debug.LogError("error = " + error.message);
				}
				else
				{
					if (res != null)
					{
						// One type "6" item is enough to show the limited tab. On an error or a
						// null response, the tab keeps its scene state and no list is built.
						bool isExistLimitedGacha = false;
						foreach (itemShopApi.ItemInfo item in res.result.body.itemList)
						{
							if (item.type.Equals("6"))
							{
								isExistLimitedGacha = true;
								break;
							}
						}

						tabs[4].SetActive(isExistLimitedGacha);
						// Running this after the tab switch creates entries under an already
						// active group; entries in hidden groups start their icon load and
						// slide-in when they are shown.
						initItemShopListEvent = () =>
						{
							InitItemShopList(res.result.body);
						};
					}
				}
			}
		);

		while (!uiAnimationEnd)
		{
			yield return null;
		}

		yield return StartCoroutine(setEmote());

		// Waits 40% of the entry motion's length in real time, e.g. 5 × 1000 × 0.4 = 2000 ms for a
		// 5 s motion, while the motion plays on in its own coroutine.
		float motionTime = emotePlayer.GetTimelineTotalSeconds(kEntryMotionName);

		//スキップしても登場セリフが完了まで再生されるように少し長めに待つ
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Start();
		while (sw.ElapsedMilliseconds < motionTime * 1000f * 0.4)
		{
			yield return null;
		}
		sw.Stop();

		// Without this parcel no tab is switched and the scene's current selection stays.
		game.common.delivery.Parcels parcels = game.common.delivery.Depot.instance().get("ItemShop");
		if (parcels != null)
		{
			game.common.delivery.Parcel parcelSelectEquipNumber = parcels.get("TabName");
			string tabName = parcelSelectEquipNumber.obtain<string>(string.Empty);

			//初期タブ
			int tabIndexNum = 1;     //0=GoldTab、1=WorkTab、2=GachaTab、3=SideBizTab、4=LimitedTab

			if (!string.IsNullOrEmpty(tabName))
			{
				switch (tabName)
				{
					case "GoldTab":
						tabIndexNum = 0;
						break;
					case "WorkTab":
						tabIndexNum = 1;
						break;
					case "GachaTab":
						tabIndexNum = 2;
						break;
					case "SideBizTab":
						tabIndexNum = 3;
						break;
					case "LimitedTab":
						// LimitedTab falls back to GoldTab when tabs[4] was hidden because no
						// limited item exists.
						if (!tabs[4].activeSelf)
						{
							tabIndexNum = 0;
						}
						else
						{
							tabIndexNum = 4;
						}
						break;
					default:
						tabIndexNum = 1;
						break;
				}
			}

			SlectListTabButton(tabIndexNum);
			selectTabController.change(tabs[tabIndexNum]);
		}
		if (initItemShopListEvent != null)
		{
			initItemShopListEvent();
		}
	}

	private IEnumerator setEmote()
	{
		if (isExistEmoteObject == false)
		{
			isExistEmoteObject = true;
			emoteObject.SetActive(true);

			yield return null;

			// The entry motion is not awaited, so initItemShop resumes right away; the callback
			// runs one frame after the timeline starts.
			StartCoroutine(playEmotion(kEntryMotionName, welcomeVoiceName, () =>
			{
			//デフォルトモーション終了後にカメラを設定する
			//デカポリモーション開始時に尻尾が白くチラチラ見えるのを回避する↓
			emoteCameraObject.SetActive(true);
			}));
		}
	}

	#region InitItemShopList

	private void DestroyAllItemList()
	{
		// Only the container's children are destroyed, and because Destroy is deferred they are
		// still counted until the frame ends.
		foreach (GameObject listCatery in listGrp)
		{
			foreach (Transform itemObject in listCatery.transform.GetChild(0).transform)
			{
				Destroy(itemObject.gameObject);
			}
		}
	}

	private void GetItemShopList()
	{
		// Used for reloads; callers destroy the current entries first because InitItemShopList
		// only adds entries.
		itemShopApi.getItemShopInfo(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<itemShopApi._getItemShopResponseBody> res) =>
		{
			if (error != null)
			{
				Debug.LogError("error = " + error.message);
			}
			else
			{
				if (res != null)
					InitItemShopList(res.result.body);
			}
		});
	}

	private void InitItemShopList(itemShopApi._getItemShopResponseBody response)
	{
		itemListBody = response;
		goldText.text = toCommaString(response.gold);
		CreateItemList();

		//新しいデータが入った場合のみ、新しいバナーに更新する
		if (itemListBody.eventBanner != null && preBannerCount != itemListBody.eventBanner.Count)
		{
			preBannerCount = itemListBody.eventBanner.Count;

			var newBannerData = new List<game.common.banner.BannerData>();

			foreach (mypageApi.bannerInfo info in itemListBody.eventBanner)
			{
				newBannerData.Add(new game.common.banner.BannerData("EventBanner", info));
			}

			eventBannerView.setup(newBannerData);
		}
	}

	private void CreateItemList()
	{
		foreach (itemShopApi.ItemInfo item in itemListBody.itemList)
		{
			// "1", "2" and "3" go to groups 1 to 3, "5" to group 0, and "6" to group 4 marked as
			// limited; "4" and any other code create nothing.
			switch (item.type)
			{
				case "1":
					CreateItem(item, listGrp[1].transform.GetChild(0).transform);
					break;
				case "2":
					CreateItem(item, listGrp[2].transform.GetChild(0).transform);
					break;
				case "3":
					CreateItem(item, listGrp[3].transform.GetChild(0).transform);
					break;
				case "4":
					break;
				case "5":
					CreateItem(item, listGrp[0].transform.GetChild(0).transform);
					break;
				case "6":
					CreateItem(item, listGrp[4].transform.GetChild(0).transform, true);
					break;
				default: break;
			}
		}
	}

	private void CreateItem(itemShopApi.ItemInfo data, Transform trans, bool isLimitedItem = false)
	{
		GameObject itemObject = (GameObject)Instantiate(itemPrefab);
		// SetParent keeps the world scale by changing the local scale, so the scale is reset to
		// one afterwards.
		itemObject.transform.SetParent(trans);
		itemObject.transform.localScale = Vector3.one;

		itemObject.GetComponent<shopItem>().SetItemInfo(data, isLimitedItem);
		itemObject.GetComponent<shopItem>().OnClickShopItem += OnClickShopItem;
	}

	public void OnClickShopItem(shopItem shopItem, itemShopApi.ItemInfo itemInfo)
	{
		// Type "5" items go through PurchaseManager with the product id and price; all other types
		// open the exchange window.
		if (itemInfo.type == "5")
		{
			PurchaseManager purchaseManager = FindObjectOfType<PurchaseManager>();
			purchaseManager.StartPurchase(itemInfo.productId, itemInfo.price);
			purchaseManager.SetCompleteListener(() =>
			{
				DestroyAllItemList();
				GetItemShopList();
			});
			TreasureDataManager.AddStringEvent(new string[] { "event_name", "purchase_start", "product_id", itemInfo.productId, "price", itemInfo.price.ToString(), "name", itemInfo.name });
		}
		else
		{
			GameObject window = game.common.window.WindowInstantiater.create(itemDetailWindowPrefab);
			ExchangeShopItem itemDetailWindow = window.GetComponent<ExchangeShopItem>();
			itemDetailWindow.setOnExcangeItemEvent(OnExchangeItem);

			// Limited entries offer only an amount of 1, others offer 1, 2, 3, 4, 5 or 10;
			// haveGold comes from the last loaded response.
			itemDetailWindow.Attach(
				attachTransform: this.transform,
				haveGold: itemListBody.gold,
				shopItemInfo: itemInfo,
				amountList: (shopItem.LimitedItem) ? new int[] { 1 } : new int[] { 1, 2, 3, 4, 5, 10 },
				isLimit: false);
		}
	}
	public void OnExchangeItem(int itemId, int amount, string itemName, int totalPrice, System.Action onComplete = null)
	{
		itemShopApi.execItemExchange(this, itemId, amount,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<itemShopApi._execItemExchangeResponseBody> response) =>
			{
				// On failure, the box's positive button reloads the current scene with a fade, so
				// the shop starts over from Start.
				if (error != null)
				{
					MessageBox.ShowMessageBox(messageBoxPrefab, gameObject.transform, "エラー", "",
						positiveButtonText: "", destryOnHide: true, useBackKey: false,
						onPositiveButtonPressed: () =>
						{
							SceneUtils.Instance.LoadScene(Application.loadedLevelName, SceneUtils.SceneEffectType.fade);
						});
				}
				else
				{
					MessageBox.ShowMessageBox(messageBoxPrefab, gameObject.transform, "購入完了", itemName + "×" + amount + "個を\n" + toCommaString(totalPrice) + "ゴールドで購入しました", "", "", "",
						true, false, false, null, null, null,
						() =>
						{
							if (onComplete != null)
							{
								onComplete();
							}

							StartCoroutine(playEmotion(soldMotionName));

							DestroyAllItemList();
							GetItemShopList();
						},
						null, null, false, false, false);

					exchangeSeData.play();
					voiceData.playVoice(soldVoiceName);
				}
			});
	}
	#endregion

	#region ItemShopScripts

	public void OnClickGoldDetailButton()
	{
		// Reads payGold and freeGold from itemListBody, so it needs a finished load.
		MessageBox.ShowMessageBox(messageBoxPrefab, gameObject.transform, "ゴールド購入状況", "購入したゴールド" + toCommaString(itemListBody.payGold) + "\n無料で獲得したゴールド" + toCommaString(itemListBody.freeGold) + "\n\n" +
			"<size=22><color=#ff0000ff>※ゴールドは購入されたものから\n優先的に消費されます。</color></size>\n" +
			"<size=22><color=#ff0000ff>※「無料で獲得したゴールド」とは以下となります。</color></size>\n" +
			"<size=22><color=#ff0000ff>・ゴールドをまとめて購入した際のおまけ分ゴールド</color></size>\n" +
			"<size=22><color=#ff0000ff>・イベントやキャンペーンなどで獲得したゴールド</color></size>\n",
			"閉じる", "", "", destryOnHide: true, closeOnTouchOutside: false, useBackKey: false);
	}

	private string toCommaString(int num)
	{
		// "#,0" groups thousands and keeps one digit, so 0 prints "0" and -1500 prints "-1,500";
		// the separator follows the current culture.
		return string.Format("{0:#,0}", num);
	}
	#endregion

	#region ListTabButton

	public void SlectListTabButton(int num)
	{
		string tabName = listGrp[num].gameObject.name;

		foreach (GameObject listCatery in listGrp)
		{
			listCatery.SetActive(false);
		}
		listGrp[num].SetActive(true);

		InitScrollArrow(listGrp[num].gameObject);
	}

	// スクロール時に矢印を設定する
	private void InitScrollArrow(GameObject list)
	{
		// Lists with more than three entries re-fire their own onValueChanged at the current
		// position, so the scroll handler sets the arrows without a real scroll.
		if (list.transform.GetChild(0).childCount > 3)
		{
			list.GetComponent<ScrollRect>().onValueChanged.Invoke(list.GetComponent<ScrollRect>().normalizedPosition);
		}
		else
		{
			scrollLeftArrow.SetActive(false);
			scrollRightArrow.SetActive(false);
		}
	}


	public void onGoldScrollValueChanged(Vector2 value)
	{
		onListScrollValueChanged(value, listGrp[0].transform.GetChild(0).childCount);
	}

	public void onWorkScrollValueChanged(Vector2 value)
	{
		onListScrollValueChanged(value, listGrp[1].transform.GetChild(0).childCount);
	}

	public void onGachaScrollValueChanged(Vector2 value)
	{
		onListScrollValueChanged(value, listGrp[2].transform.GetChild(0).childCount);
	}

	public void onAvatarScrollValueChanged(Vector2 value)
	{
		onListScrollValueChanged(value, listGrp[3].transform.GetChild(0).childCount);
	}

	public void onLimitedScrollValueChanged(Vector2 value)
	{
		onListScrollValueChanged(value, listGrp[4].transform.GetChild(0).childCount);
	}

	private void onListScrollValueChanged(Vector2 value, int childCount)
	{
		// Below 0.1 only the right arrow shows, above 0.9 only the left, and in between both, e.g.
		// x = 0.5; three or fewer entries leave the arrows unchanged.
		if (childCount > 3)
		{
			if (value.x < 0.1f)
			{
				scrollLeftArrow.SetActive(false);
				scrollRightArrow.SetActive(true);
			}
			else if (value.x > 0.9f)
			{
				scrollLeftArrow.SetActive(true);
				scrollRightArrow.SetActive(false);
			}
			else
			{
				scrollLeftArrow.SetActive(true);
				scrollRightArrow.SetActive(true);
			}
		}
	}

	#endregion

	#region シェイキングアイドル
	public void onTapNavigator()
	{
		if (isIdolMotion == true)
		{
			if (tapMotionDatas != null && tapMotionDatas.Count > 0)
			{
				// The int overload excludes the upper bound, so any index from 0 to Count-1 can be
				// picked.
				int num = Random.Range(0, tapMotionDatas.Count);
				currentMotionName = tapMotionDatas[num].motionName;
				StartCoroutine(playEmotion(currentMotionName, tapMotionDatas[num].voiceName));
			}
		}
	}

	private IEnumerator playEmotion(string motionName, string voiceName = "", System.Action playCallback = null)
	{
		// Taps are ignored from here until the idle timeline is back.
		isIdolMotion = false;
		emotePlayer.PlayTimeline(motionName);
		float motionTimeCount = 0;
		bool isPlayVoice = false;
		float motionTime = emotePlayer.GetTimelineTotalSeconds(motionName);

		if (playCallback != null)
		{
			yield return null;
			playCallback();
		}

		// Counts whole seconds until the motion length is reached, so a 2.5 s motion waits 3 s;
		// the voice starts after the first second, and a length of 0 or less plays no voice.
		while (motionTime > motionTimeCount)
		{
			motionTimeCount += 1.0f;
			yield return new WaitForSeconds(1);
			if (isPlayVoice == false)
			{
				isPlayVoice = true;
				if (string.IsNullOrEmpty(voiceName) == false)
				{
					voiceData.playVoice(voiceName);
				}
			}
		}

		emotePlayer.PlayTimeline(kIdonMotionName);
		isIdolMotion = true;
	}
	#endregion

	void OnDestroy()
	{
		voiceData.stop();
	}
}
