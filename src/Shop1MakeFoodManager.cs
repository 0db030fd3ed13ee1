/*
 * Sets up the shop's food slots and lock overlays from upgrade levels and shop progress, spawns
 * items into the first free slot on request, and tracks short bursts of sales. Awake publishes the
 * component as instance, and Start subscribes onSale to GameManager.onSaleFood before running
 * init. Each create method hands the new object's transform to GuideShop1 and advances the guide
 * when guideIndex is at the matching step. onSale counts sales per food type in static counters.
 * On the first sale of a burst, it starts a timed coroutine that checks the count and then resets
 * it.
 */
using System.Collections;
using UnityEngine;

public class Shop1MakeFoodManager : MonoBehaviour
{
	public static Shop1MakeFoodManager instance;

	public GameObject guide_camera;

	public GameObject[] lock_jipai_canwei;

	public GameObject[] lock_mianbao_canwei;

	[Space(10f)]
	public ShopUpgradeData data_wanziR;

	public GameObject pd_wanziBox;

	public GameObject[] group_wanziR;

	public AudioClip sfx_box_appear;

	[Space(10f)]
	public ShopUpgradeData data_hanbaoR;

	public GameObject pb_hanbaoPanzi;

	public GameObject[] group_hanbaoR;

	public AudioClip sfx_bread_appear;

	[Space(10f)]
	public ShopUpgradeData data_wanziM;

	public GameObject pb_wanzi_sheng;

	public GameObject[] group_wanziM;

	[Space(10f)]
	public ShopUpgradeData data_peigenM;

	public GameObject pb_peigen_sheng;

	public GameObject[] group_peigenM;

	private bool isSaleWanzi;

	private bool isSalePeigen;

	private bool isSaleKele;

	private bool isSalePopcorn;

	/// <summary>
	/// These counters are static, so they outlive the instance; init zeroes them at start.
	/// </summary>
	[HideInInspector]
	public static int saleWanziCount;

	[HideInInspector]
	public static int salePeigenCount;

	[HideInInspector]
	public static int saleKeleCount;

