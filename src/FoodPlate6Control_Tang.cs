/*
 * Implements a soup bowl plate that has a single fill step, stepState[0], whatever step number
 * callers pass. Filling the bowl turns on the first two images. A guest may buy the bowl, or it
 * may be dropped in the rubbish. Either way destroyFood asks Shop6TangManager to spawn a
 * replacement before this bowl is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FoodPlate6Control_Tang : FoodPlateControl
{
    public override void Start()
    {
        base.Start();
    }

    public override void touchDown()
    {
        base.touchDown();
        transform.localScale = transform.localScale * 1.2f;
    }

    public override void touchUp()
    {
        if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                GameManager.saleFood(foodType);
                destroyFood();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            // Only a filled bowl triggers reduceGold, with half its price; an empty bowl is thrown
            // away without it.
            if (stepState[0])
            {
                GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            }
            destroyFood();
        }
        resetPoint();
        isTouchDown = false;
    }

    public override void setEnterBig(bool isEnter, int state)
    {
        if (isEnter)
        {
            // A filled shop6_tang bowl is never enlarged on hover.
            if (foodType == FoodItemControl.FoodType.shop6_tang && stepState[0])
            {
                return;
            }
            if (!stepState[0])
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
        // The state argument is ignored; every call acts on step 0.
        if (foodType == FoodItemControl.FoodType.shop6_tang && stepState[0])
        {
            return false;
        }

        if (!stepState[0])
        {
            stepState[0] = true;
            img_foods[0].SetActive(true);
            img_foods[1].SetActive(true);
            // Removes the hover enlargement once the bowl is filled.
            setEnterBig(false, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// needList is not read: a guest's bowl always shows every image and counts as filled.
    /// </summary>
    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        for (int i = 0; i < img_foods.Length; i++)
        {
            if (img_foods != null)
            {
                if (img_foods[i])
                {
                    img_foods[i].SetActive(true);
                }
            }
        }
        stepState[0] = true;
    }

    /// <summary>
    /// 销毁食材预制
    /// </summary>
    public void destroyFood()
    {
        // The replacement is spawned before this bowl is destroyed.
        Shop6TangManager.instance.spawnTang();
        Destroy(gameObject);
    }
}
