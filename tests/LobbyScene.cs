using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;

/// <summary>
/// What the "Lobby" scene holds (the shop map, its buttons and panels, the resource bar, settings,
/// the lobby guide), and the scenes the lobby opens: "ShopInforHUD" (upgrade cards, mission rows)
/// and "Awheel". Only the fields that the code reads are assigned, as GameBoot does for the boot
/// scenes; item prefabs are marked as prefabs (EngineHost.MarkAsPrefab).
/// </summary>
public static class LobbyScene
{
	public static LobbyControl lobby;
	public static ResourceUiControl resources;
	public static SettingControl setting;
	public static ShopEarningsControl[] earnings;
	public static MyTextLanguageExtension langText;
	public static MyImageLanguageExtension langImage;
	public static MySpineLanguageExtension langSpine;
	public static SignInMananger sign;
	public static AwheelControl awheel;

	/// <summary>Scenes added over the lobby so far ("ShopInforHUD", "Awheel").</summary>
	public static List<string> added = new List<string>();
	static List<GameObject> roots = new List<GameObject>();

	static GameObject go(Transform parent, string name) { return GameBoot.obj(parent, name); }
	static Text text(Transform parent, string name) { return GameBoot.make<Text>(parent, name); }
	static Image image(Transform parent, string name) { return GameBoot.make<Image>(parent, name); }
	static Text outlined(Transform parent, string name)
	{
		Text t = text(parent, name);
		t.gameObject.AddComponent<Outline>();
		return t;
	}

