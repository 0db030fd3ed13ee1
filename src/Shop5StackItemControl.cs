/*
 * Holds a refillable stack of one topping that the player drags onto a sushi board or into the
 * bin. surplusNum is the stock: setNumFull fills it, touchDown takes one and starts a drag, and
 * touchUp lets the board keep it, charges for it at the bin, or gives it back. While a drag runs,
 * Update moves the child image after the pointer and asks the hovered board to grow as a preview.
 * resetPoint then puts the image back and redraws the stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop5StackItemControl : MonoBehaviour
{
    /// <summary>
    /// True from touchDown until resetPoint; it drives Update and hides the idle image.
    /// </summary>
    bool isDrag;
    public ShopUpgradeData myData;
    public RectTransform mRectTransformChild;

    [Header("勺子等物体待机状态")]
    public GameObject img_Idle;

    public GameObject[] i_itemList;
    public FoodItemControl.FoodType foodType;
    [Header("代表辅料索引,这个食物的第几个辅料")]
    public int order;
    public int maxNum = 3;
    PolygonCollider2D mPoly;
    int lv;


    public GameObject link_LockImage;

    /// <summary>
    /// Stays between zero and maxNum, because touchDown returns at zero and the refund in touchUp
    /// is capped.
    /// </summary>
    int surplusNum;
    /// <summary>
    /// Set while a taken item has not yet been placed, binned or refunded; touchUp ignores a
    /// release without it.
    /// </summary>
    bool isDragFood;

    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        // Upgrade level, read once here and used to index the item's price at the bin.
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        // Keeps the object hidden until the shop's open progress reaches the unlock level.
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            gameObject.SetActive(false);

        }

        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            if (link_LockImage)
            {
                link_LockImage.SetActive(true);
            }
        }
        else
        {
            if (link_LockImage)
            {
                link_LockImage.SetActive(false);
            }

        }
        // The stack starts empty, so nothing can be dragged until setNumFull is called.
        surplusNum = 0;
        for (int i = 0; i < i_itemList.Length; i++)
        {
            i_itemList[i].SetActive(false);
        }
        mRectTransformChild.gameObject.SetActive(false);
        updateSpxState();
    }

    public void setNumFull()
    {
        surplusNum = maxNum;
        updateSpxState();
    }

    /// <summary>
    /// Shows the first surplusNum icons: with three icons and surplusNum 2, icons 0 and 1 are shown
    /// and icon 2 is hidden. The idle image appears only while stock remains and no drag is
    /// running.
    /// </summary>
    void updateSpxState()
    {
        for (int i = 0; i < i_itemList.Length; i++)
        {
            if (i < surplusNum)
            {
                i_itemList[i].SetActive(true);

            }
            else
            {
                i_itemList[i].SetActive(false);

            }
        }
        if (surplusNum > 0 && !isDrag)
        {
            if (img_Idle)
            {
                img_Idle.SetActive(true);
            }

        }
        else
        {
            if (img_Idle)
            {
                img_Idle.SetActive(false);
            }

        }
    }

    public void touchDown()
    {
        // An empty stack starts no drag.
        if (surplusNum == 0)
        {
            return;
        }

        // The collider stays off for the whole drag and is turned back on in resetPoint.
        mPoly.enabled = false;
        mRectTransformChild.gameObject.SetActive(true);
        surplusNum--;

        isDragFood = true;

        // During the chapter 4 guide the image stays under this object and tempGameobject is not
        // set; the guide moves on only at its pick-up steps.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 3 || GuideManange.guide5Index == 17 || GuideManange.guide5Index == 26)
                {
                    GuideShop5.instance.nextStep();
                }
            }

        }
        else
        {
            // Outside the guide the image moves to the canvas so it can travel over the whole
            // screen.
            GameManager.instance.tempGameobject = gameObject;
            mRectTransformChild.SetParent(GameManager.instance.mCanvas.transform);
        }
        isDrag = true;
        updateSpxState();

    }

    public void touchUp()
    {
        if (!isDragFood)
        {
            return;
        }

        // The board under the pointer, registered by its enter, takes the item only if its food
        // type matches. If setState rejects it, isDragFood stays set and the item is refunded
        // below.
        if (Shop5SushiMakeManager.instance.tempShop5SushiMake && Shop5SushiMakeManager.instance.tempShop5SushiMake.foodType == foodType)
        {
            isDragFood = false;
            if (!Shop5SushiMakeManager.instance.tempShop5SushiMake.
                setState(order, Shop5SushiType.none))
            {
                isDragFood = true;
            }
            else
            {
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 4)
                    {
                        if (GuideManange.guide5Index == 4 || GuideManange.guide5Index == 18 || GuideManange.guide5Index == 27
                            || GuideManange.guide5Index == 29 || GuideManange.guide5Index == 31)
                        {
                            GuideShop5.instance.nextStep();
                        }
                    }
                }
            }
        }
        else if (isDragFood && GameManager.instance.tempRubbish)
        {
            // The bin is only tried when no matching board is hovered; binning consumes the item
            // and charges half of price at the current level.
            isDragFood = false;
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
        }

        // The refund is capped at maxNum, the stack's full count.
        if (isDragFood && surplusNum < maxNum)
        {
            surplusNum++;
        }
        isDragFood = false;
        GameManager.instance.tempGameobject = null;
        resetPoint();

    }

    /// <summary>
    /// Converts the pointer into the parent's local space, which is the canvas outside the guide
    /// and this object during it.
    /// </summary>
    void updatePoint()
    {
        Vector2 localPoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(mRectTransformChild.parent as RectTransform
            , Input.mousePosition, GameManager.instance.mCamera, out localPoint))
        {
            mRectTransformChild.anchoredPosition = localPoint;
        }

        if (Shop5SushiMakeManager.instance.tempShop5SushiMake && Shop5SushiMakeManager.instance.tempShop5SushiMake.foodType == foodType)
        {
            Shop5SushiMakeManager.instance.tempShop5SushiMake.setEnterBig(true, order, Shop5SushiType.none);
        }
    }

    /// <summary>
    /// Runs after every release: hides and re-parents the image, restores its scale, position and
    /// the collider, then redraws the stack.
    /// </summary>
    void resetPoint()
    {
        mRectTransformChild.gameObject.SetActive(false);
        mPoly.enabled = true;
        mRectTransformChild.SetParent(transform);
        mRectTransformChild.localScale = Vector3.one;
        mRectTransformChild.anchoredPosition = Vector2.zero;
        isDrag = false;
        updateSpxState();

        // If the guide is still at one of the drop steps when the drag ends, it is stepped back.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 4 || GuideManange.guide5Index == 18 || GuideManange.guide5Index == 27
                    || GuideManange.guide5Index == 29 || GuideManange.guide5Index == 31)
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


}
