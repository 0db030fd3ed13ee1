/*
 * Drives one shop entry: shows its price, value, grey state and no-ad badge, and routes a click to
 * a purchase path by type. Every item re-reads its data when MarketControl raises updateHUD. Items
 * of type free_gems also subscribe to MarketControl's free-gem delegates, so their button dims
 * during the cooldown and shows the uses left today. Index 0 to 4 marks one-time discount items
 * tracked in GameBean.isBuytehuiItem.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MarketItemControl : MonoBehaviour {
	//购物类型 
	public enum MarketType {
		free_golds,     //免费金币
		free_gems,      //免费钻石
		purchase,        //购买钻石
		gold,        //金币
	}

	//本节点数据
	public MarketType type = MarketType.purchase;
	/// <summary>
	/// iapData is the offer shown and charged; iapOriginal only supplies t_price_original's text.
	/// </summary>
	public IAPSettings iapData;
	//打折显示前的原数据
	public IAPSettings iapOriginal;
	/// <summary>
	/// -1 by default, which keeps an item out of the one-time checks in setData and onBilling.
	/// </summary>
	public int index = -1;

	public Text t_value;
	public Text t_price;
	public Text t_price_original;
	public Text t_name;
	public GameObject mNoADImg;

	//免费钻石计时显示UI
	Image b_buy;
	Text t_nameFree;
	/// <summary>
	/// The ~ is replaced with the uses left, e.g. a maximum of 5 with 2 used gives 3/5.
	/// </summary>
	string free_name_cn = "~/5";
	void Start() {
		setData();
		if (t_value && iapData) {
			t_value.text = "" + iapData.value;
		}
		MarketControl.updateHUD += updateUI;
		if (type == MarketType.free_gems) {
			// These children are looked up by name, so a free_gems item must have b_buy with
			// t_nameFree under it.
			b_buy = transform.Find("b_buy").GetComponent<Image>();
			t_nameFree = b_buy.transform.Find("t_nameFree").GetComponent<Text>();
			MarketControl._updateFreeGemTime += callBackTimeUp;
			MarketControl._updateFreeGemTimeSend += callBackTime;
			MarketControl._updateFreeShow += showCountTime;
			// With no cooldown pending, the end-of-cooldown delegate is raised at once, refreshing
			// this item and every other subscriber.
			if ((GameBean.adCdTime - System.DateTime.Now).TotalSeconds <= 0)
				MarketControl._updateFreeGemTime();
		}
		logicButtonState();
	}

	public void callBackTime(string time) {
	}

	public void callBackTimeUp() {
		b_buy.color = Color.white;
		if (t_name)
			t_name.text = free_name_cn.Replace("~", (GameBean.adOpenMaxValues - GameBean.adOpenValues)+"");
	}

	public void showCountTime() {
		b_buy.color = new Color(0.25f, 0.25f, 0.25f);
	}

	/// <summary>
	/// Bound to MarketControl.updateHUD, so any HUD refresh re-applies prices, grey materials and
	/// the free-use count.
	/// </summary>
	public void updateUI() {
		setData();
		if (type == MarketType.free_gems) {
			callBackTimeUp();
		}
	}

	void setData() {
		switch (index) {
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
				// A bought discount item stays visible, but its button, price background and price
				// text get the shared grey material.
				if (GameBean.isBuytehuiItem[index] == 1) {
					var buyImage = transform.Find("b_buy").GetComponent<Image>();
					var priceBack = t_price.transform.parent.GetComponent<Image>();
					buyImage.material = FrameworkInit.instance.mat_grey;
					priceBack.material = FrameworkInit.instance.mat_grey;
					t_price.material = FrameworkInit.instance.mat_grey;
				}
				break;
		}
		if (type == MarketType.gold) {
			if (t_price && iapData) {
				t_price.text = "" + iapData.valueGems;
			}
		} else {
			if (t_price && iapData) {
				t_price.text = GameBean.gameLanguage == 0 ? iapData.iap_price_cn : iapData.iap_price_en;
			}
			if (t_price_original && iapOriginal) {
				t_price_original.text = GameBean.gameLanguage == 0 ? iapOriginal.iap_price_cn : iapOriginal.iap_price_en;
			}
			if (mNoADImg) {
				mNoADImg.SetActive(false);
			}
			if (iapData) {
				bool isNoad = TRPlatform.getSwichState("removead");
				bool showAd = TRPlatform.showAdTip();
				if (FrameworkInit.isAdMode && isNoad && showAd) {
					float fullPrice = TRPlatform.getNoADPayAmount();
					float costValue = TRPlatform.getPayAmount();
					// The badge shows when this purchase alone would reach the no-ad amount, and
					// only while isAdState is 0. For example, a full price of 30 with 12 paid
					// needs 18, so items priced 18 or more show it.
					bool isShow = iapData.iapPrice >= (fullPrice - costValue);
					if (mNoADImg) {
						mNoADImg.SetActive(isShow && GameBean.isAdState == 0);
					}
				}
			}
		}
	}

	void OnDestroy() {
		MarketControl.updateHUD -= updateUI;
		if (type == MarketType.free_gems) {
			MarketControl._updateFreeGemTime -= callBackTimeUp;
			MarketControl._updateFreeGemTimeSend -= callBackTime;
			MarketControl._updateFreeShow -= showCountTime;
		}
	}

	/// <summary>
	/// OnEnable runs before Start, while b_buy is still unset, so the first real update comes from
	/// Start.
	/// </summary>
	void OnEnable() {
		logicButtonState();
	}

	void OnDisable() {
		logicButtonState();
	}

	void logicButtonState() {
		// Greys the free-gem button when no reward ad is ready; a null material restores the
		// default UI look.
		if (b_buy && type == MarketType.free_gems) {
			if (TRPlatform.HasRewardAd(ADPlatform.PAGE_FREEDO)) {
				b_buy.material = null;
				t_nameFree.material = null;
			} else {
				b_buy.material = FrameworkInit.instance.mat_grey;
				t_nameFree.material = FrameworkInit.instance.mat_grey;
			}
		}
	}

	public void onBilling() {
		switch (index) {
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
				// A bought discount stops here with a one-time notice, before any purchase path
				// runs.
				if (GameBean.isBuytehuiItem[index] == 1) {
					string a = GameBean.gameLanguage == 0 ? "此优惠只可购买一次" : "This discount can be bought only once.";
					TipsManager.instance.showTipes(a);
					return;
				}
				break;
		}
		switch (type) {
			case MarketType.free_golds:
				break;
			case MarketType.free_gems:
				MarketControl.instance.clickVideo(1);
				break;
			case MarketType.purchase:
				// When isPaySuccess is set, the success callback is called directly. Otherwise the
				// offer goes to the platform as LitJson text if pay_estimate is on, or a
				// cannot-pay notice is shown.
				if (FrameworkInit.instance.isPaySuccess) {
					SdkContorl.instance.successCallBack(iapData);
				} else {
					if (TRPlatform.getSwichState("pay_estimate")) {
						var data = JsonMapper.ToJson(iapData);
						TRPlatform.PurchaseItem(data);
					} else {
						TRPlatform.ShowCannotPay();
					}
				}
				break;
			case MarketType.gold:
				// Gold costs gems. With enough gems, the two sale keys mark discount slots 0 and
				// 1, gems are taken, gold is added, and player and Libao data are saved. Otherwise
				// the gem prompt opens through showNotEnough(1).
				if (GameBean.playerGems >= iapData.valueGems) {
					if (iapData.iapKey.Equals("iap_gold_3_sale")) {
						GameBean.isBuytehuiItem[0] = 1;
					} else if (iapData.iapKey.Equals("iap_gold_5_sale")) {
						GameBean.isBuytehuiItem[1] = 1;
					}
					TRPlatform.StatisticsCustomEvent(iapData.value + "金币购买");
					GameBean.addPlayerGems(-iapData.valueGems, false);
					GameBean.addPlayerGolds(iapData.value, false);
					int[][] datas = new int[][] { new int[] { 0, iapData.value, iapData.value / 500 } };
					GetResControl.instance.setDate(datas);
					GameBean.savePlayerData();
					GameBean.saveLibaoData();
				} else {
					MarketControl.instance.showNotEnough(1);
				}

				break;
		}
	}
}
