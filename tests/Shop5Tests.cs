using UnityEngine;
using Xunit;

/// <summary>
/// Shop 5 (chapter 4): its second level, whose guests order salmon sushi (the first level plays the
/// shop's tutorial, GuideShop5).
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

		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()), 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.shop5_shousi }, guest.needFoodType);
		GoldControl coin = LevelScene.serve(plate, guest);
		Assert.False(plate);
		Assert.Equal(1, LevelScene.field<int>(Shop5Scene.kitchen, "saleShousiCount"));	// the sale reached the kitchen's burst task
		Assert.Equal(1, GameManager.guestCount);
		Assert.True(EngineHost.RunUntil(() => seat.childCount == 1, 1f));	// a new plate is laid

		LevelScene.takeCoin(coin, 10);		// the sushi's price at upgrade level 0
		Assert.Empty(EngineHost.exceptions);
	}
}
