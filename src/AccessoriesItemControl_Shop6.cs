/*
 * Implements a draggable topping button that stays in its slot and is used over and over. Start
 * reads the upgrade level and hides the slot if shop progress is below the unlock level. touchDown
 * lifts the button onto the canvas, and drag keeps it under the pointer. touchUp hands the drop to
 * the first drop target that GameManager or Shop6MakeFoodManager currently holds. resetPoint
 * always returns the button to its slot and clears GameManager.tempGameobject. The
 * pointer-following code also enlarges a matching plate or ingredient maker while the button
 * hovers over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AccessoriesItemControl_Shop6 : MonoBehaviour
{
    /// <summary>
    /// Upgrade record: its key selects the saved level, unlockLevel gates the slot and price[lv] is
    /// used on a rubbish drop.
    /// </summary>
    public ShopUpgradeData myData;
    private RectTransform mRectTransform;
    public Image mImage;
    private Transform saveParent;
    public Sprite[] pic;
    /// <summary>
    /// Plates of this type are the ones highlighted while the button hovers over them.
    /// </summary>
    public FoodItemControl.FoodType foodType;
    [Header("代表辅料索引,这个食物的第几个辅料")]
    public int order;
    public AudioClip sfx_down;
    /// <summary>
    /// Switched off for the whole drag and switched back on only in resetPoint.
    /// </summary>
    private PolygonCollider2D mPoly;
    /// <summary>
    /// Upgrade level read once in Start; it picks both the sprite pair and the price.
    /// </summary>
    private int lv;
    /// <summary>
    /// When true, the image is visible only while dragging.
    /// </summary>
    public bool isShowDrag;
    public GameObject link_Lock;
    [Header("当辅料也可以作为制作食材的原料时,此数据对应制作工具的索引")]
    public int ingredientsIndex;

    private void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mRectTransform = GetComponent<RectTransform>();
        saveParent = transform.parent;
        // The level is not re-read later, so an upgrade made after Start is not reflected here.
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            // Deactivating the saved parent also hides this button, so a locked topping cannot be
            // touched.
            saveParent.gameObject.SetActive(false);
            if (link_Lock)
            {
                link_Lock.SetActive(true);
            }
        }
        else
        {
            if (link_Lock)
            {
                link_Lock.SetActive(false);
            }
        }
        // pic holds two sprites per level, normal at the even index and pressed at the odd one.
        // For example, lv 1 uses pic[2] at rest and pic[3] while held.
        mImage.sprite = pic[lv * 2];
        if (isShowDrag)
        {
            mImage.gameObject.SetActive(false);
        }
    }
    //-------------------------------事件函数

    public void touchDown()
    {
        mPoly.enabled = false;
        mImage.sprite = pic[1 + lv * 2];
        if (isShowDrag)
        {
            mImage.gameObject.SetActive(true);
        }
        // During the tutorial the button is not moved to the canvas, so updatePoint positions it
        // inside its own slot.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 5 && (GuideManange.guide6Index == 14 || GuideManange.guide6Index == 21))
            {
                GuideShop6.instance.nextStep();
            }
        }
        else
        {
            // On the canvas root the button can be dragged across the whole screen; resetPoint
            // puts it back under saveParent.
            transform.SetParent(GameManager.instance.mCanvas.transform);
        }
        transform.localScale = Vector3.one * 1.2f;
        // Marks this as the object being dragged; resetPoint clears it.
        GameManager.instance.tempGameobject = gameObject;
        updatePoint();
    }

    public void touchUp()
    {
        // Drop targets are checked in a fixed order: rubbish, then soup pot, then grill. Only the
        // first one present receives the drop.
        if (GameManager.instance.tempRubbish)
        {
            // Integer division: a level price of 25 passes 12.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
        }
        else if (Shop6MakeFoodManager.instance.temp_TangGuo)
        {//在汤里添加调料
            // A pot whose step is already done ignores the drop, with no guide step and no sound.
            if (!Shop6MakeFoodManager.instance.temp_TangGuo.getStepXiaState())
            {
                Shop6MakeFoodManager.instance.temp_TangGuo.setStep(1);
                if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
                {
                    GuideShop6.instance.nextStep();
                }
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_down);
                }
            }
        }
        else if (Shop6MakeFoodManager.instance.temp_kaoxiaQi && !Shop6MakeFoodManager.instance.temp_kaoxiaQi.isWorking())
        {
            Shop6MakeFoodManager.instance.temp_kaoxiaQi.startWorking();
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_down);
            }
        }
        // Runs after every drop, used or not, because the button itself is never consumed.
        resetPoint();
    }

    public void drag()
    {
        updatePoint();
    }
    //-------------------------------事件函数

    private void updatePoint()
    {
        Vector2 localPoint;
        // Converts the pointer into the current parent's local space, which is the canvas or, in
        // the tutorial, the slot. If the conversion fails, the button keeps its last position.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform,
            Input.mousePosition,
            GameManager.instance.mCamera,
            out localPoint))
        {
            mRectTransform.anchoredPosition = localPoint;
        }
        // The plate step is one past order; for example, order 0 asks the plate to highlight step
        // 1.
        if (GameManager.instance.tempEnterFoodPlate && (GameManager.instance.tempEnterFoodPlate.foodType == foodType))
        {
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order + 1);
        }
        else if (GameManager.instance.tempEnterMakeIngredients)
        {
            // A maker is highlighted with ingredientsIndex only when no plate of this food type is
            // hovered. Nothing here un-highlights it.
            GameManager.instance.tempEnterMakeIngredients.setEnterBig(true, ingredientsIndex);
        }
    }

    /// <summary>
    /// 重置坐标到初始点
    /// </summary>
    private void resetPoint()
    {
        mImage.sprite = pic[lv * 2];
        if (isShowDrag)
        {
            mImage.gameObject.SetActive(false);
        }
        mPoly.enabled = true;
        // Restoring the parent before zeroing anchoredPosition makes the zero position relative to
        // the original slot.
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
        if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
        {
            if (GuideManange.guide6Index == 15 || GuideManange.guide6Index == 22)
            {
                // Undoes the guide step when the button is released at one of these tutorial
                // points.
                GuideShop6.instance.backStep();
            }
        }
        GameManager.instance.tempGameobject = null;
    }
}
