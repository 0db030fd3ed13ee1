/*
 * Sets up two groups of seats, one for pd_shousi plates and one for pd_tianfuluo plates. It shows
 * as many seats as the upgrade level and unlock progress allow, and fills every empty visible seat
 * after a short delay. It also listens to GameManager.onSaleFood and counts sales of three food
 * types in timed windows. When enough sales fall in one window, it reports a chapter task.
 * spawnShousi and spawnTianfuluo can be called again to refill seats emptied since.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shop5MakeFoodManager : MonoBehaviour
{

    public static Shop5MakeFoodManager instance;

    public GameObject guide_camera;
    public GameObject view_suo_tianfuluo;

    [Space(10)]
    public ShopUpgradeData data_canwei_shousi;
    public GameObject[] group_canwei_shousi;
    public GameObject[] group_canweiSuo_shousi;
    public GameObject pd_shousi;
    public AudioClip sfx_box_appear;

    [Space(10)]
    public ShopUpgradeData data_canwei_tianfuluo;
    public ShopUpgradeData data_tianfuluo;
    public GameObject[] group_canwei_tianfuluo;
    public GameObject[] group_canweiSuo_tianfuluo;
    public GameObject pd_tianfuluo;
    public AudioClip sfx_bowl_appear;

    /// <summary>
    /// True while a counting window for that food is open; a sale starts a new window only when
    /// this is false.
    /// </summary>
    bool isSaleShousi;
    bool isSaleTianfuluo;
    bool isSaleQingjiu;

    [HideInInspector]
    int saleShousiCount;
    [HideInInspector]
    int saleTianfuluoCount;
    [HideInInspector]
    int saleQingjiuCount;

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
        StopAllCoroutines();
    }

    void init()
    {
        saleShousiCount = 0;
        saleQingjiuCount = 0;
        saleTianfuluoCount = 0;

        for (int i = 0; i < group_canwei_shousi.Length; i++)
        {
            group_canwei_shousi[i].SetActive(false);
            // A seat shows only when its index is below useNum for the seat upgrade level and the
            // seats are unlocked.
            if (i < data_canwei_shousi.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_shousi.key]] && GameBean.getShopBean().getOpenProgress() >= data_canwei_shousi.unlockLevel)
            {
                group_canwei_shousi[i].SetActive(true);
            }
        }
        // Hides the first useNum - 1 lock objects whatever the unlock progress. With useNum 3,
        // locks 0 and 1 are hidden and the rest keep their scene state.
        for (int i = 0; i < data_canwei_shousi.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_shousi.key]] - 1; i++) {
            group_canweiSuo_shousi[i].SetActive(false);
        }

        if (GameBean.getShopBean().getOpenProgress() < data_tianfuluo.unlockLevel) {
            view_suo_tianfuluo.SetActive(false);
        }
        for (int i = 0; i < group_canwei_tianfuluo.Length; i++)
        {
            group_canwei_tianfuluo[i].SetActive(false);
        }

        // Tianfuluo seats all start hidden and appear, up to their useNum count, only once
        // data_canwei_tianfuluo is unlocked.
        if (GameBean.getShopBean().getOpenProgress() >= data_canwei_tianfuluo.unlockLevel)
        {
            for (int i = 0; i < group_canwei_tianfuluo.Length; i++)
            {
                group_canwei_tianfuluo[i].SetActive(false);
                if (i < data_canwei_tianfuluo.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_tianfuluo.key]])
                {
                    group_canwei_tianfuluo[i].SetActive(true);
                }
            }
            // This hides locks like the sushi seat loop above, but only once the tempura seats are unlocked.
            for (int i = 0; i < data_canwei_tianfuluo.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_tianfuluo.key]] - 1; i++)
            {
                group_canweiSuo_tianfuluo[i].SetActive(false);
            }
        }

        spawnFood();
    }

    public void spawnFood()
    {
        StartCoroutine(AutoSpawnPlate());
    }

    /// <summary>
    /// Waits 0.1 seconds, then waits for any pause to end, before spawning both kinds.
    /// </summary>
    public IEnumerator AutoSpawnPlate()
    {
        yield return new WaitForSeconds(0.1f);
        while (GameHUD.instance.isPauseGame)
        {
            yield return new WaitForEndOfFrame();
        }
        spawnShousi();
        spawnTianfuluo();
    }

    public void spawnShousi()
    {
        for (int i = 0; i < group_canwei_shousi.Length; i++)
        {
            // A seat gets a plate only when it is active and has no children, so repeated calls
            // add plates only to emptied seats.
            if (group_canwei_shousi[i].activeSelf && group_canwei_shousi[i].transform.childCount == 0)
            {
                GameObject pd = Instantiate(pd_shousi);
                pd.transform.SetParent(group_canwei_shousi[i].transform);
                pd.transform.localScale = Vector3.one;
                pd.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_box_appear);
                }

                // The plate in seat 0 is handed to GuideShop5 whenever that guide exists.
                if (GuideShop5.instance && i == 0) {
                    GuideShop5.instance.guide_shousiPanzi = pd.transform;
                }
            }
        }
    }

    public void spawnTianfuluo()
    {


        for (int i = 0; i < group_canwei_tianfuluo.Length; i++)
        {
            if (group_canwei_tianfuluo[i].activeSelf && group_canwei_tianfuluo[i].transform.childCount == 0)
            {
                GameObject pd = Instantiate(pd_tianfuluo);
                pd.transform.SetParent(group_canwei_tianfuluo[i].transform);
                pd.transform.localScale = Vector3.one;
                pd.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_bowl_appear);
                }

                // In chapter 3 guide step 11, the new plate becomes the guide target and the guide
                // advances.
                if (GuideManange.isDoGuide && GameBean.select_chapter == 3 && GuideManange.guide4Index == 11)
                {
                    GuideShop4.instance.guide_wan = pd.transform;
                    GuideShop4.instance.nextStep();
                }
            }
        }
    }

    /// <summary>
    /// Counts shousi sales over the 8 seconds after the first one; 4 or more give chapter task
    /// "4_10" one step. For example, sales at 0, 2, 5 and 7 seconds report, and a fifth sale at 9
    /// seconds opens a new window.
    /// </summary>
    IEnumerator logicShousi()
    {

        yield return new WaitForSeconds(8.0f);
        if (saleShousiCount >= 4)
        {
            TaskShop.updateChapterTask("4_10", 1, false);
        }

        saleShousiCount = 0;
        isSaleShousi = false;

    }

    /// <summary>
    /// Uses the same window logic: 3 qingjiu sales within 4 seconds report task "4_11".
    /// </summary>
    IEnumerator logicQingjiu()
    {

        yield return new WaitForSeconds(4.0f);
        if (saleQingjiuCount >= 3)
        {
            TaskShop.updateChapterTask("4_11", 1, false);
        }

        saleQingjiuCount = 0;
        isSaleQingjiu = false;

    }

    /// <summary>
    /// 3 tianfuluo sales within 5 seconds report task "4_12".
    /// </summary>
    IEnumerator logicTianfuluo()
    {

        yield return new WaitForSeconds(5.0f);
        if (saleTianfuluoCount >= 3)
        {
            TaskShop.updateChapterTask("4_12", 1, false);
        }

        saleTianfuluoCount = 0;
        isSaleTianfuluo = false;

    }

    /// <summary>
    /// Other food types are ignored. Each matching sale adds to its counter first, so the sale that
    /// opens a window counts toward it.
    /// </summary>
    void onSale(FoodItemControl.FoodType type)
    {
        switch (type)
        {
            case FoodItemControl.FoodType.shop5_shousi:
                saleShousiCount++;
                if (!isSaleShousi)
                {
                    isSaleShousi = true;
                    StartCoroutine(logicShousi());
                }
                break;
            case FoodItemControl.FoodType.shop5_tianfuluo:
                saleTianfuluoCount++;
                if (!isSaleTianfuluo)
                {
                    isSaleTianfuluo = true;
                    StartCoroutine(logicTianfuluo());
                }
                break;
            case FoodItemControl.FoodType.shop5_qingjiu:
                saleQingjiuCount++;
                if (!isSaleQingjiu)
                {
                    isSaleQingjiu = true;
                    StartCoroutine(logicQingjiu());
                }
                break;
        }
    }
}
