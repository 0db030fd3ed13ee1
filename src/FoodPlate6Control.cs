/*
 * Specializes the base plate for the sixth shop. Each step has a flag in stepState and an image in
 * img_foods. A shop6_boluo plate can itself be dragged onto a shop6_boluofan plate, filling that
 * plate's step blRouOrder and then destroying itself. Other drops go to a guest, who may buy the
 * food, or to the rubbish. The i_item and i_drag objects swap between the resting look and the
 * dragged look.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FoodPlate6Control : FoodPlateControl
{
    /// <summary>
    /// Step index on a shop6_boluofan plate that a dropped shop6_boluo fills.
    /// </summary>
    private int blRouOrder = 2;
    public GameObject i_item;
    public GameObject i_drag;

    public override void Start()
    {
        base.Start();
    }

    public override void touchDown()
    {
        base.touchDown();
        // Multiplies whatever scale the base touchDown left, rather than setting a fixed value.
        transform.localScale = transform.localScale * 1.2f;
        if (i_item)
        {
            i_item.SetActive(false);
        }
        if (i_drag)
        {
            i_drag.SetActive(true);
        }
    }

    public override void touchUp()
    {
        if (GameManager.instance.tempEnterFoodPlate && (GameManager.instance.tempEnterFoodPlate.foodType == FoodItemControl.FoodType.shop6_boluofan) && foodType == FoodItemControl.FoodType.shop6_boluo)
        {
            // setState returns false when that step is already filled; the plate then stays and is
            // sent back by resetPoint.
            if (GameManager.instance.tempEnterFoodPlate.setState(blRouOrder))
            {
                if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
                {
                    GuideShop6.instance.nextStep();
                }
                destroyFood();
            }
        }
        else if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                // The sale is recorded only if the guest accepts the plate.
                GameManager.saleFood(foodType);
                destroyFood();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            // Integer division: a price of 15 passes 7.
            GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            destroyFood();
        }
        // Still runs after destroyFood because Unity destroys the object at the end of the frame.
        resetPoint();
        isTouchDown = false;
    }

    public override void setEnterBig(bool isEnter, int state)
    {
        if (isEnter)
        {
            // Enlarges the plate only while the hovered step is still empty.
            if (!stepState[state])
            {
                transform.localScale = Vector3.one * 1.2f;
            }
        }
        else
        {
            // Leaving always restores scale one.
            transform.localScale = Vector3.one;
        }
    }

    public override bool setState(int state)
    {
        if (!stepState[state])
        {
            // Chapter task counters advance only for steps 0 and 1 of shop6_boluofan plates.
            if (foodType == FoodItemControl.FoodType.shop6_boluofan && state == 0)
            {
                TaskShop.updateChapterTask("5_8", 1);
            }
            else if (foodType == FoodItemControl.FoodType.shop6_boluofan && state == 1)
            {
                TaskShop.updateChapterTask("5_9", 1);
            }
            stepState[state] = true;

            img_foods[state].SetActive(true);
            // Drops the hover enlargement once the step is filled.
            setEnterBig(false, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a display copy of what a guest wants: each entry equal to 1 marks that step done and
    /// shows its image. For example, {1,0,1} fills steps 0 and 2.
    /// </summary>
    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        for (int i = 0; i < needList.Length; i++)
        {
            if (needList != null && needList[i] == 1)
            {
                stepState[i] = true;
                // Steps beyond the length of img_foods are flagged but have no image to show.
                if (img_foods != null && img_foods.Length > i)
                {
                    if (img_foods[i])
                    {
                        img_foods[i].SetActive(true);
                    }
                }
            }
        }
        // A shop6_boluo plate shown as a need uses its dragged look.
        if (foodType == FoodItemControl.FoodType.shop6_boluo)
        {
            if (i_item)
            {
                i_item.SetActive(false);
            }
            if (i_drag)
            {
                i_drag.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 销毁食材预制
    /// </summary>
    public void destroyFood()
    {
        Destroy(gameObject);
    }

    protected override void updatePoint()
    {
        base.updatePoint();
        if (GameManager.instance.tempEnterFoodPlate && (GameManager.instance.tempEnterFoodPlate.foodType == FoodItemControl.FoodType.shop6_boluofan) && foodType == FoodItemControl.FoodType.shop6_boluo)
        {
            // Highlights the target step, on top of whatever the base highlight did.
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, blRouOrder);
        }
    }

    protected override void resetPoint()
    {
        // The resting look is restored before base.resetPoint puts the plate back.
        if (i_item)
        {
            i_item.SetActive(true);
        }
        if (i_drag)
        {
            i_drag.SetActive(false);
        }
        base.resetPoint();
    }
}
