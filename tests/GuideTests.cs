using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop tutorials of shops 2 to 6 (GuideShop2..6): started by GameHUD when a shop's first level
/// opens with the guides on, each advanced through its first lesson by the food controls the player
/// touches, up to the first dish served.
/// </summary>
public class GuideTests : IDisposable
{
	// The guides leave GuideManange.isDoGuide set, a static the game keeps; a new run starts without it.
	public void Dispose()
	{
		GuideManange.isDoGuide = false;
	}

	/// <summary>The lesson is over and saved: the guide is off, its overlay gone, its last step in PlayerPrefs.</summary>
	static void lessonSaved(int step, int index, string key, GameObject overlay)
	{
		Assert.Equal(step, index);
		Assert.False(GuideManange.isDoGuide);
		Assert.False(overlay.activeSelf);
		Assert.Equal(step, PlayerPrefs.GetInt(key, 0));
	}

	/// <summary>A new game with the guides switched on (the inspector switch, off by default), in the shop's first level.</summary>
	static void playFirstLevel(int chapter, LevelScene.ShopBuilder shop)
	{
		TestGame.boot();
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		Assert.True(LevelScene.play(chapter, 0, shop));
		EngineHost.RunFrames(2);
	}

	/// <summary>The guide is on and its overlay shows; taps it twice: the whole line at once, then on.</summary>
	static void lessonStarts(GameObject overlay, Action clickBack)
	{
		Assert.True(GuideManange.isDoGuide);
		Assert.True(overlay.activeSelf);
		clickBack();
		clickBack();
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void TheSecondShopsGuideTeachesThePlateTheMeatAndTheSauce()
	{
		playFirstLevel(1, Shop2Scene.buildWithGuide);
		GuideShop2 guide = Shop2Scene.guide;
		Shop2MakeFoodManager kitchen = Shop2Scene.kitchen;
		Assert.True(kitchen.guide_camera.activeSelf);
		lessonStarts(guide.gameObject, guide.clickBack);
		Assert.Equal(1, GuideManange.guide2Index);
		Assert.Same(guide.transform, kitchen.guide_panziR.parent);	// "tap here to place the plates"

		kitchen.creatPlant();
		EngineHost.RunFrames(2);
		Assert.Equal(2, GuideManange.guide2Index);
		Assert.Same(kitchen.group_canwei[0].transform, guide.trans_panzi.parent);
		Assert.Same(guide.transform, kitchen.guide_kaorouR.parent);	// "tap the beef kebabs"

		kitchen.createBbq();
		EngineHost.RunFrames(2);
		Assert.Equal(3, GuideManange.guide2Index);
		Assert.Same(guide.transform, kitchen.guide_kaoroujiangR.parent);	// "drag the sauce to the plate"

		FoodPlateControl plate = guide.trans_panzi.GetComponent<FoodPlateControl>();
		AccessoriesItemControl sauce = Shop2Scene.bbqSauce;
		sauce.touchDown();
		EngineHost.RunFrames(2);
		Assert.Equal(4, GuideManange.guide2Index);
		Assert.Same(guide.transform, plate.transform.parent);
		sauce.drag();
		plate.enter();
		sauce.touchUp();
		plate.exit();
		lessonSaved(5, GuideManange.guide2Index, "guide2Index", guide.gameObject);	// the lesson is over and saved
		Assert.Same(kitchen.group_canwei[0].transform, plate.transform.parent);
		Assert.Same(kitchen.guide_kaoroujiangR, kitchen.guide_kaoroujiangShaozi.parent);	// the spoon lifted for the drag is back
		Assert.Equal(new[] { false, false, true }, plate.stepState);

		FoodItemControl meat = kitchen.group_bbqM[0].transform.GetChild(0).GetComponent<FoodItemControl>();
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && meat.getFoodState() == 1, 30f));
		EngineHost.RunFrame();
		LevelScene.putOn(meat, plate);
		GoldControl coin = LevelScene.serve(plate, guest);
		LevelScene.firstGuestPaid(coin, 10);
	}
	/// <summary>Drops a dragged item on a plate or the sushi board (its enter and exit) as the touches do, a frame after it is picked up.</summary>
	static void dropOn(Action enter, Action exit, Action touchDown, Action touchUp)
	{
		touchDown();
		EngineHost.RunFrames(2);
		enter();
		touchUp();
		exit();
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void TheThirdShopsGuideTeachesTheCupTheWaffleAndTheFlavourUpToTheSale()
	{
		playFirstLevel(2, Shop3Scene.buildWithGuide);
		GuideShop3 guide = Shop3Scene.guide;
		lessonStarts(guide.gameObject, guide.clickBack);
		LobbyScene.wait(1.1f);	// the step waits a second for the banner to go
		Assert.Equal(1, GuideManange.guide3Index);
		Assert.Same(guide.transform, guide.guide_boxR.parent);	// "tap to place the cup"

		Shop3Scene.kitchen.creatIceBox();
		EngineHost.RunFrames(2);
		Assert.Equal(2, GuideManange.guide3Index);
		FoodPlateControl cup = guide.guide_box.GetComponent<FoodPlateControl>();
		Assert.Same(guide.transform, guide.guide_waffleM.parent);	// "tap the waffle machine"

		Shop3Scene.waffles.touchDown();
		Assert.Equal(3, GuideManange.guide3Index);	// "wait for the waffle"
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => GuideManange.guide3Index == 4 && (guest = LevelScene.waitingGuest()), 30f));
		EngineHost.RunFrames(2);
		IngredientsControl waffle = guide.guide_waffle.GetComponent<IngredientsControl>();
		Assert.Same(guide.transform, waffle.transform.parent);	// "drag the waffle to the cup"

		dropOn(cup.enter, cup.exit, waffle.touchDown, waffle.touchUp);
		Assert.Equal(6, GuideManange.guide3Index);
		Assert.Same(guide.transform, guide.guide_ice1.parent);	// "add the ice cream"
		dropOn(cup.enter, cup.exit, Shop3Scene.flavour.touchDown, Shop3Scene.flavour.touchUp);
		Assert.Equal(8, GuideManange.guide3Index);	// "sell it to the guest"
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, cup.stepState);
		Assert.Same(guest.viewNeedFood.transform, guide.trans_guest1);

		GoldControl coin = LevelScene.serve(cup, guest);
		lessonSaved(10, GuideManange.guide3Index, "guide3Index", guide.gameObject);	// the lesson is over and saved
		LevelScene.firstGuestPaid(coin, 10);
	}
	[Fact]
	public void TheFourthShopsGuideTeachesTheJianbingWithRoastDuckUpToTheSale()
	{
		playFirstLevel(3, Shop4Scene.buildWithGuide);
		GuideShop4 guide = Shop4Scene.guide;
		lessonStarts(guide.gameObject, guide.clickBack);
		LobbyScene.wait(1.1f);
		Assert.Equal(1, GuideManange.guide4Index);
		Assert.Same(guide.transform, guide.guide_boxR.parent);	// "tap to place the jianbing"

		Shop4Scene.kitchen.spawnJianbing();
		EngineHost.RunFrames(2);
		Assert.Equal(2, GuideManange.guide4Index);
		FoodPlateControl box = guide.guide_box.GetComponent<FoodPlateControl>();
		Assert.Same(guide.transform, guide.guide_duckRaw.parent);	// "put a duck in the oven"

		Shop4Scene.oven.spawnDuck();
		EngineHost.RunFrames(2);
		Assert.Equal(3, GuideManange.guide4Index);	// "wait for the roast"
		Assert.Same(guide.transform, guide.guide_DuckM.parent);
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => GuideManange.guide4Index == 4 && (guest = LevelScene.waitingGuest()), 30f));
		EngineHost.RunFrames(2);

		Shop4Scene.oven.touchDown();	// the roast duck goes to the board
		EngineHost.RunFrames(2);
		Assert.Equal(5, GuideManange.guide4Index);
		Assert.Same(guide.transform, guide.guide_DuckCut.parent);	// "cut the duck"
		Shop4Scene.board.touchDown();
		EngineHost.RunFrames(2);
		Assert.Equal(6, GuideManange.guide4Index);
		IngredientsControl duck = guide.guide_duckMeat.GetComponent<IngredientsControl>();
		Assert.Same(guide.transform, duck.transform.parent);	// "put the duck in the jianbing"

		dropOn(box.enter, box.exit, duck.touchDown, duck.touchUp);
		Assert.Equal(8, GuideManange.guide4Index);	// "sell it to the guest"
		Assert.Equal(new[] { true }, box.stepState);
		Assert.Equal(new[] { FoodItemControl.FoodType.shop4_jianbing }, guest.needFoodType);

		GoldControl coin = LevelScene.serve(box, guest);
		lessonSaved(10, GuideManange.guide4Index, "guide4Index", guide.gameObject);	// the lesson is over and saved
		LevelScene.firstGuestPaid(coin, 10);
	}
	[Fact]
	public void TheFifthShopsGuideTeachesTheRiceTheSalmonSushiAndItsPlateUpToTheSale()
	{
		playFirstLevel(4, Shop5Scene.buildWithGuide);
		GuideShop5 guide = Shop5Scene.guide;
		Shop5SushiMakeManager board = Shop5Scene.board;
		lessonStarts(guide.gameObject, guide.clickBack);
		Assert.Equal(1, GuideManange.guide5Index);
		Assert.Same(guide.transform, guide.guide_mifanR.parent);	// the rice cooker

		Shop5Scene.rice.touchDown();
		EngineHost.RunFrames(2);
		Assert.Equal(2, GuideManange.guide5Index);	// "wait for the rice"
		Assert.True(EngineHost.RunUntil(() => GuideManange.guide5Index == 3, 10f));
		EngineHost.RunFrames(2);
		Assert.Same(guide.transform, guide.guide_mifan.parent);	// "drag the rice to the board"

		dropOn(board.enter, board.exit, Shop5Scene.riceStack.touchDown, Shop5Scene.riceStack.touchUp);
		Assert.Equal(5, GuideManange.guide5Index);
		Assert.Same(guide.transform, guide.guide_jiemo.parent);
		dropOn(board.enter, board.exit, Shop5Scene.jiemo.touchDown, Shop5Scene.jiemo.touchUp);
		Assert.Equal(7, GuideManange.guide5Index);
		Assert.Same(guide.transform, guide.guide_sanwenyu.parent);
		dropOn(board.enter, board.exit, Shop5Scene.salmon.touchDown, Shop5Scene.salmon.touchUp);
		Assert.Equal(9, GuideManange.guide5Index);
		Assert.True(board.isDone);
		Assert.Equal(Shop5SushiType.Sanwenyu, board.sushiType);

		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => guest = LevelScene.waitingGuest(), 30f));
		FoodPlateControl plate = guide.guide_shousiPanzi.GetComponent<FoodPlateControl>();
		dropOn(plate.enter, plate.exit, board.touchDown, board.touchUp);
		Assert.Equal(11, GuideManange.guide5Index);	// "sell it to the guest"
		Assert.Equal(new[] { true, false, false, false, false }, plate.stepState);

		GoldControl coin = LevelScene.serve(plate, guest);
		lessonSaved(13, GuideManange.guide5Index, "guide5Index", guide.gameObject);	// the lesson is over and saved
		LevelScene.firstGuestPaid(coin, 10);
	}
	[Fact]
	public void InTheFifthShopsTorchLessonTheGrilledEelPutsTheTorchAwayWithItsSoundOff()
	{
		Assert.True(LevelScene.playInNewGame(4, 24, Shop5Scene.buildWithGuide));
		Shop5SushiMakeManager board = Shop5Scene.board;
		Shop5KaoqiangControl torch = Shop5Scene.torch;
		Shop5Scene.rice.touchDown();
		Assert.True(EngineHost.RunUntil(() => Shop5Scene.riceStack.i_itemList[0].activeSelf, 10f));
		dropOn(board.enter, board.exit, Shop5Scene.riceStack.touchDown, Shop5Scene.riceStack.touchUp);
		dropOn(board.enter, board.exit, Shop5Scene.eel.touchDown, Shop5Scene.eel.touchUp);
		dropOn(board.enter, board.exit, Shop5Scene.yolkSauce.touchDown, Shop5Scene.yolkSauce.touchUp);
		GuideShop5 guide = Shop5Scene.guide;
		guide.guide_kaoqiang = torch.transform;
		GuideManange.isDoGuide = true;			// the lesson at its "drag the torch" step
		GuideManange.guide5Index = 32;
		guide.gameObject.SetActive(true);
		GameHUD.instance.StartCoroutine(guide.doGuideStep());
		EngineHost.RunFrames(2);

		torch.touchDown();
		board.enter();
		Assert.True(EngineHost.RunUntil(() => board.isDone, 10f));	// grilled: the guide puts the torch away
		Assert.Equal(34, GuideManange.guide5Index);
		Assert.True(torch.img_kaoqiang.activeSelf);
		Assert.False(torch.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(EngineHost.exceptions);
	}
	[Fact]
	public void TheSixthShopsGuideTeachesThePineappleMachineThenItsPineappleIsSold()
	{
		playFirstLevel(5, Shop6Scene.buildWithGuide);
		GuideShop6 guide = Shop6Scene.guide;
		lessonStarts(guide.gameObject, guide.clickBack);
		Assert.Equal(1, GuideManange.guide6Index);
		Assert.Same(guide.transform, guide.guide_boluo.parent);	// "tap here for pineapple"

		Shop6Scene.machine.startWorking();
		lessonSaved(2, GuideManange.guide6Index, "guide6Index", guide.gameObject);	// the lesson is over and saved
		Assert.Same(LevelScene.root, guide.guide_boluo.parent);

		Transform slot = Shop6Scene.machine.group_canwei_boluorou[0].transform;
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => slot.childCount > 0 && (guest = LevelScene.waitingGuest()), 30f));
		EngineHost.RunFrame();
		GoldControl coin = LevelScene.serve(slot.GetChild(0).GetComponent<FoodPlateControl>(), guest);
		LevelScene.firstGuestPaid(coin, 10);
	}
	[Fact]
	public void TheSixthShopsShrimpLessonLiftsTheShrimpAgainWhenItsHintIsTappedAfterAMissedDrop()
	{
		TestGame.boot();
		FrameworkInit.instance.isShowGuide = true;
		GuideManange.readGuideSave();
		GuideManange.guide6Index = 14;	// the grilled shrimp lesson of level 13
		for (int i = 0; i < 12; i++) GameBean.shopBeans[5].level_stars[i] = 3;
		Assert.True(LevelScene.play(5, 12, Shop6Scene.buildWithGuide));
		LobbyScene.wait(0.4f);
		Transform shrimp = Shop6Scene.shrimp.transform;
		Assert.Same(Shop6Scene.guide.transform, shrimp.parent);	// "drag the shrimp to the grill"

		Shop6Scene.shrimp.touchDown();
		EngineHost.RunFrames(2);
		Shop6Scene.shrimp.touchUp();	// dropped on nothing: the guide steps back to 14
		EngineHost.RunFrames(2);
		Assert.Equal(14, GuideManange.guide6Index);
		Shop6Scene.guide.clickBack();	// the whole line at once, within the step's 0.2 s wait
		LobbyScene.wait(0.4f);
		Assert.Same(Shop6Scene.guide.transform, shrimp.parent);
	}
}
