using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing level 1 of shop 1 (chapter 0): serving guests, the coins, the end of the round and props.</summary>
public class LevelTests
{
	static Shop1MakeFoodManager kitchen { get { return Shop1Scene.kitchen; } }

	/// <summary>A bacon done on one of the two grills the shop has at its first level.</summary>
	static FoodItemControl cookedBacon()
	{
		for (int i = 0; i < 2; i++)
		{
			Transform grill = kitchen.group_peigenM[i].transform;
			if (grill.childCount > 0 && grill.GetChild(0).GetComponent<FoodItemControl>().getFoodState() == 1)
				return grill.GetChild(0).GetComponent<FoodItemControl>();
		}
		return null;
	}

	/// <summary>Presses the grill button while one of the two grills is free.</summary>
	static void keepGrilling()
	{
		if (kitchen.group_peigenM[0].transform.childCount == 0 || kitchen.group_peigenM[1].transform.childCount == 0)
			kitchen.createKaoPeigen();
	}

	/// <summary>Puts the bacon on a new sandwich plate and drags the plate onto the guest, as the touches do; returns the coin.</summary>
	static GoldControl serve(GuestControl guest, FoodItemControl bacon)
	{
		kitchen.createPeigenPanzi();
		EngineHost.RunFrame();
		FoodPlateControl plate = kitchen.group_hanbaoR[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		LevelScene.putOn(bacon, plate);
		Assert.True(plate.stepState[0]);
		return LevelScene.serve(plate, guest);
	}

	/// <summary>Serves every guest its order as it comes and takes each coin at once.</summary>
	internal static void playWell(int guests)
	{
		for (int served = 0; served < guests; served++)
		{
			GuestControl guest = null;
			Assert.True(EngineHost.RunUntil(() => guest = LevelScene.waitingGuest(), 30f));
			Shop1Scene.serveOrder(guest).touchDown();
		}
	}

	static bool endShown()
	{
		return EngineHost.RunUntil(() => GameHUD.instance.p_end.activeSelf && GameHUD.instance.view_endButton.activeSelf, 60f);
	}

	[Fact]
	public void AGuestServedItsOrderPaysACoinThatCountsWhenTaken()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		GameHUD hud = GameHUD.instance;
		Assert.Equal("39", hud.t_tagertValue.text);
		Assert.Equal("3", hud.t_lastPeopleNum.text);

		GuestControl guest = null;
		FoodItemControl bacon = null;
		Assert.True(EngineHost.RunUntil(() => { keepGrilling(); guest = LevelScene.waitingGuest(); bacon = cookedBacon(); return guest && bacon; }, 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.sanmingzhi }, guest.needFoodType);
		GoldControl coin = serve(guest, bacon);

		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop1MakeFoodManager.salePeigenCount);	// the sale reached the kitchen's burst task
		Assert.Equal(0, hud.earnGolds);							// nothing counts before the coin is taken

