/*
 * A plate variant that grows when picked up, is served to a guest or binned when released, and
 * keeps steps 0 and 1 mutually exclusive.
 */
using UnityEngine;

public class FoodPlate2Control : FoodPlateControl
{
	public override void Start()
	{
		base.Start();
	}

	public override void touchDown()
	{
		base.touchDown();
		// The plate is enlarged by 1.2 while it is held.
		base.transform.localScale = base.transform.localScale * 1.2f;
	}

	public override void touchUp()
	{
		if (GameManager.instance.tempGuest)
		{
			// An accepted plate is destroyed, and a shop_plate counts as a sale only if step 0 was
			// set.
			if (GameManager.instance.tempGuest.isEat(this))
			{
				Object.Destroy(base.gameObject);
				switch (foodType)
				{
				case FoodItemControl.FoodType.shop_plate:
					if (stepState[0])
					{
						GameManager.saleFood(foodType);
						TaskShop.updateChapterTask("1_8");
					}
					break;
				default:
					GameManager.saleFood(foodType);
					break;
				}
			}
			else
			{
				resetPoint();
			}
		}
		else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
		{
			// Binning outside the tutorial costs half the plate's price.
			GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
			Object.Destroy(base.gameObject);
		}
		else
		{
			resetPoint();
		}
		isTouchDown = false;
	}

	public override bool setState(int state)
	{
		if (!stepState[state])
		{
			// Steps 0 and 1 exclude each other: once either is set, neither can be added, and
			// false is returned.
			if (state == 0 || state == 1)
			{
				if (stepState[0] || stepState[1])
				{
					return false;
				}
			}
			stepState[state] = true;
			img_foods[state].SetActive(value: true);
			setEnterBig(false, 0);
			return true;
		}
		return false;
	}

	public override void setNeedFood(int[] needList, bool isInit = false)
	{
		setGuestNeedView();
		for (int i = 0; i < needList.Length; i++)
		{
			if (needList != null && needList[i] == 1)
			{
				stepState[i] = true;
				if (img_foods != null && img_foods.Length > i && img_foods[i])
				{
					img_foods[i].SetActive(value: true);
				}
			}
		}
	}
}