	/// <summary>
	/// The Lobby scene's objects, built into the loaded Lobby scene; also the scene parts of the
	/// persistent managers that the lobby's jobs show (reward panel, sign-in cells, prompts), and
	/// the hook that builds the scenes the lobby adds.
	/// </summary>
	public static LobbyControl build()
	{
		hook();

		GameObject scene = GameBoot.obj(null, "Lobby", false);
		roots.Add(scene);
		Transform t = scene.transform;

		// The guide's overlay stays up over the shop screen, which hides the lobby.
		GameObject overlay = GameBoot.obj(null, "GuideLobby", false);
		roots.Add(overlay);
		overlay.AddComponent<Image>();
		GuideLobby guide = overlay.AddComponent<GuideLobby>();
		guide.t_talk = text(guide.transform, "t_talk");
		guide.i_talkBack = go(guide.transform, "i_talkBack");
		guide.i_finger = go(guide.transform, "i_finger");
		guide.anim_finger = guide.i_finger.AddComponent<Animator>();
		overlay.SetActive(true);

		lobby = scene.AddComponent<LobbyControl>();
		lobby.GuideCamera = go(t, "GuideCamera");
		lobby.debug_lvup = go(t, "debug_lvup");
		lobby.debug_awheel = go(t, "debug_awheel");
		lobby.debug_unlockLevel = go(t, "debug_unlockLevel");
		lobby.b_jifenqiang = go(t, "b_jifenqiang");
		lobby.b_moreGame = go(t, "b_moreGame");
		lobby.b_freeGem = go(t, "b_freeGem");
		lobby.b_freeGems = image(t, "b_freeGems");
		lobby.i_timeBack = go(t, "i_timeBack");
		lobby.t_cdTime = text(t, "t_cdTime");
		lobby.b_5star = go(t, "b_5star");
		lobby.m_hongbao = go(t, "m_hongbao");
		lobby.b_xinshou = go(t, "b_xinshou");
		lobby.t_xinshouTime = text(t, "t_xinshouTime");
		lobby.b_xianshitehui = go(t, "b_xianshitehui");
		lobby.t_tehuiTime = text(t, "t_tehuiTime");
		lobby.b_chaozhiLibao = go(t, "b_chaozhiLibao");
		lobby.t_chaozhiLibaoTime = text(t, "t_chaozhiLibaoTime");
		lobby.b_childrenDay_libao = go(t, "b_childrenDay_libao");
		lobby.t_childrenDay_libao = text(t, "t_childrenDay_libao");
		lobby.b_tiaozhan_sdj = go(t, "b_tiaozhan_sdj");
		lobby.b_chongci_sdj = go(t, "b_chongci_sdj");
		lobby.b_qiandao_sdj = go(t, "b_qiandao_sdj");
		lobby.b_libao_sdj = go(t, "b_libao_sdj");
		lobby.t_tiaozhan_sdj = text(t, "t_tiaozhan_sdj");
		lobby.t_chongci_time_sdj = text(t, "t_chongci_time_sdj");
		lobby.t_qiandao_time_sdj = text(t, "t_qiandao_time_sdj");
		lobby.t_libao_time_sdj = text(t, "t_libao_time_sdj");

		// Piggy icon
		lobby.mPiggyIcon = image(t, "mPiggyIcon").gameObject;
		lobby.mPiggyShake = lobby.mPiggyIcon.AddComponent<Animation>();
		lobby.mPiggyEmpty = new Sprite("piggy_empty");
		lobby.mPiggyFull = new Sprite("piggy_full");
		lobby.mProcess = image(t, "mProcess");
		lobby.mProcessTxt = text(t, "mProcessTxt");

		// Achievements panel and its row prefab
		lobby.p_p_achievement = go(t, "p_p_achievement");
		lobby.sv_taskAchievement = go(lobby.p_p_achievement.transform, "sv_taskAchievement").transform;
		lobby.i_achievementMark = go(t, "i_achievementMark");
		lobby.pb_Achievement = achievementRow();

		// Buy-shop panel
		lobby.p_buyShop = go(t, "p_buyShop");
		Transform b = lobby.p_buyShop.transform;
		lobby.b_buyShop = go(b, "b_buyShop");
		lobby.t_shopName = text(b, "t_shopName");
		lobby.t_infor_1 = text(b, "t_infor_1");
		lobby.t_infor_2 = text(b, "t_infor_2");
		lobby.t_infor_3 = text(b, "t_infor_3");
		lobby.t_shopPrice_gold = text(b, "t_shopPrice_gold");
		lobby.t_shopPrice_gem = text(b, "t_shopPrice_gem");
		lobby.t_buyTips = text(go(b, "buyTips").transform, "t_buyTips");
		lobby.i_shopPic = image(b, "i_shopPic");
		lobby.spxShop_list = LevelScene.sprites("shop", 6);

		// The shop map: each shop's Spine building (its first child and "eff"), upgrade marker and
		// earnings button.
		lobby.contentTransform = (RectTransform)go(t, "content").transform;
		int shops = GameBean.shopBeans.Length;
		lobby.sg_shopList = new SkeletonGraphic[shops];
		lobby.b_upgradeList = new SkeletonGraphic[shops];
		earnings = new ShopEarningsControl[shops];
		for (int i = 0; i < shops; i++)
		{
			Transform shop = go(lobby.contentTransform, "shop_" + i).transform;
			lobby.sg_shopList[i] = GameBoot.make<SkeletonGraphic>(shop, "sg_shop");
			go(lobby.sg_shopList[i].transform, "name");
			go(lobby.sg_shopList[i].transform, "eff");
			lobby.b_upgradeList[i] = GameBoot.make<SkeletonGraphic>(go(shop, "upgradeMark").transform, "b_upgrade");
			earnings[i] = GameBoot.obj(shop, "earnings", false).AddComponent<ShopEarningsControl>();
			earnings[i].shopIndex = i;
			earnings[i].i_play = go(earnings[i].transform, "i_play");
			earnings[i].i_gold = go(earnings[i].transform, "i_gold");
			earnings[i].i_lock = image(earnings[i].transform, "i_lock").gameObject;
			earnings[i].gameObject.SetActive(true);
		}
		guide.trans_shop1 = lobby.sg_shopList[0].transform.parent;

		// Settings panel
		lobby.p_setting = go(t, "p_setting");
		setting = lobby.p_setting.AddComponent<SettingControl>();
		Transform s = lobby.p_setting.transform;
		setting.to_chinese = GameBoot.make<Toggle>(s, "to_chinese");
		go(setting.to_chinese.transform, "i_image");
		setting.to_english = GameBoot.make<Toggle>(s, "to_english");
		go(setting.to_english.transform, "i_image");
		setting.t_chineseName = outlined(s, "t_chineseName");
		setting.t_englishName = outlined(s, "t_englishName");
		setting.t_gameVersion = text(s, "t_gameVersion");
		setting.i_iconSound = go(s, "i_iconSound");
		setting.i_iconSoundClose = go(s, "i_iconSoundClose");
		setting.i_iconMusice = go(s, "i_iconMusice");
		setting.i_iconMusiceClose = go(s, "i_iconMusiceClose");
		setting.p_backSetting = go(s, "p_backSetting");
		setting.p_backContact = go(s, "p_backContact");
		setting.p_duihuan = go(s, "p_duihuan");
		setting.p_guanyu = go(s, "p_guanyu");
		setting.b_about = go(s, "b_about");
		setting.b_share = go(s, "b_share");
		setting.if_cdkey = GameBoot.make<InputField>(setting.p_duihuan.transform, "if_cdkey");

		// A label, a picture and a Spine title in the player's language.
		langText = GameBoot.obj(t, "t_title", false).AddComponent<MyTextLanguageExtension>();
		langText.gameObject.AddComponent<Text>();
		langText.str_cn = "餐厅";
		langText.str_en = "Restaurant";
		langImage = GameBoot.obj(t, "i_title", false).AddComponent<MyImageLanguageExtension>();
		langImage.gameObject.AddComponent<Image>();
		langImage.spx_cn = new Sprite("title_cn");
		langImage.spx_en = new Sprite("title_en");
		langSpine = GameBoot.obj(t, "sg_title", false).AddComponent<MySpineLanguageExtension>();
		langSpine.gameObject.AddComponent<SkeletonGraphic>();
		langText.gameObject.SetActive(true);
		langImage.gameObject.SetActive(true);
		langSpine.gameObject.SetActive(true);

		scene.SetActive(true);
		return lobby;
	}

