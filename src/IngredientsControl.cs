/*
 * Makes an ingredient draggable onto a matching food plate or into the rubbish bin. Touch handlers
 * call touchDown, drag and touchUp in that order, and while held the item follows the pointer.
 * GameManager's tempEnterFoodPlate and tempRubbish fields decide where it lands. A drop the plate
 * accepts uses up the item, a drop in the bin charges half its price, and anything else puts it
 * back under its saved parent.
 */
using UnityEngine;
using UnityEngine.UI;
public class IngredientsControl : MonoBehaviour
{
    public ShopUpgradeData myData;
    public AudioClip sfx_down;
    RectTransform mRectTransform;
    Transform saveParent;
    public FoodItemControl.FoodType foodType;
    [Header("代表辅料索引,这个食物的第几个食材")]
    public int order;
    PolygonCollider2D mPoly;
    /// <summary>
    /// When false, an accepted item is not destroyed; it is left where it was dropped, with no
    /// reset.
    /// </summary>
    public bool isDestroy = true;
    int lv;
    // Use this for initialization
    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mRectTransform = GetComponent<RectTransform>();
        // Starting parent, restored by resetPoint.
        saveParent = transform.parent;
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
    }
    public void touchDown()
    {
        mPoly.enabled = false;
        // During the guide the item stays under its own parent, and certain steps advance the shop
        // guide. Otherwise it moves under the main canvas while carried.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 0 && GuideManange.guideIndex == 40)
            {
                GuideShop1.instance.nextStep();
            }
            else if (GameBean.select_chapter == 1 && GuideManange.guide2Index == 3)
            {
                GuideShop2.instance.nextStep();
            }
            else if (GameBean.select_chapter == 2 && GuideManange.guide3Index == 4)
            {
                GuideShop3.instance.nextStep();
            }
            else if (GameBean.select_chapter == 3 && GuideManange.guide4Index == 6)
            {
                GuideShop4.instance.nextStep();
            }
        }
        else
        {
            transform.SetParent(GameManager.instance.mCanvas.transform);
        }
        transform.localScale = Vector3.one * 1.2f;
        updatePoint();
    }
    public void touchUp()
    {
        if (GameManager.instance.tempEnterFoodPlate != null)
        {
            // setState is tried only when the plate's type matches. A false result or a mismatch
            // falls through to resetPoint, and the bin is not checked while a plate is hovered.
            if (GameManager.instance.tempEnterFoodPlate.foodType == foodType && GameManager.instance.tempEnterFoodPlate.setState(order))
            {
                if (isDestroy)
                    Destroy(gameObject);
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_down);
                }
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 0)
                    {

                    }
                    else if (GameBean.select_chapter == 1)
                    {

                    }
                    else if (GameBean.select_chapter == 2)
                    {
                        if (GuideManange.guide3Index == 5)
                        {
                            GuideShop3.instance.nextStep();
                        }
                    }
                    else if (GameBean.select_chapter == 3)
                    {
                        if (GuideManange.guide4Index == 7)
                        {
                            GuideShop4.instance.nextStep();
                        }
                    }
                }
                return;
            }
        }
        else if (GameManager.instance.tempRubbish)
        {
            // Half price with integer division, e.g. a price of 5 charges 2; a price of 1 gives 0,
            // which reduceGold raises to 1.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
            Destroy(gameObject);
            return;
        }
        resetPoint();
    }
    public void drag()
    {
        updatePoint();
    }
    void updatePoint()
    {
        Vector2 mPos;
        // Converts the mouse position into the current parent's local space, so the item sits
        // under the pointer whether it is under the canvas or under its original parent.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out mPos))
        {
            mRectTransform.anchoredPosition = mPos;
        }
        if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType)
        {
            // On every move, calls setEnterBig with this order on a hovered plate of the same
            // type.
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order);
        }
    }
    void resetPoint()
    {
        mPoly.enabled = true;
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
        // When a drop fails at those steps, chapters 2 and 3 undo the guide step that touchDown or
        // an earlier drop advanced.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 2 && GuideManange.guide3Index == 5)
            {
                GuideShop3.instance.backStep();
            }
            else if (GameBean.select_chapter == 3 && GuideManange.guide4Index == 7)
            {
                GuideShop4.instance.backStep();
            }
        }
    }
}
