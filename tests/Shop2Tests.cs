using UnityEngine;
using Xunit;

/// <summary>Shop 2 (chapter 1): a dish made at its own station and served.</summary>
public class Shop2Tests
{
	[Fact]
	public void OystersFromTheStationAreServedToTheGuestWhoOrderedThemAndTheCoinCounts()
	{
		Assert.True(LevelScene.playInNewGame(1, 8, Shop2Scene.build));	// played up to level 9
		GameHUD hud = GameHUD.instance;
		OysterManager station = Shop2Scene.oysters;
		Assert.True(station.gameObject.activeSelf);

		station.touchDown();
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && station.pointList[1].childCount > 0, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop2_shenghao }, guest.needFoodType);
		Assert.Equal(0, station.pointList[2].childCount);		// two oysters at the station's first level

		GoldControl coin = LevelScene.serve(station.pointList[0].GetChild(0).GetComponent<FoodPlateControl>(), guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop2MakeFoodManager.saleShenghaoCount);	// the sale reached the kitchen's burst task
		Assert.Equal(0, hud.earnGolds);
		LevelScene.takeCoin(coin, 10);							// the oyster's price at level 0
		Assert.InRange(hud.tipGolds, 3, 7);
		Assert.Equal(8, hud.exp);								// 36 exp over 5 dishes, rounded up
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void GrilledMeatPutOnAPlateIsServedToTheGuestWhoOrderedThePlate()
	{
		TestGame.boot();
		GameBean.shopBeans[1].level_stars[0] = 3;
		Assert.True(LevelScene.play(1, 1, Shop2Scene.build));
		Shop2MakeFoodManager kitchen = Shop2Scene.kitchen;
		kitchen.createBbq();
		kitchen.creatPlant();
		FoodItemControl meat = kitchen.group_bbqM[0].transform.GetChild(0).GetComponent<FoodItemControl>();
		FoodPlateControl plate = kitchen.group_canwei[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && meat.getFoodState() == 1, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop_plate }, guest.needFoodType);

		LevelScene.putOn(meat, plate);
		Assert.Equal(new[] { true, false }, plate.stepState);	// the meat's part; the sausage's stays empty

		GoldControl coin = LevelScene.serve(plate, guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop2MakeFoodManager.saleKaorouCount);
		LevelScene.takeCoin(coin, 10);							// the plate's price at level 0
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>A guest who has arrived and shows an order with that dish.</summary>
	static GuestControl guestWanting(FoodItemControl.FoodType type)
	{
		foreach (Transform spot in GuestManager.instance.guestsList)
		{
			GuestControl g = spot.childCount > 0 ? spot.GetChild(0).GetComponent<GuestControl>() : null;
			if (g && g.viewNeedFood.activeSelf && System.Array.IndexOf(g.needFoodType, type) >= 0) return g;
		}
		return null;
	}

	[Fact]
	public void ChipsAndASausagePlateAreServedToTheGuestWhoOrderedBoth()
	{
		Assert.True(LevelScene.playInNewGame(1, 9, Shop2Scene.build));	// played up to level 10
		Shop2MakeFoodManager kitchen = Shop2Scene.kitchen;
		ChipsManager station = Shop2Scene.chips;
		Assert.True(station.gameObject.activeSelf);
		station.touchDown();									// the fryer starts
		kitchen.createSausage();
		kitchen.creatPlant();
		FoodItemControl sausage = kitchen.group_sausageM[0].transform.GetChild(0).GetComponent<FoodItemControl>();
		FoodPlateControl plate = kitchen.group_canwei[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		Assert.True(EngineHost.RunUntil(() => sausage.getFoodState() == 1 && LevelScene.field<int>(station, "state") == 1, 30f));

		station.touchDown();									// the chips are taken out
		LevelScene.putOn(sausage, plate);
		Assert.Equal(new[] { false, true }, plate.stepState);	// the sausage's part, not the meat's
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = guestWanting(FoodItemControl.FoodType.shop2_chip)) && station.pointList[0].childCount > 0, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop2_chip, FoodItemControl.FoodType.shop_plate }, guest.needFoodType);
		Assert.Equal(1, station.pointList[1].childCount);		// two portions a batch at the fryer's first level
		Assert.Equal(0, station.pointList[2].childCount);

		Assert.Null(LevelScene.serve(station.pointList[0].GetChild(0).GetComponent<FoodPlateControl>(), guest));
		GoldControl coin = LevelScene.serve(plate, guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop2MakeFoodManager.saleChipCount);		// the chips reached the kitchen's burst task
		Assert.Equal(0, Shop2MakeFoodManager.saleKaorouCount);	// a sausage plate is no grilled-meat sale
		LevelScene.takeCoin(coin, 20);							// chips and plate, 10 each at level 0
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void BurntChipsDraggedIntoTheBinCostTenAndFreeTheFryer()
	{
		Assert.True(LevelScene.playInNewGame(1, 9, Shop2Scene.build));
		ChipsManager station = Shop2Scene.chips;
		station.touchDown();
		Assert.True(EngineHost.RunUntil(() => LevelScene.field<int>(station, "state") == 2, 30f));	// done at 5 s, burnt 12 s later
		Assert.Equal(1, TaskShop.taskAchievementBeanList["task_80"].value);

		station.touchDown();
		Assert.True(station.mRectTransform.gameObject.activeSelf);	// the burnt chips follow the finger
		station.drag();
		LevelScene.rubbish.enter();
		station.touchUp();
		EngineHost.RunFrame();
		Transform tips = TipsManager.instance.transform;
		Assert.Equal("-10", tips.GetChild(tips.childCount - 1).GetComponent<DeductGoldControl>().t_num.text);
		Assert.Equal(0, GameHUD.instance.earnGolds);			// nothing earned yet, and it stays at 0
		Assert.Equal(-1, LevelScene.field<int>(station, "state"));
		Assert.Equal(station.transform, station.mRectTransform.parent);
		Assert.False(station.mRectTransform.gameObject.activeSelf);
		Assert.Equal(0, station.pointList[0].childCount);		// nothing came out
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ChipsTakenOutBeforeTheyBurnLeaveTheNextBatchItsFullTimeToBurn()
	{
		Assert.True(LevelScene.playInNewGame(1, 9, Shop2Scene.build));
		ChipsManager station = Shop2Scene.chips;
		station.touchDown();
		Assert.True(EngineHost.RunUntil(() => LevelScene.field<int>(station, "state") == 1, 30f));
		EngineHost.RunFrames(10 * 60);							// 10 of the 12 s before they burn
		station.touchDown();									// taken out
		station.touchDown();									// the next batch
		Assert.True(EngineHost.RunUntil(() => LevelScene.field<int>(station, "state") == 1, 30f));
		EngineHost.RunFrames(11 * 60);
		Assert.Equal(1, LevelScene.field<int>(station, "state"));	// still waiting to be taken out
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void BeerFromTheTapIsServedToTheGuestWhoOrderedItAndTheTapRefills()
	{
		Assert.True(LevelScene.playInNewGame(1, 3, Shop2Scene.build));	// played up to level 4
		BeerManager taps = Shop2Scene.beer;
		Assert.Equal("beer_0", taps.img_list[1].sprite.name);	// two taps at level 0, with the level's look
		Assert.Null(taps.img_list[2].sprite);
		DrinksControl beer = null;
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && taps.ponit[0].childCount > 0 && (beer = taps.ponit[0].GetChild(0).GetComponent<DrinksControl>()).state == 1, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop2_beer }, guest.needFoodType);
		Assert.Equal(1, taps.ponit[1].childCount);

		GoldControl coin = LevelScene.serve(beer, guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop2MakeFoodManager.saleBeerCount);	// the sale reached the kitchen's burst task
		Assert.Equal(1, TaskShop.taskAchievementBeanList["task_32"].value);
		Assert.False(beer);
		Assert.Equal(0, taps.ponit[0].GetChild(0).GetComponent<DrinksControl>().state);	// a new glass is filling
		LevelScene.takeCoin(coin, 10);							// the beer's price at level 0
		Assert.Empty(EngineHost.exceptions);
	}
}
