/*
 * Builds the third shop's counters and runs its ice box spawner and timed sale tasks. init shows
 * counter slots up to the current upgrade level's useNum, once shop progress reaches the unlock
 * level. creatIceBox places a new box in the first active empty slot, and creatIceCreamForGuide
 * builds a pre-filled box for the tutorial. onSale is subscribed to GameManager.onSaleFood and
 * counts sales per group, with all three candy colours sharing one counter. Each group's first
 * sale opens a timed window, after which the task is reported if the count reached its threshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shop3MakeFoodManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other components can reach the current manager.
    /// </summary>
    public static Shop3MakeFoodManager instance;

    public GameObject guide_camera;

    [Space(10)]
    public ShopUpgradeData data_canwei;
    public GameObject[] group_canwei;
    public GameObject[] group_canweiSuo;
    public GameObject pd_iceBox;
    public AudioClip sfx_box_appear;


    /// <summary>
    /// Each flag allows one pending window coroutine per group.
    /// </summary>
    private bool isSaleIceCream = false;
    private bool isSaleCandy = false;
    private bool isSaleOrange = false;

    [HideInInspector]
    public static int saleIceCreamCount;
    [HideInInspector]
    public static int saleOrangeCount;
    [HideInInspector]
    public static int saleCandyCount;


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

        saleIceCreamCount = 0;
        saleOrangeCount = 0;
        saleCandyCount = 0;

        guide_camera.SetActive(true);

        //台面
        for (int i = 0; i < group_canwei.Length; i++)
        {
            group_canwei[i].SetActive(false);
            // For example, useNum 3 shows slots 0–2, provided progress has reached unlockLevel.
            if (i < data_canwei.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei.key]] && GameBean.getShopBean().getOpenProgress() >= data_canwei.unlockLevel)
            {
                group_canwei[i].SetActive(true);
            }
        }
        //加锁
        for (int i = 0; i < data_canwei.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei.key]] - 1; i++)
        {
            group_canweiSuo[i].SetActive(false);
        }
    }

    //生成一个台面
    public void creatIceBox()
    {
        for (int i = 0; i < group_canwei.Length; i++)
        {
            // A slot must be active and empty. With no free slot, nothing spawns and no sound
            // plays.
            if (group_canwei[i].activeSelf && group_canwei[i].transform.childCount == 0)
            {
                GameObject iceBox = Instantiate(pd_iceBox);
                iceBox.transform.SetParent(group_canwei[i].transform);
                iceBox.transform.localScale = Vector3.one;
                iceBox.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_box_appear);
                }

                // At tutorial step 1 the guide receives the new box before advancing.
                if (GuideManange.isDoGuide && GuideManange.guide3Index == 1)
                {
                    GuideShop3.instance.guide_box = iceBox.transform;
                    GuideShop3.instance.nextStep();
                }

                break;
            }
        }
    }

    public void creatIceCreamForGuide()
    {
        GameObject iceBox = Instantiate(pd_iceBox);
        // Always uses slot 0, whatever it already holds or whether it is active.
        iceBox.transform.SetParent(group_canwei[0].transform);
        iceBox.transform.localScale = Vector3.one;
        iceBox.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        FoodPlateIceCreamControl iceCream = iceBox.GetComponent<FoodPlateIceCreamControl>();
        // Item 0 goes first because Basic plates reject other items until it is set. Item 1 then
        // fills the exclusive 1–4 group.
        iceCream.setState(0);
        iceCream.setState(1);
        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(sfx_box_appear);
        }

        // The guide gets the box as its target but is not advanced here, unlike in creatIceBox.
        GuideShop3.instance.guide_box = iceBox.transform;
    }

    IEnumerator logicIceCream()
    {
        yield return new WaitForSeconds(1 * 10);
        // Needs four ice cream sales within 10 seconds of the first.
        if (saleIceCreamCount >= 4)
        {
            TaskShop.updateChapterTask("2_10", 1);
        }
        saleIceCreamCount = 0;
        isSaleIceCream = false;
    }

    IEnumerator logicCandy()
    {
        // Needs three candy sales, of any colours, within 6 seconds.
        yield return new WaitForSeconds(1 * 6);
        if (saleCandyCount >= 3)
        {
            TaskShop.updateChapterTask("2_11", 1);
        }
        saleCandyCount = 0;
        isSaleCandy = false;
    }

    IEnumerator logicOrange()
    {
        // Needs three orange sales within 10 seconds.
        yield return new WaitForSeconds(1 * 10);
        if (saleOrangeCount >= 3)
        {
            TaskShop.updateChapterTask("2_12", 1);
        }
        saleOrangeCount = 0;
        isSaleOrange = false;
    }

    void onSale(FoodItemControl.FoodType type)
    {
        switch (type)
        {
            case FoodItemControl.FoodType.shop3_IceCream:
                {
                    saleIceCreamCount++;
                    if (!isSaleIceCream)
                    {
                        isSaleIceCream = true;
                        StartCoroutine(logicIceCream());
                    }
                }
                break;
            case FoodItemControl.FoodType.shop3_candy_yellow:
            case FoodItemControl.FoodType.shop3_candy_red:
            case FoodItemControl.FoodType.shop3_candy_purple:
                {
                    // All colours add to one count, so one red, one yellow and one purple within 6
                    // seconds meet the threshold.
                    saleCandyCount++;
                    if (!isSaleCandy)
                    {
                        isSaleCandy = true;
                        StartCoroutine(logicCandy());
                    }
                }
                break;
            case FoodItemControl.FoodType.shop3_orange:
                {
                    saleOrangeCount++;
                    if (!isSaleOrange)
                    {
                        isSaleOrange = true;
                        StartCoroutine(logicOrange());
                    }
                }
                break;
        }
    }
}
