using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Xunit;

/// <summary>
/// What the "Game&lt;N&gt;" and "GameHUD" scenes hold for a level, put in place when the engine
/// stand-in loads them (as GameBoot does for the boot scenes). The common part (GameManager,
/// GuestManager and its guest prefab, coins, bin, GameHUD) is here; a shop's kitchen comes from a
/// ShopBuilder such as Shop1Scene.build. Only the fields the code reads are assigned.
/// </summary>
public static class LevelScene
{
	/// <summary>Builds a shop's food controls under root (prefabs go under the inactive holder) and
	/// returns the plates a guest's order shows, one per food type the shop sells.</summary>
	public delegate FoodPlateControl[] ShopBuilder(Transform root, Transform prefabs);

	static ShopBuilder shop;
	static string gameScene;

	/// <summary>The Game scene's root and its inactive prefab holder.</summary>
	public static Transform root, prefabs;
	public static RubbishControl rubbish;

	/// <summary>Builds the level's scenes from now on when "Game&lt;chapter+1&gt;" and "GameHUD" load.</summary>
	public static void hook(int chapter, ShopBuilder shopBuilder)
	{
		shop = shopBuilder;
		gameScene = LoadLevel.SceneName.Game.ToString() + (chapter + 1);
		SceneManager.sceneLoaded -= onSceneLoaded;
		SceneManager.sceneLoaded += onSceneLoaded;
	}

	/// <summary>Picks the level as LevelControl.startGame and the level panel do (no prop chosen yet).</summary>
	public static void select(int chapter, int level, ShopBuilder shopBuilder)
	{
		hook(chapter, shopBuilder);
		GameBean.setSelectLevel(chapter, level);
		PropManager.selectPropList = new bool[3];
	}

	/// <summary>
	/// The panel's start button: LoadingHUD, then the Game and GameHUD scenes; runs until the target
	/// banner has gone and the clock runs.
	/// </summary>
	public static bool start()
	{
		LoadLevel.loadSceneLoadingHUD(gameScene, LoadLevel.SceneName.GameHUD.ToString());
		return playing();
	}

	/// <summary>Runs until the level's target banner has gone and the clock runs.</summary>
	public static bool playing()
	{
		return EngineHost.RunUntil(() => GameHUD.instance && !GameHUD.instance.isPauseGame && !GameHUD.instance.p_tagert.gameObject.activeSelf, 30f);
	}

	public static bool play(int chapter, int level, ShopBuilder shopBuilder)
	{
		select(chapter, level, shopBuilder);
		return start();
	}

	/// <summary>A new game (TestGame.boot) whose shop has every level before that one played with three stars, in that level.</summary>
	public static bool playInNewGame(int chapter, int level, ShopBuilder shopBuilder)
	{
		TestGame.boot();
		for (int i = 0; i < level; i++) GameBean.shopBeans[chapter].level_stars[i] = 3;
		return play(chapter, level, shopBuilder);
	}

