/*
 * Stack of ready portions that a cooking station fills through setNumFull and that is drawn one
 * portion at a time onto plates. surplusNum counts the portions left, and updateSpxState shows
 * that many of i_itemList plus the idle image. touchDown takes a portion at once and shows the
 * drag child, and Update follows the pointer with updatePoint while isDrag is set. touchUp then
 * spends the portion on a matching plate or the bin, or gives it back. resetPoint finally returns
 * the child under this object and hides it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StackItemControl : MonoBehaviour
{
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

    int surplusNum;

    bool isDragFood;
    // Start is called before the first frame update
    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        // A locked stack deactivates itself and shows link_LockImage when one is assigned.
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


        // Every stack starts empty until a station fills it.
        surplusNum = 0;
        for (int i = 0; i < i_itemList.Length; i++)
        {
            i_itemList[i].SetActive(false);
        }
        mRectTransformChild.gameObject.SetActive(false);
    }
    //  满格
    public void setNumFull()
    {
        surplusNum = maxNum;

        updateSpxState();
    }
    void updateSpxState()
    {
        for (int i = 0; i < i_itemList.Length; i++)
        {
            // Shows the first surplusNum items: with three items and surplusNum 2, items 0 and 1
            // show and item 2 hides.
            if (i < surplusNum)
            {
                i_itemList[i].SetActive(true);
            }
            else
            {
                i_itemList[i].SetActive(false);
            }
        }
        if (surplusNum > 0)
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
        // An empty stack ignores the tap, so nothing is dragged.
        if (surplusNum == 0)
        {
            return;
        }
        mPoly.enabled = false;
        mRectTransformChild.gameObject.SetActive(true);

        // The portion is taken on pick-up, and touchUp refunds it when the drop does not use it.
        surplusNum--;
        updateSpxState();

        isDragFood = true;

        // During the chapter 3 guide, the child stays under this object and no tempGameobject is
        // registered.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 3)
            {
                if (GuideManange.guide4Index == 14 || GuideManange.guide4Index == 23)
                {
                    GuideShop4.instance.nextStep();
                }
            }

        }
        else
        {
            GameManager.instance.tempGameobject = gameObject;
            mRectTransformChild.SetParent(GameManager.instance.mCanvas.transform);
        }

        isDrag = true;
    }

    public void touchUp()
    {
        if (GameManager.instance.tempEnterFoodPlate != null && GameManager.instance.tempEnterFoodPlate.foodType == foodType)
        {
            isDragFood = false;
            // A refused setState keeps isDragFood set, so the portion is given back below.
            if (!GameManager.instance.tempEnterFoodPlate.setState(order))
            {
                isDragFood = true;
            }
            else
            {
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 3)
                    {
                        if (GuideManange.guide4Index == 15 || GuideManange.guide4Index == 24)
                        {
                            GuideShop4.instance.nextStep();
                        }
                    }
                }
            }
        }
        else if (isDragFood && GameManager.instance.tempRubbish)
        {
            // The bin uses up the portion and passes half the price to reduceGold; a price of 15
            // at this level gives 7.
            isDragFood = false;
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
        }
        // The refund caps at maxNum, the stack's full count.
        if (isDragFood && surplusNum < maxNum)
        {
            surplusNum++;
        }
        updateSpxState();
        isDragFood = false;
        GameManager.instance.tempGameobject = null;
        // Runs after the count is settled, whatever the drop outcome.
        resetPoint();
    }

    void updatePoint()
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(mRectTransformChild.transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out var localPoint))
        {
            mRectTransformChild.anchoredPosition = localPoint;
        }
        if (GameManager.instance.tempEnterFoodPlate)
        {
            if (GameManager.instance.tempEnterFoodPlate.foodType == foodType)
            {
                GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order);
            }
        }
    }

    void resetPoint()
    {

        mRectTransformChild.gameObject.SetActive(false);

        mPoly.enabled = true;
        // Puts the child back under this object at normal scale and zero position.
        mRectTransformChild.SetParent(transform);
        mRectTransformChild.localScale = Vector3.one;
        mRectTransformChild.anchoredPosition = Vector2.zero;

        isDrag = false;
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 3)
            {
                // At reset time, a guide index still on one of the drop steps is sent back with
                // backStep.
                if (GuideManange.guide4Index == 15 || GuideManange.guide4Index == 24)
                {
                    GuideShop4.instance.backStep();
                }
            }
        }
    }
    void Update()
    {
        // The pointer is followed every frame while isDrag is set; this class has no separate drag
        // method.
        if (isDrag)
        {
            updatePoint();
        }
    }
}
