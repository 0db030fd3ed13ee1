using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;

/// <summary>
/// Shop 4's kitchen (chapter 3): the tea machines and their cups; the jianbing seats, the duck oven
/// and the board whose cut duck goes on a jianbing; the noodle seats, the noodle pot and the sauce
/// wok with its two raw ingredients, each filling a stack a bowl takes from; the tanghulu on its
/// shelf. Data, the chapter's ShopUpgradeData: 3_0 tea machine, 3_1 tea, 3_3 duck oven, 3_4
/// jianbing and duck, 3_5 jianbing seats, 3_6 noodle pot, 3_7 noodles, 3_8 noodle seats, 3_9 wok,
/// 3_10 sauce, 3_11 tanghulu. Seats and machines: as many as the most any upgrade level uses.
/// </summary>
public static class Shop4Scene
{
	const FoodItemControl.FoodType jianbing = FoodItemControl.FoodType.shop4_jianbing, mian = FoodItemControl.FoodType.shop4_zhajiangmian;
	public static Shop4MakeFoodManager kitchen;
	public static Shop4DrinksManager drinks;
	public static Shop4KaoYaLuControl oven;
	public static Shop4CutFoodControl board;
	public static Shop4ZhuguoControl pot;
	public static Shop4MakeIngredientsContorl wok;
	public static StackItemControl noodles, sauce;
	public static AccessoriesItemControl mianjiang, roumo;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop4MakeFoodManager>(root, "Shop4MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei_juanbing = LevelScene.data("3_5");
		kitchen.group_canwei_juanbing = LevelScene.slots(t, "canwei_juanbing", 5);
		kitchen.group_canweiSuo_juanbing = LevelScene.slots(t, "canweiSuo_juanbing", 4);
		FoodPlate4Control box = LevelScene.plate<FoodPlate4Control>(prefabs, "pd_juanbing", jianbing, LevelScene.data("3_4"), 1);
		kitchen.pd_juanbing = box.gameObject;
		kitchen.data_mian = LevelScene.data("3_7");
		kitchen.view_suo_mian = GameBoot.obj(t, "view_suo_mian");
		kitchen.data_canwei_mian = LevelScene.data("3_8");
		kitchen.group_canwei_mian = LevelScene.slots(t, "canwei_mian", 5);
		kitchen.group_canweiSuo_mian = LevelScene.slots(t, "canweiSuo_mian", 4);
		FoodPlate4Control bowl = LevelScene.plate<FoodPlate4Control>(prefabs, "pd_mian", mian, LevelScene.data("3_7"), 2);
		kitchen.pd_mian = bowl.gameObject;

		drinks = GameBoot.make<Shop4DrinksManager>(root, "Shop4DrinksManager");
		drinks.myData = LevelScene.data("3_0");
		drinks.myDataItem = LevelScene.data("3_1");
		drinks.isUse = new bool[5];
		drinks.ponit = new Transform[5];
		drinks.spine_skeleton = new SkeletonGraphic[5];
		for (int i = 0; i < 5; i++)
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
		LevelScene.timer(c, out cup.img_timeBack, out cup.img_time);
		drinks.pb_drink = cup.gameObject;

		// The duck: roasted in the oven, taken to the board, cut into portions that go on a jianbing.
		board = GameBoot.make<Shop4CutFoodControl>(root, "cutFood");
		board.myData = LevelScene.data("3_4");
		IngredientsControl duck = GameBoot.make<IngredientsControl>(prefabs, "pd_duck");
		duck.gameObject.AddComponent<PolygonCollider2D>();
		duck.myData = LevelScene.data("3_4");
		duck.foodType = jianbing;
		board.pd_duck = duck.gameObject;
		board.point_list = LevelScene.transforms(board.transform, "point", 2);
		board.item_list = LevelScene.slots(board.transform, "item", 3);
		board.eff_cut = GameBoot.obj(prefabs, "eff_cut");
		board.trans_effPoint = GameBoot.obj(board.transform, "effPoint").transform;

		oven = GameBoot.make<Shop4KaoYaLuControl>(root, "kaoyalu");
		Transform o = oven.transform;
		oven.myData = LevelScene.data("3_3");
		oven.myDuckData = LevelScene.data("3_4");
		oven.c_cutFood = board;
		oven.spine_kaoya = GameBoot.make<SkeletonGraphic>(o, "spine");
		oven.i_trans_brunt = (RectTransform)GameBoot.obj(o, "i_trans_brunt").transform;
		LevelScene.timer(o, out oven.img_timeBack, out oven.img_time, out oven.img_timeLight, out oven.timeAnim);

		// The noodles: boiled in the pot; the sauce: two raw ingredients fried in the wok.
		noodles = stack(root, "mian_shu", LevelScene.data("3_7"), 0);
		pot = GameBoot.make<Shop4ZhuguoControl>(root, "zhuguo");
		pot.myData = LevelScene.data("3_6");
		pot.c_stack = noodles;
		pot.spine_skeleton = GameBoot.make<SkeletonGraphic>(pot.transform, "spine");
		pot.i_trans_brunt = (RectTransform)GameBoot.obj(pot.transform, "i_trans_brunt").transform;
		LevelScene.timer(pot.transform, out pot.img_timeBack, out pot.img_time);

		sauce = stack(root, "roumo_shu", LevelScene.data("3_10"), 1);
		wok = GameBoot.make<Shop4MakeIngredientsContorl>(root, "chaoguo");
		wok.foodType = mian;
		wok.myData = LevelScene.data("3_9");
		wok.myItemData = LevelScene.data("3_10");
		wok.c_stackItem = sauce;
		wok.spine_skeleton = GameBoot.make<SkeletonGraphic>(wok.transform, "spine");
		wok.mBurntTarget = (RectTransform)GameBoot.obj(wok.transform, "burnt").transform;
		wok.stepStatus = new bool[2];
		LevelScene.timer(wok.transform, out wok.img_timeBack, out wok.img_time);
		mianjiang = ingredient(root, "mianjiang", 0);
		roumo = ingredient(root, "roumo_sheng", 1);

		ShopItemManager tanghulu = LevelScene.shelfItem(GameBoot.obj(root, "shelf").transform, "tanghulu", FoodItemControl.FoodType.shop4_tanghulu, LevelScene.data("3_11"));
		return new FoodPlateControl[] { cup, box, bowl, tanghulu };
	}

