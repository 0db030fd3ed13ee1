using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Upgrades, missions, daily sign-in, the lucky wheel, settings and the guides, each through the
/// lobby or the shop screen it is opened from.
/// </summary>
public class MetaTests : IDisposable
{
	// The guides leave GuideManange.isDoGuide set, a static the game keeps; a new run starts without it.
	public void Dispose()
	{
		LobbyScene.teardown();
		GuideManange.isDoGuide = false;
	}

	static LobbyControl lobby { get { return LobbyScene.lobby; } }
	static ShopBean shop0 { get { return GameBean.shopBeans[0]; } }

	/// <summary>A new game with that much gold, its lobby, and the first shop's screen opened from it; returns its PlayerPrefs file.</summary>
	static string bootToFirstShop(int golds)
	{
		string prefs = TestGame.boot();
		GameBean.playerGolds = golds;
		LobbyScene.build();
		LobbyScene.openShop(0);
		return prefs;
	}

	[Fact]
	public void AnUpgradePaysRaisesTheLevelGivesExpAndUpdatesItsTask()
	{
		string prefs = bootToFirstShop(1000);
		ShopInforControl.instance.onClick_showChufang();
		ShopUpgradeControl card = LobbyScene.card("0_1");	// the sandwich
		Assert.Equal("50", card.t_golds.text);

		card.upgrade();
		card.upgrade();

		Assert.Equal(800, GameBean.playerGolds);	// 50 + 150
		Assert.Equal(2, shop0.shopUpgradeList_lv["0_1"]);
		Assert.Equal(5 + 10, GameBean.playerExp);
		Assert.Equal("300", card.t_golds.text);
		Assert.Equal(1, TaskShop.taskShopMissionBeanList["0_16"].state);	// "sandwich to level 2" done
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(800, GameBean.playerGolds);
		Assert.Equal(2, GameBean.shopBeans[0].shopUpgradeList_lv["0_1"]);
	}