	static void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == gameScene) buildGame();
		else if (scene.name == LoadLevel.SceneName.GameHUD.ToString()) buildHUD();
	}

	static GameObject go(Transform parent, string name) { return GameBoot.obj(parent, name); }
	static Text text(Transform parent, string name) { return GameBoot.make<Text>(parent, name); }
	static Image image(Transform parent, string name) { return GameBoot.make<Image>(parent, name); }

	public static Sprite[] sprites(string name, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = new Sprite(name + "_" + i);
		return list;
	}

	/// <summary>A template object that stays out of the scenes (EngineHost.MarkAsPrefab).</summary>
	public static GameObject prefab(string name)
	{
		GameObject p = new GameObject(name);
		EngineHost.MarkAsPrefab(p);
		return p;
	}

	/// <summary>The "Game&lt;N&gt;" scene: GameManager, the canvas, guest spots, GuestManager, bin and the shop's kitchen.</summary>
	public static void buildGame()
	{
		GameObject scene = GameBoot.obj(null, gameScene, false);
		root = scene.transform;
		prefabs = GameBoot.obj(root, "prefabs", false).transform;

		GameManager game = scene.AddComponent<GameManager>();
		game.mCanvas = GameBoot.make<Canvas>(root, "Canvas");
		game.mCamera = GameBoot.make<Camera>(root, "Camera");
		game.spx_timeBack = sprites("timeBack", 3);
		game.spx_time = sprites("time", 3);
		game.spx_timeLight = sprites("timeLight", 3);

		// The persistent managers' parts that coins and the bin use: the reward pop-up's flying exp, the deducted gold.
		ActivityScene.rewardPopup();
		DeductGoldControl deduct = GameBoot.make<DeductGoldControl>(prefabs, "pb_t_deductGold");
		deduct.t_num = text(deduct.transform, "t_num");
		TipsManager.instance.pb_t_deductGold = deduct.gameObject;

		FoodPlateControl[] orders = shop(root, prefabs);

		GuestManager guests = GameBoot.make<GuestManager>(root, "GuestManager");
		Transform g = guests.transform;
		guests.createLiftPoint = (RectTransform)go(g, "createLiftPoint").transform;
		guests.createLiftPoint.anchoredPosition = new Vector2(-40, 0);
		guests.createRightPoint = (RectTransform)go(g, "createRightPoint").transform;
		guests.createRightPoint.anchoredPosition = new Vector2(40, 0);
		int spots = 3;
		guests.guestsList = new Transform[spots];
		guests.goldsList = new Transform[spots];
		for (int i = 0; i < spots; i++)
		{
			guests.guestsList[i] = go(g, "guest_" + i).transform;
			guests.goldsList[i] = go(g, "gold_" + i).transform;
		}
		GameObject guest = guestPrefab(orders);
		guests.pb_guest = new GameObject[] { guest, guest, guest };

		rubbish = GameBoot.make<RubbishControl>(root, "rubbish");
		rubbish.i_cap = rubbish.gameObject.AddComponent<Image>();
		rubbish.sp_cap = sprites("cap", 2);

		scene.SetActive(true);
	}

	/// <summary>A guest: its patience bar, its order bubble with three points, its Spine body and its coin.</summary>
	static GameObject guestPrefab(FoodPlateControl[] orders)
	{
		GuestControl guest = GameBoot.make<GuestControl>(prefabs, "pb_guest");
		Transform t = guest.transform;
		guest.eff_time = GameBoot.make<ParticleSystem>(t, "eff_time");
		guest.imgWaitTime = image(t, "imgWaitTime");
		guest.spx_time = sprites("wait", 3);
		guest.viewNeedFood = GameBoot.obj(t, "viewNeedFood", false);
		guest.pointList = new Transform[3];
		for (int i = 0; i < 3; i++) guest.pointList[i] = go(guest.viewNeedFood.transform, "point_" + i).transform;
		guest.needsList = orders;
		guest.skeletonAnimation = GameBoot.make<SkeletonGraphic>(t, "skeleton");
		guest.eff_done = go(prefabs, "eff_done");

		GoldControl gold = GameBoot.make<GoldControl>(prefabs, "pb_gold");
		gold.i_image = gold.gameObject.AddComponent<Image>();
		gold.sprite_list = sprites("gold", 3);
		gold.eff_get = go(prefabs, "eff_get");
		guest.gold = gold.gameObject;
		return guest.gameObject;
	}

	/// <summary>A cooking timer: its back and fill images.</summary>
	public static void timer(Transform parent, out Image back, out Image fill)
	{
		back = image(parent, "img_timeBack");
		fill = image(back.transform, "img_time");
	}

	/// <summary>A cooking timer with its light image and its blink animation too.</summary>
	public static void timer(Transform parent, out Image back, out Image fill, out Image light, out Animation blink)
	{
		timer(parent, out back, out fill);
		light = image(back.transform, "img_timeLight");
		blink = back.gameObject.AddComponent<Animation>();
	}

	/// <summary>An EventTrigger entry as the inspector wires it: that touch calls the handler.</summary>
	public static void on(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> handler)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(handler);
		trigger.triggers.Add(entry);
	}

	/// <summary>A dish as a kitchen slot or an order shows it: a plate with one image per part.</summary>
	public static T plate<T>(Transform parent, string name, FoodItemControl.FoodType type, ShopUpgradeData data, int parts) where T : FoodPlateControl
	{
		T plate = GameBoot.make<T>(parent, name);
		plate.gameObject.AddComponent<PolygonCollider2D>();
		plate.foodType = type;
		plate.myData = data;
		plate.mySeasoningData = new ShopUpgradeData[0];
		plate.stepState = new bool[parts];
		plate.img_foods = new GameObject[parts];
		for (int i = 0; i < parts; i++) plate.img_foods[i] = GameBoot.obj(plate.transform, "img_food_" + i, false);
		return plate;
	}

	/// <summary>A dish ready as its machine makes it: a plate with its one part there.</summary>
	public static T readyPlate<T>(Transform parent, string name, FoodItemControl.FoodType type, ShopUpgradeData data) where T : FoodPlateControl
	{
		T ready = plate<T>(parent, name, type, data, 1);
		ready.stepState[0] = true;
		ready.img_foods[0].SetActive(true);
		return ready;
	}

	/// <summary>A shelf item (ShopItemManager), a dish that never runs out: a drag image follows the finger and goes back under it.</summary>
	public static ShopItemManager shelfItem(Transform parent, string name, FoodItemControl.FoodType type, ShopUpgradeData data)
	{
		ShopItemManager item = readyPlate<ShopItemManager>(parent, name, type, data);
		item.targetRectTransform = (RectTransform)go(item.transform, "drag").transform;
		return item;
	}

	/// <summary>A drink cup (a plate of no parts): its images per state and its timer.</summary>
	public static DrinksControl cup(Transform prefabs, string name, FoodItemControl.FoodType type, ShopUpgradeData data)
	{
		DrinksControl cup = plate<DrinksControl>(prefabs, name, type, data, 0);
		Transform c = cup.transform;
		cup.gameObject.AddComponent<Image>();
		cup.img_empty = go(c, "img_empty");
		cup.img_full = go(c, "img_full");
		cup.img_drag = go(c, "img_drag");
		timer(c, out cup.img_timeBack, out cup.img_time);
		return cup;
	}

	/// <summary>An item dragged onto a dish (a topping, sauce, flavour or raw ingredient): its image per state.</summary>
	public static AccessoriesItemControl accessory(Transform parent, string name, ShopUpgradeData data, FoodItemControl.FoodType type)
	{
		AccessoriesItemControl item = GameBoot.make<AccessoriesItemControl>(parent, name);
		item.gameObject.AddComponent<PolygonCollider2D>();
		item.myData = data;
		item.mImage = item.gameObject.AddComponent<Image>();
		item.pic = sprites(name, 2 * data.price.Length);
		item.foodType = type;
		return item;
	}

	/// <summary>The shop's ShopUpgradeData of that key, from GameData.instance.shopUpgradeList[chapter].</summary>
	public static ShopUpgradeData data(string key)
	{
		foreach (ShopUpgradeData d in GameData.instance.shopUpgradeList[GameBean.select_chapter].list)
			if (d.key == key) return d;
		throw new ArgumentException(key);
	}

	/// <summary>The "GameHUD" scene: clock, coins, stars, guests left, target banner, pause and result panels.</summary>
	public static void buildHUD()
	{
		GameObject scene = GameBoot.obj(null, "GameHUD", false);
		Transform t = scene.transform;
		GameHUD hud = scene.AddComponent<GameHUD>();
		hud.mCanvas = GameBoot.make<Canvas>(t, "Canvas");
		hud.mCamera = GameBoot.make<Camera>(t, "Camera");
		hud.t_exp_xp = text(t, "t_exp_xp");
		hud.i_expLine = image(t, "i_expLine");
		hud.t_lv = text(t, "t_lv");
		hud.eff_levelup = go(t, "eff_levelup");
		hud.pos_exp = go(t, "pos_exp").transform;
		hud.t_golds = text(t, "t_golds");
		hud.i_progress = image(t, "i_progress");
		hud.i_stars = new Image[3];
		hud.eff_stars = new GameObject[3];
		hud.itemEffList = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			hud.i_stars[i] = image(t, "i_star_" + i);
			hud.eff_stars[i] = go(t, "eff_star_" + i);
			hud.itemEffList[i] = go(t, "itemEff_" + i);
		}
		hud.t_lastPeopleNum = text(t, "t_lastPeopleNum");
		hud.i_guestProgress = image(t, "i_guestProgress");
		hud.t_cutTime = text(t, "t_cutTime");
		hud.i_timeProgress = image(t, "i_timeProgress");
		hud.eff_time = GameBoot.make<ParticleSystem>(t, "eff_time");
		hud.i_alert = go(t, "i_alert");
		hud.mask_alert = go(t, "mask_alert");
		hud.view_debug = go(t, "view_debug");
		hud.p_setting = go(t, "p_setting");
		hud.p_playInterstitial = go(t, "p_playInterstitial");
		hud.p_activityEnd = go(t, "p_activityEnd");
		hud.t_targetTips = text(go(t, "targetTips").transform, "t_targetTips");
		hud.p_showVideo = go(t, "p_showVideo");

		hud.p_pause = go(t, "p_pause");
		hud.ads_pausePosition = (RectTransform)go(hud.p_pause.transform, "ads_pausePosition").transform;

		hud.p_tagert = image(t, "p_tagert");
		hud.i_tagertBack = image(hud.p_tagert.transform, "i_tagertBack");
		hud.t_tagertValue = text(hud.p_tagert.transform, "t_tagertValue");

		hud.p_end = go(t, "p_end");
		Transform e = hud.p_end.transform;
		hud.view_endButton = go(e, "view_endButton");
		hud.b_share = go(e, "b_share");
		hud.b_getFreeGems = go(e, "b_getFreeGems");
		hud.view_win = go(e, "view_win");
		hud.view_fail = go(e, "view_fail");
		hud.eff_piaodai = GameBoot.make<ParticleSystem>(e, "eff_piaodai");
		hud.spine_star = GameBoot.make<SkeletonGraphic>(e, "spine_star");
		hud.spine_laba_left = GameBoot.make<SkeletonGraphic>(e, "spine_laba_left");
		hud.spine_laba_right = GameBoot.make<SkeletonGraphic>(e, "spine_laba_right");
		hud.i_end_title = image(e, "i_end_title");
		hud.spx_end_title_complete = new Sprite("end_title_complete");
		hud.spx_end_title_fail = new Sprite("end_title_fail");
		hud.t_complete = text(e, "t_complete");
		hud.t_shouyi = text(e, "t_shouyi");
		hud.t_xiaofei = text(e, "t_xiaofei");
		hud.t_exp = text(e, "t_exp");
		hud.t_guestes = text(e, "t_guestes");
		hud.t_allEarnings = text(e, "t_allEarnings");
		scene.SetActive(true);
	}

	/// <summary>Objects name_0 .. name_(count-1) under parent: a kitchen's seats, locks and spots.</summary>
	public static GameObject[] slots(Transform parent, string name, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++) list[i] = GameBoot.obj(parent, name + "_" + i);
		return list;
	}

	/// <summary>The same as slots, as transforms: a machine's points.</summary>
	public static Transform[] transforms(Transform parent, string name, int count)
	{
		return Array.ConvertAll(slots(parent, name, count), o => o.transform);
	}

	/// <summary>A guest who has arrived and shows its order.</summary>
	public static GuestControl waitingGuest()
	{
		foreach (Transform spot in GuestManager.instance.guestsList)
		{
			GuestControl g = spot.childCount > 0 ? spot.GetChild(0).GetComponent<GuestControl>() : null;
			if (g && g.viewNeedFood.activeSelf) return g;
		}
		return null;
	}

	/// <summary>Drags a cooked food onto a plate as the touches do.</summary>
	public static void putOn(FoodItemControl food, FoodPlateControl plate)
	{
		food.touchDown();
		food.drag();
		plate.enter();
		food.touchUp();
		plate.exit();
	}

	/// <summary>Drags a dish onto a guest as the touches do; returns the coin the guest leaves.</summary>
	public static GoldControl serve(FoodPlateControl dish, GuestControl guest)
	{
		dish.touchDown();
		dish.drag();
		guest.enter();
		dish.touchUp();
		EngineHost.RunFrame();
		return coinOf(guest);
	}

	/// <summary>Drags a dish into the bin as the touches do, once no guest is left under the finger.</summary>
	public static void bin(FoodPlateControl dish)
	{
		Assert.True(EngineHost.RunUntil(() => !GameManager.instance.tempGuest, 30f));
		dish.touchDown();
		dish.drag();
		rubbish.enter();
		dish.touchUp();
		EngineHost.RunFrame();
		Assert.False(dish);
	}

	/// <summary>The coin a guest has left at its spot, if any.</summary>
	public static GoldControl coinOf(GuestControl guest)
	{
		Transform spot = GuestManager.instance.goldsList[Array.IndexOf(GuestManager.instance.guestsList, guest.transform.parent)];
		return spot.childCount > 0 ? spot.GetChild(0).GetComponent<GoldControl>() : null;
	}

	/// <summary>Waits for a guest whose order is that one dish and hands it over; returns the coin the guest leaves.</summary>
	public static GoldControl serveTheOrder(FoodItemControl.FoodType food, FoodPlateControl dish)
	{
		GuestControl guest = null;
		Assert.True(EngineHost.RunUntil(() => (guest = waitingGuest()), 30f));
		Assert.Equal(new[] { food }, guest.needFoodType);
		return serve(dish, guest);
	}

	/// <summary>Takes a guest's coin as a touch does: the HUD counts the dish's price and shows it with the tip.</summary>
	public static void takeCoin(GoldControl coin, int price)
	{
		coin.touchDown();
		EngineHost.RunFrame();
		GameHUD hud = GameHUD.instance;
		Assert.Equal(price, hud.earnGolds);
		Assert.Equal((hud.earnGolds + hud.tipGolds).ToString(), hud.t_golds.text);
	}

	/// <summary>The first guest is served; its coin pays the price (takeCoin) and nothing threw on the way.</summary>
	public static void firstGuestPaid(GoldControl coin, int price)
	{
		Assert.Equal(1, GameManager.guestCount);
		takeCoin(coin, price);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>A shop guide's talk box and finger on its overlay: the text, its back, the picture, the finger and its animator.</summary>
	public static void guideTalk(Transform overlay, out Text talk, out GameObject talkBack, out GameObject pic, out GameObject finger, out Animator fingerAnimator)
	{
		talk = text(overlay, "t_talk");
		talkBack = go(overlay, "i_talkBack");
		pic = go(overlay, "i_pic");
		finger = go(overlay, "i_finger");
		fingerAnimator = finger.AddComponent<Animator>();
	}

	/// <summary>A private field the kitchen keeps to itself (its sale counters have no public reader).</summary>
	public static T field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
	}

	/// <summary>A prop slot of the level panel (ShopInforHUD), named "prop_&lt;id&gt;" as PropControl reads its id.</summary>
	public static PropControl prop(Transform parent, int id)
	{
		GameObject holder = GameBoot.obj(parent, "props_" + id, false);
		GameObject slot = go(holder.transform, "prop_" + id);
		slot.AddComponent<Image>();
		PropControl prop = slot.AddComponent<PropControl>();
		Transform t = slot.transform;
		prop.i_select = go(t, "i_select");
		prop.i_itemNumBack = go(t, "i_itemNumBack");
		prop.t_num = text(prop.i_itemNumBack.transform, "t_num");
		prop.i_lock = go(t, "i_lock");
		prop.i_puls = go(t, "i_puls");
		prop.i_video = go(t, "i_video");
		holder.SetActive(true);
		return prop;
	}
}

