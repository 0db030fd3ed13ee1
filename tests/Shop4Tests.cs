using UnityEngine;
using Xunit;

/// <summary>
/// Shop 4 (chapter 3): its second level, whose guests order tea from the tea machines (the first
/// level plays the shop's tutorial, GuideShop4).
/// </summary>
public class Shop4Tests
{
	/// <summary>A cup the machines have filled.</summary>
	static Shop4DrinksControl fullCup()
	{
		foreach (Transform point in Shop4Scene.drinks.ponit)
		{
			Shop4DrinksControl cup = point.childCount > 0 ? point.GetChild(0).GetComponent<Shop4DrinksControl>() : null;
			if (cup && cup.state > 0) return cup;
		}
		return null;
	}

	[Fact]
	public void ATeaFromTheMachineServedToAGuestPaysItsPrice()
	{
		TestGame.boot();
		Assert.True(LevelScene.play(3, 1, Shop4Scene.build));
		GuestControl guest = null;
		Shop4DrinksControl tea = null;
		Assert.True(EngineHost.RunUntil(() => (guest = LevelScene.waitingGuest()) && (tea = fullCup()), 30f));
		Assert.Equal(new[] { FoodItemControl.FoodType.shop4_tea }, guest.needFoodType);
		Transform point = tea.transform.parent;

		GoldControl coin = LevelScene.serve(tea, guest);
		Assert.False(tea);
		Assert.Equal(1, Shop4MakeFoodManager.saleTeaCount);		// the sale reached the kitchen's burst task
		Assert.Equal(0, point.GetChild(0).GetComponent<Shop4DrinksControl>().state);	// a new cup is filling
		Assert.Equal(1, GameManager.guestCount);

		LevelScene.takeCoin(coin, 10);		// the tea's price at upgrade level 0
		Assert.Empty(EngineHost.exceptions);
	}
}
