/*
 * Drives the market through its own controls on a booted lobby, with the market canvas built by
 * MarketScene, and checks GameBean's counters, PlayerPrefs and the UI texts. A purchase is started
 * with onBilling and settled only by MarketScene.storeAnswers, which hands TRPlatform a
 * "result,productId" string; a rewarded video is settled by videoFinishes. Time-gated features are
 * moved on by shifting GameBean's stored DateTime fields back, not by waiting. Most tests end by
 * asserting EngineHost.exceptions is empty, so an exception thrown in any frame fails them.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The market (jobs A9, A10): opening and tabs, paid packs through the store's callback only,
/// gem-to-gold exchange, free gems by video, the 7-day pack, the piggy bank, and the starter,
/// limited-time and value packs.
/// </summary>
public class MarketTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new MarketTests for each test and disposes it afterwards, so
	/// LobbyScene.teardown runs after every test, failing ones included.
	/// </summary>
	public void Dispose() { LobbyScene.teardown(); }

	static MarketControl market { get { return MarketControl.instance; } }
	static LobbyControl lobby { get { return LobbyScene.lobby; } }

	/// <summary>A new game, or the next launch on the saved game prefs.</summary>
	static string bootMarket(string prefs = null)
	{
		// With no prefs a new game is booted, and its PlayerPrefs file is returned so a later call
		// can relaunch on the same save; with prefs the restart itself must succeed.
		if (prefs == null) prefs = TestGame.boot();
		else Assert.True(LobbyScene.restart(prefs));
		GameBean.isSignToDay = 1;	// signed in today: the lobby puts no sign-in pop-up over the market
		MarketScene.build();
		// One frame is run before returning, so each test starts after the freshly built objects
		// have had a frame.
		EngineHost.RunFrame();
		return prefs;
	}

	static void openMarket(int tab)
	{
		// Tab 1 opens the gem tab, as the first test asserts; the tests pass 0 before the gold
		// exchange and 2 before the gift tab's 7-day item.
		MarketScene.bar.onClick_showMarket(tab);
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void MarketOpensFromTheBarAndItsTabsSwitch()
	{
		bootMarket();
		// Read first, so the open can be shown to add exactly one visit.
		int visits = GameBean.clickShopTodayCount;
		openMarket(1);
		Assert.True(market.MarktingCanvas.activeSelf && market.p_market.activeSelf);
		Assert.True(market.p_gem.activeSelf && !market.p_gold.activeSelf && !market.p_gift.activeSelf);
		Assert.Equal(visits + 1, GameBean.clickShopTodayCount);

		// Setting a Toggle's isOn fires its value-changed handler as a tap does, so each
		// assignment switches the panel with no frame run.
		market.tog_gold.isOn = true;
		Assert.True(market.p_gold.activeSelf && !market.p_gem.activeSelf && market.i_gold_icon1.activeSelf);
		market.tog_giftBag.isOn = true;
		Assert.True(market.p_gift.activeSelf && !market.p_gold.activeSelf && market.i_giftBag_icon1.activeSelf);
		market.tog_gold.isOn = true;	// the tabs are one group: the gold tab went off and comes back
		Assert.True(market.p_gold.activeSelf && !market.p_gift.activeSelf);

		market.closeMarket();
		Assert.False(market.p_market.activeSelf || market.MarktingCanvas.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void MarketStaysClosedWhileTheSignInPopupShows()
	{
		bootMarket();
		// With the sign-in panel up, the bar's button must leave the market closed; the check
		// follows the call directly.
		TipsManager.instance.p_sign.SetActive(true);
		MarketScene.bar.onClick_showMarket(0);
		Assert.False(market.p_market.activeSelf);
	}

	[Fact]
	public void GemPackPaysOnlyWhenTheStoreAnswersPaid()
	{
		bootMarket();
		openMarket(1);
		int gems = GameBean.playerGems;
		// onBilling only asks the store: 60 frames pass with no answer to show that gems never
		// arrive by time alone.
		MarketScene.gem.onBilling();
		EngineHost.RunFrames(60);
		Assert.Equal(gems, GameBean.playerGems);

		// A result of 0 is the paid answer, and the product id picks the reward: iap_gem_1 gives
		// 60 gems, adds 6 to totalPrice (0 on a new game) and sets isVip to 1.
		MarketScene.storeAnswers("iap_gem_1");
		Assert.Equal(gems + 60, GameBean.playerGems);
		Assert.Equal(6, GameBean.totalPrice);
		Assert.Equal(1, GameBean.isVip);
		Assert.Equal(gems + 60, PlayerPrefs.GetInt("playerGems", 0));
		// The bar's text is compared only after 300 frames, giving it time to catch up with the
		// new total.
		EngineHost.RunFrames(300);
		Assert.Equal("" + (gems + 60), MarketScene.bar.t_gem.text);
		Assert.False(FrameworkInit.instance.isPaySuccess);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>
	/// Any non-zero result counts as not paid here; both values must leave gems, totalPrice and
	/// isVip untouched.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void FailedOrCancelledPurchasePaysNothing(int result)
	{
		bootMarket();
		openMarket(1);
		int gems = GameBean.playerGems;
		MarketScene.gem.onBilling();
		MarketScene.storeAnswers("iap_gem_1", result);
		Assert.Equal(gems, GameBean.playerGems);
		Assert.Equal(0, GameBean.totalPrice);
		Assert.Equal(0, GameBean.isVip);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void GoldExchangeSpendsGemsAndPromptsWhenTheyAreShort()
	{
		bootMarket();
		openMarket(0);
		// Worked numbers: 60 gems buy 5000 gold for 50 gems, leaving 10; the second try with 10
		// gems is refused, changes nothing and shows the not-enough-gems prompt.
		GameBean.playerGems = 60;
		int golds = GameBean.playerGolds;
		MarketScene.gold.onBilling();
		Assert.Equal(10, GameBean.playerGems);
		Assert.Equal(golds + 5000, GameBean.playerGolds);
		Assert.Equal(golds + 5000, PlayerPrefs.GetInt("playerGolds", 0));

		MarketScene.gold.onBilling();
		Assert.Equal(10, GameBean.playerGems);
		Assert.Equal(golds + 5000, GameBean.playerGolds);
		Assert.True(market.p_notEnoughGems.activeSelf);
		// The prompt's button must switch to the gem tab and hide the prompt.
		market.onClick_showMarketGems();
		Assert.True(market.p_gem.activeSelf && !market.p_notEnoughGems.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void FreeGemsComeOnlyWhenTheVideoFinishes()
	{
		bootMarket();
		openMarket(1);
		int gems = GameBean.playerGems;
		// No reward ad is loaded on the desktop: the button says so.
		MarketScene.freeGems.onBilling();
		Assert.Equal("视频或图片还没有准备好，请稍后再试。", MarketScene.lastTip());
		// The confirm panel stays hidden, so the tests press its play button directly through
		// TipsManager.playVideo.
		Assert.False(TipsManager.instance.p_playVideoConfirm.activeSelf);

		// The confirm panel's play button; the video is shown, nothing is paid until it finishes.
		TipsManager.instance.playVideo();
		EngineHost.RunFrames(10);
		Assert.Equal(gems, GameBean.playerGems);
		MarketScene.videoFinishes();
		// The free-gem reward is checked as a range of 1 to 3 rather than one number; adOpenValues
		// counts the paid videos of the day.
		Assert.InRange(GameBean.playerGems, gems + 1, gems + 3);
		Assert.Equal(1, GameBean.adOpenValues);
		// The cooldown is five minutes from the finish, so adCdTime minus now must fall between
		// 4.9 and 5.0 minutes.
		Assert.InRange((GameBean.adCdTime - DateTime.Now).TotalMinutes, 4.9, 5.0);
		EngineHost.RunFrames(2);
		// Two frames later the label shows the fresh cooldown as 00:04:59.
		Assert.Equal("00:04:59", market.t_getFreeGemCdTime.text);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void FreeGemsWaitOutTheCooldownAndTheDailyCap()
	{
		bootMarket();
		openMarket(1);
		TipsManager.instance.playVideo();
		MarketScene.videoFinishes();
		// Read after the first paid video, so later checks count only what follows it.
		int gems = GameBean.playerGems;

		// A second video inside the cooldown pays nothing.
		TipsManager.instance.playVideo();
		MarketScene.videoFinishes();
		Assert.Equal(gems, GameBean.playerGems);
		Assert.Equal(1, GameBean.adOpenValues);
		Assert.True(market.t_getFreeGemCdTime.gameObject.activeSelf);

		// The cooldown runs out: the button comes back with 4 of 5 left, and the next video pays.
		GameBean.adCdTime = DateTime.Now;
		EngineHost.RunFrames(130);
		Assert.False(market.t_getFreeGemCdTime.gameObject.activeSelf);
		// After one paid video the free-gem item reads 4 left of 5.
		Assert.Equal("4/5", MarketScene.freeGems.t_name.text);
		TipsManager.instance.playVideo();
		MarketScene.videoFinishes();
		Assert.True(GameBean.playerGems > gems);
		Assert.Equal(2, GameBean.adOpenValues);

		// Putting the count at the maximum reaches the daily cap without playing more videos;
		// onBilling must then refuse with the cap's tip.
		GameBean.adOpenValues = GameBean.adOpenMaxValues;
		MarketScene.freeGems.onBilling();
		Assert.Equal("今日次数已用完，请等待明天更新。", MarketScene.lastTip());
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SevenDayPackIsBoughtThenClaimedOnceADayForSevenDays()
	{
		bootMarket();
		openMarket(2);
		int gems = GameBean.playerGems;
		MarketScene.item7.onBilling();
		Assert.Equal(0, GameBean.isBuy7Day);
		// Buying iap_gem_7 adds 30 to totalPrice and unlocks day 1, but pays no gems by itself.
		MarketScene.storeAnswers("iap_gem_7");
		Assert.Equal(1, GameBean.isBuy7Day);
		Assert.Equal(1, GameBean.gemsDay);
		Assert.Equal(30, GameBean.totalPrice);
		Assert.Equal(gems, GameBean.playerGems);

		for (int day = 1; day <= 7; day++)
		{
			openMarket(2);
			MarketScene.item7.onBilling();
			Assert.True(market.p_7dayPackage.activeSelf && !market.p_market.activeSelf);
			// Claimed twice each day to show a second claim the same day pays nothing: gems rise
			// by 50 a day, so after day 7 they stand at gems + 350.
			MarketScene.package7.onClick_GetGems();
			MarketScene.package7.onClick_GetGems();
			Assert.Equal(gems + 50 * day, GameBean.playerGems);
			MarketScene.package7.onClick_Close();
			// Day 7 is the last, so no further day is moved on.
			if (day == 7) break;
			// A day passes.
			GameBean.buyTime = GameBean.buyTime.AddDays(-1);
			GameBean.nextTime = GameBean.nextTime.AddDays(-1);
			// RunUntil gives the market up to 3 seconds to see the due day and raise gemsDay.
			Assert.True(EngineHost.RunUntil(() => GameBean.gemsDay == day + 1, 3f));
		}
		// All seven claimed: the pack can be bought again.
		Assert.Equal(0, GameBean.isBuy7Day);
		Assert.Equal(0, GameBean.gemsDay);
		// The default of -1 proves the reset was actually written to PlayerPrefs.
		Assert.Equal(0, PlayerPrefs.GetInt("isBuy7Day", -1));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SevenDayPackUnlocksTheNextDayAfterARelaunch()
	{
		string prefs = bootMarket();
		openMarket(2);
		MarketScene.item7.onBilling();
		MarketScene.storeAnswers("iap_gem_7");
		MarketScene.item7.onBilling();
		MarketScene.package7.onClick_GetGems();
		// The game is quit, and started again once the next day is due.
		GameBean.buyTime = GameBean.buyTime.AddDays(-1);
		GameBean.nextTime = GameBean.nextTime.AddDays(-1);
		// The shifted times are saved before the relaunch, so bootMarket(prefs) loads them rather
		// than the earlier ones.
		GameBean.save7Day();
		bootMarket(prefs);
		// After the relaunch on the same save, day 2 is already unlocked and pays its 50 gems.
		Assert.Equal(2, GameBean.gemsDay);
		int gems = GameBean.playerGems;
		openMarket(2);
		MarketScene.item7.onBilling();
		MarketScene.package7.onClick_GetGems();
		Assert.Equal(gems + 50, GameBean.playerGems);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>The piggy panel opened from the lobby's icon, with the jar's gems set full.</summary>
	static MarketPiggy openFullJar()
	{
		// The jar's ceiling comes from GameData.mPiggyBankDic at key indexPiggy + 1; setting
		// hadPiggyGems to it makes the jar full.
		GameBean.hadPiggyGems = GameData.mPiggyBankDic[GameBean.indexPiggy + 1].ceiling;
		lobby.onClick_showPiggy();
		return MarketScene.piggy;
	}

	[Fact]
	public void PiggyFillsFromServedGuestsIsBoughtAndPaysOutPastTheLastJar()
	{
		TestGame.boot();
		// One gem short of the first jar's ceiling of 100, as the 100/100 text below shows.
		GameBean.hadPiggyGems = 99;
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		LevelTests.playWell(2);
		Assert.Equal(100, GameBean.hadPiggyGems);		// a gem for every second guest served; this one fills the jar
		Assert.Equal(0, GameBean.lossPiggyGems);
		EngineHost.RunFrames(60);						// the coins' exp balls land
		GameHUD.instance.backToLobby();
		// Waits up to 30 seconds for the Lobby scene to be active and the loading screen gone; the
		// market is then built on that lobby.
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && !LoadingHUDControl.instance, 30f));
		MarketScene.build();

		int gems = GameBean.playerGems;
		lobby.onClick_showPiggy();
		MarketPiggy piggy = MarketScene.piggy;
		Assert.Equal("100/100", piggy.mGemNum.text);
		Assert.False(piggy.mLostObj.activeSelf);		// no gem was lost
		Assert.True(piggy.mBtnBugGet.enabled);
		// Buying waits for the iap_gem_piggy answer; the first jar pays 100 gems for 6 in
		// totalPrice, and the panel moves on to the next jar's 0/300.
		piggy.onClick_Buy_Get();
		Assert.Equal(gems, GameBean.playerGems);
		MarketScene.storeAnswers("iap_gem_piggy");
		Assert.Equal(gems + 100, GameBean.playerGems);
		Assert.Equal(6, GameBean.totalPrice);
		Assert.Equal("0/300", piggy.mGemNum.text);

		piggy.onClick_Close();
		// The second and third jars pay 300 and 500 for 12 and 18, so gems rise by 900 and
		// totalPrice reaches 36; after the third, isFinishPiggy is 1 and the lobby icon hides.
		openFullJar().onClick_Buy_Get();
		MarketScene.storeAnswers("iap_gem_piggy");
		piggy.onClick_Close();
		openFullJar().onClick_Buy_Get();
		MarketScene.storeAnswers("iap_gem_piggy");
		Assert.Equal(gems + 100 + 300 + 500, GameBean.playerGems);
		Assert.Equal(6 + 12 + 18, GameBean.totalPrice);
		Assert.Equal(1, GameBean.isFinishPiggy);
		Assert.False(lobby.mPiggyIcon.activeSelf);
		EngineHost.RunFrames(300);						// the reward pop-up plays out
		Assert.Empty(EngineHost.exceptions);

		// Past the last jar: the lobby's piggy bar and served guests no longer reach a jar.
		lobby.updatePiggyUI();
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		LevelTests.playWell(2);
		// With every jar bought, the served guests add nothing and hadPiggyGems stays at 0.
		Assert.Equal(0, GameBean.hadPiggyGems);
		Assert.Empty(EngineHost.exceptions);
	}

	static void armStarterPack()
	{
		// Armed as a round's end arms it (GameHUD.showAwardsBox).
		GameBean.showXinshouLibaoState = 0;
		// Thirty hours ahead, so after a frame the lobby's timer starts with 29:59:.
		GameBean.xinshouLibaoTime = DateTime.Now.AddHours(30);
		lobby.resumeLobby();
	}

	[Fact]
	public void StarterPackShowsItsTimeIsBoughtThroughTheStoreAndCloses()
	{
		bootMarket();
		armStarterPack();
		EngineHost.RunFrame();
		Assert.StartsWith("29:59:", lobby.t_xinshouTime.text);

		lobby.onClick_showXinshoulibao();
		Assert.True(market.p_xinshoulibao.activeSelf);
		int gems = GameBean.playerGems, golds = GameBean.playerGolds, props = GameBean.playerProp[0];
		MarketScene.xinshou.onBilling();
		Assert.Equal(gems, GameBean.playerGems);

		// The starter pack pays 50 gems, 5000 gold and 3 of the first prop, then its state becomes
		// 1, closing its panel and the lobby button.
		MarketScene.storeAnswers("iap_gift_noob");
		Assert.Equal(gems + 50, GameBean.playerGems);
		Assert.Equal(golds + 5000, GameBean.playerGolds);
		Assert.Equal(props + 3, GameBean.playerProp[0]);
		Assert.Equal(1, GameBean.showXinshouLibaoState);
		Assert.False(market.p_xinshoulibao.activeSelf);
		Assert.False(lobby.b_xinshou.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void StarterPackEndsWhenItsTimeRunsOut()
	{
		bootMarket();
		armStarterPack();
		lobby.onClick_showXinshoulibao();
		// Ending the time now lets the countdown run out; up to 4 seconds are allowed for state 1
		// to be set and saved.
		GameBean.xinshouLibaoTime = DateTime.Now;
		Assert.True(EngineHost.RunUntil(() => GameBean.showXinshouLibaoState == 1, 4f));
		Assert.False(lobby.b_xinshou.activeSelf);
		Assert.False(market.p_xinshoulibao.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("showXinshouLibaoState", 0));
	}

	[Fact]
	public void LimitedTimeItemsAreBoughtOnceEach()
	{
		bootMarket();
		// A sale opens on a day after the last one ended.
		GameBean.tehuiLibaoTime = DateTime.Now.AddDays(-1);
		// With tehuiLibaoTime a day back, logicTehuiTime opens a sale and sets its state to 1.
		GameBean.logicTehuiTime();
		Assert.Equal(1, GameBean.showTehuiLibaoState);
		lobby.resumeLobby();
		EngineHost.RunFrame();
		// A new sale lasts a day, so its timer starts with 23:59:.
		Assert.StartsWith("23:59:", lobby.t_tehuiTime.text);
		lobby.onClick_showXianshitehui();
		Assert.True(market.p_xianshitehui.activeSelf);

		int gems = GameBean.playerGems;
		// Slot 2 is iap_gem_4_sale by MarketScene's build order; paid, it gives 1280 gems and
		// marks isBuytehuiItem[2].
		MarketScene.tehui[2].onBilling();
		Assert.Equal(gems, GameBean.playerGems);
		MarketScene.storeAnswers("iap_gem_4_sale");
		Assert.Equal(gems + 1280, GameBean.playerGems);
		Assert.Equal(1, GameBean.isBuytehuiItem[2]);
		EngineHost.RunFrames(200);
		// After 200 frames the sold item's buy button carries the grey material.
		Assert.Same(FrameworkInit.instance.mat_grey, MarketScene.tehui[2].transform.Find("b_buy").GetComponent<UnityEngine.UI.Image>().material);

		MarketScene.tehui[2].onBilling();
		Assert.Equal("此优惠只可购买一次", MarketScene.lastTip());
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void LimitedTimeSaleEndsAndClearsItsOneTimeSlots()
	{
		bootMarket();
		GameBean.showTehuiLibaoState = 1;
		GameBean.tehuiLibaoTime = DateTime.Now.AddHours(24);
		// Slot 0 starts bought, so the end of the sale can be shown to clear it.
		GameBean.isBuytehuiItem[0] = 1;
		lobby.resumeLobby();
		lobby.onClick_showXianshitehui();
		GameBean.tehuiLibaoTime = DateTime.Now;
		Assert.True(EngineHost.RunUntil(() => GameBean.showTehuiLibaoState == 0, 4f));
		Assert.False(lobby.b_xianshitehui.activeSelf);
		Assert.False(market.p_xianshitehui.activeSelf);
		Assert.Equal(0, GameBean.isBuytehuiItem[0]);
	}

	static void armValuePack()
	{
		// Armed as a round's end arms it (GameHUD.showEnd).
		GameBean.showChaozhiLibaoState = 0;
		// Eleven hours ahead, so after the 70 frames of the next test the pack's timer reads
		// 10:59:.
		GameBean.chaozhiLibaoTime = DateTime.Now.AddHours(11);
		market.doCutChaozhiLibaoTime();
		lobby.onClick_showChaozhiLibao();
	}

	[Fact]
	public void ValuePackShowsItsTierAndTimeIsBoughtThroughTheStoreAndCloses()
	{
		bootMarket();
		armValuePack();
		EngineHost.RunFrames(70);
		MarketTeHuiControl pack = market.p_chaozhilibao;
		// On a new game the first tier shows, priced at 18元; its product, iap_gem_2_sale, pays 300
		// gems and closes the pack and its lobby button.
		Assert.True(pack.gameObject.activeSelf && pack.i_pic[0].activeSelf);
		Assert.Equal("18元", pack.t_price.text);
		Assert.StartsWith("剩余时间:10:59:", pack.t_getCdTime.text);

		int gems = GameBean.playerGems;
		pack.onBilling();
		Assert.Equal(gems, GameBean.playerGems);
		MarketScene.storeAnswers("iap_gem_2_sale");
		Assert.Equal(gems + 300, GameBean.playerGems);
		Assert.Equal(1, GameBean.showChaozhiLibaoState);
		Assert.False(pack.gameObject.activeSelf);
		Assert.False(lobby.b_chaozhiLibao.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ValuePackWhoseTimeEndedWhileQuitClosesAtTheNextLaunch()
	{
		string prefs = bootMarket();
		armValuePack();
		GameBean.chaozhiLibaoTime = DateTime.Now;
		// The expired time is saved before the relaunch; the launch by itself must then close the
		// pack, with state 1 and the lobby button hidden.
		GameBean.saveChaozhiLibao();
		bootMarket(prefs);
		Assert.Equal(1, GameBean.showChaozhiLibaoState);
		Assert.False(lobby.b_chaozhiLibao.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void CancelledValuePackDoesNotEndItOnTheNextGemPurchase()
	{
		bootMarket();
		armValuePack();
		market.p_chaozhilibao.onBilling();
		// A cancelled answer for the value pack, then a paid gem pack, must leave the pack's state
		// at 0: the gem pack's answer must not be counted as the value pack's.
		MarketScene.storeAnswers("iap_gem_2_sale", 2);
		market.closeChaozhiLibao();

		openMarket(1);
		MarketScene.gem.onBilling();
		MarketScene.storeAnswers("iap_gem_1");
		Assert.Equal(0, GameBean.showChaozhiLibaoState);
		Assert.Empty(EngineHost.exceptions);
	}
}
