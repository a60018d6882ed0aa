/*
 * Displays one shop entry. SetItemInfo fills in the name, the price and the badges and loads the
 * item icon from an asset bundle; clicks are passed to whatever is subscribed to OnClickShopItem.
 * The first time the entry is active, its first child slides in from 600 units to the right. The
 * icon load is held in coroutine_ so OnEnable can start it when the entry was inactive at setup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class shopItem : MonoBehaviour
{
	private const float itemPositionOffsetX = 600f;
	private const float appearMoveDuration = 0.6f;

	private itemShopApi.ItemInfo itemInfo;

	[SerializeField]
	private Text name;

	[SerializeField]
	private Text price;

	[SerializeField]
	private GameObject goldIcon;

	[SerializeField]
	private GameObject yenIcon;

	[SerializeField]
	private GameObject saleIcon;

	[SerializeField]
	private Text discountRate;

	[SerializeField]
	private GameObject dateBg;

	[SerializeField]
	private Text dateText;

	[SerializeField]
	private GameObject itemIconParent;

	private IEnumerator coroutine_;
	private string iconUrl_;

	private GameObject childNode;
	private RectTransform childNodeRect;

	public bool LimitedItem { get; set; }

	private void Awake()
	{
		goldIcon.SetActive(false);
		yenIcon.SetActive(false);
		saleIcon.SetActive(false);
		dateBg.SetActive(false);
	}

	private IEnumerator Start()
	{
		// After 0.3 s the first child moves from 600 to the right back to its original x over 0.6
		// s with an overshooting ease; iTween calls UpdateItemPosition by name on each step.
		childNode = transform.GetChild(0).gameObject;
		childNodeRect = childNode.GetComponent<RectTransform>();
		var originalX = childNodeRect.anchoredPosition.x;
		childNodeRect.anchoredPosition = new Vector2(childNodeRect.anchoredPosition.x + itemPositionOffsetX, childNodeRect.anchoredPosition.y);
		yield return new WaitForSeconds(0.3f);
  
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"time", appearMoveDuration,
				"from", childNodeRect.anchoredPosition.x,
				"to", originalX,
				"easeType", iTween.EaseType.easeInOutBack,
				"onUpdate", "UpdateItemPosition"
			)
		);
	}

	public void UpdateItemPosition(float value)
	{
		childNodeRect.anchoredPosition = new Vector2(value, childNodeRect.anchoredPosition.y);
	}

	public delegate void OnClickShopItemDelegate(shopItem shopItem, itemShopApi.ItemInfo itemInfo);
	public OnClickShopItemDelegate OnClickShopItem;
	public void SetItemInfo(itemShopApi.ItemInfo itemInfo, bool isLimitedItem)
	{
		this.itemInfo = itemInfo;
		this.LimitedItem = isLimitedItem;
		name.text = itemInfo.name;

		// Type "5" prices show as plain numbers with the yen icon, e.g. 12000 stays "12000"; other
		// types get comma grouping, "12,000", and the gold icon.
		if (itemInfo.type != "5")
		{
			price.text = string.Format("{0:#,0}", itemInfo.price);
			goldIcon.SetActive(true);
		}
		else
		{
			price.text = itemInfo.price.ToString();
			yenIcon.SetActive(true);

			if (itemInfo.discountGold > 0)
			{
				saleIcon.SetActive(true);
				discountRate.text = "+" + itemInfo.discountGold + "G";
			}
		}

		// A sale overwrites any discountGold badge text set above and adds the end date.
		if (itemInfo.isSale)
		{
			saleIcon.SetActive(true);
			discountRate.text = itemInfo.sale.discountRate + "%OFF!!";
			dateBg.SetActive(true);
			dateText.text = itemInfo.sale.endDate + "まで";
		}

		// ロード済の AssetBundle を使うので、AssetBundle にダウンロードした機能を使うのではなく、DownLoad でローカルロードする
		string PLATFORM_DEP_PATH = "AssetBundles/Android/";
		iconUrl_ = PLATFORM_DEP_PATH + itemInfo.imageUrl3D;
		coroutine_ = DownLoadItemIcon(iconUrl_);
		// StartCoroutine cannot run on an inactive object, so here the load waits for OnEnable.
		if (!isActiveAndEnabled)
		{
			return;
		}
		StartCoroutine(coroutine_);
	}

	private IEnumerator DownLoadItemIcon(string url)
	{
		var coroutine = AssetBundleManager.getAssetBundle(url);
		yield return StartCoroutine(coroutine);
		// The bundle is the last value the manager's coroutine yielded, and its first GameObject
		// asset becomes the icon.
		var bundle = coroutine.Current as AssetBundle;

		var itemIcon = Instantiate(bundle.LoadAllAssets<GameObject>()[0]) as GameObject;
		itemIcon.transform.SetParent(itemIconParent.transform, false);
		itemIcon.transform.localScale = Vector3.one;
		// A null coroutine_ tells OnEnable that the load is done.
		coroutine_ = null;
	}

	private void OnEnable()
	{
		if (coroutine_ != null)
		{
			// An unfinished load starts again from the beginning each time the object is enabled;
			// a finished load clears coroutine_, so it does not run again.
			coroutine_ = DownLoadItemIcon(iconUrl_);
			StartCoroutine(coroutine_);
		}
	}

	public void OnShopItemClicked()
	{
		if (OnClickShopItem != null)
		{
			OnClickShopItem(this, itemInfo);
		}
	}
}
