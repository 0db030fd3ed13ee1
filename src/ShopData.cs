/*
 * Static data for one shop; the constructor parses only the tab-separated waiter table, one
 * WaiterData per row after the header, and sets waiterMaxNum to the row count.
 */
using UnityEngine;

public class ShopData
{
	// 商店ID
	public int id;
	public int unlockCondition;

	public int shopEarnings;
	public int shopEarningsTime;

	public int waiterMaxNum;
	public WaiterData[] waiterDataList;

	public int[] buyShopCondition = new int[2];	// 购买此商店的前置商店 0=金币 1=钻石
	public string[] name = new string[2];
	public string[] infor_cn = new string[3];
	public string[] infor_en = new string[3];

	public string unlockInfor_cn;
	public string unlockInfor_en;

	public int[] rewardsNeedStar;
	public int[][] rewardsType;
	public int[][] rewardsValue;
	public int[][] rewardsNum;

	public ShopData(string waiterData)
	{
		string[] _lines = MyTools.splitTxt (waiterData);

		waiterDataList = new WaiterData[_lines.Length - 1];
		waiterMaxNum = waiterDataList.Length;
		for (int i = 0; i < waiterDataList.Length; i++) {
			string[] _columns = _lines[i + 1].Split('\t');
			waiterDataList [i] = new WaiterData (); 
			waiterDataList [i].id = int.Parse(_columns [0]);
			waiterDataList [i].priceGolds = int.Parse(_columns [1]);
			waiterDataList [i].priceGems = int.Parse(_columns [2]);
			waiterDataList [i].plusEarningsGolds = int.Parse(_columns [3]);
			waiterDataList [i].unlockProgress = int.Parse (_columns [4]);
		}
	}

	/// <summary>
	/// Base earnings scale with stars and are truncated by integer division, then each hired waiter
	/// adds its percent. For example, shopEarnings 1000 with 12 of 30 stars gives 400, and waiters
	/// worth 10 and 20 percent add 120, for 520. starNumMax must not be 0.
	/// </summary>
	public int getEarningsGolds(int haveNum,int starNum,int starNumMax)
	{
		// 每颗星对应的收入
		int _value = shopEarnings * starNum / starNumMax;

		// 计算收益加成
		float _plus = 0;
		// haveNum must not exceed the waiter row count.
		for (int i = 0; i < haveNum; i++) {
			_plus += (float)waiterDataList [i].plusEarningsGolds / 100f;
		}
		_value += (int)(_value * _plus);


		return _value;
	}

	public int getPlusPercent(int haveNum)
	{
		int _value = 0;
		// Sums the same waiter percents, so the two waiters above give 30.
		for (int i = 0; i < haveNum; i++) {
			_value += waiterDataList[i].plusEarningsGolds;
		}
		return _value;
	}



	public class WaiterData
	{
		public int id;		// id从0开始
		public int priceGolds;
		public int priceGems;
		public int plusEarningsGolds;
		public int unlockProgress;	// 开通进度
	}
}
