using UnityEngine;
using Xunit;

/// <summary>Shop 2 (chapter 1): a dish made at its own station and served.</summary>
public class Shop2Tests
{
	[Fact]
	public void OystersFromTheStationAreServedToTheGuestWhoOrderedThemAndTheCoinCounts()
	{
		TestGame.boot();
		for (int i = 0; i < 8; i++) GameBean.shopBeans[1].level_stars[i] = 3;	// played up to level 9
		Assert.True(LevelScene.play(1, 8, Shop2Scene.build));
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
}
