/*
 * Implements a grill slot with four states: -1 empty, 0 raw, 1 cooked, 2 burnt. A topping drop
 * calls startWorking on an empty grill, once enter and exit have registered this grill in
 * Shop6MakeFoodManager.temp_kaoxiaQi. Update moves raw food to cooked when makeTime runs out.
 * Outside the tutorial it then moves cooked food to burnt when failTime runs out, and that
 * countdown halts while prop 0 is selected. Cooked or burnt food can be dragged: a matching plate
 * takes cooked food through setState(order), the rubbish clears either one, and any other drop
 * returns the food. The ring sprites, loop sound and effects follow the state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shop6KaoxiaControl : MonoBehaviour
{
    [Header("数据文件")]
    public ShopUpgradeData myData;
    /// <summary>
    /// Step index passed to the plate, both to fill it and to highlight it.
    /// </summary>
    public int order;
    private float makeTimeMax = 5f;
    private float makeTime;
    [HideInInspector]
    public float failTime = 12;//烤懂 糊的倒计时;
    [HideInInspector]
    public float failTimeConst = 12;//烤懂 糊的倒计时;
    public AudioClip sfx_making;
    public AudioClip sfx_burnting;
    private AudioSource as_sfx_making;
    private int lv;
    protected Transform saveParent;
    public Image img_time;
    public Image img_timeBack;
    public Image img_timeLight;
    public Animation timeAnim;
    public RectTransform i_trans_burnt;
    public RectTransform i_trans_cooked;
    public RectTransform i_trans_raw;
    public ParticleSystem eff_cooked;
    public ParticleSystem eff_burnt;
    public FoodItemControl.FoodType foodType = FoodItemControl.FoodType.shop6_tang;
    private int state = -1;//-1：无食材  0：原始  1：熟  2：烤焦
    /// <summary>
    /// While true, Update returns early, so neither timer runs during a drag.
    /// </summary>
    private bool isDragFood;
    /// <summary>
    /// Makes the switch to warning sprite set 2 happen only once per cooking.
    /// </summary>
    private bool isUpcomingBurnt;
    protected bool isPlaySound;
    /// <summary>
    /// Picks one entry from each of GameManager's three parallel sprite arrays; the ring animation
    /// runs only for set 2.
    /// </summary>
    public void setTimeSprite(int state)
    {
        img_timeBack.sprite = GameManager.instance.spx_timeBack[state];
        img_time.sprite = GameManager.instance.spx_time[state];
        img_timeLight.sprite = GameManager.instance.spx_timeLight[state];
        if (state == 2)
        {
            timeAnim.enabled = true;
        }
        else
        {
            timeAnim.enabled = false;
        }
    }
    /// <summary>
    /// A null clip leaves the current clip in place; the volume is read again on every call.
    /// </summary>
    private void setSoundClip(AudioClip clip, bool isLoop)
    {
        if (clip != null)
        {
            as_sfx_making.clip = clip;
            as_sfx_making.loop = isLoop;
            as_sfx_making.volume = MusicControl.instance.musicVolume;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        img_timeBack.gameObject.SetActive(false);
        makeTimeMax = myData.makeTime[lv];
        makeTime = makeTimeMax;
        failTime = failTimeConst;
        setTimeSprite(0);
        i_trans_cooked.gameObject.SetActive(false);
        i_trans_burnt.gameObject.SetActive(false);
        i_trans_raw.gameObject.SetActive(false);
        as_sfx_making = gameObject.AddComponent<AudioSource>();
        setSoundClip(sfx_making, true);
        // Puts the grill into the empty state, with timers full and sound stopped.
        disactiveItem();
        // Static events; OnDestroy unsubscribes them.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    public void startWorking()
    {
        // Only an empty grill starts cooking, so later calls are ignored until disactiveItem
        // empties it.
        if (state == -1)
        {
            setSoundClip(sfx_making, true);
            playerSound();
            state = 0;
            isUpcomingBurnt = false;
            setTimeSprite(0);
            // The ring is shown only to VIP players.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;
            i_trans_raw.gameObject.SetActive(true);
            if (GuideManange.isDoGuide && GameBean.select_chapter == 5 && GuideManange.guide6Index == 15)
            {
                GuideShop6.instance.nextStep();
            }
        }
    }

    public bool isWorking()
    {
        return state != -1;
    }

    private void Update()
    {
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }
        if (isDragFood)
        {
            return;
        }
        switch (state)
        {
            case 0:
                makeTime -= Time.deltaTime;
                // For example, with makeTimeMax 4 and 1 second left, the fill is 0.75.
                img_time.fillAmount = 1 - makeTime / makeTimeMax;
                if (makeTime <= 0)
                {
                    i_trans_raw.gameObject.SetActive(false);
                    i_trans_cooked.gameObject.SetActive(true);
                    state = 1;
                    setTimeSprite(1);
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                    if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
                    {
                        GuideShop6.instance.nextStep();
                    }
                }
                break;
            case 1:
                // During the tutorial, cooked food never burns.
                if (GuideManange.isDoGuide)
                {//引导没有计时
                    return;
                }
                // While prop 0 is selected, the countdown stops and the fill stays where it is.
                if (!PropManager.selectPropList[0])
                {
                    failTime -= Time.deltaTime;
                }
                img_time.fillAmount = 1 - failTime / failTimeConst;
                // With failTimeConst 12, the fill reaches 0.75 when 3 seconds are left, which
                // switches the ring to the warning sprites.
                if (!isUpcomingBurnt && img_time.fillAmount >= 0.75f)
                {
                    isUpcomingBurnt = true;
                    setTimeSprite(2);
                }
                if (failTime <= 0)
                {
                    // In activity mode with game type 2, burning food ends the activity.
                    if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2)
                    {
                        GameHUD.instance.endActivity();
                    }
                    i_trans_cooked.gameObject.SetActive(false);
                    i_trans_burnt.gameObject.SetActive(true);
                    TaskShop.updateAchievementTask("task_80", 1);
                    // Reset now so the next cooking starts with a full countdown.
                    failTime = failTimeConst;
                    img_timeBack.gameObject.SetActive(false);
                    state = 2;
                    // Replaces the cooking loop with the burning loop.
                    setSoundClip(sfx_burnting, true);
                    playerSound();
                }
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Empties the grill: items go back under this object hidden, timers refill, sound stops, the
    /// state returns to -1 and GameManager.tempGameobject is cleared.
    /// </summary>
    private void disactiveItem()
    {
        i_trans_raw.gameObject.SetActive(false);
        i_trans_cooked.gameObject.SetActive(false);
        i_trans_burnt.gameObject.SetActive(false);
        resetPoint(i_trans_cooked);
        resetPoint(i_trans_burnt);
        makeTime = makeTimeMax;
        failTime = failTimeConst;
        stopSound();
        state = -1;
        img_timeBack.gameObject.SetActive(false);
        GameManager.instance.tempGameobject = null;
    }

    public void touchDown()
    {
        // Raw or empty grills cannot be dragged from.
        if (state > 0)
        {
            isDragFood = true;
            GameManager.instance.tempGameobject = gameObject;
            // The loop sound is silent during the drag; touchUp restarts it if the food returns.
            stopSound();
            if (state == 1)
            {
                // In the tutorial the cooked item stays under the grill and updatePoint moves it
                // in the grill's own space.
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 5)
                    {
                        GuideShop6.instance.nextStep();
                    }
                }
                else
                {
                    img_timeBack.gameObject.SetActive(false);
                    i_trans_cooked.SetParent(GameManager.instance.mCanvas.transform);
                }
                eff_cooked.Stop();
            }
            else if (state == 2)
            {
                // Burnt food is always lifted onto the canvas.
                i_trans_burnt.SetParent(GameManager.instance.mCanvas.transform);
                eff_burnt.Stop();
            }
            updatePoint();
        }
    }

    public void touchUp()
    {
        // Cleared first so the timers resume whatever the outcome.
        isDragFood = false;
        if (state > 0)
        {
            // Both items go back and are hidden; the branches below show the one matching the
            // state.
            resetPoint(i_trans_cooked);
            resetPoint(i_trans_burnt);
            i_trans_cooked.gameObject.SetActive(false);
            i_trans_burnt.gameObject.SetActive(false);
            if (state == 1)
            {
                // The ring is shown again for VIP players before the drop target is checked.
                img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
                if (GameManager.instance.tempEnterFoodPlate && (GameManager.instance.tempEnterFoodPlate.foodType == foodType))
                {
                    // A plate that takes the food empties the grill and returns early, so the
                    // rubbish check is skipped.
                    if (GameManager.instance.tempEnterFoodPlate.setState(order))
                    {
                        if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
                        {
                            GuideShop6.instance.nextStep();
                        }
                        disactiveItem();
                        return;
                    }
                }
                // The plate was missing, of another type, or refused the step, so the cooked food
                // goes back on the grill.
                eff_cooked.Play();
                i_trans_cooked.gameObject.SetActive(true);
                if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
                {
                    GuideShop6.instance.backStep();
                }
            }
            else if (state == 2)
            {
                i_trans_burnt.gameObject.SetActive(true);
                eff_burnt.Play();
            }

            // Cooked or burnt food dropped in the rubbish triggers a fixed reduceGold(10), and the
            // grill is emptied.
            if (GameManager.instance.tempRubbish)
            {
                GameManager.instance.tempRubbish.reduceGold(10);
                disactiveItem();
            }
            else
            {
                // Keeps the ring drawn above the returned item, and restarts whichever loop clip
                // matches the state.
                img_timeBack.transform.SetAsLastSibling();
                playerSound();
            }
        }
    }

    public void drag()
    {
        if (state > 0)
        {
            updatePoint();
        }
    }

    public void enter()
    {
        // Registers this grill as the target for a topping drop; exit clears it.
        Shop6MakeFoodManager.instance.temp_kaoxiaQi = this;
    }

    public void exit()
    {
        Shop6MakeFoodManager.instance.temp_kaoxiaQi = null;
    }
    //-------------------------------事件函数

    private void updatePoint()
    {
        Vector2 mV2;
        // In the tutorial only the cooked item is moved, within its parent's space, matching
        // touchDown, which does not lift it.
        if (GuideManange.isDoGuide)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(i_trans_cooked.parent as RectTransform,
                Input.mousePosition,
                GameManager.instance.mCamera,
                out mV2))
            {
                i_trans_cooked.anchoredPosition = mV2;
            }
        }
        else
        {
            // Outside the tutorial both items sit on the canvas, so both follow the pointer.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.instance.mCanvas.transform as RectTransform,
                Input.mousePosition,
                GameManager.instance.mCamera,
                out mV2))
            {
                i_trans_cooked.anchoredPosition = mV2;
                i_trans_burnt.anchoredPosition = mV2;
            }
        }
        if (GameManager.instance.tempEnterFoodPlate && (GameManager.instance.tempEnterFoodPlate.foodType == foodType))
        {
            // Highlights the hovered plate's step only when its type matches this grill's food
            // type.
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order);
        }
    }

    /// <summary>
    /// 重置坐标到初始点
    /// </summary>
    protected virtual void resetPoint(RectTransform mRectTransform)
    {
        // Puts the item back under the grill at its origin at scale one.
        mRectTransform.SetParent(transform);
        mRectTransform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
    }

    private void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            // Remembers that the sound was paused, so ResumeGame restarts only a sound this method
            // paused.
            isPlaySound = true;
        }
    }
    private void ResumeGame()
    {
        // Resumes only if the grill still holds food and sound is enabled; the flag is cleared
        // either way.
        if (state != -1 && as_sfx_making && isPlaySound && GameBean.isSoundOn == 1)
        {
            as_sfx_making.Play();
        }
        isPlaySound = false;
    }
    public virtual void OnDestroy()
    {
        stopSound();
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }

    private void playerSound()
    {
        // Does nothing if the clip is already playing, so repeated calls never restart it.
        if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
        {
            as_sfx_making.Play();
        }
    }

    private void stopSound()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Stop();
        }
    }
}
