/*
 * Runs one roast-duck oven through four states, kept in the state field: -1 empty, 0 cooking, 1
 * cooked and waiting, 2 burnt. spawnDuck starts a batch only from empty. Update then counts down
 * the cook timer and after it the burn timer. touchDown, drag and touchUp let the player pass a
 * cooked duck to c_cutFood or drag a burnt one to the rubbish target. One AudioSource, added at
 * runtime, plays both the cooking and the burning loop and follows GameHUD's static pause and
 * resume events.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class Shop4KaoYaLuControl : MonoBehaviour
{
    [Header("烤炉数据文件")]
    public ShopUpgradeData myData;
    [Header("烤鸭数据文件")]
    public ShopUpgradeData myDuckData;
    public Shop4CutFoodControl c_cutFood;
    public RectTransform i_trans_brunt;
    private float makeTime;
    /// <summary>
    /// Full cook duration for a batch. Start replaces the default 5 with myData.makeTime at the
    /// oven's level, and makeTime counts down from it.
    /// </summary>
    private float makeTimeConst = 5;
    /// <summary>
    /// Seconds a cooked duck may wait before it burns. Update counts it down in state 1, and it
    /// goes back to failTimeConst when the duck burns or is collected.
    /// </summary>
    [HideInInspector] public float failTime = 12;
    [HideInInspector] public float failTimeConst = 12;

    public AudioClip sfx_making;
    public AudioClip sfx_burnting;
    AudioSource as_sfx_making;

    string sp_idle = "idle";
    string sp_burnt = "kaohu";
    string sp_raw = "shengya";
    string sp_cooked = "shuya";
    public SkeletonGraphic spine_kaoya;
    Spine.AnimationState spine_kaoya_State;
    int state = -1;
    /// <summary>
    /// Set when a pause stopped the loop, so ResumeGame restarts only sound that was actually
    /// playing.
    /// </summary>
    protected bool isPlaySound;

    int lv;
    int lv_duck;
    /// <summary>
    /// Parent of this oven, captured in Start; resetPoint puts the burnt marker back under it after
    /// a drag.
    /// </summary>
    protected Transform saveParent;
    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        lv_duck = GameBean.getShopBean().shopUpgradeList_lv[myDuckData.key];
        img_timeBack.gameObject.SetActive(false);

        saveParent = transform.parent;
        makeTimeConst = myData.makeTime[lv];
        makeTime = makeTimeConst;
        failTime = failTimeConst;

        // Skin names are one-based: level 0 selects "kaolu1".
        spine_kaoya.Skeleton.SetSkin("kaolu" + (lv + 1));
        spine_kaoya.Skeleton.SetSlotsToSetupPose();
        spine_kaoya_State = spine_kaoya.AnimationState;
        spine_kaoya_State.SetAnimation(0, sp_idle, true);

        i_trans_brunt.gameObject.SetActive(false);

        // Created at runtime, so the play, stop and pause helpers check that it exists before
        // using it.
        as_sfx_making = gameObject.AddComponent<AudioSource>();
        setSoundClip(sfx_making, true);

        // These are static events, so OnDestroy must remove the handlers or a destroyed oven would
        // still receive calls.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    public Image img_time;
    public Image img_timeBack;
    public Image img_timeLight;
    public Animation timeAnim;
    /// <summary>
    /// Index 0, 1 and 2 pick the cooking, cooked and warning sprites from GameManager's arrays;
    /// only the warning index runs the timer animation.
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
    /// Makes the warning switch fire once per batch; spawnDuck clears it.
    /// </summary>
    bool isUpcomingBurnt;
    void Update()
    {
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }

        switch (state)
        {
            case 0:
                makeTime -= Time.deltaTime;
                // The bar fills as time passes: with makeTimeConst 5 and 3 seconds left,
                // fillAmount is 1 - 3/5 = 0.4.
                img_time.fillAmount = 1 - (makeTime / makeTimeConst);
                if (makeTime <= 0)
                {
                    state = 1;
                    setTimeSprite(1);
                    // The cooked animation name follows the duck level, e.g. lv_duck 1 gives
                    // "shuya2".
                    spine_kaoya_State.SetAnimation(0, sp_cooked + (lv_duck + 1), true);
                    makeTime = makeTimeConst;
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                    if (GuideManange.isDoGuide && GuideManange.guide4Index == 3)
                    {
                        GuideShop4.instance.nextStep();
                    }
                }
                break;
            case 1:
                // During the tutorial a cooked duck never starts burning.
                if (GuideManange.isDoGuide)
                {
                    return;
                }
                // While prop slot 0 is selected, the burn countdown stands still.
                if (!PropManager.selectPropList[0])
                {
                    failTime -= Time.deltaTime;
                }

                // With failTimeConst 12, fillAmount reaches 0.75 when failTime falls to 3, which
                // trips the warning below.
                img_time.fillAmount = 1 - (failTime / failTimeConst);

                //到达危险时间
                if (isUpcomingBurnt == false && img_time.fillAmount >= 0.75f)
                {
                    isUpcomingBurnt = true;
                    setTimeSprite(2);
                }

                if (failTime <= 0)
                {
                    if (ActivityMananger.isPlayActivityMode&& GameManager.gameType==2)
                    {
                       GameHUD.instance.endActivity();
                    }

                    TaskShop.updateAchievementTask("task_80", 1, false);

                    failTime = failTimeConst;
                    state = 2;
                    img_timeBack.gameObject.SetActive(false);
                    setSoundClip(sfx_burnting, true);
                    playerSound();

                    //烤糊
                    spine_kaoya_State.SetAnimation(0, sp_burnt, true);
                }
                break;
        }
    }

    /// <summary>
    /// Does nothing while cooking or empty. When cooked it collects the duck; when burnt it lifts
    /// the burnt marker for dragging.
    /// </summary>
    public void touchDown()
    {
        switch (state)
        {
            case 0://被采集中，立刻返回 什么都不做
                break;
            case 1:
                stopSound();
                //让烤炉重新变空
                //设置烤炉状态
                spine_kaoya_State.SetAnimation(0, sp_idle, true);
                // Passes the duck on to the cutting board before the oven is marked empty.
                c_cutFood.spawnDuck();
                failTime = failTimeConst;
                state = -1;
                img_timeBack.gameObject.SetActive(false);

                if (GuideManange.isDoGuide && GuideManange.guide4Index == 4)
                {
                    GuideShop4.instance.nextStep();
                }
                break;
            case 2:
                GameManager.instance.tempGameobject = gameObject;
                // Moved under the canvas so that the anchored position set by updatePoint is in
                // canvas space.
                i_trans_brunt.SetParent(GameManager.instance.mCanvas.transform);
                updatePoint();
                stopSound();
                spine_kaoya_State.SetAnimation(0, sp_idle, true);
                i_trans_brunt.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only the burnt state changes anything here. Dropped over a rubbish target, the marker
    /// charges 10 gold and empties the oven; otherwise the burnt animation and sound come back.
    /// </summary>
    public void touchUp()
    {
        if (state == 2)
        {
            if (GameManager.instance.tempRubbish)
            {
                GameManager.instance.tempRubbish.reduceGold(10);
                state = -1;
            }
            else
            {
                spine_kaoya_State.SetAnimation(0, sp_burnt, true);
                playerSound();
            }
            resetPoint(i_trans_brunt);
            i_trans_brunt.gameObject.SetActive(false);
        }
        GameManager.instance.tempGameobject = null;
    }

    public void drag()
    {
        if (state == 2)
        {
            updatePoint();
        }
    }

    /// <summary>
    /// Converts the pointer from screen to canvas-local coordinates through mCamera. If the
    /// conversion fails, the marker keeps its last position.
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
            i_trans_brunt.anchoredPosition = localPoint;
        }
    }

    protected virtual void resetPoint(RectTransform mRectTransform)
    {
        mRectTransform.transform.SetParent(saveParent);
        mRectTransform.transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Starts a batch only on an empty oven; calls in any other state do nothing.
    /// </summary>
    public void spawnDuck()
    {
        if (state == -1)
        {
            setSoundClip(sfx_making, true);
            playerSound();

            //设置烤炉状态
            spine_kaoya_State.SetAnimation(0, sp_raw + (lv_duck + 1), true);
            state = 0;
            isUpcomingBurnt = false;
            setTimeSprite(0);
            // The timer bar is shown only when GameBean.isVip is 1.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;
            if (GuideManange.isDoGuide)
            {
                // Tutorial batches cook in a third of the time, e.g. 6 seconds becomes 2.
                makeTime = makeTimeConst / 3;
            }

            TaskShop.updateChapterTask("3_7", 1, false);

            if (GuideManange.isDoGuide && GuideManange.guide4Index == 2)
            {
                GuideShop4.instance.nextStep();
            }
        }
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
    /// Restarts the loop only if PuaseGame stopped it and sound is on; the flag is cleared either
    /// way.
    /// </summary>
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
        if (clip != null)
        {
            as_sfx_making.clip = clip;
            as_sfx_making.loop = isLoop;
            as_sfx_making.volume = MusicControl.instance.musicVolume;
        }
    }

    /// <summary>
    /// Starts playback only when sound is on and nothing is playing, so repeated calls do not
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
