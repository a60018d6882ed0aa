// Tests of the company battle, ranking and company jobs (battle status, sit-out settings, battle log, legend ranking,
// company profile and its windows, company chat, company search, territory, league ranking) and the rules their
// comments state, driven through the game's own scenes and handlers against the server stand-in. What the scene files
// held beyond the engine's wiring rules is arranged by play/ScenesCompany.cs.
using System.Collections.Generic;
using System.Linq;
using game.common;
using game.common.delivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class CompanyBattleTests
{
	static GameObject Root(GameHarness h, string name)
	{
		GameObject root = null;
		Assert.True(h.Until(() => (root = GameObject.Find("/" + name)) != null));
		return root;
	}

	static string TextOf(GameObject root, string path)
	{
		return root.transform.Find(path).GetComponent<Text>().text;
	}

	static GameObject BattleStatus(GameHarness h)
	{
		GameObject root = Root(h, "BattleStatusManager");
		Assert.True(h.Until(() => root.transform.Find("battleButton").gameObject.activeSelf));
		return root;
	}

	[Fact]
	public void BattleStatus_ShowsLeagueScheduleAndQueuesFinishedGames()
	{
		using (var h = new GameHarness("BattleStatus"))
		{
			GameObject root = BattleStatus(h);
			// A league is running (currentLeagueId != -1): the league panels show, the normal ones stay hidden.
			Assert.True(root.transform.Find("scheduleListLeague").gameObject.activeSelf);
			Assert.False(root.transform.Find("scheduleListNormal").gameObject.activeSelf);
			Assert.True(root.transform.Find("leagueInfoObj").gameObject.activeSelf);
			Assert.Equal("根性P:45/100", TextOf(root, "gutsPoint"));
			Assert.Equal("2位", TextOf(root, "ownCompanyLeague/rank"));
			// Only the finished game (status 3) is queued for the battle scene.
			Assert.Equal(9001, ISingleton<Depot>.instance().get("BattleSchedule", false).get("scheduleID").obtain<int>());

			// The league guide opens the league's rules page.
			h.Do("tap guidButton");
			Assert.Contains(Object.FindObjectsOfType<WebView>(), w => w.url == h.Server.WebUrl + "league/rule");

			h.Do("tap battleButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Battle")));
		}
	}

	[Fact]
	public void Schedule_StatusesPickWhatTheRowShows()
	{
		using (var h = new GameHarness())
		{
			string body = Shipped("getBattleSchedule");
			// Row 1 finished and won, row 2 counted (6), plus a day without a battle (4) and no league at all.
			body = body.Replace("\"game_status\": 1,", "\"game_status\": 6,").Replace("\"currentLeagueId\": 12", "\"currentLeagueId\": -1")
				.Replace("\"schedule_info\": [", "\"schedule_info\": [{\"game_status\": 4, \"message\": \"本日はバトルがありません\", \"schedule_id\": 9000, "
					+ "\"game_count_display\": 3, \"game_info\": {\"start_disp\": \"09:00\", \"end_disp\": \"09:30\", \"note_disp\": \"\"}},");
			h.Server.SetBody("getBattleSchedule", body);
			h.Do("scene BattleStatus");
			GameObject root = BattleStatus(h);
			Transform rows = root.transform.Find("scheduleListNormal/battleSchedule");
			Assert.True(root.transform.Find("scheduleListNormal").gameObject.activeSelf);
			Assert.False(root.transform.Find("leagueInfoObj").gameObject.activeSelf);
			Assert.True(h.Until(() => rows.childCount == 3));

			Transform none = rows.GetChild(0), won = rows.GetChild(1), counting = rows.GetChild(2);
			Assert.Equal("本日はバトルがありません", none.Find("messageText").GetComponent<Text>().text);
			Assert.True(none.Find("noMatchingHelpButton").gameObject.activeSelf);
			Assert.Equal("", none.Find("vsCompanyName").GetComponent<Text>().text);
			Assert.True(won.Find("WinBg").gameObject.activeSelf);
			Assert.True(won.Find("historyButton").gameObject.activeSelf);
			Assert.Equal("1200", won.Find("MyDecoPoint").GetComponent<Text>().text);
			Assert.Equal("バトル結果　集計中", counting.Find("messageText").GetComponent<Text>().text);
			Assert.False(counting.Find("historyButton").gameObject.activeSelf);
			Assert.Equal("する", counting.Find("ketsujoSetting").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void SitOut_ChangeIsSentThenEverySlotReloads()
	{
		using (var h = new GameHarness("BattleStatus"))
		{
			GameObject root = BattleStatus(h);
			h.Do("tap ownCompanyLeague/ketsujoButton");
			Assert.True(h.WaitSent("getBattleSetting"));
			BattleSetting second = null;
			Assert.True(h.Until(() => (second = Object.FindObjectsOfType<BattleSetting>().Where(s => s.settingInfo != null && s.settingInfo.game_count == 2).FirstOrDefault()) != null));
			// Match 2 is set to sit out: its "do" button is the lit one.
			Assert.True(second.transform.Find("doButtonOn").gameObject.activeSelf);
			Assert.False(second.transform.Find("dontButtonOn").gameObject.activeSelf);

			h.Do("tap ketsujo1/dontButtonOff");
			Assert.True(h.WaitSent("setKetujo"));
			Assert.Contains("\"flgNumber\":2", h.Sent("setKetujo")[0]);
			Assert.Contains("\"isKetujo\":false", h.Sent("setKetujo")[0]);
			// The slots are refreshed from the server, not locally.
			Assert.True(h.WaitSent("getBattleSetting", 2));

			// Closing the window fetches the schedule again; the league has ended meanwhile, so its panels give way.
			int schedules = h.Sent("getBattleSchedule").Count;
			h.Server.SetBody("getBattleSchedule", Shipped("getBattleSchedule").Replace("\"currentLeagueId\": 12", "\"currentLeagueId\": -1"));
			h.Do("tap closeButton");
			Assert.True(h.WaitSent("getBattleSchedule", schedules + 1));
			Assert.True(h.Until(() => root.transform.Find("scheduleListNormal").gameObject.activeSelf));
			Assert.False(root.transform.Find("scheduleListLeague").gameObject.activeSelf);
			Assert.False(root.transform.Find("ownCompanyLeague").gameObject.activeSelf);
			Assert.False(root.transform.Find("leagueInfoObj").gameObject.activeSelf);
		}
	}

	[Fact]
	public void BattleLog_FromTheFinishedRow_NextPagesAskForEveryEntryUpToThem()
	{
		using (var h = new GameHarness("BattleStatus"))
		{
			// The log holds 12 lines, two pages of ten.
			BattleStatus(h);
			h.Do("tap historyButton");
			Assert.True(h.WaitSent("getBattleLog"));
			Assert.Contains("\"schedule_id\":9001", h.Sent("getBattleLog")[0]);
			Assert.Contains("\"perPage\":10", h.Sent("getBattleLog")[0]);
			Assert.Contains("\"NewOrOld\":\"old\"", h.Sent("getBattleLog")[0]);
			BattleLogData row = null;
			// The first answer's rows show on opening.
			Assert.True(h.Until(() => (row = EngineHost.AllObjects().Select(o => o.GetComponent<BattleLogData>())
				.FirstOrDefault(d => d != null && d.transform.parent != null && d.transform.parent.name == "node 31")) != null));
			Assert.True(row.gameObject.activeInHierarchy);
			Assert.Equal("ドライバー太郎", row.transform.Find("titleText").GetComponent<Text>().text);
			Assert.Equal("湾岸急便に1200デコP与えた", row.transform.Find("logText").GetComponent<Text>().text);
			Assert.True(row.transform.Find("ownLogMark").gameObject.activeSelf);

			// Paging: every entry from page 1 through the chosen page is asked for, and the chosen page's rows show.
			Assert.Equal("1/2", h.Obj("pageText").GetComponent<Text>().text);
			Assert.Null(h.Obj("node 21"));
			h.Do("tap nextButton");
			Assert.True(h.WaitSent("getBattleLog", 2));
			Assert.Contains("\"perPage\":20", h.Sent("getBattleLog")[1]);
			Assert.True(h.Until(() => h.Obj("node 20") != null && h.Obj("node 20").GetComponentInChildren<BattleLogData>() != null));
			Assert.True(h.Obj("node 20").GetComponentInChildren<BattleLogData>().gameObject.activeInHierarchy);
			Assert.False(h.Obj("nextButton").GetComponent<Button>().interactable);
		}
	}

	[Fact]
	public void LegendRanking_ListsRowsAndReloadAppendsPagesUntilTheLast()
	{
		var items = string.Join(",", Enumerable.Range(1, 12).Select(i =>
			"{\"ranking\": " + i + ", \"userId\": \"1000" + i + "\", \"userName\": \"社長" + i + "\", \"truckImgUrl\": \"\", \"avatarImgUrl\": \"\", \"level\": 10, \"legend\": " + (2000 - i) + ", \"totalTrans\": 5}"));
		using (var h = new GameHarness())
		{
			h.Server.SetBody("getRankingInfo", "{\"rankingList\": [" + items + "]}");
			h.Do("scene LegendRanking");
			GameObject root = Root(h, "LegendRanking");

			Assert.True(h.WaitSent("getRankingInfo"));
			Assert.Contains("\"type\":\"yesterday\"", h.Sent("getRankingInfo")[0]);
			Assert.Contains("\"count\":100", h.Sent("getRankingInfo")[0]);
			Transform list = root.transform.Find("yesterdayRankingContents");
			Assert.True(h.Until(() => list.childCount == 10));
			Assert.Equal("社長10", list.Find("LegendRankingItem_10/userNameText").GetComponent<Text>().text);
			Assert.Equal("10位", list.Find("LegendRankingItem_10/rankingText").GetComponent<Text>().text);

			// Page 2 is appended under page 1; it is the last page, so the button hides.
			h.Do("tap yesterdayRankingReloadButton");
			Assert.True(h.Until(() => list.childCount == 12));
			Assert.False(root.transform.Find("yesterdayRankingReloadButton").gameObject.activeSelf);

			// The total tab asks for its own list once, and is remembered.
			h.Do("tap tab_total");
			Assert.True(h.WaitSent("getRankingInfo", 2));
			Assert.Contains("\"type\":\"total\"", h.Sent("getRankingInfo")[1]);
			Assert.True(root.transform.Find("totalRanking").gameObject.activeSelf);
			Assert.False(root.transform.Find("yesterdayRanking").gameObject.activeSelf);
			h.Do("tap tab_yesterday");
			Assert.Equal(2, h.Sent("getRankingInfo").Count);
			Assert.Equal("yesterday", PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabLegendRanking));
		}
	}

	// CompanyData for the player's own company (id -1), as the battle status's company room opens it.
	static GameObject OpenOwnCompany(GameHarness h)
	{
		var parcels = new Parcels();
		parcels.add(Parcel.create<int>("companyID", -1));
		ISingleton<Depot>.instance().add("Company", parcels);
		h.Do("scene CompanyData");
		return Root(h, "companyData");
	}

	[Fact]
	public void CompanyData_OwnCompanyOpensStaffAndRankingWithTheRealId()
	{
		using (var h = new GameHarness())
		{
			GameObject root = OpenOwnCompany(h);

			Assert.True(h.WaitSent("getCompanyData"));
			Assert.Contains("\"companyId\":-1", h.Sent("getCompanyData")[0]);
			Assert.True(h.Until(() => TextOf(root, "companyNameText") == "峠運送"));
			Assert.Equal("3勝 1敗", TextOf(root, "performanceCountText"));
			Assert.Equal("社員募集状況を見る", TextOf(root, "recruitText"));

			// -1 was the own company: the windows get its real id.
			h.Do("tap staffListButton");
			Assert.True(h.WaitSent("getCompanyStaffList"));
			Assert.Contains("\"companyId\":501", h.Sent("getCompanyStaffList")[0]);
			CompanyStaffListItem hanako = null;
			Assert.True(h.Until(() => (hanako = Object.FindObjectsOfType<CompanyStaffListItem>().FirstOrDefault(i => i.transform.Find("userNameText").GetComponent<Text>().text == "荷台の花子")) != null));
			// 24 staff in pages of 20: the more button adds the rest from offset 20, then hides.
			Assert.True(h.Until(() => Object.FindObjectsOfType<CompanyStaffListItem>().Length == 20));
			h.Do("tap moreButton");
			Assert.True(h.WaitSent("getCompanyStaffList", 2));
			Assert.Contains("\"offset\":20", h.Sent("getCompanyStaffList")[1]);
			Assert.True(h.Until(() => Object.FindObjectsOfType<CompanyStaffListItem>().Length == 24));
			Assert.False(Object.FindObjectOfType<CompanyStaffList>().transform.Find("moreButton").gameObject.activeSelf);
			// Only a member the server lets go has the expel button.
			Assert.True(hanako.transform.Find("expelButton").gameObject.activeSelf);
			h.Do("tap expelButton");
			Assert.True(h.WaitSent("expelCompanyStaff"));
			Assert.Contains("\"userId\":\"100002\"", h.Sent("expelCompanyStaff")[0]);
			Assert.True(h.Until(() => Object.FindObjectsOfType<CompanyStaffListItem>().Length == 23));
			h.Do("tap companyStaffListWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<CompanyStaffList>() == null));

			h.Do("tap companyRankingButton");
			Assert.True(h.WaitSent("getCompanyRankingData"));
			Assert.Contains("\"companyId\":501", h.Sent("getCompanyRankingData")[0]);
			CompanyUserRankingWindow ranking = null;
			Assert.True(h.Until(() => (ranking = Object.FindObjectsOfType<CompanyUserRankingWindow>().FirstOrDefault(w => w.name.EndsWith("(Clone)"))) != null
				&& ranking.GetComponentsInChildren<CompanyUserRankingItem>().Length == 2));
			// The defense tab rebuilds from the list already held, without another request.
			h.Do("tap tabDefense");
			h.Frames(2);
			Assert.Single(ranking.GetComponentsInChildren<CompanyUserRankingItem>());
			Assert.Single(h.Sent("getCompanyRankingData"));
			h.Do("tap companyRankingWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<CompanyUserRankingWindow>() == null));
		}
	}

	[Fact]
	public void CompanySearch_FiltersAreSentAsIds_NoneIsZero_AndTheButtonRestartsAtPageOne()
	{
		using (var h = new GameHarness("CompanyRecruit"))
		{
			Transform list = Root(h, "CompanySearchResultList").transform.Find("listRoot");
			Assert.True(h.WaitSent("getSearchItem"));
			// The first search runs at once from the labels (all blank here: no filter, 0).
			Assert.True(h.WaitSent("getCompanyList"));
			Assert.Contains("\"recruitCorporateCulture\":0", h.Sent("getCompanyList")[0]);
			Assert.Contains("\"perPage\":5", h.Sent("getCompanyList")[0]);
			Assert.Contains("\"offset\":0", h.Sent("getCompanyList")[0]);
			Assert.True(h.Until(() => list.childCount == 5));

			// The next page continues from offset 5.
			h.Do("tap moreButton");
			Assert.True(h.WaitSent("getCompanyList", 2));
			Assert.Contains("\"offset\":5", h.Sent("getCompanyList")[1]);
			Assert.True(h.Until(() => list.childCount == 6));

			// The player's choices in the pickers: a culture by name, and "なし" (none) for the chat, which is sent as 0.
			foreach (var (button, choice) in new[] { ("cultureSelectButton", "ガチ勢"), ("chatSelectButton", "なし"), ("carrierSelectButton", "経験者") })
			{
				h.Do("tap " + button);
				h.Do("tap " + choice);
				h.Do("tap okButton");
				h.Frames(5);
			}
			h.Do("tap searchButtonController");
			Assert.True(h.WaitSent("getCompanyList", 3));
			string sent = h.Sent("getCompanyList")[2];
			Assert.Contains("\"recruitCorporateCulture\":2", sent);
			Assert.Contains("\"recruitCareer\":2", sent);
			Assert.Contains("\"recruitChat\":0", sent);
			Assert.Contains("\"offset\":0", sent);
			// A new search replaces the list: the culture's three companies, on one page.
			Assert.True(h.Until(() => list.childCount == 3 && list.Cast<Transform>().All(row => row.Find("cultureText").GetComponent<Text>().text == "ガチ勢")));
			Assert.False(list.parent.Find("moreButton").gameObject.activeSelf);
			// The successful search is remembered for the next visit.
			var last = ISingleton<Depot>.instance().get("LastSearchParameter", false).get("searchParameter").obtain<game.pages.companyRecruit.SearchParameter>();
			Assert.Equal(2, last.recruitCorporateCulture);
		}
	}

	[Fact]
	public void CompanySearch_ListsTheFoundCompaniesOverTwoPages_ARowOpensItsCompany_BackReturnsToTheSearch()
	{
		using (var h = new GameHarness("CompanyRecruit"))
		{
			Transform list = Root(h, "CompanySearchResultList").transform.Find("listRoot");
			Assert.True(h.Until(() => list.childCount == 5));
			Assert.Equal("湾岸急便", list.GetChild(0).Find("companyNameText").GetComponent<Text>().text);
			Assert.Equal("2勝 2敗", list.GetChild(0).Find("recordText").GetComponent<Text>().text);
			h.Do("tap moreButton");
			Assert.True(h.Until(() => list.childCount == 6));
			Assert.Equal("峰越え運輸", list.GetChild(5).Find("companyNameText").GetComponent<Text>().text);
			Assert.False(list.parent.Find("moreButton").gameObject.activeSelf);

			// 北国トランス's page, with the back button; it recruits above the player's level, so an application is refused.
			h.Do("tap companyItemPrefab(Clone)#2");
			Assert.True(h.Until(() => h.Obj("companyData/companyNameText")?.GetComponent<Text>().text == "北国トランス"));
			Assert.Contains("\"companyId\":503", h.Sent("getCompanyData").Last());
			Assert.True(h.Obj("backButton").activeSelf);
			Assert.Equal("転職する", h.Obj("recruitText").GetComponent<Text>().text);
			h.Do("tap recruiteInfoButton");
			Assert.True(h.Until(() => h.Obj("recruiteInfoPanelPrefab(Clone)/companyNameText")?.GetComponent<Text>().text == "北国トランス"));
			h.Do("tap applyButton");
			Assert.True(h.WaitSent("applyCompany"));
			Assert.True(h.Until(() => h.Obj("messageText").GetComponent<Text>().text == "入社を申請できませんでした"));
			Assert.True(h.Obj("applyButton").activeSelf);
			h.Do("tap recruiteInfoPanelPrefab(Clone)/closeButton");

			h.Do("tap backButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded CompanyRecruit") == 2));
		}
	}

	[Fact]
	public void BattleNote_OwnRowAsksByScheduleId_EnemyByVsScheduleId_ARowWithoutNotesListsTheRivalsStaff()
	{
		using (var h = new GameHarness("BattleStatus"))
		{
			BattleStatus(h);
			h.Do("tap noteButtonOn");
			Assert.True(h.WaitSent("getBattleNote"));
			Assert.Contains("\"scheduleId\":9001", h.Sent("getBattleNote")[0]);
			// The own team's layout shows guts out of 100.
			Assert.True(h.Until(() => Object.FindObjectsOfType<NoteData>().Any(n => n.transform.Find("guts").GetComponent<Text>().text == "45/100")));

			// The opponent of a row with notes: its note, by the opponent's schedule id.
			h.Do("tap companyNoteBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<BattleNoteWindow>() == null));
			h.Do("tap enemyCompanyButton");
			Assert.True(h.WaitSent("getBattleNote", 2));
			Assert.Contains("\"scheduleId\":9101", h.Sent("getBattleNote")[1]);
			Assert.True(h.Until(() => Object.FindObjectsOfType<NoteData>().Any(n => n.transform.Find("userName").GetComponent<Text>().text == "湾岸の鷹")));
			h.Do("tap companyNoteBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<BattleNoteWindow>() == null));

			// A row without notes: the rival's staff list (北国トランス).
			h.Do("tap enemyCompanyButton#2");
			Assert.True(h.WaitSent("getCompanyStaffList"));
			Assert.Contains("\"companyId\":503", h.Sent("getCompanyStaffList")[0]);
			Assert.True(h.Until(() => Object.FindObjectsOfType<CompanyStaffListItem>().Any(i => i.transform.Find("userNameText").GetComponent<Text>().text == "雪原の狼")));
			h.Do("tap companyStaffWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<CompanyStaffList>() == null));

			// A member of the own note opens that member's license card.
			h.Do("tap noteButtonOn");
			Assert.True(h.Until(() => h.Obj("NotePrefab(Clone)#2") != null));
			h.Do("tap NotePrefab(Clone)#2");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded License")));
			Assert.True(h.WaitSent("getLicenseInfo"));
			Assert.Contains("\"userId\":\"100002\"", h.Sent("getLicenseInfo").Last());
		}
	}

	[Fact]
	public void LeaguePrizes_ListEveryRank_AndTheWindowCloses()
	{
		using (var h = new GameHarness("BattleStatus"))
		{
			GameObject root = BattleStatus(h);
			h.Do("tap prizeListButton");
			Assert.True(h.WaitSent("getLeaguePrizeList"));
			// Fixed request values, sent unchanged.
			Assert.Contains("\"leagueId\":-1", h.Sent("getLeaguePrizeList")[0]);
			Assert.Contains("\"classId\":\"default\"", h.Sent("getLeaguePrizeList")[0]);
			PrizeItem first = null;
			Assert.True(h.Until(() => (first = Object.FindObjectsOfType<PrizeItem>().FirstOrDefault(p => p.transform.Find("rank").GetComponent<Text>().text == "1位")) != null));
			// Names and counts on matching lines, no newline after the last.
			Assert.Equal("ゴールド\nガチャチケット", first.transform.Find("prize").GetComponent<Text>().text);
			Assert.Equal("×500\n×1", first.transform.Find("count").GetComponent<Text>().text);

			h.Do("tap rankingPrizeBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<RankingPrizeWindow>() == null));
		}
	}

	[Fact]
	public void FinishedLeague_ResultWindowFirst_OwnPrizeReceivedOnce_RankingButtonOpensTheLeagueRanking()
	{
		using (var h = new GameHarness("BattleStatus", "leagueend"))
		{
			// The first schedule after the league brings the last match's result window, with the league's final table.
			BattleStatus(h);
			BattleResultWindow result = null;
			Assert.True(h.Until(() => (result = Object.FindObjectOfType<BattleResultWindow>()) != null));
			Assert.Equal(4, result.GetComponentsInChildren<RankingListItem>().Length);
			h.Do("tap resultBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<BattleResultWindow>() == null));

			// League 11's prizes are being given out: the receive button in place of the prize list.
			Assert.True(h.Obj("myPrizeReceiveButtonFrame").activeSelf);
			Assert.False(h.Obj("prizeListButton").activeSelf);
			h.Do("tap myPrizeReceiveButton");
			Assert.True(h.WaitSent("getLeagueMyPrizeList"));
			RankingMyPrizeWindow window = null;
			Assert.True(h.Until(() => (window = Object.FindObjectOfType<RankingMyPrizeWindow>()) != null && window.GetComponentInChildren<MyPrizeItem>() != null));
			int schedules = h.Sent("getBattleSchedule").Count;
			h.Do("tap receiveButton");
			Assert.True(h.WaitSent("receiveLeaguePrize"));
			Assert.True(h.Until(() => h.Obj("messageBoxPrefab(Clone)") != null));
			Assert.Equal(schedules, h.Sent("getBattleSchedule").Count);
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("getBattleSchedule", schedules + 1));
			Assert.True(h.Until(() => Object.FindObjectOfType<RankingMyPrizeWindow>() == null && !h.Obj("myPrizeReceiveButtonFrame").activeSelf));
			// Received: the window now shows it so, and closes.
			h.Do("tap myPrizeReceiveButton");
			Assert.True(h.Until(() => (window = Object.FindObjectOfType<RankingMyPrizeWindow>()) != null && window.GetComponentInChildren<MyPrizeItem>() != null));
			Assert.False(window.transform.Find("receiveButton").gameObject.activeSelf);
			Assert.True(window.transform.Find("alreadyReceivedButton").gameObject.activeSelf);
			h.Do("tap myPrizeBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<RankingMyPrizeWindow>() == null));

			h.Do("tap rankingButton");
			Assert.True(h.Until(() => h.Obj("leagueName")?.GetComponent<Text>().text == "第11期 Bリーグ　終了"));
		}
	}

	// The game from the start (the splash's tap) on a data variant, until MyPage has loaded.
	static GameHarness MyPageOn(string variant)
	{
		var h = new GameHarness("Splash", variant);
		Assert.True(h.Until(() => h.Obj("tapScreenButton")?.activeInHierarchy == true));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded MyPage")));
		return h;
	}

	[Fact]
	public void FinishedLeague_MyPageShowsTheEndedLeaguesTableAroundTheOwnCompany_ClosableOnceTheOwnRowHasPlayed()
	{
		using (var h = MyPageOn("leagueend"))
		{
			LeagueEffect league = null;
			Assert.True(h.Until(() => (league = Object.FindObjectOfType<LeagueEffect>()) != null));
			Button close = league.transform.Find("closeButtonEnd/button_").GetComponent<Button>();
			Assert.False(close.interactable);
			// Six companies: the five around the own (2nd) are ranks 1 to 5, on the ended league's rows.
			Assert.True(h.Until(() => close.interactable));
			Assert.Equal("山道ロジ", league.transform.Find("endRankingPanelAnimes5/companyNameText").GetComponent<Text>().text);
			Assert.Equal("", league.transform.Find("rankingPanelAnimes1/companyNameText").GetComponent<Text>().text);
			h.Do("tap closeButtonEnd");
			Assert.True(h.Until(() => Object.FindObjectOfType<LeagueEffect>() == null));
		}
	}

	[Fact]
	public void FinishedLeague_OfFourCompanies_FillsFourRowsAndStaysClosable()
	{
		using (var h = new GameHarness("Splash", "leagueend"))
		{
			var body = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "leagueend", "getMypage.json")));
			var rows = body["leagueData"]["rankingList"].AsArray();
			rows.RemoveAt(5);
			rows.RemoveAt(4);
			h.Server.SetBody("getMypage", body.ToJsonString());
			Assert.True(h.Until(() => h.Obj("tapScreenButton")?.activeInHierarchy == true));
			h.Do("tap tapScreenButton");
			LeagueEffect league = null;
			Assert.True(h.Until(() => (league = Object.FindObjectOfType<LeagueEffect>()) != null));
			Button close = league.transform.Find("closeButtonEnd/button_").GetComponent<Button>();
			Assert.True(h.Until(() => close.interactable));
			Assert.Equal("夜明け便", league.transform.Find("endRankingPanelAnimes4/companyNameText").GetComponent<Text>().text);
			Assert.Equal("", league.transform.Find("endRankingPanelAnimes5/companyNameText").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void EventBattle_MyPagesWindowCloses_BattleStatusShowsTheEventsScheduleAndRules()
	{
		using (var h = MyPageOn("eventbattle"))
		{
			Assert.True(h.Until(() => h.Obj("vendettaEventEffectPrefab(Clone)/ruleDescriptionText")?.GetComponent<Text>().text == "期間中のバトルはデコPが2倍"));
			// The window tells MyPage it is initialized, so MyPage's links come on.
			Assert.True(h.Until(() => h.Obj("battleButton").GetComponent<Button>().interactable));
			h.Do("tap vendettaEventEffectPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<VendettaEventEffect>() == null));
			h.Do("tap battleButton");
			GameObject root = BattleStatus(h);
			Assert.True(root.transform.Find("scheduleListVendetta").gameObject.activeSelf);
			Assert.False(root.transform.Find("leagueInfoObj").gameObject.activeSelf);
			Assert.Equal("総力戦：デコP2倍", TextOf(root, "vendettaInfo/ruleTitleText"));
			h.Do("tap eventRuleButton");
			Assert.Contains(Object.FindObjectsOfType<WebView>(), w => w.url.EndsWith("/web/event/3"));
		}
	}

	[Fact]
	public void Territory_ShowsTheCurrentAreasRoutes_AndAChangedAreaAndRouteLoadTheAreaClearScene()
	{
		using (var h = new GameHarness("KunitoriStatus"))
		{
			GameObject root = Root(h, "BattleStatusController");
			Assert.True(h.WaitSent("getKunitoriStatus"));
			Assert.True(h.Until(() => TextOf(root, "progress") == "40 / 100"));
			Assert.Equal("【関東】現在の侵攻国道：国道3号", TextOf(root, "currentRoute"));
			Assert.Equal("国道2号 : 走破！", TextOf(root, "routeStatus1"));
			Assert.Equal("国道3号 : 走行中♪", TextOf(root, "routeStatus2"));
			Assert.Equal("明日は昇格戦", TextOf(root, "rankUpInfo"));
			// Ids are lowered to 0-based and stored; the first visit has nothing to compare with.
			Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.CurrentAreaIdKey));
			Assert.Equal(2, PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.CurrentRouteIdKey));
			Assert.DoesNotContain("[scene] loaded AreaClearFlash", h.Logs);

			// A match row's tap opens its popup on the scene's canvas.
			h.Do("tap itemPrefab(Clone)#2");
			Assert.Equal(1, GameObject.Find("Canvas").transform.childCount);
			// Choosing an area: its answer's ids are lowered to 0-based as at the start (中部), area and stage changed since
			// the last visit, so the area's clear scene follows, not the route's.
			h.Do("tap areaButton2");
			Assert.True(h.WaitSent("setStartArea"));
			Assert.Contains("\"areaId\":2", h.Sent("setStartArea")[0]);
			Assert.True(h.Until(() => TextOf(root, "currentRoute") == "【中部】現在の侵攻国道：国道6号"));
			Assert.Equal("国道6号 : 走行中♪", TextOf(root, "routeStatus0"));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded AreaClearFlash")));
			Assert.DoesNotContain("[scene] loaded RouteClearFlash", h.Logs);
		}
	}

	[Fact]
	public void LeagueRanking_FillsListsAfterTheWindowOpens_RestoresTheSavedNearbyTab_TabsAndRowsByTap()
	{
		using (var h = new GameHarness())
		{
			PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory, "NearlyList");
			h.Do("scene LeagueRanking");
			GameObject root = Root(h, "LeagueRankingManager");
			Assert.True(h.WaitSent("getLeagueRankingTop"));
			Assert.True(h.Until(() => root.transform.Find("scrollRectNearly").gameObject.activeSelf
				&& !root.transform.Find("toptenRankingView").gameObject.activeSelf));
			Assert.Equal("勝点　9\n3勝　1敗　勝率75%", TextOf(root, "vod"));
			Transform nearly = root.transform.Find("scrollRectNearly/nearlyRankingList");
			Assert.Equal(3, nearly.childCount);
			// The own company (second of three) is scrolled to: 1 - 1/3.
			Assert.Equal(1f - 1f / 3f, root.transform.Find("scrollRectNearly").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);

			// The tabs show their lists and are remembered; the prizes' window lists every rank.
			h.Do("tap common_btn_tab_beforeTopten");
			Assert.True(root.transform.Find("beforeTopTenRankingView").gameObject.activeSelf);
			Assert.False(root.transform.Find("scrollRectNearly").gameObject.activeSelf);
			Assert.Equal("BeforeTopten", PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory));
			h.Do("tap rankingPrizeButton");
			Assert.True(h.WaitSent("getLeaguePrizeList"));
			Assert.True(h.Until(() => Object.FindObjectsOfType<PrizeItem>().Length == 2));
			h.Do("tap rankingPrizeBoxPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<RankingPrizeWindow>() == null));

			// A row opens that company's profile: that company's.
			h.Do("tap common_btn_tab_nearly");
			h.Do("tap rankingListItemPrefab(Clone)#3");
			Assert.True(h.Until(() => h.Obj("companyData/companyNameText")?.GetComponent<Text>().text == "湾岸急便"));
			Assert.Contains("\"companyId\":502", h.Sent("getCompanyData").Last());
		}
	}

	[Fact]
	public void CompanyChat_PostsTypedText_ThenFetchesAtOnce_EmptyTextIsNotSent_PresetTextsAndTheStamp()
	{
		using (var h = new GameHarness("CompanyChat"))
		{
			Assert.True(h.WaitSent("getCompanyChatList"));
			CompanyChat chat = h.Find<CompanyChat>();
			Assert.True(h.Until(() => chat.GetComponentInChildren<ChatBalloonItemPanel>() != null));
			// Nothing typed: the send button is off.
			Assert.False(h.Obj("sendMessageButton/button_").GetComponent<Button>().interactable);

			h.Do("type inputFiled こんにちは");
			Assert.True(h.Obj("sendMessageButton/button_").GetComponent<Button>().interactable);
			int fetches = h.Sent("getCompanyChatList").Count;
			h.Do("tap sendMessageButton");
			Assert.True(h.WaitSent("postCompanyChatMessage"));
			Assert.Contains("\"message\":\"こんにちは\"", System.Text.RegularExpressions.Regex.Unescape(h.Sent("postCompanyChatMessage")[0]));
			Assert.Equal("", h.Obj("inputFiled").GetComponent<InputField>().text);
			Assert.True(h.WaitSent("getCompanyChatList", fetches + 1));

			// A preset text is added to what was typed.
			h.Do("type inputFiled また");
			h.Do("tap subPanelButton");
			Assert.True(h.Until(() => h.Obj("textButton2") != null));
			h.Frames(1);
			h.Do("tap textButton2");
			Assert.Equal("またおつかれさまです！", h.Obj("inputFiled").GetComponent<InputField>().text);
			// The stamp posts at once; the list then holds it, the player's own balloon.
			h.Do("tap stampButton");
			Assert.True(h.WaitSent("postCompanyChatMessage", 2));
			Assert.Contains("\"message\":\"オラオラ\"", System.Text.RegularExpressions.Regex.Unescape(h.Sent("postCompanyChatMessage")[1]));
			Assert.True(h.Until(() => chat.GetComponentsInChildren<ChatBalloonItemPanel>().Any(b => b.transform.Find("messageText").GetComponent<Text>().text == "オラオラ")));
			// A member's icon opens that member's license card.
			h.Do("tap avatarImage");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded License")));
			Assert.True(h.WaitSent("getLicenseInfo"));
			Assert.Contains("\"userId\":\"100002\"", h.Sent("getLicenseInfo").Last());
		}
	}

	[Fact]
	public void CompanyWindows_HistoryMarksTodayAndBattlesPageByPage_AnOfficerRenamesTheCompany()
	{
		using (var h = new GameHarness())
		{
			GameObject root = OpenOwnCompany(h);
			Assert.True(h.Until(() => TextOf(root, "companyNameText") == "峠運送"));

			h.Do("tap companyTrendButton");
			Assert.True(h.WaitSent("getCompanyHistory"));
			Assert.Contains("\"companyId\":501", h.Sent("getCompanyHistory")[0]);
			companyHistoryViewPanel history = null;
			Assert.True(h.Until(() => (history = Object.FindObjectOfType<companyHistoryViewPanel>()) != null
				&& history.transform.Find("historyText").GetComponent<Text>().text != ""));
			// Today's entries bold, battle entries red; 12 entries in pages of 10, the more button adds the last two.
			Text text = history.transform.Find("historyText").GetComponent<Text>();
			Assert.StartsWith("<b>12:30</b> <color=red>湾岸急便に勝利しました</color>\n昨日 20:10 荷台の花子さんが入社しました\n", text.text);
			Assert.Equal(10, text.text.Split('\n').Length);
			h.Do("tap moreButton");
			Assert.True(h.WaitSent("getCompanyHistory", 2));
			Assert.Contains("\"startNumber\":10", h.Sent("getCompanyHistory")[1]);
			Assert.True(h.Until(() => text.text.Split('\n').Length == 12));
			Assert.False(history.transform.Find("moreButton").gameObject.activeSelf);
			h.Do("tap companyHistoryViewPanelPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<companyHistoryViewPanel>() == null));

			h.Do("tap recruiteInfoButton");
			Assert.True(h.WaitSent("getCompanyRecruitInfo"));
			recruiteInfoPanel recruit = null;
			Assert.True(h.Until(() => (recruit = Object.FindObjectOfType<recruiteInfoPanel>()) != null
				&& recruit.transform.Find("recruitStateText").GetComponent<Text>().text != ""));
			string before = recruit.transform.Find("recruitStateText").GetComponent<Text>().text;
			h.Do("tap recruitStateButton");
			Assert.True(h.WaitSent("setRecruitState"));
			Assert.True(h.Until(() => recruit.transform.Find("recruitStateText").GetComponent<Text>().text != before));

			// A blank name is not sent; a new one is, and the profile follows once accepted.
			h.Do("type companyNameInput  ");
			h.Do("tap companyNameSaveButton");
			Assert.Equal("会社名を入力してください", recruit.transform.Find("messageText").GetComponent<Text>().text);
			Assert.Empty(h.Sent("setCompanyName"));
			h.Do("type companyNameInput 峠急行");
			h.Do("tap companyNameSaveButton");
			Assert.True(h.WaitSent("setCompanyName"));
			Assert.Contains("\"companyName\":\"峠急行\"", System.Text.RegularExpressions.Regex.Unescape(h.Sent("setCompanyName")[0]));
			Assert.True(h.Until(() => TextOf(root, "companyNameText") == "峠急行"));
			h.Do("tap recruiteInfoPanelPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => Object.FindObjectOfType<recruiteInfoPanel>() == null));
		}
	}

	[Fact]
	public void BattleTruck_QueuedEffectsPlayOnce_BreakdownThenRepairReplacesTheMalfunction()
	{
		using (var h = new GameHarness("Battle"))
		{
			BattlePlayer truck = Root(h, "BattleManager").transform.Find("allyPlayers8").GetComponent<BattlePlayer>();   // a slot the match leaves empty
			truck.InitPlayerInfo(new battleInfoApi.regularInfo { nickname = "ドライバー太郎", taikyu = 100, taikyu_max = 100 });
			Assert.True(truck.isActiveTruck);
			System.Func<string, int> count = name => truck.GetComponentsInChildren<Transform>(true).Count(t => t.name == name + "(Clone)");

			// Durability falls to zero: a hit and the (single) malfunction effect, queued until playEffect.
			truck.UpdatePlayerInfo(new battleInfoApi.regularInfo { taikyu = 0, taikyu_max = 100 });
			Assert.Equal(0, count("HitEffect"));
			truck.playEffect();
			truck.playEffect();
			Assert.Equal(1, count("HitEffect"));
			Assert.Equal(1, count("MalfunctionEffect"));

			// Repaired from zero: the repair effect (not the plain recovery one), and the malfunction goes.
			truck.UpdatePlayerInfo(new battleInfoApi.regularInfo { taikyu = 50, taikyu_max = 100 });
			truck.playEffect();
			h.Frames(1);
			Assert.Equal(1, count("RepairEffect"));
			Assert.Equal(0, count("RecoveryEffect"));
			Assert.Equal(0, count("MalfunctionEffect"));
		}
	}
}
