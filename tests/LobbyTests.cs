/*
 * Xunit tests that play the lobby through its own handlers on a booted game and check the screen,
 * GameBean state and, after a restart, the saved data. Each test boots with TestGame.boot, which
 * returns the prefs string that a later LobbyScene.restart reloads. It then builds the lobby, runs
 * frames, calls a handler and asserts. Every test ends by expecting EngineHost.exceptions to be
 * empty, so errors raised inside the engine's frames also fail the test.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The lobby: its start on the saved game, buying and opening shops, earnings, achievements.</summary>
public class LobbyTests : IDisposable
{
	/// <summary>
	/// xUnit calls Dispose after each test; teardown destroys the built scenes so that none of
	/// their handlers stay on static events into the next test.
	/// </summary>
	public void Dispose() { LobbyScene.teardown(); }

	static LobbyControl lobby { get { return LobbyScene.lobby; } }

	[Fact]
	public void LobbyStartsOnTheSavedGame()
	{
		string prefs = TestGame.boot();
		GameBean.playerGolds = 777;
		// Shop 1 is set to owned and saved here, so the restart below has to read it back from
		// prefs.
		GameBean.playerLv = 2;
		GameBean.shopBeans[1].setShopState(1);
		GameBean.saveGameData();
		Assert.True(LobbyScene.restart(prefs));	// the next launch

		LobbyScene.build();
		EngineHost.RunFrames(2);

		Assert.Equal("777", LobbyScene.resources.t_gold.text);
		// The bar shows playerLv plus one, so a stored 2 reads "3".
		Assert.Equal("3", LobbyScene.resources.t_lv.text);
		for (int i = 0; i < GameBean.shopBeans.Length; i++)
		{
			// Shop 0 is owned after boot and shop 1 was set owned above. Owned shops use mat_spine
			// and the play icon; all others use mat_grey and the lock.
			bool owned = i < 2;
			Assert.Equal(owned, lobby.b_upgradeList[i].transform.parent.gameObject.activeSelf);
			Assert.Same(owned ? FrameworkInit.instance.mat_spine : FrameworkInit.instance.mat_grey, lobby.sg_shopList[i].material);
			Assert.Equal(owned, LobbyScene.earnings[i].i_play.activeSelf);
			Assert.Equal(!owned, LobbyScene.earnings[i].i_lock.activeSelf);
		}
		Assert.Equal(TaskShop.taskAchievementData.Length, lobby.sv_taskAchievement.childCount);
		// The sign-in popup opens on its own because no sign-in has been recorded today.
		Assert.True(TipsManager.instance.p_sign.activeSelf);	// not signed in today
		Assert.True(MusicControl.instance.c_music.isPlaying);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void BuyingAShopPaysItsPriceOwnsItAndSaves()
	{
		string prefs = TestGame.boot();
		GameBean.playerLv = 2;	// the BBQ shop opens at level 3
		GameBean.playerGolds = 2500;
		LobbyScene.build();
		// Clicks in the lobby's first half second are ignored, so each test waits 0.6 s before
		// clicking.
		LobbyScene.wait(0.6f);

		lobby.onClick_ShowShopInfor(1);
		// A shopState of 0 marks a shop that can be bought but is not owned yet; -1 marks a shop
		// still locked by level, and 1 an owned one.
		Assert.Equal(0, GameBean.shopBeans[1].shopState);
		Assert.True(lobby.p_buyShop.activeSelf);
		Assert.True(lobby.b_buyShop.activeSelf);
		Assert.Equal("2000", lobby.t_shopPrice_gold.text);
		lobby.buyShop();
		LobbyScene.wait(1.5f);

		Assert.Equal(1, GameBean.shopBeans[1].shopState);
		// 2500 golds minus the 2000 price leaves 500.
		Assert.Equal(500, GameBean.playerGolds);
		Assert.Equal("500", LobbyScene.resources.t_gold.text);
		Assert.False(lobby.p_buyShop.activeSelf);
		Assert.True(LobbyScene.earnings[1].i_play.activeSelf);
		Assert.Same(FrameworkInit.instance.mat_spine, lobby.sg_shopList[1].material);
		// task_1 counts shops bought, so one purchase gives 1.
		Assert.Equal(1, TaskShop.taskAchievementBeanList["task_1"].value);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(1, GameBean.shopBeans[1].shopState);
		Assert.Equal(500, GameBean.playerGolds);
	}

	[Fact]
	public void AShopAboveThePlayersLevelShowsTheLevelItNeeds()
	{
		TestGame.boot();
		LobbyScene.build();
		LobbyScene.wait(0.6f);

		lobby.onClick_ShowShopInfor(1);

		Assert.Equal(-1, GameBean.shopBeans[1].shopState);
		Assert.True(lobby.p_buyShop.activeSelf);
		Assert.False(lobby.b_buyShop.activeSelf);
		// At level 1 the tip names level 3, and the buy button stays hidden.
		Assert.Equal("等级3解锁", lobby.t_buyTips.text);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void BuyingAShopWithoutEnoughGoldPromptsAndChangesNothing()
	{
		TestGame.boot();
		GameBean.playerLv = 2;
		LobbyScene.build();
		LobbyScene.wait(0.6f);

		lobby.onClick_ShowShopInfor(1);
		lobby.buyShop();

		Assert.True(MarketControl.instance.p_notEnoughCoins.activeSelf);
		Assert.Equal(0, GameBean.shopBeans[1].shopState);
		// The price is more than the 100 golds given at boot, so the gold and the shop's state are
		// left unchanged.
		Assert.Equal(100, GameBean.playerGolds);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void OpeningAnOwnedShopAddsTheShopScreenThroughTheCloud()
	{
		TestGame.boot();
		LobbyScene.build();
		EngineHost.RunFrame();
		GameObject cloud = TipsManager.instance.p_cloud;

		lobby.onClick_ShowShopInfor(0);	// in the lobby's first half second: ignored
		Assert.False(cloud.activeSelf);
		LobbyScene.wait(0.6f);
		lobby.onClick_ShowShopInfor(0);
		Assert.True(cloud.activeSelf);
		// Nothing is loaded until the cloud's animation event fires.
		Assert.Empty(LobbyScene.added);

		cloud.GetComponent<CloudControl>().isMoveDone();	// the cloud animation's event
		EngineHost.RunFrames(2);

		Assert.Equal(new[] { "ShopInforHUD" }, LobbyScene.added.ToArray());
		// The load is additive, so Lobby stays the active scene.
		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
		Assert.Equal(0, GameBean.select_chapter);
		Assert.False(lobby.gameObject.activeSelf);	// the shop screen covers it
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ShopEarningsPayOnceTheirTimeHasPassed()
	{
		string prefs = TestGame.boot();
		ShopBean shop = GameBean.shopBeans[0];
		// With three stars on its first level, the shop's pay is expected to be above zero.
		shop.level_stars[0] = 3;
		LobbyScene.build();
		EngineHost.RunFrame();
		ShopEarningsControl button = LobbyScene.earnings[0];
		Assert.True(button.i_play.activeSelf);	// due at midnight
		Assert.False(button.i_gold.activeSelf);

		// Moving earningsTime one second into the past makes the pay due, and updateHUD swaps in
		// the gold icon.
		shop.earningsTime = DateTime.Now.AddSeconds(-1);
		lobby.updateHUD();
		Assert.True(button.i_gold.activeSelf);
		int pay = shop.getEarnings();
		Assert.True(pay > 0);
		int golds = GameBean.playerGolds;
		button.getEarnings();

		Assert.Equal(golds + pay, GameBean.playerGolds);
		// After a claim, the next pay falls due at midnight tomorrow.
		Assert.Equal(DateTime.Today.AddDays(1), shop.earningsTime);
		Assert.False(button.i_gold.activeSelf);
		// task_41 adds up the golds taken from earnings.
		Assert.Equal(pay, TaskShop.taskAchievementBeanList["task_41"].value);
		EngineHost.RunFrames(60);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(golds + pay, GameBean.playerGolds);
		Assert.Equal(DateTime.Today.AddDays(1), GameBean.shopBeans[0].earningsTime);
	}

	[Fact]
	public void AnAchievementClaimPaysOnceAndIsSaved()
	{
		string prefs = TestGame.boot();
		LobbyScene.build();
		EngineHost.RunFrame();
		Assert.False(lobby.i_achievementMark.activeSelf);
		TaskShop.updateAchievementTask("task_0", 1, false);	// reached
		Assert.True(lobby.i_achievementMark.activeSelf);
		lobby.showAchievement();
		AchievementControl row = LobbyScene.achievement("task_0");
		Assert.True(row.b_get.activeSelf);
		// The reached row is moved to the top of the list.
		Assert.Same(row.transform, lobby.sv_taskAchievement.GetChild(0));
		int golds = GameBean.playerGolds, exp = GameBean.playerExp;

		row.getAwards();

		Assert.Equal(golds + 200, GameBean.playerGolds);
		Assert.Equal(exp + 20, GameBean.playerExp);
		// A state of 2 marks the award as claimed; the row then shows i_done in place of the get
		// button.
		Assert.Equal(2, TaskShop.taskAchievementBeanList["task_0"].state);
		Assert.False(row.b_get.activeSelf);
		Assert.True(row.i_done.activeSelf);
		Assert.False(lobby.i_achievementMark.activeSelf);
		EngineHost.RunFrames(60);
		Assert.Empty(EngineHost.exceptions);

		Assert.True(LobbyScene.restart(prefs));
		Assert.Equal(golds + 200, GameBean.playerGolds);
		Assert.Equal(2, TaskShop.taskAchievementBeanList["task_0"].state);
		// The lobby is built again after the restart to check that the claimed row and the mark
		// come back from the saved state.
		LobbyScene.build();
		EngineHost.RunFrame();
		Assert.False(LobbyScene.achievement("task_0").b_get.activeSelf);
		Assert.False(lobby.i_achievementMark.activeSelf);
	}
}
