using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// What the "ShopInforHUD" scene holds: ShopInforControl with its panels, lists and item prefabs
/// (level button, mission row, upgrade card), put in place when the scene is loaded. Only the
/// fields the code reads are assigned, as GameBoot does for the boot scenes.
/// </summary>
public static class ShopInforScene
{
    /// <summary>Hooks the scene in (after GameBoot.boot, which clears the handlers) and fills the reward panel the chests open.</summary>
    public static void install()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;
        SceneManager.sceneLoaded += onSceneLoaded;
        rewardPanel();
    }

    /// <summary>Opens the screen for a chapter as the lobby does (select_chapter, then the additive load) and runs its Start.</summary>
    public static ShopInforControl open(int chapter)
    {
        GameBean.select_chapter = chapter;
        LoadLevel.loadSceneAdd(LoadLevel.SceneName.ShopInforHUD.ToString());
        EngineHost.RunFrames(2);
        return ShopInforControl.instance;
    }

    static GameObject built;

    /// <summary>Destroys the screen as leaving does (its OnDestroy clears CloudControl.isJumpShop); an engine reset runs no game code.</summary>
    public static void teardown()
    {
        if (built) Object.DestroyImmediate(built);
        built = null;
    }

    static GameObject go(Transform parent, string name) { return GameBoot.obj(parent, name); }
    static Text text(Transform parent, string name) { return GameBoot.make<Text>(parent, name); }
    static Image image(Transform parent, string name) { return GameBoot.make<Image>(parent, name); }
    static Text outlined(Transform parent, string name)
    {
        Text t = text(parent, name);
        t.gameObject.AddComponent<Outline>();
        return t;
    }
    static GameObject prefab(string name)
    {
        GameObject p = new GameObject(name);
        EngineHost.MarkAsPrefab(p);
        return p;
    }

    static void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == LoadLevel.SceneName.ShopInforHUD.ToString()) build();
    }

    static void build()
    {
        GameObject scene = GameBoot.obj(null, "ShopInforHUD", false);
        built = scene;
        Transform t = scene.transform;
        ShopInforControl shop = scene.AddComponent<ShopInforControl>();
        shop.b_upgrade_chufang = go(t, "b_upgrade_chufang");
        shop.b_upgrade_zhuangshi = go(t, "b_upgrade_zhuangshi");
        shop.b_renwu = go(t, "b_renwu");
        shop.b_waiter = go(t, "b_waiter");
        shop.b_xinshou = go(t, "b_xinshou");
        shop.eff_shengji = prefab("eff_shengji");

        shop.sw_LevelContent = go(t, "sw_LevelContent").transform;
        shop.pb_level = levelButton();
        shop.p_levelInfor = go(t, "p_levelInfor");
        Transform l = shop.p_levelInfor.transform;
        shop.guide_step4 = go(l, "b_start").transform;
        shop.t_levelName = text(l, "t_levelName");
        shop.t_targetGolds = text(l, "t_targetGolds");
        shop.ob_levelStar = new GameObject[] { go(l, "star_0"), go(l, "star_1"), go(l, "star_2") };

        shop.pb_upgradeItem = upgradeCard();
        shop.p_chufang = go(t, "p_chufang");
        shop.guide_step22 = go(shop.p_chufang.transform, "b_close").transform;
        shop.sw_FoodContent = go(shop.p_chufang.transform, "sw_FoodContent").transform;
        shop.sw_FoodContent.gameObject.AddComponent<HorizontalLayoutGroup>();
        shop.p_zhuangshi = go(t, "p_zhuangshi");
        shop.sw_ZhuangshiContent = go(shop.p_zhuangshi.transform, "sw_ZhuangshiContent").transform;

        shop.pb_mission = missionRow();
        shop.p_task = go(t, "p_task");
        shop.guide_step27 = go(shop.p_task.transform, "b_close").transform;
        shop.sv_task = go(shop.p_task.transform, "sv_task").transform;
        shop.sv_task.gameObject.AddComponent<VerticalLayoutGroup>();
        shop.sv_task.gameObject.AddComponent<ContentSizeFitter>();

        shop.p_waiter = go(t, "p_waiter");
        Transform w = shop.p_waiter.transform;
        shop.b_hireWaiter = go(w, "b_hireWaiter");
        shop.t_waiterNum = text(w, "t_waiterNum");
        shop.t_waiterPriceGold = text(w, "t_waiterPriceGold");
        shop.t_waiterPriceGem = text(w, "t_waiterPriceGem");

        shop.b_getBox = new GameObject[4];
        for (int i = 0; i < 4; i++) shop.b_getBox[i] = go(t, "b_getBox_" + i);
        scene.SetActive(true);
    }

    static GameObject levelButton()
    {
        GameObject item = prefab("pb_level");
        Transform t = item.transform;
        item.AddComponent<Button>();
        LevelControl level = item.AddComponent<LevelControl>();
        level.anim_button = item.AddComponent<Animation>();
        level.t_level = text(t, "t_level");
        level.ob_star = new GameObject[] { go(t, "star_0"), go(t, "star_1"), go(t, "star_2") };
        level.i_unlockItemBack = go(t, "i_unlockItemBack");
        level.eff_openLevel = GameBoot.make<ParticleSystem>(t, "eff_openLevel");
        level.i_back = image(t, "i_back");
        level.starBlack = go(t, "starBlack");
        return item;
    }

    static GameObject missionRow()
    {
        GameObject row = prefab("pb_mission");
        row.AddComponent<VerticalLayoutGroup>();	// b_get's parent (guide step 26)
        MissionControl m = row.AddComponent<MissionControl>();
        Transform t = row.transform;
        m.i_back = row.AddComponent<Image>();
        m.s_back = new Sprite[] { new Sprite("mission_back_0"), new Sprite("mission_back_1") };
        m.t_missionName = outlined(t, "t_missionName");
        m.t_missionInfor = text(t, "t_missionInfor");
        m.t_awards = text(t, "t_awards");
        m.b_get = go(t, "b_get");
        m.g_awards = go(t, "g_awards");
        m.t_goldValue = outlined(m.g_awards.transform, "t_goldValue");
        m.t_expValue = outlined(m.g_awards.transform, "t_expValue");
        m.i_done = go(t, "i_done");
        return row;
    }

    static GameObject upgradeCard()
    {
        GameObject card = prefab("pb_upgradeItem");
        ShopUpgradeControl u = card.AddComponent<ShopUpgradeControl>();
        Transform t = card.transform;
        Transform grid = go(go(t, "i_picBack").transform, "LevelLayoutGrid").transform;
        u.pointList = new GameObject[3];
        for (int i = 0; i < u.pointList.Length; i++)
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
        u.cellGold = go(t, "cellGold");
        u.cellGem = go(t, "cellGem");
        u.minView = go(t, "minView");
        u.maxView = go(t, "maxView");
        u.lockView = go(t, "lockView");
        u.i_new = go(t, "i_new");
        u.i_recommend = go(t, "i_recommend");
        u.b_upgrade = go(t, "b_upgrade");
        u.b_speedUp = go(t, "b_speedUp");
        u.eff_upgradeDone = go(t, "eff_upgradeDone");

        u.view_tools = go(t, "view_tools");
        Transform v = u.view_tools.transform;
        u.t_time_tools_after = text(v, "t_time_tools_after");
        u.t_num_tools_after = text(v, "t_num_tools_after");
        u.t_time_tools_before = text(v, "t_time_tools_before");
        u.t_num_tools_before = text(v, "t_num_tools_before");
        u.rect_jiantou_tools = go(v, "rect_jiantou_tools");
        go(u.rect_jiantou_tools.transform, "time");
        go(u.rect_jiantou_tools.transform, "num");
        u.rect_before_tools = go(v, "rect_before_tools");
        u.view_table = go(t, "view_table");
        v = u.view_table.transform;
        u.t_num_table_after = text(v, "t_num_table_after");
        u.t_num_table_before = text(v, "t_num_table_before");
        u.rect_jiantou_table = go(v, "rect_jiantou_table");
        u.rect_before_table = go(v, "rect_before_table");
        u.view_food = go(t, "view_food");
        v = u.view_food.transform;
        u.t_num_food_after = text(v, "t_num_food_after");
        u.t_num_food_before = text(v, "t_num_food_before");
        u.rect_jiantou_food = go(v, "rect_jiantou_food");
        u.rect_before_food = go(v, "rect_before_food");
        u.view_zhuangshi = go(t, "view_zhuangshi");
        u.t_infor_zhuangshi = text(u.view_zhuangshi.transform, "t_infor_zhuangshi");
        return card;
    }

    /// <summary>
    /// The Start scene's reward panel (GetResControl under MarketControl.p_getres) that a chest
    /// opens: its backdrop, open effect and the six reward items (gold, gems, three props, exp).
    /// </summary>
    static void rewardPanel()
    {
        GetResControl res = GetResControl.instance;
        Transform p = MarketControl.instance.p_getres.transform;
        res.cg = image(p, "cg");
        res.eff_boxOpen = go(p, "eff_boxOpen");
        res.i_item = new GameObject[6];
        res.t_item = new Text[6];
        res.tr_item = new Transform[6];
        res.eff_ = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            res.i_item[i] = GameBoot.obj(p, "i_item_" + i, false);
            res.t_item[i] = text(res.i_item[i].transform, "t_item");
            res.tr_item[i] = go(p, "tr_item_" + i).transform;
            res.eff_[i] = prefab("eff_" + i);
        }
    }
}
