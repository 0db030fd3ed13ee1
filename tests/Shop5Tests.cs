using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Shop 5 (chapter 4): salmon sushi at its second level (the first plays the shop's tutorial,
/// GuideShop5), tempura at level 4, sake at level 9 and a torch-grilled eel sushi at level 25.
/// </summary>
public class Shop5Tests
{
	/// <summary>Drops a dragged item on the sushi board as the touches do.</summary>
	static void onBoard(System.Action touchDown, System.Action touchUp)
	{
		touchDown();
		Shop5Scene.board.enter();
		touchUp();
		Shop5Scene.board.exit();
	}

	static T child<T>(Transform t) where T : Component
	{
		return t.childCount > 0 ? t.GetChild(0).GetComponent<T>() : null;
	}

	[Fact]
	public void ASalmonSushiMadeOnTheBoardAndPlatedPaysItsPrice()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(4, 1, Shop5Scene.build));
		Shop5SushiMakeManager board = Shop5Scene.board;
		Shop5Scene.rice.touchDown();
		Assert.True(EngineHost.RunUntil(() => Shop5Scene.riceStack.i_itemList[0].activeSelf, 10f));

		onBoard(Shop5Scene.riceStack.touchDown, Shop5Scene.riceStack.touchUp);
		onBoard(Shop5Scene.jiemo.touchDown, Shop5Scene.jiemo.touchUp);
		Assert.False(board.isDone);
		onBoard(Shop5Scene.salmon.touchDown, Shop5Scene.salmon.touchUp);
		Assert.True(board.isDone);
		Assert.Equal(Shop5SushiType.Sanwenyu, board.sushiType);

		Transform seat = Shop5Scene.kitchen.group_canwei_shousi[0].transform;
		FoodPlate5Control plate = seat.GetChild(0).GetComponent<FoodPlate5Control>();
		board.touchDown();
		plate.enter();
		board.touchUp();
		plate.exit();
		Assert.Equal(new[] { true, false, false, false, false }, plate.stepState);
		Assert.False(board.myBaseState);		// the board is clear for the next sushi
		Assert.Equal(Vector3.one, board.transform.localScale);	// and back to its size

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop5_shousi, plate);
		Assert.False(plate);
		Assert.Equal(1, LevelScene.field<int>(Shop5Scene.kitchen, "saleShousiCount"));	// the sale reached the kitchen's burst task
		Assert.True(EngineHost.RunUntil(() => seat.childCount == 1, 1f));	// a new plate is laid
		LevelScene.firstGuestPaid(coin, 10);		// the sushi's price at upgrade level 0
	}

	[Fact]
	public void AnEggplantFriedAndPlatedIsServedAsTempuraToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(4, 3, Shop5Scene.build));	// played up to level 4
		Shop5MGManager trays = Shop5Scene.trays;
		Shop5ZhaguoControl fryer = Shop5Scene.eggplantFryer;
		trays.addItem(0);		// the eggplant button puts a piece on the first free tray
		trays.touchDown(0);		// the tray's piece goes into the free eggplant fryer
		Assert.Equal(0, fryer.getState());
		Assert.True(EngineHost.RunUntil(() => fryer.getState() == 1, 10f));
		Assert.Equal(1, trays.point_list[0].transform.childCount);	// the tray is free again

		Transform seat = Shop5Scene.kitchen.group_canwei_tianfuluo[0].transform;
		FoodPlate5Control plate = seat.GetChild(0).GetComponent<FoodPlate5Control>();
		fryer.touchDown();
		fryer.drag();
		plate.enter();
		fryer.touchUp();
		plate.exit();
		Assert.Equal(new[] { true, false }, plate.stepState);
		Assert.Equal(-1, fryer.getState());		// the fryer is empty for the next piece

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop5_tianfuluo, plate);
		Assert.Equal(1, LevelScene.field<int>(Shop5Scene.kitchen, "saleTianfuluoCount"));	// the sale reached the kitchen's burst task
		Assert.True(EngineHost.RunUntil(() => seat.childCount == 1, 1f));	// a new plate is laid
		LevelScene.firstGuestPaid(coin, 10);		// the tempura's price at upgrade level 0
	}

	[Fact]
	public void SakeTakenAtTheMachinesCounterIsServedToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(4, 8, Shop5Scene.build));	// played up to level 9
		Shop5DrinksManager sake = Shop5Scene.sake;
		Shop5DrinksControl bottle = null;
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && (bottle = child<Shop5DrinksControl>(sake.ponit[0])) && bottle.state > 0, 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.shop5_qingjiu }, guest.needFoodType);

		// The counter over the machines hands the touch to the first full bottle's EventTrigger.
		PointerEventData touch = new PointerEventData(EventSystem.current);
		sake.OnPointerDown(touch);
		sake.OnDrag(touch);
		guest.enter();
		sake.OnPointerUp(touch);
		EngineHost.RunFrame();
		Assert.False(bottle);
		Assert.Equal(1, LevelScene.field<int>(Shop5Scene.kitchen, "saleQingjiuCount"));	// the sale reached the kitchen's burst task
		Assert.Equal(0, child<Shop5DrinksControl>(sake.ponit[0]).state);	// a new bottle is filling
		LevelScene.firstGuestPaid(LevelScene.coinOf(guest), 10);		// the sake's price at upgrade level 0

		Assert.True(EngineHost.RunUntil(() => (bottle = child<Shop5DrinksControl>(sake.ponit[0])) && bottle.state > 0, 30f));
		int sold = LevelScene.field<int>(Shop5Scene.kitchen, "saleQingjiuCount");
		LevelScene.bin(bottle);					// a sake thrown away is no sale
		Assert.Equal(sold, LevelScene.field<int>(Shop5Scene.kitchen, "saleQingjiuCount"));
	}

	[Fact]
	public void AnEelSushiGrilledWithTheTorchIsServedToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(4, 24, Shop5Scene.build));	// played up to level 25
		Shop5SushiMakeManager board = Shop5Scene.board;
		Shop5KaoqiangControl torch = Shop5Scene.torch;
		Object.Instantiate(board.gameObject).transform.SetParent(board.transform.parent);	// a second board, the last to wake
		EngineHost.RunFrame();
		Shop5Scene.rice.touchDown();
		Assert.True(EngineHost.RunUntil(() => Shop5Scene.riceStack.i_itemList[0].activeSelf, 10f));
		onBoard(Shop5Scene.riceStack.touchDown, Shop5Scene.riceStack.touchUp);
		onBoard(Shop5Scene.eel.touchDown, Shop5Scene.eel.touchUp);
		onBoard(Shop5Scene.yolkSauce.touchDown, Shop5Scene.yolkSauce.touchUp);
		Assert.True(board.isManyuZuheDone);
		Assert.False(board.isDone);			// raw eel still needs the torch

		torch.touchDown();
		board.enter();
		Assert.True(EngineHost.RunUntil(() => board.isDone, 10f));	// held over the board for the torch's time
		torch.touchUp();
		board.exit();
		Assert.True(board.img_manyu_cooked.activeSelf);

		Transform seat = Shop5Scene.kitchen.group_canwei_shousi[0].transform;
		FoodPlate5Control plate = seat.GetChild(0).GetComponent<FoodPlate5Control>();
		board.touchDown();
		plate.enter();
		board.touchUp();
		plate.exit();
		Assert.Equal(new[] { false, false, false, false, true }, plate.stepState);

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop5_shousi, plate);
		Assert.Equal(1, LevelScene.field<int>(Shop5Scene.kitchen, "saleShousiCount"));
		LevelScene.firstGuestPaid(coin, 10);		// the sushi's price at upgrade level 0
	}
}
