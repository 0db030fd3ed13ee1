using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Xunit;

/// <summary>
/// The activity tests' part of the scenes: the boot with the clock set, and the panels of the
/// persistent managers (activity, reward pop-up, tips) with the fields their jobs read.
/// </summary>
public static class ActivityScene
{
	/// <summary>Boots to the Lobby with FrameworkInit.nowTime set to now once the Start scene is built
	/// (after FrameworkInit.Awake read the real clock, before the managers' Start read it).</summary>
	public static string bootAt(DateTime now)
	{
		string prefs = TestGame.newPrefsPath();
		GameBoot.boot(prefs);
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "Start") FrameworkInit.nowTime = now; };
		Assert.True(GameBoot.runToLobby());
		return prefs;
	}

	static Text text(Transform parent, string name) { return GameBoot.make<Text>(parent, name); }

	/// <summary>The activity panel and the level panel of ActivityMananger: five level stands, one shop picture per chapter.</summary>
	public static ActivityMananger activityPanel()
	{
		ActivityMananger a = ActivityMananger.instance;
		Transform p = a.p_activity.transform, l = a.p_activityLevelInfor.transform;
		a.b_start = GameBoot.obj(p, "b_start");
		a.b_getAwarde = GameBoot.obj(p, "b_getAwarde");
		a.t_shopName = text(p, "t_shopName");
		a.i_arrow = GameBoot.obj(p, "i_arrow").transform;
		a.trans_pointShop = GameBoot.obj(p, "trans_pointShop").transform;
		a.spine_levelList = new SkeletonGraphic[5];
		a.i_pointTaizi = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			a.spine_levelList[i] = GameBoot.make<SkeletonGraphic>(p, "spine_level" + (i + 1));
			a.i_pointTaizi[i] = GameBoot.obj(p, "i_pointTaizi" + i, false);
			a.i_pointTaizi[i].transform.localPosition = new Vector3(100 * i, 0, 0);
		}
		a.pb_shopList = new GameObject[6];
		for (int i = 0; i < 6; i++) a.pb_shopList[i] = LevelScene.prefab("pb_shop" + (i + 1));
		a.t_levelName = text(l, "t_levelName");
		MyTextLanguageExtension name = a.t_levelName.gameObject.AddComponent<MyTextLanguageExtension>();
		name.str_cn = "第x关";
		name.str_en = "Level x";
		a.t_targetValue = text(l, "t_targetValue");
		a.t_targetTips = text(l, "t_targetTips");
		return a;
	}

	/// <summary>
	/// GetResControl's pop-up: the back, one icon, count and target per item type (gold, gems, three
	/// props, exp) and their flying copies. The Start scene holds it once: a later call keeps it.
	/// </summary>
	public static GetResControl rewardPopup()
	{
		GetResControl g = GetResControl.instance;
		if (g.cg) return g;
		Transform t = MarketControl.instance.p_getres.transform;
		g.cg = GameBoot.make<Image>(t, "cg");
		g.eff_boxOpen = GameBoot.obj(t, "eff_boxOpen", false);
		g.i_item = new GameObject[6];
		g.t_item = new Text[6];
		g.tr_item = new Transform[6];
		g.eff_ = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			g.i_item[i] = GameBoot.obj(t, "i_item" + i, false);
			g.i_item[i].transform.position = new Vector3(i, 0, 0);
			g.t_item[i] = text(g.i_item[i].transform, "t_item");
			g.tr_item[i] = GameBoot.obj(t, "tr_item" + i).transform;
			g.tr_item[i].position = new Vector3(-5, 3 + i, 0);
			g.eff_[i] = LevelScene.prefab("eff_" + i);
		}
		return g;
	}

	/// <summary>The activity sign-in panel (TipsManager.p_sign_sdj): seven day slots, each in its own frame.</summary>
	public static ActivitySignManager signPanel()
	{
		Transform t = TipsManager.instance.p_sign_sdj.transform;
		GameObject holder = GameBoot.obj(t, "sign", false);
		ActivitySignManager s = holder.AddComponent<ActivitySignManager>();
		s.img_backList = new Image[7];
		for (int i = 0; i < 7; i++)
		{
			Transform slot = GameBoot.obj(holder.transform, "slot" + i).transform;
			slot.position = new Vector3(i, 0, 0);
			s.img_backList[i] = GameBoot.make<Image>(slot, "back");
			s.img_backList[i].transform.localPosition = Vector3.zero;
		}
		s.spx_notGet = new Sprite("notGet");
		s.spx_get = new Sprite("get");
		s.b_get = GameBoot.obj(holder.transform, "b_get");
		s.eff_daiqiandao = GameBoot.obj(holder.transform, "eff_daiqiandao");
		s.eff_box_2 = LevelScene.prefab("eff_box_2");
		s.eff_getNormal = LevelScene.prefab("eff_getNormal");
		s.trans_arrow = GameBoot.obj(holder.transform, "trans_arrow").transform;
		s.t_time = text(holder.transform, "t_time");
		s.view_awarde = GameBoot.obj(holder.transform, "view_awarde");
		s.t_awarde = text(s.view_awarde.transform, "t_awarde");
		s.m_Close = GameBoot.obj(holder.transform, "m_Close");
		holder.SetActive(true);
		return s;
	}

	/// <summary>The holiday pack window (MarketControl.p_sdj_libao on the market canvas), three tiers.</summary>
	public static ActivitySdjLibaoManager sdjPack()
	{
		MarketControl m = MarketControl.instance;
		m.p_sdj_libao = GameBoot.obj(m.MarktingCanvas.transform, "p_sdj_libao", false);
		Transform t = m.p_sdj_libao.transform;
		ActivitySdjLibaoManager s = m.p_sdj_libao.AddComponent<ActivitySdjLibaoManager>();
		s.iapData = GameBoot.iap("ActivitySdjLibaoManager/iapData");
		s.i_pic = GameBoot.make<Image>(t, "i_pic");
		s.i_original_price = GameBoot.make<Image>(t, "i_original_price");
		s.i_sale = GameBoot.make<Image>(t, "i_sale");
		s.i_name = GameBoot.make<Image>(t, "i_name");
		s.t_price = text(t, "t_price");
		s.t_time = text(t, "t_time");
		s.t_item = text(t, "t_item");
		s.t_gems = text(t, "t_gems");
		s.spx_pic = LevelScene.sprites("pic", 3);
		s.spx_original_price = LevelScene.sprites("original_price", 3);
		s.spx_sale = LevelScene.sprites("sale", 3);
		s.spx_name = LevelScene.sprites("name", 3);
		s.eff_box_1 = GameBoot.obj(t, "eff_box_1");
		s.eff_box_2 = GameBoot.obj(t, "eff_box_2");
		s.eff_box_3 = GameBoot.obj(t, "eff_box_3");
		s.spine_libao = GameBoot.make<SkeletonGraphic>(t, "spine_libao");
		return s;
	}

	/// <summary>
	/// Starts the day's activity level as the level panel's start button does (startGame); the
	/// shared LevelScene builds its Game and GameHUD scenes, and the HUD gets its activity parts.
	/// Runs until the target banner has gone and the clock runs.
	/// </summary>
	public static bool startLevel(LevelScene.ShopBuilder shop)
	{
		LevelScene.hook(ActivityMananger.progress_chapter, shop);
		SceneManager.sceneLoaded -= onSceneLoaded;
		SceneManager.sceneLoaded += onSceneLoaded;
		ActivityMananger.instance.startGame();
		return LevelScene.playing();
	}

	static void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == LoadLevel.SceneName.GameHUD.ToString()) activityHUD(GameHUD.instance);
	}

	/// <summary>The GameHUD's activity parts: the end panel with its buttons, the five level stands and the arrow.</summary>
	static void activityHUD(GameHUD hud)
	{
		Transform e = hud.p_activityEnd.transform;
		hud.spine_activityEnd = GameBoot.make<SkeletonGraphic>(e, "spine_activityEnd");
		hud.i_endLoseTips = GameBoot.obj(e, "i_endLoseTips");
		hud.i_retryBack = GameBoot.obj(e, "i_retryBack");
		hud.i_quitTips = GameBoot.obj(e, "i_quitTips");
		hud.b_close = GameBoot.obj(e, "b_close");
		hud.b_closeQuit = GameBoot.obj(e, "b_closeQuit");
		hud.b_quitActivity = GameBoot.obj(e, "b_quitActivity");
		hud.b_continueActivity = GameBoot.obj(e, "b_continueActivity");
		hud.b_retryActivity = GameBoot.obj(e, "b_retryActivity");
		hud.i_arrow = GameBoot.make<Image>(e, "i_arrow");
		hud.spx_arrow = LevelScene.sprites("arrow", 2);
		hud.spine_levelList = new SkeletonGraphic[5];
		hud.i_pointTaizi = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			hud.spine_levelList[i] = GameBoot.make<SkeletonGraphic>(e, "spine_level" + (i + 1));
			hud.i_pointTaizi[i] = GameBoot.obj(e, "i_pointTaizi" + i);
		}
		GameObject retry = GameBoot.obj(hud.transform, "b_retry");
		retry.AddComponent<Image>();
		hud.b_retry = retry.AddComponent<Button>();
	}
}