	/// <summary>
	/// The persistent managers' scene parts (managers) and the hook that builds the scenes the lobby
	/// adds; build calls it, and the shop screen's tests call it alone (after GameBoot.boot, which
	/// clears the handlers) to open that screen without the lobby.
	/// </summary>
	public static void hook()
	{
		managers();
		added.Clear();
		SceneManager.sceneLoaded -= onSceneLoaded;
		SceneManager.sceneLoaded += onSceneLoaded;
	}

	/// <summary>
	/// The Start scene's parts that the lobby's jobs show: the reward panel, the tip and the resource
	/// bar (as the market builds them), the gem prompt and the free-gem button (MarketControl), and the
	/// 7 sign-in cells.
	/// </summary>
	static void managers()
	{
		FrameworkInit.instance.mat_grey = new Material();
		FrameworkInit.instance.mat_spine = new Material();

		MarketScene.popups();
		MarketScene.buildBar();
		resources = MarketScene.bar;

		MarketControl market = MarketControl.instance;
		market.p_notEnoughGems = GameBoot.obj(market.transform, "p_notEnoughGems", false);
		market.b_getFreeGem = image(market.p_ui.transform, "b_getFreeGem");
		market.t_getFreeGemCdTime = text(market.b_getFreeGem.transform, "t_getFreeGemCdTime");

		TipsManager tips = TipsManager.instance;
		// The sign-in popup (TipsManager.p_sign, hidden by TipsManager.Start): its 7 day cells with
		// their rewards from the inspector data.
		sign = tips.p_sign.AddComponent<SignInMananger>();
		Transform g = tips.p_sign.transform;
		sign.v_normal = go(g, "v_normal");
		sign.v_double = go(g, "v_double");
		LitJson.JsonData cells = LitJson.JsonMapper.ToObject(GameBoot.text("SignInControl/signResData").text);
		sign.signList = new SignInControl[cells.Count];
		for (int i = 0; i < cells.Count; i++)
		{
			SignInControl cell = GameBoot.make<SignInControl>(g, "day_" + i);
			cell.today = i;
			cell.signResData = new SignInControl.SignResData[cells[i].Count];
			cell.t_value = new Text[cells[i].Count];
			for (int j = 0; j < cells[i].Count; j++)
			{
				cell.signResData[j] = JsonUtility.FromJson<SignInControl.SignResData>(cells[i][j].ToJson());
				cell.t_value[j] = text(cell.transform, "t_value_" + j);
			}
			cell.img_itemBack = image(cell.transform, "img_itemBack");
			cell.img_lock = go(cell.transform, "img_lock");
			sign.signList[i] = cell;
		}
	}

