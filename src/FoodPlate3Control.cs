/*
 * Food plate variant that enlarges while held and, on release, serves the guest under the pointer,
 * goes to the rubbish outside the tutorial, or returns to its place. setState shows each item only
 * once and, on Basic plates, only after item 0. setNeedFood marks items as already present.
 */
using UnityEngine;

public class FoodPlate3Control : FoodPlateControl
{

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    public override void touchDown()
    {
        base.touchDown();
        // Multiplies whatever scale base.touchDown left.
        transform.localScale = transform.localScale * 1.2f;
    }

    public override void touchUp()
    {
        if (GameManager.instance.tempGuest)
        {
            // A plate the guest accepts raises the sale and is destroyed; a refused plate returns
            // to its place.
            if (GameManager.instance.tempGuest.isEat(this))
            {
                GameManager.saleFood(foodType);
                Destroy(gameObject);
            }
            else
            {
                resetPoint();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            Destroy(gameObject);
        }
        else
        {
            resetPoint();
        }

        isTouchDown = false;
    }

    //添加食物
    public override bool setState(int state)
    {
        if (!stepState[state])
        {
            // For example, state 2 on a Basic plate whose stepState[0] is false is rejected.
            if (state != 0 && pType == PlaceType.Basic && !stepState[0])
            {
                return false;
            }
            stepState[state] = true;
            img_foods[state].SetActive(true);
            setEnterBig(false, 0);

            // True only when the item is newly added; a repeat request falls through to false.
            return true;
        }

        return false;
    }

    //设置必备物品
    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        for (int i = 0; i < needList.Length; i++)
        {
            // Only entries equal to 1 set a step, and steps are never cleared here.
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
}
