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
		Assert.True(EngineHost.RunUntil(() => (guest = Shop2Scene.waitingGuest()) && station.pointList[1].childCount > 0, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop2_shenghao }, guest.needFoodType);
		Assert.Equal(0, station.pointList[2].childCount);		// two oysters at the station's first level

		GoldControl coin = Shop2Scene.serve(station.pointList[0].GetChild(0).GetComponent<FoodPlateControl>(), guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(0, hud.earnGolds);
		coin.touchDown();
		EngineHost.RunFrame();
		Assert.Equal(10, hud.earnGolds);						// the oyster's price at level 0
		Assert.InRange(hud.tipGolds, 3, 7);
		Assert.Equal(8, hud.exp);								// 36 exp over 5 dishes, rounded up
		Assert.Empty(EngineHost.exceptions);
	}
}
