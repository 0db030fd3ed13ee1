using UnityEngine;
using Xunit;

/// <summary>Shop 3 (chapter 2): a dish made at its own machine and served.</summary>
public class Shop3Tests
{
	[Fact]
	public void CandyFlossSpunFromSugarIsServedToTheGuestWhoOrderedItAndTheCoinCounts()
	{
		Assert.True(LevelScene.playInNewGame(2, 8, Shop3Scene.build));	// played up to level 9
		GameHUD hud = GameHUD.instance;
		CottonCandyManager machine = Shop3Scene.machine;
		CottonCandyControl sugar = Shop3Scene.sugars[0];
		Assert.True(machine.gameObject.activeSelf);

		// The yellow sugar dragged onto the machine starts a batch.
		sugar.touchDown();
		sugar.drag();
		machine.pointEnter();
		sugar.touchUp();
		machine.pointUpExit();
		Assert.Equal("sugar_slot", sugar.transform.parent.name);		// the sugar goes back to its slot

		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && machine.pointList[0].childCount > 0, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop3_candy_yellow }, guest.needFoodType);
		FoodPlateControl candy = machine.pointList[0].GetChild(0).GetComponent<FoodPlateControl>();
		Assert.Equal(FoodItemControl.FoodType.shop3_candy_yellow, candy.foodType);
		Assert.Equal(0, machine.pointList[1].childCount);		// one candy floss a batch

		GoldControl coin = LevelScene.serve(candy, guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop3MakeFoodManager.saleCandyCount);	// the sale reached the kitchen's burst task
		Assert.Equal(0, hud.earnGolds);
		LevelScene.takeCoin(coin, 10);							// the candy floss's price at level 0
		Assert.InRange(hud.tipGolds, 3, 7);
		Assert.Equal(8, hud.exp);								// 36 exp over 5 dishes, rounded up
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>Drops a dragged item on the cup as the touches do.</summary>
	static void intoCup(FoodPlateControl cup, System.Action touchDown, System.Action touchUp)
	{
		touchDown();
		cup.enter();
		touchUp();
		cup.exit();
	}

	[Fact]
	public void AWaffleWithOneFlavourIsServedToTheGuestWhoOrderedIceCream()
	{
		TestGame.boot();
		GameBean.shopBeans[2].level_stars[0] = 3;
		Assert.True(LevelScene.play(2, 1, Shop3Scene.build));
		Shop3Scene.kitchen.creatIceBox();
		Shop3Scene.waffles.touchDown();
		Transform point = Shop3Scene.waffles.pointList[0];
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && point.childCount > 0, 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop3_IceCream }, guest.needFoodType);

		FoodPlateControl cup = Shop3Scene.kitchen.group_canwei[0].transform.GetChild(0).GetComponent<FoodPlateControl>();
		IngredientsControl waffle = point.GetChild(0).GetComponent<IngredientsControl>();
		intoCup(cup, waffle.touchDown, waffle.touchUp);
		intoCup(cup, Shop3Scene.flavour.touchDown, Shop3Scene.flavour.touchUp);
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, cup.stepState);

		GoldControl coin = LevelScene.serve(cup, guest);
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop3MakeFoodManager.saleIceCreamCount);
		LevelScene.takeCoin(coin, 10);							// the ice cream's price at level 0
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void AnOrangeAMaskAndAStrawHatFromTheShelfAreServedToTheGuestWhoOrderedThemAll()
	{
		Assert.True(LevelScene.playInNewGame(2, 3, Shop3Scene.build));	// played up to level 4
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => guest = LevelScene.waitingGuest(), 30f));
		EngineHost.RunFrame();
		Assert.Equal(new[] { FoodItemControl.FoodType.shop3_orange, FoodItemControl.FoodType.shop3_mask, FoodItemControl.FoodType.shop3_strawhat }, guest.needFoodType);

		GoldControl coin = null;
		foreach (ShopItemManager item in Shop3Scene.shelf)
		{
			coin = LevelScene.serve(item, guest);
			Assert.Equal(item.transform, item.targetRectTransform.parent);	// the shelf keeps its item
			Assert.False(item.targetRectTransform.gameObject.activeSelf);
		}
		Assert.Equal(1, GameManager.guestCount);
		Assert.Equal(1, Shop3MakeFoodManager.saleOrangeCount);	// the orange reached the kitchen's burst task
		foreach (string task in new[] { "2_3", "2_8", "2_9" })		// orange, mask, straw hat chapter tasks
			Assert.Equal(1, TaskShop.taskShopMissionBeanList[task].value);
		LevelScene.takeCoin(coin, 30);							// 10 each at level 0
		Assert.Empty(EngineHost.exceptions);
	}
}
