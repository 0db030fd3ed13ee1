using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Shop 3's kitchen (chapter 2): the ice-cream cup seats as Shop3MakeFoodManager reads them, and
/// the candy-floss machine with its yellow, red and purple sugars, the waffle machine, the first
/// cream flavour and the shelf of oranges, masks and straw hats.
/// Its data are the chapter's ShopUpgradeData: 2_0 waffle machine, 2_1 ice cream, 2_2 cup seats,
/// 2_3 candy-floss machine, 2_4 candy floss, 2_5 orange, 2_6 mask, 2_7 straw hat (the shelf items).
/// Seats and waffle points: as many as the most any upgrade level uses.
/// </summary>
public static class Shop3Scene
{
	public static Shop3MakeFoodManager kitchen;
	public static CottonCandyManager machine;
	public static CottonCandyControl[] sugars;
	public static WaffleManager waffles;
	public static AccessoriesItemControl flavour;
	public static ShopItemManager[] shelf;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop3MakeFoodManager>(root, "Shop3MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei = LevelScene.data("2_2");
		kitchen.group_canwei = LevelScene.slots(t, "canwei", 5);
		kitchen.group_canweiSuo = LevelScene.slots(t, "canweiSuo", 4);
		FoodPlateIceCreamControl cup = LevelScene.plate<FoodPlateIceCreamControl>(prefabs, "pd_iceBox", FoodItemControl.FoodType.shop3_IceCream, LevelScene.data("2_1"), 8);
		cup.obj_creamList = LevelScene.slots(cup.transform, "cream", 2);
		kitchen.pd_iceBox = cup.gameObject;

		machine = GameBoot.make<CottonCandyManager>(root, "CottonCandyManager");
		Transform m = machine.transform;
		machine.myData = LevelScene.data("2_3");
		FoodItemControl.FoodType[] colours = { FoodItemControl.FoodType.shop3_candy_yellow, FoodItemControl.FoodType.shop3_candy_red, FoodItemControl.FoodType.shop3_candy_purple };
		machine.obj_cottoncandy = new GameObject[colours.Length];
		sugars = new CottonCandyControl[colours.Length];
		for (int i = 0; i < colours.Length; i++)
		{
			// A candy floss is a plate with its one part present; its sugar, dropped on the machine, spins it.
			FoodPlate3Control candy = LevelScene.readyPlate<FoodPlate3Control>(prefabs, "pb_candy_" + i, colours[i], LevelScene.data("2_4"));
			machine.obj_cottoncandy[i] = candy.gameObject;
			CottonCandyControl sugar = sugars[i] = GameBoot.make<CottonCandyControl>(GameBoot.obj(root, "sugar_slot").transform, "sugar_" + i);
			sugar.gameObject.AddComponent<PolygonCollider2D>();
			sugar.myData = LevelScene.data("2_4");
			sugar.foodType = colours[i];
			sugar.mImage = sugar.gameObject.AddComponent<Image>();
			sugar.pic = LevelScene.sprites("sugar_" + i, 2 * sugar.myData.price.Length);
		}
		machine.pointList = LevelScene.transforms(m, "point", 3);
		machine.skeletonAnimation = GameBoot.make<SkeletonGraphic>(m, "skeleton");
		LevelScene.timer(m, out machine.img_timeBack, out machine.img_time);

		// A cup's part 0 is the waffle from the machine, parts 1 to 4 the flavours.
		IngredientsControl waffle = GameBoot.make<IngredientsControl>(prefabs, "pb_waffle");
		waffle.gameObject.AddComponent<PolygonCollider2D>();
		waffle.myData = LevelScene.data("2_1");
		waffle.foodType = FoodItemControl.FoodType.shop3_IceCream;
		waffles = GameBoot.make<WaffleManager>(root, "WaffleManager");
		waffles.myData = LevelScene.data("2_0");
		waffles.obj_waffle = waffle.gameObject;
		waffles.pointList = LevelScene.transforms(waffles.transform, "point", 5);
		waffles.lockList = LevelScene.slots(waffles.transform, "lock", 4);
		waffles.spine_machine = GameBoot.make<SkeletonGraphic>(waffles.transform, "spine");
		LevelScene.timer(waffles.transform, out waffles.img_timeBack, out waffles.img_time);

		flavour = LevelScene.accessory(GameBoot.obj(root, "flavour_slot").transform, "flavour_0", LevelScene.data("2_1"), FoodItemControl.FoodType.shop3_IceCream);

		FoodItemControl.FoodType[] goods = { FoodItemControl.FoodType.shop3_orange, FoodItemControl.FoodType.shop3_mask, FoodItemControl.FoodType.shop3_strawhat };
		Transform s = GameBoot.obj(root, "shelf").transform;
		shelf = new ShopItemManager[goods.Length];
		for (int i = 0; i < goods.Length; i++)
			shelf[i] = LevelScene.shelfItem(s, "item_" + i, goods[i], LevelScene.data("2_" + (5 + i)));

		FoodPlateControl[] orders = new FoodPlateControl[1 + colours.Length + goods.Length];
		orders[0] = cup;
		for (int i = 0; i < colours.Length; i++) orders[i + 1] = machine.obj_cottoncandy[i].GetComponent<FoodPlateControl>();
		for (int i = 0; i < goods.Length; i++) orders[1 + colours.Length + i] = shelf[i];
		return orders;
	}
	public static GuideShop3 guide;

	/// <summary>The kitchen with the guide overlay and the first lesson's targets (the cup seats, the waffle machine, the flavour).</summary>
	public static FoodPlateControl[] buildWithGuide(Transform root, Transform prefabs)
	{
		FoodPlateControl[] orders = build(root, prefabs);
		GameObject overlay = GameBoot.obj(root, "GuideShop3", false);
		guide = overlay.AddComponent<GuideShop3>();
		guide.transf_panel = overlay.transform;
		guide.myImage = overlay.AddComponent<Image>();
		LevelScene.guideTalk(overlay.transform, out guide.t_talk, out guide.i_talkBack, out guide.i_pic, out guide.i_finger, out guide.anim_finger);
		guide.guide_boxR = GameBoot.obj(root, "guide_boxR").transform;
		guide.guide_waffleM = waffles.transform;
		guide.guide_ice1 = flavour.transform.parent;
		overlay.SetActive(true);
		return orders;
	}
}
