/*
 * Parses a tab-separated table of level, exp, gold and gem rows after a header line; the getters
 * index rows by GameBean.playerLv itself, not by the level column.
 */
using System;
using UnityEngine;

public class PlayerLvData
{
	public int[] playerlv;
	public int[] exp;
	public int[] gold;
	public int[] gem;

	public PlayerLvData(string txt)
	{
		string[] _lines = MyTools.splitTxt (txt);

		playerlv = new int[_lines.Length - 1];
		exp = new int[playerlv.Length];
		gold = new int[playerlv.Length];
		gem = new int[playerlv.Length];

		for (int i = 0; i < playerlv.Length; i++) {
			string[] _columns = _lines [i + 1].Split ('\t');
			playerlv[i] = int.Parse(_columns [0]);
			exp[i] = int.Parse(_columns [1]);
			gold[i] = int.Parse(_columns [2]);
			gem[i] = int.Parse(_columns [3]);
		}
	}

	public int getNextLvExp()
	{
		// Row order must match level order starting from zero, so playerLv 3 reads the fourth data
		// row.
		return exp [GameBean.playerLv];
	}

	public int getGold()
	{
		return gold [GameBean.playerLv];
	}

	public int getGem()
	{
		return gem [GameBean.playerLv];
	}
}
