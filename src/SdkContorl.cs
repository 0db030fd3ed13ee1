/*
 * Turns platform purchase, offer and share callbacks into in-game rewards. Start sends the product
 * list to TRPlatform and subscribes to its purchase and offer events, and OnDestroy unsubscribes
 * them. A purchase result is matched to an IAPSettings entry, logged, and on success passed to the
 * reward switch. Each reward adds to GameBean, fills a rows array for GetResControl.setDate, and
 * saves state. The static flags isChaozhiLibao and isPause are shared between calls: the first is
 * set outside and read when a purchase succeeds, and the second links ShowShare with
 * OnApplicationPause.
 */
using UnityEngine;
using System.Collections;

public class SdkContorl : MonoBehaviour
{
	public static SdkContorl instance;

	public IAPSettings[] skuList;

	/// <summary>
	/// Marks a pending value-pack purchase. It is cleared when a result is not success, or when a
	/// gem-branch purchase succeeds; a success on another branch leaves it set.
	/// </summary>
	public static bool isChaozhiLibao;

	/// <summary>
	/// Set true by ShowShare and cleared only when OnApplicationPause reports a resume, so the
	/// coroutine waits for the app to come back.
	/// </summary>
	static bool isPause;

	static System.Collections.Generic.Dictionary<string, int> intParts;

	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Joins every iapID with commas and no trailing comma. For example, ids a, b and c give
		// "a,b,c", and an empty skuList gives an empty string.
		string skuString = string.Empty;
		for (int i = 0; i < skuList.Length; i++) {
			if (i < skuList.Length - 1) {
				skuString = skuString + skuList[i].iapID + ",";
			} else {
				skuString = skuString + skuList[i].iapID;
			}
		}
		TRPlatform.PurchaseInit(skuString);
		
