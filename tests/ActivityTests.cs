/*
 * Drives the activity's panels through a scene booted at a fixed clock, and checks the statics,
 * PlayerPrefs keys and texts they leave behind. Each test boots with ActivityScene.bootAt, opens
 * the panels it needs, calls the methods the buttons call, and advances time with
 * EngineHost.RunFrames or RunUntil. Purchases pay only when MarketScene.storeAnswers delivers the
 * product id, so each buy test reads the balance both before and after that callback. The level
 * tests share startLevel, serve and activityEndShown, which play a level through its touches and
 * wait for the end panel. Dispose then resets the activity mode and the lobby.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The Dragon Boat activity (2019-06-04 to 06-10), its sign-in and packs, the children's-day pack, the chongci event.</summary>
public class ActivityTests : IDisposable
{
	// Activity mode is a static the game keeps; a new run of the game starts outside it.
	public void Dispose()
	{
		// xUnit disposes each test's instance after it runs, so the next test starts outside
		// activity mode even when this one ended inside a level.
		ActivityMananger.isPlayActivityMode = false;
		LobbyScene.teardown();
	}

	// Day index 1 of the event; 13 h 40 m 30 s left in the day, 4 days 13 h 40 m 30 s in the event.
	static readonly DateTime day1 = new DateTime(2019, 6, 5, 10, 19, 30);

	[Fact]
	public void InsideTheDatesTheDayPicksItsChapterAndCountsDown()
	{
		// At 10:19:30 the day has 13 h 40 m 30 s left; the countdown shows hours and minutes and
		// drops the seconds.
		ActivityScene.bootAt(day1);
		// isOpenActivity is 1 while the clock is inside the event's days. Day index 1 selects
		// chapter 1 with none of its levels played yet, and the chapter is also stored under
		// progress_chapter_dwj.
		Assert.Equal(1, ActivityMananger.isOpenActivity);
		Assert.Equal(1, ActivityMananger.progress_index);
		Assert.Equal(1, ActivityMananger.progress_chapter);
		Assert.Equal(0, ActivityMananger.progress_level);
		Assert.Equal(1, PlayerPrefs.GetInt("progress_chapter_dwj"));
		// Whole hours left, not rounded up from 13.67.
		Assert.Equal("13小时40分钟", ActivityMananger.instance.t_time.text);
		// EngineHost.exceptions gathers what the running game threw; the test fails if anything
		// did.
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void OutsideTheDatesTheActivityIsClosed()
	{
		// Midnight at the end of the event's last day already counts as outside: the activity
		// reports 0 and leaves its countdown empty.
		ActivityScene.bootAt(new DateTime(2019, 6, 10, 0, 0, 0));
		Assert.Equal(0, ActivityMananger.isOpenActivity);
		Assert.Equal("", ActivityMananger.instance.t_time.text);
	}

	[Fact]
	public void DayRewardGrantsTheChaptersRowOnce()
	{
		ActivityScene.bootAt(day1);
		ActivityMananger a = ActivityScene.activityPanel();
		GetResControl res = ActivityScene.rewardPopup();
		// The day's five levels are cleared: the panel offers the reward.
		ActivityMananger.setAwardeState(1);
		a.showActivity();
		Assert.True(a.b_getAwarde.activeSelf);
		Assert.False(a.b_start.activeSelf);
		Assert.Equal("本次挑战店铺：烧烤店", a.t_shopName.text);
		int gold = GameBean.playerGolds, gems = GameBean.playerGems;

		// Chapter 1's row pays 1000 gold and 20 gems. Its slot in awardeState_dwj, a six-entry
		// array indexed by chapter, goes from 1 to 2, and isGetAwarde_dwj is set.
		a.getAwarde();
		Assert.Equal(gold + 1000, GameBean.playerGolds);
		Assert.Equal(gems + 20, GameBean.playerGems);
		Assert.False(a.b_getAwarde.activeSelf);
		Assert.Equal("[0,2,0,0,0,0]", PlayerPrefs.GetString("awardeState_dwj"));
		Assert.Equal(1, PlayerPrefs.GetInt("isGetAwarde_dwj"));
		// The pop-up fills its counters during its animation, so the texts are read only after the
		// frames have run.
		EngineHost.RunFrames(120);
		Assert.Equal("x 1000", res.t_item[0].text);
		Assert.Equal("x 20", res.t_item[1].text);

		// Claimed: the panel offers neither start nor reward again.
		a.closeActivity();
		a.showActivity();
		Assert.False(a.b_getAwarde.activeSelf);
		Assert.False(a.b_start.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SignInPaysThreeGemsOncePerDay()
	{
		ActivityScene.bootAt(day1);
		GetResControl res = ActivityScene.rewardPopup();
		ActivitySignManager sign = ActivityScene.signPanel();
		// On a day not yet signed, both the claim button and the to-be-signed mark eff_daiqiandao
		// show.
		TipsManager.instance.showSignSdj();
		Assert.True(sign.b_get.activeSelf);
		Assert.True(sign.eff_daiqiandao.activeSelf);
		int gems = GameBean.playerGems;

		// The first sign-in pays 3 gems, raises signDay_dwj to 1, sets isSignToDay_dwj and stores
		// the clock's ticks as text in signTime_dwj.
		sign.getAwarde();
		Assert.Equal(gems + 3, GameBean.playerGems);
		Assert.Equal(1, PlayerPrefs.GetInt("signDay_dwj"));
		Assert.Equal(1, PlayerPrefs.GetInt("isSignToDay_dwj"));
		Assert.Equal(day1.Ticks + "", PlayerPrefs.GetString("signTime_dwj"));
		Assert.False(sign.b_get.activeSelf);
		Assert.True(sign.m_Close.activeSelf);
		// Once signed, the first day's slot holds one extra child besides its own image.
		Assert.Equal(1, sign.img_backList[0].transform.parent.childCount - 1);

		// A second call on the same day pays nothing, and the balance stays at +3.
		sign.getAwarde();
		Assert.Equal(gems + 3, GameBean.playerGems);
		EngineHost.RunFrames(120);
		Assert.Equal("x 3", res.t_item[1].text);
		// The event's countdown in whole hours: 4 days 13 h 40 m.
		Assert.StartsWith("109小时40分钟", sign.t_time.text);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SignInOnABoxDayPaysTheBoxAndShowsNoToBeSignedMark()
	{
		ActivityScene.bootAt(day1);
		ActivityScene.rewardPopup();
		// Signed on two earlier days, the last one yesterday.
		PlayerPrefs.SetInt(ActivityMananger.prefs_signDay, 2);
		PlayerPrefs.SetInt(ActivityMananger.prefs_isSignToDay, 1);
		PlayerPrefs.SetString(ActivityMananger.prefs_signTime, day1.AddDays(-1).Ticks + "");
		ActivitySignManager sign = ActivityScene.signPanel();
		TipsManager.instance.showSignSdj();
		Assert.Equal(0, ActivitySignManager.isSignToDay);
		Assert.True(sign.b_get.activeSelf);
		// Today's slot is a box day, so the to-be-signed mark stays off even though the claim
		// button shows.
		Assert.False(sign.eff_daiqiandao.activeSelf);
		int gems = GameBean.playerGems;

		// The third day's box pays 20 gems, and the slot at index 2 gets an eff_box_2 copy as its
		// second child.
		sign.getAwarde();
		Assert.Equal(gems + 20, GameBean.playerGems);
		Assert.Equal(3, ActivitySignManager.signDay);
		Assert.Equal("eff_box_2(Clone)", sign.img_backList[2].transform.parent.GetChild(1).name);
	}

	[Fact]
	public void TappingABoxPreviewsItsGemsForTwoSeconds()
	{
		ActivityScene.bootAt(day1);
		ActivitySignManager sign = ActivityScene.signPanel();
		TipsManager.instance.showSignSdj();
		// OnClick_box(5) shows box 5's gem count, 25, in view_awarde, placed at x = 5 and y = 0.3.
		sign.OnClick_box(5);
		Assert.Equal("25", sign.t_awarde.text);
		Assert.True(sign.view_awarde.activeSelf);
		Assert.Equal(new Vector3(5, 0.3f, 0), sign.view_awarde.transform.position);
		// After 60 frames the preview is still up, and after 160 in all it has closed; the two
		// counts sit on either side of its two-second timer.
		EngineHost.RunFrames(60);
		Assert.True(sign.view_awarde.activeSelf);
		EngineHost.RunFrames(100);
		Assert.False(sign.view_awarde.activeSelf);
		// Box 1's preview reads 0 gems.
		sign.OnClick_box(1);
		Assert.Equal("0", sign.t_awarde.text);
	}

	[Fact]
	public void HolidayPackIsPaidOnlyByTheStoreCallback()
	{
		// Noon plus 30 s on this day leaves 35 h 59 m 30 s in the pack's period, so the countdown
		// starts 35:59: and the seconds follow.
		ActivityScene.bootAt(new DateTime(2019, 6, 8, 12, 0, 30));
		ActivityScene.activityPanel();
		ActivityScene.rewardPopup();
		ActivitySdjLibaoManager pack = ActivityScene.sdjPack();
		MarketControl.instance.showSDJLibao();
		EngineHost.RunFrames(70);
		Assert.Equal("15元", pack.t_price.text);
		Assert.Equal("88", pack.t_gems.text);
		// Whole hours left: 35 h 59 m.
		Assert.StartsWith("剩余时间：35:59:", pack.t_time.text);
		int gems = GameBean.playerGems, prop = GameBean.playerProp[0];

		// buy only starts the purchase: nothing is paid, isBuySDJLibao stays 0 and the pack panel
		// stays open.
		pack.buy();
		EngineHost.RunFrames(30);
		Assert.Equal(gems, GameBean.playerGems);
		Assert.Equal(0, GameBean.isBuySDJLibao);
		Assert.True(MarketControl.instance.p_sdj_libao.activeSelf);

		// The store's answer with iap_gift_sdj_1 pays 88 gems and one of prop 0. It also marks the
		// pack bought, adds its 15 to totalPrice and closes the panel.
		MarketScene.storeAnswers("iap_gift_sdj_1");
		Assert.Equal(gems + 88, GameBean.playerGems);
		Assert.Equal(prop + 1, GameBean.playerProp[0]);
		Assert.Equal(1, GameBean.isBuySDJLibao);
		Assert.Equal(15, GameBean.totalPrice);		// the 15 the pack shows
		Assert.False(MarketControl.instance.p_sdj_libao.activeSelf);
		// The activity panel follows the closed pack.
		EngineHost.RunFrames(20);
		Assert.True(ActivityMananger.instance.p_activity.activeSelf);

		// With the first pack bought, the panel offers the next one at 35, with two of each of the
		// three props.
		MarketControl.instance.showSDJLibao();
		Assert.Equal("35元", pack.t_price.text);
		Assert.Equal("三种道具x2", pack.t_item.text);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ChildrensDayPackIsPaidOnlyByTheStoreCallback()
	{
		ActivityScene.bootAt(new DateTime(2019, 6, 1, 12, 0, 30));
		ActivityScene.rewardPopup();
		AcitvityPackage pack = AcitvityPackage.instance;
		// The pack's product data is loaded from the iap table before the pack is shown.
		pack.m_iapData = GameBoot.iap("AcitvityPackage/m_iapData")[0];
		Assert.True(pack.canShowPackage);
		Assert.StartsWith("剩余时间：35:59:", pack.m_time.text);
		pack.showPackage();
		int gold = GameBean.playerGolds, gems = GameBean.playerGems, prop = GameBean.playerProp[2];

		// onClickBuy pays nothing by itself; m_back stays open until the store answers.
		pack.onClickBuy();
		EngineHost.RunFrames(30);
		Assert.Equal(gems, GameBean.playerGems);
		Assert.True(pack.m_back.activeSelf);

		// iap_gift_child_1 pays 1000 gold, 88 gems and three of prop 2. It stores BUYSTATY as 1
		// and hides the pack for good.
		MarketScene.storeAnswers("iap_gift_child_1");
		Assert.Equal(gold + 1000, GameBean.playerGolds);
		Assert.Equal(gems + 88, GameBean.playerGems);
		Assert.Equal(prop + 3, GameBean.playerProp[2]);
		Assert.Equal(1, PlayerPrefs.GetInt(AcitvityPackage.BUYSTATY));
		Assert.False(pack.m_back.activeSelf);
		Assert.False(pack.canShowPackage);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ChildrensDayPackEndsOnItsDate()
	{
		// The game boots a minute before midnight with the pack marked bought, then runs up to 90
		// s of game time until the pack reports it can no longer show.
		ActivityScene.bootAt(new DateTime(2019, 6, 2, 23, 59, 0));
		Assert.True(AcitvityPackage.instance.canShowPackage);
		PlayerPrefs.SetInt(AcitvityPackage.BUYSTATY, 1);
		Assert.True(EngineHost.RunUntil(() => !AcitvityPackage.instance.canShowPackage, 90f));
		// By then the clock has passed into the next day and the BUYSTATY key is deleted, so
		// GetInt returns the default of -1.
		Assert.True(FrameworkInit.nowTime >= new DateTime(2019, 6, 3));
		Assert.Equal(-1, PlayerPrefs.GetInt(AcitvityPackage.BUYSTATY, -1));
	}

	[Fact]
	public void ChongciStaysOffInsideTheActivityDates()
	{
		ActivityScene.bootAt(day1);
		Assert.Equal(0, ActivityChongciManager.isOpenChongci);
		int progress = ActivityChongciManager.progress_num;
		// Progress on the current stage's own type, by 5, leaves progress_num unchanged while the
		// activity's dates hold.
		ActivityChongciManager.updateChongciProgress(ActivityChongciManager.chongciData[ActivityChongciManager.progress_chongci].type, 5);
		Assert.Equal(progress, ActivityChongciManager.progress_num);
	}

	[Fact]
	public void ChongciStopsCountingWhenItsLastDayEnds()
	{
		// The game boots 30 s before midnight on chongci's last stage, index 5, with chongci open
		// (1).
		ActivityScene.bootAt(new DateTime(1020, 6, 8, 23, 59, 30));
		Assert.Equal(5, ActivityChongciManager.progress_chongci);
		Assert.Equal(1, ActivityChongciManager.isOpenChongci);
		// After 120 s the day has ended: isOpenChongci becomes 2 and the countdown stops at zero.
		LobbyScene.wait(120f);
		Assert.Equal(2, ActivityChongciManager.isOpenChongci);	// ended
		Assert.Equal("00小时00分钟", ActivityChongciManager.instance.t_time.text);
		Assert.Empty(EngineHost.exceptions);
	}

	// The event's first day: chapter 0, shop 1.
	static readonly DateTime day0 = new DateTime(2019, 6, 4, 10, 0, 0);

	/// <summary>Opens the activity panel and the level panel, and starts the level (in shop 1 unless another shop's kitchen is given).</summary>
	static GameHUD startLevel(ActivityMananger a, LevelScene.ShopBuilder shop = null)
	{
		// The level panel must be shown before startLevel, which loads the activity's level and
		// builds the given kitchen; the helper returns the new HUD.
		a.showActivity();
		a.showActivityLevelInfor();
		Assert.True(ActivityScene.startLevel(shop ?? Shop1Scene.build));
		return GameHUD.instance;
	}

	static bool activityEndShown()
	{
		// Runs up to 120 s of game time and returns false if the end panel never shows.
		return EngineHost.RunUntil(() => GameHUD.instance.p_activityEnd.activeSelf, 120f);
	}

	/// <summary>Waits for a guest who ordered only that dish, makes and serves it as the touches do; takes the coin.</summary>
	static void serve(FoodItemControl.FoodType food)
	{
		GuestControl guest = null;
		// Waits up to 60 s for a guest whose order is exactly that one dish, so a single serve
		// completes it; the assignment inside the lambda hands that guest out.
		Assert.True(EngineHost.RunUntil(() => guest = Shop1Scene.waiting(g => g.needFoodType.Length == 1 && g.needFoodType[0] == food), 60f));
		// serveOrder prepares the plate, touchDown delivers it, and one frame lets the payment
		// land.
		Shop1Scene.serveOrder(guest).touchDown();
		EngineHost.RunFrame();
	}

	[Fact]
	public void ActivityLevelPlaysOnTheActivitysShopAndALossAtTheFirstLevelRetriesFree()
	{
		// Day index 0 gives chapter 0 in shop 1, and level 1 has a target of 62.
		ActivityScene.bootAt(day0);
		ActivityMananger a = ActivityScene.activityPanel();
		int golds = GameBean.playerGolds, gems = GameBean.playerGems;
		a.showActivity();
		Assert.True(a.b_start.activeSelf);
		Assert.Equal("本次挑战店铺：汉堡店", a.t_shopName.text);
		a.showActivityLevelInfor();
		Assert.Equal("第1关", a.t_levelName.text);
		Assert.Equal("目标：62", a.t_targetValue.text);
		Assert.True(ActivityScene.startLevel(Shop1Scene.build));
		GameHUD hud = GameHUD.instance;
		Assert.Equal("Game1", LoadLevel.sceneName);
		// The level plays on the activity's own ShopBean rather than the player's shop, so that
		// bean's upgrades set the prices and the guest count.
		Assert.Same(ActivityMananger.activity_shopBean[0], GameBean.getShopBean());
		Assert.Equal(62, GameManager.instance.data_targetGolds);
		Assert.Equal("5", hud.t_lastPeopleNum.text);	// 4, and one from the activity shop's decoration
		// The ordinary retry button is disabled in activity mode; the end panel's retry is used
		// instead.
		Assert.False(hud.b_retry.interactable);

		// The activity's shop is upgraded: its sandwich (plate and bacon) sells at the level-2 prices.
		serve(FoodItemControl.FoodType.sanmingzhi);
		Assert.Equal(14 + 14, hud.earnGolds);

		// The others are not served: the round ends under its target.
		Assert.True(activityEndShown());
		// The end panel offers retry but not continue, and at level 1 the retry cost marker
		// i_retryBack stays hidden.
		Assert.True(hud.b_retryActivity.activeSelf);
		Assert.False(hud.b_continueActivity.activeSelf);
		Assert.True(hud.i_endLoseTips.activeSelf);
		Assert.False(hud.i_retryBack.activeSelf);
		// A loss leaves progress_level at 0 but records the attempt in isJoinGame_dwj.
		Assert.Equal(0, ActivityMananger.progress_level);
		Assert.Equal(1, PlayerPrefs.GetInt("isJoinGame_dwj"));
		Assert.Equal(golds, GameBean.playerGolds);      // the activity's coins stay in the activity

		// The free retry keeps the gem balance and reopens the level panel; startGame then builds
		// a new HUD whose target panel exists.
		hud.retry_activity();
		Assert.Equal(gems, GameBean.playerGems);
		Assert.True(a.p_activityLevelInfor.activeSelf);
		a.startGame();
		Assert.True(EngineHost.RunUntil(() => GameHUD.instance && GameHUD.instance != hud && GameHUD.instance.p_tagert != null, 10f));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ALossAfterTheFirstLevelCostsTwentyGemsToRetry()
	{
		ActivityScene.bootAt(day0);
		ActivityMananger a = ActivityScene.activityPanel();
		// progress_level 2 starts the third level, whose target is 75.
		ActivityMananger.progress_level = 2;
		GameHUD hud = startLevel(a);
		Assert.Equal(75, GameManager.instance.data_targetGolds);
		// With nobody served the round is lost, and past the first level the cost marker
		// i_retryBack shows.
		Assert.True(activityEndShown());
		Assert.True(hud.i_retryBack.activeSelf);
		// Sets the balance to exactly 25 gems, so both the paid retry and the later refusal can be
		// seen.
		GameBean.addPlayerGems(25 - GameBean.playerGems);

		// The retry takes 20 gems, leaving 5 of the 25, and the level panel reopens at the same
		// third level.
		hud.retry_activity();
		Assert.Equal(5, GameBean.playerGems);
		Assert.True(a.p_activityLevelInfor.activeSelf);
		Assert.Equal("第3关", a.t_levelName.text);

		// Without 20 gems the market's prompt opens instead.
		MarketControl.instance.p_notEnoughGems = GameBoot.obj(MarketControl.instance.MarktingCanvas.transform, "p_notEnoughGems", false);
		// With only 5 gems, the retry takes nothing and opens that panel.
		hud.retry_activity();
		Assert.Equal(5, GameBean.playerGems);
		Assert.True(MarketControl.instance.p_notEnoughGems.activeSelf);
	}

	[Fact]
	public void ClosingALostActivityLevelAsksThenQuitsToTheLobby()
	{
		ActivityScene.bootAt(day0);
		ActivityMananger a = ActivityScene.activityPanel();
		GameHUD hud = startLevel(a);
		Assert.True(activityEndShown());
		// Closing the end panel first asks: the quit button and its tips show.
		hud.closeActivityEnd();
		Assert.True(hud.b_quitActivity.activeSelf);
		Assert.True(hud.i_quitTips.activeSelf);
		// closeQuit returns to the end panel and its retry.
		hud.closeQuit();
		Assert.True(hud.b_retryActivity.activeSelf);

		hud.closeActivityEnd();
		// quitActivity(false) leaves activity mode and loads the Lobby, which becomes the active
		// scene within 10 s.
		hud.quitActivity(false);
		Assert.False(ActivityMananger.isPlayActivityMode);
		Assert.Equal("Lobby", LoadLevel.sceneName);
		Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby", 10f));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void AWonActivityLevelMovesToTheNextAndContinuesThere()
	{
		ActivityScene.bootAt(day0);
		ActivityMananger a = ActivityScene.activityPanel();
		GameHUD hud = startLevel(a);
		// Guests 0 and 4 order sandwiches, guest 1 a meatball; the others drinks and popcorn.
		serve(FoodItemControl.FoodType.sanmingzhi);
		serve(FoodItemControl.FoodType.wanzi);
		serve(FoodItemControl.FoodType.sanmingzhi);
		// Two sandwiches at 28 and a meatball at 14 make 70, over the target of 62. Each of the
		// three guests may add up to 7 in tips, for at most 91.
		Assert.InRange(hud.earnGolds + hud.tipGolds, 28 + 28 + 14, 28 + 28 + 14 + 3 * 7);	// at the level-2 prices, and a tip of up to 7 each

		Assert.True(activityEndShown());
		Assert.True(hud.b_continueActivity.activeSelf);
		Assert.False(hud.b_retryActivity.activeSelf);
		// The win raises progress_level to 1 and saves it; the day is not yet cleared, so the
		// award state stays 0.
		Assert.Equal(1, ActivityMananger.progress_level);
		Assert.Equal(1, PlayerPrefs.GetInt("progress_level_dwj"));
		Assert.Equal(0, ActivityMananger.getAwardeState());

		// Continue reopens the level panel at level 2, and starting it keeps activity mode on.
		hud.continueActicity();
		Assert.True(a.p_activityLevelInfor.activeSelf);
		Assert.Equal("第2关", a.t_levelName.text);
		a.startGame();
		Assert.True(EngineHost.RunUntil(() => GameHUD.instance && GameHUD.instance != hud, 10f));
		Assert.True(ActivityMananger.isPlayActivityMode);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void AnActivityLevelInShop4PlaysItsKitchenAtUpgradeLevel2()
	{
		ActivityScene.bootAt(new DateTime(2019, 6, 7, 10, 0, 0));	// day index 3: chapter 3, shop 4
		startLevel(ActivityScene.activityPanel(), Shop4Scene.build);
		// Level 2 of the tea machines uses four of them; the first guest's tea sells at the level-2 price.
		Assert.True(EngineHost.RunUntil(() => Shop4Scene.drinks.ponit[3].childCount > 0 && Shop4Scene.fullCup(), 30f));
		Assert.Equal(0, Shop4Scene.drinks.ponit[4].childCount);
		// Serving that cup to the first guest must pay 14.
		LevelScene.firstGuestPaid(LevelScene.serveTheOrder(FoodItemControl.FoodType.shop4_tea, Shop4Scene.fullCup()), 14);
	}

	[Fact]
	public void TheDaysLastLevelWonWithEveryGuestServedLeadsToTheDaysReward()
	{
		ActivityScene.bootAt(day0);
		ActivityMananger a = ActivityScene.activityPanel();
		ActivityScene.rewardPopup();
		// progress_level 4 plays the day's fifth and last level: target 98, every guest must be
		// served, 7 guests.
		ActivityMananger.progress_level = 4;
		GameHUD hud = startLevel(a);
		Assert.Equal(98, GameManager.instance.data_targetGolds);
		Assert.Equal((int)ActivityMananger.gameType.needs, GameManager.gameType);	// every guest must be served
		Assert.Equal(7, GameManager.instance.data_guestMaxNum);		// 6, and one from the decoration

		// Sandwiches, meatballs, colas and popcorn: each guest is served its whole order in turn.
		for (int served = 0; served < 7; served++)
		{
			GuestControl guest = null;
			// Each pass waits up to 60 s for any waiting guest and serves that guest's whole order
			// at once.
			Assert.True(EngineHost.RunUntil(() => guest = Shop1Scene.waiting(g => true), 60f));
			Shop1Scene.serveOrder(guest).touchDown();
		}
		Assert.True(activityEndShown());
		Assert.Equal(7, GameManager.guestCount);
		Assert.True(hud.b_continueActivity.activeSelf);
		// Clearing the fifth level sets progress_level to 5 and marks chapter 0's slot in
		// awardeState_dwj as 1, ready to claim.
		Assert.Equal(5, ActivityMananger.progress_level);
		Assert.Equal(1, ActivityMananger.getAwardeState());		// the day is cleared
		Assert.Equal("[1,0,0,0,0,0]", PlayerPrefs.GetString("awardeState_dwj"));

		// Continue leaves the activity for the Lobby, which opens the activity panel with its reward.
		hud.continueActicity();
		Assert.False(ActivityMananger.isPlayActivityMode);
		Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby", 10f));
		// The panel stays closed until the Lobby is built; one frame after that it opens and
		// offers the reward.
		Assert.False(a.p_activity.activeSelf);
		LobbyScene.build();
		EngineHost.RunFrame();
		Assert.True(a.p_activity.activeSelf);
		Assert.True(a.b_getAwarde.activeSelf);
		Assert.False(a.b_start.activeSelf);
		int gold = GameBean.playerGolds, gems = GameBean.playerGems;
		// Chapter 0's row pays 500 gold and 10 gems, half of chapter 1's row.
		a.getAwarde();
		Assert.Equal(gold + 500, GameBean.playerGolds);		// chapter 0's row
		Assert.Equal(gems + 10, GameBean.playerGems);
		Assert.Empty(EngineHost.exceptions);
	}
}
