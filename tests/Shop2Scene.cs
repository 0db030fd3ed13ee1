using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Shop 2's kitchen (chapter 1): the plate seats, grills (with their raw meat) and sausage machines
/// as Shop2MakeFoodManager reads them, and the oyster station. Its data are the chapter's
/// ShopUpgradeData: 1_0 grill, 1_1 plate and its meat, 1_2 plate seats, 1_3 sausage machine,
/// 1_4 sausage, 1_5 beer machine and beer, 1_6 oyster station, 1_7 oyster, 1_9 chips machine, 1_10 chips.
/// </summary>
public static class Shop2Scene
{
	public static Shop2MakeFoodManager kitchen;
	public static OysterManager oysters;
	public static ChipsManager chips;
	public static BeerManager beer;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop2MakeFoodManager>(root, "Shop2MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");
		kitchen.data_canwei = LevelScene.data("1_2");
		kitchen.group_canwei = LevelScene.slots(t, "canwei", 4);
		kitchen.group_suo = LevelScene.slots(t, "suo", 1);
		kitchen.pd_plant = LevelScene.plate<FoodPlate2Control>(prefabs, "pd_plant", FoodItemControl.FoodType.shop_plate, LevelScene.data("1_1"), 2).gameObject;
		kitchen.data_bbqM = LevelScene.data("1_0");
		kitchen.pb_bbq_sheng = Shop1Scene.food(prefabs, "pb_bbq_sheng", FoodItemControl.FoodType.shop2_bbq, LevelScene.data("1_1"));
		kitchen.group_bbqM = LevelScene.slots(t, "bbqM", 4);
		kitchen.group_kaorou = LevelScene.slots(t, "kaorou", 3);
		kitchen.group_kourouEff = LevelScene.slots(t, "kourouEff", 3);
		kitchen.data_sausageM = LevelScene.data("1_3");
		kitchen.pb_sausage_sheng = Shop1Scene.food(prefabs, "pb_sausage_sheng", FoodItemControl.FoodType.shop2_sausage, LevelScene.data("1_4"));
		kitchen.group_sausageM = LevelScene.slots(t, "sausageM", 3);
		kitchen.group_xiangchang = LevelScene.slots(t, "xiangchang", 3);
		kitchen.group_kaochangEff = LevelScene.slots(t, "kaochangEff", 3);

		// A done oyster is a plate with its one part present.
		FoodPlate2Control oyster = LevelScene.readyPlate<FoodPlate2Control>(prefabs, "pb_oyster", FoodItemControl.FoodType.shop2_shenghao, LevelScene.data("1_7"));

		oysters = GameBoot.make<OysterManager>(root, "OysterManager");
		Transform o = oysters.transform;
		oysters.myData = LevelScene.data("1_6");
		oysters.pb_oyster = oyster.gameObject;
		oysters.pointList = LevelScene.transforms(o, "point", 4);
		oysters.lockList = LevelScene.slots(o, "lock", 3);
		oysters.raw_list = LevelScene.slots(o, "raw", oysters.myData.price.Length);
		oysters.skeletonAnimation = GameBoot.make<SkeletonGraphic>(o, "skeleton");
		LevelScene.timer(o, out oysters.img_timeBack, out oysters.img_time);

		// A batch of chips fills the station's free points; each is a plate with its one part present.
		FoodPlate2Control chip = LevelScene.readyPlate<FoodPlate2Control>(prefabs, "pb_chips", FoodItemControl.FoodType.shop2_chip, LevelScene.data("1_10"));

		chips = GameBoot.make<ChipsManager>(root, "ChipsManager");
		Transform c = chips.transform;
		chips.mRectTransform = (RectTransform)GameBoot.obj(c, "burnt").transform;
		chips.myData = LevelScene.data("1_9");
		chips.pb_chips = chip.gameObject;
		chips.pointList = LevelScene.transforms(c, "point", 5);
		chips.lockList = LevelScene.slots(c, "lock", 4);
		chips.skeletonAnimation = GameBoot.make<SkeletonGraphic>(c, "skeleton");
		LevelScene.timer(c, out chips.img_timeBack, out chips.img_time, out chips.img_timeLight, out chips.timeAnim);

		// A beer fills at the tap, then is dragged as a plate.
		DrinksControl drink = LevelScene.cup(prefabs, "pb_beer", FoodItemControl.FoodType.shop2_beer, LevelScene.data("1_5"));

		beer = GameBoot.make<BeerManager>(root, "BeerManager");
		Transform b = beer.transform;
		beer.data = LevelScene.data("1_5");
		beer.pb_drink = drink.gameObject;
		int taps = beer.data.useNum[beer.data.useNum.Length - 1];
		beer.isUse = new bool[taps];
		beer.ponit = LevelScene.transforms(b, "ponit", taps);
		beer.sf_drink = new ParticleSystem[taps];
		beer.img_list = new Image[taps];
		for (int i = 0; i < taps; i++)
		{
			beer.sf_drink[i] = GameBoot.make<ParticleSystem>(b, "sf_drink_" + i);
			beer.img_list[i] = GameBoot.make<Image>(b, "img_" + i);
		}
		beer.spx_list = LevelScene.sprites("beer", beer.data.useNum.Length);

		return new FoodPlateControl[] { kitchen.pd_plant.GetComponent<FoodPlateControl>(), oyster, chip, drink };
	}
	public static GuideShop2 guide;
	public static AccessoriesItemControl bbqSauce;

	/// <summary>
	/// The kitchen with the first lesson's parts: the guide overlay, the plate's third part (the
	/// barbecue sauce) and the sauce with its spoon, the guide's targets.
	/// </summary>
	public static FoodPlateControl[] buildWithGuide(Transform root, Transform prefabs)
	{
		FoodPlateControl[] orders = build(root, prefabs);
		FoodPlateControl plate = kitchen.pd_plant.GetComponent<FoodPlateControl>();
		plate.stepState = new bool[3];
		plate.img_foods = new GameObject[] { plate.img_foods[0], plate.img_foods[1], GameBoot.obj(plate.transform, "img_food_2", false) };

		Transform t = kitchen.transform;
		kitchen.guide_panziR = GameBoot.obj(t, "guide_panziR").transform;
		kitchen.guide_kaorouR = GameBoot.obj(t, "guide_kaorouR").transform;
		kitchen.guide_kaoroujiangR = GameBoot.obj(t, "guide_kaoroujiangR").transform;
		kitchen.guide_kaoroujiangShaozi = GameBoot.obj(kitchen.guide_kaoroujiangR, "shaozi").transform;
		bbqSauce = LevelScene.accessory(kitchen.guide_kaoroujiangR, "sauce", LevelScene.data("1_1"), FoodItemControl.FoodType.shop_plate);
		bbqSauce.order = 1;

		GameObject overlay = GameBoot.obj(root, "GuideShop2", false);
		guide = overlay.AddComponent<GuideShop2>();
		overlay.AddComponent<Image>();
		LevelScene.guideTalk(overlay.transform, out guide.t_talk, out guide.i_talkBack, out guide.i_pic, out guide.i_finger, out guide.anim_finger);
		overlay.SetActive(true);
		return orders;
	}
}
