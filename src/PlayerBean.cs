/*
 * Plain holder of a player's level, experience, gold and diamond counts.
 */
using UnityEngine;

/// 玩家数据
public class PlayerBean
{
	public int lv;
	public int exp;

	public int golds;
	public int diamonds;	//钻石
}
