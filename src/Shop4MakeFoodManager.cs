/*
 * Sets up the shop's wrap-box and noodle-bowl slots from upgrade levels and unlock progress,
 * places a new item in the first empty slot on request, and counts sales of three foods to advance
 * chapter tasks. Start subscribes onSale to GameManager.onSaleFood and then calls init. Each sale
 * of a counted type increments a static counter. If no window is open for that type, the sale also
 * starts a coroutine that checks the count when the window ends and then resets it. Awake sets the
 * static instance.
 */
using System.Collections;
using UnityEngine;

public class Shop4MakeFoodManager : MonoBehaviour
{
    public static Shop4MakeFoodManager instance;
    public GameObject guide_camera;
    public GameObject view_suo_mian;
    [Space(10)]
    public ShopUpgradeData data_canwei_juanbing;
    public GameObject[] group_canwei_juanbing;
    public GameObject[] group_canweiSuo_juanbing;
    public GameObject pd_juanbing;
    public AudioClip sfx_box_appear;

    [Space(10)]
    public ShopUpgradeData data_canwei_mian;
    public ShopUpgradeData data_mian;

    public GameObject[] group_canwei_mian;
    public GameObject[] group_canweiSuo_mian;
    public GameObject pd_mian;
    public AudioClip sfx_bowl_appear;
    /// <summary>
    /// True while a sales window for that food is open, so further sales only add to the count
    /// instead of starting another coroutine.
    /// </summary>
    bool isSaleJuanbing;
    bool isSaleTanghulu;
    bool isSaleTea;

