/*
 * Asset that stores the data for one purchasable item: names and prices in two languages, the gem
 * cost, a key prefix and IDs. Market7PackageItem turns the whole object into JSON for its purchase
 * call, so these public fields make up that payload.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[Serializable]
public class IAPSettings: ScriptableObject
{
    [Header("IAP value(礼包不填):")]
    public int value;

    [Header("IAP中文名称:")]
    public string iap_name_cn;

    [Header("IAP英文名称:")]
    public string iap_name_en;

    [Header("IAP中文价格:")]
    public string iap_price_cn;

    [Header("IAP英文价格:")]
    public string iap_price_en;

    [Header("IAP 兑换金币花费钻石数(礼包,钻石不填):")]
    public int valueGems;

	//IAP Key Name
	[Header("IAP 商品名称")]
	public string iapName;


	//IAP Key Information
	[Header("IAP 商品说明")]
	public string iapInfor;

	[Header("IAP 充值金额(元)")]
	public int iapPrice;
	//IAP Key Prefix
	[Header("IAP Name:")]
	public string iapKey = "iap_";

    //IAP ID
    [Header("IAP ID:")]
    public string iapID = string.Empty;

	[Header("IAP 计费点编号Id")]
    public string iapProductId = "1";


}