	/// <summary>A cup the machines have filled.</summary>
	public static Shop4DrinksControl fullCup()
	{
		foreach (Transform point in drinks.ponit)
		{
			Shop4DrinksControl cup = point.childCount > 0 ? point.GetChild(0).GetComponent<Shop4DrinksControl>() : null;
			if (cup && cup.state > 0) return cup;
		}
		return null;
	}

	/// <summary>A stack of cooked portions a bowl takes as its part order.</summary>
	static StackItemControl stack(Transform root, string name, ShopUpgradeData data, int order)
	{
		StackItemControl s = GameBoot.make<StackItemControl>(root, name);
		s.gameObject.AddComponent<PolygonCollider2D>();
		s.myData = data;
		s.foodType = mian;
		s.order = order;
		s.mRectTransformChild = (RectTransform)GameBoot.obj(s.transform, "item_drag").transform;
		s.i_itemList = LevelScene.slots(s.transform, "item", 3);
		return s;
	}

	/// <summary>A raw sauce ingredient dragged into the wok as its ingredient index.</summary>
	static AccessoriesItemControl ingredient(Transform root, string name, int index)
	{
		AccessoriesItemControl item = LevelScene.accessory(GameBoot.obj(root, name + "_slot").transform, name, LevelScene.data("3_10"), mian);
		item.ingredientsIndex = index;
		return item;
	}

	public static GuideShop4 guide;

