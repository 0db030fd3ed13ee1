/*
 * Drives one wok that takes two ingredients, cooks them and hands the result to c_stackItem. Start
 * disables the wok while the shop is below its unlock level. Dropped ingredients reach setStatus,
 * which records each in stepStatus and starts cooking once both are in. Update runs the cook timer
 * in step 1, and getFood then calls c_stackItem.setNumFull and returns the wok to step 0. Steps 2
 * and 3 hold a burn countdown and a draggable burnt marker that touchDown and touchUp send to the
 * rubbish target. One added AudioSource carries both loops and follows GameHUD's pause events.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class Shop4MakeIngredientsContorl : MonoBehaviour
{
    public FoodItemControl.FoodType foodType;
    public ShopUpgradeData myData;
    public ShopUpgradeData myItemData;
    public StackItemControl c_stackItem;
    int lv;
    int lvItem;

    [Header("食物做糊时间")]
    public float burntTimeConst = 12;
    string sp_idle1 = "idle1";
    string sp_idle2 = "idle2";
    string sp_idle3 = "idle3";
    string sp_burnt = "chaohu";
    string sp_chao = "chao";
    string sp_chaoshu = "chaoshu";

    public SkeletonGraphic spine_skeleton;
    Spine.AnimationState spine_State;


    [HideInInspector]
    public float makeTime = 8;
    [HideInInspector]
    public float burntTime = 12;
    [HideInInspector]
    public float makeTimeMax;

    /// <summary>
    /// 0 waiting for ingredients, 1 cooking, 2 burn countdown, 3 burnt.
    /// </summary>
    int step = 0;

    public AudioClip sfx_making;
    public AudioClip sfx_burnting;
    AudioSource as_sfx_making;

    /// <summary>
    /// True while the burnt marker is held, so Update makes it follow the pointer.
    /// </summary>
    bool isBruntDrag;
    public RectTransform mBurntTarget;

    /// <summary>
    /// One flag per ingredient, index 0 and 1. setStatus sets them, and both are cleared together
    /// when cooking starts.
    /// </summary>
    public bool[] stepStatus;
    public Image img_time;
    public Image img_timeBack;
    void Start()
    {
        // Returns before any setup, so a locked wok gets no AudioSource and no event handlers.
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            gameObject.SetActive(false);
            return;
        }

        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        lvItem = GameBean.getShopBean().shopUpgradeList_lv[myItemData.key];
        img_timeBack.gameObject.SetActive(false);
        spine_skeleton.Skeleton.SetSkin("chaoguo" + (lv + 1));
        spine_skeleton.Skeleton.SetSlotsToSetupPose();
        spine_State = spine_skeleton.AnimationState;
        spine_State.SetAnimation(0, sp_idle1, true);
        makeTimeMax = myData.makeTime[lv];

        resetStatus();

        as_sfx_making = gameObject.AddComponent<AudioSource>();
        setSoundClip(sfx_making, true);

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    /// <summary>
    /// Enlarges the wok to 1.2 while an ingredient it still lacks hovers over it, and restores the
    /// normal size on leave. It is ignored once cooking has started.
    /// </summary>
    public void setEnterBig(bool isEnter, int order)
    {
        if (step != 0)
        {
            return;
        }

        if (isEnter)
        {
            if (stepStatus[order]) { return; }

            if (!stepStatus[order])
            {
                transform.localScale = Vector3.one * 1.2f;
            }

        }
        else
        {
            transform.localScale = Vector3.one;

        }
    }

    /// <summary>
    /// Returns the wok to step 0 with full timers and the burnt marker hidden and centred.
    /// </summary>
    public void resetStatus()
    {
        step = 0;
        burntTime = burntTimeConst;
        mBurntTarget.localScale = Vector3.one;
        mBurntTarget.anchoredPosition = Vector2.zero;
        makeTime = makeTimeMax;
        mBurntTarget.gameObject.SetActive(false);
    }

    /// <summary>
    /// Collecting resets the wok, so makeTime is full again for the next batch.
    /// </summary>
    void getFood()
    {
        stopSound();
        c_stackItem.setNumFull();
        spine_State.SetAnimation(0, sp_idle1, true);
        resetStatus();

        if (GuideManange.isDoGuide && GameBean.select_chapter == 3 && GuideManange.guide4Index == 22)
        {
            GuideShop4.instance.nextStep();
        }
    }

    public void touchDown()
    {
        // Input is ignored while the game is paused or after it ends.
        if (GameHUD.instance.isPauseGame || GameHUD.instance.isEnd)
        {
            return;
        }

        switch (step)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                getFood();
                break;
            case 3:
                // Lifts the burnt marker to the canvas so that updatePoint can place it in canvas
                // coordinates each frame.
                isBruntDrag = true;
                mBurntTarget.SetParent(GameManager.instance.mCanvas.transform);
                mBurntTarget.localScale = Vector3.one * 1.2f;
                mBurntTarget.gameObject.SetActive(true);
                spine_State.SetAnimation(0, sp_idle1, true);
                GameManager.instance.tempGameobject = gameObject;
                stopSound();
                break;
        }
    }

    public void touchUp()
    {
        if (GameHUD.instance.isPauseGame || GameHUD.instance.isEnd)
        {
            return;
        }

        switch (step)
        {
            case 0:
                break;
            case 1:
                //被采集中，立刻返回 什么都不做
                break;
            case 2:
                //被采集中，立刻返回 什么都不做
                break;
            case 3:
                if (GameManager.instance.tempRubbish)
                {
                    // Dropping on the rubbish target charges half the item price at its level,
                    // e.g. price 30 gives 15, and empties the wok. Otherwise the burnt animation
                    // and sound resume.
                    GameManager.instance.tempRubbish.reduceGold(myItemData.price[lvItem] / 2);
                    resetStatus();
                }
                else
                {
                    playerSound();
                    spine_State.SetAnimation(0, sp_burnt, true);
                }
                resetPoint();
                break;
        }
        GameManager.instance.tempGameobject = null;
    }

    /// <summary>
    /// enter and exit record this wok in GameManager.tempEnterMakeIngredients; exit also undoes the
    /// hover enlargement.
    /// </summary>
    public void enter()
    {
        GameManager.instance.tempEnterMakeIngredients = this;
    }

    public void exit()
    {
        setEnterBig(false, 0);
        GameManager.instance.tempEnterMakeIngredients = null;
    }

    /// <summary>
    /// Marks an ingredient index as added; ignored unless the wok is waiting. Each new ingredient
    /// shows its own idle animation: ingredient 0 gives idle3 and ingredient 1 gives idle2.
    /// </summary>
    public void setStatus(int index)
    {
        if (step != 0)
        {
            return;
        }

        if (!stepStatus[0] && index == 0)
        {
            spine_State.SetAnimation(0, sp_idle3, true);
        }
        else if (!stepStatus[1] && index == 1)
        {
            spine_State.SetAnimation(0, sp_idle2, true);
            if (GuideManange.isDoGuide && GameBean.select_chapter == 3 && GuideManange.guide4Index == 21)
            {
                GuideShop4.instance.nextStep();
            }
        }

        if (!stepStatus[index])
        {
            stepStatus[index] = true;
        }

        // Once both are in, cooking starts. The flags are cleared for the next batch, the timer
        // bar appears only for VIP players, and the tutorial cuts the cook time to a third.
        if (stepStatus[0] && stepStatus[1])
        {
            transform.localScale = Vector3.one;
            setSoundClip(sfx_making, true);
            playerSound();
            step = 1;
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;
            if (GuideManange.isDoGuide)
            {
                makeTime = makeTimeMax / 3;
            }

            spine_State.SetAnimation(0, sp_chao, true);

            stepStatus[0] = false;
            stepStatus[1] = false;

            // Only the zhajiangmian wok counts toward task 3_9.
            if (foodType == FoodItemControl.FoodType.shop4_zhajiangmian)
            {
                TaskShop.updateChapterTask("3_9", 1, false);
            }
        }
    }

    public void effStop(ParticleSystem eff)
    {
        if (eff)
        {
            eff.Stop();
        }
    }

    public void effPlay(ParticleSystem eff)
    {
        if (eff)
        {
            eff.Play();
        }
    }

    void Update()
    {
        if (GameHUD.instance.isPauseGame || GameHUD.instance.isEnd)
        {
            return;
        }

        switch (step)
        {
            case 0:
                break;
            case 1:
                // With makeTimeMax 9, outside the tutorial the bar reads 1 - 6/9 ≈ 0.33 after 3
                // seconds. In the tutorial makeTime starts at 3 and reads the same 0.33 after 1
                // second.
                makeTime -= Time.deltaTime;

                // A tutorial batch is measured against its own third.
                img_time.fillAmount = 1 - (makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax));

                if (makeTime <= 0)
                {
                    img_timeBack.gameObject.SetActive(false);
                    getFood();
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                }
                break;
            case 2:
                // While prop slot 0 is selected, the burn countdown pauses.
                if (!PropManager.selectPropList[0])
                {
                    burntTime -= Time.deltaTime;
                }
                if (burntTime <= 0)
                {
                    spine_State.SetAnimation(0, sp_burnt, true);

                    TaskShop.updateAchievementTask("task_80", 1, false);
                    step = 3;
                    // Burning also sets the HUD's isBurned flag and swaps the loop to the burning
                    // clip.
                    GameHUD.instance.isBurned = true;
                    stopSound();
                    setSoundClip(sfx_burnting, true);
                    playerSound();
                }
                break;
            case 3:
                if (isBruntDrag)
                {
                    updatePoint();
                }
                break;
        }
    }

    /// <summary>
    /// If the screen-to-canvas conversion fails, the marker keeps its last position.
    /// </summary>
    void updatePoint()
    {
        Vector2 localPoint;

        if (
                 (RectTransformUtility.ScreenPointToLocalPointInRectangle
                     (GameManager.instance.mCanvas.transform as RectTransform,
                      Input.mousePosition,
                      GameManager.instance.mCamera,
                      out localPoint))
           )
        {
            mBurntTarget.anchoredPosition = localPoint;
        }
    }

    /// <summary>
    /// Puts the marker back under the wok itself and ends the drag without changing the step.
    /// </summary>
    void resetPoint()
    {
        mBurntTarget.SetParent(transform);
        mBurntTarget.localScale = Vector3.one;
        mBurntTarget.anchoredPosition = Vector2.zero;
        mBurntTarget.gameObject.SetActive(false);
        isBruntDrag = false;
    }

    void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            isPlaySound = true;
        }
    }

    /// <summary>
    /// Resumes only a loop that PuaseGame stopped, and only when sound is on.
    /// </summary>
    void ResumeGame()
    {
        if (as_sfx_making && isPlaySound && GameBean.isSoundOn == 1)
        {
            as_sfx_making.Play();
        }
        isPlaySound = false;
    }
    protected bool isPlaySound;

    public virtual void OnDestroy()
    {
        stopSound();
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }

    void setSoundClip(AudioClip clip, bool isLoop)
    {
        if (clip != null)
        {
            as_sfx_making.clip = clip;
            as_sfx_making.loop = isLoop;
            as_sfx_making.volume = MusicControl.instance.musicVolume;
        }
    }

    /// <summary>
    /// Does nothing if the source is already playing, so repeated calls during cooking do not
    /// restart the loop.
    /// </summary>
    void playerSound()
    {
        if (
            as_sfx_making
            && GameBean.isSoundOn == 1
            && !as_sfx_making.isPlaying)
        {
            as_sfx_making.Play();
        }
    }

    void stopSound()
    {
        if (
            as_sfx_making
              && as_sfx_making.isPlaying)
        {
            as_sfx_making.Stop();
        }
    }
}
