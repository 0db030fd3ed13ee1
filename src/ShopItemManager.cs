/*
 * Lets the player drag a finished dish from a counter. touchDown shows an enlarged copy under the
 * pointer and updatePoint keeps it there. touchUp serves the dish to the guest under the drop or,
 * outside the guide, passes half its price to the rubbish bin's reduceGold; resetPoint then puts
 * everything back. GameManager.instance.tempDragFoodPlate holds this item for the length of the
 * drag. In chapter 2's guide the drag moves GuideShop3 forward at index 22 and back at index 23.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopItemManager : FoodPlateControl {

    public RectTransform targetRectTransform;
    private int lv;

	public override void Start () {
		mPoly = GetComponent<PolygonCollider2D>();
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		targetRectTransform.gameObject.SetActive(false);
	}

    public override void touchDown()
    {
		isTouchDown = true;
		// The collider stays off for the drag and is turned on again in resetPoint.
		mPoly.enabled = false;

        GameManager.instance.tempDragFoodPlate = this;
        if (GuideManange.isDoGuide){
            if(GameBean.select_chapter == 0){
                
            }else if(GameBean.select_chapter == 2 && GuideManange.guide3Index == 22){
                GuideShop3.instance.nextStep();
            }
        }else{
            // Outside the guide the copy moves to the canvas root; during a guide it stays under
            // this item.
            targetRectTransform.SetParent(GameManager.instance.mCanvas.transform);
        }

        
		
		targetRectTransform.localScale = Vector3.one*1.2f;
        targetRectTransform.gameObject.SetActive(true);
		
		updatePoint();
    }

    public override void touchUp()
    {
        if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                GameManager.saleFood(foodType);
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
			// With a price of 40 at the current level, this passes 20.
			GameManager.instance.tempRubbish.reduceGold(myData.price[lv]/2);
        }
        resetPoint();
		
		isTouchDown = false;
    }

    protected override void updatePoint()
    {
        Vector2 pivot;
        // Converts the pointer's screen position into the copy's parent space using the game
        // camera; if the conversion fails, the copy stays where it was.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRectTransform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out pivot))
        {
            targetRectTransform.anchoredPosition = pivot;
        }
    }

    protected override void resetPoint()
    {
		mPoly.enabled = true;
        targetRectTransform.SetParent(this.transform);
        targetRectTransform.localScale = Vector3.one;
        targetRectTransform.anchoredPosition = Vector2.zero;
        targetRectTransform.gameObject.SetActive(false);
        GameManager.instance.tempDragFoodPlate = null;
        if (GuideManange.isDoGuide){
            if(GameBean.select_chapter == 0){
            }else if(GameBean.select_chapter == 2 && GuideManange.guide3Index == 23){
                GuideShop3.instance.backStep();
            }
        }
    }
}