	/// <summary>The kitchen with the guide overlay and the first lesson's targets (the jianbing seats, the raw duck, the oven, the board).</summary>
	public static FoodPlateControl[] buildWithGuide(Transform root, Transform prefabs)
	{
		FoodPlateControl[] orders = build(root, prefabs);
		GameObject overlay = GameBoot.obj(root, "GuideShop4", false);
		guide = overlay.AddComponent<GuideShop4>();
		guide.transf_panel = overlay.transform;
		guide.myImage = overlay.AddComponent<Image>();
		LevelScene.guideTalk(overlay.transform, out guide.t_talk, out guide.i_talkBack, out guide.i_pic, out guide.i_finger, out guide.anim_finger);
		guide.guide_boxR = GameBoot.obj(root, "guide_boxR").transform;
		guide.guide_duckRaw = GameBoot.obj(root, "guide_duckRaw").transform;
		guide.guide_DuckM = oven.transform;
		guide.guide_DuckCut = board.transform;
		overlay.SetActive(true);
		return orders;
	}
}

/// <summary>
/// Shop 5's kitchen (chapter 4): the rice cooker and its rice stack, the sushi board with wasabi,
/// salmon, eel, egg-yolk sauce and the grilling torch, and the sushi and tempura plates
/// Shop5MakeFoodManager lays out; the fryers with the eggplant and shrimp trays that feed them; the
/// sake machines. Data: 4_0 rice cooker, 4_1 sushi and its ingredients, 4_2 sushi seats, 4_3 fryers
/// and trays, 4_4 tempura and eggplant, 4_5 tempura seats, 4_6 sake machine, 4_7 sake, 4_9 torch,
/// 4_10 shrimp. Seats, fryer points and machines: as many as the most any upgrade level uses.
/// </summary>
public static class Shop5Scene
{
	const FoodItemControl.FoodType tempura = FoodItemControl.FoodType.shop5_tianfuluo;
	public static Shop5MakeFoodManager kitchen;
	public static RiceManager rice;
	public static Shop5StackItemControl riceStack;
	public static Shop5SushiMakeManager board;
	public static AccessoriesSushiControl jiemo, salmon, eel, yolkSauce;
	public static Shop5KaoqiangControl torch;
	public static Shop5MGManager trays;
	public static Shop5ZhaguoControl eggplantFryer;
	public static Shop5DrinksManager sake;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		const FoodItemControl.FoodType sushi = FoodItemControl.FoodType.shop5_shousi;
		kitchen = GameBoot.make<Shop5MakeFoodManager>(root, "Shop5MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei_shousi = LevelScene.data("4_2");
		kitchen.group_canwei_shousi = LevelScene.slots(t, "canwei_shousi", 5);
		kitchen.group_canweiSuo_shousi = LevelScene.slots(t, "canweiSuo_shousi", 4);
		kitchen.pd_shousi = LevelScene.plate<FoodPlate5Control>(prefabs, "pd_shousi", sushi, LevelScene.data("4_1"), 5).gameObject;
		kitchen.data_tianfuluo = LevelScene.data("4_4");
		kitchen.view_suo_tianfuluo = GameBoot.obj(t, "view_suo_tianfuluo");
		kitchen.data_canwei_tianfuluo = LevelScene.data("4_5");
		kitchen.group_canwei_tianfuluo = LevelScene.slots(t, "canwei_tianfuluo", 5);
		kitchen.group_canweiSuo_tianfuluo = LevelScene.slots(t, "canweiSuo_tianfuluo", 4);
		FoodPlate5Control tempuraPlate = LevelScene.plate<FoodPlate5Control>(prefabs, "pd_tianfuluo", tempura, LevelScene.data("4_4"), 2);
		kitchen.pd_tianfuluo = tempuraPlate.gameObject;

		// Two fryers, for eggplant (a tempura's part 0) and shrimp (part 1); a tray's point holds
		// its base and the raw piece added on the tray's button.
		Shop5ZhaguoManager fryers = GameBoot.make<Shop5ZhaguoManager>(root, "Shop5ZhaguoManager");
		fryers.data_zhaguo = LevelScene.data("4_3");
		fryers.view_zhaguo = GameBoot.obj(fryers.transform, "view_zhaguo");
		fryers.suo_zhaguo = LevelScene.slots(fryers.transform, "suo_zhaguo", 5);
		fryers.point_zhaguo = LevelScene.slots(fryers.view_zhaguo.transform, "point_zhaguo", 5);
		eggplantFryer = fryer(fryers.point_zhaguo[0].transform, 0);
		fryers.control_qiezi = new[] { eggplantFryer };
		fryers.contorl_xia = new[] { fryer(fryers.point_zhaguo[1].transform, 1) };
		trays = GameBoot.make<Shop5MGManager>(root, "Shop5MGManager");
		trays.manager_zhaguo = fryers;
		trays.myData = LevelScene.data("4_3");
		trays.data_qiezi = LevelScene.data("4_4");
		trays.data_xia = LevelScene.data("4_10");
		trays.point_list = LevelScene.slots(trays.transform, "point", 2);
		foreach (GameObject point in trays.point_list) GameBoot.obj(point.transform, "base");
		trays.rect_qiezi = GameBoot.obj(trays.transform, "rect_qiezi");
		trays.rect_xia = GameBoot.obj(trays.transform, "rect_xia");
		trays.img_qiezi = GameBoot.obj(prefabs, "img_qiezi");
		trays.img_xia = GameBoot.obj(prefabs, "img_xia");

		sake = GameBoot.make<Shop5DrinksManager>(root, "Shop5DrinksManager");
		sake.myData = LevelScene.data("4_6");
		sake.myDataItem = LevelScene.data("4_7");
		sake.isUse = new bool[5];
		sake.ponit = LevelScene.transforms(sake.transform, "ponit", 5);
		sake.spine_skeleton = new SkeletonGraphic[5];
		for (int i = 0; i < 5; i++) sake.spine_skeleton[i] = GameBoot.make<SkeletonGraphic>(sake.transform, "machine_" + i);
		Shop5DrinksControl bottle = LevelScene.plate<Shop5DrinksControl>(prefabs, "pb_drink", FoodItemControl.FoodType.shop5_qingjiu, LevelScene.data("4_7"), 0);
		bottle.gameObject.AddComponent<Image>();
		bottle.spine_Animation = GameBoot.make<SkeletonGraphic>(bottle.transform, "spine");
		LevelScene.timer(bottle.transform, out bottle.img_timeBack, out bottle.img_time);
		// The bottle's EventTrigger, which the machines' counter forwards its touches to.
		EventTrigger trigger = bottle.gameObject.AddComponent<EventTrigger>();
		LevelScene.on(trigger, EventTriggerType.PointerDown, e => bottle.touchDown());
		LevelScene.on(trigger, EventTriggerType.PointerUp, e => bottle.touchUp());
		LevelScene.on(trigger, EventTriggerType.Drag, e => bottle.drag());
		sake.pb_drink = bottle.gameObject;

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
		LevelScene.timer(rice.transform, out rice.img_timeBack, out rice.img_time);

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
			int layers = i == (int)Shop5SushiType.Manyu ? 2 : 1;		// eel, then its egg-yolk sauce
			board.stepState[i] = new MyBoolList { value = new bool[layers] };
			board.img_shousi[i] = new MyGameObjectList { value = LevelScene.slots(b, "img_shousi_" + i, layers) };
		}

