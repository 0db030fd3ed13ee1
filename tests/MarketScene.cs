using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The market canvas as the Lobby scene holds it, put onto the boot's MarketControl: the tab panels
/// and the items of the gem, gold and gift tabs, the starter, limited-time and value packs, the
/// 7-day pack and the piggy bank; over the lobby (LobbyScene.build), with the resource bar and the
/// tip and reward pop-ups built here. Products come from the data files. Only the fields the
/// market's code reads are assigned.
/// </summary>
public static class MarketScene
{
	public static ResourceUiControl bar;
	public static MarketItemControl gem, gold, freeGems, xinshou;
	/// <summary>Limited-time items, slot i = GameBean.isBuytehuiItem[i].</summary>
	public static MarketItemControl[] tehui;
	public static Market7PackageItem item7;
	public static Market7Package package7;
	public static MarketPiggy piggy;

	static GameObject go(Transform parent, string name, bool active = true) { return GameBoot.obj(parent, name, active); }
	static Text text(Transform parent, string name) { return GameBoot.make<Text>(parent, name); }
	static Image image(Transform parent, string name) { return GameBoot.make<Image>(parent, name); }

	static T[] list<T>(Func<int, T> make, int count)
	{
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = make(i);
		return items;
	}

	/// <summary>A product of the market items' list, by key.</summary>
	public static IAPSettings product(string key)
	{
		return Array.Find(GameBoot.iap("MarketItemControl/iapData"), p => p.iapKey == key);
	}

	/// <summary>The store's answer, as the native side sends it: "result,productId".</summary>
	public static void storeAnswers(string productId, int result = 0)
	{
		GameBoot.root.transform.Find("TRPlatform").GetComponent<TRPlatform>().onPurchaseItemComplete(result + "," + productId);
	}

	/// <summary>The rewarded video ends, as the native side reports it.</summary>
	public static void videoFinishes()
	{
		GameBoot.root.transform.Find("TRPlatform").GetComponent<TRPlatform>().onFinishWatchVideo("");
	}

