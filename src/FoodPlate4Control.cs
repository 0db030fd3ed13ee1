/*
 * Extends the shared plate control for a plate that is built in steps. It adds a 1.2× drag scale
 * and handles drops on a guest or the rubbish bin. Setting any step swaps the i_jianbing_unfold
 * view for i_jianbing_fold.
 */
using UnityEngine;

public class FoodPlate4Control : FoodPlateControl
{
    public GameObject i_jianbing_unfold;
    public GameObject i_jianbing_fold;

    public override void Start(){
        base.Start();
    }

    public override void touchDown(){
        base.touchDown();

        // Multiplies whatever scale base.touchDown left, so the plate grows by 1.2 on top of it.
        transform.localScale = transform.localScale * 1.2f;
    }

    public override void touchUp(){
        // A guest under the drop point is checked before the rubbish bin. A rejected plate, or a
        // drop on neither, returns through resetPoint.
        if(GameManager.instance.tempGuest){
            if(GameManager.instance.tempGuest.isEat(this)){
                GameManager.saleFood(foodType);
                Destroy(gameObject);
            }else{
                resetPoint();
            }
        }else if(GameManager.instance.tempRubbish && !GuideManange.isDoGuide){
            GameManager.instance.tempRubbish.reduceGold(getPrice() / 2);
            Destroy(gameObject);
        }else{
            resetPoint();
        }
        isTouchDown = false;
    }

    public override bool setState(int state)
    {
        // Each step can be set only once. A repeated step returns false and changes nothing.
        if (!stepState[state])
        {
            // On a Basic plate, step 0 must come first: asking for step 2 while stepState[0] is
            // false returns false.
            if (state != 0 && pType == PlaceType.Basic && !stepState[0])
            {
                return false;
            }
            if (i_jianbing_unfold)
            {
                i_jianbing_unfold.SetActive(false);
                i_jianbing_fold.SetActive(true);
            }
            stepState[state] = true;
            img_foods[state].SetActive(true);
            setEnterBig(false, 0);
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        for (int i = 0; i < needList.Length; i++)
        {
            // Only entries equal to 1 mark a step as done and show its image. Other values leave
            // the step untouched.
            if (needList != null && needList[i] == 1)
            {
                stepState[i] = true;
                if (img_foods != null && img_foods.Length > i && img_foods[i])
                {
                    img_foods[i].SetActive(true);
                }
            }
        }

        if (i_jianbing_fold)
        {
            i_jianbing_unfold.SetActive(false);
            i_jianbing_fold.SetActive(true);
        }
    }
}
