/*
 * Parses a tab-separated level table into parallel arrays, where entry i holds row i+1 because the
 * first row is a header, and columns 0 to 9 fill the fields in their declared order.
 */
using UnityEngine;

public class LevelData
{
	// 章索引
	public int[] chapterIndex;
	// 第几关
	public int[] levelIndex;
	// 顾客最大数量
	public int[] guestMaxNum;
	// 营业时间
	public int[] openTime;
	// 目标金额
	public int[] targetGolds;
	// 提示
	public int[] tip;
	// 这关是否有新食物出现 -1代表没有
	public int[] newFood;
	// 获得经验
	public int[] getExp;

	// 达到3星奖励宝石数量
	public int[] awardsGems;

	// 0=没有 1=奇数问题 2=多项选择 3=加法口算 4=减法口算 5=乘法口算
	public int[] targetType;

	public LevelData(string st)
	{
		string[] _lines = MyTools.splitTxt (st);
		chapterIndex = new int[_lines.Length - 1];
		levelIndex = new int[_lines.Length - 1];
		guestMaxNum = new int[_lines.Length - 1];
		openTime = new int[_lines.Length - 1];
		targetGolds = new int[_lines.Length - 1];
		tip = new int[_lines.Length - 1];
		getExp = new int[_lines.Length - 1];
		awardsGems = new int[_lines.Length - 1];
		newFood = new int[_lines.Length - 1];
		targetType = new int[_lines.Length - 1];

		for (int i = 0; i < levelIndex.Length; i++) {
			// Every data row needs at least ten integer columns, or the index or int.Parse throws.
			string[] _columns = _lines [i + 1].Split ('\t');
			chapterIndex [i] = int.Parse (_columns [0]);
			levelIndex [i] = int.Parse (_columns [1]);
			guestMaxNum [i] = int.Parse (_columns [2]);
			openTime [i] = int.Parse (_columns [3]);
			targetGolds [i] = int.Parse (_columns [4]);
			tip [i] = int.Parse (_columns [5]);
			newFood [i] = int.Parse (_columns [6]);
			getExp [i] = int.Parse (_columns [7]);
			awardsGems [i] = int.Parse (_columns [8]);
			targetType [i] = int.Parse (_columns [9]);
		}
	}

	public int getLevelMaxStar()
	{
		// Each row allows three stars, so a 20-row table allows 60; ShopBean compares a shop's
		// star total with this value.
		return levelIndex.Length * 3;
	}

	public int getLevelMax()
	{
		return levelIndex.Length;
	}
}
