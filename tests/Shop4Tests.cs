using UnityEngine;
using Xunit;

/// <summary>
/// Shop 4 (chapter 3): tea from the machines at its second level (the first plays the shop's
/// tutorial, GuideShop4), a duck jianbing at level 4 and noodles with sauce at level 11.
/// </summary>
public class Shop4Tests
{
	[Fact]
	public void ATeaFromTheMachineServedToAGuestPaysItsPrice()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(3, 1, Shop4Scene.build));
		GuestControl guest = null;
		Shop4DrinksControl tea = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && (tea = Shop4Scene.fullCup()), 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.shop4_tea }, guest.needFoodType);
		Transform point = tea.transform.parent;

		GoldControl coin = LevelScene.serve(tea, guest);
		Assert.False(tea);
		Assert.Equal(1, Shop4MakeFoodManager.saleTeaCount);		// the sale reached the kitchen's burst task
		Assert.Equal(0, point.GetChild(0).GetComponent<Shop4DrinksControl>().state);	// a new cup is filling
		LevelScene.firstGuestPaid(coin, 10);		// the tea's price at upgrade level 0

		Assert.True(EngineHost.RunUntil(() => tea = Shop4Scene.fullCup(), 30f));
		int sold = Shop4MakeFoodManager.saleTeaCount;
		LevelScene.bin(tea);					// a tea thrown away is no sale
		Assert.Equal(sold, Shop4MakeFoodManager.saleTeaCount);
	}

	[Fact]
	public void ARawIngredientDraggedAndLetGoOfIsBackToItsSize()
	{
		Assert.True(LevelScene.playInNewGame(3, 10, Shop4Scene.build));
		Shop4RawFoodControl raw = GameBoot.make<Shop4RawFoodControl>(LevelScene.root, "raw");
		raw.gameObject.AddComponent<PolygonCollider2D>();
		raw.gameObject.AddComponent<UnityEngine.UI.Image>();
		raw.myData = LevelScene.data("3_10");
		raw.mRectTransformChild = (RectTransform)GameBoot.obj(raw.transform, "drag").transform;
		EngineHost.RunFrame();
		raw.touchDown();
		Assert.Equal(Vector3.one * 1.2f, raw.transform.localScale);	// enlarged while held
		raw.touchUp();
		Assert.Equal(Vector3.one, raw.transform.localScale);
	}

	[Fact]
	public void ADuckRoastedCutAndWrappedInAJianbingIsServedToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(3, 3, Shop4Scene.build));	// played up to level 4
		Shop4Scene.kitchen.spawnJianbing();		// the jianbing seat's button
		FoodPlate4Control box = Shop4Scene.kitchen.group_canwei_juanbing[0].transform.GetChild(0).GetComponent<FoodPlate4Control>();

		Shop4Scene.oven.spawnDuck();				// the raw duck's button
		Shop4Scene.oven.touchDown();
		Assert.Equal(0, Shop4Scene.board.point_list[0].childCount);	// still roasting: nothing to take
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()), 30f));
		EngineHost.RunFrames(5 * 60);				// the oven's 5 s at level 0
		Shop4Scene.oven.touchDown();				// the roast duck goes to the board
		Shop4Scene.board.touchDown();				// each of its three cuts gives a portion at level 0
		EngineHost.RunFrame();
		IngredientsControl duck = Shop4Scene.board.point_list[0].GetChild(0).GetComponent<IngredientsControl>();
		duck.touchDown();
		duck.drag();
		box.enter();
		duck.touchUp();
		box.exit();
		Assert.Equal(new[] { true }, box.stepState);

		Assert.Equal(new[] { FoodItemControl.FoodType.shop4_jianbing }, guest.needFoodType);
		GoldControl coin = LevelScene.serve(box, guest);
		Assert.False(duck);						// the portion went into the jianbing
		Assert.Equal(1, Shop4MakeFoodManager.saleJuanbingCount);	// the sale reached the kitchen's burst task
		LevelScene.firstGuestPaid(coin, 10);		// the jianbing's price at upgrade level 0
	}

	[Fact]
	public void NoodlesFromThePotWithSauceFromTheWokAreServedToTheGuestWhoOrderedThem()
	{
		Assert.True(LevelScene.playInNewGame(3, 10, Shop4Scene.build));	// played up to level 11
		Shop4Scene.kitchen.spawnZhajiangmian();	// the noodle seat's button
		FoodPlate4Control bowl = Shop4Scene.kitchen.group_canwei_mian[0].transform.GetChild(0).GetComponent<FoodPlate4Control>();
		Shop4Scene.pot.spawnFood();				// the raw noodles' button
		foreach (AccessoriesItemControl raw in new[] { Shop4Scene.mianjiang, Shop4Scene.roumo })
		{
			raw.touchDown();
			Shop4Scene.wok.enter();
			raw.touchUp();
			Shop4Scene.wok.exit();
		}
		StackItemControl noodles = Shop4Scene.noodles, sauce = Shop4Scene.sauce;
		Assert.True(EngineHost.RunUntil(() => noodles.i_itemList[2].activeSelf && sauce.i_itemList[2].activeSelf, 10f));

		foreach (StackItemControl stack in new[] { sauce, noodles, sauce })	// sauce goes on only after the noodles
		{
			stack.touchDown();
			bowl.enter();
			stack.touchUp();
			bowl.exit();
		}
		Assert.Equal(new[] { true, true }, bowl.stepState);
		Assert.True(sauce.i_itemList[1].activeSelf && !sauce.i_itemList[2].activeSelf);	// the refused portion went back

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop4_zhajiangmian, bowl);
		LevelScene.firstGuestPaid(coin, 10);		// the noodles' price at upgrade level 0
	}
}
