using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Detail window of an item bought with gold: name, owned count, description, own gold and unit
/// price, and one exchange button per amount offered (e.g. 1, 2, 3, 4, 5, 10), each showing its
/// total and enabled only when the gold covers it. A press hands the exchange to the listener set
/// with setOnExcangeItemEvent; once the listener reports completion the window closes, unless
/// setIsCloseWhenExchange(false) keeps it open.
/// </summary>
public class ExchangeShopItem : WindowBase
{
	public delegate void OnExchangeItemDelegate(int itemId, int amount, string itemName, int totalPrice, Action onComplete);

	[SerializeField]
	protected Text title;
	[SerializeField]
	protected Text count;
	[SerializeField]
	protected Text description;
	[SerializeField]
	protected Text exchangeAmount;
	[SerializeField]
	protected Button exchangeButton;
	[SerializeField]
	private Text ownGoldText;
	[SerializeField]
	private Text priceText;
	[SerializeField]
	private Transform exchangeContainer;
	[SerializeField]
	private Button exchangeAmountButtonPrefab;
	[SerializeField]
	private GameObject itemIconParent;

	protected int itemId;
	protected string itemName;
	protected long ownGold;

	/// <summary>
	/// Called when the window has closed.
	/// </summary>
	public Action OnCloseWindow;

	/// <summary>
	/// Raised when the window object is destroyed.
	/// </summary>
	public event Action<ExchangeShopItem> onDestroyEvent;

	private OnExchangeItemDelegate onExchangeItemEvent;
	private bool isCloseWhenExchange = true;

	protected override void initialize()
	{
		setOnEndCloseAnimationEvent(() =>
		{
			if (OnCloseWindow != null)
			{
				OnCloseWindow();
			}
			gameObject.SetActive(false);
			Destroy(gameObject);
		});
	}

	void OnDestroy()
	{
		if (onDestroyEvent != null)
		{
			onDestroyEvent(this);
		}
	}

	public void setOnExcangeItemEvent(OnExchangeItemDelegate e)
	{
		onExchangeItemEvent = e;
	}

	public void setIsCloseWhenExchange(bool isClose)
	{
		isCloseWhenExchange = isClose;
	}

	/// <summary>
	/// Fills the window from a shop item. The window is placed under attachTransform so it draws with
	/// that screen's UI. A limited item is sold one at a time.
	/// </summary>
	public void Attach(Transform attachTransform, int haveGold, itemShopApi.ItemInfo shopItemInfo, int[] amountList, bool isLimit)
	{
		transform.SetParent(attachTransform, false);

		itemId = shopItemInfo.id;
		itemName = shopItemInfo.name;
		ownGold = haveGold;
		title.text = shopItemInfo.name;
		count.text = "所持数：" + shopItemInfo.ownNum + "個";
		description.text = shopItemInfo.description;

		UpdateGold(haveGold);
		UpdatePrice(shopItemInfo.price);
		exchangeAmount.text = "個数";

		// The icon comes from the bundles already loaded on the device, as in the shop list.
		StartCoroutine(DownLoadItemIcon("AssetBundles/Android/" + shopItemInfo.imageUrl3D));

		InitExchangeContainer(haveGold, shopItemInfo.price, isLimit ? new int[] { 1 } : amountList);
	}

	public void UpdateGold(long gold)
	{
		ownGold = gold;
		ownGoldText.text = string.Format("{0:#,0}", gold);
	}

	public void UpdatePrice(int price)
	{
		priceText.text = string.Format("{0:#,0}", price);
	}

	/// <summary>
	/// Rebuilds the amount buttons: "N個" with the total N×price; a button is enabled only when
	/// haveGold covers its total, e.g. 500 gold at 120 each enables 1 to 4 but not 5 or 10.
	/// </summary>
	protected void InitExchangeContainer(int haveGold, int price, int[] amountList)
	{
		foreach (Transform child in exchangeContainer)
		{
			Destroy(child.gameObject);
		}

		foreach (int amount in amountList)
		{
			int totalPrice = amount * price;
			Button button = Instantiate(exchangeAmountButtonPrefab);
			button.gameObject.name = amount + "個";
			button.transform.SetParent(exchangeContainer, false);
			button.gameObject.SetActive(true);
			Text label = button.GetComponentInChildren<Text>();
			if (label != null)
			{
				label.text = amount + "個\n" + string.Format("{0:#,0}", totalPrice) + "ゴールド";
			}
			button.interactable = haveGold >= totalPrice;
			button.onClick.AddListener(() =>
			{
				OnExchange(amount, totalPrice);
			});
		}
	}

	private void OnExchange(int amount, int totalPrice)
	{
		if (onExchangeItemEvent != null)
		{
			onExchangeItemEvent(itemId, amount, itemName, totalPrice, () =>
			{
				if (isCloseWhenExchange)
				{
					OnClose();
				}
			});
		}
	}

	public void OnClose()
	{
		disableButtons();
		close();
	}

	protected IEnumerator DownLoadItemIcon(string url)
	{
		var coroutine = AssetBundleManager.getAssetBundle(url);
		yield return StartCoroutine(coroutine);
		var bundle = coroutine.Current as AssetBundle;
		if (bundle == null)
		{
			// No such bundle on the device: the window stays without an icon.
			yield break;
		}

		// Uses the first GameObject asset in the bundle as the icon.
		var itemIcon = Instantiate(bundle.LoadAllAssets<GameObject>()[0]);
		itemIcon.transform.SetParent(itemIconParent.transform, false);
		itemIcon.transform.localScale = Vector3.one;
	}
}
