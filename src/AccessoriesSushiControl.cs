/*
 * Drags one sushi topping from its slot onto the sushi being made or onto the rubbish bin.
 * touchDown lifts it by switching to the drag sprite, scaling to 1.2 and registering it in
 * GameManager.instance.tempGameobject. drag and updatePoint then keep it under the pointer and ask
 * a matching Shop5SushiMakeManager.instance.tempShop5SushiMake to enlarge. touchUp either places
 * it through setState or passes half the price to the bin. resetPoint always runs last and
 * restores sprite, parent, scale and position, and the lv read in Start picks the sprite pair and
 * price for the object's whole life.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AccessoriesSushiControl : MonoBehaviour
{
    public ShopUpgradeData myData;

    public AudioClip sfx_down;

    RectTransform mRectTransform;

    public Image mImage;

    Transform saveParent;

    [Header("偶数待机图片,奇数拖拽图片")]
    public Sprite[] pic;

    public FoodItemControl.FoodType foodType;
    [Header("代表辅料索引,寿司制作原料的第几个辅料")]
    public int order;

    PolygonCollider2D mPoly;

    int lv;

    [Header("打钩表示->拖动时显示拖动物体,待机不显示拖动物体")]
    public bool isShowDrag;

    public GameObject link_Lock;

    [Header("当辅料也可以作为制作食材的原料时,此数据对应制作工具的索引")]
    public int ingredientsIndex;

    [Header("代表辅料类型,0-三文鱼,1-章鱼,2-金枪鱼,3-青鱼,4-鳗鱼")]
    public Shop5SushiType type = Shop5SushiType.none;
    // Start is called before the first frame update
    void Start()
    {
        mPoly = GetComponent<PolygonCollider2D>();
        mRectTransform = GetComponent<RectTransform>();
        saveParent = transform.parent;
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        // A locked topping hides its parent slot object rather than itself, and shows link_Lock
        // only when one is assigned.
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            this.saveParent.gameObject.SetActive(false);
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

        // Sprites come in pairs per level: at lv 2 the idle sprite is pic[4] and the drag sprite
        // is pic[5].
        if (pic[2 * lv])
        {
            mImage.sprite = pic[2 * lv];
        }

        if (isShowDrag)
        {
            mImage.gameObject.SetActive(false);
        }
    }

    public void touchDown()
    {
        // The collider stays off for the whole drag and is switched back on only in resetPoint.
        mPoly.enabled = false;

        if (pic[2 * lv])
        {
            mImage.sprite = pic[1 + 2 * lv];
        }

        if (isShowDrag)
        {
            mImage.gameObject.SetActive(true);
        }

        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 5 || GuideManange.guide5Index == 7 || GuideManange.guide5Index == 19 || GuideManange.guide5Index == 21 || GuideManange.guide5Index == 28 || GuideManange.guide5Index == 30)
                {
                    GuideShop5.instance.nextStep();
                }
            }
        }

        else
        {
            // Outside the guide the topping moves under the canvas, so updatePoint converts the
            // pointer into canvas space; during the guide it stays under saveParent.
            transform.SetParent(GameManager.instance.mCanvas.transform);
        }

        GameManager.instance.tempGameobject = gameObject;

        transform.localScale = Vector3.one * 1.2f;
        // Snaps the topping to the pointer at once, before any drag call arrives.
        updatePoint();
    }
    public void touchUp()
    {
        if (Shop5SushiMakeManager.instance.tempShop5SushiMake != null)
        {

            // Only a maker with the same foodType accepts the drop; a mismatch falls through to
            // resetPoint with nothing placed.
            if (Shop5SushiMakeManager.instance.tempShop5SushiMake.foodType == foodType)
            {
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 4)
                    {
                        if (GuideManange.guide5Index == 6 || GuideManange.guide5Index == 8 || GuideManange.guide5Index == 20 || GuideManange.guide5Index == 22 || GuideManange.guide5Index == 29 || GuideManange.guide5Index == 31)
                        {
                            GuideShop5.instance.nextStep();
                        }
                    }
                }

                // setState decides whether this order and type are accepted, and the drop sound
                // plays only when it returns true.
                if (Shop5SushiMakeManager.instance.tempShop5SushiMake.setState(order, type))
                { 
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(sfx_down);
                    }
                }
            }

        }
        else if (GameManager.instance.tempRubbish)
        {
            // Integer division: with a price of 25 at this level, 12 is passed to reduceGold.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_down);
            }
        }
        // Runs after every release, successful or not, so the topping always returns to its slot.
        resetPoint();
    }
    public void drag()
    {
        updatePoint();
    }

    void updatePoint()
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out var localPoint))
        {
            mRectTransform.anchoredPosition = localPoint;
        }
        if (Shop5SushiMakeManager.instance.tempShop5SushiMake)
        {
            if (Shop5SushiMakeManager.instance.tempShop5SushiMake.foodType == foodType)
            {
                Shop5SushiMakeManager.instance.tempShop5SushiMake.setEnterBig(true, order, type);
            }
        }
    }

    void resetPoint()
    {
        if (pic[2 * lv])
        {
            mImage.sprite = pic[2 * lv];
        }

        if (isShowDrag)
        {
            mImage.gameObject.SetActive(false);
        }

        mPoly.enabled = true;
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;

        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4)
            {

                // At reset time, a guide index still on one of the drop steps is sent back with
                // backStep.
                if (GuideManange.guide5Index == 6 || GuideManange.guide5Index == 8 || GuideManange.guide5Index == 20 || GuideManange.guide5Index == 22 || GuideManange.guide5Index == 29 || GuideManange.guide5Index == 31)
                {
                    GuideShop5.instance.backStep();
                }
            }
        }
        // Clears the drag registration that touchDown set.
        GameManager.instance.tempGameobject = null;
    }
}
