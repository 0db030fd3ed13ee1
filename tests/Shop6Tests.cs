using UnityEngine;
using Xunit;

/// <summary>
/// Shop 6 (chapter 5): pineapple from the machine at its second level (the first plays the shop's
/// tutorial, GuideShop6), soup at level 4 and a pineapple rice bowl with grilled shrimp at level 13.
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

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop6_boluo, pineapple);
		Assert.False(pineapple);
		Assert.Equal(1, LevelScene.field<int>(Shop6Scene.kitchen, "saleBoluorouCount"));	// the sale reached the kitchen's burst task
		Assert.Equal(0, slot.childCount);
		LevelScene.firstGuestPaid(coin, 10);		// the pineapple's price at upgrade level 0
	}

	/// <summary>Drags the raw shrimp onto a pot or grill as the touches do.</summary>
	static void dropShrimp(System.Action enter, System.Action exit)
	{
		Shop6Scene.shrimp.touchDown();
		Shop6Scene.shrimp.drag();
		enter();
		Shop6Scene.shrimp.touchUp();
		exit();
	}

	[Fact]
	public void SoupCookedWithShrimpAndLadledIntoABowlIsServedToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(5, 3, Shop6Scene.build));	// played up to level 4
		Shop6TangGuoControl pot = Shop6Scene.soups.tangGuoList[0];
		Shop6Scene.soups.OnClick_creatTang();		// the raw soup's button fills the first free pot
		Assert.True(pot.getStepTangState());
		dropShrimp(pot.enter, pot.exit);			// soup and shrimp: the pot starts cooking
		Assert.True(EngineHost.RunUntil(() => pot.i_tang_cooked.activeSelf, 10f));

		Transform warmer = Shop6Scene.soups.group_baowenqi[0].transform;
		FoodPlate6Control_Tang bowl = warmer.GetChild(0).GetComponent<FoodPlate6Control_Tang>();
		pot.touchDown();
		pot.drag();
		bowl.enter();
		pot.touchUp();
		bowl.exit();
		Assert.True(bowl.stepState[0]);
		Assert.False(pot.getStepTangState());		// the pot is empty for the next soup

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop6_tang, bowl);
		Assert.Equal(1, LevelScene.field<int>(Shop6Scene.kitchen, "saleTangCount"));	// the sale reached the kitchen's burst task
		Assert.True(EngineHost.RunUntil(() => warmer.childCount == 1, 1f));	// a new bowl in the warmer
		LevelScene.firstGuestPaid(coin, 10);		// the soup's price at upgrade level 0
	}

	[Fact]
	public void APineappleRiceBowlWithGrilledShrimpIsServedToTheGuestWhoOrderedIt()
	{
		Assert.True(LevelScene.playInNewGame(5, 12, Shop6Scene.build));	// played up to level 13
		Shop6BoluojiControl machine = Shop6Scene.machine;
		Shop6KaoxiaControl grill = Shop6Scene.grill;
		machine.startWorking();		// pineapple portions, and bowls to take
		Shop6Scene.griddle.startWorking();	// the rice button
		dropShrimp(grill.enter, grill.exit);
		Assert.True(grill.isWorking());
		Assert.True(EngineHost.RunUntil(() => grill.i_trans_cooked.gameObject.activeSelf && Shop6Scene.rice.i_itemList[1].activeSelf && machine.baoluoWan_list[0].gameObject.activeSelf, 10f));
		EngineHost.RunFrame();

		machine.spawnBoluoFan(machine.baoluoWan_list[0].gameObject);	// a bowl item's button lays a bowl
		Assert.False(machine.baoluoWan_list[0].gameObject.activeSelf);
		FoodPlate6Control bowl = Shop6Scene.kitchen.group_canwei_boluofan[0].transform.GetChild(0).GetComponent<FoodPlate6Control>();
		EngineHost.RunFrame();
		Shop6Scene.rice.touchDown();
		bowl.enter();
		Shop6Scene.rice.touchUp();
		bowl.exit();
		grill.touchDown();
		grill.drag();
		bowl.enter();
		grill.touchUp();
		bowl.exit();
		Assert.False(grill.isWorking());
		FoodPlate6Control pineapple = machine.group_canwei_boluorou[0].transform.GetChild(0).GetComponent<FoodPlate6Control>();
		pineapple.touchDown();
		pineapple.drag();
		bowl.enter();
		pineapple.touchUp();
		bowl.exit();
		Assert.Equal(new[] { true, true, true }, bowl.stepState);	// rice, shrimp, pineapple

		GoldControl coin = LevelScene.serveTheOrder(FoodItemControl.FoodType.shop6_boluofan, bowl);
		Assert.False(pineapple);
		LevelScene.firstGuestPaid(coin, 10);		// the bowl's price at upgrade level 0
	}
}
