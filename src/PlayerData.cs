/*
 * Plain holder of a level cap and an experience array.
 */
using UnityEngine;

public class PlayerData
{
	public int lvMax;
	// 经验值
	public int[] exp;
}
