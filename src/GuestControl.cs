/*
 * Runs one customer from arrival to departure. A spawner calls setData to set the wanted dishes
 * and the coin anchor, then setDirAndPoint to start the walk-in. On arrival, logicState updates
 * the mood from the patience bar while Update drains it. Plates dropped on the guest go through
 * isEat, which fills order slots and gives back patience. goOut pays out through createGold, plays
 * the exit mood, walks the guest off stage, frees its slot in GuestManager and destroys the
 * object. Tuning values and the dragged plate come from GameManager.instance, and
 * GameHUD.instance.isPauseGame freezes movement and the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GuestControl : MonoBehaviour
{

    /// <summary>
    /// Set by setDirAndPoint. When dir is -1, the walk loops add to x; otherwise they subtract from
    /// x. It also mirrors the skeleton's x scale.
    /// </summary>
    private int dir;                                ///moving direction(1:Left to right, -1:Right moved to the left)
    /// <summary>
    /// Mood band: 0 above the first patience threshold, 1 between the two thresholds, 2 at or below
    /// the second. It is read by goOut to pick the exit walk.
    /// </summary>
    private int state;                              ///Different emotion changes 
    /// <summary>
    /// Base patience in seconds. Start scales it once by GameManager.upperWaitTime, so 15 with an
    /// upperWaitTime of 0.2 becomes 18.
    /// </summary>
    public float waitTimeMax = 15f;                   ///Customer's Relax the waiting time
    /// <summary>
    /// The customer's waiting time
    /// 0~30:Customer's waiting time
    /// </summary>
    public float waitTime;                            

    /// <summary>
    /// Required for food types
    /// </summary>
    [HideInInspector]
    public FoodItemControl.FoodType[] needFoodType;     

    private float outPointX;                        /// Displaying the out-of-edge X axis


    public ParticleSystem eff_time;                         /// meter ticks time animation
    public Image imgWaitTime;                               /// Countdown image instance
    public Sprite[] spx_time;                               /// Countdown image target

    public Transform[] pointList;                           /// List of events instance points

    public FoodPlateControl[] needsList;                    /// Food icon prefab
    /// <summary>
    /// Parallel to needFoodType and needFoodList: entry i turns true once order slot i has been
    /// served.
    /// </summary>
    private bool[] isEatList;                               /// Have you eaten the food

    public GameObject viewNeedFood;                         /// The initial master view

    /// <summary>
    /// Slot i holds the icon plate instantiated under pointList[i]. It stays null if no needsList
    /// prefab has the wanted type.
    /// </summary>
    private FoodPlateControl[] needFoodList;                /// Food initialized list


    /// <summary>
    /// Number of guests served, counted in GameBean.serverGuestPiggy, that adds one gem to the
    /// piggy bank.
    /// </summary>
    private readonly int SERVERNUM = 2;                      /// Piggy rating currency


    private int guestExp;//Awards grade of experience                     

    private GuestData.GuestWantFood wantFood;               /// Food information table

    private Transform transformGoldPonit;                   /// Where it coins fly

    /// <summary>
    /// Fraction of waitTimeMax given back per served dish. With waitTimeMax 18, each dish adds 3.6
    /// seconds, capped at the maximum.
    /// </summary>
    private float backTime = 0.2f;//退还顾客等待耐心的时间

    [Space(10)]
    public float oneSecondMoveDistance = 2f;//1秒钟的距离
    [Space(10)]
    public GameObject gold;//点击出现的金币提示
    private string stand_kaixin = "stand_kaixin";//顾客开心表情
    private string stand_fangsong = "stand_fangsong";
    private string stand_bugaoxing = "stand_bugaoxing";

    private string walk_kaixin = "walk_kaixin";
    private string walk_fangsong = "walk_fangsong";
    private string walk_bugaoxing = "walk_bugaoxing";
    private string walk_fennu = "walk_fennu";

    private string anim_bunaifan = "bunaifan";
    private string anim_shengqi = "shengqi";
    private string anim_fennu = "fennu";

    public Spine.Unity.SkeletonGraphic skeletonAnimation;
    private Spine.AnimationState skeletonAnimationState;
    private RectTransform mRectTransform;
    /// <summary>
    /// True only between arrival and the start of leaving. enter, exit and Update do nothing while
    /// it is false.
    /// </summary>
    private bool isMoveDone;//是否走动结束
    public AudioClip sfx_happy;
    public AudioClip sfx_unhappy;
    public AudioClip sfx_angry;

    public GameObject eff_done;

    /// <summary>
    /// Mood thresholds on the fill amount, each lowered by GameManager.upperPatience. With
    /// upperPatience 0.1, the guest is happy above 0.65, in the middle band above 0.2, and angry at
    /// or below 0.2.
    /// </summary>
    private float step_1 = 0.75f;
    private float step_2 = 0.3f;

    void Awake()
    {
        mRectTransform = transform as RectTransform;
    }
    void Start()
    {
        // The order bubble stays hidden until showViewNeedFood runs after arrival.
        viewNeedFood.SetActive(false);

        // The scale is applied to the serialized value in Start, once per instance, and the
        // countdown starts full.
        waitTimeMax = waitTimeMax + (waitTimeMax * GameManager.instance.upperWaitTime);
        waitTime = waitTimeMax;

        skeletonAnimationState = skeletonAnimation.AnimationState;
        skeletonAnimationState.SetAnimation(0, walk_kaixin, true);

        eff_time.Stop();//停止播放效果

        // Each tutorial controller that exists in the scene gets this guest's order bubble so it
        // can point at it.
        if (GuideShop1.instance)
        {
            GuideShop1.instance.trans_guest1 = viewNeedFood.transform;
        }

        if (GuideShop3.instance)
        {
            GuideShop3.instance.trans_guest1 = viewNeedFood.transform;
        }
        if (GuideShop4.instance)
        {
            GuideShop4.instance.trans_guest1 = viewNeedFood.transform;
        }
        if (GuideShop5.instance)
        {
            GuideShop5.instance.trans_guest1 = viewNeedFood.transform;
        }

        // These handlers are removed again in logicMoveOut just before the object is destroyed.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }
    /// <summary>
    /// Pauses and resumes any DOTween tweens on this RectTransform along with the HUD pause.
    /// </summary>
    void PuaseGame()
    {
        mRectTransform.DOPause() ;
    }
    void ResumeGame()
    {
        mRectTransform.DOPlay();
    }

    /// <summary>
    /// 顾客开示等待是否是哪种情况（开心，分散，暴躁）
    /// </summary>
    /// <returns></returns>
    IEnumerator logicState()
    {
        // Polls five times a second and acts only when the band changes. The state != checks keep
        // each sound and animation from replaying every tick.
        while (true)
        {
            
            yield return new WaitForSeconds(0.2f);
            if (state != 0 && imgWaitTime.fillAmount > step_1- GameManager.instance.upperPatience)
            {
                state = 0;
				
                imgWaitTime.sprite = spx_time[0];
            }
            else if (state != 1 && imgWaitTime.fillAmount <= step_1 - GameManager.instance.upperPatience && imgWaitTime.fillAmount > step_2 - GameManager.instance.upperPatience)
            {
                state = 1;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_unhappy);
                }
                // Plays the one-shot impatience clip, then queues the looping middle stand pose.
                skeletonAnimationState.SetAnimation(0, anim_bunaifan, false);
                skeletonAnimationState.AddAnimation(0, stand_fangsong, true, 0);

                imgWaitTime.sprite = spx_time[1];
            }
            else if (state != 2 && imgWaitTime.fillAmount <= step_2 - GameManager.instance.upperPatience && imgWaitTime.fillAmount <= step_2 - GameManager.instance.upperPatience)
            {
                state = 2;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_angry);
                }
                skeletonAnimationState.SetAnimation(0, anim_shengqi, false);
                skeletonAnimationState.AddAnimation(0, stand_bugaoxing, true, 0);
                imgWaitTime.sprite = spx_time[2];
            }
            
         
        }
    }

    /// <summary>
    /// Slot index in GuestManager.isGuestsOnStageList. It is cleared when the guest has walked off.
    /// </summary>
    private int index;

    /// <summary>
    /// 设置顾客入场的基础数据
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="exp">Awards grade of experience</param>
    /// <param name="f">Customer dishes information</param>
    /// <param name="goldPonit">坐标</param>
    public void setData(int index, int exp, GuestData.GuestWantFood f, Transform goldPonit)
    {
        this.index = index;
        guestExp = exp;
        wantFood = f;
        transformGoldPonit = goldPonit;

        // All three arrays are sized from wantFood.type, so the index i means the same order slot
        // across them.
        needFoodType = new FoodItemControl.FoodType[wantFood.type.Length];  //initialize the type of food you want the customer

        isEatList = new bool[needFoodType.Length];                              //initialize you and "I was here" someone with the status

        needFoodList = new FoodPlateControl[needFoodType.Length];               //initialize the guest's required food plate storage array

        // Enum.GetValues lists the members by underlying value. Each entry of wantFood.type is an
        // index into that list, for example 0 picks the lowest-valued FoodType.
        FoodItemControl.FoodType[] tyeps = System.Enum.GetValues(typeof(FoodItemControl.FoodType)) as FoodItemControl.FoodType[];
        for (int i = 0; i < needFoodType.Length; i++)
        {
            needFoodType[i] = tyeps[wantFood.type[i]];  //Access to the type of needs of customers
        }


        // Icons are built in a coroutine one frame later, not right here.
        StartCoroutine(createNeedFoodIcon());
    }


    /// <summary>
    /// 设置方向和出去的界限值
    /// </summary>
    /// <param name="dir">moving direction(1:Left to right, -1:Right moved to the left)</param>
    /// <param name="outPointX">Display the boundary values</param>
    public void setDirAndPoint(int dir, float outPointX)
    {
        this.dir = dir;
        this.outPointX = outPointX;
        // Flips the skeleton horizontally when dir is -1 and keeps its size.
        skeletonAnimation.transform.localScale = new Vector3(skeletonAnimation.transform.localScale.x * dir, skeletonAnimation.transform.localScale.y, skeletonAnimation.transform.localScale.z);
        StartCoroutine(logicMoveIn());  //start moving
    }
    /// <summary>
    /// 客人入场
    /// </summary>
    /// <returns></returns>
    IEnumerator logicMoveIn()
    {
        while (true)
        {
            // While paused, the loop waits a frame and retries without moving.
            if (GameHUD.instance.isPauseGame)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            if (dir == -1)
            {
                // Moves toward local x 0 and snaps to exactly zero once it overshoots, so the
                // guest ends on its stand point whatever the step size.
                this.transform.localPosition = new Vector2(this.transform.localPosition.x + oneSecondMoveDistance, 0);
                if (this.transform.localPosition.x > 0)
                {
                    this.transform.localPosition = Vector2.zero;
                    break;
                }
            }
            else
            {
                this.transform.localPosition = new Vector2(this.transform.localPosition.x - oneSecondMoveDistance, 0);
                if (this.transform.localPosition.x < 0)
                {
                    this.transform.localPosition = Vector2.zero;
                    break;
                }
            }
            // While walking, the parent is sent to the back of its siblings so it draws behind. On
            // arrival it goes to the front.
            this.transform.parent.SetAsFirstSibling();
            yield return new WaitForEndOfFrame();
        }
        this.transform.parent.SetAsLastSibling();
        // Patience only starts draining from here, because Update checks this flag.
        isMoveDone = true;
        StartCoroutine(logicState());
        StartCoroutine(showViewNeedFood());
        skeletonAnimationState.SetAnimation(0, stand_kaixin, true);
        // Tutorial steps 5 and 15 wait for a guest to arrive.
        if (GuideManange.isDoGuide)
        {
            if (GuideManange.guideIndex == 5 || GuideManange.guideIndex == 15)
            {
                GuideShop1.instance.nextStep();
            }
        }

    }

    IEnumerator showViewNeedFood()
    {
        // The order bubble appears 0.2 seconds after arrival.
        yield return new WaitForSeconds(0.2f);
        viewNeedFood.SetActive(true);

        // When prop slot 2 is selected, Update stops the countdown and this effect shows the
        // frozen timer.
        if (PropManager.selectPropList[2])
        {
            eff_time.Play();//播放效果
        }
    }

    IEnumerator createNeedFoodIcon()
    {
        // Waits until the end of the frame before building the icons.
        yield return new WaitForEndOfFrame();
        GameObject monomer = null;
        for (int i = 0; i < needFoodType.Length; i++)
        {
            // Every prefab whose foodType matches is instantiated. If several match,
            // needFoodList[i] keeps the last one.
            for (int j = 0; j < needsList.Length; j++)
            {
                if (needFoodType[i] == needsList[j].foodType)
                {
                    monomer = GameObject.Instantiate(needsList[j].gameObject);
                    if (monomer)
                    {
                        monomer.transform.SetParent(pointList[i]);
                        // Passes the wanted seasoning for this slot to the icon plate, which
                        // isMatch and isEat later compare against.
                        monomer.GetComponent<FoodPlateControl>().setNeedFood(wantFood.Seasoning[i], true);
                        needFoodList[i] = monomer.GetComponent<FoodPlateControl>();
                    }
                }
            }
        }
    }



    /// <summary>
    /// 倒数
    /// </summary>
    void Update()
    {
        // The countdown is skipped while paused, before arrival, after leaving, and while prop
        // slot 2 is active.
        if (GameHUD.instance.isPauseGame)
        {
            return;
        }

        if (!isMoveDone)
        {
            return;
        }
        if (PropManager.selectPropList[2])
        {
            
            return;
        }
        // In the tutorial the timer never drops, so guests there cannot time out.
        if (!GuideManange.isDoGuide)
        {
            waitTime -= Time.deltaTime;
        }

        if (waitTime <= 0)
        {
            // Timeout ends the visit as case 1. goOut clears isMoveDone, so this branch cannot
            // fire again on later frames.
            goOut(1);           //Customer's waiting time
        }
        else
        {
            imgWaitTime.fillAmount = waitTime / waitTimeMax;
        }

    }




    /// <summary>
    /// The contact guest
    /// </summary>
    public void enter()
    {
        if (!isMoveDone)
        {
            return;
        }

        // Records this guest as the current drop target for the drag logic.
        GameManager.instance.tempGuest = this;

        // The bubble is enlarged to full size only when the dragged plate would be accepted, as a
        // hover hint.
        if (GameManager.instance.tempDragFoodPlate)
        {
            if (isMatch(GameManager.instance.tempDragFoodPlate))
            {
                viewNeedFood.transform.localScale = Vector3.one * 1f;

            }
        }
    }


    /// <summary>
    /// Did not contact guest
    /// </summary>
    public void exit()
    {
        if (!isMoveDone)
        {
            return;
        }
        // Clears the drop target and returns the bubble to its resting 0.9 scale.
        GameManager.instance.tempGuest = null;
        viewNeedFood.transform.localScale = Vector3.one * 0.9f;
    }


    /// <summary>
    /// Food template to determine whether there is suitable guests
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool isMatch(FoodPlateControl item)
    {

        // Only unserved slots of the same food type are checked. The final test is made by the
        // slot's icon plate against the plate currently dragged in GameManager, not against the
        // item argument.
        for (int i = 0; i < needFoodType.Length; i++)
        {
            if (!isEatList[i])
            {
                if (item.foodType == needFoodType[i])
                {
                    if (needFoodList[i].isMatch(GameManager.instance.tempDragFoodPlate))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool isEat(FoodPlateControl item)
    {
        // Once the guest has started leaving, nothing is accepted.
        if (isOut)
        {
            return false;
        }
        bool isBack = false;
        for (int i = 0; i < needFoodType.Length; i++)
        {
            // Only the first unserved slot that matches is filled; the break stops a single plate
            // from serving two slots.
            if (!isEatList[i])
            {
                if (item.foodType == needFoodType[i])
                {

                    if (needFoodList[i].isMatch(GameManager.instance.tempDragFoodPlate))
                    {
                        isEatList[i] = true;
                        MusicControl.instance.playSound(MusicControl.soundName.lev_sell);

                        for (int j = 0; j < pointList[i].childCount; j++)
                        {
                            // Removes the served icon from its point and spawns the completion
                            // effect under the parent of the first point.
                            GameObject.Destroy(pointList[i].GetChild(j).gameObject);

                            //创建一个特效
                            GameObject eff = GameObject.Instantiate(eff_done);
                            eff.transform.SetParent(pointList[0].parent);
                            eff.transform.localScale = Vector3.one;
                            eff.transform.localPosition = Vector3.zero;
                        }
                        // Counts the served dish toward achievement, activity and chapter tasks.
                        setTaskBean(item.foodType);          //记录划分好类型的类有关的任务
                        isBack = true;
                        break;
                    }
                }
            }
        }


        // The guest counts as full only when every slot in isEatList is true.
        bool isFull = true;
        for (int i = 0; i < isEatList.Length; i++)
        {
            if (!isEatList[i])
            {
                isFull = false;
            }
        }


        if (isFull)     //制作菜品完成
        {
            viewNeedFood.transform.localScale = Vector3.one * 0.9f;
            GameManager.guestCount++;
            // All dishes served ends the visit as case 0, which also pays out through createGold.
            goOut(0);
        }
        else if (isBack)       //Customer's waiting time
        {
            viewNeedFood.transform.localScale = Vector3.one * 0.9f;
            // Refunds backTime of the maximum patience, clamps it, and redraws the bar at once
            // without waiting for Update.
            waitTime += waitTimeMax * backTime;
            if (waitTime > waitTimeMax)
            {
                waitTime = waitTimeMax;
            }

            imgWaitTime.fillAmount = waitTime / waitTimeMax;


            // Same bands as logicState, but applied right away and with the looping stand pose
            // only, no sound or one-shot clip.
            if (state != 0 && imgWaitTime.fillAmount > step_1 - GameManager.instance.upperPatience)
            {
                state = 0;
                skeletonAnimationState.SetAnimation(0, stand_kaixin, true);
                imgWaitTime.sprite = spx_time[0];
            }
            else if (state != 1 && imgWaitTime.fillAmount <= step_1 - GameManager.instance.upperPatience && imgWaitTime.fillAmount > step_2 - GameManager.instance.upperPatience)
            {
                state = 1;
                skeletonAnimationState.SetAnimation(0, stand_fangsong, true);
                imgWaitTime.sprite = spx_time[1];
            }
            else if (state != 2 && imgWaitTime.fillAmount <= step_2 - GameManager.instance.upperPatience && imgWaitTime.fillAmount <= step_2 - GameManager.instance.upperPatience)
            {
                state = 2;
                skeletonAnimationState.SetAnimation(0, stand_bugaoxing, true);
                imgWaitTime.sprite = spx_time[2];
            }

        }
        return isBack;
    }



    //Create the coin prefab
    public void createGold()
    {
        // Defaults to the angry band: coin sprite 2 and no tip.
        int goldState = 2;
        int tipvalue = 0;
        if (imgWaitTime.fillAmount > step_1 - GameManager.instance.upperPatience)
        {
            // Random.Range with int bounds excludes the upper bound. With data_tip 10 the tip is 8
            // to 12, and in the middle band data_tip / 2 = 5 gives 3 to 7.
            tipvalue = UnityEngine.Random.Range(GameManager.instance.data_tip - 2, GameManager.instance.data_tip + 3);
            goldState = 0;
        }
        else if (imgWaitTime.fillAmount > step_2 - GameManager.instance.upperPatience)
        {
            tipvalue = UnityEngine.Random.Range(GameManager.instance.data_tip / 2 - 2, GameManager.instance.data_tip / 2 + 3);
            goldState = 1;
        }

        //Correct food
        int golds = 0;
        int eatTimes = 0;
        // The payment is the price sum of the served slots only. eatTimes counts them to scale the
        // experience: two dishes give twice dataFoodExp.
        for (int i = 0; i < needFoodList.Length; i++)
        {
            if (isEatList[i])
            {
                golds += needFoodList[i].getPrice();
                eatTimes++;
            }
        }
        // If nothing was served, for example on a timeout with an empty order, no coin appears and
        // no progress is recorded.
        if (golds == 0)
        {
            return;
        }

        GameObject gold = GameObject.Instantiate(this.gold);         //Instance of gold and silver protucery

        MusicControl.instance.playSound(MusicControl.soundName.lev_gold_down);        //sound


        ActivityChongciManager.updateChongciProgress(0, 1);// task completed
        ActivityChongciManager.updateChongciProgress(2, tipvalue);//buckshish
        ActivityChongciManager.updateChongciProgress(5, golds + tipvalue);//fund              


        // Only a positive tip counts toward the tipped-guest total; the middle band can roll zero
        // or less when data_tip is small.
        if (tipvalue > 0)
        {
            GameManager.guestTipCount++;
        }

        TaskShop.updateAchievementTask("task_5", 1, false);

        // Outside the tutorial, every second paying guest adds one gem if the current piggy bank
        // is not bought. The gem total is capped at that bank's ceiling, looked up with key
        // indexPiggy + 1, and each gem above the cap is counted in lossPiggyGems.
        if (!GuideManange.isDoGuide)
        {
            GameBean.serverGuestPiggy++;
            if (GameBean.serverGuestPiggy >= SERVERNUM)         //A guest counts 
            {
                GameBean.serverGuestPiggy = 0;
                if (GameBean.isBuyPiggy[GameBean.indexPiggy] == 0)
                {
                    GameBean.hadPiggyGems++;//添加宝石在小猪储蓄罐里面
                    Piggy_bank temp_piggy = GameData.mPiggyBankDic[GameBean.indexPiggy + 1];

                    if (temp_piggy.ceiling < GameBean.hadPiggyGems)
                    {
                        GameBean.hadPiggyGems = temp_piggy.ceiling;
                        GameBean.lossPiggyGems++;
                    }
                }
            }
        }
        Debug.Log("serverGuestPiggy:" + GameBean.serverGuestPiggy + " lossPiggyGems: " + GameBean.lossPiggyGems + " hadPiggyGems:" + GameBean.hadPiggyGems);

        GameBean.savePiggy();


        if (GameBean.select_chapter == 0)
        {
            TaskShop.updateChapterTask("0_31", 1, false);
        }


        // The coin is registered with the HUD before setData so HUD-wide coin handling can find
        // it.
        GameHUD.instance.goldsList.Add(gold.GetComponent<GoldControl>());
        gold.GetComponent<GoldControl>().setData(golds, tipvalue, goldState, GameManager.instance.dataFoodExp * eatTimes);

        // The coin sits at the gold point given in setData, at half scale.
        gold.transform.SetParent(transformGoldPonit);       //Example coins belong to the position
        gold.transform.localScale = Vector3.one * 0.5f;     //Example coins local scale
        gold.transform.localPosition = Vector3.zero;        //Instantiate the position of the coin relative to the parent coordinates



        // Tutorial steps in each chapter that wait for a coin to appear are advanced here.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 0)
            {
                if (GuideManange.guideIndex == 13 || GuideManange.guideIndex == 19 || GuideManange.guideIndex == 38)
                {
                    GuideShop1.instance.trans_golds = gold.transform;
                    GuideShop1.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 1)
            {
            }
            else if (GameBean.select_chapter == 2)
            {
                if (GuideManange.guide3Index == 9 || GuideManange.guide3Index == 14 || GuideManange.guide3Index == 20 || GuideManange.guide3Index == 23)
                {
                    GuideShop3.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 3)
            {
                if (GuideManange.guide4Index == 9 || GuideManange.guide4Index == 17 || GuideManange.guide4Index == 26)
                {
                    GuideShop4.instance.nextStep();
                }
            }
            else if (GameBean.select_chapter == 4)
            {
                if (GuideManange.guide5Index == 12)
                {
                    GuideShop5.instance.nextStep();
                }
            }
        }

        if (GameBean.select_chapter == 0)
        {
            if (GuideManange.guideGoldIndex == 0)
            {
                // Counts coins still alive in the HUD list; destroyed ones compare as false.
                // Exactly four uncollected coins start the gold-collecting tutorial in chapter 0.
                int coinCount = 0;
                foreach (GoldControl f in GameHUD.instance.goldsList)
                {
                    if (f)
                    {
                        coinCount++;
                    }
                }
                if (coinCount == 4)
                {
                    StartCoroutine(GuideShop1.instance.doGuideGoldStep());
                }

            }

        }




    }

    /// <summary>
    /// Set at the start of goOut. It blocks isEat and the public goOut so a guest leaves only once.
    /// </summary>
    private bool isOut;

    /// <summary>
    /// guest
    /// </summary>
    /// <param name="isOver">Judgement at the end of the guest situation (0:Finish dishes  1:overtime  2:sent away)</param>
    private void goOut(int isOver)
    {
        // Payment is worked out first, while imgWaitTime.fillAmount still holds the patience at
        // the moment of leaving.
        createGold();   //Instantiate venevolence
        isOut = true;
        isMoveDone = false;
        viewNeedFood.SetActive(false);
        eff_time.gameObject.SetActive(false);
        // Stops the mood, bubble and icon coroutines started earlier, so only logicMoveOut and
        // cutTime run from here on.
        StopAllCoroutines();//Stop the logical thread at once
        if (isOver == 0)
        {
            // A finished order leaves with the walk that matches the current mood band but always
            // plays the happy sound.
            if (state == 0)
            {
                skeletonAnimationState.SetAnimation(0, walk_kaixin, true);
            }
            else if (state == 1)
            {
                skeletonAnimationState.SetAnimation(0, walk_fangsong, true);
            }
            else if (state == 2)
            {
                skeletonAnimationState.SetAnimation(0, walk_bugaoxing, true);
            }
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_happy);
            }

        }
        else if (isOver == 1)
        {
            // Timeout flags a lost guest. In activity mode, time and needs levels end at once.
            GameHUD.instance.isLoseAGuest = true;


            TaskShop.updateAchievementTask("task_26", 1, false);


            skeletonAnimationState.SetAnimation(0, anim_fennu, false);
            skeletonAnimationState.AddAnimation(0, walk_fennu, true, 0);
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_angry);
            }

            if (ActivityMananger.isPlayActivityMode)
            {
                if (GameManager.gameType == (int)ActivityMananger.gameType.time || GameManager.gameType == (int)ActivityMananger.gameType.needs)
                {
                    GameHUD.instance.endActivity();//end
                }
            }

        }
        else if (isOver == 2)
        {
            // Sending the guest away ends time and golds activity levels instead.
            skeletonAnimationState.SetAnimation(0, anim_shengqi, false);
            skeletonAnimationState.AddAnimation(0, walk_bugaoxing, true, 0);
            if (MusicControl.instance)
            {
                MusicControl.instance.playSound(sfx_unhappy);
            }

            if (ActivityMananger.isPlayActivityMode)
            {
                if (GameManager.gameType == (int)ActivityMananger.gameType.time || GameManager.gameType == (int)ActivityMananger.gameType.golds)
                {
                    GameHUD.instance.endActivity();
                }
            }
        }




        StartCoroutine(logicMoveOut());
    }

    /// <summary>
    /// Logic customers leave
    ///
    /// </summary>
    /// <returns></returns>
    IEnumerator logicMoveOut()
    {
        // Waits a frame, then starts the one-second timer behind isDone.
        yield return new WaitForEndOfFrame();
        StartCoroutine(cutTime());
        while (true)
        {
            if (GameHUD.instance.isPauseGame)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            if (dir == -1)
            {
                this.transform.localPosition = new Vector2(this.transform.localPosition.x + oneSecondMoveDistance, 0);
                // Leaving uses GuestManager's world-space edge points. The guest is snapped onto
                // the edge once past it, then the loop ends.
                if (this.transform.position.x > GuestManager.instance.createRightPoint.position.x)
                {
                    this.transform.position = new Vector2(GuestManager.instance.createRightPoint.position.x, 0);
                    break;
                }
            }
            else
            {
                this.transform.localPosition = new Vector2(this.transform.localPosition.x - oneSecondMoveDistance, 0);
                if (this.transform.position.x < GuestManager.instance.createLiftPoint.position.x)
                {
                    this.transform.position = new Vector2(GuestManager.instance.createLiftPoint.position.x, 0);
                    break;
                }
            }
            this.transform.parent.SetAsFirstSibling();
            yield return new WaitForEndOfFrame();
        }
        // Removes the pause handlers added in Start, so the static events do not keep calling into
        // a destroyed guest.
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
        // Frees this stage slot for a new guest before the object is destroyed.
        GuestManager.instance.isGuestsOnStageList[index] = false;
        GameObject.Destroy(this.gameObject);

    }

    /// <summary>
    /// isDone turns true one second after the walk-out begins, whether or not the guest has reached
    /// the edge yet.
    /// </summary>
    IEnumerator cutTime()
    {
        yield return new WaitForSeconds(1);
        isDone_ = true;
    }

    /// <summary>
    /// Initiative off guest
    /// </summary>
    public void goOut()
    {
        if (!isOut)
        {
            goOut(2);
        }
    }

    private bool isDone_;

    /// <summary>
    /// Access to information on the exit
    /// </summary>
    /// <returns></returns>
    public bool isDone()
    {
        return isDone_;
    }



    //记录菜图类型，用来统计任务的完成信息
    private void setTaskBean(FoodItemControl.FoodType foodType)
    {
        TaskShop.updateAchievementTask("task_74", 1, false);

        ActivityChongciManager.updateChongciProgress(1, 1);//service guest for plus 1
        switch (foodType)
        {
            // The drink types listed here add to one activity counter and every other type adds to
            // another.
            case FoodItemControl.FoodType.kele:
            case FoodItemControl.FoodType.shop2_beer:
            case FoodItemControl.FoodType.shop3_orange:
            case FoodItemControl.FoodType.shop4_tea:
            case FoodItemControl.FoodType.shop5_qingjiu:
            case FoodItemControl.FoodType.shop6_yezhi:
                ActivityChongciManager.updateChongciProgress(6, 1);//drink plus 1
                break;
            default:
                ActivityChongciManager.updateChongciProgress(4, 1);//food plus 1
                break;
        }


        // Food types that map to a chapter task add one to that task. The types with only a break
        // add nothing here.
        switch (foodType)
        {
            case FoodItemControl.FoodType.sanmingzhi:
                TaskShop.updateChapterTask("0_11", 1, false);
                break;
            case FoodItemControl.FoodType.wanzi:
                TaskShop.updateChapterTask("0_8", 1, false);
                break;
            case FoodItemControl.FoodType.baomihua:
                break;
            case FoodItemControl.FoodType.kele:
                break;
            case FoodItemControl.FoodType.shop_plate:
                break;
            case FoodItemControl.FoodType.shop2_beer:
                break;
            case FoodItemControl.FoodType.shop2_shenghao:
                break;
            case FoodItemControl.FoodType.shop2_chip:
                break;
            case FoodItemControl.FoodType.shop3_IceCream:
                TaskShop.updateChapterTask("2_1", 1, false);  //冰激凌
                break;
            case FoodItemControl.FoodType.shop3_orange:
                TaskShop.updateChapterTask("2_3", 1, false);  //橙子
                break;
            case FoodItemControl.FoodType.shop3_candy_yellow:
            case FoodItemControl.FoodType.shop3_candy_red:
            case FoodItemControl.FoodType.shop3_candy_purple:
                TaskShop.updateChapterTask("2_5", 1, false);  //棒棒糖
                break;
            case FoodItemControl.FoodType.shop3_mask:
                TaskShop.updateChapterTask("2_8", 1, false);  //面具
                break;
            case FoodItemControl.FoodType.shop3_strawhat:
                TaskShop.updateChapterTask("2_9", 1, false);  //麦秆草
                break;
            case FoodItemControl.FoodType.shop4_tea:
                TaskShop.updateChapterTask("3_3", 1, false);  //茶
                break;
            case FoodItemControl.FoodType.shop4_jianbing:
                TaskShop.updateChapterTask("3_1", 1, false);  //煎饼
                break;
            case FoodItemControl.FoodType.shop4_zhajiangmian:
                break;
            case FoodItemControl.FoodType.shop4_tanghulu:
                TaskShop.updateChapterTask("3_5", 1, false);  //糖葫芦
                break;
            case FoodItemControl.FoodType.shop5_shousi:
                TaskShop.updateChapterTask("4_1", 1, false);  //寿司
                break;
            case FoodItemControl.FoodType.shop5_tianfuluo:
                TaskShop.updateChapterTask("4_5", 1, false);
                break;
            case FoodItemControl.FoodType.shop5_qingjiu:
                TaskShop.updateChapterTask("4_3", 1, false);
                break;
            case FoodItemControl.FoodType.shop6_boluo:
                TaskShop.updateChapterTask("5_1", 1, false);  //菠萝
                break;
            case FoodItemControl.FoodType.shop6_yezhi:
                TaskShop.updateChapterTask("5_3", 1, false);  //椰汁
                break;
            case FoodItemControl.FoodType.shop6_tang:
                TaskShop.updateChapterTask("5_5", 1, false);  //糖
                break;
        }

    }

}
