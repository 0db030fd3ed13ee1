/*
 * Boots the game from a fresh PlayerPrefs file and checks that it reaches the Lobby with its data
 * tables and saved state loaded. The first test records each scene load in order. The second
 * checks the table sizes that the game indexes by fixed counts. The third attaches a LogoManager
 * to a new object to see which logo it picks on a first start and after a language has been saved.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The start: Bootstrap → Start → LoadingHUD → Lobby, with the tables and the player's state loaded.</summary>
public class BootTests
{
    [Fact]
    public void BootReachesTheLobbyWithTablesAndStateLoaded()
    {
        var scenes = new System.Collections.Generic.List<string>();
        GameBoot.boot(TestGame.newPrefsPath());
        // The handler is subscribed after boot, so the first load recorded is Start and the Lobby
        // is the last of three.
        SceneManager.sceneLoaded += (s, m) => scenes.Add(s.name);
        Assert.True(GameBoot.runToLobby());
        Assert.Equal(new[] { "Start", "LoadingHUD", "Lobby" }, scenes.ToArray());
        Assert.Equal("Lobby", LoadLevel.sceneName);
        Assert.Null(LoadLevel.addSceneName);
        Assert.Equal(6, GameData.shopDataList.Length);
        Assert.Equal(6, GameBean.shopBeans.Length);
        // Shop 0 starts in state 1 on a new save, and the loading HUD is gone by the time the
        // Lobby is reached.
        Assert.Equal(1, GameBean.shopBeans[0].shopState);
        Assert.True(LoadingHUDControl.instance == null);
        Assert.Empty(EngineHost.exceptions);
    }

    [Fact]
    public void TablesLoadWithTheCountsTheCodeIndexes()
    {
        TestGame.boot();
        Assert.Equal(6, GameData.levelDataList.Length);
        Assert.True(GameData.levelDataList[0].getLevelMax() >= 21);
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(GameData.levelDataList[i].getLevelMax(), GameBean.shopBeans[i].level_stars.Length);
            Assert.NotEmpty(GameData.shopDataList[i].waiterDataList);
            Assert.NotEmpty(GameData.instance.shopUpgradeList[i].list);
        }
        // Mission counts per chapter. Each key joins chapter and id with an underscore; for
        // example, 2_33 is chapter 2's last mission.
        int[] missions = { 32, 28, 34, 36, 36, 37 };
        for (int c = 0; c < 6; c++)
            for (int id = 0; id < missions[c]; id++)
                Assert.True(TaskShop.taskShopMissionBeanList.ContainsKey(c + "_" + id), c + "_" + id);
        // Achievements task_0 through task_84, 85 in all.
        for (int i = 0; i <= 84; i++)
            Assert.True(TaskShop.taskAchievementBeanList.ContainsKey("task_" + i), "task_" + i);
        Assert.True(ActivityMananger.levelData.getLevelMax() >= 30);
        Assert.True(ActivityMananger.rewardsType.Length >= 6);
        Assert.Equal(6, ActivityMananger.activity_shopBean.Length);
        Assert.Equal(3, GameData.awheelOddsList.Length);
        Assert.Equal(30, GameData.awheelValue.Length);
        Assert.Equal(3, GameData.playerPropDataList.Length);
        Assert.NotEmpty(GameData.mPiggyBankDic);
        // Every Chinese tip has an English counterpart.
        Assert.Equal(GameData.tips_cn.Length, GameData.tips_en.Length);
    }

    [Fact]
    public void LogoFollowsTheSystemLanguageFirstThenTheSavedLanguage()
    {
        string prefs = TestGame.newPrefsPath();
        // A new save holds no language yet, so the system language, English, picks logo_en.
        Assert.Equal("logo_en", firstSceneLogo(prefs, SystemLanguage.English));
        Assert.True(GameBoot.runToLobby());
        // Once language 0 is saved, the next start shows logo_cn even on an English system.
        GameBean.gameLanguage = 0;
        GameBean.saveGameData();
        Assert.Equal("logo_cn", firstSceneLogo(prefs, SystemLanguage.English));
    }

    /// <summary>The first scene's logo, as LogoManager picks it when the game starts.</summary>
    private static string firstSceneLogo(string prefs, SystemLanguage language)
    {
        GameBoot.boot(prefs);
        // The language is set after boot and before the logo object is activated and its first
        // frame runs.
        EngineHost.systemLanguage = language;
        GameObject logo = GameBoot.obj(null, "Logo", false);
        LogoManager manager = logo.AddComponent<LogoManager>();
        manager.spx_logo_cn = new Sprite("logo_cn");
        manager.spx_logo_en = new Sprite("logo_en");
        Image image = logo.AddComponent<Image>();
        logo.SetActive(true);
        EngineHost.RunFrame();
        return image.sprite.name;
    }
}