		jiemo = topping(root, "jiemo", Shop5SushiType.jiemo);
		salmon = topping(root, "sanwenyu", Shop5SushiType.Sanwenyu);
		eel = topping(root, "manyu", Shop5SushiType.Manyu);
		yolkSauce = topping(root, "danhuangjiang", Shop5SushiType.danhuangjiang);
		yolkSauce.order = 1;

		// The torch an eel sushi is grilled with on the board.
		torch = GameBoot.make<Shop5KaoqiangControl>(root, "kaoqiang");
		torch.gameObject.AddComponent<PolygonCollider2D>();
		torch.myData = LevelScene.data("4_9");
		torch.img_kaoqiang = GameBoot.obj(torch.transform, "img_kaoqiang");
		torch.spine_Animation = GameBoot.make<SkeletonGraphic>(torch.transform, "spine");

		return new FoodPlateControl[] { kitchen.pd_shousi.GetComponent<FoodPlateControl>(), tempuraPlate, bottle };
	}

	static Shop5ZhaguoControl fryer(Transform point, int order)
	{
		Shop5ZhaguoControl f = GameBoot.make<Shop5ZhaguoControl>(point, "fryer");
		Transform t = f.transform;
		f.myData = LevelScene.data("4_3");
		f.order = order;
		f.i_trans_cooked = (RectTransform)GameBoot.obj(t, "cooked").transform;
		f.i_trans_burnt = (RectTransform)GameBoot.obj(t, "burnt").transform;
		f.eff_making = GameBoot.obj(t, "eff_making");
		f.eff_burnt = GameBoot.obj(t, "eff_burnt");
		LevelScene.timer(t, out f.img_timeBack, out f.img_time, out f.img_timeLight, out f.timeAnim);
		return f;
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

	public static GuideShop5 guide;

	/// <summary>The kitchen with the guide overlay and the first lesson's targets (the rice cooker and its stack, the board, the wasabi, the salmon).</summary>
	public static FoodPlateControl[] buildWithGuide(Transform root, Transform prefabs)
	{
		FoodPlateControl[] orders = build(root, prefabs);
		GameObject overlay = GameBoot.obj(root, "GuideShop5", false);
		guide = overlay.AddComponent<GuideShop5>();
		guide.transf_panel = overlay.transform;
		guide.myImage = overlay.AddComponent<Image>();
		LevelScene.guideTalk(overlay.transform, out guide.t_talk, out guide.i_talkBack, out guide.i_pic, out guide.i_finger, out guide.anim_finger);
		guide.guide_mifanR = rice.transform;
		guide.guide_mifan = riceStack.transform;
		guide.guide_anban = board.transform;
		guide.guide_jiemo = jiemo.transform.parent;
		guide.guide_sanwenyu = salmon.transform.parent;
		overlay.SetActive(true);
		return orders;
	}
}

