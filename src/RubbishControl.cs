/*
 * Bin the player drops items into. enter and exit mark it as GameManager's hovered bin and open or
 * close the lid, and reduceGold charges for a discard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class RubbishControl : MonoBehaviour
{
    public Image i_cap;
    public Sprite[] sp_cap;//0,关 1,开
    public AudioClip sfx_rubbish_enter, sfx_rubbish_drop;
    public void enter()
    {
        GameManager.instance.tempRubbish = this;
        // The lid opens with a sound only while an item, a plate or an object is being dragged or
        // held.
        if (GameManager.instance.tempDragFoodItem || GameManager.instance.tempDragFoodPlate || GameManager.instance.tempEnterFoodPlate || GameManager.instance.tempGameobject)
        {
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_rubbish_enter);
            }
            i_cap.sprite = sp_cap[1];
        }
    }
    public void exit()
    {

        GameManager.instance.tempRubbish = null;
        i_cap.sprite = sp_cap[0];
    }
    public void reduceGold(int value)
    {
        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(sfx_rubbish_drop);
        }
        TaskShop.updateAchievementTask("task_75", 1);
        i_cap.sprite = sp_cap[0];
        // A charge of 0 becomes 1, so each discard costs at least one gold, and the bin also stops
        // being the hovered target.
        if (value == 0)
            value = 1;
        GameHUD.instance.setEarnGolds(-value);
        GameManager.instance.tempRubbish = null;
        TipsManager.instance.create_t_deductGold(value, transform.position);
    }
}
