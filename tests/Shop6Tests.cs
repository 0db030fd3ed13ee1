using UnityEngine;
using Xunit;

/// <summary>
/// Shop 6 (chapter 5): its second level, whose guests order pineapple from the pineapple machine
/// (the first level plays the shop's tutorial, GuideShop6).
/// </summary>
public class Shop6Tests
{
	[Fact]
	public void APineappleFromTheMachineServedToAGuestPaysItsPrice()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(5, 1, Shop6Scene.build));
		Transform slot = Shop6Scene.machine.group_canwei_boluorou[0].transform;
		Shop6Scene.machine.startWorking();
		Assert.True(EngineHost.RunUntil(() => slot.childCount > 0, 10f));
		EngineHost.RunFrame();
		Assert.Equal(1, Shop6Scene.machine.group_canwei_boluorou[1].transform.childCount);	// two portions a run at level 0
		FoodPlate6Control pineapple = slot.GetChild(0).GetComponent<FoodPlate6Control>();

		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()), 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.shop6_boluo }, guest.needFoodType);
		GoldControl coin = LevelScene.serve(pineapple, guest);
		Assert.False(pineapple);
		Assert.Equal(1, LevelScene.field<int>(Shop6Scene.kitchen, "saleBoluorouCount"));	// the sale reached the kitchen's burst task
		Assert.Equal(0, slot.childCount);
		Assert.Equal(1, GameManager.guestCount);

		LevelScene.takeCoin(coin, 10);		// the pineapple's price at upgrade level 0
		Assert.Empty(EngineHost.exceptions);
	}
}
