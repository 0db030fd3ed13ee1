/*
 * Defines a ScriptableObject asset describing one shop item: its key, name, type code, unlock
 * level and maximum level, plus per-level arrays for sale price, upgrade cost, experience, tool
 * use and timing, icons and customer bonuses.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopUpgradeData : ScriptableObject
{
	[Serializable]
	public class UpgradePrice
	{
		public int golds;

		public int gems;
	}

	[Header("key")]
	public string key;

	[Header("名称")]
	public string itemName;

	[Header("工具类型,-1自动制作工具,0制作工具,1餐位,2食物,3商店装饰")]
	public int type;

	[Header("解锁关卡ID")]
	public int unlockLevel;

	[Header("最高等级")]
	public int maxLevel;

	[Header("物品售价(只有食物有用)")]
	public int[] price;

	[Header("升级所需价格,二维0代表金币,1代表钻石")]
	public UpgradePrice[] upgradePrices;

	[Header("升级赠送经验")]
	public int[] getExp;

	[Header("使用个数(工具专用)")]
	public int[] useNum;

	[Header("制作时间(工具专用)")]
	public float[] makeTime;

	[Space(10f)]
	[Header("物品icon,对应每一级别,如果该物体等级图片和等级不符,则该物体只添加到图片有的个数即可")]
	public Sprite[] spx_icon;

	[Space(10f)]
	[Header("增加小费百分比")]
	public int[] upperLimitTip;

	[Header("增加客人停留时间上限")]
	public int[] upperWaitTime;

	[Header("增加小费容忍上限")]
	public int[] upperPatience;

	[Header("增加客人上限")]
	public int[] upperGuestCount;

	[Header("升级需要时间,单位分钟")]
	public int[] upgradeTime;

	[Header("客人需求框缩放比例")]
	public float scaleGuestNeedView = 0.72f;
}
