/*
 * Ice cream plate that adds ordering rules to the base plate. On Basic plates item 0 must come
 * first. Items 1–4 are mutually exclusive, and item 7 needs one of them and reveals every object
 * in obj_creamList. setEnterBig applies the same checks, so a hovering ingredient enlarges the
 * plate only when setState would accept it. Release serves the guest, discards the plate outside
 * the tutorial, or returns it.
 */
using UnityEngine;

public class FoodPlateIceCreamControl : FoodPlateControl
{
    //奶油
    public GameObject[] obj_creamList;

    //奶油点
    public Transform[] lv1_point;
    public Transform[] lv2_point;
    public Transform[] lv3_point;

    void Awake()
    {
        // The cream objects start hidden and appear only once item 7 is accepted, through setState
        // or setNeedFood.
        for (int i = 0; i < obj_creamList.Length; i++)
        {
            obj_creamList[i].SetActive(false);
        }
    }

    // Use this for initialization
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
            if (state != 0 && pType == PlaceType.Basic && !stepState[0])
            {
                return false;
            }

            //考虑下奶油的逻辑
            if (state > 0 && state < 5)
            {
                // For example, with stepState[2] already true, a request for 3 is rejected.
                if (stepState[1] || stepState[2] || stepState[3] || stepState[4])
                {
                    return false;
                }
            }

            //奶油内容 考虑逻辑
            if (state == 7)
            {
                // A request for 7 with none of items 1–4 present is rejected.
                if (!stepState[1] && !stepState[2] && !stepState[3] && !stepState[4])
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < obj_creamList.Length; i++)
                    {
                        obj_creamList[i].SetActive(true);
                    }
                }
            }

            stepState[state] = true;
            img_foods[state].SetActive(true);
            // logicIce has an empty body.
            logicIce(state);
            // The plate is shrunk back to normal after an item is added.
            setEnterBig(false, 0);

            return true;
        }

        return false;
    }

    public override void setEnterBig(bool isEnter, int state)
    {
        // On enter, the plate grows to 1.2 only when the item would be accepted; a rejected or
        // already present item leaves the scale unchanged. On exit, the scale always returns to
        // one.
        if (isEnter)
        {
            if (!stepState[state])
            {
                if (state != 0 && pType == PlaceType.Basic && !stepState[0])
                {
                    return;
                }

                //考虑下奶油的逻辑
                if (state > 0 && state < 5)
                {
                    if (stepState[1] || stepState[2] || stepState[3] || stepState[4])
                    {
                        return;
                    }
                }

                //奶油内容 考虑逻辑
                if (state == 7)
                {
                    if (!stepState[1] && !stepState[2] && !stepState[3] && !stepState[4])
                    {
                        return;
                    }
                }

                // An absolute scale, unlike the multiplying one in touchDown.
                transform.localScale = Vector3.one * 1.2f;
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    //设置必备物品
    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        for (int i = 0; i < needList.Length; i++)
        {
            if (needList != null && needList[i] == 1)
            {
                // Sets steps directly, without the ordering rules that setState applies.
                stepState[i] = true;
                if (img_foods != null && img_foods.Length > i)
                {
                    if (img_foods[i])
                    {
                        img_foods[i].SetActive(true);
                    }
                }
                // Item 7 reveals the cream here even if no item 1–4 is set.
                if (i == 7)
                {
                    for (int j = 0; j < obj_creamList.Length; j++)
                    {
                        obj_creamList[j].SetActive(true);
                    }
                }
                logicIce(i);
            }
        }
    }

    //冰淇淋逻辑
    void logicIce(int state)
    {

    }
}
