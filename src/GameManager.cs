using UnityEngine;

/**
 * 主战场管理文件
 */
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach this level's data from their Start; each new
    /// scene load replaces it.
    /// </summary>
    public static GameManager instance;                   //实例化当前文件

    public static int gameType = -1;
    public delegate void OnSaleFood(FoodItemControl.FoodType type);//React event--After selling the item
    public static event OnSaleFood onSaleFood;                     //Sell event
    //Sell the food
    public static void saleFood(FoodItemControl.FoodType foodType)
    {
        // Throws a NullReferenceException if nothing has subscribed, because Awake sets the event
        // to null.
        onSaleFood(foodType); //the type transmit to marker
    }
    public Sprite[] spx_timeBack;                          //The coin's picture
    public Sprite[] spx_time;                                   //Use the picture value at timing
    public Sprite[] spx_timeLight;

    /*-------Data part----------*/
    [HideInInspector]
    public LevelData levelData;

    [HideInInspector]
    public int data_guestMaxNum;                              //customber  number 
    [HideInInspector]
    public int data_openTime;                                //countdown the time 
    [HideInInspector]
    public int data_targetGolds;                                //target gold
    [HideInInspector]
    public int data_tip;                                        //Gain tip value
    [HideInInspector]
    public float upperLimitTip;                                 //更新特性增加小费的值



    [HideInInspector]
    public float upperWaitTime;                                 //更新特性顾客耐心等待

    [HideInInspector]
    public float upperPatience;                             //更新特性催菜的时机

    [HideInInspector]
    public int upperGuestCount;                         //更新特性，营业时间到了之后顾客继续接待的人数

    [HideInInspector]
    public int dataAwardsGems;						//每个关卡提供的奖励宝石

    [HideInInspector]
    public int dataGetExp;							     //每个关卡提供的等级经验

    [HideInInspector]
    public int dataFoodExp;


    public static int guestCount;

    public static int guestTipCount;

    /*-------Data part----------*/




    public Camera mCamera;											    //Main camera    
    public Canvas mCanvas;                                              //Centralized control panel


    [HideInInspector]
    public GameObject tempGameobject { get; set; }                      //临时物，用来修改画布之外的物体


    //------------------------------------------------------------------
    [HideInInspector]
    public FoodItemControl tempDragFoodItem;                            //拖的时候的Object

    [HideInInspector]
    public FoodPlateControl tempDragFoodPlate;                          //拖的时候的Object

    [HideInInspector]
    public FoodPlateControl tempEnterFoodPlate;                         //进入的时候的Object

    [HideInInspector]
    public Shop4MakeIngredientsContorl tempEnterMakeIngredients;        //进入的时候的Object

    [HideInInspector]
    public RubbishControl tempRubbish;                                  //进入的时候的Object

    [HideInInspector]
    public GuestControl tempGuest;                                      //进入的时候的Object
    //-----------------------------------------------------------------



    /*********init Data part*********/



    /// <summary>
    /// 初始化 获取当前等级的数据
    /// </summary>
    void Awake()
    {
        GameManager.instance = this;


        // Decoration bonuses are stored as whole percentages, so a bonus of 15 becomes a 0.15
        // multiplier.
        upperLimitTip = GameData.instance.getDecoratePlus(GameData.decorateType.item_5) / 100f;
        upperWaitTime = GameData.instance.getDecoratePlus(GameData.decorateType.item_8) / 100f;
        upperPatience = GameData.instance.getDecoratePlus(GameData.decorateType.item_9) / 100f;
        // The guest-count bonus is used as a raw count, not a percentage, so it is added straight
        // onto the guest limit.
        upperGuestCount = GameData.instance.getDecoratePlus(GameData.decorateType.item_12);


  

        // Index into the per-level arrays of levelData, and every one of those arrays is read with
        // it.
        int tempLevel = 0;
        if (ActivityMananger.isPlayActivityMode)// 是否是活动模式
        {
            // Activity levels are laid out five per chapter, so chapter 2, level 3 reads index 13.
            tempLevel = ActivityMananger.progress_chapter * 5 + ActivityMananger.progress_level;
            levelData = ActivityMananger.levelData;
        }
        else
        {
            //get the dateLevel
            tempLevel = GameBean.select_level;
            levelData = GameData.getLevelData();
        }

        // Also written to a static field, so guests can read it when deciding whether a lost guest
        // ends the activity.
        gameType = levelData.targetType[tempLevel];



        // Extra guests from the decoration bonus stack on top of the level's own limit.
        data_guestMaxNum = levelData.guestMaxNum[tempLevel] + upperGuestCount;  //customer access data
        data_openTime = levelData.openTime[tempLevel];      //Countdown the time to close the business data
        data_targetGolds = levelData.targetGolds[tempLevel];      //Effective proceeds from sign data
        data_tip = levelData.tip[tempLevel];                //CustomerBean tips total column
      
        
        // The tip bonus is truncated to int, so a tip of 10 with a 0.15 bonus gives 10 + 1 = 11.
        data_tip = data_tip + (int)(data_tip * upperLimitTip);
        
        dataGetExp = levelData.getExp[tempLevel];
        dataAwardsGems = levelData.awardsGems[tempLevel];

        // Clears subscribers left over from a previous level, since a static event survives a
        // scene load.
        onSaleFood = null;  //initialize the sale event

    }
    void Start()
    {
        // These static counters carry across scenes, so they are reset per level in Start, after
        // every Awake has run.
        guestCount = 0;
        guestTipCount = 0;
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    public void clickBack()
    {
        LoadLevel.loadNewScene(LoadLevel.SceneName.Lobby.ToString());
    }

    /// <summary>
    /// 游戏结束进入统计界面
    /// </summary>
    public void showEnd()
    {
        GameBean.saveGameData();        //Save the data of gold
    }


}
