/*
 * Tests the lobby's shop screen by driving ShopInforControl through its click handlers and reading
 * back what it shows and what it saves. Most tests call boot for a fresh game with its own prefs
 * file, then set GameBean values or static flags before opening the screen with
 * LobbyScene.openShopInfor, because the screen reads them when it is built. Results are checked on
 * the UI objects, on GameBean, and in PlayerPrefs to show the change was saved. Each test ends by
 * asserting that the engine host recorded no exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The shop screen: its lists, the level start, waiters, star chests and closing.</summary>
public class ShopInforTests : System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so the lobby is torn
    /// down after every test.
    /// </summary>
    public void Dispose() { LobbyScene.teardown(); }

    static void boot()
    {
        // Gives each test its own prefs file, so saved state from one test never reaches another.
        TestGame.boot();
        LobbyScene.hook();
    }

    [Fact]
    public void OpeningAChapterBuildsItsLevelsMissionsAndCards()
    {
        boot();
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        // One level entry per level of the chapter, labelled from 1 rather than from the 0-based
        // index.
        Assert.Equal(GameData.levelDataList[0].getLevelMax(), shop.sw_LevelContent.childCount);
        Assert.Equal("1", shop.sw_LevelContent.GetChild(0).GetComponent<LevelControl>().t_level.text);
        Assert.Equal(TaskShop.taskShopData[0].Length, shop.sv_task.childCount);
        ShopUpgradeData[] items = GameData.instance.shopUpgradeList[0].list;
        // Upgrade items of type 3 go to the decoration list and every other item goes to the food
        // list, so the two counts add up to the whole array.
        int decorations = System.Array.FindAll(items, d => d.type == 3).Length;
        Assert.Equal(decorations, shop.sw_ZhuangshiContent.childCount);
        Assert.Equal(items.Length - decorations, shop.sw_FoodContent.childCount);
        Assert.Equal(items[0].key, shop.sw_FoodContent.GetChild(0).GetComponent<ShopUpgradeControl>().data.key);
        Assert.True(CloudControl.isJumpShop);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void StartingALevelSelectsItAndLoadsItsGameWithTheHUD()
    {
        boot();
        // Set before the screen is built, so the second entry, started below, follows a cleared
        // first level.
        GameBean.shopBeans[2].level_stars[0] = 2;
        ShopInforControl shop = LobbyScene.openShopInfor(2);
        var scenes = new List<string>();
        // Subscribed before the start click, so the scenes are recorded in the order they load.
        SceneManager.sceneLoaded += (s, m) => scenes.Add(s.name);

        shop.sw_LevelContent.GetChild(1).GetComponent<LevelControl>().startGame();
        Assert.Equal(2, GameBean.select_chapter);
        Assert.Equal(1, GameBean.select_level);
        Assert.True(shop.p_levelInfor.activeSelf);
        // Both indices are shown 1-based: chapter 2, level 1 becomes "3-2", and the game scene is
        // "Game3".
        Assert.Equal("3-2", shop.t_levelName.text);
        Assert.Equal(GameData.levelDataList[2].targetGolds[1] + "", shop.t_targetGolds.text);

        shop.onClick_startGame();
        Assert.Equal("Game3", LoadLevel.sceneName);
        Assert.Equal("GameHUD", LoadLevel.addSceneName);
        Assert.True(EngineHost.RunUntil(() => scenes.Contains("GameHUD"), 10f));
        // The loading scene comes first, then the game, then the HUD added on top of it.
        Assert.Equal(new[] { "LoadingHUD", "Game3", "GameHUD" }, scenes.ToArray());
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void HiringAWaiterPaysAndRaisesTheCount()
    {
        boot();
        ShopBean sb = GameBean.shopBeans[0];
        sb.level_stars[0] = 1;	// the first waiter needs 1 level cleared
        GameBean.playerGolds = 600;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        shop.onClick_showWaiter();
        Assert.Equal("0/" + sb.getWaiterMaxNum(), shop.t_waiterNum.text);
        Assert.Equal(GameData.shopDataList[0].waiterDataList[0].priceGolds + "", shop.t_waiterPriceGold.text);

        shop.onClick_hireWaiter();
        Assert.Equal(1, sb.haveWaiterNum);
        // Hiring takes exactly the first waiter's price from the 600 gold, and the new total is
        // saved under "playerGolds".
        Assert.Equal(600 - GameData.shopDataList[0].waiterDataList[0].priceGolds, GameBean.playerGolds);
        Assert.Equal("1/" + sb.getWaiterMaxNum(), shop.t_waiterNum.text);
        Assert.Equal(GameBean.playerGolds, PlayerPrefs.GetInt("playerGolds", -1));
        Assert.Contains("\"haveWaiterNum\":1", PlayerPrefs.GetString("shopBeans", ""));
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void HiringWithTooLittleGoldPromptsAndHiresNobody()
    {
        boot();
        GameBean.shopBeans[0].level_stars[0] = 1;
        // One gold short of the price, so nothing is spent and the not-enough-coins panel opens
        // instead.
        GameBean.playerGolds = GameData.shopDataList[0].waiterDataList[0].priceGolds - 1;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        shop.onClick_hireWaiter();
        Assert.Equal(0, GameBean.shopBeans[0].haveWaiterNum);
        Assert.Equal(GameData.shopDataList[0].waiterDataList[0].priceGolds - 1, GameBean.playerGolds);
        Assert.True(MarketControl.instance.p_notEnoughCoins.activeSelf);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void AWaiterNotYetUnlockedByProgressCannotBeHired()
    {
        // No level has stars here, so the first waiter's need of one cleared level is not met and
        // the 10000 gold stays untouched.
        boot();
        GameBean.playerGolds = 10000;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        shop.onClick_hireWaiter();
        Assert.Equal(0, GameBean.shopBeans[0].haveWaiterNum);
        Assert.Equal(10000, GameBean.playerGolds);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void AStarChestPaysOnce()
    {
        boot();
        ShopBean sb = GameBean.shopBeans[0];
        // Gives successive levels 3 stars until the total reaches the first chest's need. With a
        // need of 9, levels 0, 1 and 2 are filled (3, 6, 9) and the loop stops.
        for (int i = 0; sb.getLevelAllStar() < sb.getRewardsNeedStar()[0]; i++) sb.level_stars[i] = 3;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        Assert.True(shop.b_getBox[0].activeSelf);
        int golds = GameBean.playerGolds, gems = GameBean.playerGems;
        // Cloned, so the comparison below uses the props as they were before the claim.
        int[] props = (int[])GameBean.playerProp.Clone();

        shop.onClick_getBox(0);
        int gotGolds = 0, gotGems = 0;
        int[] gotProps = new int[3];
        for (int i = 0; i < sb.getRewardsType()[0].Length; i++)
        {
            // Reward type 0 is gold, type 1 is gems, and any other type t adds to prop t-2; for
            // example, type 3 adds to gotProps[1].
            int type = sb.getRewardsType()[0][i], value = sb.getRewardsValue()[0][i];
            if (type == 0) gotGolds += value;
            else if (type == 1) gotGems += value;
            else gotProps[type - 2] += value;
        }
        Assert.Equal(golds + gotGolds, GameBean.playerGolds);
        Assert.Equal(gems + gotGems, GameBean.playerGems);
        for (int i = 0; i < 3; i++) Assert.Equal(props[i] + gotProps[i], GameBean.playerProp[i]);
        // A boxState of 1 marks the chest as claimed, and the saved JSON shows that four chests
        // are tracked.
        Assert.Equal(1, sb.boxState[0]);
        Assert.False(shop.b_getBox[0].activeSelf);
        Assert.Contains("\"boxState\":[1,0,0,0]", PlayerPrefs.GetString("shopBeans", ""));

        // A second claim of the same chest adds nothing.
        shop.onClick_getBox(0);
        Assert.Equal(golds + gotGolds, GameBean.playerGolds);
        Assert.Equal(gems + gotGems, GameBean.playerGems);
        // The reward panel plays out and closes.
        Assert.True(EngineHost.RunUntil(() => !MarketControl.instance.p_getres.activeSelf, 15f));
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void AChestTierNotReachedCannotBeClaimed()
    {
        boot();
        ShopBean sb = GameBean.shopBeans[0];
        // The same fill reaches only the first tier, so the second chest's button stays hidden and
        // a claim leaves everything unchanged.
        for (int i = 0; sb.getLevelAllStar() < sb.getRewardsNeedStar()[0]; i++) sb.level_stars[i] = 3;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        Assert.False(shop.b_getBox[1].activeSelf);
        int golds = GameBean.playerGolds, gems = GameBean.playerGems;
        shop.onClick_getBox(1);
        Assert.Equal(0, sb.boxState[1]);
        Assert.Equal(golds, GameBean.playerGolds);
        Assert.Equal(gems, GameBean.playerGems);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void BackFromAGameTheScreenOpensOnTheUpgradesOnce()
    {
        boot();
        // A static flag read when the screen opens: it shows the kitchen panel and is cleared, so
        // the next opening does not show it again.
        ShopInforControl.isOpenUpgrade = true;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        Assert.True(shop.p_chufang.activeSelf);
        Assert.False(ShopInforControl.isOpenUpgrade);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void AnOpenStarterPackShowsItsButtonAndPopsUpOnce()
    {
        boot();
        GameBean.showXinshouLibaoState = 0;
        // As with the upgrade flag, the pop-up shows once and its flag is cleared.
        ShopInforControl.isShowXinshou = true;
        ShopInforControl shop = LobbyScene.openShopInfor(0);
        Assert.True(shop.b_xinshou.activeSelf);
        Assert.True(MarketControl.instance.p_xinshoulibao.activeSelf);
        Assert.False(ShopInforControl.isShowXinshou);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void ClosingBringsTheLobbyBack()
    {
        TestGame.boot();
        // Builds the lobby itself, so the test can check that opening the shop hides it and
        // closing brings it back.
        LobbyScene.build();
        ShopInforControl shop = LobbyScene.openShop(0);
        Assert.False(LobbyScene.lobby.gameObject.activeSelf);
        shop.close();
        // Lets a frame pass before checking, because Unity destroys objects at the end of a frame.
        EngineHost.RunFrame();
        Assert.True(LobbyScene.lobby.gameObject.activeSelf);
        // Uses == rather than Assert.Null, because Unity's overloaded equality also counts a
        // destroyed object as null.
        Assert.True(ShopInforControl.instance == null);
        Assert.False(CloudControl.isJumpShop);
        Assert.Empty(EngineHost.exceptions);
    }
}
