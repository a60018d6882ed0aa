// Tests of the gacha, item shop and exchange shop jobs and the rules their comments state, driven through the game's
// own scenes and handlers against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => c.paramsJson).ToList();
	}

	static string Texts(GameObject go)
	{
		return string.Join("|", go.GetComponentsInChildren<Text>(true).Select(t => t.text));
	}

	// The open message box whose texts contain part, else null.
	static MessageBox Box(string part)
	{
		foreach (GameObject go in EngineHost.AllObjects())
		{
			var box = go.GetComponent<MessageBox>();
			if (box != null && go.activeInHierarchy && Texts(go).Contains(part))
				return box;
		}
		return null;
	}

	static bool Press(GameHarness h, string part)
	{
		MessageBox box = null;
		if (!h.Until(() => (box = Box(part)) != null, 10))
			return false;
		box.onPositive1ButtonPressed();
		h.Frames(3);
		return true;
	}

	// A prefab field whose name does not name its script is a blank prefab in the stand-in; give it the component the
	// game's prefab carries.
	static void Give<T>(Component owner, string field) where T : Component
	{
		var prefab = (GameObject)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		if (prefab.GetComponent<T>() == null)
			prefab.AddComponent<T>();
	}

	// The first active T made from the prefab field (not the blank prefab object itself).
	static T Made<T>(string prefabField) where T : Component
	{
		return EngineHost.AllObjects().Where(go => go.activeInHierarchy && go.name != prefabField)
			.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static GachaItem Card(GameHarness h, string title)
	{
		GachaItem card = null;
		h.Until(() => (card = EngineHost.AllObjects().Select(go => go.GetComponent<GachaItem>())
			.FirstOrDefault(c => c != null && c.transform.parent != null && Texts(c.gameObject).Split('|').Contains(title))) != null);
		return card;
	}

	static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	// GachaTop as its scene holds it: card and window prefabs with their components, and the root GachaDataObject
	// that the manager holds and a draw finds by name.
	static GameHarness GachaTop(string listBody = null)
	{
		var h = new GameHarness("GachaTop");
		h.Frames(1);
		if (listBody != null)
			h.Server.SetBody("getGachaList", listBody);
		var top = h.Find<GachaTopManager>();
		Give<GachaAutoSellConfigWindow>(top, "autoSellConfigWindowPrefab");
		Give<LoadingPanel>(top, "controllObjectPrefab");
		Transform data = top.transform.Find("gachaDataObject");
		data.gameObject.AddComponent<GachaData>();
		data.SetParent(null);
		data.name = "GachaDataObject";
		// The stand-in plays no clips: the intro clip and the cards' clips are reported ended, as their Animator would.
		Set(top, "isEndSceneAnimation", true);
		Set(top, "isEndNodeAnimation", true);
		return h;
	}

	static string CopperList(int roomForParts, int coinNum, bool gc)
	{
		return "{\"roomForParts\":" + roomForParts + ",\"holdParts\":" + (100 - roomForParts) + ",\"gold\":0,"
			+ "\"autoSellSetting\":{\"normal\":false,\"rare\":false,\"sRare\":false,\"pointSetup\":false,\"pointLimit\":0},"
			+ "\"gachaInfo\":[{\"type\":1,\"free\":false,\"bannerImageUrl\":\"\",\"coinNum\":" + coinNum + ",\"coinNum10\":0,"
			+ "\"gc\":" + (gc ? "true" : "false") + ",\"gc10\":true,\"money\":0,\"money10\":0,\"coinId\":1,\"coinId10\":1,"
			+ "\"maxNum\":10,\"error\":\"\",\"error10\":\"\",\"stepImageUrl\":[],\"stepNum\":0,\"stepNren\":0}],"
			+ "\"gachaBanner\":[],\"news\":[]}";
	}

	[Fact]
	public void Gacha_SingleDrawFromTop_ConfirmsDrawsAndOpensAnimation()
	{
		using (var h = GachaTop())
		{
			GachaItem copper = Card(h, "銅ガチャ");
			Assert.NotNull(copper);
			copper.onSingleGachaClicked();
			// One copper coin per draw: 950 held, 949 after; one more part.
			Assert.NotNull(Box("950枚 → 949枚"));
			Assert.NotNull(Box("75 → 76/100"));
			Assert.True(Press(h, "ガチャを回しますか"));

			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GachaAnim")));
			string sent = Sent(h, "executeGacha").Single();
			Assert.Contains("\"type\":1", sent);
			Assert.Contains("\"count\":1", sent);
			GachaData data = GameObject.Find("GachaDataObject").GetComponent<GachaData>();
			Assert.Equal(90001, data.gachaResult.gachaGift[0].id);
			Assert.Equal(949, data.copperCoinNum);
		}
	}

	[Theory]
	[InlineData(7, "7連続ガチャる")]
	[InlineData(25, "10連続ガチャる")]
	public void Gacha_MultiDrawCappedAtTenAndFreeSlots(int roomForParts, string buttonText)
	{
		using (var h = GachaTop(CopperList(roomForParts, 950, true)))
		{
			GachaItem copper = Card(h, "銅ガチャ");
			Assert.Contains(buttonText, Texts(copper.gameObject).Split('|'));
		}
	}

	[Fact]
	public void Gacha_NoFreeSlotOrTooFewCoins_TellsWhyAndDoesNotDraw()
	{
		using (var h = GachaTop(CopperList(0, 950, true)))
		{
			Card(h, "銅ガチャ").onMultipleGachaClicked();
			Assert.NotNull(Box("パーツの所持数が上限"));
		}
		using (var h = GachaTop(CopperList(25, 0, false)))
		{
			Card(h, "銅ガチャ").onSingleGachaClicked();
			Assert.NotNull(Box("銅ガチャコインが不足"));
			h.Frames(5);
			Assert.Empty(Sent(h, "executeGacha"));
		}
	}

	[Fact]
	public void Gacha_AutoSellConfig_SavesAndKeepsServerSetting()
	{
		using (var h = GachaTop())
		{
			Card(h, "銅ガチャ");
			h.Find<GachaTopManager>().OnAutoSellConfig();
			var window = Made<GachaAutoSellConfigWindow>("autoSellConfigWindowPrefab");
			window.transform.Find("rareToggle").GetComponent<Toggle>().isOn = true;
			window.OnDecideButtonPressed();
			Assert.True(h.Until(() => Sent(h, "setAutoSellSetting").Count == 1));
			Assert.Contains("\"rare\":true", Sent(h, "setAutoSellSetting")[0]);
			h.Frames(5);
			Assert.True(GameObject.Find("GachaDataObject").GetComponent<GachaData>().autoSellSetting.rare);
		}
	}

	// The result screen as a draw leaves it: GachaDataObject carries the draw's answer across the scene change.
	static GameHarness GachaResult(string gifts)
	{
		var h = new GameHarness("GachaResult");
		var dataObject = new GameObject("GachaDataObject");
		GachaData data = dataObject.AddComponent<GachaData>();
		data.type = 1;
		data.count = 1;
		data.copperCoinNum = 949;
		data.autoSellSetting = new gachaApi.AutoSellSetting();
		data.gachaResult = LitJson.JsonMapper.ToObject<gachaApi._executeGachaResponseBody>(
			"{\"type\":1,\"roomForParts\":23,\"myInfo\":{\"gold\":0,\"dmAfter\":5000,\"dmSell\":0,\"holdsParts\":77,\"maxHoldsParts\":100},"
			+ "\"gachaRewards\":[],\"gachaGift\":" + gifts + ",\"nextGachaInfo\":{\"type\":1,\"coinNum\":949,\"coinId\":1,\"maxNum\":10,"
			+ "\"money\":0,\"error\":\"\",\"stepNren\":0}}");
		Object.DontDestroyOnLoad(dataObject);
		h.Frames(1);
		Give<GachaGetParts>(h.Find<GachaResultManager>(), "getPartsPrefab");
		Give<LoadingPanel>(h.Find<GachaResultManager>(), "controllObjectPrefab");
		h.Frames(3);
		return h;
	}

	[Fact]
	public void GachaResult_SellAndDraw_SumsCheckedPartsAsksTwiceAboveRarity4ThenSellsAndDraws()
	{
		using (var h = GachaResult("[{\"id\":1,\"name\":\"A\",\"rarity\":3,\"price\":300},{\"id\":2,\"name\":\"B\",\"rarity\":5,\"price\":1000}]"))
		{
			var manager = h.Find<GachaResultManager>();
			var parts = EngineHost.AllObjects().Select(go => go.GetComponent<GachaGetParts>())
				.Where(p => p != null && p.gachaGift != null).ToList();
			Assert.Equal(2, parts.Count);
			foreach (var p in parts)
				p.sellCheck.isOn = true;
			Assert.Equal("1300", manager.transform.Find("sellDm").GetComponent<Text>().text);
			Assert.True(manager.transform.Find("sellAndGachaButton").gameObject.activeSelf);

			manager.AllSellAndGacha();
			Assert.True(Press(h, "SR以上"));
			Assert.True(Press(h, "1,300DMで売却"));
			Assert.True(h.Until(() => Sent(h, "execPartsSell").Count == 1));
			Assert.Contains("\"sellList\":[1,2]", Sent(h, "execPartsSell")[0]);
			Assert.True(Press(h, "売却しました"));
			// The sold parts freed their slots: 77 held before, 75 after selling, 76 after the draw.
			Assert.True(Press(h, "パーツ所持数：75 → 76/100"));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GachaAnim")));
			Assert.Single(Sent(h, "executeGacha"));
		}
	}

	static shopItem ShopItem(GameHarness h, string name)
	{
		shopItem item = null;
		h.Until(() => (item = EngineHost.AllObjects().Select(go => go.GetComponent<shopItem>())
			.FirstOrDefault(c => c != null && c.transform.parent != null && Texts(c.gameObject).Split('|').Contains(name))) != null, 30);
		return item;
	}

	// ItemShop as its scene holds it: the item and detail-window prefabs, the five item lists (a ScrollRect over its
	// content each) and their five tabs; the stand-in plays no clips, so the intro clip is reported ended.
	static GameHarness ItemShop()
	{
		var h = new GameHarness("ItemShop");
		h.Frames(1);
		var shop = h.Find<ItemShopManager>();
		Give<shopItem>(shop, "itemPrefab");
		Give<ExchangeShopItem>(shop, "itemDetailWindowPrefab");
		var lists = new GameObject[5];
		var tabs = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			lists[i] = new GameObject("List" + i);
			lists[i].transform.SetParent(shop.transform, false);
			lists[i].AddComponent<ScrollRect>();
			new GameObject("Content").transform.SetParent(lists[i].transform, false);
			tabs[i] = new GameObject("Tab" + i);
			tabs[i].transform.SetParent(shop.transform, false);
		}
		Set(shop, "listGrp", lists);
		Set(shop, "tabs", tabs);
		Assert.True(h.Until(() => Sent(h, "getItemShop").Count == 1));
		Set(shop, "uiAnimationEnd", true);
		return h;
	}

	[Fact]
	public void ItemShop_BuyWithGold_ExchangesChosenAmountAndReloads()
	{
		using (var h = ItemShop())
		{
			shopItem neko = ShopItem(h, "ネコ缶");
			Assert.NotNull(neko);
			neko.OnShopItemClicked();
			ExchangeShopItem window = null;
			Assert.True(h.Until(() => (window = Made<ExchangeShopItem>("itemDetailWindowPrefab")) != null));
			window.GetComponentsInChildren<Button>().First(b => b.name == "2個").onClick.Invoke();

			Assert.True(h.Until(() => Sent(h, "execItemExchange").Count == 1));
			Assert.Contains("\"itemId\":101", Sent(h, "execItemExchange")[0]);
			Assert.Contains("\"amount\":2", Sent(h, "execItemExchange")[0]);
			Assert.True(Press(h, "ネコ缶×2個を\n240ゴールドで購入しました"));
			Assert.True(h.Until(() => Sent(h, "getItemShop").Count == 2));
		}
	}

	[Fact]
	public void ItemShop_RealMoney_UnpaidGivesNothing_PaidGoesToServer()
	{
		using (var h = ItemShop())
		{
			h.Find<ItemShopManager>().gameObject.AddComponent<PurchaseManager>();
			shopItem gold = ShopItem(h, "ゴールド100");
			gold.OnShopItemClicked();
			Assert.True(h.Until(() => Sent(h, "generatePurchaseUniqueId").Count == 1));
			h.Frames(10);
			Assert.Empty(Sent(h, "execPurchase"));
			Assert.Single(Sent(h, "getItemShop"));

			StoreBilling.PayNextPurchaseForTest();
			gold.OnShopItemClicked();
			Assert.True(h.Until(() => Sent(h, "execPurchase").Count == 1));
			Assert.Contains("gold_100", Sent(h, "execPurchase")[0]);
			Assert.True(h.Until(() => Sent(h, "getItemShop").Count == 2));
		}
	}

	[Fact]
	public void ExchangeShop_MedalItem_ConfirmsExchangesAndLowersBalance()
	{
		using (var h = new GameHarness("ExchangeMedal"))
		{
			h.Frames(1);
			var shop = h.Find<ExchangeShop>();
			// The item prefab's quantity selector shows the chosen quantity on its label.
			var itemPrefab = (GameObject)typeof(ExchangeShop).GetField("exchangeItemPrefab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
			var label = new GameObject("Label");
			label.transform.SetParent(itemPrefab.transform.Find("selectButton"), false);
			label.AddComponent<Text>();
			ExchangeItem item = null;
			Assert.True(h.Until(() => (item = EngineHost.AllObjects().Select(go => go.GetComponent<ExchangeItem>())
				.FirstOrDefault(c => c != null && c.transform.parent != null && c.transform.parent.name == "exchangeItemParent")) != null));
			Assert.Single(Sent(h, "getMedalExchangeList"));

			item.onClickExchangeButton();
			ExchangeWindow window = null;
			Assert.True(h.Until(() => (window = Made<ExchangeWindow>("exchangeWindowPrefab")) != null));
			Assert.Contains("\"needMedal\":50", Sent(h, "confMedalExchangeParts")[0]);
			window.onClickDecideButton();
			Assert.True(h.Until(() => Sent(h, "execMedalExchange").Count == 1));
			Assert.True(Press(h, "120→70"));
			Assert.Equal("×70", shop.transform.Find("possessionCountText").GetComponent<Text>().text);
		}
	}
}
