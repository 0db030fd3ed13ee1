/*
 * One food on a cooking station cooks on a timer, stays ready for a while, then burns, and can be
 * dragged onto a plate or into the rubbish. Update drives the states. In state 0 it is cooking,
 * and img_time fills from makeTime. In state 1 it is ready, the timer fills again from failTime
 * and the food pulses red. State 2 becomes 3 on the next frame. touchDown, drag and touchUp move
 * the food on screen. A ready food dropped on a matching plate fills a plate step through
 * FoodPlateControl.setState and is destroyed. Sounds follow the states: a start clip, a loop once
 * that clip ends, and a burnt clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodItemControl : MonoBehaviour
{
    public enum FoodType
    {
        sanmingzhi, wanzi, baomihua, kele,
        /// <summary>
        /// shop_plate is a plate that accepts several foods; touchUp maps each of them to one of
        /// its steps.
        /// </summary>
        shop_plate,
        shop2_bbq, shop2_sausage, shop2_beer, shop2_shenghao, shop2_chip,
        shop3_IceCream, shop3_orange, shop3_candy_yellow, shop3_candy_red, shop3_candy_purple, shop3_mask, shop3_strawhat,
        shop4_tea, shop4_jianbing, shop4_zhajiangmian, shop4_tanghulu,
        shop5_shousi, shop5_tianfuluo, shop5_qingjiu,
        shop6_boluofan, shop6_boluo, shop6_tang, shop6_yezhi
    }

    public FoodType foodType = FoodType.wanzi;
    /// <summary>
    /// Copy of foodType taken in Start. touchUp may overwrite foodType with the plate's type, and
    /// resetPoint restores it from this copy.
    /// </summary>
    FoodType tempFoodType;
    public ShopUpgradeData myData;
    /// <summary>
    /// Upgrade level of this food's shop entry; it picks both the sprite set and the price.
    /// </summary>
    int lv;
    [HideInInspector]
    public float makeTimeConst;
    [HideInInspector]
    public float makeTime = 8;
    [HideInInspector]
    public float failTime = 12;
    [HideInInspector]
    public float failTimeConst = 12;
    /// <summary>
    /// State 2 lasts one frame: the next Update sets 3 and hides the timer background. Checks for
    /// burnt food therefore test both 2 and 3.
    /// </summary>
    private int state = 0;//0做菜,1已完成,2烤焦
    public Image mImage;
    public SpxStateList[] img_states;
    public Image img_time;
    public Image img_timeBack;
    public Image img_timeLight;
    public Animation timeAnim;
    [System.Serializable]
    public class SpxStateList
    {
        public string id;
        public Sprite[] spxs = new Sprite[3];
    }

    private RectTransform mRectTransform;
    private Transform saveParent;
    /// <summary>
    /// True while the food is held. It pauses the burn countdown in Update, and resetPoint clears
    /// it.
    /// </summary>
    bool isTouchUp;
    public Image img_makeEff;

    public AudioClip sfx_makingStart;
    public AudioClip sfx_makingLoop;
    public AudioClip sfx_makingBurnt;

    public ParticleSystem eff_cooked;
    public ParticleSystem eff_burned;
    protected AudioSource as_makingStart;
    protected AudioSource as_makingLoop;
    /// <summary>
    /// Set once the loop clip has started, so the loop starts only once per cook.
    /// </summary>
    protected bool isPlaySfxMakingLoop;
    private bool isColorChanged;
    /// <summary>
    /// Green and blue channel of the pulsing tint on a 0 to 255 scale, moved by colorAmount every
    /// frame.
    /// </summary>
    private float cookedColor = 255;
    private readonly int colorAmount = 5;
    protected bool isPlaySound;
    /// <summary>
    /// Set once the timer has switched to its warning sprites, so the switch happens only once.
    /// </summary>
    bool isUpcomingBurnt;

    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        img_time.fillAmount = 0;
        state = 0;
        setTimeSprite(0);
        failTime = failTimeConst;
        // The food starts with the state 0 sprite from this level's set.
        mImage.sprite = img_states[lv].spxs[state];
        img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
        mImage.raycastTarget = false;
        mRectTransform = GetComponent<RectTransform>();
        saveParent = transform.parent;
        // The cooked effect plays from the start; eff_burned stays stopped until the food burns.
        effPlay(eff_cooked);
        effStop(eff_burned);
        tempFoodType = foodType;
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;

        if (MusicControl.instance)
        {
            // The start clip's source is kept so Update can wait for it to finish before starting
            // the loop.
            as_makingStart = MusicControl.instance.playSound(sfx_makingStart);
        }
    }

    public void setTimeSprite(int state)
    {
        // Index 2 also enables the timer animation; indexes 0 and 1 disable it.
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

    void Update()
    {
        if (GameHUD.instance)
        {
            // A paused or ended game freezes both countdowns.
            if (GameHUD.instance.isPauseGame || GameHUD.instance.isEnd)
            {
                return;
            }
        }

        switch (state)
        {
            case 0:
                makeTime -= Time.deltaTime;
                img_time.fillAmount = 1 - makeTime / makeTimeConst;
                if (!isPlaySfxMakingLoop)
                {
                    // Without MusicControl the start source is null, so the loop branch runs on
                    // the first frame.
                    if (!as_makingStart || !as_makingStart.isPlaying)
                    {
                        isPlaySfxMakingLoop = true;
                        if (MusicControl.instance)
                        {
                            as_makingLoop = MusicControl.instance.playSoundLoop(sfx_makingLoop);
                        }
                    }
                }
                if (makeTime <= 0)
                {
                    state = 1;
                    setTimeSprite(1);
                    mImage.raycastTarget = true;
                    mImage.sprite = img_states[lv].spxs[state];
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }
                    if (as_makingLoop)
                    {
                        as_makingLoop.Stop();
                    }
                    if (GuideManange.guideIndex == 9)//做好食物
                    {
                        GuideShop1.instance.nextStep();
                    }

                    if (GuideShop1.instance && GuideManange.guideIndex == 34)//做好食物
                    {
                        GuideShop1.instance.nextStep();
                    }
                }
                break;
            case 1:
                // During the tutorial, ready food never burns.
                if (GuideManange.isDoGuide)
                {
                    return;
                }

                if (!isTouchUp)
                {
                    // While the first entry of PropManager.selectPropList is set, failTime does
                    // not fall, so the food stays ready.
                    if (!PropManager.selectPropList[0])
                    {
                        failTime -= Time.deltaTime;
                    }
                    img_time.fillAmount = 1 - makeTime / makeTimeConst;

                    // The fill now tracks burning. With failTimeConst 12 and 3 s left it reaches 1
                    // - 3/12 = 0.75, which is the warning threshold below.
                    img_time.fillAmount = 1 - failTime / failTimeConst;

                    if (!isUpcomingBurnt && img_time.fillAmount >= 0.75f)
                    {
                        isUpcomingBurnt = true;
                        setTimeSprite(2);
                    }

                    // The tint steps by 5 per frame between 255 and 75. One sweep takes 36 frames,
                    // so the pulse speed depends on frame rate. The colour is (1, t, t), so red
                    // stays full: at 75, green and blue are about 0.29.
                    if (!isColorChanged)
                    {
                        cookedColor -= colorAmount;

                        if (cookedColor <= 75)
                        {
                            cookedColor = 75;
                            isColorChanged = true;
                        }
                    }
                    else
                    {
                        cookedColor += colorAmount;

                        if (cookedColor >= 255)
                        {
                            cookedColor = 255;
                            isColorChanged = false;
                        }
                    }
                    float tint = cookedColor / 255;
                    mImage.color = new Color(1, tint, tint);

                    // Burning stops the pulse, sets GameHUD.isBurned, and shows the burnt sprite
                    // and effect.
                    if (failTime <= 0)
                    {
                        //每日活动烤焦算失败，关闭活动
                        if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2)
                        {
                            GameHUD.instance.endActivity();
                        }
                        TaskShop.updateAchievementTask("task_80", 1);
                        state = 2;
                        GameHUD.instance.isBurned = true;
                        mImage.sprite = img_states[lv].spxs[state];
                        effStop(eff_cooked);
                        effPlay(eff_burned);
                        cookedColor = 255;
                        mImage.color = Color.white;
                        if (MusicControl.instance)
                        {
                            MusicControl.instance.playSound(sfx_makingBurnt);
                        }

                        // The burnt-food guide starts only while guideBurntIndex is 0 and outside
                        // activity mode, and it points the guide at this food.
                        if (!ActivityMananger.isPlayActivityMode && GuideManange.guideBurntIndex == 0 && GuideShop1.instance)
                        {
                            GuideShop1.instance.trans_burntFood = transform;
                            StartCoroutine(GuideShop1.instance.doGuideBurntStep());
                        }
                    }
                }
                break;
            case 2:
                state = 3;
                isColorChanged = false;
                img_timeBack.gameObject.SetActive(false);
                break;
        }
    }

    public int getFoodState()
    {
        return state;
    }

    /// <summary>
    /// In the tutorial only a third of the time is left, but the denominator stays whole, so the
    /// fill starts part way. setTime(9) leaves 3 s with the fill at 1 - 3/9, about 0.67.
    /// </summary>
    public void setTime(float makeTime)
    {
        this.makeTime = makeTime;
        makeTimeConst = this.makeTime;
        if (GuideManange.isDoGuide)
        {
            this.makeTime = makeTime / 3;
        }
    }

    public void touchDown()
    {
        // Cooking food cannot be picked up; ready or burnt food can.
        if (state != 0)
        {
            if (img_makeEff)
            {
                img_makeEff.enabled = false;
            }
            mImage.raycastTarget = false;
            GameManager.instance.tempDragFoodItem = this;
            isTouchUp = true;

            if (GuideManange.isDoGuide && (GuideManange.guideIndex == 10 || GuideManange.guideIndex == 35))//抓取食物(按下)
            {
                GuideShop1.instance.nextStep();
            }
            else if (GuideShop1.instance && GuideManange.guideBurntIndex == 0 && state == 3)
            {
                GuideShop1.instance.nextBurntStep();
            }
            else
            {
                // Outside the tutorial branches, the food moves under the canvas root so it draws
                // above the station while dragged.
                transform.SetParent(GameManager.instance.mCanvas.transform);
            }

            transform.localScale = Vector3.one * 1.2f;
            updatePoint();
            // The timer background hides while the food is held; resetPoint shows it again for
            // ready food when isVip is 1.
            img_timeBack.gameObject.SetActive(false);

            // Picking up ready food clears the red tint and stops the cooked effect.
            if (state == 1)
            {
                cookedColor = 255;
                mImage.color = Color.white;
                effStop(eff_cooked);
            }
            else if (state == 2 || state == 3)
            {
                effStop(eff_burned);
            }
        }
    }

    public void touchUp()
    {
        if (state != 0)
        {
            // Only ready food can go onto a plate; burnt food can only be binned.
            if (state == 1)
            {
                if (GameManager.instance.tempEnterFoodPlate != null)
                {
                    int index = 0;
                    // A generic plate takes bbq as step 0 and sausage as step 1, and any other
                    // food uses step 0. foodType is switched to the plate's type so the check
                    // below passes, and resetPoint switches it back if the plate refuses.
                    if (GameManager.instance.tempEnterFoodPlate.foodType == FoodType.shop_plate)
                    {
                        if (foodType == FoodType.shop2_bbq)
                        {
                            index = 0;
                        }
                        else if (foodType == FoodType.shop2_sausage)
                        {
                            index = 1;
                        }
                        foodType = GameManager.instance.tempEnterFoodPlate.foodType;
                    }
                    // setState fails when the step is already filled or when a Basic plate still
                    // lacks step 0; the food then returns to the station.
                    if (GameManager.instance.tempEnterFoodPlate.foodType == foodType && GameManager.instance.tempEnterFoodPlate.setState(index))
                    {
                        if (GuideManange.guideIndex == 11 || GuideManange.guideIndex == 36)//食物放到盘子里
                        {
                            GuideShop1.instance.nextStep();
                        }
                        Destroy(gameObject);
                        return;
                    }
                }
            }
            // The food goes back to its place before the rubbish check, so a food dropped on the
            // rubbish is reset and then destroyed.
            resetPoint();
            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideIndex == 11 || GuideManange.guideIndex == 36)//食物放到盘子里
                {
                    GuideShop1.instance.backStep();
                }
            }
        }

        if (GameManager.instance.tempRubbish)
        {
            // Binning deducts half the level price using integer division: a price of 15 deducts
            // 7.
            GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);

            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideBurntIndex == 1 && state == 3)
                {
                    GuideShop1.instance.nextBurntStep();
                }
            }
            Destroy(gameObject);
            return;
        }
        else
        {
            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideBurntIndex == 1 && state == 3)
                {
                    GuideShop1.instance.backBurntStep();
                }
            }
        }
    }

    public void drag()
    {
        updatePoint();
    }

    void updatePoint()
    {
        Vector2 outPos;
        // The pointer is converted, with the GameManager camera, into the local space of the
        // current parent, which is the canvas root while dragging.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out outPos))
        {
            mRectTransform.anchoredPosition = outPos;
        }
        if (GameManager.instance.tempEnterFoodPlate)
        {
            // A plate of the same type, or a generic plate, is enlarged through step 0 as a drop
            // hint.
            if (GameManager.instance.tempEnterFoodPlate.foodType == foodType || GameManager.instance.tempEnterFoodPlate.foodType == FoodType.shop_plate)
            {
                GameManager.instance.tempEnterFoodPlate.setEnterBig(true, 0);
            }
        }
    }

    void resetPoint()
    {
        if (img_makeEff)
        {
            img_makeEff.enabled = true;
        }
        isTouchUp = false;
        mImage.raycastTarget = true;
        transform.SetParent(saveParent);
        transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector3.zero;
        // Undoes the foodType switch that touchUp makes for a generic plate.
        foodType = tempFoodType;
        if (state == 1)
        {
            effPlay(eff_cooked);
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
        }
        else if (state == 2 || state == 3)
        {
            effPlay(eff_burned);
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

    void PuaseGame()
    {
        if (as_makingLoop && as_makingLoop.isPlaying)
        {
            as_makingLoop.Pause();
            // Records that the loop was playing at pause, so ResumeGame restarts it only in that
            // case.
            isPlaySound = true;
        }
    }

    void ResumeGame()
    {
        // The loop resumes only if it was paused here and sound is still on; the flag is cleared
        // either way.
        if (as_makingLoop && isPlaySound && GameBean.isSoundOn == 1)
        {
            as_makingLoop.Play();
        }
        isPlaySound = false;
    }

    void OnDestroy()
    {
        if (as_makingLoop && as_makingLoop.isPlaying)
        {
            as_makingLoop.Stop();
        }
        // Unsubscribing stops the static GameHUD events from calling this object after it is
        // destroyed.
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }


}