	/// <summary>An achievement row (LobbyControl.pb_Achievement).</summary>
	static GameObject achievementRow()
	{
		GameObject row = LevelScene.prefab("pb_Achievement");
		AchievementControl a = row.AddComponent<AchievementControl>();
		Transform t = row.transform;
		a.i_back = row.AddComponent<Image>();
		a.s_back = LevelScene.sprites("achievement_back", 2);
		a.t_missionName = outlined(t, "t_missionName");
		a.t_missionInfor = text(t, "t_missionInfor");
		a.t_awards = text(t, "t_awards");
		a.b_get = go(t, "b_get");
		a.g_awards = go(t, "g_awards");
		a.t_goldValue = outlined(a.g_awards.transform, "t_goldValue");
		a.t_expValue = outlined(a.g_awards.transform, "t_expValue");
		a.i_done = go(t, "i_done");
		a.slider_progress = GameBoot.make<Slider>(t, "slider_progress");
		a.t_progress = text(t, "t_progress");
		return row;
	}

	/// <summary>The achievement row of key in the lobby's list (rows move as their state changes).</summary>
	public static AchievementControl achievement(string key)
	{
		TaskAchievementData data = Array.Find(TaskShop.taskAchievementData, d => d.key == key);
		Transform list = lobby.sv_taskAchievement;
		for (int i = 0; i < list.childCount; i++)
		{
			AchievementControl row = list.GetChild(i).GetComponent<AchievementControl>();
			if (row.t_missionName.text == data.name[GameBean.gameLanguage]) return row;
		}
		return null;
	}

	/// <summary>
	/// Destroys the scenes built here as quitting does (OnDisable/OnDestroy run), so that no static
	/// event keeps a handler of them; an engine reset alone runs no game code (GameBoot.boot drops the
	/// managers the same way).
	/// </summary>
	public static void teardown()
	{
		foreach (GameObject root in roots)
			if (root) UnityEngine.Object.DestroyImmediate(root);
		roots.Clear();
	}

	/// <summary>The next launch on the same saved game.</summary>
	public static bool restart(string prefs)
	{
		teardown();
		return GameBoot.bootToLobby(prefs);
	}

	/// <summary>Runs frames for that many seconds.</summary>
	public static void wait(float seconds)
	{
		EngineHost.RunUntil(() => false, seconds);
	}

