/*
 * Plain record of a prop's id, unlock level, gold and gem prices, and paired _cn and _en name and
 * info texts.
 */
using UnityEngine;

public class PlayerPropData
{
	public int id;
	public int unlockLevel;
	public string name_cn;
	public string name_en;
	public int priceGolds;
	public int priceGems;
	public string infor_cn;
	public string infor_en;
}
