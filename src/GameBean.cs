/*
 * Keeps the player's progress, settings, daily counters, gift-pack and piggy-bank state in static
 * fields, and copies them to and from PlayerPrefs. Integers go in as ints, DateTimes as tick
 * strings, and arrays and dictionaries as LitJson text. loadAll reads each group with its new-game
 * default, builds or parses the shop beans, and clears the daily counters when the day has
 * changed. Only then does it set isLoaded, which every save method checks before writing, so a
 * save that runs earlier cannot overwrite stored values with defaults. The add methods change a
 * currency or the exp, save the player group and can refresh the market UI. Only saveAll and
 * saveGameData call PlayerPrefs.Save; the other group savers only set keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's state: static fields read everywhere, kept in PlayerPrefs (key = field name).
/// loadAll runs once at boot (FrameworkInit.Start); nothing is saved before it.
/// </summary>
public class GameBean
{
	/// <summary>
	/// Set near the end of loadAll, before logicTehuiTime and saveAll run, so that their saves
	/// actually write.
	/// </summary>
	private static bool isLoaded = false;

	// 玩家
	public static int playerGolds;
	public static int playerGems;
	public static int playerExp;	// 当前等级内的经验
	public static int playerLv;		// 0开始
	/// <summary>
	/// One count per prop; ShopInforControl indexes it with reward types 2 to 4 minus 2.
	/// </summary>
	public static int[] playerProp = new int[3];

	// 设置
	public static int gameLanguage;	// 0中文,1英文
	public static int isSoundOn = 1;
	public static int isMusicOn = 1;

	// 店铺
	public static ShopBean[] shopBeans;
	public static int select_chapter;
	public static int select_level;
	/// <summary>
	/// Stored as a JSON object under its own key; it loads as an empty dictionary when the key is
	/// missing.
	/// </summary>
	public static Dictionary<string, string> upgradeItemNewList = new Dictionary<string, string>();

	// 每日次数,视频
	public static DateTime adCdTime;
	public static int adOpenValues;
	/// <summary>
	/// This class neither loads nor saves the *Max and noWatchVideoNum* limits, so they keep these
	/// initial values on every start.
	/// </summary>
	public static int adOpenMaxValues = 5;
	public static int adTimes;
	public static int watchVideoWinNum;
	public static int watchVideoWinMax = 3;
	public static int watchVideoGetPropNum;
	public static int watchVideoGetPropMax = 3;
	/// <summary>
	/// Unlike the limits around it, this count is saved (saveWatchVideoNum) and loads with the same
	/// default of 3.
	/// </summary>
	public static int openGetDoubleGoldsNum = 3;
	public static int noWatchVideoNumMin = 3;
	public static int noWatchVideoNumMax = 6;
	public static int clickShopTodayCount;

	// 签到,登陆
	public static int signDay;
	public static int isSignToDay;
	public static DateTime signTime;
	public static DateTime loginGameTime;

	// 老虎机
	public static DateTime awheelTimeCountDown;
	public static int awheelGetAwradsCount;

	// 充值,礼包
	public static int totalPrice;
	public static int isVip;
	public static int isAdState;
	public static int showXinshouLibaoState = -1;	// -1未开启,0显示中,1结束
	public static DateTime xinshouLibaoTime;
	public static int showChaozhiLibaoState = -1;
	public static DateTime chaozhiLibaoTime;
	public static bool isFirstShowChaozhi;
	/// <summary>
	/// Loads as 0; logicTehuiTime is what moves it from 0 to 1.
	/// </summary>
	public static int showTehuiLibaoState;	// 1=限时特惠中
	public static DateTime tehuiLibaoTime;
	/// <summary>
	/// Five purchase flags for the items of one sale; they are cleared each time a new sale opens.
	/// </summary>
	public static int[] isBuytehuiItem = new int[5];
	public static bool isFirstShow;
	public static int isBuySDJLibao;
	public static int isInitSdjLibao;
	public static int isBuyWSJLibao;
	public static int isBuy7Day;
	public static DateTime buyTime;
	public static int buy7DayCount;
	public static int gemsDay;
	/// <summary>
	/// Seven per-day flags; loadAll reads the entry at gemsDay - 1 to decide whether to restart the
	/// 7-day timer.
	/// </summary>
	public static int[] gemsDays = new int[7];
	public static DateTime nextTime;

	// 存钱罐
	public static int indexPiggy;
	/// <summary>
	/// Resized in loadAll to the piggy-bank table's count plus one.
	/// </summary>
	public static int[] isBuyPiggy = new int[1];
	public static int hadPiggyGems;
	public static int lossPiggyGems;
	public static int serverGuestPiggy;
	public static int isFirstPiggy;
	public static int isFinishPiggy;
	public static int buyPiggyCount;

	// 评价,分享
	public static int isRateGame;
	public static int rate_playLevelCount;
	public static int isShare;
	public static int isOpenGambling;

	/// <summary>
	/// The bean of the selected shop; in activity mode the activity's copy.
	/// </summary>
	public static ShopBean getShopBean()
	{
		// Activity mode uses its own array, indexed by the same select_chapter.
		if (ActivityMananger.isPlayActivityMode) {
			return ActivityMananger.activity_shopBean [select_chapter];
		}
		return shopBeans [select_chapter];
	}

	// 最后开通的店铺
	public static ShopBean getLastShopBean()
	{
		// The loop stops before index 0, so shop 0 is returned whenever no later shop has state 1.
		// For states [1, 1, 0] it returns shopBeans[1].
		for (int i = shopBeans.Length - 1; i > 0; i--) {
			if (shopBeans [i].shopState == 1) {
				return shopBeans [i];
			}
		}
		return shopBeans [0];
	}

	public static void setSelectLevel(int chapter, int level)
	{
		select_chapter = chapter;
		select_level = level;
	}

	/// <summary>
	/// The amount is saved at once; isUpdateUI refreshes the coin/gem/exp labels now.
	/// </summary>
	public static void addPlayerGolds(int value, bool isUpdateUI = true)
	{
		// A negative value spends; ShopInforControl checks the balance before passing -price. The
		// value is written with SetInt but not flushed to disk here.
		playerGolds += value;
		savePlayerData ();
		if (isUpdateUI) {
			MarketControl.updateUI ();
		}
	}

	public static void addPlayerGems(int value, bool isUpdateUI = true)
	{
		playerGems += value;
		savePlayerData ();
		if (isUpdateUI) {
			MarketControl.updateUI ();
		}
	}

	/// <summary>
	/// Levels up while the exp reaches the level's row (the rest carries over); stops at the last
	/// row. The panel shows the last level gained and pays its reward when it closes
	/// (TipsManager.closeLevelUp); a level passed on the way pays its reward at once.
	/// </summary>
	public static void addPlayerExp(int value, bool isUpdateUI = true)
	{
		playerExp += value;
		int[] exp = GameData.playerlvData.exp;
		// The last row is never consumed, so at the top level exp keeps growing. Example: rows
		// [10, 20, 30], level 0 with 5 exp, and 30 added gives 35. 35 >= 10 leaves 25 at level 1.
		// 25 >= 20 leaves 5 at level 2, where the loop ends.
		while (playerLv < exp.Length - 1 && playerExp >= exp [playerLv]) {
			playerExp -= exp [playerLv];
			playerLv++;
			// Looks ahead: if the new level can be passed as well, its reward is paid now. The
			// level the loop stops on shows the panel instead. In the example, level 1 pays at
			// once and level 2 shows the panel.
			if (playerLv < exp.Length - 1 && playerExp >= exp [playerLv]) {
				addPlayerGolds (GameData.playerlvData.getGold (), false);
				addPlayerGems (GameData.playerlvData.getGem (), false);
			} else if (TipsManager.instance) {
				TipsManager.instance.showLevelUp ();
			}
			MarketControl.updateLevelUp_Eff ();
			// The platform gets a 1-based level.
			TRPlatform.onPlayerlevel (playerLv + 1);
			for (int i = 0; i < shopBeans.Length; i++) {
				// Shop setData is re-run after each level gained.
				shopBeans [i].setData ();	// 等级解锁店铺
			}
		}
		// The data is saved once after the loop; the rewards inside it were added without
		// refreshing the UI.
		savePlayerData ();
		if (isUpdateUI) {
			MarketControl.updateUI ();
		}
	}

	/// <summary>
	/// 限时特惠: one sale at a time, opened on a later day than the last one ended.
	/// </summary>
	public static void logicTehuiTime()
	{
		// The sale opens only while the state is 0 and today's date is later than the stored
		// time's date. The stored time is then set to 24 hours ahead. A sale opened on day 1 at
		// 10:00 ends on day 2 at 10:00, so the next one can open no earlier than day 3, once the
		// state is 0 again.
		if (showTehuiLibaoState == 0 && DateTime.Now.Date > tehuiLibaoTime.Date) {
			showTehuiLibaoState = 1;
			tehuiLibaoTime = DateTime.Now.AddHours (24);
			isBuytehuiItem = new int[5];
			saveLibaoData ();
		}
	}

	#region load
	/// <summary>
	/// Reads every group back (defaults for a new game), after GameData's tables exist.
	/// </summary>
	public static void loadAll()
	{
		// New-game defaults are 100 gold, 10 gems, level 0 and three of each prop.
		playerGolds = PlayerPrefs.GetInt ("playerGolds", 100);
		playerGems = PlayerPrefs.GetInt ("playerGems", 10);
		playerExp = PlayerPrefs.GetInt ("playerExp", 0);
		playerLv = PlayerPrefs.GetInt ("playerLv", 0);
		playerProp = loadJson ("playerProp", new int[]{ 3, 3, 3 });
		watchVideoGetPropNum = PlayerPrefs.GetInt ("watchVideoGetPropNum", 0);

		// 首次进入游戏时跟随系统语言(同LogoManager)
		bool isChinese = Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
		// The system language decides only when no language has been saved.
		gameLanguage = PlayerPrefs.GetInt ("gameLanguage", isChinese ? 0 : 1);
		isSoundOn = PlayerPrefs.GetInt ("isSoundOn", 1);
		isMusicOn = PlayerPrefs.GetInt ("isMusicOn", 1);
		totalPrice = PlayerPrefs.GetInt ("totalPrice", 0);
		isVip = PlayerPrefs.GetInt ("isVip", 0);
		isOpenGambling = PlayerPrefs.GetInt ("isOpenGambling", 0);
		clickShopTodayCount = PlayerPrefs.GetInt ("clickShopTodayCount", 0);

		// These four are not stored and restart at these values on every load.
		select_chapter = 0;
		select_level = 0;
		isFirstShow = false;
		upgradeItemNewList = loadJson ("upgradeItemNewList", new Dictionary<string, string> ());

		// A missing time key gives 0 ticks, that is DateTime.MinValue, so on a first run every
		// later date check counts as a new day.
		adCdTime = loadTime ("adCdTime");
		adOpenValues = PlayerPrefs.GetInt ("adOpenValues", 0);
		adTimes = PlayerPrefs.GetInt ("adTimes", 0);
		watchVideoWinNum = PlayerPrefs.GetInt ("watchVideoWinNum", 0);
		openGetDoubleGoldsNum = PlayerPrefs.GetInt ("openGetDoubleGoldsNum", 3);

		signDay = PlayerPrefs.GetInt ("signDay", 0);
		isSignToDay = PlayerPrefs.GetInt ("isSignToDay", 0);
		signTime = loadTime ("signTime");
		loginGameTime = loadTime ("loginGameTime");

		awheelTimeCountDown = loadTime ("awheelTimeCountDown");
		awheelGetAwradsCount = PlayerPrefs.GetInt ("awheelGetAwradsCount", 0);

		isAdState = PlayerPrefs.GetInt ("isAdState", 0);
		showXinshouLibaoState = PlayerPrefs.GetInt ("showXinshouLibaoState", -1);
		xinshouLibaoTime = loadTime ("xinshouLibaoTime");
		showChaozhiLibaoState = PlayerPrefs.GetInt ("showChaozhiLibaoState", -1);
		chaozhiLibaoTime = loadTime ("chaozhiLibaoTime");
		isFirstShowChaozhi = PlayerPrefs.GetInt ("isFirstShowChaozhi", 0) == 1;
		showTehuiLibaoState = PlayerPrefs.GetInt ("showTehuiLibaoState", 0);
		tehuiLibaoTime = loadTime ("tehuiLibaoTime");
		isBuytehuiItem = loadJson ("isBuytehuiItem", new int[5]);
		// These keys are ActivityMananger constants, shared with saveSDJLibao.
		isBuySDJLibao = PlayerPrefs.GetInt (ActivityMananger.prefs_isBuyLibao, 0);
		isInitSdjLibao = PlayerPrefs.GetInt (ActivityMananger.prefs_isInitLibao, 0);
		isBuyWSJLibao = PlayerPrefs.GetInt ("isBuyWSJLibao", 0);
		isBuy7Day = PlayerPrefs.GetInt ("isBuy7Day", 0);
		buyTime = loadTime ("buyTime");
		buy7DayCount = PlayerPrefs.GetInt ("buy7DayCount", 0);
		gemsDay = PlayerPrefs.GetInt ("gemsDay", 0);
		gemsDays = loadJson ("gemsDays", new int[7]);
		nextTime = loadTime ("nextTime");

		indexPiggy = PlayerPrefs.GetInt ("indexPiggy", 0);
		// 最后一个存钱罐之后indexPiggy等于Count,所以多一个
		isBuyPiggy = loadJson ("isBuyPiggy", new int[GameData.mPiggyBankDic.Count + 1]);
		// When the piggy table has grown since the last save, the array is padded with zeros. A
		// stored array that is already long enough is kept as it is.
		if (isBuyPiggy.Length < GameData.mPiggyBankDic.Count + 1) {
			Array.Resize (ref isBuyPiggy, GameData.mPiggyBankDic.Count + 1);
		}
		hadPiggyGems = PlayerPrefs.GetInt ("hadPiggyGems", 0);
		lossPiggyGems = PlayerPrefs.GetInt ("lossPiggyGems", 0);
		serverGuestPiggy = PlayerPrefs.GetInt ("serverGuestPiggy", 0);
		isFirstPiggy = PlayerPrefs.GetInt ("isFirstPiggy", 0);
		isFinishPiggy = PlayerPrefs.GetInt ("isFinishPiggy", 0);
		buyPiggyCount = PlayerPrefs.GetInt ("buyPiggyCount", 0);

		isRateGame = PlayerPrefs.GetInt ("isRateGame", 0);
		rate_playLevelCount = PlayerPrefs.GetInt ("rate_playLevelCount", 3);
		isShare = PlayerPrefs.GetInt ("isShare", 0);

		// 店铺: 新游戏按表新建,第一个店铺已开通
		string str_shopBeans = PlayerPrefs.GetString ("shopBeans", string.Empty);
		// A missing or empty "shopBeans" string marks a new game; saveGameData is what writes it.
		bool isNewGame = string.IsNullOrEmpty (str_shopBeans);
		if (isNewGame) {
			shopBeans = new ShopBean[GameData.shopDataList.Length];
			for (int i = 0; i < shopBeans.Length; i++) {
				shopBeans [i] = new ShopBean (GameData.instance.shopUpgradeList [i].list, GameData.levelDataList [i].getLevelMax (), i);
			}
			shopBeans [0].setShopState (1);
			// Set to now so that logicTehuiTime cannot open a sale on the first day.
			tehuiLibaoTime = DateTime.Now;	// 第一次限时特惠在第二天
		} else {
			shopBeans = JsonMapper.ToObject<ShopBean[]> (str_shopBeans);
		}
		for (int i = 0; i < shopBeans.Length; i++) {
			shopBeans [i].setData ();
		}

		GuideManange.readGuideSave ();

		// 新的一天: 每日次数清零
		if (FrameworkInit.nowTime.Date > signTime.Date) {
			isSignToDay = 0;
		}
		// This method does not update loginGameTime, so the reset repeats on each load until
		// loginGameTime is saved with today's date.
		bool isNewDay = FrameworkInit.nowTime.Date > loginGameTime.Date;
		if (isNewDay) {
			adOpenValues = 0;
			watchVideoWinNum = 0;
			watchVideoGetPropNum = 0;
			clickShopTodayCount = 0;
		}

		isLoaded = true;
		logicTehuiTime ();
		// the timers of a 7-day pack past a claim and of a value pack on offer go on
		if (isBuy7Day == 1 && gemsDay < 7 && gemsDays [gemsDay - 1] == 1) MarketControl.instance.start7DayTimer ();
		MarketControl.instance.doCutChaozhiLibaoTime ();
		// the reset is saved: once the Lobby records today's login, a later start would not redo it
		if (isNewGame || isNewDay) {
			saveAll ();
		}
	}

	private static DateTime loadTime(string key)
	{
		// Reads back the decimal tick string written by saveTime; the "0" default yields
		// DateTime.MinValue.
		return new DateTime (long.Parse (PlayerPrefs.GetString (key, "0")));
	}

	private static void saveTime(string key, DateTime time)
	{
		PlayerPrefs.SetString (key, time.Ticks + string.Empty);
	}

	private static T loadJson<T>(string key, T value)
	{
		// The default is serialized and parsed again, so a missing key returns an object parsed
		// from that JSON.
		return JsonMapper.ToObject<T> (PlayerPrefs.GetString (key, JsonMapper.ToJson (value)));
	}
	#endregion

	#region save
	public static void saveAll()
	{
		// Each group saver also checks isLoaded, so the check here only saves the calls.
		if (!isLoaded) return;
		saveGameData ();
		saveUpgradeItemNewList ();
		saveSignData ();
		saveLoginGameTime ();
		saveAwheelData ();
		saveAdsState ();
		saveAdValuesData ();
		saveADShowTimes ();
		saveWatchVideoNum ();
		saveLibaoData ();
		saveSDJLibao ();
		saveWSJLibao ();
		save7Day ();
		savePiggy ();
		saveRateData ();
		saveShareStateData ();
		// The single flush, after every group has set its keys.
		PlayerPrefs.Save ();
	}

	public static void savePlayerData()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("playerGolds", playerGolds);
		PlayerPrefs.SetInt ("playerGems", playerGems);
		PlayerPrefs.SetInt ("playerExp", playerExp);
		PlayerPrefs.SetInt ("playerLv", playerLv);
		PlayerPrefs.SetString ("playerProp", JsonMapper.ToJson (playerProp));
		// The prop-video count is saved with the player group, not in saveWatchVideoNum.
		PlayerPrefs.SetInt ("watchVideoGetPropNum", watchVideoGetPropNum);
	}

	/// <summary>
	/// Player data, the shops and the settings.
	/// </summary>
	public static void saveGameData()
	{
		if (!isLoaded) return;
		savePlayerData ();
		// Once this key is written, later loads parse the shops instead of building them from the
		// tables.
		PlayerPrefs.SetString ("shopBeans", JsonMapper.ToJson (shopBeans));
		PlayerPrefs.SetInt ("gameLanguage", gameLanguage);
		// This key is not a field of this class; it is always written as 1.
		PlayerPrefs.SetInt ("isFristInGame", 1);	// LogoManager读取
		PlayerPrefs.SetInt ("isSoundOn", isSoundOn);
		PlayerPrefs.SetInt ("isMusicOn", isMusicOn);
		PlayerPrefs.SetInt ("totalPrice", totalPrice);
		PlayerPrefs.SetInt ("isVip", isVip);
		PlayerPrefs.SetInt ("isOpenGambling", isOpenGambling);
		PlayerPrefs.SetInt ("clickShopTodayCount", clickShopTodayCount);
		// rate_playLevelCount is also written by saveRateData.
		PlayerPrefs.SetInt ("rate_playLevelCount", rate_playLevelCount);
		PlayerPrefs.Save ();
	}

	public static void saveUpgradeItemNewList()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetString ("upgradeItemNewList", JsonMapper.ToJson (upgradeItemNewList));
	}

	public static void saveSignData()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("signDay", signDay);
		PlayerPrefs.SetInt ("isSignToDay", isSignToDay);
		saveTime ("signTime", signTime);
	}

	public static void saveLoginGameTime()
	{
		if (!isLoaded) return;
		saveTime ("loginGameTime", loginGameTime);
	}

	public static void saveAwheelData()
	{
		if (!isLoaded) return;
		saveTime ("awheelTimeCountDown", awheelTimeCountDown);
		PlayerPrefs.SetInt ("awheelGetAwradsCount", awheelGetAwradsCount);
	}

	public static void saveAdsState()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("isAdState", isAdState);
	}

	public static void saveAdValuesData()
	{
		if (!isLoaded) return;
		saveTime ("adCdTime", adCdTime);
		PlayerPrefs.SetInt ("adOpenValues", adOpenValues);
	}

	public static void saveADShowTimes()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("adTimes", adTimes);
	}

	public static void saveWatchVideoNum()
	{
		if (!isLoaded) return;
		// watchVideoWinNum shares this saver with openGetDoubleGoldsNum.
		PlayerPrefs.SetInt ("openGetDoubleGoldsNum", openGetDoubleGoldsNum);
		PlayerPrefs.SetInt ("watchVideoWinNum", watchVideoWinNum);
	}

	public static void saveXinshouLibao()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("showXinshouLibaoState", showXinshouLibaoState);
		saveTime ("xinshouLibaoTime", xinshouLibaoTime);
	}

	public static void saveChaozhiLibao()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("showChaozhiLibaoState", showChaozhiLibaoState);
		saveTime ("chaozhiLibaoTime", chaozhiLibaoTime);
		PlayerPrefs.SetInt ("isFirstShowChaozhi", isFirstShowChaozhi ? 1 : 0);
	}

	/// <summary>
	/// Every gift pack's state: 限时特惠 and its items, 新手礼包, 超值礼包.
	/// </summary>
	public static void saveLibaoData()
	{
		if (!isLoaded) return;
		// Saves the sale state, its time and its item flags, then the other two packs through
		// their own savers.
		PlayerPrefs.SetInt ("showTehuiLibaoState", showTehuiLibaoState);
		saveTime ("tehuiLibaoTime", tehuiLibaoTime);
		PlayerPrefs.SetString ("isBuytehuiItem", JsonMapper.ToJson (isBuytehuiItem));
		saveXinshouLibao ();
		saveChaozhiLibao ();
	}

	public static void saveSDJLibao()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt (ActivityMananger.prefs_isBuyLibao, isBuySDJLibao);
		PlayerPrefs.SetInt (ActivityMananger.prefs_isInitLibao, isInitSdjLibao);
	}

	public static void saveWSJLibao()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("isBuyWSJLibao", isBuyWSJLibao);
	}

	public static void save7Day()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("isBuy7Day", isBuy7Day);
		saveTime ("buyTime", buyTime);
		PlayerPrefs.SetInt ("buy7DayCount", buy7DayCount);
		// The claimed-day index and the per-day flags are saved together, since loadAll reads them
		// as a pair.
		PlayerPrefs.SetInt ("gemsDay", gemsDay);
		PlayerPrefs.SetString ("gemsDays", JsonMapper.ToJson (gemsDays));
		saveTime ("nextTime", nextTime);
	}

	public static void savePiggy()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("indexPiggy", indexPiggy);
		// Saved at its current length, including the extra slot that loadAll adds.
		PlayerPrefs.SetString ("isBuyPiggy", JsonMapper.ToJson (isBuyPiggy));
		PlayerPrefs.SetInt ("hadPiggyGems", hadPiggyGems);
		PlayerPrefs.SetInt ("lossPiggyGems", lossPiggyGems);
		PlayerPrefs.SetInt ("serverGuestPiggy", serverGuestPiggy);
		PlayerPrefs.SetInt ("isFirstPiggy", isFirstPiggy);
		PlayerPrefs.SetInt ("isFinishPiggy", isFinishPiggy);
		PlayerPrefs.SetInt ("buyPiggyCount", buyPiggyCount);
	}

	public static void saveRateData()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("isRateGame", isRateGame);
		PlayerPrefs.SetInt ("rate_playLevelCount", rate_playLevelCount);
	}

	public static void saveShareStateData()
	{
		if (!isLoaded) return;
		PlayerPrefs.SetInt ("isShare", isShare);
	}
	#endregion
}
