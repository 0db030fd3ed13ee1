/*
 * A plate gathers ingredients as numbered steps and is dragged to a guest or to the rubbish.
 * stepState marks the filled steps, and img_foods shows one picture per step. Foods fill steps
 * through setState, guest orders are built with setNeedFood, and isMatch compares two plates step
 * by step. Dragging runs through touchDown, drag and touchUp, and resetPoint puts the plate back.
 * Tutorial steps for each chapter are advanced or rolled back along the way. getPrice adds the
 * base price and each filled seasoning at its upgrade level.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodPlateControl : MonoBehaviour
{
    public enum PlaceType
    {
        /// <summary>
        /// Free plates accept steps in any order; Basic plates need step 0 before any other step.
        /// </summary>
        Free,
        Basic
    }
    public PlaceType pType = PlaceType.Basic;

    public FoodItemControl.FoodType foodType;
    public ShopUpgradeData myData;

    [Header("辅料数据(必须与img_foods数组一致)")]
    public ShopUpgradeData[] mySeasoningData;

    /// <summary>
    /// One flag per step, where index 0 is the base. setState and setNeedFood index img_foods with
    /// the same step numbers.
    /// </summary>
    public bool[] stepState;
    public GameObject[] img_foods;

    protected RectTransform mRectTransform;
    protected Image mImage;
    protected Transform saveParent;
    protected bool isTouchDown;
    protected PolygonCollider2D mPoly;

    public virtual void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mRectTransform = GetComponent<RectTransform>();
        saveParent = transform.parent;
    }

    public virtual void touchDown()
    {
        isTouchDown = true;
        // The collider is off while the plate is held; resetPoint enables it again.
        mPoly.enabled = false;
        GameManager.instance.tempDragFoodPlate = this;

        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideIndex == 12 || GuideManange.guideIndex == 37)//抓取食物(按下)
                {
                    GuideShop1.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 2)
            {
                if (GuideManange.guide3Index == 8 || GuideManange.guide3Index == 13 || GuideManange.guide3Index == 19)
                {
                    GuideShop3.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 3)
            {
                if (GuideManange.guide4Index == 8 || GuideManange.guide4Index == 16 || GuideManange.guide4Index == 25)
                {
                    GuideShop4.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 11)
                {
                    GuideShop5.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 5)
            {
                if (GuideManange.guide6Index == 12)
                {
                    GuideShop6.instance.nextStep();
                }
            }
        }
        else
        {
            // Outside the tutorial, the plate moves under the canvas root so it draws above other
            // UI while dragged.
            transform.SetParent(GameManager.instance.mCanvas.transform);
        }

        transform.localScale = Vector3.one * 1.2f;
    }

    public virtual void touchUp()
    {
        if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                Destroy(gameObject);
                GameManager.saleFood(foodType);
            }
            else
            {
                resetPoint();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            // Binning deducts half of getPrice using integer division, and it is blocked during
            // the tutorial.
            GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            Destroy(gameObject);
        }
        else
        {
            resetPoint();
        }

        isTouchDown = false;
    }

    public virtual void drag()
    {
        updatePoint();
    }

    public void enter()
    {
        GameManager.instance.tempEnterFoodPlate = this;
    }

    public void exit()
    {
        // A plate that is being dragged keeps its enlarged scale when the pointer leaves it.
        if (!isTouchDown)
        {
            setEnterBig(false, 0);
        }
        GameManager.instance.tempEnterFoodPlate = null;
    }

    public virtual void setEnterBig(bool isEnter, int state)
    {
        if (isEnter)
        {
            // A Basic plate without its base does not react to any other step: with stepState
            // {false, false}, setEnterBig(true, 1) returns without scaling. Filled steps are not
            // enlarged either.
            if (!stepState[state] && state != 0 && pType == PlaceType.Basic && !stepState[0])
            {
                return;
            }

            if (!stepState[state])
            {
                transform.localScale = Vector3.one * 1.2f;
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    public virtual bool setState(int state)
    {
        // Returns true only when an empty, allowed step gets filled. On an empty Basic plate,
        // setState(1) fails, while setState(0) succeeds, shows img_foods[0] and restores the
        // scale.
        if (!stepState[state])
        {
            if (state != 0 && pType == PlaceType.Basic && !stepState[0])
            {
                return false;
            }

            stepState[state] = true;
            img_foods[state].SetActive(true);
            setEnterBig(false, 0);
            return true;
        }
        return false;
    }

    public virtual void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        // Guest orders always include the base. needList[i] == 1 fills step i + 1, so {1, 0} fills
        // steps 0 and 1. stepState needs needList.Length + 1 entries.
        stepState[0] = true;
        if (img_foods != null && img_foods.Length > 0)
        {
            img_foods[0].SetActive(true);
        }
        for (int i = 0; i < needList.Length; i++)
        {
            if ((needList != null) && (needList[i] == 1))
            {
                stepState[i + 1] = true;
                if (img_foods != null && img_foods.Length > i + 1 && img_foods[i + 1])
                {
                    img_foods[i + 1].SetActive(true);
                }
            }
        }
    }

    public void setGuestNeedView()
    {
        transform.localScale = Vector3.one * myData.scaleGuestNeedView;
        transform.localPosition = Vector3.zero;
    }

    public bool isMatch(FoodPlateControl item)
    {
        // Steps are compared up to this plate's length, so item must have at least as many steps;
        // any difference means a mismatch.
        for (int i = 0; i < stepState.Length; i++)
        {
            if (stepState[i] != item.stepState[i])
            {
                return false;
            }
        }
        return true;
    }

    protected virtual void updatePoint()
    {
        Vector2 outPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out outPos))
        {
            mRectTransform.anchoredPosition = outPos;
        }
    }

    protected virtual void resetPoint()
    {
        mPoly.enabled = true;
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector3.zero;
        GameManager.instance.tempDragFoodPlate = null;
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideIndex == 13 || GuideManange.guideIndex == 38)//回到原位
                {
                    GuideShop1.instance.backStep();
                }
            }
            else if (GameBean.select_chapter == 2)
            {
                if (GuideManange.guide3Index == 9 || GuideManange.guide3Index == 14 || GuideManange.guide3Index == 20)
                {
                    GuideShop3.instance.backStep();
                }
            }
            else if (GameBean.select_chapter == 3)
            {
                if (GuideManange.guide4Index == 9 || GuideManange.guide4Index == 17 || GuideManange.guide4Index == 26)
                {
                    GuideShop4.instance.backStep();
                }
            }
            else if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 12 || GuideManange.guide5Index == 24)
                {
                    GuideShop5.instance.backStep();
                }
            }
            // In chapter 5, every reset during the tutorial rolls the guide back, not only at
            // listed steps.
            if (GameBean.select_chapter == 5)
            {
                GuideShop6.instance.backStep();
            }
        }
    }

    public int getPrice()
    {
        // Starts from the base price at the plate's upgrade level. Each filled step adds the
        // seasoning at the same index, priced at that seasoning's own level, and steps past
        // mySeasoningData are ignored. A base of 20 with steps {true, true} and seasonings 3 and 5
        // gives 28.
        int total = myData.price[GameBean.getShopBean().shopUpgradeList_lv[myData.key]];
        for (int i = 0; i < stepState.Length; i++)
        {
            if (stepState[i] && i < mySeasoningData.Length)
            {
                total += mySeasoningData[i].price[GameBean.getShopBean().shopUpgradeList_lv[mySeasoningData[i].key]];
            }
        }
        return total;
    }

}