/// <summary>
/// Shop 6's kitchen (chapter 5): the pineapple machine, the portion slots it fills and the bowl
/// items it reveals; the rice bowl seats, the rice griddle and its stack, the raw shrimp and the
/// shrimp grills, which fill a bowl's parts 0 and 1 (the pineapple is part 2); the soup pots and the
/// warmers holding soup bowls; the coconut juice on its shelf. Data: 5_0 pineapple machine, 5_1
/// pineapple, 5_2 pineapple slots, 5_3 soup pots, 5_4 soup, 5_5 warmers, 5_6 rice griddle, 5_7
/// pineapple rice, 5_9 shrimp grills, 5_10 shrimp, 5_11 bowls, 5_12 coconut juice. Slots, grills,
/// pots and warmers: as many as the most any upgrade level uses.
/// </summary>
public static class Shop6Scene
{
	const FoodItemControl.FoodType fan = FoodItemControl.FoodType.shop6_boluofan;
	public static Shop6MakeFoodManager kitchen;
	public static Shop6BoluojiControl machine;
	public static Shop6TieBanControl griddle;
	public static Shop6StackItemControl rice;
	public static Shop6KaoxiaControl grill;
	public static AccessoriesItemControl_Shop6 shrimp;
	public static Shop6TangManager soups;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop6MakeFoodManager>(root, "Shop6MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_kaoxiaM = LevelScene.data("5_9");
		kitchen.group_kaoxiaMList = LevelScene.slots(t, "kaoxiaM", 5);
		kitchen.data_canwei_boluofanR = LevelScene.data("5_11");
		kitchen.group_canwei_boluofan = LevelScene.slots(t, "canwei_boluofan", 5);
		kitchen.group_canweiSuo_boluofan = LevelScene.slots(t, "canweiSuo_boluofan", 4);
		kitchen.view_boluoWan = GameBoot.obj(t, "view_boluoWan");
		FoodPlate6Control bowl = LevelScene.plate<FoodPlate6Control>(prefabs, "pd_boluofan", fan, LevelScene.data("5_7"), 3);
		kitchen.pd_boluofan = bowl.gameObject;

		machine = GameBoot.make<Shop6BoluojiControl>(root, "Shop6BoluojiControl");
		Transform m = machine.transform;
		machine.data_boluoji = LevelScene.data("5_0");
		machine.data_boluorouR = LevelScene.data("5_2");
		machine.data_boluoWanR = LevelScene.data("5_11");
		machine.group_canwei_boluorou = LevelScene.slots(m, "canwei_boluorou", 5);
		machine.group_canweiSuo_boluorou = LevelScene.slots(m, "canweiSuo_boluorou", 4);
		machine.group_canwei_boluowan = LevelScene.slots(m, "canwei_boluowan", 5);
		machine.group_canweiSuo_boluowan = LevelScene.slots(m, "canweiSuo_boluowan", 4);
		machine.baoluoWan_list = new Transform[5];
		for (int i = 0; i < 5; i++) machine.baoluoWan_list[i] = GameBoot.obj(machine.group_canwei_boluowan[i].transform, "boluoWan", false).transform;
		machine.spine_skeleton = new SkeletonGraphic[4];		// one per upgrade level: the level's own is shown
		for (int i = 0; i < 4; i++) machine.spine_skeleton[i] = GameBoot.make<SkeletonGraphic>(m, "spine_" + i);
		LevelScene.timer(m, out machine.img_timeBack, out machine.img_time);

		FoodPlate6Control portion = LevelScene.plate<FoodPlate6Control>(prefabs, "pb_boluorou", FoodItemControl.FoodType.shop6_boluo, LevelScene.data("5_1"), 0);
		portion.i_item = GameBoot.obj(portion.transform, "i_item");
		portion.i_drag = GameBoot.obj(portion.transform, "i_drag", false);
		machine.pb_boluorou = portion.gameObject;

		rice = GameBoot.make<Shop6StackItemControl>(root, "riceStack");
		rice.gameObject.AddComponent<PolygonCollider2D>();
		rice.myData = LevelScene.data("5_7");
		rice.myData_machine = LevelScene.data("5_6");
		rice.mRectTransformChild = (RectTransform)GameBoot.obj(rice.transform, "rice").transform;
		rice.i_itemList = LevelScene.slots(rice.transform, "item", 3);
		rice.foodType = fan;
		griddle = GameBoot.make<Shop6TieBanControl>(root, "tieBan");
		griddle.sItem = rice;
		griddle.myData = LevelScene.data("5_6");
		griddle.myData_rice = LevelScene.data("5_7");
		griddle.spine_Animation = GameBoot.make<SkeletonGraphic>(griddle.transform, "spine");
		LevelScene.timer(griddle.transform, out griddle.img_timeBack, out griddle.img_time);

		shrimp = GameBoot.make<AccessoriesItemControl_Shop6>(GameBoot.obj(root, "shrimp_slot").transform, "shengXia");
		shrimp.gameObject.AddComponent<PolygonCollider2D>();
		shrimp.myData = LevelScene.data("5_10");
		shrimp.mImage = shrimp.gameObject.AddComponent<Image>();
		shrimp.pic = LevelScene.sprites("shengXia", 2 * shrimp.myData.price.Length);
		grill = GameBoot.make<Shop6KaoxiaControl>(kitchen.group_kaoxiaMList[0].transform, "kaoxia");
		Transform g = grill.transform;
		grill.myData = LevelScene.data("5_9");
		grill.foodType = fan;
		grill.order = 1;
		grill.i_trans_raw = (RectTransform)GameBoot.obj(g, "raw").transform;
		grill.i_trans_cooked = (RectTransform)GameBoot.obj(g, "cooked").transform;
		grill.i_trans_burnt = (RectTransform)GameBoot.obj(g, "burnt").transform;
		grill.eff_cooked = GameBoot.make<ParticleSystem>(g, "eff_cooked");
		grill.eff_burnt = GameBoot.make<ParticleSystem>(g, "eff_burnt");
		LevelScene.timer(g, out grill.img_timeBack, out grill.img_time, out grill.img_timeLight, out grill.timeAnim);

		// Soup: raw soup and the raw shrimp in a pot, then ladled into a warmer's bowl.
		soups = GameBoot.make<Shop6TangManager>(root, "Shop6TangManager");
		soups.data_tangguo = LevelScene.data("5_3");
		soups.data_baowenqi = LevelScene.data("5_5");
		soups.group_baowenqi = LevelScene.slots(soups.transform, "baowenqi", 5);
		FoodPlate6Control_Tang soup = LevelScene.plate<FoodPlate6Control_Tang>(prefabs, "pd_tang", FoodItemControl.FoodType.shop6_tang, LevelScene.data("5_4"), 2);
		soup.stepState = new bool[1];		// one step, shown by both images
		soups.pd_tang = soup.gameObject;
		soups.tangGuoList = new Shop6TangGuoControl[5];
		for (int i = 0; i < 5; i++)
		{
			Shop6TangGuoControl pot = GameBoot.make<Shop6TangGuoControl>(soups.transform, "tangGuo_" + i);
			Transform p = pot.transform;
			pot.myData = LevelScene.data("5_3");
			pot.myData_tang = LevelScene.data("5_4");
			pot.i_trans_cooked = (RectTransform)GameBoot.obj(p, "cooked").transform;
			pot.i_trans_burnt = (RectTransform)GameBoot.obj(p, "burnt").transform;
			pot.i_xia = GameBoot.obj(p, "i_xia");
			pot.i_tang = GameBoot.obj(p, "i_tang");
			pot.i_tang_cooked = GameBoot.obj(p, "i_tang_cooked");
			pot.i_tang_burnt = GameBoot.obj(p, "i_tang_burnt");
			pot.spine_tang = GameBoot.make<SkeletonGraphic>(p, "spine");
			LevelScene.timer(p, out pot.img_timeBack, out pot.img_time, out pot.img_timeLight, out pot.timeAnim);
			soups.tangGuoList[i] = pot;
		}
		ShopItemManager coconut = LevelScene.shelfItem(GameBoot.obj(root, "shelf").transform, "yezhi", FoodItemControl.FoodType.shop6_yezhi, LevelScene.data("5_12"));
		return new FoodPlateControl[] { portion, bowl, soup, coconut };
	}

	public static GuideShop6 guide;

	/// <summary>The kitchen with the guide overlay; the first lesson's target is the pineapple machine.</summary>
	public static FoodPlateControl[] buildWithGuide(Transform root, Transform prefabs)
	{
		FoodPlateControl[] orders = build(root, prefabs);
		GameObject overlay = GameBoot.obj(root, "GuideShop6", false);
		guide = overlay.AddComponent<GuideShop6>();
		guide.transf_panel = overlay.transform;
		LevelScene.guideTalk(overlay.transform, out guide.t_talk, out guide.i_talkBack, out guide.i_pic, out guide.i_finger, out guide.anim_finger);
		guide.guide_boluo = machine.transform;
		guide.guide_shengXia = shrimp.transform;	// the shrimp lesson: shrimp onto the grill
		guide.guide_kaolu = grill.transform;
		overlay.SetActive(true);
		return orders;
	}
}