/// <summary>
/// Shop 1's kitchen (chapter 0): the bacon grills and the sandwich plates, the meatball grills and
/// boxes, as Shop1MakeFoodManager reads them, the drinks machine and the popcorn machine. Its data
/// are the chapter's ShopUpgradeData: 0_0 bacon grill, 0_1 sandwich, 0_2 sandwich seats, 0_3
/// meatball grill, 0_4 meatball, 0_5 boxes, 0_6 drinks machine, 0_7 cola, 0_9 popcorn machine
/// (open from 3 starred levels), 0_10 popcorn, 0_13 the sandwich's topping (open from 4).
/// </summary>
public static class Shop1Scene
{
	public static Shop1MakeFoodManager kitchen;
	public static DrinksManager drinks;
	public static PopcornManager popcorn;
	public static AccessoriesItemControl topping;

	public static FoodPlateControl[] build(Transform root, Transform prefabs)
	{
		kitchen = GameBoot.make<Shop1MakeFoodManager>(root, "Shop1MakeFoodManager");
		Transform t = kitchen.transform;
		kitchen.guide_camera = GameBoot.obj(t, "guide_camera");

		kitchen.data_peigenM = LevelScene.data("0_0");
		kitchen.pb_peigen_sheng = food(prefabs, "pb_peigen_sheng", FoodItemControl.FoodType.sanmingzhi, LevelScene.data("0_1"));
		kitchen.group_peigenM = LevelScene.slots(t, "peigenM", 5);
		kitchen.data_hanbaoR = LevelScene.data("0_2");
		// A sandwich plate's part 0 is the bacon, part 1 the topping; their data line up with the parts, so the
		// plate sells for its own price plus the bacon's (and the topping's), as FoodPlateControl.getPrice adds them.
		FoodPlateControl sandwich = LevelScene.plate<FoodPlateControl>(prefabs, "pb_hanbaoPanzi", FoodItemControl.FoodType.sanmingzhi, LevelScene.data("0_1"), 2);
		sandwich.mySeasoningData = new ShopUpgradeData[] { LevelScene.data("0_1"), LevelScene.data("0_13") };
		kitchen.pb_hanbaoPanzi = sandwich.gameObject;
		kitchen.group_hanbaoR = LevelScene.slots(t, "hanbaoR", 5);
		kitchen.lock_mianbao_canwei = LevelScene.slots(t, "lock_mianbao", 5);

		topping = LevelScene.accessory(GameBoot.obj(root, "topping_slot").transform, "topping_0", LevelScene.data("0_13"), FoodItemControl.FoodType.sanmingzhi);
		topping.link_Lock = GameBoot.obj(root, "topping_lock");

		kitchen.data_wanziM = LevelScene.data("0_3");
		kitchen.pb_wanzi_sheng = food(prefabs, "pb_wanzi_sheng", FoodItemControl.FoodType.wanzi, LevelScene.data("0_4"));
		kitchen.group_wanziM = LevelScene.slots(t, "wanziM", 5);
		kitchen.data_wanziR = LevelScene.data("0_5");
		kitchen.pd_wanziBox = LevelScene.plate<FoodPlateControl>(prefabs, "pd_wanziBox", FoodItemControl.FoodType.wanzi, LevelScene.data("0_4"), 1).gameObject;
		kitchen.group_wanziR = LevelScene.slots(t, "wanziR", 5);
		kitchen.lock_jipai_canwei = LevelScene.slots(t, "lock_jipai", 5);

		// Five points per machine, the most any upgrade level uses.
		drinks = GameBoot.make<DrinksManager>(root, "DrinksManager");
		drinks.data = LevelScene.data("0_6");
		drinks.pb_drink = cola(prefabs).gameObject;
		drinks.isUse = new bool[5];
		drinks.ponit = LevelScene.transforms(drinks.transform, "ponit", 5);
		drinks.sf_drink = new ParticleSystem[5];
		for (int i = 0; i < 5; i++) drinks.sf_drink[i] = GameBoot.make<ParticleSystem>(drinks.transform, "sf_drink_" + i);

		// A bag of popcorn is ready as the machine makes it: its one part is there.
		FoodPlateControl bag = LevelScene.readyPlate<FoodPlateControl>(prefabs, "pb_popcorn", FoodItemControl.FoodType.baomihua, LevelScene.data("0_10"));
		popcorn = GameBoot.make<PopcornManager>(root, "PopcornManager");
		Transform p = popcorn.transform;
		popcorn.myData = LevelScene.data("0_9");
		popcorn.pb_popcorn = bag.gameObject;
		popcorn.pointList = LevelScene.transforms(p, "point", 5);
		popcorn.lockList = LevelScene.slots(p, "lock", 4);
		popcorn.Skeleton_list = new SkeletonGraphic[popcorn.myData.price.Length];
		for (int i = 0; i < popcorn.Skeleton_list.Length; i++) popcorn.Skeleton_list[i] = GameBoot.make<SkeletonGraphic>(p, "machine_" + i);
		LevelScene.timer(p, out popcorn.img_timeBack, out popcorn.img_time);

		return new FoodPlateControl[] {
			kitchen.pb_hanbaoPanzi.GetComponent<FoodPlateControl>(),
			kitchen.pd_wanziBox.GetComponent<FoodPlateControl>(),
			bag,
			drinks.pb_drink.GetComponent<FoodPlateControl>(),
		};
	}