		LevelScene.takeCoin(coin, 20);							// the plate's and the bacon's prices at level 0: 10 + 10
		Assert.False(coin);
		Assert.InRange(hud.tipGolds, 0, 7);
		Assert.Equal(7, hud.exp);								// 20 exp over 3 dishes, rounded up
		Assert.Equal(7, GameBean.playerExp);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ALevelEndingWithItsTargetMetSavesItsStarsAndPaysGoldAndExp()
	{
		string prefs = TestGame.boot();
		int golds = GameBean.playerGolds;
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		GameHUD hud = GameHUD.instance;

		playWell(3);
		Assert.True(hud.earnGolds + hud.tipGolds >= GameManager.instance.data_targetGolds);
		Assert.True(endShown());		// the star animation's Complete showed the awards and the buttons

		Assert.True(hud.view_win.activeSelf);
		Assert.Equal("关卡 1 完成", hud.t_complete.text);
		Assert.Equal(3, GameBean.shopBeans[0].level_stars[0]);
		Assert.Equal(golds + hud.earnGolds + hud.tipGolds, GameBean.playerGolds);
		Assert.Equal(21, GameBean.playerExp);

		hud.contineGame();
		Assert.Equal("Lobby", LoadLevel.sceneName);
		Assert.Equal("ShopInforHUD", LoadLevel.addSceneName);
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 10f));

		Assert.Empty(EngineHost.exceptions);
		int paid = GameBean.playerGolds;
		Assert.True(GameBoot.bootToLobby(prefs));		// the saved game keeps the result
		Assert.Equal(3, GameBean.shopBeans[0].level_stars[0]);
		Assert.Equal(paid, GameBean.playerGolds);
		Assert.Equal(21, GameBean.playerExp);
	}

	[Fact]
	public void ALevelEndingUnderItsTargetIsALossWithNoStars()
	{
		TestGame.boot();
		int golds = GameBean.playerGolds;
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		GameHUD hud = GameHUD.instance;

		Assert.True(endShown());		// nobody served: the guests leave and the round ends
		Assert.True(hud.view_fail.activeSelf);
		Assert.False(hud.view_win.activeSelf);
		Assert.Equal("关卡 1 失败", hud.t_complete.text);
		Assert.Equal("0/3", hud.t_guestes.text);
		Assert.Equal(0, GameBean.shopBeans[0].level_stars[0]);
		Assert.Equal(golds, GameBean.playerGolds);

		hud.retry();
		Assert.True(EngineHost.RunUntil(() => GameHUD.instance && GameHUD.instance != hud && SceneManager.GetActiveScene().name == "Game1", 10f));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ALockedPropsWindowOffersNoVideo()
	{
		TestGame.boot();
		GameBean.playerLv = 1;			// player level 2: prop 0 open, prop 1 locked
		GameBean.playerProp[0] = 0;
		PropManager props = GameBoot.make<PropManager>(GameBoot.root.transform, "PropManager");	// goes at the next boot
		Transform w = (props.p_buyProp = GameBoot.obj(props.transform, "p_buyProp")).transform;
		props.b_buyItem = GameBoot.obj(w, "b_buyItem");
		props.view_unlockItemInfor = GameBoot.obj(w, "view_unlockItemInfor");
		props.b_playVideo = GameBoot.make<UnityEngine.UI.Image>(w, "b_playVideo").gameObject;
		props.i_propIcon = GameBoot.make<UnityEngine.UI.Image>(w, "i_propIcon");
		props.sp_propIcon = LevelScene.sprites("prop", 3);
		props.t_propName = GameBoot.make<UnityEngine.UI.Text>(w, "t_propName");
		props.t_propInfor = GameBoot.make<UnityEngine.UI.Text>(w, "t_propInfor");
		props.t_price = GameBoot.make<UnityEngine.UI.Text>(w, "t_price");
		props.t_unlockItemInfor = GameBoot.make<UnityEngine.UI.Text>(w, "t_unlockItemInfor");
		props.i_resIocn = new[] { GameBoot.obj(w, "gold"), GameBoot.obj(w, "gem") };
		PropControl open = LevelScene.prop(props.transform, 0), locked = LevelScene.prop(props.transform, 1);
		EngineHost.RunFrame();

		open.selectProp();				// none left: its price window, with the video offer
		Assert.True(props.b_playVideo.activeSelf);
		props.closeBuyProp();
		locked.selectProp();
		Assert.True(props.view_unlockItemInfor.activeSelf);
		Assert.False(props.b_playVideo.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void APropUsedInALevelIsSpent()
	{
		string prefs = TestGame.boot();
		GameBean.playerLv = 1;			// player level 2 unlocks prop 0, no burning
		LevelScene.select(0, 0, Shop1Scene.build);
		PropControl slot = LevelScene.prop(null, 0);
		EngineHost.RunFrame();
		slot.selectProp();
		Assert.True(PropManager.selectPropList[0]);
		Assert.True(slot.i_select.activeSelf);

		Assert.True(LevelScene.start());
		Assert.True(GameHUD.instance.itemEffList[0].activeSelf);
		kitchen.createKaoPeigen();
		LobbyScene.wait(20f);		// done at 5 s, it would burn 12 s later
		Assert.Equal(1, kitchen.group_peigenM[0].transform.GetChild(0).GetComponent<FoodItemControl>().getFoodState());

		Assert.True(endShown());
		Assert.Equal(new[] { 2, 3, 3 }, GameBean.playerProp);
		Assert.Empty(EngineHost.exceptions);
		Assert.True(GameBoot.bootToLobby(prefs));
		Assert.Equal(new[] { 2, 3, 3 }, GameBean.playerProp);
	}

	[Fact]
	public void FoodThrownInTheBinCostsHalfItsPrice()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		playWell(1);
		GameHUD hud = GameHUD.instance;
		int earned = hud.earnGolds + hud.tipGolds;
		Assert.True(EngineHost.RunUntil(() => !GameManager.instance.tempGuest, 30f));	// the served guest has left
		FoodItemControl bacon = null;
		Assert.True(EngineHost.RunUntil(() => { keepGrilling(); return bacon = cookedBacon(); }, 30f));
		kitchen.createPeigenPanzi();
		EngineHost.RunFrame();
		FoodPlateControl plate = kitchen.group_hanbaoR[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		LevelScene.putOn(bacon, plate);
		int price = plate.getPrice();

		LevelScene.bin(plate);

		Assert.Equal(earned - price / 2, hud.earnGolds + hud.tipGolds);
		Assert.Null(GameManager.instance.tempRubbish);
		Assert.Equal(1, TaskShop.taskAchievementBeanList["task_75"].value);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void PauseStopsTheClockAndTheBackKeyResumesIt()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(0, 0, Shop1Scene.build));
		GameHUD hud = GameHUD.instance;
		hud.showPause();
		string paused = hud.t_cutTime.text;
		EngineHost.RunFrames(300);
		Assert.Equal(paused, hud.t_cutTime.text);
		Assert.Equal(0f, Time.timeScale);

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.False(hud.p_pause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(EngineHost.RunUntil(() => hud.t_cutTime.text != paused, 3f));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void PopcornAndAColaServedToTheGuestsWhoOrderedThemPayTheirCoins()
	{
		Assert.True(LevelScene.playInNewGame(0, 10, Shop1Scene.build));	// ten levels played: the popcorn machine is open
		GameHUD hud = GameHUD.instance;
		Assert.True(Shop1Scene.popcorn.gameObject.activeSelf);

		// Guest 0 orders a cola: the machine fills its two cups by itself.
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => guest = Shop1Scene.waiting(g => g.needFoodType[0] == FoodItemControl.FoodType.kele), 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.kele }, guest.needFoodType);
		GoldControl coin = Shop1Scene.serve(FoodItemControl.FoodType.kele, guest);
		Assert.Equal(1, Shop1MakeFoodManager.saleKeleCount);
		Assert.Equal(0, Shop1Scene.drinks.ponit[0].GetChild(0).GetComponent<DrinksControl>().state);	// a new cup is filling
		LevelScene.takeCoin(coin, 10);				// the cola's price at level 0

		// Guest 1 orders popcorn: a press runs the machine, which then fills its points.
		Assert.True(EngineHost.RunUntil(() => guest = Shop1Scene.waiting(g => g.needFoodType[0] == FoodItemControl.FoodType.baomihua), 30f));
		Assert.Null(Shop1Scene.readyPopcorn());
		Shop1Scene.popcorn.touchDown();
		Assert.True(EngineHost.RunUntil(() => Shop1Scene.readyPopcorn(), 10f));
		EngineHost.RunFrame();
		Assert.Equal(2, Shop1Scene.popcorn.pointList.Count(p => p.childCount > 0));	// two bags at level 0
		coin = LevelScene.serve(Shop1Scene.readyPopcorn(), guest);
		Assert.Equal(1, Shop1MakeFoodManager.salePopcornCount);
		LevelScene.takeCoin(coin, 20);				// and the popcorn's
		Assert.Equal(2, GameManager.guestCount);

		int sold = Shop1MakeFoodManager.saleKeleCount;
		LevelScene.bin(Shop1Scene.readyDrink());		// a cola thrown away is no sale
		Assert.Equal(sold, Shop1MakeFoodManager.saleKeleCount);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ASandwichWithTheToppingPutOnIsServedToTheGuestWhoOrderedItAndPaysForTheTopping()
	{
		TestGame.boot();
		for (int i = 0; i < 4; i++) GameBean.shopBeans[0].level_stars[i] = 3;	// four levels played: the topping is open
		GameBean.shopBeans[0].shopUpgradeList_lv["0_13"] = 1;					// and upgraded once
		Assert.True(LevelScene.play(0, 4, Shop1Scene.build));
		AccessoriesItemControl topping = Shop1Scene.topping;
		Transform home = topping.transform.parent;
		Assert.True(home.gameObject.activeSelf);
		Assert.False(topping.link_Lock.activeSelf);

		// The level's first guest orders a sandwich with the topping.
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => guest = Shop1Scene.waiting(g => g.needFoodType.Length == 1 && g.needFoodType[0] == FoodItemControl.FoodType.sanmingzhi), 30f));
		kitchen.createKaoPeigen();
		FoodItemControl bacon = null;
		Assert.True(EngineHost.RunUntil(() => bacon = cookedBacon(), 10f));
		kitchen.createPeigenPanzi();
		EngineHost.RunFrame();
		FoodPlateControl plate = kitchen.group_hanbaoR[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		LevelScene.putOn(bacon, plate);

		// Without the topping the guest refuses the sandwich: it goes back to its seat.
		Assert.Null(LevelScene.serve(plate, guest));
		Assert.Same(kitchen.group_hanbaoR[0].transform, plate.transform.parent);
		Assert.Equal(0, GameManager.guestCount);

		Shop1Scene.addTopping(plate);
		Assert.Equal(new[] { true, true }, plate.stepState);
		Assert.Same(home, topping.transform.parent);			// the topping is back in its place

		GoldControl coin = LevelScene.serve(plate, guest);
		LevelScene.firstGuestPaid(coin, 32);							// plate and bacon at level 0, the topping at level 1: 10 + 10 + 12
	}
}
