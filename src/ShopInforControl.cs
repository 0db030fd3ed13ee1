using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop screen (scene "ShopInforHUD", loaded over the Lobby): the chapter's levels, tasks,
/// upgrades, waiters and star chests, and the level panel that starts a game.
/// </summary>
public class ShopInforControl : MonoBehaviour {
	public static ShopInforControl instance;

	public static bool isOpenNewLevel;	// 新关卡开启动画 (LevelControl plays it)
	public static bool isOpenUpgrade;	// 从游戏返回时打开升级界面
	public static bool isShowAds;
	public static bool isShowXinshou;

	/// <summary>
	/// The "new food" icons of one chapter, indexed by LevelData.newFood.
	/// </summary>
	[Serializable]
	public class UnlockItemIcon {
		public Sprite[] spx_itemIcon;
	}
	public UnlockItemIcon[] unlockItemIconList;

	public GameObject b_upgrade_chufang, b_upgrade_zhuangshi, b_renwu, b_waiter, b_hireWaiter, b_xinshou;
	public GameObject eff_shengji;

	[HideInInspector]
	public Transform guide_step3, guide_step23, guide_step26;	// set when the lists are built
	public Transform guide_step4, guide_step22, guide_step27;	// start button, upgrade and task close buttons

	// Panels
	public GameObject p_levelInfor, p_chufang, p_zhuangshi, p_task, p_waiter;

	// Lists and their item prefabs
	public GameObject pb_level, pb_mission, pb_upgradeItem;
	public Transform sw_LevelContent, sv_task, sw_FoodContent, sw_ZhuangshiContent;

	// Level panel
	public Text t_levelName, t_targetGolds;
	public GameObject[] ob_levelStar;

	// Waiters
	public Text t_waiterNum, t_waiterPriceGold, t_waiterPriceGem;

	// Star chests, one per reward tier: shown while it can be claimed
	public GameObject[] b_getBox;

	List<ShopUpgradeControl> upgradeItemList = new List<ShopUpgradeControl>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The lobby is hidden while the screen is open; close() brings it back.
		if (LobbyControl.instance)
		{
			LobbyControl.instance.gameObject.SetActive(false);
		}
		MarketControl.instance.p_ui.SetActive(true);
		CloudControl.isJumpShop = true;
		MarketControl.closeList.Add(new MarketControl.CloseFunc(gameObject, close));

		p_levelInfor.SetActive(false);
		p_chufang.SetActive(false);
		p_zhuangshi.SetActive(false);
		p_task.SetActive(false);
		p_waiter.SetActive(false);

		// The lobby guide goes on here; started before the lists are built, so the upgrade cards
		// see isDoGuide and register themselves with the guide.
		if (GuideLobby.instance && GameBean.select_chapter == 0)
		{
			if (GuideManange.guideIndex == 1)
			{
				GuideLobby.instance.nextStep();
			}
			else if (GuideManange.guideIndex == 20 || GuideManange.guideIndex == 23
				|| GuideManange.guideIndex == 25 || GuideManange.guideIndex == 44)
			{
				StartCoroutine(GuideLobby.instance.doGuideStep());
			}
		}

		createLevelList();
		createTaskList();
		createUpgradeList();
		updateRecommed();
		updateWaiter();
		updateBox();

		b_xinshou.SetActive(GameBean.showXinshouLibaoState == 0);