	/// <summary>The newest tip TipsManager.showTipes put up, or null.</summary>
	public static string lastTip()
	{
		Transform t = TipsManager.instance.transform;
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			TipsControl tip = t.GetChild(i).GetComponent<TipsControl>();
			if (tip) return tip.t_infor.text;
		}
		return null;
	}

	/// <summary>The lobby (LobbyScene.build: its scene, the resource bar, the pop-ups, the prompts), then the market's own parts.</summary>
	public static void build()
	{
		LobbyScene.build();

		MarketControl m = MarketControl.instance;
		Transform market = m.p_market.transform;
		m.p_gold = go(market, "p_gold");
		m.p_gem = go(market, "p_gem");
		m.p_gift = go(market, "p_gift");
		m.i_gold_icon1 = go(market, "i_gold_icon1");
		m.i_gold_icon2 = go(market, "i_gold_icon2");
		m.i_gem_icon1 = go(market, "i_gem_icon1");
		m.i_gem_icon2 = go(market, "i_gem_icon2");
		m.i_giftBag_icon1 = go(market, "i_giftBag_icon1");
		m.i_giftBag_icon2 = go(market, "i_giftBag_icon2");
		m.i_noadsInfor = go(market, "i_noadsInfor");
		m.p_sdj_libao = go(m.transform, "p_sdj_libao", false);

		Transform gems = m.p_gem.transform;
		m.grid_gems = GameBoot.make<GridLayoutGroup>(gems, "grid_gems");
		m.i_gemsLight = go(gems, "i_gemsLight");
		m.p_gemItem_0 = go(gems, "p_gemItem_0");
		gem = item(m.grid_gems.transform, "iap_gem_1", MarketItemControl.MarketType.purchase);
		freeGems = item(m.grid_gems.transform, "free_gems", MarketItemControl.MarketType.free_gems);
		gold = item(m.p_gold.transform, "iap_gold_3", MarketItemControl.MarketType.gold);

		xinshou = item(m.p_xinshoulibao.transform, "iap_gift_noob", MarketItemControl.MarketType.purchase);
		tehui = new MarketItemControl[] {
			item(m.p_xianshitehui.transform, "iap_gold_3_sale", MarketItemControl.MarketType.gold, 0),
			item(m.p_xianshitehui.transform, "iap_gold_5_sale", MarketItemControl.MarketType.gold, 1),
			item(m.p_xianshitehui.transform, "iap_gem_4_sale", MarketItemControl.MarketType.purchase, 2),
			item(m.p_xianshitehui.transform, "iap_gem_6_sale", MarketItemControl.MarketType.purchase, 3),
			item(m.p_xianshitehui.transform, "iap_gift_1_sale", MarketItemControl.MarketType.purchase, 4),
		};

		valuePack(m.p_chaozhilibao);
		sevenDay(m);
		piggyBank(m);
	}

	/// <summary>A market item; built off so its fields are in place before it wakes.</summary>
	static MarketItemControl item(Transform parent, string key, MarketItemControl.MarketType type, int index = -1)
	{
		GameObject o = go(parent, key, false);
		MarketItemControl c = o.AddComponent<MarketItemControl>();
		c.type = type;
		c.index = index;
		c.iapData = product(key);
		c.t_price = text(image(o.transform, "i_price").transform, "t_price");
		Image buy = image(o.transform, "b_buy");
		if (type == MarketItemControl.MarketType.free_gems)
		{
			c.t_name = text(o.transform, "t_name");
			text(buy.transform, "t_nameFree");
		}
		o.SetActive(true);
		return c;
	}

	/// <summary>The tip prefab and the reward pop-up (ActivityScene.rewardPopup).</summary>
	public static void popups()
	{
		TipsControl tip = GameBoot.make<TipsControl>(null, "pb_tips");
		tip.t_infor = text(tip.transform, "t_infor");
		EngineHost.MarkAsPrefab(tip.gameObject);
		TipsManager.instance.pb_tips = tip.gameObject;
		ActivityScene.rewardPopup();
	}

	/// <summary>The value pack's panel (MarketControl.p_chaozhilibao): three tiers by money spent.</summary>
	static void valuePack(MarketTeHuiControl pack)
	{
		Transform t = pack.transform;
		pack.iapData = GameBoot.iap("MarketTeHuiControl/iapData");
		pack.t_price = text(t, "t_price");
	}

	/// <summary>The gift tab's 7-day item and its claim panel (MarketControl.p_7dayPackage).</summary>
	static void sevenDay(MarketControl m)
	{
		GameObject o = go(m.p_gift.transform, "Market7PackageItem", false);
		item7 = o.AddComponent<Market7PackageItem>();
		item7.mIapData = GameBoot.iap("Market7PackageItem/mIapData")[0];
		item7.mBtnSpr = LevelScene.sprites("btn7", 2);
		item7.mBtnBuy = GameBoot.make<Button>(o.transform, "mBtnBuy");
		item7.mBtnBuy.gameObject.AddComponent<Image>();
		item7.mTimeImg = image(o.transform, "mTimeImg");
		item7.mBtnTimeTxt = text(o.transform, "mBtnTimeTxt");
		item7.mBtnTitleTxt = text(o.transform, "mBtnTitleTxt");
		item7.mSubTitle = text(o.transform, "mSubTitle");
		item7.mTitle = text(o.transform, "mTitle");
		o.SetActive(true);

		GameObject p = go(m.transform, "p_7dayPackage", false);
		m.p_7dayPackage = p;
		package7 = p.AddComponent<Market7Package>();
		package7.MarktingCanvas = m.MarktingCanvas;
		package7.mTitle = text(p.transform, "mTitle");
		package7.mNumAll = text(p.transform, "mNumAll");
		package7.mCardSpr = LevelScene.sprites("card", 3);
		package7.mTextColor = new Color[] { Color.white, new Color(1, 1, 0), new Color(0.5f, 0.5f, 0.5f) };
		package7.mImgCard = list(i => image(p.transform, "card_" + i), 7);
		foreach (Image card in package7.mImgCard) card.gameObject.AddComponent<Button>();
		package7.mImgSign = list(i => go(package7.mImgCard[i].transform, "sign"), 7);
		package7.mColorTxt = list(i => GameBoot.make<CircleOutline>(package7.mImgCard[i].transform, "day"), 7);
		package7.mGet = GameBoot.make<Button>(p.transform, "mGet");
		package7.mGet.gameObject.AddComponent<Image>();
		package7.mGetTitle = text(package7.mGet.transform, "mGetTitle");
	}

	/// <summary>The piggy-bank panel (MarketControl.mPiggy).</summary>
	static void piggyBank(MarketControl m)
	{
		GameObject p = go(m.transform, "mPiggy", false);
		m.mPiggy = p;
		Transform t = p.transform;
		piggy = p.AddComponent<MarketPiggy>();
		piggy.mMarketCanves = m.MarktingCanvas;
		piggy.mHelp = go(t, "mHelp");
		piggy.mPiggyBack = go(t, "mPiggyBack");
		piggy.mBtnBugGet = GameBoot.make<Button>(t, "mBtnBugGet");
		piggy.mBtnBugGet.gameObject.AddComponent<Image>();
		piggy.mBtnGetTxt = text(piggy.mBtnBugGet.transform, "mBtnGetTxt");
		piggy.mBtnBuyTxt = text(piggy.mBtnBugGet.transform, "mBtnBuyTxt");
		piggy.mGemNum = text(t, "mGemNum");
		piggy.mFullLab = go(t, "mFullLab");
		piggy.mLostObj = go(t, "mLostObj");
		piggy.mLossGemTxt = text(piggy.mLostObj.transform, "mLossGemTxt");
		piggy.mTips = text(t, "mTips");
		piggy.mIapData = GameBoot.iap("MarketPiggy/mIapData")[0];
	}

	/// <summary>The resource bar on the market canvas' p_ui layer.</summary>
	public static void buildBar()
	{
		GameObject o = go(MarketControl.instance.p_ui.transform, "ResourceUi", false);
		Transform t = o.transform;
		bar = o.AddComponent<ResourceUiControl>();
		bar.t_gold = text(t, "t_gold");
		bar.t_gem = text(t, "t_gem");
		bar.t_exp = text(t, "t_exp");
		bar.t_lv = text(t, "t_lv");
		bar.i_expLine = image(t, "i_expLine");
		bar.eff_levelup = go(t, "eff_levelup");
		o.SetActive(true);
	}
}
