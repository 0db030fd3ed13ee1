/*
 * A drink brews on a countdown and, once ready, is dragged to a guest or to the rubbish like a
 * plate. It reuses FoodPlateControl's fields and reset but replaces its touch handlers. state 0 is
 * brewing with a looping machine sound, and state 1 is ready. setIndex gives the DrinksManager
 * slot and setMakeTime gives the brew time. When the drink is served or binned, its slot is freed
 * and DrinksManager is asked to create a new drink. GameHUD pause and resume events are subscribed
 * in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrinksControl : FoodPlateControl
{
    public GameObject img_empty;
    public GameObject img_full;
    public GameObject img_drag;
    [HideInInspector]
    public int state = 0;
    public Image img_time;
    public Image img_timeBack;
    /// <summary>
    /// Seconds left to brew. It stays 0 unless setMakeTime is called, and in that case the first
    /// Update finishes the drink at once.
    /// </summary>
    float makeTime;
    float makeTimeMax = 5;
    /// <summary>
    /// Slot in DrinksManager.isUse that this drink occupies; setIsUse clears it.
    /// </summary>
    int useIndex;
    int lv;
    public AudioClip sfx_drinkM_making;
    AudioSource as_drinkM_making;
    bool isGuestNeed;
    Vector3 orgScale;

    public override void Start()
    {
        base.Start();
        img_time.fillAmount = 0;
        mImage = GetComponent<Image>();

        orgScale = transform.localScale;
        saveParent = transform.parent;
        // Upgrade level of this drink's shop entry, used to pick its price when it is binned.
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        img_empty.SetActive(true);
        img_full.SetActive(false);
        img_drag.SetActive(false);
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;

        if (GuideManange.isDoGuide)
        {
            if (GuideManange.guideIndex == 16 || GuideManange.guideIndex == 17)
            {
                GuideShop1.instance.trans_drink = transform;
            }
        }

        // setNeedFood sets isGuestNeed. It must run before this Start, for example right after
        // instantiation, so that the copy shown in a guest's order skips brewing and the sound.
        if (isGuestNeed)
        {
            makeTime = 0;
            state = 1;
            img_empty.SetActive(false);
            img_full.SetActive(false);
            img_drag.SetActive(true);
            img_timeBack.gameObject.SetActive(false);
        }
        else
        {
            // The timer background is visible only when isVip is 1.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            // Only brewed drinks get an audio source. Guest-order copies leave it null, and the
            // null checks in the pause, resume and destroy handlers allow for that.
            as_drinkM_making = gameObject.AddComponent<AudioSource>();
            as_drinkM_making.clip = sfx_drinkM_making;
            as_drinkM_making.loop = true;
            as_drinkM_making.volume = MusicControl.instance.musicVolume;

            if (GameBean.isSoundOn == 1 && as_drinkM_making)
            {
                as_drinkM_making.Play();
            }
        }
    }

    void PuaseGame()
    {
        if (as_drinkM_making && as_drinkM_making.isPlaying)
        {
            as_drinkM_making.Pause();
        }
    }

    void ResumeGame()
    {
        // Only a drink that is still brewing restarts its loop; a ready drink stays silent after a
        // resume.
        if (state == 0)
        {
            if (GameBean.isSoundOn == 1 && as_drinkM_making)
            {
                as_drinkM_making.Play();
            }
        }
    }

    public void setMakeTime(float t)
    {
        makeTimeMax = t;
        makeTime = makeTimeMax;
        if (GuideManange.isDoGuide)
        {
            makeTime = makeTimeMax / 3;
        }
    }

    public void setIndex(int index)
    {
        useIndex = index;
    }

    void setIsUse()
    {
        DrinksManager.instance.isUse[useIndex] = false;
        DrinksManager.instance.createDrinks();
    }

    public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
        isGuestNeed = isInit;
    }

    void Update()
    {
        if (GameHUD.instance)
        {
            // Returning early freezes makeTime while the game is paused.
            if (GameHUD.instance.isPauseGame)
            {
                return;
            }
        }

        switch (state)
        {
            case 0:
                // The drink cannot be grabbed while brewing; raycasts are turned back on when it
                // becomes ready.
                mImage.raycastTarget = false;
                makeTime -= Time.deltaTime;
                // Fill grows from 0 to 1 as makeTime falls to 0. With a 5 s max and 2 s left, fill
                // is 0.6.
                // A tutorial batch is measured against its own third.
                img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);
                if (makeTime <= 0)
                {
                    state = 1;
                    img_timeBack.gameObject.SetActive(false);
                    img_empty.SetActive(false);
                    img_full.SetActive(true);
                    mImage.raycastTarget = true;
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                    as_drinkM_making.Stop();
                    DrinksManager.instance.stopMachine();
                    if (GuideManange.isDoGuide && GuideManange.guideIndex == 17)
                    {
                        GuideShop1.instance.nextStep();
                    }
                }
                break;
            case 1:
                break;
        }
    }

    public override void touchDown()
    {
        // Touches are ignored while brewing. Base touchDown is not called, so the polygon collider
        // and isTouchDown stay as they are, and raycastTarget controls grabbing instead.
        if (state > 0)
        {
            mImage.raycastTarget = false;
            GameManager.instance.tempDragFoodPlate = this;
            if (GuideManange.isDoGuide && GuideManange.guideIndex == 18)
            {
                GuideShop1.instance.nextStep();
            }
            else
            {
                // Outside that tutorial step, the drink moves under the canvas root so it draws
                // above the other UI while dragged.
                transform.SetParent(GameManager.instance.mCanvas.transform);
            }
            // Scales from the scale captured in Start, not from Vector3.one as the base class
            // does.
            transform.localScale = orgScale * 1.2f;
            updatePoint();
            img_full.SetActive(false);
            img_drag.SetActive(true);
        }
    }

    public override void touchUp()
    {
        if (GameManager.instance.tempGuest)
        {
            // A guest that accepts the drink counts the sale and the achievement. The slot is then
            // freed so a new drink is made, and this drink is destroyed.
            if (GameManager.instance.tempGuest.isEat(this))
            {
                TaskShop.updateAchievementTask("task_32", 1);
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
            // Binning deducts half the price at the current level, using integer division: a price
            // of 15 deducts 7. Binning is not allowed during the tutorial.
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

    protected override void resetPoint()
    {
        // The base reset restores the parent, the position and a scale of one. The original scale
        // must therefore be reapplied after it.
        base.resetPoint();
        transform.localScale = orgScale;
        if (state > 0)
        {
            img_full.SetActive(true);
            img_drag.SetActive(false);
            mImage.raycastTarget = true;
        }
        if (GuideManange.isDoGuide && GuideManange.guideIndex == 19)
        {
            GuideShop1.instance.backStep();
        }
    }

    void OnDestroy()
    {
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
        if (as_drinkM_making && as_drinkM_making.isPlaying)
        {
            as_drinkM_making.Stop();
        }
    }

}
