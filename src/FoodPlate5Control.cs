/*
 * Plate for the fifth shop's dishes that is dragged to a guest or the bin and receives toppings
 * one step at a time. stepState records which steps are on the plate, and img_foods shows them.
 * setEnterBig and setState apply the same gating, so a plate is enlarged only where a drop would
 * succeed. Serving or binning calls destroyFood, which asks Shop5MakeFoodManager for a new plate
 * before this one is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class FoodPlate5Control : FoodPlateControl
{
    public override void Start()
    {
        base.Start();
    }

    public override void touchDown()
    {
        base.touchDown();
        // Enlarges relative to the current scale, after the base handler has run.
        transform.localScale = transform.localScale * 1.2f;
    }
    public override void touchUp()
    {
        // A guest takes priority over the bin, and a guest that refuses through isEat sends the
        // plate back with resetPoint.
        if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                GameManager.saleFood(foodType);
                destroyFood();
            }
            else
            {
                resetPoint();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            destroyFood();
        }
        else
        {
            resetPoint();
        }
        isTouchDown = false;
    }
   
    public override void setEnterBig(bool isEnter, int state)
    {
        if (isEnter)
        {
            // For shop5_shousi, every step except the last is exclusive: with four steps and
            // stepState[1] set, states 0 and 2 are refused and only 3 can still be added. For
            // shop5_tianfuluo, the last two steps stay open and only the first Length-2 are
            // exclusive.
            if (foodType == FoodItemControl.FoodType.shop5_shousi)
            {
                //  这里是判断是不是当前可去状态
                if (state < stepState.Length - 1)
                {
                    for (int i = 0; i < stepState.Length - 1; i++)
                    {
                        if (stepState[i])
                        {
                            return;
                        }
                    }
                }
            }
            else if (foodType == FoodItemControl.FoodType.shop5_tianfuluo)
            {
                //  这里是判断是不是当前可去状态
                if (state < stepState.Length - 2)
                {
                    for (int i = 0; i < stepState.Length - 2; i++)
                    {
                        if (stepState[i])
                        {
                            return;
                        }
                    }
                }
            }

            // A step that is already filled is not enlarged.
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
    public override bool setState(int state)
    {
        // Same gating as setEnterBig, but it returns false instead of leaving the scale unchanged.
        if (foodType == FoodItemControl.FoodType.shop5_shousi)
        {
            if (state < stepState.Length - 1)
            {
                for (int i = 0; i < stepState.Length - 1; i++)
                {
                    if (stepState[i])
                    {
                        return false;
                    }
                }
            }
        }
        else if (foodType == FoodItemControl.FoodType.shop5_tianfuluo)
        {
            if (state < stepState.Length - 2)
            {
                for (int i = 0; i < stepState.Length - 2; i++)
                {
                    if (stepState[i])
                    {
                        return false;
                    }
                }
            }
        }

        if (!stepState[state])
        {
            if (foodType == FoodItemControl.FoodType.shop5_shousi)
            {
                // Adding the last shousi step reports task 4_9, and a filled step is refused
                // afterwards, so this happens once per plate.
                if (state == stepState.Length - 1)
                {
                    TaskShop.updateChapterTask("4_9", 1, false);
                }
            }
            stepState[state] = true;
            img_foods[state].SetActive(true);
            // Restores normal scale after a successful drop.
            setEnterBig(false, 0);
            return true;
        }
        return false;
    }
    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();

        // Entries equal to 1 mark prefilled steps, and other values leave a step as it is;
        // img_foods entries past the array's end are skipped.
        for (int i = 0; i < needList.Length; i++)
        {
            if (needList != null && needList[i] == 1)
            {
                stepState[i] = true;
                if (img_foods != null && img_foods.Length > i)
                {
                    if (img_foods[i])
                    {
                        img_foods[i].SetActive(true);
                    }
                }
            }
        }
    }
    public void destroyFood()
    {
        // The replacement is requested before this object is destroyed.
        Shop5MakeFoodManager.instance.spawnFood();
        Destroy(gameObject);
    }
}
