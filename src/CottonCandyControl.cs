/*
 * Lets the player drag a cotton candy ingredient from its slot onto the candy machine or the
 * rubbish area. Touch down lifts the item, shows its pressed sprite and makes it follow the
 * pointer. Touch up calls CottonCandyManager.working when the static isEnterMachine flag is set,
 * or passes half the level's price to the rubbish target otherwise. In every case the item then
 * snaps back to its saved parent. Sprites come in pairs per upgrade level: index 2*lv is the idle
 * image and 2*lv+1 the pressed one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CottonCandyControl : MonoBehaviour
{

    public ShopUpgradeData myData;

    private RectTransform mRectTransform;
    public Image mImage;

    private Transform saveParent;

    public Sprite[] pic;
    public FoodItemControl.FoodType foodType;

    private PolygonCollider2D mPoly;

    /// <summary>
    /// Read once in Start, so this component does not pick up later changes to the stored level.
    /// </summary>
    private int lv;

    // Use this for initialization
    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mRectTransform = (RectTransform)transform;
        saveParent = transform.parent;

        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            // Hides the parent rather than this object, so the whole slot disappears while shop
            // progress is below unlockLevel.
            transform.parent.gameObject.SetActive(false);
        }

        // For example, lv 1 shows pic[2] at rest and pic[3] while held.
        mImage.sprite = pic[2 * lv];
    }

    public void touchDown()
    {
        // The collider stays off for the whole drag and is turned back on in resetPoint.
        mPoly.enabled = false;
        mImage.sprite = pic[1 + 2 * lv];

        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 2)
            {
                if (GuideManange.guide3Index == 16)
                {
                    GuideShop3.instance.nextStep();
                }
            }
        }
        else
        {
            // Outside the tutorial the item moves under the main canvas as its last child, so it
            // draws above other UI while dragged. During the tutorial it stays under its slot.
            transform.SetParent(GameManager.instance.mCanvas.transform);
        }

        transform.localScale = Vector3.one * 1.2f;

        // Snaps to the pointer at once instead of waiting for the first drag event.
        updatePoint();
    }

    public void touchUp()
    {
        // This flag is set by the machine's pointEnter and cleared by pointUpExit.
        if (CottonCandyManager.isEnterMachine)
        {
            CottonCandyManager.instance.working(foodType);
            if (GuideManange.isDoGuide && GameBean.select_chapter == 2)
            {
                if (GuideManange.guide3Index == 17)
                {
                    GuideShop3.instance.nextStep();
                }
            }
        }
        else if (GameManager.instance.tempRubbish)
        {
            // Integer division, so a price of 7 gives 3.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
        }

        // Runs after every drop, so the ingredient is never used up and always returns to its
        // slot.
        resetPoint();
    }

    public void drag()
    {
        updatePoint();
    }

    void updatePoint()
    {
        Vector2 pos;
        // The pointer is converted into the current parent's local space, which is the canvas or
        // the slot. If the conversion fails, the position is left unchanged.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out pos))
        {
            mRectTransform.anchoredPosition = pos;
        }
    }

    void resetPoint()
    {
        mImage.sprite = pic[2 * lv];

        mPoly.enabled = true;
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;

        mRectTransform.anchoredPosition = Vector2.zero;

        // Runs after the drop handling in touchUp, so backStep fires whenever the guide is still
        // at step 17 here, including a drop that missed the machine.
        if (GuideManange.isDoGuide && GameBean.select_chapter == 2)
        {
            if (GuideManange.guide3Index == 17)
            {
                GuideShop3.instance.backStep();
            }
        }
    }
}
