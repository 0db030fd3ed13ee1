/*
 * Holds one shop's saved progress: upgrade levels and states per key, best stars and completion
 * counts per level, hired waiters and the earnings timer. Static data comes from
 * GameData.shopDataList by id. The full constructor fetches it, and setData fetches it again while
 * rebuilding missing state fields, so methods that read shopData need one of them to have run
 * first. Most level getters and setters index by GameBean.select_level, so the selected level must
 * lie within the star arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ShopBean
{
	private ShopData shopData;

	public int[] boxState = new int[4];

	public int specialToolsState = 0;	//0=未购买，1=已购买
	public bool isUseSpecialTools = false;
	public int[] level_getAwardeBox;

	public bool isStartEarnings = false;
	public int shopState = -1;	//0=已解锁 1=已开通
	public int earningState = 0;//0=不能领取,1=正在生产,2=已生产未领取
	public System.DateTime earningsTime;
	public int haveWaiterNum = 0;
	public int id = 0;

	public Dictionary<string,int> shopUpgradeList_lv = new Dictionary<string, int>();
	public Dictionary<string,UpgradeDecorateState> shopUpgradeList_upgradeState = new Dictionary<string, UpgradeDecorateState>();

	/// <summary>
	/// This constructor leaves shopData and the level arrays unset, and setData reads level_stars,
	/// so that array must be filled before setData is called.
	/// </summary>
	public ShopBean()
	{
		if (GameData.shopDataList == null) {
			return;
		}
	}

	public ShopBean(ShopUpgradeData[] dataList,int LevelCount,int id)
	{
		this.id = id;
		shopUpgradeList_lv.Clear ();
		shopUpgradeList_upgradeState.Clear ();
		// Every upgrade key starts at level 0 with a fresh state; a duplicate key in dataList
		// makes Dictionary.Add throw.
		for (int i = 0; i < dataList.Length; i++) {
			shopUpgradeList_lv.Add (dataList [i].key, 0);
			shopUpgradeList_upgradeState.Add (dataList [i].key, new UpgradeDecorateState ());
		}
		level_stars = new int[LevelCount];
		level_getAwardeBox = new int[LevelCount];
		level_complete = new int[LevelCount];
		shopData = GameData.shopDataList [id];
	}

	public int[] level_stars { get; set; }
	public int[] level_complete { get; set; }

	public void setData()
	{
		if (shopUpgradeList_upgradeState == null || shopUpgradeList_upgradeState.Count == 0) {
			shopUpgradeList_upgradeState = new Dictionary<string, UpgradeDecorateState> ();
			foreach (string _key in shopUpgradeList_lv.Keys) {
				shopUpgradeList_upgradeState.Add (_key, new UpgradeDecorateState ());
			}
		}
		if (level_complete == null) {
			level_complete = new int[level_stars.Length];
		}
		shopData = GameData.shopDataList [id];

		// Shops that are not opened, meaning state 1, are marked unlocked once playerLv reaches
		// getUnlockCondition.
		if (shopState != 1 && GameBean.playerLv >= getUnlockCondition ()) {
			setShopState (0);
		}
	}

	public int getUnlockCondition()
	{
		// unlockCondition is stored one higher than the player level it is compared with, so a
		// condition of 5 unlocks at playerLv 4.
		return shopData.unlockCondition - 1;
	}

	// 开通进度
	public int getOpenProgress()
	{
		int _value = 0;
		for (int i = 0; i < level_stars.Length; i++) {
			if (level_stars [i] > 0) {
				_value++;
			}
		}
		// Activity mode reports 100 whatever the star count is.
		if (ActivityMananger.isPlayActivityMode) {
			return 100;
		}
		return _value;
	}

	public int getLevelCompleteValue()
	{
		return level_complete [GameBean.select_level];
	}

	public void setLevelStar(int star)
	{
		// Stars keep the best result, while the completion count rises on every call.
		if (level_stars [GameBean.select_level] < star) {
			level_stars [GameBean.select_level] = star;
		}
		level_complete[GameBean.select_level]++;
	}

	public void setLevelOpenStar(int level)
	{
		for (int i = 0; i < level_stars.Length; i++) {
			// Only levels below the given index that have no stars get three, so with level 3 the
			// stars 2,0,0,0 become 2,3,3,0.
			if (level_stars [i] == 0 && i < level) {
				level_stars [i] = 3;
			}
		}
	}

	public void setLevelAll3Star()
	{
		for (int i = 0; i < level_stars.Length; i++) {
			level_stars [i] = 3;
		}
	}

	public int getLevelAllStar()
	{
		int _starCount = 0;
		for (int i = 0; i < level_stars.Length; i++) {
			
			_starCount += level_stars [i];
		}
		return _starCount;
	}

	public int get3StarCount()
	{
		int _value = 0;
		for (int i = 0; i < level_stars.Length; i++) {
			if (level_stars [i] == 3) {
				_value++;
			}
		}
		return _value;
	}

	public int getStarCount()
	{
		return level_stars.Length * 3;
	}

	public bool isLevelAllStar()
	{
		// The limit comes from the current level data, not from this shop's own array length.
		return getLevelAllStar () >= GameData.getLevelData ().getLevelMaxStar ();
	}

	public int getLevelStar()
	{
		return level_stars [GameBean.select_level];
	}

	public bool getLevelGetAwardeState()
	{
		return level_getAwardeBox [GameBean.select_level] == 0;
	}

	public void setLevelGetAwardeState()
	{
		level_getAwardeBox [GameBean.select_level] = 1;
	}

	public UpgradeDecorateState getUpgradeState(string key)
	{
		return shopUpgradeList_upgradeState [key];
	}

	public void setShopState(int state)
	{
		// Values other than -1, 0 and 1 leave the state unchanged, and opening with 1 also starts
		// earnings.
		if (state == -1) {
			shopState = -1;
		} else if (state == 0) {
			shopState = 0;
		} else if (state == 1) {
			shopState = 1;
			setStartEarnings ();
		}
	}

	public void setStartEarnings()
	{
		// Earnings start only once, and only for an opened shop.
		if (isStartEarnings == false && shopState == 1) {
			isStartEarnings = true;
			setEarnings ();
		}
	}

	public void setEarnings()
	{
		if (earningState == 0) {
			earningState = 1;
			// This runs only from state 0; the first due time is the next local midnight, built
			// from today's date plus one day.
			earningsTime = new System.DateTime (System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
			earningsTime = earningsTime.AddDays (1);
		}
	}

	// 是否到领取时间
	public bool isToEarningsTime()
	{
		// Checking also sets earningState to 2 when the time has passed and current earnings are
		// above zero.
		if (earningsTime <= System.DateTime.Now && getEarnings() > 0) {	// 当前可领取收益大于0
			earningState = 2;
			return true;
		}
		return false;
	}

	public System.TimeSpan getEarningsTime()
	{
		return earningsTime - System.DateTime.Now;
	}

	public void addWaiter()
	{
		haveWaiterNum++;
		// Clamped so haveWaiterNum never exceeds waiterMaxNum.
		if (haveWaiterNum > shopData.waiterMaxNum) {
			haveWaiterNum = shopData.waiterMaxNum;
		}
	}

	public bool isWaiterHaveNumMax()
	{
		return haveWaiterNum >= shopData.waiterMaxNum;
	}

	public string getWaiterHaveNum()
	{
		string _value = haveWaiterNum + "/" + shopData.waiterMaxNum;
		return _value;
	}

	public float getWaiterNumPencent()
	{
		return (float)haveWaiterNum / (float)shopData.waiterMaxNum;
	}

	public int getWaiterMaxNum()
	{
		return shopData.waiterMaxNum;
	}

	public int getEarnings() // 总收益
	{
		int _value = shopData.getEarningsGolds (haveWaiterNum, getLevelAllStar (), getStarCount());
		return _value;
	}

	public int getEarningsMax() // 总收益
	{
		// Uses the level data's maximum star total instead of earned stars, which gives the
		// earnings at full stars with the current waiters.
		int _value = shopData.getEarningsGolds (haveWaiterNum, GameData.getLevelData ().getLevelMaxStar (), getStarCount());
		return _value;
	}

	public int getPlusPercent()
	{
		return shopData.getPlusPercent (haveWaiterNum);
	}

	public int[] getWaiterHirePrice()
	{
		int[] _value = new int[2];
		// Returns the gold and gem prices of the next waiter, or 0 and 0 once every waiter row is
		// hired.
		if (haveWaiterNum >= shopData.waiterDataList.Length) {
			_value [0] = 0;
			_value [1] = 0;
		} else {
			_value [0] = shopData.waiterDataList [haveWaiterNum].priceGolds;
			_value [1] = shopData.waiterDataList [haveWaiterNum].priceGems;
		}
		return _value;
	}

	public bool isUnlockProgress()
	{
		// This method and the next index the next waiter row directly, so they need haveWaiterNum
		// below the waiter row count.
		return shopData.waiterDataList [haveWaiterNum].unlockProgress <= getOpenProgress ();
	}

	public int getWaiterUnlockProgress()
	{
		return shopData.waiterDataList [haveWaiterNum].unlockProgress;
	}

	public int[] getRewardsNeedStar()
	{
		return shopData.rewardsNeedStar;
	}

	// 奖励类型
	public int[][] getRewardsType()
	{
		return shopData.rewardsType;
	}


	public int[][] getRewardsValue()
	{
		return shopData.rewardsValue;
	}

	public int[][] getRewardsNum()
	{
		return shopData.rewardsNum;
	}
}
