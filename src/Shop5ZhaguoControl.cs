/*
 * Runs one fryer slot as a small state machine. spawnFood moves it from idle to frying, Update
 * counts down the frying time and then the burning time, and the player drags the cooked or burnt
 * item to a plate, to the bin or back to the slot. The timer bar and its sprites show progress,
 * and one AudioSource created in Start plays the frying or burning loop. Pause and resume arrive
 * through static GameHUD events, which OnDestroy unsubscribes so they no longer call into a
 * destroyed component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop5ZhaguoControl : MonoBehaviour
{
    public FoodItemControl.FoodType foodType = FoodItemControl.FoodType.shop5_tianfuluo;

    [Header("数据文件")]
    public ShopUpgradeData myData;

    public RectTransform i_trans_cooked;
    public RectTransform i_trans_burnt;

    public AudioClip sfx_making;
    public AudioClip sfx_burnting;
    AudioSource as_sfx_making;


    public GameObject eff_making;
    public GameObject eff_burnt;

    /// <summary>
    /// Frying time, replaced in Start by makeTime at the slot's upgrade level.
    /// </summary>
    float makeTimeMax = 5;
    float makeTime;
    /// <summary>
    /// Burn countdown while the food is cooked; failTimeConst is the value it resets to.
    /// </summary>
    float failTime = 6;
    float failTimeConst = 6;

    int state = -1;//0正在炸 1成功状态 2烧焦状态

    bool isDragFood;
    int lv;
    public int order;

    public Image img_time;
    public Image img_timeBack;
    public Image img_timeLight;
    public Animation timeAnim;

    bool isUpcomingBurnt;//是否已提示生活烧焦

    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        img_timeBack.gameObject.SetActive(false);
        makeTimeMax = myData.makeTime[lv];
        makeTime = makeTimeMax;
        failTime = failTimeConst;
        eff_making.SetActive(false);
        eff_burnt.SetActive(false);
        // disactiveItem also clears GameManager's drag object, so GameManager.instance must exist
        // by Start.
        disactiveItem();
        as_sfx_making = gameObject.AddComponent<AudioSource>();
        as_sfx_making.playOnAwake = false;
        setSoundClip(sfx_making, true);

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    /// <summary>
    /// Index 0 is used while frying, 1 when cooked and 2 for the burn warning, which is the only
    /// one with its animation on.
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

    protected bool isPlaySound;

    void Update()
    {
        // A pause and an active drag both freeze the timers.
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
                // The fill rises from 0 to 1: with makeTimeMax 5 and 2 seconds left it is 0.6.
                img_time.fillAmount = 1 - makeTime / makeTimeMax;
                if (makeTime <= 0)
                {
                    state = 1;
                    setTimeSprite(1);
                    i_trans_cooked.gameObject.SetActive(true);
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                }

                break;
            case 1:
                // During the guide, cooked food never burns.
                if (GuideManange.isDoGuide) return;
                // While the first selected prop is on, the burn countdown holds still.
                if (!PropManager.selectPropList[0])
                {
                    failTime -= Time.deltaTime;

                }
                img_time.fillAmount = 1 - failTime / failTimeConst;

                // With failTimeConst 6 the warning comes at fill 0.75, after 4.5 seconds with 1.5
                // left; the flag limits it to one switch per batch.
                if (!isUpcomingBurnt && img_time.fillAmount >= 0.75f)
                {
                    isUpcomingBurnt = true;
                    setTimeSprite(2);
                }
                // Burning ends an activity-mode round of game type 2, counts an achievement, and
                // swaps to the burnt image and its looping sound.
                if (failTime <= 0)
                {
                    if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2)
                    {
                        GameHUD.instance.endActivity();
                    }
                    TaskShop.updateAchievementTask("task_80", 1, false);
                    i_trans_cooked.gameObject.SetActive(false);
                    i_trans_burnt.gameObject.SetActive(true);
                    eff_making.SetActive(false);
                    eff_burnt.SetActive(true);
                    failTime = failTimeConst;
                    img_timeBack.gameObject.SetActive(false);
                    state = 2;
                    setSoundClip(sfx_burnting, true);
                    playerSound();
                }


                break;
            case 2:


                break;
        }
    }

    /// <summary>
    /// Returns the slot to idle (-1) with full timers and both images hidden in their rest place.
    /// </summary>
    void disactiveItem()
    {
        i_trans_cooked.gameObject.SetActive(false);
        i_trans_burnt.gameObject.SetActive(false);
        resetPoint(i_trans_cooked);
        resetPoint(i_trans_burnt);
        makeTime = makeTimeMax;
        failTime = failTimeConst;
        img_timeBack.gameObject.SetActive(false);
        stopSound();
        state = -1;
        GameManager.instance.tempGameobject = null;
    }

    void playEff()
    {
        if (state == 0 || state == 1)
        {
            eff_making.SetActive(true);
        }
        else if (state == 2)
        {
            eff_burnt.SetActive(true);
        }
    }

    void stopEff()
    {
        eff_making.SetActive(false);
        eff_burnt.SetActive(false);
    }

    /// <summary>
    /// Only cooked or burnt food can be picked up. The visible item moves to the canvas at 1.2
    /// scale, and sound and effects stop while it is held.
    /// </summary>
    public void touchDown()
    {
        if (state > 0)
        {
            isDragFood = true;
            stopEff();
            GameManager.instance.tempGameobject = gameObject;
            stopSound();
            if (state == 1)
            {
                i_trans_cooked.SetParent(GameManager.instance.mCanvas.transform);
                i_trans_cooked.localScale = i_trans_cooked.localScale * 1.2f;
                img_timeBack.gameObject.SetActive(false);
            }
            else if (state == 2)
            {
                i_trans_burnt.SetParent(GameManager.instance.mCanvas.transform);
                i_trans_burnt.localScale = i_trans_burnt.localScale * 1.2f;
            }

            updatePoint();
        }
    }


    public void touchUp()
    {
        isDragFood = false;
        if (state > 0)
        {
            // Cooked food is served only to a matching plate whose setState accepts this order;
            // burnt food can only go to the bin or back to the slot.
            if (state == 1 && GameManager.instance.tempEnterFoodPlate != null &&
                GameManager.instance.tempEnterFoodPlate.foodType == foodType &&
                GameManager.instance.tempEnterFoodPlate.setState(order))
            {
                disactiveItem();
                return;
            }

            if (state == 1)
            {
                // On a cooked release the timer bar comes back only for VIP players.
                img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            }
            if (GameManager.instance.tempRubbish)
            {
                // The bin charges a fixed 10 in either state and empties the slot.
                GameManager.instance.tempRubbish.reduceGold(10);
                disactiveItem();

            }
            else
            {
                // Otherwise the item snaps back and the sound and effect resume.
                resetPoint(i_trans_cooked);
                resetPoint(i_trans_burnt);
                img_timeBack.transform.SetAsLastSibling();
                playerSound();
                playEff();


            }

        }

    }

    /// <summary>
    /// Called for each drag event; it moves the held item only when there is one.
    /// </summary>
    public void drag()
    {
        if (state > 0)
        {
            updatePoint();
        }
    }


    void updatePoint()
    {
        Vector2 localPoint;
        // Both images follow the pointer in canvas space, and only the active one is visible.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.instance.mCanvas.transform as RectTransform
            , Input.mousePosition, GameManager.instance.mCamera, out localPoint))
        {
            i_trans_cooked.anchoredPosition = localPoint;
            i_trans_burnt.anchoredPosition = localPoint;
        }
        if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType)
        {
            GameManager.instance.tempEnterFoodPlate.setEnterBig(true, order);
        }
    }

    protected virtual void resetPoint(RectTransform mRectTransform)
    {
        mRectTransform.SetParent(transform);
        mRectTransform.localScale = new Vector3(1, 1, 1);
        mRectTransform.anchoredPosition = Vector2.zero;
    }

    public void spawnFood()
    {
        // Only an idle slot starts frying; callers check this first through getState.
        if (state == -1)
        {
            setSoundClip(sfx_making, true);
            playerSound();
            state = 0;
            playEff();
            isUpcomingBurnt = false;
            setTimeSprite(0);
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;
        }
    }

    public int getState()
    {
        return state;
    }


    /// <summary>
    /// Remembers that the loop was playing, so ResumeGame restarts it, and only when sound is on.
    /// </summary>
    void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            isPlaySound = true;
        }
    }

    void ResumeGame()
    {
        if (as_sfx_making && isPlaySound && GameBean.isSoundOn == 1)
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

    void setSoundClip(AudioClip clip, bool isLoop)
    {
        // A null clip leaves the previous clip in place, and the volume follows the music volume.
        if (clip != null)
        {
            as_sfx_making.clip = clip;
            as_sfx_making.loop = isLoop;
            as_sfx_making.volume = MusicControl.instance.musicVolume;
        }
    }

    void playerSound()
    {

        // A clip that is already playing is not restarted.
        if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
        {
            as_sfx_making.Play();
        }
    }

    void stopSound()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Stop();
        }
    }

}