		if (isOpenUpgrade)
		{
			isOpenUpgrade = false;
			if (!GuideManange.isDoGuide)
			{
				onClick_showChufang();
			}
		}
		if (isShowXinshou)
		{
			isShowXinshou = false;
			if (GameBean.showXinshouLibaoState == 0 && !GuideManange.isDoGuide)
			{
				MarketControl.instance.showXinshoulibao();
			}
		}
		if (isShowAds)
		{
			isShowAds = false;
			SdkContorl.ShowInterstitial(ADPlatform.PAGE_MAIN);
		}
	}

	void OnDestroy()
	{
		// A newer screen may already be open (CloudControl closes one and opens the next).
		if (instance == this)
		{
			CloudControl.isJumpShop = false;
		}
	}

	public void close()
	{
		if (LobbyControl.instance)
		{
			LobbyControl.instance.resumeLobby();
		}
		LoadLevel.unLoadSceneAsync(LoadLevel.SceneName.ShopInforHUD.ToString());
	}

	void createLevelList()
	{
		LevelData data = GameData.getLevelData();
		for (int i = 0; i < data.getLevelMax(); i++)
		{
			GameObject go = Instantiate(pb_level);
			go.transform.SetParent(sw_LevelContent);
			go.transform.localScale = Vector3.one;
			go.GetComponent<LevelControl>().setData(GameBean.select_chapter, i, data);
			if (i == 0) guide_step3 = go.transform;
			if (i == 1) guide_step23 = go.transform;
		}
	}

	void createTaskList()
	{
		TaskShopData[] list = TaskShop.taskShopData[GameBean.select_chapter];
		for (int i = 0; i < list.Length; i++)
		{
			GameObject go = Instantiate(pb_mission);
			go.transform.SetParent(sv_task);
			go.transform.localScale = Vector3.one;
			go.GetComponent<MissionControl>().setData(list[i]);
		}
	}

	/// <summary>
	/// Kitchen items (types -1 to 2) go in sw_FoodContent, decorations (type 3) in
	/// sw_ZhuangshiContent.
	/// </summary>
	void createUpgradeList()
	{
		upgradeItemList.Clear();
		ShopUpgradeData[] list = GameData.instance.shopUpgradeList[GameBean.select_chapter].list;
		for (int i = 0; i < list.Length; i++)
		{
			GameObject go = Instantiate(pb_upgradeItem);
			go.transform.SetParent(list[i].type == 3 ? sw_ZhuangshiContent : sw_FoodContent);
			go.transform.localScale = Vector3.one;
			ShopUpgradeControl item = go.GetComponent<ShopUpgradeControl>();
			item.setData(list[i]);
			upgradeItemList.Add(item);
		}
	}

	/// <summary>
	/// The lobby's rule for its upgrade mark: a kitchen item the player can pay for, or a
	/// decoration whose renovation is done (state 2).
	/// </summary>
	public void updateRecommed()
	{
		for (int i = 0; i < upgradeItemList.Count; i++)
		{
			ShopUpgradeControl item = upgradeItemList[i];
			if (item.getType() == 3)
			{
				item.showRecommed(item.getUpgradeDecorateState() == 2);
			}
			else
			{
				item.showRecommed(item.getType() != -1 && item.isEnough());
			}
		}
	}

	public void showLevelInforPanel(int chapter, int level, int star)
	{
		LevelData data = GameData.getLevelData();
		t_levelName.text = (chapter + 1) + "-" + (level + 1);
		t_targetGolds.text = data.targetGolds[level] + string.Empty;
		for (int i = 0; i < ob_levelStar.Length; i++)
		{
			ob_levelStar[i].SetActive(i < star);
		}
		PropManager.selectPropList = new bool[3];
		showPanel(p_levelInfor, onClick_closeLevelInfor);
		guideNext(3, 23);
	}

	public void onClick_closeLevelInfor()
	{
		closePanel(p_levelInfor);
	}

	public void onClick_startGame()
	{
		guideNext(4, 24);
		MarketControl.instance.p_ui.SetActive(false);
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		LoadLevel.loadSceneLoadingHUD(LoadLevel.SceneName.Game.ToString() + (GameBean.select_chapter + 1), LoadLevel.SceneName.GameHUD.ToString());
	}

	public void onClick_showChufang()
	{
		showPanel(p_chufang, onClick_closeChufang);
		guideNext(20);
	}

	public void onClick_closeChufang()
	{
		closePanel(p_chufang);
		guideNext(22);
	}

	public void onClick_showZhuangshi()
	{
		showPanel(p_zhuangshi, onClick_closeZhuangshi);
		guideNext(28);
	}

	public void onClick_closeZhuangshi()
	{
		closePanel(p_zhuangshi);
	}

	/// <summary>
	/// The guide moves to step 26 before the rows' first frame, so the claimable row's Start hands
	/// its button to the guide.
	/// </summary>
	public void onClick_showTask()
	{
		guideNext(25);
		showPanel(p_task, onClick_closeTask);
	}

	public void onClick_closeTask()
	{
		closePanel(p_task);
		guideNext(27);
	}

	public void onClick_showWaiter()
	{
		updateWaiter();
		showPanel(p_waiter, onClick_closeWaiter);
		guideNext(44);
	}

	public void onClick_closeWaiter()
	{
		closePanel(p_waiter);
	}

	void updateWaiter()
	{
		ShopBean sb = GameBean.getShopBean();
		int[] price = sb.getWaiterHirePrice();
		t_waiterNum.text = sb.getWaiterHaveNum();
		t_waiterPriceGold.text = price[0] + string.Empty;
		t_waiterPriceGem.text = price[1] + string.Empty;
		b_hireWaiter.SetActive(!sb.isWaiterHaveNumMax());
	}

	/// <summary>
	/// Hires the next waiter once the shop's progress has unlocked him; gems are checked before
	/// gold, as the other purchases do.
	/// </summary>
	public void onClick_hireWaiter()
	{
		ShopBean sb = GameBean.getShopBean();
		if (sb.isWaiterHaveNumMax() || !sb.isUnlockProgress())
		{
			return;
		}
		int[] price = sb.getWaiterHirePrice();
		if (GameBean.playerGems < price[1])
		{
			MarketControl.instance.showNotEnough(1);
			return;
		}
		if (GameBean.playerGolds < price[0])
		{
			MarketControl.instance.showNotEnough(0);
			return;
		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_buy);
		GameBean.addPlayerGolds(-price[0], true);
		GameBean.addPlayerGems(-price[1], true);
		sb.addWaiter();
		GameBean.saveGameData();
		updateWaiter();
		// The lobby's earnings buttons show the new income.
		if (LobbyControl.instance)
		{
			LobbyControl.instance.updateHUD();
		}
		guideNext(45);
	}

	bool canGetBox(ShopBean sb, int index)
	{
		return sb.boxState[index] == 0 && sb.getLevelAllStar() >= sb.getRewardsNeedStar()[index];
	}

	void updateBox()
	{
		ShopBean sb = GameBean.getShopBean();
		for (int i = 0; i < b_getBox.Length; i++)
		{
			b_getBox[i].SetActive(canGetBox(sb, i));
		}
	}

	/// <summary>
	/// Opens the chest of one star tier. Reward types: 0 gold, 1 gems, 2-4 the three props.
	/// </summary>
	public void onClick_getBox(int index)
	{
		ShopBean sb = GameBean.getShopBean();
		if (!canGetBox(sb, index))
		{
			return;
		}
		sb.boxState[index] = 1;
		int[] type = sb.getRewardsType()[index];
		int[] value = sb.getRewardsValue()[index];
		int[] num = sb.getRewardsNum()[index];
		int[][] rewards = new int[type.Length][];
		for (int i = 0; i < type.Length; i++)
		{
			rewards[i] = new int[] { type[i], value[i], num[i] };
			switch (type[i])
			{
				case 0:
					GameBean.addPlayerGolds(value[i], false);
					break;
				case 1:
					GameBean.addPlayerGems(value[i], false);
					break;
				case 2:
				case 3:
				case 4:
					GameBean.playerProp[type[i] - 2] += value[i];
					break;
			}
		}
		GetResControl.instance.getBoxRewards(rewards);
		GameBean.saveGameData();
		updateBox();
	}

	public void onClick_showXinshou()
	{
		MarketControl.instance.showXinshoulibao();
	}

	void showPanel(GameObject panel, MarketControl._FuncWithNoArgs closeFunc)
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		panel.SetActive(true);
		MarketControl.closeList.Add(new MarketControl.CloseFunc(panel, closeFunc));
	}

	void closePanel(GameObject panel)
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		panel.SetActive(false);
	}

	/// <summary>
	/// Moves the lobby guide on when it waits at one of these steps.
	/// </summary>
	void guideNext(int step, int step2 = -1)
	{
		if (GuideLobby.instance && (GuideManange.guideIndex == step || GuideManange.guideIndex == step2))
		{
			GuideLobby.instance.nextStep();
		}
	}
}