	[Fact]
	public void AnUpgradeWithoutEnoughGoldPromptsAndChargesNothing()
	{
		bootToFirstShop(10);
		ShopInforControl.instance.onClick_showChufang();

		LobbyScene.card("0_1").upgrade();

		Assert.True(MarketControl.instance.p_notEnoughCoins.activeSelf);
		Assert.Equal(10, GameBean.playerGolds);
		Assert.Equal(0, shop0.shopUpgradeList_lv["0_1"]);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ADecorationRenovatesForItsTimeOrIsSpedUpAndRaisesItsBonus()
	{
		string prefs = bootToFirstShop(1000);
		ShopInforControl.instance.onClick_showZhuangshi();
		ShopUpgradeControl tips = LobbyScene.card("0_14");		// raises the tip limit
		Assert.Equal(0, GameData.instance.getDecoratePlus(0));

		tips.upgrade();
		Assert.Equal(900, GameBean.playerGolds);
		Assert.Equal(1, shop0.getUpgradeState("0_14").state);
		Assert.Equal(0, shop0.shopUpgradeList_lv["0_14"]);
		Assert.True(tips.b_speedUp.activeSelf);
		Assert.False(tips.b_upgrade.activeSelf);
		Assert.Equal("1", tips.t_gems_speedup.text);	// one gem per started 5 minutes
		int gems = GameBean.playerGems;
		tips.speedUp();
		Assert.Equal(gems - 1, GameBean.playerGems);
		Assert.Equal(0, shop0.getUpgradeState("0_14").state);
		Assert.Equal(1, shop0.shopUpgradeList_lv["0_14"]);
		Assert.Equal(5, GameData.instance.getDecoratePlus(0));
		Assert.True(LobbyScene.restart(prefs));	// closed before any other save
		Assert.Equal(0, shop0.getUpgradeState("0_14").state);
		Assert.Equal(1, shop0.shopUpgradeList_lv["0_14"]);
		LobbyScene.build();
		LobbyScene.openShop(0);
		ShopInforControl.instance.onClick_showZhuangshi();

		ShopUpgradeControl patience = LobbyScene.card("0_15");	// raises guests' patience
		patience.upgrade();
		shop0.getUpgradeState("0_15").upgradeTime = DateTime.Now.AddSeconds(-1);	// its minute has passed
		LobbyScene.wait(1.1f);	// the card's countdown ticks each second
		Assert.Equal(0, shop0.getUpgradeState("0_15").state);
		Assert.Equal(1, shop0.shopUpgradeList_lv["0_15"]);
		Assert.Equal(5, GameData.instance.getDecoratePlus(2));
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));	// the shop's next game
		Assert.Equal(0.05f, GameManager.instance.upperLimitTip);
		Assert.Equal(0.05f, GameManager.instance.upperPatience);
		Assert.Equal(0f, GameManager.instance.upperWaitTime);
	}

	[Fact]
	public void AMissionClaimPaysItsExpAndGoldOnceAndIsSaved()
	{
		string prefs = TestGame.boot();
		TaskShop.updateChapterTask("0_16", 1, false);	// done in play
		LobbyScene.build();
		LobbyScene.openShop(0);
		ShopInforControl.instance.onClick_showTask();
		MissionControl row = ShopInforControl.instance.sv_task.GetChild(0).GetComponent<MissionControl>();
		Assert.True(row.b_get.activeSelf);
		int golds = GameBean.playerGolds, exp = GameBean.playerExp;

		row.getAwards();

		Assert.Equal(golds + 100, GameBean.playerGolds);
		Assert.Equal(exp + 10, GameBean.playerExp);
		Assert.Equal(2, TaskShop.taskShopMissionBeanList["0_16"].state);
		Assert.False(row.b_get.activeSelf);
		Assert.True(row.i_done.activeSelf);
		Assert.Same(row.transform, ShopInforControl.instance.sv_task.GetChild(ShopInforControl.instance.sv_task.childCount - 1));
		LobbyScene.wait(1f);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(golds + 100, GameBean.playerGolds);
		Assert.Equal(2, TaskShop.taskShopMissionBeanList["0_16"].state);
	}

	[Fact]
	public void SignInPaysTheDaysRewardOnceADay()
	{
		string prefs = TestGame.boot();
		LobbyScene.build();
		EngineHost.RunFrames(2);
		Assert.True(TipsManager.instance.p_sign.activeSelf);
		int golds = GameBean.playerGolds;

		LobbyScene.sign.getRewards();

		Assert.Equal(golds + 100, GameBean.playerGolds);	// day 1: 100 gold
		Assert.Equal(1, GameBean.signDay);
		Assert.Equal(1, GameBean.isSignToDay);
		Assert.False(TipsManager.instance.p_sign.activeSelf);
		LobbyScene.wait(1f);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));	// later the same day
		LobbyScene.build();
		EngineHost.RunFrames(2);
		Assert.False(TipsManager.instance.p_sign.activeSelf);
		Assert.Equal(golds + 100, GameBean.playerGolds);

		GameBean.signTime = FrameworkInit.nowTime.AddDays(-1);	// signed yesterday
		GameBean.saveSignData();
		Assert.True(LobbyScene.restart(prefs));
		LobbyScene.build();
		EngineHost.RunFrames(2);
		Assert.True(TipsManager.instance.p_sign.activeSelf);
		LobbyScene.sign.getRewards();
		Assert.Equal(golds + 100 + 200, GameBean.playerGolds);	// day 2: 200 gold
		Assert.Equal(2, GameBean.signDay);
	}

	[Fact]
	public void SignInDoubledByAVideoPaysWhenTheVideoFinishes()
	{
		TestGame.boot();
		LobbyScene.build();
		EngineHost.RunFrames(2);
		int golds = GameBean.playerGolds;

		LobbyScene.sign.getDoubleGold();
		EngineHost.RunFrames(2);
		Assert.Equal(golds, GameBean.playerGolds);
		Assert.Equal(0, GameBean.isSignToDay);

		MarketScene.videoFinishes();

		Assert.Equal(golds + 200, GameBean.playerGolds);
		Assert.Equal(1, GameBean.isSignToDay);
		Assert.False(TipsManager.instance.p_sign.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>The slot under the pointer: the wheel turns 36 degrees per slot (plus up to 15 either way).</summary>
	static int stoppedSlot(AwheelControl wheel)
	{
		Quaternion q = wheel.trans_wheel.localRotation;
		double turned = -2 * Math.Atan2(q.z, q.w) * 180 / Math.PI;
		return (int)Math.Round((((turned % 360) + 360) % 360) / 36) % 10;
	}

	/// <summary>The lucky wheel, opened from the lobby.</summary>
	static AwheelControl openWheel()
	{
		LobbyScene.build();
		EngineHost.RunFrame();
		lobby.showAwheel();
		EngineHost.RunFrames(2);
		return LobbyScene.awheel;
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 5)]
	[InlineData(2, 10)]
	public void TheWheelPaysThePrizeItStopsOnAsItShowsIt(int stake, int rate)
	{
		string prefs = TestGame.boot();
		GameBean.playerGolds = 10000;
		AwheelControl wheel = openWheel();
		Assert.Equal(new[] { "Awheel" }, LobbyScene.added.ToArray());
		wheel.selectRate(stake);
		for (int row = 0; row < 3; row++)	// each stake's odds row lands on a slot of its own
		{
			GameData.awheelOddsList[row].odds = new int[10];
			GameData.awheelOddsList[row].odds[3 + row] = 1000;
		}
		Assert.Equal((400 * rate).ToString(), wheel.t_rollPrice.text);
		Assert.Equal(wheel.t_rollPrice.text, wheel.m_price[0].text);
		foreach (GameObject s in wheel.mSlot)	// item icons show at 0.4, gold and gems at full size
		{
			UnityEngine.UI.Image icon = s.transform.Find("i_icon").GetComponent<UnityEngine.UI.Image>();
			Assert.Equal(Array.IndexOf(wheel.mItem, icon.sprite) > 1 ? 0.4f : 1f, icon.transform.localScale.x);
		}
		int golds = GameBean.playerGolds, gems = GameBean.playerGems;
		int[] props = (int[])GameBean.playerProp.Clone();

		wheel.spin(0);
		Assert.False(wheel.b_close.activeSelf);
		Assert.True(EngineHost.RunUntil(() => wheel.b_close.activeSelf, 10f));

		int slot = stoppedSlot(wheel);
		Assert.Equal(3 + stake, slot);
		int shownType = Array.IndexOf(wheel.mItem, wheel.mSlot[slot].transform.Find("i_icon").GetComponent<UnityEngine.UI.Image>().sprite);
		int shownValue = int.Parse(wheel.t_valuesList[slot].text.Substring(2));
		int[] paid = { GameBean.playerGolds - golds + 400 * rate, GameBean.playerGems - gems,
			GameBean.playerProp[0] - props[0], GameBean.playerProp[1] - props[1], GameBean.playerProp[2] - props[2] };
		for (int type = 0; type < paid.Length; type++)
			Assert.Equal(type == shownType ? shownValue : 0, paid[type]);
		Assert.Equal(slot == 0 ? 0 : 1, GameBean.awheelGetAwradsCount);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(golds - 400 * rate + paid[0], GameBean.playerGolds);
	}

	[Fact]
	public void TheWheelsVideoSpinNeedsAReadyVideo()
	{
		TestGame.boot();
		AwheelControl wheel = openWheel();
		Assert.True(wheel.t_playVideoInfor.activeSelf);	// the free spin is due
		int golds = GameBean.playerGolds;

		wheel.click_playVideo();
		MarketScene.videoFinishes();
		LobbyScene.wait(5f);

		// The desktop player has no rewarded video ready (TRPlatform.HasRewardAd), so the wheel says so
		// and no spin follows.
		Transform tips = TipsManager.instance.transform;
		TipsControl tip = tips.GetChild(tips.childCount - 1).GetComponent<TipsControl>();
		Assert.Equal("视频还没有准备好，请稍后再试。", tip.t_infor.text);
		Assert.Equal(golds, GameBean.playerGolds);
		Assert.Equal(new DateTime(0), GameBean.awheelTimeCountDown);
		Assert.True(wheel.b_close.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>The lobby's settings panel, opened as the player does.</summary>
	static SettingControl openSetting()
	{
		LobbyScene.build();
		EngineHost.RunFrame();
		lobby.showSetting();
		EngineHost.RunFrame();
		return LobbyScene.setting;
	}

	[Fact]
	public void MusicAndSoundSwitchOffAndOnAndAreSaved()
	{
		TestGame.boot();
		SettingControl setting = openSetting();
		Assert.True(MusicControl.instance.c_music.isPlaying);

		setting.changeMusic();
		Assert.False(MusicControl.instance.c_music.isPlaying);
		Assert.True(setting.i_iconMusiceClose.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("isMusicOn", 1));
		setting.changeMusic();
		Assert.True(MusicControl.instance.c_music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("isMusicOn", 0));

		setting.changeSound();
		Assert.Equal(0, GameBean.isSoundOn);
		Assert.True(setting.i_iconSoundClose.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("isSoundOn", 1));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TheLanguageSwitchChangesTextsImagesAndSpineSkins()
	{
		TestGame.boot();
		SettingControl setting = openSetting();
		UnityEngine.UI.Text title = LobbyScene.langText.GetComponent<UnityEngine.UI.Text>();
		Assert.Equal("餐厅", title.text);

		setting.to_english.isOn = true;	// the English tab

		Assert.Equal(1, GameBean.gameLanguage);
		Assert.Equal(1, PlayerPrefs.GetInt("gameLanguage", 0));
		Assert.Equal("Restaurant", title.text);
		Assert.Same(LobbyScene.langImage.spx_en, LobbyScene.langImage.GetComponent<UnityEngine.UI.Image>().sprite);
		Assert.Equal("en", LobbyScene.langSpine.GetComponent<Spine.Unity.SkeletonGraphic>().Skeleton.Skin.Name);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ACdKeyGoesToThePlatformAndPaysNothingByItself()
	{
		TestGame.boot();
		SettingControl setting = openSetting();
		setting.showCDKey();
		int golds = GameBean.playerGolds, gems = GameBean.playerGems;

		setting.useCDKey();	// no code typed: ignored
		Assert.False(SettingControl.isUseCDKey);
		setting.if_cdkey.text = "GIFT2019";
		setting.useCDKey();
		LobbyScene.wait(1f);

		Assert.True(SettingControl.isUseCDKey);
		Assert.Equal(golds, GameBean.playerGolds);
		Assert.Equal(gems, GameBean.playerGems);

		MarketScene.storeAnswers("iap_cdkey");	// the platform accepts the code
		Assert.Equal(golds + 1000, GameBean.playerGolds);
		Assert.Equal(gems + 5, GameBean.playerGems);
		Assert.False(SettingControl.isUseCDKey);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TheLobbyGuideAdvancesStepByStep()
	{
		TestGame.boot();
		FrameworkInit.instance.isShowGuide = true;	// the inspector switch that shows the guides (off by default)
		GuideManange.readGuideSave();
		Assert.Equal(0, GuideManange.guideIndex);
		LobbyScene.build();
		LobbyScene.wait(0.5f);
		GuideLobby guide = GuideLobby.instance;
		Assert.True(guide.gameObject.activeSelf);
		Assert.False(TipsManager.instance.p_sign.activeSelf);	// no sign-in over the guide

		guide.clickBack();	// the whole line at once
		Assert.True(guide.t_talk.text.Length > 10);
		guide.clickBack();
		Assert.Equal(1, GuideManange.guideIndex);
		LobbyScene.wait(0.5f);
		Transform shop1 = lobby.sg_shopList[0].transform.parent;
		Assert.Same(guide.transform, shop1.parent);	// the first shop is lifted over the dark layer
		guide.clickBack();	// a tap while the hint types shows the whole line, and it stays whole
		string line = guide.t_talk.text;
		LobbyScene.wait(0.2f);
		Assert.Equal(line, guide.t_talk.text);

		LobbyScene.openShop(0);
		Assert.Equal(2, GuideManange.guideIndex);	// the shop screen's welcome
		Assert.Same(lobby.contentTransform, shop1.parent);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TheLobbyGuideResumesFromItsSaveAndSavesItsSteps()
	{
		TestGame.boot();
		PlayerPrefs.SetInt("guideIndex", 22);	// saved as step 22 began, before the app was closed
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		Assert.Equal(23, GuideManange.guideIndex);	// steps 22 to 24 resume at 23
		shop0.level_stars[0] = 3;	// the first game was won
		LobbyScene.build();
		LobbyScene.openShop(0);
		LobbyScene.wait(0.5f);
		GuideLobby guide = GuideLobby.instance;
		Transform level2 = ShopInforControl.instance.guide_step23;
		Assert.Same(guide.transform, level2.parent);	// "try the upgrades: tap here to start"

		level2.GetComponent<LevelControl>().startGame();
		Assert.Equal(24, GuideManange.guideIndex);
		Assert.Equal(24, PlayerPrefs.GetInt("guideIndex", 0));
		Assert.Same(ShopInforControl.instance.sw_LevelContent, level2.parent);
		LobbyScene.wait(0.5f);
		Assert.Same(guide.transform, ShopInforControl.instance.guide_step4.parent);	// the start button

		ShopInforControl.instance.onClick_startGame();
		Assert.Equal(25, GuideManange.guideIndex);
		Assert.Equal(25, PlayerPrefs.GetInt("guideIndex", 0));
		Assert.False(GuideManange.isDoGuide);
		Assert.Empty(EngineHost.exceptions);
		GuideManange.readGuideSave();
		Assert.Equal(25, GuideManange.guideIndex);
	}

	/// <summary>The first shop's guide overlay in the Game1 scene, with its targets: the bread seat, the bacon button and the drinks machine.</summary>
	static GuideShop1 guideShop1(Transform root)
	{
		GameObject overlay = GameBoot.obj(root, "GuideShop1", false);
		GuideShop1 guide = overlay.AddComponent<GuideShop1>();
		overlay.AddComponent<UnityEngine.UI.Image>();
		guide.t_talk = GameBoot.make<UnityEngine.UI.Text>(overlay.transform, "t_talk");
		guide.i_talkBack = GameBoot.obj(overlay.transform, "i_talkBack");
		guide.i_finger = GameBoot.obj(overlay.transform, "i_finger");
		guide.anim_finger = guide.i_finger.AddComponent<Animator>();
		guide.trans_mianbao = Shop1Scene.kitchen.group_hanbaoR[0].transform;
		guide.trans_peigenluo = GameBoot.obj(root, "peigenluo").transform;
		guide.guide_drinkM = Shop1Scene.drinks.transform;
		overlay.SetActive(true);
		return guide;
	}

	[Fact]
	public void TheFirstShopsGuideRunsThroughTheFirstLevelAndIsSaved()
	{
		string prefs = TestGame.boot();
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		GuideManange.guideIndex = 5;	// the lobby guide has led to the first level
		GuideShop1 guide = null;
		Assert.True(LevelScene.play(0, 0, (root, prefabs) => {
			FoodPlateControl[] orders = Shop1Scene.build(root, prefabs);
			guide = guideShop1(root);
			return orders;
		}));
		Assert.True(GuideManange.isDoGuide);
		Assert.True(guide.gameObject.activeSelf);	// step 5: a clear overlay until the first guest stands

		Assert.True(EngineHost.RunUntil(() => GuideManange.guideIndex == 6, 30f));
		LobbyScene.wait(0.1f);
		Assert.Same(guide.transform, guide.trans_guest1.parent);	// the guest's order is lifted
		guide.clickBack();	// the whole line at once
		guide.clickBack();
		Assert.Equal(7, GuideManange.guideIndex);
		LobbyScene.wait(0.1f);
		Assert.Same(guide.transform, guide.trans_mianbao.parent);	// "tap here to place the bread"
		Assert.True(guide.i_talkBack.activeSelf);

		Shop1Scene.kitchen.createPeigenPanzi();
		LobbyScene.wait(0.1f);
		Shop1Scene.kitchen.createKaoPeigen();
		Assert.True(EngineHost.RunUntil(() => GuideManange.guideIndex == 10, 30f));	// the bacon is done
		LobbyScene.wait(0.1f);
		FoodPlateControl plate = guide.trans_peigenpan.GetComponent<FoodPlateControl>();
		LevelScene.putOn(guide.trans_peigen.GetComponent<FoodItemControl>(), plate);
		LobbyScene.wait(0.1f);
		LevelScene.serve(plate, LevelScene.waitingGuest());
		Assert.Equal(14, GuideManange.guideIndex);	// "don't forget the money"
		LobbyScene.wait(1.1f);
		guide.trans_golds.GetComponent<GoldControl>().touchDown();
		Assert.True(EngineHost.RunUntil(() => GuideManange.guideIndex == 16, 30f));	// "this customer needs a drink"
		LobbyScene.wait(0.1f);
		guide.clickBack();
		guide.clickBack();
		Assert.True(EngineHost.RunUntil(() => GuideManange.guideIndex == 18, 30f));	// the cup is full
		Shop1Scene.serve(FoodItemControl.FoodType.kele, LevelScene.waitingGuest());
		Assert.Equal(20, GuideManange.guideIndex);	// the lesson is over and saved
		Assert.False(GuideManange.isDoGuide);
		Assert.Equal(2, GameManager.guestCount);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(GameBoot.bootToLobby(prefs));	// a relaunch starts no guide
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		Assert.Equal(20, GuideManange.guideIndex);
		LobbyScene.build();
		LobbyScene.wait(0.5f);
		Assert.False(GuideLobby.instance.gameObject.activeSelf);
		Assert.False(GuideManange.isDoGuide);
	}

	[Fact]
	public void TheFirstShopsBurntFoodHintIsInEnglishForAnEnglishPlayer()
	{
		TestGame.boot();
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		GuideManange.guideIndex = 20;	// the first lesson is done
		GameBean.gameLanguage = 1;
		GuideShop1 guide = null;
		Assert.True(LevelScene.play(0, 0, (root, prefabs) => {
			FoodPlateControl[] orders = Shop1Scene.build(root, prefabs);
			guide = guideShop1(root);
			return orders;
		}));
		guide.trans_rubbish = LevelScene.rubbish.transform;
		Shop1Scene.kitchen.createKaoPeigen();
		Assert.True(EngineHost.RunUntil(() => GuideManange.isDoGuide, 60f));	// the bacon has burnt
		LobbyScene.wait(3f);
		Assert.Equal("Burnt food has to be thrown away.", guide.t_talk.text);
	}
}
