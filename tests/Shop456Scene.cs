using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Shop 4's kitchen (chapter 3) as far as its first level uses it: the tea machines and their cups,
/// and Shop4MakeFoodManager with its (still locked) jianbing and noodle seats. Data, the chapter's
/// ShopUpgradeData: 3_0 tea machine, 3_1 tea, 3_5 jianbing seats, 3_7 noodles, 3_8 noodle seats.
/// </summary>
public static class Shop4Scene
{
	public static Shop4MakeFoodManager kitchen;
	public static Shop4DrinksManager drinks;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop4MakeFoodManager>(root, "Shop4MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei_juanbing = LevelScene.data("3_5");
		kitchen.group_canwei_juanbing = LevelScene.slots(t, "canwei_juanbing", 2);
		kitchen.group_canweiSuo_juanbing = LevelScene.slots(t, "canweiSuo_juanbing", 2);
		kitchen.data_mian = LevelScene.data("3_7");
		kitchen.view_suo_mian = GameBoot.obj(t, "view_suo_mian");
		kitchen.data_canwei_mian = LevelScene.data("3_8");

		drinks = GameBoot.make<Shop4DrinksManager>(root, "Shop4DrinksManager");
		drinks.myData = LevelScene.data("3_0");
		drinks.myDataItem = LevelScene.data("3_1");
		drinks.isUse = new bool[2];
		drinks.ponit = new Transform[2];
		drinks.spine_skeleton = new SkeletonGraphic[2];
		for (int i = 0; i < 2; i++)
		{
			drinks.spine_skeleton[i] = GameBoot.make<SkeletonGraphic>(drinks.transform, "machine_" + i);
			drinks.ponit[i] = GameBoot.obj(drinks.transform, "ponit_" + i).transform;
		}

		Shop4DrinksControl cup = LevelScene.plate<Shop4DrinksControl>(prefabs, "pb_drink", FoodItemControl.FoodType.shop4_tea, LevelScene.data("3_1"), 0);
		Transform c = cup.transform;
		cup.gameObject.AddComponent<Image>();
		cup.img_empty = GameBoot.obj(c, "img_empty");
		cup.img_full = GameBoot.obj(c, "img_full");
		cup.img_drag = GameBoot.obj(c, "img_drag");
		cup.img_timeBack = GameBoot.make<Image>(c, "img_timeBack");
		cup.img_time = GameBoot.make<Image>(cup.img_timeBack.transform, "img_time");
		drinks.pb_drink = cup.gameObject;
		return new FoodPlateControl[] { cup };
	}
}

/// <summary>
/// Shop 5's kitchen (chapter 4) for its first level: the rice cooker and its rice stack, the sushi
/// board with wasabi and salmon, and the sushi plates Shop5MakeFoodManager lays out. Data: 4_0 rice
/// cooker, 4_1 sushi and its ingredients, 4_2 sushi seats, 4_4 tempura, 4_5 tempura seats.
/// </summary>
public static class Shop5Scene
{
	public static Shop5MakeFoodManager kitchen;
	public static RiceManager rice;
	public static Shop5StackItemControl riceStack;
	public static Shop5SushiMakeManager board;
	public static AccessoriesSushiControl jiemo, salmon;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		const FoodItemControl.FoodType sushi = FoodItemControl.FoodType.shop5_shousi;
		kitchen = GameBoot.make<Shop5MakeFoodManager>(root, "Shop5MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei_shousi = LevelScene.data("4_2");
		kitchen.group_canwei_shousi = LevelScene.slots(t, "canwei_shousi", 2);
		kitchen.group_canweiSuo_shousi = LevelScene.slots(t, "canweiSuo_shousi", 2);
		kitchen.pd_shousi = LevelScene.plate<FoodPlate5Control>(prefabs, "pd_shousi", sushi, LevelScene.data("4_1"), 5).gameObject;
		kitchen.data_tianfuluo = LevelScene.data("4_4");
		kitchen.view_suo_tianfuluo = GameBoot.obj(t, "view_suo_tianfuluo");
		kitchen.data_canwei_tianfuluo = LevelScene.data("4_5");
		kitchen.group_canwei_tianfuluo = LevelScene.slots(t, "canwei_tianfuluo", 2);

		riceStack = GameBoot.make<Shop5StackItemControl>(root, "riceStack");
		riceStack.gameObject.AddComponent<PolygonCollider2D>();
		riceStack.myData = LevelScene.data("4_1");
		riceStack.foodType = sushi;
		riceStack.mRectTransformChild = (RectTransform)GameBoot.obj(riceStack.transform, "rice").transform;
		riceStack.i_itemList = LevelScene.slots(riceStack.transform, "item", 3);

		rice = GameBoot.make<RiceManager>(root, "RiceManager");
		rice.myData = LevelScene.data("4_0");
		rice.skItemControl = riceStack;
		rice.spine_Animation = GameBoot.make<SkeletonGraphic>(rice.transform, "spine");
		rice.img_timeBack = GameBoot.make<Image>(rice.transform, "img_timeBack");
		rice.img_time = GameBoot.make<Image>(rice.img_timeBack.transform, "img_time");

		board = GameBoot.make<Shop5SushiMakeManager>(root, "Shop5SushiMakeManager");
		Transform b = board.transform;
		board.gameObject.AddComponent<PolygonCollider2D>();
		board.foodType = sushi;
		board.myRiceData = LevelScene.data("4_1");
		board.mRectTransform = (RectTransform)GameBoot.obj(b, "sushi").transform;
		board.img_rice = GameBoot.obj(b, "img_rice");
		board.img_jiemo = GameBoot.obj(b, "img_jiemo");
		board.img_manyu_cooked = GameBoot.obj(b, "img_manyu_cooked");
		board.img_manyu_burnt = GameBoot.obj(b, "img_manyu_burnt");
		board.eff_manyuMake = GameBoot.obj(b, "eff_manyuMake");
		board.eff_manyuBurnt = GameBoot.obj(b, "eff_manyuBurnt");
		board.stepState = new MyBoolList[5];
		board.img_shousi = new MyGameObjectList[5];
		for (int i = 0; i < 5; i++)
		{
			board.stepState[i] = new MyBoolList { value = new bool[1] };
			board.img_shousi[i] = new MyGameObjectList { value = LevelScene.slots(b, "img_shousi_" + i, 1) };
		}

		jiemo = topping(root, "jiemo", Shop5SushiType.jiemo);
		salmon = topping(root, "sanwenyu", Shop5SushiType.Sanwenyu);

		// The order the first level's guests show: a salmon sushi on its plate.
		FoodPlate5Control order = LevelScene.plate<FoodPlate5Control>(prefabs, "need_shousi", sushi, LevelScene.data("4_1"), 5);
		order.stepState[(int)Shop5SushiType.Sanwenyu] = true;
		order.img_foods[(int)Shop5SushiType.Sanwenyu].SetActive(true);
		return new FoodPlateControl[] { order };
	}