	/// <summary>A cola cup: its images per state, its timer, and the EventTrigger the machine forwards touches to.</summary>
	static DrinksControl cola(Transform prefabs)
	{
		DrinksControl cup = LevelScene.cup(prefabs, "pb_drink", FoodItemControl.FoodType.kele, LevelScene.data("0_7"));
		EventTrigger touches = cup.gameObject.AddComponent<EventTrigger>();
		LevelScene.on(touches, EventTriggerType.PointerDown, e => cup.touchDown());
		LevelScene.on(touches, EventTriggerType.Drag, e => cup.drag());
		LevelScene.on(touches, EventTriggerType.PointerUp, e => cup.touchUp());
		return cup;
	}

	/// <summary>A raw food that cooks on a grill: its image per state, and its timer images.</summary>
	public static GameObject food(Transform prefabs, string name, FoodItemControl.FoodType type, ShopUpgradeData data)
	{
		FoodItemControl food = GameBoot.make<FoodItemControl>(prefabs, name);
		Transform t = food.transform;
		food.foodType = type;
		food.myData = data;
		food.mImage = food.gameObject.AddComponent<Image>();
		food.img_states = new FoodItemControl.SpxStateList[data.price.Length];
		for (int i = 0; i < food.img_states.Length; i++)
		{
			food.img_states[i] = new FoodItemControl.SpxStateList();
			food.img_states[i].spxs = LevelScene.sprites(name, 3);
		}
		LevelScene.timer(t, out food.img_timeBack, out food.img_time, out food.img_timeLight, out food.timeAnim);
		return food.gameObject;
	}

