using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;

/// <summary>
/// The host's part of the boot: what Unity's "Start" and "LoadingHUD" scenes hold, put in place when
/// the engine stand-in loads them. Only the fields that the components' Awake, Start and Update read
/// are assigned; data comes from the Resources folder. The start and the tests share this code.
/// </summary>
public static class GameBoot
{
    /// <summary>FrameworkInit's object, kept across scenes; the persistent managers are its children.</summary>
    public static GameObject root;

    /// <summary>A fresh engine with the boot scenes hooked in, and the first scene's Bootstrap.</summary>
    public static void boot(string prefsPath = null)
    {
        // A former boot's managers go as on quitting (OnDestroy), taking their static-event handlers.
        if (root) UnityEngine.Object.DestroyImmediate(root);
        EngineHost.Reset(prefsPath);
        SceneManager.sceneLoaded -= onSceneLoaded;
        SceneManager.sceneLoaded += onSceneLoaded;
        new GameObject("Bootstrap").AddComponent<Bootstrap>();
    }

    /// <summary>Boots and runs frames until the Lobby scene is the active one.</summary>
    public static bool bootToLobby(string prefsPath = null)
    {
        boot(prefsPath);
        return runToLobby();
    }

    public static bool runToLobby()
    {
        return EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 30f);
    }

    private static void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Start") buildStartScene();
        else if (scene.name == "LoadingHUD") buildLoadingHUD();
    }

    public static GameObject obj(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static T make<T>(Transform parent, string name) where T : Component
    {
        return obj(parent, name).AddComponent<T>();
    }

    public static TextAsset text(string path)
    {
        return Resources.Load<TextAsset>(path);
    }

    public static TextAsset[] texts(string path, int count)
    {
        TextAsset[] list = new TextAsset[count];
        for (int i = 0; i < count; i++) list[i] = text(path + "_" + i);
        return list;
    }

    /// <summary>Inspector data: a JSON array, each element made a ScriptableObject of type T.</summary>
    public static T[] scriptables<T>(string json) where T : ScriptableObject
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
        T[] list = new T[data.Count];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(data[i].ToJson(), list[i]);
        }
        return list;
    }

    private static Dictionary<string, IAPSettings> products;

    /// <summary>The products of a holder's inspector list, by product id, shared by every holder.</summary>
    public static IAPSettings[] iap(string holderPath)
    {
        List<IAPSettings> list = new List<IAPSettings>();
        foreach (string id in LitJson.JsonMapper.ToObject<string[]>(text(holderPath).text)) list.Add(id == null ? null : products[id]);
        return list.ToArray();
    }

    private static GameData.ShopUpgradeList[] shopUpgradeList()
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(text("GameData/shopUpgradeList").text);
        GameData.ShopUpgradeList[] list = new GameData.ShopUpgradeList[data.Count];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = new GameData.ShopUpgradeList();
            list[i].id = (string)data[i]["id"];
            list[i].list = scriptables<ShopUpgradeData>(data[i]["list"].ToJson());
        }
        return list;
    }

    /// <summary>The "Start" scene: FrameworkInit and the persistent managers under it.</summary>
    public static void buildStartScene()
    {
        products = new Dictionary<string, IAPSettings>();
        foreach (IAPSettings item in scriptables<IAPSettings>(text("IAPSettings/products").text)) products[item.iapProductId] = item;

        // Built inactive so every field is in place before Awake, as a scene's are.
        root = obj(null, "FrameworkInit", false);
        Transform t = root.transform;
        FrameworkInit init = root.AddComponent<FrameworkInit>();
        init.m_logo = make<Image>(t, "m_logo");
        // The shops this build ships, all six.
        init.isUnlockShop = new bool[] { true, true, true, true, true, true };
        init.m_logoSprite = new Sprite[] { Resources.Load<Sprite>("logo_0"), Resources.Load<Sprite>("logo_1") };

        make<TRPlatform>(t, "TRPlatform");

        GameData gameData = make<GameData>(t, "GameData");
        gameData.ta_playerlv = text("GameData/ta_playerlv");
        gameData.ta_loadingTips = text("GameData/ta_loadingTips");
        gameData.chapterTxt = texts("GameData/chapterTxt", 6);
        gameData.shopDataTxt = text("GameData/shopDataTxt");
        gameData.waiterDataTxt = texts("GameData/waiterDataTxt", 6);
        gameData.ta_playerItem = text("GameData/ta_playerItem");
        gameData.ta_awheelOdds = text("GameData/ta_awheelOdds");
        gameData.ta_awheelValue = texts("GameData/ta_awheelValue", 3);
        gameData.mPiggyBank = text("GameData/mPiggyBank");
        gameData.shopUpgradeList = shopUpgradeList();

        TaskShop taskShop = make<TaskShop>(t, "TaskShop");
        taskShop.dataAchievement = text("TaskShop/dataAchievement");
        taskShop.dataTaskShopList = texts("TaskShop/dataTaskShopList", 6);

        SdkContorl sdk = make<SdkContorl>(t, "SdkContorl");
        sdk.skuList = iap("SdkContorl/skuList");

        MusicControl music = make<MusicControl>(t, "MusicControl");
        music.c_music = music.gameObject.AddComponent<AudioSource>();
        music.sPlay = make<SoundPlay>(music.transform, "SoundPlay");

        ActivityMananger activity = make<ActivityMananger>(t, "ActivityMananger");
        activity.ta_activityGameBean = text("ActivityMananger/ta_activityGameBean");
        activity.ta_levelData = text("ActivityMananger/ta_levelData");
        activity.ta_activityAwarde = text("ActivityMananger/ta_activityAwarde");
        activity.p_activity = obj(activity.transform, "p_activity");
        activity.p_activityLevelInfor = obj(activity.transform, "p_activityLevelInfor");
        activity.spine_levelList = new SkeletonGraphic[0];
        activity.b_start_debug = obj(activity.transform, "b_start_debug");
        activity.t_time = make<Text>(activity.transform, "t_time"); // the countdown Start runs while the event is open

        ActivityChongciManager chongci = make<ActivityChongciManager>(t, "ActivityChongciManager");
        chongci.ta_chongci = text("ActivityChongciManager/ta_chongci");
        chongci.p_chongci = obj(chongci.transform, "p_chongci");
        chongci.view_awarde = obj(chongci.transform, "view_awarde");
        chongci.eff_dakai_1 = obj(chongci.transform, "eff_dakai_1");
        chongci.eff_dakai_2 = obj(chongci.transform, "eff_dakai_2");
        chongci.eff_dakai_3 = obj(chongci.transform, "eff_dakai_3");
        chongci.t_time = make<Text>(chongci.transform, "t_time"); // the countdown Start runs while the event is open

        MarketControl market = make<MarketControl>(t, "MarketControl");
        Transform m = market.transform;
        market.MarktingCanvas = obj(m, "MarktingCanvas");
        market.p_market = obj(m, "p_market");
        market.p_notEnoughCoins = obj(m, "p_notEnoughCoins");
        market.p_xinshoulibao = obj(m, "p_xinshoulibao");
        market.p_xianshitehui = obj(m, "p_xianshitehui");
        market.p_getres = obj(m, "p_getres");
        market.p_ui = obj(m, "p_ui");
        market.p_quitGame = obj(m, "p_quitGame");
        market.p_chaozhilibao = make<MarketTeHuiControl>(m, "p_chaozhilibao");
        // The value pack: updateUI (on MarketControl.updateHUD, raised by every addPlayerGolds), its
        // timer and showMarketTeHuiLibao (at a round's first end under 3 stars) set these.
        MarketTeHuiControl tehui = market.p_chaozhilibao;
        Transform th = tehui.transform;
        tehui.i_pic = new GameObject[] { obj(th, "i_pic_0"), obj(th, "i_pic_1"), obj(th, "i_pic_2") };
        tehui.i_qiqiu2 = obj(th, "i_qiqiu2");
        tehui.i_piaodai1 = obj(th, "i_piaodai1");
        tehui.i_piaodai2 = obj(th, "i_piaodai2");
        tehui.t_getCdTime = make<Text>(th, "t_getCdTime");
        market.tog_gold = make<Toggle>(m, "tog_gold");
        market.tog_gem = make<Toggle>(m, "tog_gem");
        market.tog_giftBag = make<Toggle>(m, "tog_giftBag");
        market.tog_gold.group = market.tog_gem.group = market.tog_giftBag.group = make<ToggleGroup>(m, "tabs");

        TipsManager tips = make<TipsManager>(t, "TipsManager");
        Transform tt = tips.transform;
        tips.p_levelup = obj(tt, "p_levelup");
        // The level-up panel's parts that logicLevelUp fills in.
        Transform lv = tips.p_levelup.transform;
        tips.t_infor = make<Text>(lv, "t_infor");
        tips.t_goldNum = make<Text>(lv, "t_goldNum");
        tips.t_gemNum = make<Text>(lv, "t_gemNum");
        tips.t_newShopInfor = make<Text>(lv, "t_newShopInfor");
        tips.newShopPic = make<Image>(lv, "newShopPic");
        tips.rt_p_back = (RectTransform)obj(lv, "p_back").transform;
        tips.view_button = (RectTransform)obj(lv, "view_button").transform;
        tips.p_pingjia = obj(tt, "p_pingjia");
        tips.p_cloud = obj(tt, "p_cloud");
        tips.p_cloud.AddComponent<CloudControl>();
        tips.anim_cloud = tips.p_cloud.AddComponent<Animator>();
        tips.p_sign = obj(tt, "p_sign");
        tips.p_sign_sdj = obj(tt, "p_sign_sdj");
        tips.p_playVideoConfirm = obj(tt, "p_playVideoConfirm");

        GetResControl getRes = make<GetResControl>(t, "GetResControl");
        getRes.spine_box = make<SkeletonGraphic>(getRes.transform, "spine_box");
        getRes.i_item = new GameObject[0];

        PropManager prop = make<PropManager>(t, "PropManager");
        prop.p_buyProp = obj(prop.transform, "p_buyProp");

        AcitvityPackage package = make<AcitvityPackage>(t, "AcitvityPackage");
        package.m_back = obj(package.transform, "m_back");
        package.m_time = make<Text>(package.m_back.transform, "m_time"); // the countdown Start runs while the pack is on

        root.SetActive(true);
    }

    /// <summary>The "LoadingHUD" scene: LoadingHUDControl and the parts of the screen it sets.</summary>
    public static void buildLoadingHUD()
    {
        GameObject go = obj(null, "LoadingHUD", false);
        Transform t = go.transform;
        LoadingHUDControl hud = go.AddComponent<LoadingHUDControl>();
        hud.t_progress = make<Text>(t, "t_progress");
        hud.t_progress.gameObject.AddComponent<Outline8>();
        hud.t_tips = make<Text>(t, "t_tips");
        hud.t_tips.gameObject.AddComponent<Outline8>();
        hud.i_progress = make<Image>(t, "i_progress");
        hud.t_deletInfor = obj(t, "t_deletInfor");
        hud.m_spineZongzi = obj(t, "m_spineZongzi");
        hud.m_spineDangao = obj(t, "m_spineDangao");
        hud.m_sprineRen = obj(t, "m_sprineRen");
        hud.m_Logo = make<Image>(t, "m_Logo");
        hud.m_LogoSprite = new Sprite[] { Resources.Load<Sprite>("logo_0"), Resources.Load<Sprite>("logo_1") };
        hud.m_back = make<Image>(t, "m_back");
        hud.m_progressBack = make<Image>(t, "m_progressBack");
        go.SetActive(true);
    }
}
