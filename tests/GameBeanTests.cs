/*
 * Tests GameBean's static player state through the real boot. Each test starts with TestGame.boot.
 * It changes the state through GameBean's methods or fields, then checks both the fields and what
 * PlayerPrefs holds. The reload tests pass the prefs string that boot returns to
 * GameBoot.bootToLobby, so a second boot reads back what was saved. State must be saved
 * (saveGameData, saveAll or saveLoginGameTime) before that boot. Each test ends by checking that
 * EngineHost.exceptions stayed empty.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The player's state (GameBean) through the real boot: a new game, adding resources, save and a fresh load.</summary>
public class GameBeanTests
{
    [Fact]
    public void NewGameBootsWithTheStartingStateSaved()
    {
        TestGame.boot();
        Assert.Equal(100, GameBean.playerGolds);
        Assert.Equal(10, GameBean.playerGems);
        Assert.Equal(0, GameBean.playerExp);
        Assert.Equal(0, GameBean.playerLv);
        Assert.Equal(new[] { 3, 3, 3 }, GameBean.playerProp);
        Assert.Equal(0, GameBean.gameLanguage);  // the stand-in's system language is Chinese
        Assert.Equal(1, GameBean.isSoundOn);
        Assert.Equal(1, GameBean.isMusicOn);
        Assert.Equal(-1, GameBean.showXinshouLibaoState);
        // There are six shops: only the first starts open (state 1), the other five start at -1.
        Assert.Equal(new[] { 1, -1, -1, -1, -1, -1 }, Array.ConvertAll(GameBean.shopBeans, b => b.shopState));
        Assert.All(GameBean.shopBeans, b => Assert.All(b.level_stars, s => Assert.Equal(0, s)));
        // A new game is written at once.
        Assert.Equal(100, PlayerPrefs.GetInt("playerGolds", -1));
        Assert.NotEmpty(PlayerPrefs.GetString("shopBeans"));
        Assert.Equal(1, PlayerPrefs.GetInt("isFristInGame"));
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void GoldGemsAndExpAddedWithLevelUpsRaisingTheirHooks()
    {
        TestGame.boot();
        int effects = 0, huds = 0;
        // The handlers are kept in variables so that the finally block removes these same
        // delegates. The events are static and would otherwise keep counting in later tests.
        MarketControl._FuncWithNoArgs onEff = () => effects++, onHud = () => huds++;
        MarketControl.updateLevelUpEff += onEff;
        MarketControl.updateHUD += onHud;
        try
        {
            GameBean.addPlayerGolds(50);
            GameBean.addPlayerGems(5, false);
            // Trace with the rows named here: 350 - 100 = 250 reaches level 2, then 250 - 200 = 50
            // reaches level 3. That leaves playerLv at 2 and playerExp at 50, as asserted below.
            GameBean.addPlayerExp(350);  // rows: 100 to level 2, 200 to level 3
        }
        finally
        {
            MarketControl.updateLevelUpEff -= onEff;
            MarketControl.updateHUD -= onHud;
        }
        // Only the reward of level index 1 is paid during addPlayerExp. The reward of index 2 is
        // held back until its panel closes (see closeLevelUp below).
        int golds = 150 + GameData.playerlvData.gold[1], gems = 15 + GameData.playerlvData.gem[1];  // level 2 is passed on the way: its reward is paid
        Assert.Equal(golds, GameBean.playerGolds);
        Assert.Equal(gems, GameBean.playerGems);
        Assert.Equal(2, GameBean.playerLv);
        Assert.Equal(50, GameBean.playerExp);
        // Each level-up raises both hooks once, so two level-ups give 2 and 2.
        Assert.Equal(2, effects);
        Assert.Equal(2, huds);
        // Reaching level index 2 moves shop 1 from locked (-1) to 0, while shop 2 stays locked.
        Assert.Equal(0, GameBean.shopBeans[1].shopState);  // unlocked at level 3
        Assert.Equal(-1, GameBean.shopBeans[2].shopState);
        Assert.Equal(golds, PlayerPrefs.GetInt("playerGolds"));
        Assert.Equal(gems, PlayerPrefs.GetInt("playerGems"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerLv"));
        Assert.Equal(50, PlayerPrefs.GetInt("playerExp"));

        // The level-up panel opens a second later, naming the new level and the shop it unlocked.
        TipsManager tips = TipsManager.instance;
        Assert.False(tips.p_levelup.activeSelf);
        EngineHost.RunFrames(70);
        Assert.True(tips.p_levelup.activeSelf);
        // The panel shows playerLv + 1, so index 2 reads as level 3.
        Assert.Equal("您已达到游戏等级3级", tips.t_infor.text);
        Assert.Equal("+" + GameData.playerlvData.gold[2], tips.t_goldNum.text);
        Assert.True(tips.t_newShopInfor.gameObject.activeSelf);
        Assert.Equal(GameData.shopDataList[1].unlockInfor_cn, tips.t_newShopInfor.text);
        tips.closeLevelUp();  // and level 3's when its panel closes
        Assert.Equal(golds + GameData.playerlvData.gold[2], GameBean.playerGolds);
        Assert.Equal(gems + GameData.playerlvData.gem[2], GameBean.playerGems);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void SavedGameComesBackOnAFreshLoadOfTheSameFile()
    {
        // The returned prefs string is what bootToLobby loads again below.
        string prefs = TestGame.boot();
        GameBean.addPlayerGolds(400);
        GameBean.addPlayerGems(7);
        GameBean.playerProp[1] = 9;
        // Selecting chapter 0, level 2 makes getShopBean and setLevelStar act on that level. The
        // reload checks level_stars[2] = 3, level_complete[2] = 1 and a star total of 3.
        GameBean.setSelectLevel(0, 2);
        GameBean.getShopBean().setLevelStar(3);
        GameBean.shopBeans[0].shopUpgradeList_lv[GameData.instance.shopUpgradeList[0].list[0].key] = 2;
        GameBean.shopBeans[1].setShopState(1);
        GameBean.gameLanguage = 1;
        GameBean.isSoundOn = 0;
        GameBean.isMusicOn = 0;
        GameBean.saveGameData();
        // The array reference is kept so the check after reload can prove the shop beans were
        // rebuilt from the saved data, not reused from memory.
        ShopBean[] saved = GameBean.shopBeans;
        Assert.Empty(EngineHost.exceptions);

        Assert.True(GameBoot.bootToLobby(prefs));
        Assert.NotSame(saved, GameBean.shopBeans);
        // 100 + 400 = 500 golds and 10 + 7 = 17 gems.
        Assert.Equal(500, GameBean.playerGolds);
        Assert.Equal(17, GameBean.playerGems);
        Assert.Equal(new[] { 3, 9, 3 }, GameBean.playerProp);
        Assert.Equal(3, GameBean.shopBeans[0].level_stars[2]);
        Assert.Equal(1, GameBean.shopBeans[0].level_complete[2]);
        Assert.Equal(3, GameBean.shopBeans[0].getLevelAllStar());
        Assert.Equal(2, GameBean.shopBeans[0].shopUpgradeList_lv[GameData.instance.shopUpgradeList[0].list[0].key]);
        // Only shop 1 changed, from 0 to 1 through setShopState; the rest keep their new-game
        // states.
        Assert.Equal(new[] { 1, 1, -1, -1, -1, -1 }, Array.ConvertAll(GameBean.shopBeans, b => b.shopState));
        Assert.Equal(1, GameBean.gameLanguage);
        Assert.Equal(0, GameBean.isSoundOn);
        Assert.Equal(0, GameBean.isMusicOn);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void LevelStopsAtTheTablesLastRow()
    {
        TestGame.boot();
        int[] exp = GameData.playerlvData.exp;
        int total = 0;
        foreach (int e in exp) total += e;
        // Five more than the whole table. The level stops at the last index, so the last row's exp
        // is never spent: playerExp becomes exp[last] + 5.
        GameBean.addPlayerExp(total + 5);
        Assert.Equal(exp.Length - 1, GameBean.playerLv);
        Assert.Equal(exp[exp.Length - 1] + 5, GameBean.playerExp);
        // At the top level every shop has left the locked state.
        Assert.All(GameBean.shopBeans, b => Assert.NotEqual(-1, b.shopState));
        EngineHost.RunFrames(70);
        // The panel shows the top index + 1, which equals exp.Length.
        Assert.Equal("您已达到游戏等级" + exp.Length + "级", TipsManager.instance.t_infor.text);
        Assert.Empty(EngineHost.exceptions);
    }

    /// <summary>Used today: counters, sign-in flag and times as the day's play leaves them.</summary>
    static void useToday(DateTime day)
    {
        // This sets the day markers and counters as a finished day would leave them. saveAll
        // writes them so the next bootToLobby reads them back.
        GameBean.isSignToDay = 1;
        GameBean.signTime = day;
        GameBean.loginGameTime = day;
        GameBean.adOpenValues = 5;
        GameBean.watchVideoWinNum = 2;
        GameBean.watchVideoGetPropNum = 3;
        GameBean.clickShopTodayCount = 4;
        GameBean.saveAll();
    }

    [Fact]
    public void SameDayKeepsTheDailyCounters()
    {
        string prefs = TestGame.boot();
        useToday(FrameworkInit.nowTime);
        Assert.True(GameBoot.bootToLobby(prefs));
        Assert.Equal(1, GameBean.isSignToDay);
        Assert.Equal(5, GameBean.adOpenValues);
        Assert.Equal(2, GameBean.watchVideoWinNum);
        Assert.Equal(3, GameBean.watchVideoGetPropNum);
        Assert.Equal(4, GameBean.clickShopTodayCount);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void NewDayResetsTheDailyCountersAndSignInForTheWholeDay()
    {
        string prefs = TestGame.boot();
        // Dating the markers a day earlier makes the reboot treat today as a new day and clear the
        // counters.
        useToday(FrameworkInit.nowTime.AddDays(-1));
        Assert.True(GameBoot.bootToLobby(prefs));
        Assert.Equal(0, GameBean.isSignToDay);
        Assert.Equal(0, GameBean.adOpenValues);
        Assert.Equal(0, GameBean.watchVideoWinNum);
        Assert.Equal(0, GameBean.watchVideoGetPropNum);
        Assert.Equal(0, GameBean.clickShopTodayCount);
        Assert.Empty(EngineHost.exceptions);

        // The Lobby's login task then records today (FrameworkInit.timeCountTask); a later start the
        // same day still finds the counters cleared.
        GameBean.loginGameTime = FrameworkInit.nowTime;
        // Now the saved login time is today, so this boot sees no new day. The zeros it finds are
        // the counters as the earlier reset left them.
        GameBean.saveLoginGameTime();
        Assert.True(GameBoot.bootToLobby(prefs));
        Assert.Equal(0, GameBean.adOpenValues);
        Assert.Equal(0, GameBean.watchVideoWinNum);
        Assert.Equal(0, GameBean.watchVideoGetPropNum);
        Assert.Equal(0, GameBean.clickShopTodayCount);
        Assert.Empty(EngineHost.exceptions);
    }
}
