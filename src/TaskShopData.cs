/*
 * Plain record of a chapter shop task with its id, required value, texts and rewards.
 */
using UnityEngine;

public class TaskShopData
{
	public int chapter;
	public int id;
	public int needValue;

	public string[] name;
	public string[] infor;

	public int awards_exp;
	public int awards_gold;
	public int awards_gems;
}
