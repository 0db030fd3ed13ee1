/*
 * Builds the second shop's work area from stored upgrade levels and runs its food spawners and
 * timed sale tasks. init shows counter slots, barbecue machines and sausage machines up to each
 * current level's useNum, once shop progress reaches that unlock level. It then swaps each rack
 * for its effect object when the paired machine is active. creatPlant, createBbq and createSausage
 * fill the first free slot with a new instance, and some of them advance the tutorial. onSale is
 * subscribed to GameManager.onSaleFood and counts sales per type. The first sale of a type opens a
 * timed window, and when it ends the chapter task is reported if the count met its threshold; then
 * the count resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shop2MakeFoodManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake so other components can reach the current manager.
    /// </summary>
    public static Shop2MakeFoodManager instance;

    public GameObject guide_camera;

    public GameObject[] group_kaorou;
    public GameObject[] group_xiangchang;

    public GameObject[] group_kourouEff;
    public GameObject[] group_kaochangEff;

    [Space(10)]
    public ShopUpgradeData data_canwei;
    public GameObject[] group_canwei;
    public GameObject[] group_suo;
    public GameObject pd_plant;
    public AudioClip sfx_box_appear;

    [Space(10)]
    public ShopUpgradeData data_bbqM;
    public GameObject pb_bbq_sheng;
    public GameObject[] group_bbqM;

    [Space(10)]
    public ShopUpgradeData data_sausageM;
    public GameObject pb_sausage_sheng;
    public GameObject[] group_sausageM;


    /// <summary>
    /// Each flag allows one pending window coroutine per food type.
    /// </summary>
    private bool isSaleChip = false;
    private bool isSaleKaorou = false;
    private bool isSaleBeer = false;
    private bool isSaleShenghao = false;

    [HideInInspector]
    public static int saleChipCount;
    [HideInInspector]
    public static int saleKaorouCount;
    [HideInInspector]
    public static int saleBeerCount;
    [HideInInspector]
    public static int saleShenghaoCount;

    public Transform guide_panziR;
    public Transform guide_kaorouR;
    public Transform guide_kaoroujiangR;
    public Transform guide_kaoroujiangShaozi;

    public Transform guide_chipM;


    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        GameManager.onSaleFood += onSale;
        init();
    }

    void OnDestroy()
    {
        GameManager.onSaleFood -= onSale;
        // Stops any open windows so no task is reported after the manager is gone.
        StopAllCoroutines();
    }

    void init()
    {

        saleChipCount = 0;
        saleKaorouCount = 0;
        saleBeerCount = 0;
        saleShenghaoCount = 0;

        guide_camera.SetActive(true);

        //台面
        for (int i = 0; i < group_canwei.Length; i++)
        {
            group_canwei[i].SetActive(false);
            // For example, if useNum at the current level is 4, slots 0–3 are shown and the rest
            // hidden. All are hidden while progress is below unlockLevel.
            if (i < data_canwei.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei.key]] && GameBean.getShopBean().getOpenProgress() >= data_canwei.unlockLevel)
            {
                group_canwei[i].SetActive(true);
            }
        }
        //加锁
        for (int i = 0; i < data_canwei.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei.key]] / 2 - 1; i++)
        {
            group_suo[i].SetActive(false);
        }

        //烤肉机
        for (int i = 0; i < group_bbqM.Length; i++)
        {
            group_bbqM[i].SetActive(false);
            if (i < data_bbqM.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_bbqM.key]] && GameBean.getShopBean().getOpenProgress() >= data_bbqM.unlockLevel)
            {
                group_bbqM[i].SetActive(true);
            }
        }

        //香肠机
        for (int i = 0; i < group_sausageM.Length; i++)
        {
            group_sausageM[i].SetActive(false);
            if (i < data_sausageM.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_sausageM.key]] && GameBean.getShopBean().getOpenProgress() >= data_sausageM.unlockLevel)
            {
                group_sausageM[i].SetActive(true);
            }
        }

        //烤肉架
        for (int i = 0; i < group_kaorou.Length; i++)
        {
            // Rack i is paired with machine i+1, so machine 0 has no rack. group_bbqM must be
            // longer than group_kaorou. If group_bbqM[1] is active, rack 0 is hidden and effect 0
            // shown.
            if (group_bbqM[i + 1].activeSelf)
            {
                group_kaorou[i].SetActive(false);
                group_kourouEff[i].SetActive(true);
            }
            else
            {
                group_kaorou[i].SetActive(true);
                group_kourouEff[i].SetActive(false);
            }
        }

        for (int i = 0; i < group_xiangchang.Length; i++)
        {
            // Sausage racks pair with the machine at the same index.
            if (group_sausageM[i].activeSelf)
            {
                group_xiangchang[i].SetActive(false);
                group_kaochangEff[i].SetActive(true);
            }
            else
            {
                group_xiangchang[i].SetActive(true);
                group_kaochangEff[i].SetActive(false);
            }
        }
    }

    public void creatPlant()
    {
        for (int i = 0; i < group_canwei.Length; i++)
        {
            // A slot must be active and empty; a plate still on it blocks it. With no free slot,
            // nothing spawns and no sound plays.
            if (group_canwei[i].activeSelf && group_canwei[i].transform.childCount == 0)
            {
                GameObject plate = Instantiate(pd_plant);
                plate.transform.SetParent(group_canwei[i].transform);
                plate.transform.localScale = Vector3.one;
                plate.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_box_appear);
                }

                // At tutorial step 1 the guide receives the new plate before advancing.
                if (GuideManange.isDoGuide && GuideManange.guide2Index == 1)
                {
                    GuideShop2.instance.trans_panzi = plate.transform;
                    GuideShop2.instance.nextStep();
                }

                break;
            }
        }
    }

    public void createBbq()
    {
        // Read on every call, so the current stored level sets the cooking time.
        int lv = GameBean.getShopBean().shopUpgradeList_lv[data_bbqM.key];

        for (int i = 0; i < group_bbqM.Length; i++)
        {
            // The first machine with no child gets the new food.
            if (group_bbqM[i].transform.childCount == 0)
            {
                GameObject food = Instantiate(pb_bbq_sheng);
                food.transform.SetParent(group_bbqM[i].transform);
                food.transform.localScale = Vector3.one;
                food.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                // The cooking time for the level is handed to the food's own timer.
                food.GetComponent<FoodItemControl>().setTime(data_bbqM.makeTime[lv]);

                if (GuideManange.isDoGuide && GuideManange.guide2Index == 2)
                {
                    GuideShop2.instance.nextStep();
                }

                break;
            }
        }
    }

    public void createSausage()
    {
        int lv = GameBean.getShopBean().shopUpgradeList_lv[data_sausageM.key];

        for (int i = 0; i < group_sausageM.Length; i++)
        {
            if (group_sausageM[i].transform.childCount == 0)
            {
                GameObject food = Instantiate(pb_sausage_sheng);
                food.transform.SetParent(group_sausageM[i].transform);
                food.transform.localScale = Vector3.one;
                food.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                // Same as createBbq, but without a tutorial step.
                food.GetComponent<FoodItemControl>().setTime(data_sausageM.makeTime[lv]);

                break;
            }
        }
    }







    IEnumerator logicChips()
    {
        // The window opens at the first chip sale: two chips sold within 10 seconds report task
        // "1_19" once.
        yield return new WaitForSeconds(1 * 10);
        if (saleChipCount >= 2)
        {
            TaskShop.updateChapterTask("1_19", 1);
        }
        // Reset whether or not the task was met, so each window is counted on its own and the next
        // sale opens a new one.
        saleChipCount = 0;
        isSaleChip = false;
    }

    IEnumerator logicRouchuan()
    {
        // Needs three sales within 6 seconds.
        yield return new WaitForSeconds(1 * 6);
        if (saleKaorouCount >= 3)
        {
            TaskShop.updateChapterTask("1_20", 1);
        }
        saleKaorouCount = 0;
        isSaleKaorou = false;
    }

    IEnumerator logicBeer()
    {
        yield return new WaitForSeconds(1 * 10);
        if (saleBeerCount >= 3)
        {
            TaskShop.updateChapterTask("1_21", 1);
        }
        saleBeerCount = 0;
        isSaleBeer = false;
    }

    IEnumerator logicShenghao()
    {
        // Needs three sales within 5 seconds.
        yield return new WaitForSeconds(1 * 5);
        if (saleShenghaoCount >= 3)
        {
            TaskShop.updateChapterTask("1_22", 1);
        }
        saleShenghaoCount = 0;
        isSaleShenghao = false;
    }

    void onSale(FoodItemControl.FoodType type)
    {
        // Other food types are ignored.
        switch (type)
        {
            case FoodItemControl.FoodType.shop2_chip:
                {
                    saleChipCount++;
                    if (!isSaleChip)
                    {
                        isSaleChip = true;
                        StartCoroutine(logicChips());
                    }
                }
                break;
            // shop_plate sales count toward saleKaorouCount.
            case FoodItemControl.FoodType.shop_plate:
                {
                    saleKaorouCount++;
                    if (!isSaleKaorou)
                    {
                        isSaleKaorou = true;
                        StartCoroutine(logicRouchuan());
                    }
                }
                break;
            case FoodItemControl.FoodType.shop2_beer:
                {
                    saleBeerCount++;
                    if (!isSaleBeer)
                    {
                        isSaleBeer = true;
                        StartCoroutine(logicBeer());
                    }
                }
                break;
            case FoodItemControl.FoodType.shop2_shenghao:
                {
                    saleShenghaoCount++;
                    if (!isSaleShenghao)
                    {
                        isSaleShenghao = true;
                        StartCoroutine(logicShenghao());
                    }
                }
                break;

        }
    }

}
