// Tests of the gacha, item shop and exchange shop jobs and the rules their comments state, driven through the game's
// own scenes and handlers against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class ShopTests
{
	/// <summary>
	/// Joins every Text under go with '|' between them, inactive ones included because of the true
	/// argument. Callers can search the whole string for a fragment, or split it on '|' to match
	/// one label exactly.
	/// </summary>
	static string Texts(GameObject go)
	{
		return string.Join("|", go.GetComponentsInChildren<Text>(true).Select(t => t.text));
	}

	// The open message box whose texts contain part, else null.
	static MessageBox Box(string part)
	{
		// Scans every object the engine host holds. A match must carry a MessageBox and be active
		// in the hierarchy, so a box that was closed but still exists is passed over.
		foreach (GameObject go in EngineHost.AllObjects())
		{
			var box = Runner.Has<MessageBox>(go);
			if (box != null && go.activeInHierarchy && Texts(go).Contains(part))
				return box;
		}
		return null;
	}

	// The open message box's first button, pressed once the box says part.
	static bool Press(GameHarness h, string part)
	{
		MessageBox box = null;
		// The lambda stores the matched box as a side effect, so box is set once Until succeeds.
		// If no box says part within the limit of 10, false is returned for the caller to assert
		// on.
		if (!h.Until(() => (box = Box(part)) != null, 10))
			return false;
		h.Do("tap " + Named(box.transform.Find("positive1Button")));
		// The three frames give the box's button handler time to run before the caller checks what
		// it did.
		h.Frames(3);
		return true;
	}

	// A card's single or multiple draw button, tapped (on the normal tab for a copper card, the rare tab being shown first).
	static void Draw(GameHarness h, GachaItem card, string button)
	{
		// The normal tab is tapped only when the card is not active in the hierarchy, so a card
		// already on show is tapped directly.
		if (!card.gameObject.activeInHierarchy)
			h.Do("tap normalGachaButton");
		h.Do("tap " + Named(card.transform.Find(button)));
	}

	// The first active T instantiated into the scene (not a blank prefab, which has no parent and is inactive).
	static T Made<T>(GameHarness h) where T : Component
	{
		T made = null;
		// Until's result is ignored here, so null comes back when nothing appears within the limit
		// of 10, and the caller fails where it uses the result.
		h.Until(() => (made = EngineHost.AllObjects().Where(go => go.activeInHierarchy)
			.Select(go => Runner.Has<T>(go)).FirstOrDefault(c => c != null)) != null, 10);
		return made;
	}

	static T Child<T>(Component c, string name) where T : Component
	{
		// A name with no matching child makes transform.Find return null, and the GetComponent
		// call on it then throws.
		return c.transform.Find(name).GetComponent<T>();
	}

	static bool Loaded(GameHarness h, string scene)
	{
		// The log is searched for an element equal to the whole line, so a scene whose name only
		// starts with the one asked for does not count.
		return h.Until(() => h.Logs.Contains("[scene] loaded " + scene));
	}

	// The GachaTop card titled title, once the list, banners and cards are built.
	static GachaItem Card(GameHarness h, string title)
	{
		GachaItem card = null;
		// The parent check skips the card prefab itself. The split on '|' requires one Text equal
		// to title, so a title that is only part of a longer label does not match.
		h.Until(() => (card = EngineHost.AllObjects().Select(go => Runner.Has<GachaItem>(go))
			.FirstOrDefault(c => c != null && c.transform.parent != null && Texts(c.gameObject).Split('|').Contains(title))) != null);
		return card;
	}

	static GameHarness GachaTop(string listBody = null)
	{
		var h = new GameHarness("GachaTop");
		if (listBody != null)
			h.Server.SetBody("getGachaList", listBody);
		return h;
	}

	static string CopperList(int roomForParts, int coinNum, bool gc)
	{
		// Builds a list holding only the copper card (type 1). holdParts is 100 minus
		// roomForParts, so held and free always add up to the cap of 100; for example, 25 free
		// gives 75 held. The gc argument sets only the single entry's flag, and gc10 stays true.
		return "{\"roomForParts\":" + roomForParts + ",\"holdParts\":" + (100 - roomForParts) + ",\"gold\":0,"
			+ "\"autoSellSetting\":{\"normal\":false,\"rare\":false,\"sRare\":false,\"pointSetup\":false,\"pointLimit\":0},"
			+ "\"gachaInfo\":[{\"type\":1,\"free\":false,\"bannerImageUrl\":\"\",\"coinNum\":" + coinNum + ",\"coinNum10\":0,"
			+ "\"gc\":" + (gc ? "true" : "false") + ",\"gc10\":true,\"money\":0,\"money10\":0,\"coinId\":1,\"coinId10\":1,"
			+ "\"maxNum\":10,\"error\":\"\",\"error10\":\"\",\"stepImageUrl\":[],\"stepNum\":0,\"stepNren\":0}],"
			+ "\"gachaBanner\":[],\"news\":[]}";
	}

	// From the top: one copper draw confirmed, the draw scene played by dragging the slider, then the result screen.
	static GachaResultManager DrawToResult(GameHarness h)
	{
		Draw(h, Card(h, "銅ガチャ"), "singleGachaButton");
		Assert.True(Press(h, "ガチャを回しますか"));
		Assert.True(Loaded(h, "GachaAnim"));
		GachaSceneManager anim = null;
		Assert.True(h.Until(() => (anim = h.Find<GachaSceneManager>()) != null));
		h.Frames(1);
		// Let go halfway (half the slider's 100 pixels), it starts nothing; dragged on to its end and let go, the draw.
		h.Do("press 0 0 slider");
		h.Do("move 50 0");
		h.Do("release");
		// The release after 50 of the 100 pixels leaves the value at 0.5 and the Animation not
		// playing. Both checks would fail if a partial drag started the draw.
		Assert.Equal(0.5f, anim.slider.value);
		Assert.False(anim.GetComponent<Animation>().isPlaying);
		h.Do("press 0 0 slider");
		h.Do("move 60 0");
		h.Do("release");
		// The result button becomes active only once the draw has played.
		Assert.True(h.Until(() => anim.resultButton.activeSelf, 10));
		h.Do("tap resultButton");
		Assert.True(Loaded(h, "GachaResult"));
		GachaResultManager result = null;
		Assert.True(h.Until(() => (result = h.Find<GachaResultManager>()) != null));
		return result;
	}

	[Fact]
	public void Gacha_SingleDrawFromTop_ConfirmsDrawsAndShowsResult()
	{
		using (var h = GachaTop())
		{
			GachaItem copper = Card(h, "銅ガチャ");
			Assert.NotNull(copper);
			Draw(h, copper, "singleGachaButton");
			// One copper coin per draw: 950 held, 949 after; one more part.
			Assert.NotNull(Box("950枚 → 949枚"));
			Assert.NotNull(Box("75 → 76/100"));
			GachaResultManager result = DrawToResult(h);

			// Single fails on zero or on several executeGacha requests, so one confirmed draw must
			// send exactly one, with type 1 and count 1.
			string sent = h.Sent("executeGacha").Single();
			Assert.Contains("\"type\":1", sent);
			Assert.Contains("\"count\":1", sent);
			// The data object is found by name after GachaResult has loaded, so it has outlived
			// the scene change, and it now holds the lower coin count.
			Assert.Equal(949, GameObject.Find("GachaDataObject").GetComponent<GachaData>().copperCoinNum);
			Assert.True(h.Until(() => Texts(result.gameObject).Split('|').Contains("ノーマルバンパー")));
		}
	}

	/// <summary>
	/// The multiple button's label gives the smaller of the free slots and the 10 in maxNum: 7 free
	/// slots give 7, and 25 give 10.
	/// </summary>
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
			Draw(h, Card(h, "銅ガチャ"), "multipleGachaButton");
			Assert.NotNull(Box("パーツの所持数が上限"));
		}
		// With no coins and gc false, the single draw is refused. Five frames later no
		// executeGacha has been sent.
		using (var h = GachaTop(CopperList(25, 0, false)))
		{
			Draw(h, Card(h, "銅ガチャ"), "singleGachaButton");
			Assert.NotNull(Box("銅ガチャコインが不足"));
			h.Frames(5);
			Assert.Empty(h.Sent("executeGacha"));
		}
	}

	[Fact]
	public void Gacha_GoldTenDraw_GivesTenParts_DrawAgainAsksForGold()
	{
		using (var h = GachaTop())
		{
			Draw(h, Card(h, "金ガチャ"), "multipleGachaButton");
			// Ten gold draws cost 3,000 of the 5,000 held, which leaves 2,000.
			Assert.True(Press(h, "所持ゴールド：5,000 → 2,000"));
			Assert.True(Loaded(h, "GachaAnim"));
			Assert.True(h.Until(() => h.Obj("slider") != null));
			h.Frames(1);
			h.Do("press 0 0 slider");
			h.Do("move 120 0");
			h.Do("release");
			// Ten parts take longer to play, so the wait limit is 40 rather than 10.
			Assert.True(h.Until(() => h.Obj("resultButton") != null && h.Obj("resultButton").activeSelf, 40));
			h.Do("tap resultButton");
			Assert.True(Loaded(h, "GachaResult"));
			Assert.Contains("\"coinId\":5", h.Sent("executeGacha").Single());
			// The result must show ten GachaGetParts, one for each draw.
			Assert.True(h.Until(() => h.Find<GachaResultManager>() != null && h.Find<GachaResultManager>().GetComponentsInChildren<GachaGetParts>().Length == 10));
			// 2,000 gold left of 5,000: the next ten (3,000) are not affordable.
			h.Do("tap continueGachaButton");
			Assert.NotNull(Box("ゴールドが不足しています。\n（所持ゴールド：2,000）"));
		}
	}

	[Fact]
	public void Gacha_CardButtons_OpenOddsShopAndLuckyBagDetails()
	{
		using (var h = GachaTop())
		{
			GachaItem bag = Card(h, "福袋ガチャ");
			// The details button must log a line that starts with the WebView prefix and whose
			// path ends with the lucky bag's page.
			h.Do("tap " + Named(bag.transform.Find("stepDetailsButton")));
			Assert.Contains(h.Logs, l => l.EndsWith("web/gacha/luckybag") && l.StartsWith("WebView: "));
			// Sold out today: the server's reason.
			Draw(h, bag, "singleGachaButton");
			Assert.NotNull(Box("本日の福袋は売り切れました。"));
			GachaItem gold = Card(h, "金ガチャ");
			h.Do("tap " + Named(gold.transform.Find("probButton")));
			// The odds button opens through the browser log, not the WebView one the lucky-bag
			// details used.
			Assert.Contains(h.Logs, l => l.StartsWith("OpenBrowser: ") && l.EndsWith("web/gacha/prob/4"));
			h.Do("tap " + Named(gold.transform.Find("purchaseSingleButton")));
			Assert.True(Loaded(h, "ItemShop"));
		}
	}

	[Fact]
	public void Gacha_CardsIntroEnds_ShowsNewsThenAutoSellConfigSaves()
	{
		using (var h = GachaTop())
		{
			// Once a card's intro has played, the news is shown (the player who drew, the part drawn) and the auto-sell
			// settings button is enabled.
			Card(h, "銅ガチャ");
			Assert.True(h.Until(() => h.Obj("gachaNewsItemPrefab(Clone)") != null));
			Assert.Equal("テスト運送|ゴールドバンパー", string.Join("|", h.Obj("gachaNewsItemPrefab(Clone)/userName").GetComponent<Text>().text,
				h.Obj("gachaNewsItemPrefab(Clone)/partsName").GetComponent<Text>().text));
			h.Do("tap autoSellConfigButton");
			// Made waits for the window instance that was made, not its blank prefab.
			var window = Made<GachaAutoSellConfigWindow>(h);
			h.Do("tap rareToggle");
			h.Do("tap decideButton");
			Assert.True(h.Until(() => h.Sent("setAutoSellSetting").Count == 1));
			Assert.Contains("\"rare\":true", h.Sent("setAutoSellSetting")[0]);
			// The decide button sends one setAutoSellSetting with rare true, and GachaData then
			// holds the same setting.
			Assert.True(h.Until(() => GameObject.Find("GachaDataObject").GetComponent<GachaData>().autoSellSetting.rare));
			// A news row opens that player's license card.
			h.Do("tap gachaNewsItemPrefab(Clone)");
			Assert.True(Loaded(h, "License"));
			// The tapped row's player id is read back from the Depot entry named License, and the
			// License scene then shows that player's name.
			Assert.Equal("100021", game.common.ISingleton<game.common.delivery.Depot>.instance().get("License", false).get("userID").obtain<string>(""));
			Assert.True(h.Until(() => h.Find<License>() != null && Field<Text>(h.Find<License>(), "userNameText").text == "テスト運送"));
		}
	}

	[Fact]
	public void GachaResult_SellAndDraw_SumsCheckedPartsAsksTwiceAboveRarity4ThenSellsAndDraws()
	{
		using (var h = GachaTop())
		{
			// The stubbed draw gives two parts: A is rarity 3 at 300 and B is rarity 5 at 1000,
			// with 77 held of 100.
			h.Server.SetBody("executeGacha", "{\"type\":1,\"roomForParts\":23,\"myInfo\":{\"gold\":0,\"dmAfter\":5000,\"dmSell\":0,"
				+ "\"holdsParts\":77,\"maxHoldsParts\":100},\"gachaRewards\":[],\"gachaGift\":["
				+ "{\"id\":1,\"name\":\"A\",\"rarity\":3,\"price\":300},{\"id\":2,\"name\":\"B\",\"rarity\":5,\"price\":1000}],"
				+ "\"nextGachaInfo\":{\"type\":1,\"coinNum\":949,\"coinId\":1,\"maxNum\":10,\"money\":0,\"error\":\"\",\"stepNren\":0}}");
			GachaResultManager manager = DrawToResult(h);
			List<GachaGetParts> parts = null;
			Assert.True(h.Until(() => (parts = manager.GetComponentsInChildren<GachaGetParts>().ToList()).Count == 2));
			foreach (var p in parts)
				h.Do("tap " + Named(p.sellCheck));
			// Both parts are checked, so the sell total is 300 + 1000 = 1300.
			Assert.Equal("1300", Child<Text>(manager, "sellDm").text);
			h.Do("tap sellAndGachaButton");
			// B's rarity is above 4, so a warning box comes before the price box, which shows
			// 1,300 with the thousands separator.
			Assert.True(Press(h, "SR以上"));
			Assert.True(Press(h, "1,300DMで売却"));
			Assert.True(h.Until(() => h.Sent("execPartsSell").Count == 1));
			// The sell list carries the ids in the order the parts were checked.
			Assert.Contains("\"sellList\":[1,2]", h.Sent("execPartsSell")[0]);
			Assert.True(Press(h, "売却しました"));
			// The sold parts freed their slots: 77 held before, 75 after selling, 76 after the draw.
			Assert.True(Press(h, "パーツ所持数：75 → 76/100"));
			// A second GachaAnim load and a second executeGacha show the draw that followed the
			// sale.
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded GachaAnim") == 2));
			Assert.Equal(2, h.Sent("executeGacha").Count);
		}
	}

	// A drawn part held shows the garage's details window: its close, then its enhance (the part as composition base).
	[Fact]
	public void GachaResult_LongPressedPart_DetailsCloseThenEnhanceOpensComposition()
	{
		using (var h = GachaTop())
		{
			DrawToResult(h);
			Assert.True(h.Until(() => h.Obj("getPartsPrefab(Clone)") != null));
			foreach (string button in new[] { "closeButton", "enhanceButton" })
			{
				h.Do("press 0 0 getPartsPrefab(Clone)");
				Assert.True(h.Until(() => h.Obj("detailWindowPrefab(Clone)") != null));
				h.Do("release");
				h.Do("tap " + button);
				Assert.True(h.Until(() => h.Obj("detailWindowPrefab(Clone)") == null));
			}
			// Only the enhance pass leaves the scene, for the composition screen.
			Assert.True(Loaded(h, "CompositionTopScene"));
		}
	}

	static shopItem ShopItem(GameHarness h, string name)
	{
		shopItem item = null;
		// Matches items the same way Card does: an instantiated shopItem with one Text equal to
		// name.
		h.Until(() => (item = EngineHost.AllObjects().Select(go => Runner.Has<shopItem>(go))
			.FirstOrDefault(c => c != null && c.transform.parent != null && Texts(c.gameObject).Split('|').Contains(name))) != null);
		return item;
	}

	[Fact]
	public void ItemShop_BuyWithGold_ExchangesChosenAmountAndReloads()
	{
		using (var h = FromStart("ItemShop"))
		{
			// The work tab's list is the one shown at first. The stadon costs more than the 5,000 gold held: no amount
			// can be bought.
			shopItem neko = ShopItem(h, "ネコ缶");
			Assert.True(neko.gameObject.activeInHierarchy);
			// The gold item sits on another tab, so it stays inactive while the work tab is shown.
			Assert.False(ShopItem(h, "ゴールド100").gameObject.activeInHierarchy);
			h.Do("tap " + Named(ShopItem(h, "スタドン")));
			ExchangeShopItem window = Made<ExchangeShopItem>(h);
			h.Do("tap 1個");
			// Tapping a button that is not interactable leaves a log line instead of a tap, so
			// that log line is what the test checks.
			Assert.Contains(h.Logs, l => l.Contains("1個 is not interactable"));
			h.Do("tap " + Named(window.transform.Find("closeButton")));
			// Unity's == treats a destroyed object as null, so this turns true once the closed
			// window is destroyed.
			Assert.True(h.Until(() => window == null));
			h.Do("tap " + Named(neko));
			Made<ExchangeShopItem>(h);
			h.Do("tap 2個");

			Assert.True(h.Until(() => h.Sent("execItemExchange").Count == 1));
			Assert.Contains("\"itemId\":101", h.Sent("execItemExchange")[0]);
			Assert.Contains("\"amount\":2", h.Sent("execItemExchange")[0]);
			// Two cans for 240 gold is 120 each, and 5,000 − 240 = 4,760 is the gold shown after
			// the reload.
			Assert.True(Press(h, "ネコ缶×2個を\n240ゴールドで購入しました"));
			Assert.True(h.Until(() => h.Sent("getItemShop").Count == 2));
			Assert.True(h.Until(() => h.Obj("goldText").GetComponent<Text>().text == "4,760"));
		}
	}

	[Fact]
	public void ItemShop_RealMoney_UnpaidGivesNothing_PaidGoesToServer()
	{
		using (var h = FromStart("ItemShop"))
		{
			shopItem gold = ShopItem(h, "ゴールド100");
			h.Do("tap GoldTab");
			h.Do("tap " + Named(gold));
			// The unpaid purchase asks only for a unique id. It sends no execPurchase and does not
			// reload the shop.
			Assert.True(h.Until(() => h.Logs.Any(l => l.Contains("Purchase not completed: gold_100"))));
			Assert.Single(h.Sent("generatePurchaseUniqueId"));
			Assert.Empty(h.Sent("execPurchase"));
			Assert.Single(h.Sent("getItemShop"));

			// Marks the next purchase as paid, so the second tap goes through to execPurchase and
			// a reload.
			StoreBilling.PayNextPurchaseForTest();
			h.Do("tap " + Named(gold));
			Assert.True(h.Until(() => h.Sent("execPurchase").Count == 1));
			Assert.Contains("gold_100", h.Sent("execPurchase")[0]);
			Assert.True(h.Until(() => h.Sent("getItemShop").Count == 2));
		}
	}

	[Fact]
	public void ExchangeShop_BadgeItemTwo_ConfirmsTheCountChosen()
	{
		using (var h = FromStart("ExchangeBadge"))
		{
			Assert.True(h.Until(() => EngineHost.AllObjects().Any(go => go.name == "exchangeItemPrefab(Clone)")));
			// Two frames let the exchange rows finish building before the taps start.
			h.Frames(2);
			h.Do("tap Item");
			h.Do("tap selectButton");
			Assert.True(h.Until(() => h.Obj("2個") != null));
			h.Do("tap 2個");
			h.Do("tap okButton");
			h.Do("tap exchangeButton");
			ExchangeWindow window = Made<ExchangeWindow>(h);
			Assert.True(h.Until(() => h.Sent("confBadgeExchangeParts").Count == 1));
			Assert.Contains("\"excNum\":2", h.Sent("confBadgeExchangeParts")[0]);
			// 120 − 20 = 100 badges for two items, so 50 each.
			Assert.True(h.Until(() => Texts(window.gameObject).Contains("所持バッジ：120 → 20")));
			Assert.Contains("2個交換する", Texts(window.gameObject));
			h.Do("tap decideButton");
			// The final box writes the arrow without spaces, unlike the confirmation window.
			Assert.True(h.Until(() => Box("所持バッジ：120→20") != null));
		}
	}

	[Fact]
	public void ExchangeShop_MedalItem_ConfirmsExchangesAndLowersBalance()
	{
		using (var h = new GameHarness("ExchangeMedal"))
		{
			ExchangeItem item = null;
			// Takes a row under exchangeItemParent, which skips the prefab and anything built
			// elsewhere.
			Assert.True(h.Until(() => (item = EngineHost.AllObjects().Select(go => Runner.Has<ExchangeItem>(go))
				.FirstOrDefault(c => c != null && c.transform.parent != null && c.transform.parent.name == "exchangeItemParent")) != null));
			var shop = h.Find<ExchangeShop>();
			Assert.Single(h.Sent("getMedalExchangeList"));

			h.Do("tap Item");
			// The Item tab hides partsView.
			Assert.False(Child<Transform>(shop, "partsView").gameObject.activeSelf);
			h.Do("tap " + Named(item.transform.Find("exchangeButton")));
			Made<ExchangeWindow>(h);
			Assert.True(h.Until(() => h.Sent("confMedalExchangeParts").Count == 1));
			Assert.Contains("\"needMedal\":50", h.Sent("confMedalExchangeParts")[0]);
			h.Do("tap decideButton");
			Assert.True(h.Until(() => h.Sent("execMedalExchange").Count == 1));
			// The balance goes down by the needMedal of 50 that was sent, from 120 to 70, and the
			// possession text shows the same 70.
			Assert.True(h.Until(() => Box("120→70") != null));
			Assert.Equal("×70", Child<Text>(shop, "possessionCountText").text);
		}
	}
}