	static AccessoriesSushiControl topping(Transform root, string name, Shop5SushiType type)
	{
		AccessoriesSushiControl item = GameBoot.make<AccessoriesSushiControl>(GameBoot.obj(root, name + "_slot").transform, name);
		item.gameObject.AddComponent<PolygonCollider2D>();
		item.myData = LevelScene.data("4_1");
		item.mImage = GameBoot.make<Image>(item.transform, "image");
		item.pic = LevelScene.sprites(name, 8);
		item.foodType = FoodItemControl.FoodType.shop5_shousi;
		item.type = type;
		return item;
	}
}

/// <summary>
/// Shop 6's kitchen (chapter 5) for its first level: the pineapple machine and the portion slots
/// it fills, and Shop6MakeFoodManager with its (still locked) shrimp grills and rice bowl seats.
/// Data: 5_0 pineapple machine, 5_1 pineapple, 5_2 pineapple slots, 5_9 shrimp grills, 5_11 bowls.
/// </summary>
public static class Shop6Scene
{
	public static Shop6MakeFoodManager kitchen;
	public static Shop6BoluojiControl machine;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop6MakeFoodManager>(root, "Shop6MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_kaoxiaM = LevelScene.data("5_9");
		kitchen.group_kaoxiaMList = LevelScene.slots(t, "kaoxiaM", 2);
		kitchen.data_canwei_boluofanR = LevelScene.data("5_11");
		kitchen.group_canwei_boluofan = LevelScene.slots(t, "canwei_boluofan", 2);
		kitchen.group_canweiSuo_boluofan = LevelScene.slots(t, "canweiSuo_boluofan", 2);
		kitchen.view_boluoWan = GameBoot.obj(t, "view_boluoWan");

		machine = GameBoot.make<Shop6BoluojiControl>(root, "Shop6BoluojiControl");
		Transform m = machine.transform;
		machine.data_boluoji = LevelScene.data("5_0");
		machine.data_boluorouR = LevelScene.data("5_2");
		machine.data_boluoWanR = LevelScene.data("5_11");
		machine.group_canwei_boluorou = LevelScene.slots(m, "canwei_boluorou", 2);
		machine.group_canweiSuo_boluorou = LevelScene.slots(m, "canweiSuo_boluorou", 2);
		machine.group_canwei_boluowan = LevelScene.slots(m, "canwei_boluowan", 2);
		machine.group_canweiSuo_boluowan = LevelScene.slots(m, "canweiSuo_boluowan", 2);
		machine.baoluoWan_list = new Transform[0];
		machine.spine_skeleton = new SkeletonGraphic[] { GameBoot.make<SkeletonGraphic>(m, "spine") };
		machine.img_timeBack = GameBoot.make<Image>(m, "img_timeBack");
		machine.img_time = GameBoot.make<Image>(machine.img_timeBack.transform, "img_time");

		FoodPlate6Control portion = LevelScene.plate<FoodPlate6Control>(prefabs, "pb_boluorou", FoodItemControl.FoodType.shop6_boluo, LevelScene.data("5_1"), 0);
		portion.i_item = GameBoot.obj(portion.transform, "i_item");
		portion.i_drag = GameBoot.obj(portion.transform, "i_drag", false);
		machine.pb_boluorou = portion.gameObject;
		return new FoodPlateControl[] { portion };
	}
}
