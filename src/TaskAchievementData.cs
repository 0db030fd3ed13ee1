/*
 * Plain record of an achievement task: key, required value, texts, and exp, gold and gem rewards.
 */
using UnityEngine;

public class TaskAchievementData
{
	public string key;
	public int needValue;
	public string[] name;
	public string[] infor;

	public int awards_exp;
	public int awards_gold;
	public int awards_gems;
}