	[HideInInspector]
	public static int salePopcornCount;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		GameManager.onSaleFood += onSale;
		init();
	}

	private void OnDestroy()
	{
		GameManager.onSaleFood -= onSale;
		// Stopping coroutines ends any open sale windows without their task check.
		StopAllCoroutines();
	}

	private void init()
	{
		saleWanziCount = 0;
		salePeigenCount = 0;
		saleKeleCount = 0;
		salePopcornCount = 0;
		guide_camera.SetActive(true);
		// Guide step 5 is continued from here when the manager starts.
		if (GuideManange.guideIndex == 5)
		{
			StartCoroutine(GuideShop1.instance.doGuideStep());
		}
		for (int i = 0; i < group_wanziR.Length; i++)
		{
			group_wanziR[i].SetActive(false);
			// Slot i is shown only if i < useNum at the current level and progress has reached
			// unlockLevel; for example, useNum 2 shows slots 0 and 1. The three loops below follow
			// the same rule.
			if (i < data_wanziR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_wanziR.key]] && GameBean.getShopBean().getOpenProgress() >= data_wanziR.unlockLevel)
			{
				group_wanziR[i].SetActive(true);
			}
		}
		for (int j = 0; j < group_wanziM.Length; j++)
		{
			group_wanziM[j].SetActive(false);
			if (j < data_wanziM.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_wanziM.key]] && GameBean.getShopBean().getOpenProgress() >= data_wanziM.unlockLevel)
			{
				group_wanziM[j].SetActive(true);
			}
		}
		for (int k = 0; k < group_hanbaoR.Length; k++)
		{
			group_hanbaoR[k].SetActive(false);
			if (k < data_hanbaoR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_hanbaoR.key]] && GameBean.getShopBean().getOpenProgress() >= data_hanbaoR.unlockLevel)
			{
				group_hanbaoR[k].SetActive(true);
			}
		}
		for (int l = 0; l < group_peigenM.Length; l++)
		{
			group_peigenM[l].SetActive(false);
			if (l < data_peigenM.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_peigenM.key]] && GameBean.getShopBean().getOpenProgress() >= data_peigenM.unlockLevel)
			{
				group_peigenM[l].SetActive(true);
			}
		}
		// One lock fewer than useNum is cleared, so with useNum 3, locks 0 and 1 are hidden; this
		// loop does not check unlockLevel.
		for (int m = 0; m < data_hanbaoR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_hanbaoR.key]] - 1; m++)
		{
			lock_mianbao_canwei[m].SetActive(false);
		}
		// Once wanziR is unlocked, the first useNum locks are hidden; before that, all of them
		// are. Either way, the lock array needs at least useNum entries.
		if (GameBean.getShopBean().getOpenProgress() >= data_wanziR.unlockLevel)
		{
			for (int n = 0; n < data_wanziR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_wanziR.key]]; n++)
			{
				lock_jipai_canwei[n].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < lock_jipai_canwei.Length; i++)
			{
				lock_jipai_canwei[i].SetActive(false);
			}
		}
	}

	public void creatWanziBox()
	{
		// Each call makes at most one box, in the first active, empty slot. If no slot is free,
		// nothing spawns, but guide step 32 still advances.
		for (int i = 0; i < group_wanziR.Length; i++)
		{
			if (group_wanziR[i].activeSelf && group_wanziR[i].transform.childCount == 0)
			{
				GameObject box = Object.Instantiate(pd_wanziBox);
				box.transform.SetParent(group_wanziR[i].transform);
				box.transform.localScale = Vector3.one;
				box.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				if (MusicControl.instance)
				{
					MusicControl.instance.playSound(sfx_box_appear);
				}
				if (GuideManange.guideIndex == 32)
				{
					GuideShop1.instance.trans_jipaipan = box.transform;
				}
				break;
			}
		}
		if (GuideManange.guideIndex == 32)
		{
			GuideShop1.instance.nextStep();
		}
	}

	public void createPeigenPanzi()
	{
		for (int i = 0; i < group_hanbaoR.Length; i++)
		{
			// This checks only that a slot is empty, not whether it is active.
			if (group_hanbaoR[i].transform.childCount == 0)
			{
				GameObject plate = Object.Instantiate(pb_hanbaoPanzi);
				plate.transform.SetParent(group_hanbaoR[i].transform);
				plate.transform.localScale = Vector3.one;
				plate.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				if (MusicControl.instance)
				{
					MusicControl.instance.playSound(sfx_bread_appear);
				}
				if (GuideManange.guideIndex == 7 || GuideManange.guideIndex == 39)
				{
					GuideShop1.instance.trans_peigenpan = plate.transform;
				}
				break;
			}
		}
		if (GuideShop1.instance && (GuideManange.guideIndex == 7 || GuideManange.guideIndex == 39))
		{
			GuideShop1.instance.nextStep();
		}
	}

	public void createKaoWanzi()
	{
		int lv = GameBean.getShopBean().shopUpgradeList_lv[data_wanziM.key];
		for (int i = 0; i < group_wanziM.Length; i++)
		{
			if (group_wanziM[i].transform.childCount == 0)
			{
				GameObject wanzi = Object.Instantiate(pb_wanzi_sheng);
				wanzi.transform.SetParent(group_wanziM[i].transform);
				wanzi.transform.localScale = Vector3.one;
				wanzi.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				// Cook time comes from data_wanziM at the current level.
				wanzi.GetComponent<FoodItemControl>().setTime(data_wanziM.makeTime[lv]);
				if (GuideManange.guideIndex == 33)
				{
					GuideShop1.instance.trans_jipai = wanzi.transform;
				}
				break;
			}
		}
		if (GuideManange.guideIndex == 33)
		{
			GuideShop1.instance.nextStep();
		}
	}

	public void createKaoPeigen()
	{
		int lv = GameBean.getShopBean().shopUpgradeList_lv[data_peigenM.key];
		for (int i = 0; i < group_peigenM.Length; i++)
		{
			if (group_peigenM[i].transform.childCount == 0)
			{
				GameObject peigen = Object.Instantiate(pb_peigen_sheng);
				peigen.transform.SetParent(group_peigenM[i].transform);
				peigen.transform.localScale = Vector3.one;
				peigen.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				peigen.GetComponent<FoodItemControl>().setTime(data_peigenM.makeTime[lv]);
				if (GuideManange.guideIndex == 8)
				{
					GuideShop1.instance.trans_peigen = peigen.transform;
				}
				break;
			}
		}
		if (GuideManange.guideIndex == 8)
		{
			GuideShop1.instance.nextStep();
		}
	}

	private IEnumerator logicWanzi()
	{
		// The window opens at the first wanzi sale. Two or more sales within these 10 seconds
		// update the chapter task, and the count resets either way.
		yield return new WaitForSeconds(10f);
		if (saleWanziCount >= 2)
		{
			TaskShop.updateChapterTask("0_22");
		}
		saleWanziCount = 0;
		isSaleWanzi = false;
	}

	private IEnumerator logicPeigen()
	{
		yield return new WaitForSeconds(6f);
		if (salePeigenCount >= 2)
		{
			TaskShop.updateChapterTask("0_23");
		}
		salePeigenCount = 0;
		isSalePeigen = false;
	}

	private IEnumerator logicKele()
	{
		yield return new WaitForSeconds(10f);
		if (saleKeleCount >= 2)
		{
			TaskShop.updateChapterTask("0_24");
		}
		saleKeleCount = 0;
		isSaleKele = false;
	}

	private IEnumerator logicPopcorn()
	{
		yield return new WaitForSeconds(5f);
		if (salePopcornCount >= 2)
		{
			TaskShop.updateChapterTask("0_25");
		}
		salePopcornCount = 0;
		isSalePopcorn = false;
	}

	/// <summary>
	/// A sanmingzhi sale counts toward salePeigenCount. The first sale of a type sets its flag and
	/// opens its window, and later sales only add to the count until the coroutine clears the flag.
	/// For example, sales at 0 s and 4 s give a count of 2 when logicPeigen checks at 6 s.
	/// </summary>
	private void onSale(FoodItemControl.FoodType type)
	{
		switch (type)
		{
		case FoodItemControl.FoodType.sanmingzhi:
			salePeigenCount++;
			if (!isSalePeigen)
			{
				isSalePeigen = true;
				StartCoroutine(logicPeigen());
			}
			break;
		case FoodItemControl.FoodType.wanzi:
			saleWanziCount++;
			if (!isSaleWanzi)
			{
				isSaleWanzi = true;
				StartCoroutine(logicWanzi());
			}
			break;
		case FoodItemControl.FoodType.baomihua:
			salePopcornCount++;
			if (!isSalePopcorn)
			{
				isSalePopcorn = true;
				StartCoroutine(logicPopcorn());
			}
			break;
		case FoodItemControl.FoodType.kele:
			saleKeleCount++;
			if (!isSaleKele)
			{
				isSaleKele = true;
				StartCoroutine(logicKele());
			}
			break;
		}
	}
}