	static void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (mode != LoadSceneMode.Additive) return;
		added.Add(scene.name);
		if (scene.name == LoadLevel.SceneName.ShopInforHUD.ToString()) buildShopInfor();
		else if (scene.name == LoadLevel.SceneName.Awheel.ToString()) buildAwheel();
	}

	/// <summary>
	/// Opens an owned shop as the player does: the shop button, then the cloud's "moved in"
	/// animation event; runs until the shop screen has started.
	/// </summary>
	public static ShopInforControl openShop(int chapter)
	{
		wait(0.6f);	// shop clicks count after 0.5 s
		lobby.onClick_ShowShopInfor(chapter);
		TipsManager.instance.p_cloud.GetComponent<CloudControl>().isMoveDone();
		EngineHost.RunUntil(() => ShopInforControl.instance && !LobbyControl.instance.gameObject.activeSelf, 2f);
		return ShopInforControl.instance;
	}

	/// <summary>Opens the screen for a chapter as the lobby does (select_chapter, then the additive load) and runs its Start.</summary>
	public static ShopInforControl openShopInfor(int chapter)
	{
		GameBean.select_chapter = chapter;
		LoadLevel.loadSceneAdd(LoadLevel.SceneName.ShopInforHUD.ToString());
		EngineHost.RunFrames(2);
		return ShopInforControl.instance;
	}

	/// <summary>
	/// The "ShopInforHUD" scene: ShopInforControl with its panels and lists, and the prefabs of a
	/// level button, a mission row and an upgrade card.
	/// </summary>
	static void buildShopInfor()
	{
		GameObject scene = GameBoot.obj(null, "ShopInforHUD", false);
		roots.Add(scene);
		Transform t = scene.transform;
		ShopInforControl shop = scene.AddComponent<ShopInforControl>();
		shop.b_upgrade_chufang = go(t, "b_upgrade_chufang");
		shop.b_upgrade_zhuangshi = go(t, "b_upgrade_zhuangshi");
		shop.b_renwu = go(t, "b_renwu");
		shop.b_waiter = go(t, "b_waiter");
		shop.b_xinshou = go(t, "b_xinshou");
		shop.eff_shengji = LevelScene.prefab("eff_shengji");
		shop.unlockItemIconList = new ShopInforControl.UnlockItemIcon[GameBean.shopBeans.Length];
		for (int i = 0; i < shop.unlockItemIconList.Length; i++)
		{
			shop.unlockItemIconList[i] = new ShopInforControl.UnlockItemIcon();
			shop.unlockItemIconList[i].spx_itemIcon = LevelScene.sprites("newFood_" + i, 4);
		}

		shop.p_levelInfor = go(t, "p_levelInfor");
		shop.guide_step4 = go(shop.p_levelInfor.transform, "b_start").transform;
		shop.t_levelName = text(shop.p_levelInfor.transform, "t_levelName");
		shop.t_targetGolds = text(shop.p_levelInfor.transform, "t_targetGolds");
		shop.ob_levelStar = new GameObject[] { go(shop.p_levelInfor.transform, "star_0"), go(shop.p_levelInfor.transform, "star_1"), go(shop.p_levelInfor.transform, "star_2") };
		shop.sw_LevelContent = go(t, "sw_LevelContent").transform;
		shop.pb_level = levelButton();

		shop.p_chufang = go(t, "p_chufang");
		shop.guide_step22 = go(shop.p_chufang.transform, "b_close").transform;
		shop.sw_FoodContent = go(shop.p_chufang.transform, "sw_FoodContent").transform;
		shop.sw_FoodContent.gameObject.AddComponent<HorizontalLayoutGroup>();
		shop.p_zhuangshi = go(t, "p_zhuangshi");
		shop.sw_ZhuangshiContent = go(shop.p_zhuangshi.transform, "sw_ZhuangshiContent").transform;
		shop.pb_upgradeItem = upgradeCard();

		shop.p_task = go(t, "p_task");
		shop.guide_step27 = go(shop.p_task.transform, "b_close").transform;
		shop.sv_task = go(shop.p_task.transform, "sv_task").transform;
		shop.sv_task.gameObject.AddComponent<VerticalLayoutGroup>();
		shop.sv_task.gameObject.AddComponent<ContentSizeFitter>();
		shop.pb_mission = missionRow();

		shop.p_waiter = go(t, "p_waiter");
		shop.b_hireWaiter = go(shop.p_waiter.transform, "b_hireWaiter");
		shop.t_waiterNum = text(shop.p_waiter.transform, "t_waiterNum");
		shop.t_waiterPriceGold = text(shop.p_waiter.transform, "t_waiterPriceGold");
		shop.t_waiterPriceGem = text(shop.p_waiter.transform, "t_waiterPriceGem");
		shop.b_getBox = new GameObject[4];
		for (int i = 0; i < shop.b_getBox.Length; i++) shop.b_getBox[i] = go(t, "b_getBox_" + i);
		scene.SetActive(true);
	}

	static GameObject levelButton()
	{
		GameObject item = LevelScene.prefab("pb_level");
		Transform t = item.transform;
		item.AddComponent<Button>();
		LevelControl level = item.AddComponent<LevelControl>();
		level.anim_button = item.AddComponent<Animation>();
		level.t_level = text(t, "t_level");
		level.ob_star = new GameObject[] { go(t, "star_0"), go(t, "star_1"), go(t, "star_2") };
		level.i_unlockItemBack = go(t, "i_unlockItemBack");
		level.i_itemIcon = image(level.i_unlockItemBack.transform, "i_itemIcon");
		level.eff_openLevel = GameBoot.make<ParticleSystem>(t, "eff_openLevel");
		level.i_back = image(t, "i_back");
		level.starBlack = go(t, "starBlack");
		return item;
	}

	/// <summary>A mission row (ShopInforControl.pb_mission).</summary>
	static GameObject missionRow()
	{
		GameObject row = LevelScene.prefab("pb_mission");
		MissionControl m = row.AddComponent<MissionControl>();
		Transform t = row.transform;
		m.i_back = row.AddComponent<Image>();
		m.s_back = LevelScene.sprites("mission_back", 2);
		m.t_missionName = outlined(t, "t_missionName");
		m.t_missionInfor = text(t, "t_missionInfor");
		m.t_awards = text(t, "t_awards");
		GameObject buttons = go(t, "buttons");	// the guide turns its layout off at step 26
		buttons.AddComponent<VerticalLayoutGroup>();
		m.b_get = go(buttons.transform, "b_get");
		m.g_awards = go(t, "g_awards");
		m.t_goldValue = outlined(m.g_awards.transform, "t_goldValue");
		m.t_expValue = outlined(m.g_awards.transform, "t_expValue");
		m.i_done = go(t, "i_done");
		return row;
	}

	/// <summary>An upgrade card (ShopInforControl.pb_upgradeItem): its stat panels, prices, level dots and buttons.</summary>
	static GameObject upgradeCard()
	{
		GameObject card = LevelScene.prefab("pb_upgradeItem");
		ShopUpgradeControl u = card.AddComponent<ShopUpgradeControl>();
		Transform t = card.transform;
		Transform grid = go(go(t, "i_picBack").transform, "LevelLayoutGrid").transform;
		u.pointList = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			u.pointList[i] = image(grid, "point_" + i).gameObject;
			go(u.pointList[i].transform, "light");
		}
		u.i_pic = image(t, "i_pic");
		u.t_name = text(t, "t_name");
		GameObject exp = go(t, "exp");
		exp.AddComponent<Animator>();
		exp.AddComponent<UpgradeExpControl>();
		u.t_exp = text(exp.transform, "t_exp");
		u.t_golds = text(t, "t_golds");
		u.t_gems = text(t, "t_gems");
		u.view_tools = go(t, "view_tools");
		u.t_time_tools_after = text(u.view_tools.transform, "t_time_tools_after");
		u.t_num_tools_after = text(u.view_tools.transform, "t_num_tools_after");
		u.t_time_tools_before = text(u.view_tools.transform, "t_time_tools_before");
		u.t_num_tools_before = text(u.view_tools.transform, "t_num_tools_before");
		u.rect_jiantou_tools = go(u.view_tools.transform, "rect_jiantou_tools");
		go(u.rect_jiantou_tools.transform, "time");
		go(u.rect_jiantou_tools.transform, "num");
		u.rect_before_tools = go(u.view_tools.transform, "rect_before_tools");
		u.view_table = go(t, "view_table");
		u.t_num_table_after = text(u.view_table.transform, "t_num_table_after");
		u.t_num_table_before = text(u.view_table.transform, "t_num_table_before");
		u.rect_jiantou_table = go(u.view_table.transform, "rect_jiantou_table");
		u.rect_before_table = go(u.view_table.transform, "rect_before_table");
		u.view_food = go(t, "view_food");
		u.t_num_food_after = text(u.view_food.transform, "t_num_food_after");
		u.t_num_food_before = text(u.view_food.transform, "t_num_food_before");
		u.rect_jiantou_food = go(u.view_food.transform, "rect_jiantou_food");
		u.rect_before_food = go(u.view_food.transform, "rect_before_food");
		u.view_zhuangshi = go(t, "view_zhuangshi");
		u.t_infor_zhuangshi = text(u.view_zhuangshi.transform, "t_infor_zhuangshi");
		u.cellGold = go(t, "cellGold");
		u.cellGem = go(t, "cellGem");
		u.minView = go(t, "minView");
		u.maxView = go(t, "maxView");
		u.lockView = go(t, "lockView");
		u.i_new = go(t, "i_new");
		u.i_recommend = go(t, "i_recommend");
		u.b_upgrade = go(t, "b_upgrade");
		u.b_speedUp = go(t, "b_speedUp");
		u.t_gems_speedup = text(u.b_speedUp.transform, "t_gems_speedup");
		u.t_speedup_time = text(u.b_speedUp.transform, "t_speedup_time");
		u.i_progress_time = image(u.b_speedUp.transform, "i_progress_time");
		u.eff_upgradeDone = go(t, "eff_upgradeDone");
		return card;
	}

	/// <summary>The shop screen's upgrade card of key.</summary>
	public static ShopUpgradeControl card(string key)
	{
		foreach (Transform list in new[] { ShopInforControl.instance.sw_FoodContent, ShopInforControl.instance.sw_ZhuangshiContent })
			for (int i = 0; i < list.childCount; i++)
			{
				ShopUpgradeControl c = list.GetChild(i).GetComponent<ShopUpgradeControl>();
				if (c && c.data.key == key) return c;
			}
		return null;
	}

	/// <summary>The "Awheel" scene: the wheel, its ten slots, the three stakes and the video button.</summary>
	static void buildAwheel()
	{
		GameObject scene = GameBoot.obj(null, "Awheel", false);
		roots.Add(scene);
		Transform t = scene.transform;
		awheel = scene.AddComponent<AwheelControl>();
		awheel.rotateDuration = 3f;
		awheel.extraSpins = 5;
		awheel.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		awheel.trans_wheel = go(t, "trans_wheel").transform;
		awheel.t_rollPrice = text(t, "t_rollPrice");
		awheel.m_price = new Text[] { text(t, "m_price") };
		awheel.m_price[0].text = "~";
		awheel.b_close = go(t, "b_close");
		awheel.anim_light = go(t, "anim_light").AddComponent<Animator>();
		awheel.i_playVideo = image(t, "i_playVideo");
		awheel.t_countDownTime = text(t, "t_countDownTime");
		awheel.t_playVideoInfor = go(t, "t_playVideoInfor");
		awheel.v_video = go(t, "v_video");
		awheel.spx_buttonState = LevelScene.sprites("rate", 2);
		awheel.b_rate = new Button[3];
		for (int i = 0; i < 3; i++)
		{
			awheel.b_rate[i] = GameBoot.make<Button>(t, "b_rate_" + i);
			awheel.b_rate[i].gameObject.AddComponent<Image>();
		}
		awheel.mItem = LevelScene.sprites("awheelItem", 5);
		awheel.mSlot = new GameObject[10];
		awheel.t_valuesList = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			awheel.mSlot[i] = go(awheel.trans_wheel, "slot_" + i);
			image(awheel.mSlot[i].transform, "i_icon");
			awheel.t_valuesList[i] = text(awheel.mSlot[i].transform, "t_value");
		}
		scene.SetActive(true);
	}
}
