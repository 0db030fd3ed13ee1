/*
 * Runs one drink in a numbered slot of the drinks machine. It counts down a make time, switches
 * its spine animation and looping sound as it goes, and once ready lets the player drag it onto a
 * guest or a rubbish target. Shop5DrinksManager creates it and calls setMakeTime and setIndex; the
 * drink reports back through startMachine, stopMachine and setIsUse. state 0 means making, and any
 * larger value means ready to drag. Pause and resume arrive through the static GameHUD events.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

public class Shop5DrinksControl : FoodPlateControl
{
    const string sp_idle = "idle";
    const string sp_daojiu = "daojiu";
    const string sp_daoman = "daoman";
    float makeTimeMax = 5;

    [HideInInspector]
    public int state;
    /// <summary>
    /// Seconds left. Without a setMakeTime call it starts at 0, so the first Update finishes the
    /// drink at once.
    /// </summary>
    float makeTime;
    int useIndex;
    int lv;


    public SkeletonGraphic spine_Animation;
    private Spine.AnimationState spine_State;

    public AudioClip sfx_drinkM_making;
    AudioSource as_drinkM_making;

    bool isGuestNeed;
    bool isPlaySound;

    public Image img_time;
    public Image img_timeBack;

    /// <summary>
    /// Set when makeTime reaches 1 second, so the sp_daojiu animation, the sound and startMachine
    /// fire only once.
    /// </summary>
    bool isDaocha;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        mImage = GetComponent<Image>();
        saveParent = transform.parent;
        // The upgrade level picks the skin: level 0 uses "lv1" and level 2 uses "lv3". The same
        // level indexes the price when the drink is thrown away.
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;

        spine_Animation.initialSkinName = string.Empty;
        spine_Animation.Skeleton.SetSkin("lv" + (lv + 1));
        spine_Animation.Skeleton.SetSlotsToSetupPose();
        spine_State = spine_Animation.AnimationState;

        // isGuestNeed comes from setNeedFood, so it only takes effect when that call comes before
        // Start. Such a drink is ready at once, gets no audio source and hides the timer.
        if (isGuestNeed)
        {
            makeTime = 0;
            state = 1;
            spine_State.SetAnimation(0, sp_daoman, true);
            img_timeBack.gameObject.SetActive(false);
        }
        else
        {
            spine_State.SetAnimation(0, sp_idle, true);
            as_drinkM_making = gameObject.AddComponent<AudioSource>();
            as_drinkM_making.clip = sfx_drinkM_making;
            as_drinkM_making.loop = true;
            as_drinkM_making.volume = MusicControl.instance.musicVolume;

            // The timer ring is shown only when GameBean.isVip is 1.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
        }
    }

    /// <summary>
    /// Remembers that the sound was playing, so ResumeGame restarts only a sound that was cut off
    /// by the pause.
    /// </summary>
    void PuaseGame()
    {
        if (as_drinkM_making)
        {
            if (as_drinkM_making.isPlaying)
            {
                isPlaySound = true;
                as_drinkM_making.Pause();
            }
        }
    }

    void ResumeGame()
    {
        // A drink that is no longer in state 0 stays silent on resume; the flag is cleared either
        // way.
        if (state == 0)
        {
            if (GameBean.isSoundOn == 1 && as_drinkM_making && isPlaySound)
            {
                as_drinkM_making.Play();
            }
        }
        isPlaySound = false;
    }

    public void setMakeTime(float t)
    {
        makeTimeMax = t;
        makeTime = makeTimeMax;
    }

    public void setIndex(int index)
    {
        useIndex = index;
    }

    /// <summary>
    /// Frees the slot and makes the manager refill every empty slot at once.
    /// </summary>
    void setIsUse()
    {
        Shop5DrinksManager.instance.isUse[useIndex] = false;
        Shop5DrinksManager.instance.createDrinks();
    }

    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        isGuestNeed = isInit;
    }

    void Update()
    {
        // Returning while paused freezes the countdown and the timer fill.
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }

        if (state == 0)
        {
            mImage.raycastTarget = false;
            makeTime -= Time.deltaTime;
            // The fill grows from 0 to 1: with makeTimeMax 5 and 3 seconds left, it is 1 - 3/5 =
            // 0.4.
            img_time.fillAmount = 1 - makeTime / makeTimeMax;

            if (!isDaocha && makeTime <= 1) {
                isDaocha = true;
                Shop5DrinksManager.instance.startMachine(useIndex);
                spine_State.SetAnimation(0, sp_daojiu, true);

                if (GameBean.isSoundOn == 1 && as_drinkM_making)
                {
                    as_drinkM_making.Play();
                }
            }

            // At 0 the drink becomes ready: it takes raycasts again, its sound and machine stop,
            // and sp_daoman loops.
            if (makeTime <= 0)
            {
                state = 1;
                img_timeBack.gameObject.SetActive(false);
                mImage.raycastTarget = true;

                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                }

                as_drinkM_making.Stop();
                Shop5DrinksManager.instance.stopMachine(useIndex);
                spine_State.SetAnimation(0, sp_daoman, true);
            }
        }
    }

    public override void touchDown()
    {
        // Only ready drinks can be picked up. Moving the drink under the canvas draws it above the
        // other UI while dragged, and its own raycast target stays off while it is held.
        if (state > 0)
        {
            mImage.raycastTarget = false;
            GameManager.instance.tempDragFoodPlate = this;
            transform.SetParent(GameManager.instance.mCanvas.transform);
            transform.localScale = Vector3.one * 1.2f;
            updatePoint();
        }
    }

    public override void touchUp()
    {
        // tempGuest and tempRubbish are read from GameManager at release. A guest that accepts
        // through isEat counts a sale and a task step and frees the slot; a refusal sends the
        // drink back.
        if (GameManager.instance.tempGuest)
        {
            if (GameManager.instance.tempGuest.isEat(this))
            {
                TaskShop.updateAchievementTask("task_32", 1, false);
                GameManager.saleFood(foodType);
                setIsUse();
                Destroy(gameObject);
            }
            else
            {
                resetPoint();
            }
        }
        else if (GameManager.instance.tempRubbish && !GuideManange.isDoGuide)
        {
            // Dropping on the rubbish target reduces gold by half of this level's price. This
            // branch is skipped while a guide runs.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
            Destroy(gameObject);
            setIsUse();
        }
        else
        {
            resetPoint();
        }
        
    }

    public override void drag()
    {
        if (state > 0)
        {
            updatePoint();
        }  
    }

	/// <summary>
	/// After the base reset, only a ready drink takes raycasts again.
	/// </summary>
	protected override void resetPoint(){
		base.resetPoint();
        if (state > 0)
        {
            mImage.raycastTarget = true;
        }
	}

    /// <summary>
    /// Unsubscribing stops the static GameHUD events from calling into this destroyed drink.
    /// </summary>
    void OnDestroy() {
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;

        if (as_drinkM_making) {
            if (as_drinkM_making.isPlaying)
            {
                as_drinkM_making.Stop();
            }
        }
    }
}
