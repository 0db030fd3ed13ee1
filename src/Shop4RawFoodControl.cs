/*
 * Acts as a draggable ingredient source. Pressing shows a child copy that follows the pointer.
 * Releasing over a plate of the same food type sends this ingredient's order to that plate;
 * releasing over the rubbish target instead charges half the ingredient's price. Update moves the
 * copy every frame while isDrag is set, and resetPoint restores everything on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop4RawFoodControl : MonoBehaviour
{
    bool isDrag;
    public ShopUpgradeData myData;
    public RectTransform mRectTransformChild;
    public Sprite[] spx_itemSurplus;
    Image mImage;

    public FoodItemControl.FoodType foodType;
    [Header("代表辅料索引,这个食物的第几个辅料")]
    public int order;
    PolygonCollider2D mPoly;
    int lv;

    public GameObject link_LockImage;

    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mImage = GetComponent<Image>();

        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        // The lock image is shown only while progress is below the unlock level.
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

        mRectTransformChild.gameObject.SetActive(false);
    }

    public void touchDown()
    {
        // The collider is off during the drag and is turned back on in resetPoint.
        mPoly.enabled = false;
        mRectTransformChild.gameObject.SetActive(true);
        mImage.enabled = true;
        if (GuideManange.isDoGuide)
        {

        }
        else
        {
            // Outside the tutorial the copy moves to the canvas. In the tutorial it stays under
            // this object, and updatePoint converts into whichever parent it has.
            mRectTransformChild.SetParent(GameManager.instance.mCanvas.transform);
        }

        transform.localScale = Vector3.one * 1.2f;
        isDrag = true;

    }

    public void touchUp()
    {
        if (GameManager.instance.tempEnterFoodPlate != null)
        {
            if (GameManager.instance.tempEnterFoodPlate.foodType == foodType)
            {
                // A plate of another food type takes nothing and charges nothing.
                GameManager.instance.tempEnterFoodPlate.setState(order);
            }
        }
        else
        {
            if (GameManager.instance.tempRubbish)
            {
                // Charges half the ingredient price at its level, e.g. 8 becomes 4.
                GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
            }
        }
        resetPoint();
    }

    void updatePoint()
    {
        Vector2 localPoint;

        if (
                (RectTransformUtility.ScreenPointToLocalPointInRectangle
                    (mRectTransformChild.transform.parent as RectTransform,
                     Input.mousePosition,
                     GameManager.instance.mCamera,
                     out localPoint))
           )
        {
            mRectTransformChild.anchoredPosition = localPoint;
        }

        // Asks a matching plate under the pointer to enlarge for this order on every frame of the
        // drag.
        if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType)
        {
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order);
        }
    }

    void resetPoint()
    {
        mRectTransformChild.gameObject.SetActive(false);
        mPoly.enabled = true;
        mRectTransformChild.transform.SetParent(transform);
        mRectTransformChild.localScale = Vector3.one;
        mRectTransformChild.anchoredPosition = Vector2.zero;
        transform.localScale = Vector3.one;
        isDrag = false;
    }

    void Update()
    {
        if (isDrag)
        {
            updatePoint();
        }
    }
}