    /// <summary>
    /// Static, so these counters outlive this component; init sets them back to zero.
    /// </summary>
    [HideInInspector] public static int saleJuanbingCount;
    [HideInInspector] public static int saleTanghuluCount;
    [HideInInspector] public static int saleTeaCount;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GameManager.onSaleFood += onSale;
        init();
    }

    /// <summary>
    /// Unsubscribes from the static sale event and stops any open windows, so no task update runs
    /// after destruction.
    /// </summary>
    void OnDestroy()
    {
        GameManager.onSaleFood -= onSale;
        StopAllCoroutines();
    }

    void init()
    {
        saleJuanbingCount = 0;
        saleTeaCount = 0;
        saleTanghuluCount = 0;

        // A slot is shown only when its index is below the slot count for the current upgrade
        // level and the shop has reached the unlock level; with useNum 2, slots 0 and 1 show and
        // the rest stay hidden.
        for (int ii = 0; ii < group_canwei_juanbing.Length; ii++)
        {
            group_canwei_juanbing[ii].SetActive(false);
            if (ii < data_canwei_juanbing.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_juanbing.key]] && GameBean.getShopBean().getOpenProgress() >= data_canwei_juanbing.unlockLevel)
            {
                group_canwei_juanbing[ii].SetActive(true);
            }
        }

        // Hides the first useNum - 1 lock overlays, e.g. useNum 3 hides overlays 0 and 1, and
        // useNum 1 hides none. This runs whether or not the slots are unlocked.
        for (int ii = 0; ii < data_canwei_juanbing.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_juanbing.key]] - 1; ii++)
        {
            group_canweiSuo_juanbing[ii].SetActive(false);
        }

        //判断出卷饼是否解锁主菜
        if (GameBean.getShopBean().getOpenProgress() < data_mian.unlockLevel)
        {
            // Hides view_suo_mian while progress is below the noodle unlock level.
            view_suo_mian.SetActive(false);
        }

        //判断出卷饼是否解锁了 需要放面的地方
        if (GameBean.getShopBean().getOpenProgress() >= data_canwei_mian.unlockLevel)
        {
            // Uses the same sizing rule as the wrap-box slots, but only once the bowl slots are
            // unlocked; below that level the slots keep their inspector state.
            for (int ii = 0; ii < group_canwei_mian.Length; ii++)
            {
                group_canwei_mian[ii].SetActive(false);
                if (ii < data_canwei_mian.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_mian.key]])
                {
                    group_canwei_mian[ii].SetActive(true);
                }
            }

            for (int ii = 0; ii < data_canwei_mian.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_canwei_mian.key]] - 1; ii++)
            {
                group_canweiSuo_mian[ii].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places one new wrap box in the first shown slot that has no child. If every shown slot is
    /// occupied, nothing is created.
    /// </summary>
    public void spawnJianbing()
    {
        for (int ii = 0; ii < group_canwei_juanbing.Length; ii++)
        {
            if (group_canwei_juanbing[ii].activeSelf)
            {
                if (group_canwei_juanbing[ii].transform.childCount == 0)
                {
                    GameObject mOb = Instantiate(pd_juanbing);
                    mOb.transform.SetParent(group_canwei_juanbing[ii].transform);
                    mOb.transform.localScale = Vector3.one;
                    // A zero anchored position after reparenting centres the box on its slot.
                    mOb.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(sfx_box_appear);
                    }

                    // At guide step 1 the new box is handed to the guide before the guide
                    // advances.
                    if (GuideManange.isDoGuide && GuideManange.guide4Index == 1)
                    {
                        GuideShop4.instance.guide_box = mOb.transform;
                        GuideShop4.instance.nextStep();
                    }
                    break;
                }
            }
        }
    }

    public void spawnZhajiangmian()
    {
        for (int ii = 0; ii < group_canwei_mian.Length; ii++)
        {
            if (group_canwei_mian[ii].activeSelf)
            {
                if (group_canwei_mian[ii].transform.childCount == 0)
                {
                    GameObject mOb = Instantiate(pd_mian);
                    mOb.transform.SetParent(group_canwei_mian[ii].transform);
                    mOb.transform.localScale = Vector3.one;
                    mOb.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(sfx_bowl_appear);
                    }

                    if (GuideManange.isDoGuide && GuideManange.guide4Index == 11)
                    {
                        GuideShop4.instance.guide_wan = mOb.transform;
                        GuideShop4.instance.nextStep();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Tutorial only: always uses slot 0 without checking whether it is free, and sets the bowl to
    /// state 0 before the guide takes it.
    /// </summary>
    public void creatZhajiangmianForGuide()
    {
        GameObject mOb = Instantiate(pd_mian);
        mOb.transform.SetParent(group_canwei_mian[0].transform);
        mOb.transform.localScale = Vector3.one;
        mOb.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        FoodPlate4Control mControl = mOb.GetComponent<FoodPlate4Control>();
        mControl.setState(0);

        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(sfx_bowl_appear);
        }

        GuideShop4.instance.guide_wan = mOb.transform;
    }

    /// <summary>
    /// Closes the 8-second window opened by the first wrap sale. With 4 or more sales inside it,
    /// e.g. sales at 0, 2, 5 and 7 seconds, task 3_10 advances once. The count and flag then reset,
    /// so the next sale opens a new window.
    /// </summary>
    IEnumerator logicJuanbing()
    {
        yield return new WaitForSeconds(8f);
        if (saleJuanbingCount >= 4)
        {
            TaskShop.updateChapterTask("3_10", 1, false);
        }
        saleJuanbingCount = 0;
        isSaleJuanbing = false;
    }

    /// <summary>
    /// Same pattern, with a 5-second window and a threshold of 3, for task 3_11.
    /// </summary>
    IEnumerator logicTanghulu()
    {
        yield return new WaitForSeconds(5f);
        if (saleTanghuluCount >= 3)
        {
            TaskShop.updateChapterTask("3_11", 1, false);
        }
        saleTanghuluCount = 0;
        isSaleTanghulu = false;
    }

    /// <summary>
    /// Same 5-second window and threshold of 3, for task 3_12.
    /// </summary>
    IEnumerator logicTea()
    {
        yield return new WaitForSeconds(5f);
        if (saleTeaCount >= 3)
        {
            TaskShop.updateChapterTask("3_12", 1, false);
        }
        saleTeaCount = 0;
        isSaleTea = false;
    }

    /// <summary>
    /// Food types other than these three are ignored.
    /// </summary>
    void onSale(FoodItemControl.FoodType type)
    {
        switch (type)
        {
            case FoodItemControl.FoodType.shop4_jianbing:
                saleJuanbingCount++;
                if (!isSaleJuanbing)
                {
                    isSaleJuanbing = true;
                    StartCoroutine(logicJuanbing());
                }
                break;
            case FoodItemControl.FoodType.shop4_tanghulu:
                saleTanghuluCount++;
                if (!isSaleTanghulu)
                {
                    isSaleTanghulu = true;
                    StartCoroutine(logicTanghulu());
                }
                break;
            case FoodItemControl.FoodType.shop4_tea:
                saleTeaCount++;
                if (!isSaleTea)
                {
                    isSaleTea = true;
                    StartCoroutine(logicTea());
                }
                break;
        }
    }
}