		// Both handlers are added after PurchaseInit. OnDestroy removes them so the static events
		// do not call into a destroyed component.
		TRPlatform.PurchaseItemComplete += successCallBack;
		TRPlatform.CheckPay();
		TRPlatform.FinishOffer += getOffer;
	}
	
	void OnDestroy ()
	{
		TRPlatform.PurchaseItemComplete -= successCallBack;
				TRPlatform.FinishOffer -= getOffer;
	}
	
	public void successCallBack (int result, string iapProductId)
	{
		// The match uses iapProductId, not the iapID sent to PurchaseInit. If no entry matches,
		// iapEventData stays null.
		IAPSettings iapEventData = null;
		for (int i = 0; i < skuList.Length; i++) {
			if (skuList [i].iapProductId.Equals (iapProductId)) {
				iapEventData = skuList [i];
				break;
			}
		}
		if (result != 0) isChaozhiLibao = false;	// a value pack not paid is no longer pending
		if (result == 0) {
			successCallBack (iapEventData);
			TRPlatform.StatisticsCustomEvent (iapEventData.iapName + ":购买成功");
			// If the entry's value is 0, the price is passed in its place. For example, price 6
			// and value 0 send 6 for both.
			TRPlatform.onPay(iapEventData.iapPrice, iapEventData.iapProductId, iapEventData.value == 0 ? iapEventData.iapPrice : iapEventData.value, 1);
		} else if (result == 1) {
			TRPlatform.StatisticsCustomEvent (iapEventData.iapName + ":购买失败");
		} else if (result == 2) {
			TRPlatform.StatisticsCustomEvent (iapEventData.iapName + ":购买取消");
		}
		
	}

	public void getOffer(int coins){
		GameBean.addPlayerGolds(coins, true);
		// Each setDate row starts with a resource code matching what was granted: 0 for gold, 1
		// for gems, and 2 to 4 for playerProp[0] to playerProp[2].
		int[][] datas = new int[][]{new int[]{0, coins, 10}};
		GetResControl.instance.setDate(datas);
	}

	public void successCallBack (IAPSettings iapData)
	{
		// Each product has a name key and a numeric key that share a branch. A key in no case
		// grants nothing, but the VIP, ad and save steps after the switch still run.
		switch (iapData.iapKey) {
		case "iap_gem_1":
		case "iap_gem_2":
		case "iap_gem_2_sale":
		case "iap_gem_3":
		case "iap_gem_3_sale":
		case "iap_gem_4":
		case "iap_gem_4_sale":
		case "iap_gem_5":
		case "iap_gem_6":
		case "iap_gem_6_sale":
		case "1":
		case "2":
		case "3":
		case "4":
		case "5":
		case "6":
		case "8":
		case "9":
		case "16":
		case "17":
			// Most branches add the price to totalPrice. The iap_cdkey and iap_gift_wsj_1 branches
			// do not.
			GameBean.totalPrice += iapData.iapPrice;
			if (iapData.iapKey.Equals ("iap_gem_4_sale")) {
				// The sale variants also set a flag in isBuytehuiItem, at slot 2, 3 or 4 depending
				// on the key.
				GameBean.isBuytehuiItem [2] = 1;
			} else if (iapData.iapKey.Equals ("iap_gem_6_sale")) {
				GameBean.isBuytehuiItem [3] = 1;
			}
			GameBean.addPlayerGems (iapData.value, false);
			int[][] datas1 = new int[][]{new int[]{1, iapData.value, 20}};
			GetResControl.instance.setDate (datas1);
			// The value-pack follow-up runs only in this gem branch. It consumes the flag, saves
			// the shown state, and hides the market and lobby entries.
			if (isChaozhiLibao) {//检查是否是超值礼包购买
				isChaozhiLibao = false;
				GameBean.showChaozhiLibaoState = 1;
				GameBean.saveChaozhiLibao ();
				MarketControl.instance.closeChaozhiLibao2 ();
				if (LobbyControl.instance) {
					LobbyControl.instance.b_chaozhiLibao.SetActive (false);
				}
			}
			GameBean.saveLibaoData ();
			break;
		case "iap_gift_1":
		case "iap_gift_1_sale":
		case "10":
		case "11":
			GameBean.totalPrice += iapData.iapPrice;
			if (iapData.iapKey.Equals ("iap_gift_1_sale")) {
				GameBean.isBuytehuiItem [4] = 1;
			}
			GameBean.playerProp [0] += 5;
			GameBean.playerProp [1] += 5;
			GameBean.playerProp [2] += 5;
			int[][] datas2 = new int[][]{new int[]{2, 5, 5}, new int[]{3, 5, 5}, new int[]{4, 5, 5}};
			GetResControl.instance.setDate (datas2);
			GameBean.saveLibaoData ();
			break;
		case "iap_gift_2":
		case "12":
			GameBean.totalPrice += iapData.iapPrice;
			GameBean.addPlayerGolds (30000, false);
			GameBean.addPlayerGems (300, false);
			int[][] datas3 = new int[][]{new int[]{0, 30000, 30}, new int[]{1, 300, 15}};
			GetResControl.instance.setDate (datas3);
			break;
		case "iap_gift_3":
		case "13":
			GameBean.totalPrice += iapData.iapPrice;
			GameBean.playerProp [0] += 10;
			GameBean.playerProp [1] += 10;
			GameBean.playerProp [2] += 10;
			GameBean.addPlayerGolds (200000, false);
			GameBean.addPlayerGems (2000, false);
			int[][] datas4 = new int[][]{new int[]{0, 200000, 30}, new int[]{1, 2000, 20}, new int[]{2, 10, 10}, new int[]{3, 10, 10}, new int[]{4, 10, 10}};
			GetResControl.instance.setDate (datas4);
			break;
		case "iap_gift_noob":
		case "14":
			GameBean.totalPrice += iapData.iapPrice;
			GameBean.playerProp [0] += 3;
			GameBean.playerProp [1] += 3;
			GameBean.playerProp [2] += 3;
			GameBean.addPlayerGolds (5000, false);
			GameBean.addPlayerGems (50, false);
			// Recording and saving the shown state, then hiding the lobby, shop and market
			// entries, keeps this pack from being offered again.
			GameBean.showXinshouLibaoState = 1;
			GameBean.saveXinshouLibao ();
			int[][] datas5 = new int[][]{new int[]{0, 5000, 10}, new int[]{1, 50, 5}, new int[]{2, 3, 3}, new int[]{3, 3, 3}, new int[]{4, 3, 3}};
			GetResControl.instance.setDate (datas5);
			if (LobbyControl.instance) {
				LobbyControl.instance.b_xinshou.SetActive (false);
			}
			if (ShopInforControl.instance) {
				ShopInforControl.instance.b_xinshou.SetActive (false);
			}
			MarketControl.instance.closeXinshoulibao2 ();
			break;
		case "iap_cdkey":
			GameBean.addPlayerGolds (1000, false);
			GameBean.addPlayerGems (5, false);
			int[][] datas6 = new int[][]{new int[]{0, 1000, 15}, new int[]{1, 5, 5}};
			GetResControl.instance.setDate (datas6);
			break;
		case "18":
		case "iap_gift_wsj_1":
			GameBean.addPlayerGolds (5000, false);
			GameBean.addPlayerGems (30, false);
			int[][] datas7 = new int[][]{new int[]{0, 5000, 15}, new int[]{1, 30, 5}};
			GetResControl.instance.setDate (datas7);
			// All three wsj packs set and save the same isBuyWSJLibao flag, so buying any one
			// closes the offer.
			GameBean.isBuyWSJLibao = 1;
			MarketControl.instance.closeWSJLibao ();
			GameBean.saveWSJLibao ();
			break;
		case "19":
		case "iap_gift_wsj_2":
			GameBean.totalPrice += iapData.iapPrice;
			GameBean.playerProp [0]++;
			GameBean.playerProp [1]++;
			GameBean.playerProp [2]++;
			GameBean.addPlayerGolds (10000, false);
			GameBean.addPlayerGems (80, false);
			int[][] datas8 = new int[][]{new int[]{0, 10000, 30}, new int[]{1, 80, 10}, new int[]{2, 1, 1}, new int[]{3, 1, 1}, new int[]{4, 1, 1}};
			GetResControl.instance.setDate (datas8);
			MarketControl.instance.closeWSJLibao ();
			GameBean.isBuyWSJLibao = 1;
			GameBean.saveWSJLibao ();
			break;
		case "20":
		case "iap_gift_wsj_3":
			GameBean.totalPrice += iapData.iapPrice;
			GameBean.playerProp [0] += 3;
			GameBean.playerProp [1] += 3;
			GameBean.playerProp [2] += 3;
			GameBean.addPlayerGolds (15000, false);
			GameBean.addPlayerGems (120, false);
			int[][] datas9 = new int[][]{new int[]{0, 15000, 50}, new int[]{1, 120, 20}, new int[]{2, 3, 3}, new int[]{3, 3, 3}, new int[]{4, 3, 3}};
			GetResControl.instance.setDate (datas9);
			MarketControl.instance.closeWSJLibao ();
			GameBean.isBuyWSJLibao = 1;
			GameBean.saveWSJLibao ();
			break;
		case "iap_gem_7":
		case "32":
			GameBean.totalPrice += iapData.iapPrice;
			// Records the purchase time now, increments the purchase count and resets gemsDay to 1
			// before saving, then refreshes the market UI.
			GameBean.buyTime = System.DateTime.Now;
			GameBean.buy7DayCount++;
			GameBean.isBuy7Day = 1;
			GameBean.gemsDay = 1;
			GameBean.save7Day ();
			MarketControl.updateUI();
			break;
		case "iap_gem_piggy":
		case "33":
			GameBean.totalPrice += iapData.iapPrice;
			if (MarketPiggy.instance) {
				// Gems for this product are granted by MarketPiggy.onGetGems, and only if that
				// instance exists.
				MarketPiggy.instance.onGetGems();
			}
			break;
		case "21":
		case "iap_gift_sdj_1":
			PurchaseSDJLibao(0, iapData);
			break;
		case "22":
		case "iap_gift_sdj_2":
			PurchaseSDJLibao(1, iapData);
			break;
		case "23":
		case "iap_gift_sdj_3":
			PurchaseSDJLibao(2, iapData);
			break;
		// The ldj keys use the same handler and indexes as the sdj keys, so they grant the same
		// rewards and advance the same counter.
		case "24":
		case "iap_gift_ldj_1":
			PurchaseSDJLibao(0, iapData);
			break;
		case "25":
		case "iap_gift_ldj_2":
			PurchaseSDJLibao(1, iapData);
			break;
		case "26":
		case "iap_gift_ldj_3":
			PurchaseSDJLibao(2, iapData);
			break;
		
		case "28":
		case "iap_gift_child_1":
			PurchaseChildLibao(0, iapData);
			break;
		case "29":
		case "iap_gift_dw_1":
			PurchaseDWLibao(0, iapData);
			break;
		case "30":
		case "iap_gift_dw_2":
			PurchaseDWLibao(1, iapData);
			break;
		case "31":
		case "iap_gift_dw_3":
			PurchaseDWLibao(2, iapData);
			break;
		}

		// Any single purchase priced at 6 or more sets VIP, whatever its branch.
		if (iapData.iapPrice >= 6) {
			GameBean.isVip = 1;
		}

		// Ads are turned off once the platform's total pay amount reaches its no-ad threshold, but
		// only in ad mode.
		if (FrameworkInit.isAdMode && TRPlatform.getPayAmount() >= TRPlatform.getNoADPayAmount()) {
			TRPlatform.SetHomeInsterstitial(false);
			GameBean.isAdState = 1;
			GameBean.saveAdsState();
			SaveNoAdsState();
			MarketControl.instance.closeNoadsInfor();
		}

		//使用CDKey失败标记再成功购买后重置
		SettingControl.isUseCDKey = false;
		// The reset runs after the switch, so the isUseCDKey check in PurchaseSDJLibao has already
		// read it for this purchase.
		GameBean.saveGameData ();
	}

	//首次购买增强卷礼包
	void PurchaseSDJLibao(int index,IAPSettings iapData){
		GameBean.totalPrice += iapData.iapPrice;
		// Index 0, 1 or 2 adds 1, 2 or 3 to each prop and grants 88, 188 or 288 gems. Any other
		// index still adds index+1 props but grants 0 gems.
		GameBean.playerProp [0] += (index + 1);
		GameBean.playerProp [1] += (index + 1);
		GameBean.playerProp [2] += (index + 1);
		int gem = 0;
		switch (index) {
		case 0:
			gem = 88;
			break;
		case 1:
			gem = 188;
			break;
		case 2:
			gem = 288;
			break;
		}
		GameBean.addPlayerGems (gem, false);
		int ri = index + 1;
		int[][] datas7 = new int[][]{new int[]{1, gem, 20}, new int[]{2, ri, ri}, 
			new int[]{3, ri, ri}, 
			new int[]{4, ri, ri}};
		GetResControl.instance.setDate (datas7);
		MarketControl.instance.closeSDJLibao ();
		// Purchases made while isUseCDKey is set give the rewards but do not advance
		// isBuySDJLibao. After three counted buys, the lobby button is hidden.
		if (!SettingControl.isUseCDKey) {
			GameBean.isBuySDJLibao++;
			GameBean.saveSDJLibao ();
			if (LobbyControl.instance && GameBean.isBuySDJLibao >= 3) {
				LobbyControl.instance.b_libao_sdj.SetActive (false);
			}
		}
	}

	void PurchaseChildLibao(int _idx,IAPSettings _iapData){
		// The index argument is replaced with 2, so each call adds 3 to each prop (ri = 3) along
		// with 1000 gold and 88 gems.
		_idx = 2;
		GameBean.totalPrice += _iapData.iapPrice;
		GameBean.playerProp [0] += (_idx + 1);
		GameBean.playerProp [1] += (_idx + 1);
		GameBean.playerProp [2] += (_idx + 1);
		GameBean.addPlayerGolds (1000, false);
		GameBean.addPlayerGems (88, false);
		int ri = _idx + 1;
		int[][] datas = new int[][] { new int[] { 0, 1000, 30 }, 
									  new int[] { 1, 88, 20 }, 
									  new int[] { 2, ri, ri }, 
									  new int[] { 3, ri, ri }, 
									  new int[] { 4, ri, ri } };
		GetResControl.instance.setDate (datas);
		// Stores the bought state under AcitvityPackage.BUYSTATY, then hides the live package and
		// stops it from showing again.
		PlayerPrefs.SetInt (AcitvityPackage.BUYSTATY, 1);
		if(AcitvityPackage.instance){
			AcitvityPackage.instance.hidePackage ();
		}
		if(AcitvityPackage.instance){
			AcitvityPackage.instance.canShowPackage = false;
		}
	}

	void PurchaseDWLibao(int _idx,IAPSettings _iapData){
		Debug.Log ("PurchaseDWLibao _idx == " + _idx + " -----------------");
		// Gives the same props and gem amounts per index as PurchaseSDJLibao and closes the same
		// market panel, but keeps no purchase counter.
		GameBean.totalPrice += _iapData.iapPrice;
		GameBean.playerProp [0] += (_idx + 1);
		GameBean.playerProp [1] += (_idx + 1);
		GameBean.playerProp [2] += (_idx + 1);
		int gem = 0;
		switch (_idx) {
		case 0:
			gem = 88;
			break;
		case 1:
			gem = 188;
			break;
		case 2:
			gem = 288;
			break;
		}
		GameBean.addPlayerGems (gem, false);
		int ri = _idx + 1;
		int[][] datas7 = new int[][]{new int[]{1, gem, 20}, new int[]{2, ri, ri}, 
			new int[]{3, ri, ri}, 
			new int[]{4, ri, ri}};
		GetResControl.instance.setDate (datas7);
		MarketControl.instance.closeSDJLibao ();
	}
	
	public static void SaveNoAdsState ()
	{
	}	

	void OnApplicationPause (bool pause)
	{
		if (!pause) {
			isPause = false;
		}
	}
	
	public static IEnumerator ShowShare ()
	{
		System.DateTime dt_start = System.DateTime.Now;
		isPause = true;
		TRPlatform.ShowShare ();
		// Yields once per frame until a resume clears isPause. If the app never pauses, the loop
		// never ends.
		while (isPause) {
			yield return null;		
		}
		System.DateTime dt_end = System.DateTime.Now;
		System.TimeSpan ts = dt_end - dt_start;
		// The reward is given only if more than 6 seconds passed between starting the share and
		// resuming, and only once, because isShare is set to 1 at once.
		if (ts.TotalSeconds > 6 && GameBean.isShare == 0) {
			GameBean.isShare = 1;

			yield return new WaitForEndOfFrame ();
			// This row has two values, unlike the three-value rows passed to setDate elsewhere.
			int[][] datas = new int[][]{new int[]{1, 5}};
			GetResControl.instance.setDate (datas);
			GameBean.addPlayerGems (5, false);
			GameBean.saveShareStateData();
			if(GameHUD.instance){
				GameHUD.instance.showShareIcon();
			}
		}
	}
	
	public static void ShowInterstitial ()
	{

	}

	public static void ShowInterstitial (string eventType)
	{
        // Skipped while the guide is running, outside ad mode, or when the platform reports no
        // interstitial for this eventType.
        if (FrameworkInit.isAdMode && !GuideManange.isDoGuide && TRPlatform.HasInterstitial(eventType))
        { 
			TRPlatform.ShowInterstitial(eventType, false);
		}
	}

	public static void ShowNativeOnGameEnd(Transform canvasTransform, Camera mCamera, Vector3 tragetPos, int width, int height, string eventType)
	{
        Vector2 uguiPos;
        // Converts the world point to a screen point, then to a point local to the canvas rect.
        // The native ad is shown only if that conversion succeeds.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTransform as RectTransform,
			                                                            mCamera.WorldToScreenPoint(tragetPos), mCamera, out uguiPos)) {
            int _width = width;
            int _height = height;
            // Offsets the local point by 667 and 375, scales it to screen pixels, and subtracts
            // half the size so the point is the centre. For example, x 0, scale 1 and width 300
            // give 667 - 150 = 517.
            TRPlatform.ShowNative(eventType, _width, _height, (int)((667f + uguiPos.x) * FrameworkInit.screenScaleWidth) - _width / 2,
                                           (int)((375f + uguiPos.y) * FrameworkInit.screenScaleHeight) - _height / 2);

        }
	}

    //debug指令接口
    public void onOpenLevel(string info)
    {
        // Expects at least three parts separated by underscores. The first is ignored, the second
        // is a 1-based page and the third is a level. Fewer parts or non-numeric values throw.
        string[] values = info.Split(new char[]{'_'});
        int openPage = int.Parse(values[1]) - 1;
        int openLevel = int.Parse(values[2]);
        for (int i = 0; i < GameBean.shopBeans.Length; i++)
        {
            ShopBean _shopBean = GameBean.shopBeans[i];
            // For input "x_3_5", pages 0 and 1 open with every star level, page 2 opens to level
            // 5, and later pages are not changed.
            if (i == openPage)
            {
                _shopBean.setShopState(1);
                _shopBean.setLevelOpenStar(openLevel);
            }
            else if (i < openPage)
            {
                _shopBean.setShopState(1);
                _shopBean.setLevelOpenStar(_shopBean.level_stars.Length);
            }
        }
        GuideManange.debugSetData();
        GameBean.saveGameData();
    }
}