	/// <summary>The dishes of a guest's order not served yet (a served dish's icon is gone from its point).</summary>
	public static System.Collections.Generic.List<FoodItemControl.FoodType> unserved(GuestControl guest)
	{
		var list = new System.Collections.Generic.List<FoodItemControl.FoodType>();
		for (int i = 0; i < guest.needFoodType.Length; i++)
			if (guest.pointList[i].childCount > 0) list.Add(guest.needFoodType[i]);
		return list;
	}

	/// <summary>A guest who has arrived, shows its order and still waits for something, if any.</summary>
	public static GuestControl waiting(Func<GuestControl, bool> which)
	{
		foreach (Transform spot in GuestManager.instance.guestsList)
		{
			GuestControl g = spot.childCount > 0 ? spot.GetChild(0).GetComponent<GuestControl>() : null;
			if (g && g.viewNeedFood.activeSelf && unserved(g).Count > 0 && which(g)) return g;
		}
		return null;
	}

	/// <summary>Makes and hands over every dish the guest still waits for; returns the coin it leaves.</summary>
	public static GoldControl serveOrder(GuestControl guest)
	{
		GoldControl coin = null;
		foreach (FoodItemControl.FoodType food in unserved(guest)) coin = serve(food, guest);
		return coin;
	}

	/// <summary>Makes one dish and hands it to the guest as the touches do; returns the guest's coin once it leaves one.</summary>
	public static GoldControl serve(FoodItemControl.FoodType food, GuestControl guest)
	{
		if (food == FoodItemControl.FoodType.kele)
		{
			Assert.True(EngineHost.RunUntil(() => readyDrink(), 10f));
			PointerEventData touch = new PointerEventData(EventSystem.current);
			drinks.OnPointerDown(touch);
			drinks.OnDrag(touch);
			guest.enter();
			drinks.OnPointerUp(touch);
			EngineHost.RunFrame();
			return LevelScene.coinOf(guest);
		}
		if (food == FoodItemControl.FoodType.baomihua)
		{
			if (!readyPopcorn()) popcorn.touchDown();
			Assert.True(EngineHost.RunUntil(() => readyPopcorn(), 10f));
			EngineHost.RunFrame();		// a new bag starts (its Start) before a touch can reach it
			return LevelScene.serve(readyPopcorn(), guest);
		}
		bool meatball = food == FoodItemControl.FoodType.wanzi;
		GameObject[] grills = meatball ? kitchen.group_wanziM : kitchen.group_peigenM;
		if (!onGrill(grills, 1) && !onGrill(grills, 0))
		{
			if (meatball) kitchen.createKaoWanzi(); else kitchen.createKaoPeigen();
		}
		Assert.True(EngineHost.RunUntil(() => onGrill(grills, 1), 10f));
		if (meatball) kitchen.creatWanziBox(); else kitchen.createPeigenPanzi();
		EngineHost.RunFrame();
		FoodPlateControl plate = null;
		foreach (GameObject seat in meatball ? kitchen.group_wanziR : kitchen.group_hanbaoR)
			if (!plate && seat.transform.childCount > 0 && !seat.transform.GetChild(0).GetComponent<FoodPlateControl>().stepState[0])
				plate = seat.transform.GetChild(0).GetComponent<FoodPlateControl>();
		LevelScene.putOn(onGrill(grills, 1), plate);
		if (!meatball && ordered(guest, food).stepState[1]) addTopping(plate);
		return LevelScene.serve(plate, guest);
	}

