/*
 * Keeps a board's build state in flags and in per-type step arrays. setState applies a dropped
 * topping, and setEnterBig runs the same checks only to enlarge the board as a hover preview. The
 * topping drag code calls both on the board that enter registered. The board's own drag serves a
 * finished sushi through a plate's setState or charges for it at the bin. resetData clears every
 * flag, image and step, and it runs at Start, after a serve and after a bin drop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One sushi board. Rice comes first, then a single sushi type chosen by the first fish, and the
/// built sushi is dragged to a plate or the bin. The static instance is the last board to wake, and
/// the drag code reads tempShop5SushiMake from it, where each board's enter puts itself.
/// </summary>
public class Shop5SushiMakeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several boards it holds whichever woke last; enter and exit write
    /// through it.
    /// </summary>
    public static Shop5SushiMakeManager instance;
    [HideInInspector]
    public Shop5SushiMakeManager tempShop5SushiMake;//外部读取的
    [HideInInspector]
    public AccessoriesSushiControl tempEnterAccessorSushiItem;
    [HideInInspector]
    public Shop5SushiType sushiType = Shop5SushiType.none;//这个代表类型,决定了怎么存的辅料
    public FoodItemControl.FoodType foodType;
    public RectTransform mRectTransform;
    PolygonCollider2D mPoly;
    public ShopUpgradeData myRiceData;
    /// <summary>
    /// Upgrade level of the rice, read once in Start and used to index the rice price at the bin.
    /// </summary>
    int riceLv;
    [HideInInspector]
    public bool isDone;//一份寿司完成
    [HideInInspector]
    public bool isBurned;
    /// <summary>
    /// True once rice is on the board; every other topping needs it.
    /// </summary>
    [HideInInspector]
    public bool myBaseState;
    /// <summary>
    /// True once jiemo is added. Sanwenyu and Jinaqiangyu need it, and Zhangyu, Qingyu, Manyu,
    /// zicai and danhuangjiang are refused while it is set.
    /// </summary>
    [HideInInspector]
    public bool myJiemoState;
    [HideInInspector]
    public bool isManyuZuheDone;//一份寿司完成
    /// <summary>
    /// Indexed first by (int)Shop5SushiType and then by step, so it needs a row for each type value
    /// used. zicai and danhuangjiang write into the row of the fish type already chosen.
    /// </summary>
    public MyBoolList[] stepState;
    public GameObject img_rice;
    public GameObject img_jiemo;
    public GameObject img_manyu_cooked;
    public GameObject img_manyu_burnt;
    /// <summary>
    /// Laid out like stepState, with one image for each type and step.
    /// </summary>
    public MyGameObjectList[] img_shousi;
    public GameObject eff_manyuMake;
    public GameObject eff_manyuBurnt;
    bool isDrag;

    void Awake()
    {
        instance = this;
        mPoly = GetComponent<PolygonCollider2D>();

    }

    void Start()
    {
        riceLv = GameBean.getShopBean().shopUpgradeList_lv[myRiceData.key];
        resetData();
    }

    public void touchDown()
    {
        mPoly.enabled = false;
        // As with toppings, the guide keeps the board in place and moves on only at its pick-up
        // steps.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 9 || GuideManange.guide5Index == 23 || GuideManange.guide5Index == 34)
                {
                    GuideShop5.instance.nextStep();
                }
            }

        }
        else
        {
            GameManager.instance.tempGameobject = gameObject;
            mRectTransform.SetParent(GameManager.instance.mCanvas.transform);


        }
        // Scales by 1.2 on each press; resetPoint puts it and mRectTransform back to one.
        transform.localScale = transform.localScale * 1.2f;
        isDrag = true;

    }

    public void touchUp()
    {
        // Only a finished sushi can be served, and only to a hovered plate.
        if (isDone && GameManager.instance.tempEnterFoodPlate != null)
        {
            // A shop_plate accepts any board: the board takes on the plate's type, so the type
            // check below passes.
            if (GameManager.instance.tempEnterFoodPlate.foodType == FoodItemControl.FoodType.shop_plate)
            {
                foodType = GameManager.instance.tempEnterFoodPlate.foodType;
            }
            // The plate receives the sushi type as its state, and the board is cleared on success.
            if (GameManager.instance.tempEnterFoodPlate.foodType == foodType &&
                GameManager.instance.tempEnterFoodPlate.setState((int)sushiType))
            {
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 4)
                    {
                        if (GuideManange.guide5Index == 10 || GuideManange.guide5Index == 24 || GuideManange.guide5Index == 35)
                        {
                            GuideShop5.instance.nextStep();
                        }
                    }
                }
                resetData();
            }


        }
        // Only a board with rice on it is charged at the bin (a serve has already cleared it); the
        // charge is half the rice price at the current level.
        if (GameManager.instance.tempRubbish && myBaseState)
        {
            GameManager.instance.tempRubbish.reduceGold(myRiceData.price[riceLv] / 2);
            resetData();
        }
        resetPoint();
    }

    /// <summary>
    /// Called when the pointer enters this board; toppings find their target through the shared
    /// instance's tempShop5SushiMake.
    /// </summary>
    public void enter()
    {
        instance.tempShop5SushiMake = this;
    }

    public void exit()
    {
        // Clears the target and the hover scale.
        instance.tempShop5SushiMake = null;
        setEnterBig(false, 0, Shop5SushiType.none);

    }

    void updatePoint()
    {
        Vector2 localPoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(mRectTransform.parent as RectTransform
            , Input.mousePosition, GameManager.instance.mCamera, out localPoint))
        {
            mRectTransform.anchoredPosition = localPoint;
        }

        // Enlarges a matching plate as a preview while a finished sushi is dragged over it.
        if (isDone && GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType)
        {
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, (int)sushiType);
        }
    }

    /// <summary>
    /// Restores parent, scale and position of both this object and mRectTransform, and clears the
    /// shared drag object.
    /// </summary>
    void resetPoint()
    {
        mPoly.enabled = true;
        mRectTransform.SetParent(transform);
        mRectTransform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
        transform.localScale = Vector3.one;
        GameManager.instance.tempGameobject = null;
        isDrag = false;
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {

                if (GuideManange.guide5Index == 10 || GuideManange.guide5Index == 24 || GuideManange.guide5Index == 35)
                {
                    GuideShop5.instance.backStep();
                }
            }
        }
    }

    private void Update()
    {
        if (isDrag)
        {
            updatePoint();
        }
    }


    /// <summary>
    /// Follows setState's acceptance rules without changing any state. It sets scale 1.2 when the
    /// topping would add something and otherwise leaves the scale as it is; a false isEnter
    /// restores scale one.
    /// </summary>
    public void setEnterBig(bool isEnter, int state, Shop5SushiType type)
    {
        if (isEnter)
        {
            // Rice previews only on an empty board.
            if (type == Shop5SushiType.none)
            {
                if (myBaseState)
                {
                    return;
                }
                transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                // Any other topping needs rice, and jiemo can be added only once.
                if (!myBaseState) return;
                if (type == Shop5SushiType.jiemo)
                {
                    if (myJiemoState)
                    {
                        return;
                    }
                }
            }

            switch (type)
            {
                default:
                    break;
                // Jiemo is refused once a sushi type has been chosen.
                case Shop5SushiType.jiemo:
                    if (sushiType != Shop5SushiType.none)
                    {
                        return;
                    }
                    if (!myJiemoState)
                    {
                        transform.localScale = Vector3.one * 1.2f;
                    }
                    break;
                // These two need jiemo and cannot mix with another chosen type.
                case Shop5SushiType.Sanwenyu:
                case Shop5SushiType.Jinaqiangyu:
                    if (sushiType != Shop5SushiType.none && sushiType != type)
                    {
                        return;
                    }
                    if (!myJiemoState)
                    {
                        return;
                    }
                    if (!stepState[(int)type].value[state])
                    {
                        transform.localScale = Vector3.one * 1.2f;
                    }
                    break;
                // These fish need a board without jiemo, and a step that is already filled shows
                // no preview.
                case Shop5SushiType.Zhangyu:
                case Shop5SushiType.Qingyu:
                case Shop5SushiType.Manyu:
                    if (sushiType != Shop5SushiType.none && sushiType != type)
                    {
                        return;
                    }
                    if (myJiemoState)
                    {
                        return;
                    }
                    if (stepState[(int)type].value[state])
                    {
                        return;
                    }
                    if (!stepState[(int)type].value[state])
                    {
                        transform.localScale = Vector3.one * 1.2f;
                    }
                    break;
                // zicai applies only to Zhangyu or Qingyu and fills their steps in order: with
                // sushiType Qingyu and state 2, stepState[Qingyu].value[1] must already be set.
                case Shop5SushiType.zicai:
                    if (sushiType == Shop5SushiType.none)
                    {
                        return;
                    }
                    if (sushiType != Shop5SushiType.Zhangyu && sushiType != Shop5SushiType.Qingyu)
                    {
                        return;
                    }
                    if (state != 0 && !stepState[(int)sushiType].value[state - 1])
                    {
                        return;
                    }
                    if (!stepState[(int)sushiType].value[state])
                    {
                        transform.localScale = Vector3.one * 1.2f;
                    }
                    break;
                // danhuangjiang follows the same in-order rule, but only for Manyu.
                case Shop5SushiType.danhuangjiang:
                    if (sushiType == Shop5SushiType.none)
                    {
                        return;
                    }
                    if (sushiType != Shop5SushiType.Manyu)
                    {
                        return;
                    }
                    if (state != 0 && !stepState[(int)sushiType].value[state - 1])
                    {
                        return;
                    }
                    if (!stepState[(int)sushiType].value[state])
                    {
                        transform.localScale = Vector3.one * 1.2f;
                    }
                    break;
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Applies a dropped topping and returns whether the board accepts it; the drag code refunds
    /// the topping on false. true can also come back with nothing changed, for example when the
    /// step is already set.
    /// </summary>
    public bool setState(int state, Shop5SushiType type)
    {
        // Rice is the first layer and can be added only once.
        if (type == Shop5SushiType.none)
        {
            if (myBaseState) return false;
            myBaseState = true;
            img_rice.SetActive(true);
            setEnterBig(false, 0, Shop5SushiType.none);
            return true;

        }
        else
        {
            if (!myBaseState) return false;
            if (type == Shop5SushiType.jiemo)
            {
                if (myJiemoState)
                {
                    return false;
                }
            }
        }


        switch (type)
        {
            default:
                break;
            // Jiemo goes on rice before any type is chosen.
            case Shop5SushiType.jiemo:
                if (sushiType != Shop5SushiType.none)
                {
                    return false;
                }
                myJiemoState = true;
                img_jiemo.SetActive(true);
                setEnterBig(false, 0, Shop5SushiType.none);
                break;
            // Sanwenyu and Jinaqiangyu fix the type and finish the sushi in a single step.
            case Shop5SushiType.Sanwenyu:
            case Shop5SushiType.Jinaqiangyu:
                if (sushiType != Shop5SushiType.none && sushiType != type)
                {
                    return false;
                }
                if (!myJiemoState)
                {
                    return false;
                }
                if (!stepState[(int)type].value[state])
                {
                    stepState[(int)type].value[state] = true;
                    img_shousi[(int)type].value[state].SetActive(true);
                    sushiType = type;
                    setEnterBig(false, 0, Shop5SushiType.none);
                    isDone = true;
                }

                break;
            // zicai adds the next step to a Zhangyu or Qingyu row and marks the sushi done.
            // Dropping it on a step that is already filled still marks it done and returns true.
            case Shop5SushiType.zicai:
                if (sushiType == Shop5SushiType.none)
                {
                    return false;
                }
                if (sushiType != Shop5SushiType.Zhangyu && sushiType != Shop5SushiType.Qingyu || myJiemoState)
                {
                    return false;
                }
                if (state != 0 && !stepState[(int)sushiType].value[state - 1])
                {
                    return false;
                }
                if (!stepState[(int)sushiType].value[state])
                {
                    stepState[(int)sushiType].value[state] = true;
                    img_shousi[(int)sushiType].value[state].SetActive(true);
                    setEnterBig(false, 0, Shop5SushiType.none);
                }
                if (type == Shop5SushiType.zicai)
                {
                    isDone = true;
                }

                break;
            // danhuangjiang does the same for Manyu, but it sets isManyuZuheDone rather than
            // isDone.
            case Shop5SushiType.danhuangjiang:
                if (sushiType == Shop5SushiType.none)
                {
                    return false;
                }
                if (sushiType != Shop5SushiType.Manyu || myJiemoState)
                {
                    return false;
                }
                if (state != 0 && !stepState[(int)sushiType].value[state - 1])
                {
                    return false;
                }
                if (!stepState[(int)sushiType].value[state])
                {
                    stepState[(int)sushiType].value[state] = true;
                    img_shousi[(int)sushiType].value[state].SetActive(true);
                    setEnterBig(false, 0, Shop5SushiType.none);
                }
                if (type == Shop5SushiType.danhuangjiang)
                {
                    isManyuZuheDone = true;
                }


                break;
            // The first fish picks the type. Once a type is set, another fish of the same type
            // returns true without adding a step, and these fish do not set isDone.
            case Shop5SushiType.Zhangyu:
            case Shop5SushiType.Qingyu:
            case Shop5SushiType.Manyu:
                if (sushiType != Shop5SushiType.none && sushiType != type)
                {
                    return false;
                }
                if (myJiemoState)
                {
                    return false;
                }
                if (sushiType == Shop5SushiType.none && !stepState[(int)type].value[state])
                {
                    stepState[(int)type].value[state] = true;
                    img_shousi[(int)type].value[state].SetActive(true);
                    sushiType = type;
                    setEnterBig(false, 0, Shop5SushiType.none);
                }

                break;
        }
        return true;
    }

    /// <summary>
    /// Hides all step images and both Manyu images. State 1 then shows the cooked image with its
    /// effect and updates a chapter task, and state 2 shows the burnt image and its effect; any
    /// other state leaves them all hidden. No flags change here.
    /// </summary>
    public void setManyuState(int state)
    {
        for (int i = 0; i < img_shousi.Length; i++)
        {
            for (int j = 0; j < img_shousi[i].value.Length; j++)
            {
                img_shousi[i].value[j].SetActive(false);
            }
        }
        img_manyu_burnt.SetActive(false);
        img_manyu_cooked.SetActive(false);
        if (state == 1)
        {
            TaskShop.updateChapterTask("4_8", 1, false);
            img_manyu_cooked.SetActive(true);
            eff_manyuMake.SetActive(true);
        }

        else if (state == 2)
        {
            img_manyu_burnt.SetActive(true);
            eff_manyuBurnt.SetActive(true);
        }
    }

    /// <summary>
    /// Rice, jiemo, the type and all steps are cleared, so the board accepts rice again.
    /// </summary>
    public void resetData()
    {
        sushiType = Shop5SushiType.none;
        isDone = false;
        isBurned = false;
        isManyuZuheDone = false;//一份寿司完成
        myBaseState = false;
        myJiemoState = false;
        img_rice.SetActive(false);
        img_jiemo.SetActive(false);
        img_manyu_burnt.SetActive(false);
        img_manyu_cooked.SetActive(false);
        eff_manyuMake.SetActive(false);
        eff_manyuBurnt.SetActive(false);

        for (int i = 0; i < img_shousi.Length; i++)
        {
            for (int j = 0; j < img_shousi[i].value.Length; j++)
            {
                img_shousi[i].value[j].SetActive(false);
            }
        }

        for (int i = 0; i < stepState.Length; i++)
        {
            for (int j = 0; j < stepState[i].value.Length; j++)
            {
                stepState[i].value[j] = false;
            }
        }
    }

}
