/*
 * Sets up the sixth shop's bowl slots and group_kaoxiaMList stations at start, places pd_boluofan
 * bowls into those slots, and credits chapter tasks for bursts of sales. init shows only as many
 * slots and stations as the current upgrade level allows, and only once open progress reaches each
 * unlock level. spawnBoluoWan and creatBoluoFanForGuide both put a bowl under a slot and hand the
 * slot-0 bowl to GuideShop6. Start subscribes onSale to GameManager.onSaleFood and OnDestroy
 * removes it. The first sale of a food type opens a timed window, and when the window ends its
 * coroutine checks and resets that type's counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop6MakeFoodManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake so Shop6TangGuoControl.enter and exit can reach this object; if several
	/// exist, the last one to wake holds it.
	/// </summary>
	public static Shop6MakeFoodManager instance;
	public GameObject guide_camera;

	[HideInInspector]
	public Shop6TangGuoControl temp_TangGuo;//指向当前拉的锅
	[HideInInspector]
	public Shop6KaoxiaControl temp_kaoxiaQi;
	public GameObject view_boluoWan;

	//----烤虾------
	[Space(10)]
	public ShopUpgradeData data_kaoxiaM;
	public GameObject[] group_kaoxiaMList;

	[Space(10)]
	//掉落碗位置
	public ShopUpgradeData data_canwei_boluofanR;
	public GameObject[] group_canwei_boluofan;
	public GameObject[] group_canweiSuo_boluofan;
	public GameObject pd_boluofan;
	public AudioClip sfx_box_appear;
	/// <summary>
	/// Holds the tutorial bowl, so a second creatBoluoFanForGuide call returns without creating
	/// another.
	/// </summary>
	GameObject boluofanTemp;//引导使用的碗

	/// <summary>
	/// Each flag is true while that type's window coroutine is running, so further sales only add
	/// to the count instead of starting a second coroutine.
	/// </summary>
	bool isSaleBoluorou;
	bool isSaleTang;
	bool isSaleYezhi;

	/// <summary>
	/// Sales counted in the current window; each window coroutine zeroes its counter when it ends.
	/// </summary>
	[HideInInspector]
	int saleBoluorouCount;
	[HideInInspector]
	int saleTangCount;
	[HideInInspector]
	int saleYezhiCount;


	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		GameManager.onSaleFood += onSale;
		init ();
	}

	void OnDestroy(){
		GameManager.onSaleFood -= onSale;
		StopAllCoroutines ();
	}

	void init(){
		saleBoluorouCount = 0;
		saleYezhiCount = 0;
		saleTangCount = 0;
		// Each entry is hidden first, then shown only if its index is below useNum at the current
		// upgrade level and open progress has reached unlockLevel; e.g. useNum 2 shows indices 0
		// and 1.
		for (int i = 0; i < group_kaoxiaMList.Length; i++) {
			group_kaoxiaMList [i].SetActive (false);
			if (i < data_kaoxiaM.useNum [GameBean.getShopBean ().shopUpgradeList_lv [data_kaoxiaM.key]] && GameBean.getShopBean ().getOpenProgress () >= data_kaoxiaM.unlockLevel) {
				group_kaoxiaMList [i].SetActive (true);
			}
		}

		for (int i = 0; i < group_canwei_boluofan.Length; i++) {
			group_canwei_boluofan [i].SetActive (false);
			if (i < data_canwei_boluofanR.useNum [GameBean.getShopBean ().shopUpgradeList_lv [data_canwei_boluofanR.key]] && GameBean.getShopBean ().getOpenProgress () >= data_canwei_boluofanR.unlockLevel) {
				group_canwei_boluofan [i].SetActive (true);
				
			}
		}
		// Hides useNum-1 lock entries, e.g. useNum 3 hides entries 0 and 1, and useNum 1 hides
		// none; group_canweiSuo_boluofan needs at least useNum-1 entries.
		for (int i = 0; i < data_canwei_boluofanR.useNum [GameBean.getShopBean ().shopUpgradeList_lv [data_canwei_boluofanR.key]]-1; i++) {
			group_canweiSuo_boluofan [i].SetActive (false);
		}
		// view_boluoWan stays hidden while open progress is below the bowl slots' unlock level.
		if (GameBean.getShopBean ().getOpenProgress () < data_canwei_boluofanR.unlockLevel) {
			view_boluoWan.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Fills only the first slot that is active and has no child, then stops; returns false when
	/// every active slot is occupied or none is active.
	/// </summary>
	public bool spawnBoluoWan(){
		bool isSuccess = false;
		for (int i = 0; i < group_canwei_boluofan.Length; i++) {
			if (group_canwei_boluofan [i].activeSelf&&group_canwei_boluofan[i].transform.childCount==0) {
				GameObject itemTemp = Instantiate(pd_boluofan);
				itemTemp.transform.SetParent(group_canwei_boluofan[i].transform);
				itemTemp.transform.localScale = Vector3.one;
				// Scale and position are reset after parenting so the bowl sits on the slot's
				// anchor wherever it was instantiated.
				itemTemp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				if (MusicControl.instance) {
					MusicControl.instance.playSound (sfx_box_appear);
				}
				if (GuideShop6.instance && i==0) {
					GuideShop6.instance.guide_boluoWan = itemTemp.transform;
				}
				isSuccess = true;
				break;
			}
		}
		return isSuccess;
	}

	/// <summary>
	/// Unlike spawnBoluoWan, this skips the active and empty checks, always uses slot 0, sets the
	/// bowl's state to 0, and needs GuideShop6.instance to exist.
	/// </summary>
	public void creatBoluoFanForGuide(){
		if (boluofanTemp)
			return;
		GameObject itemTemp = Instantiate(pd_boluofan);
		boluofanTemp = itemTemp;
		itemTemp.transform.SetParent(group_canwei_boluofan[0].transform);
		itemTemp.transform.localScale = Vector3.one;
		itemTemp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		FoodPlate6Control fpc = itemTemp.GetComponent<FoodPlate6Control>();
		fpc.setState(0);
		GuideShop6.instance.guide_boluoWan = itemTemp.transform;
	}

	/// <summary>
	/// Runs 8 seconds after the window's first sale; with 4 or more shop6_boluo sales in that time,
	/// task "5_10" is credited once, so 6 sales still give a single credit.
	/// </summary>
	IEnumerator logicBoluorou(){
		yield return new WaitForSeconds (8);
		if (saleBoluorouCount >= 4) {
			TaskShop.updateChapterTask ("5_10", 1);
		}
		saleBoluorouCount = 0;
		isSaleBoluorou = false;
	}
	IEnumerator logicYezhi(){
		yield return new WaitForSeconds (4);
		if (saleYezhiCount >= 3) {
			TaskShop.updateChapterTask ("5_11", 1);
		}
		saleYezhiCount = 0;
		isSaleYezhi = false;
	}
	IEnumerator logicTang(){
		yield return new WaitForSeconds (5);
		if (saleTangCount >= 3) {
			TaskShop.updateChapterTask ("5_12", 1);
		}
		saleTangCount = 0;
		isSaleTang = false;
	}

	/// <summary>
	/// Reached through GameManager.onSaleFood; food types not listed leave all counters untouched.
	/// </summary>
	void onSale(FoodItemControl.FoodType type){
		switch (type) {
		case FoodItemControl.FoodType.shop6_boluo:
			saleBoluorouCount++;
			if (!isSaleBoluorou) {
				isSaleBoluorou = true;
				StartCoroutine (logicBoluorou());
			}
			break;

		case FoodItemControl.FoodType.shop6_tang:
			saleTangCount++;
			if (!isSaleTang) {
				isSaleTang = true;
				StartCoroutine (logicTang());
			}
			break;
		case FoodItemControl.FoodType.shop6_yezhi:
			saleYezhiCount++;
			if (!isSaleYezhi) {
				isSaleYezhi = true;
				StartCoroutine (logicYezhi());
			}
			break;
		}
	}
}