	/// <summary>The guest's order icon of that dish not served yet.</summary>
	static FoodPlateControl ordered(GuestControl guest, FoodItemControl.FoodType food)
	{
		foreach (Transform point in guest.pointList)
			if (point.childCount > 0 && point.GetChild(0).GetComponent<FoodPlateControl>().foodType == food)
				return point.GetChild(0).GetComponent<FoodPlateControl>();
		return null;
	}

	/// <summary>Drags the topping onto a sandwich plate as the touches do.</summary>
	public static void addTopping(FoodPlateControl plate)
	{
		topping.touchDown();
		topping.drag();
		plate.enter();
		topping.touchUp();
		plate.exit();
	}

	/// <summary>A food on one of the grills in that state (0 cooking, 1 done).</summary>
	static FoodItemControl onGrill(GameObject[] grills, int state)
	{
		foreach (GameObject grill in grills)
		{
			FoodItemControl f = grill.transform.childCount > 0 ? grill.transform.GetChild(0).GetComponent<FoodItemControl>() : null;
			if (f && f.getFoodState() == state) return f;
		}
		return null;
	}

	/// <summary>A full cup in the drinks machine.</summary>
	public static DrinksControl readyDrink()
	{
		foreach (Transform point in drinks.ponit)
		{
			DrinksControl cup = point.childCount > 0 ? point.GetChild(0).GetComponent<DrinksControl>() : null;
			if (cup && cup.state > 0) return cup;
		}
		return null;
	}

	/// <summary>A bag of popcorn on the machine's points.</summary>
	public static FoodPlateControl readyPopcorn()
	{
		foreach (Transform point in popcorn.pointList)
			if (point.childCount > 0) return point.GetChild(0).GetComponent<FoodPlateControl>();
		return null;
	}
}
