/*
 * Runs a six-day event in which each day is tied to one shop chapter of five levels and one
 * reward. Start loads the reward table, level data and shop list from text assets, restores
 * progress and reward states from PlayerPrefs, and lets setActivityDate pick the day index from
 * FrameworkInit.nowTime. A coroutine then runs once per second. It recomputes the remaining times,
 * advances the day when the current window closes, and calls the static updateActivityTime
 * delegate so other panels refresh their clocks. UI buttons call showActivity,
 * showActivityLevelInfor, startGame and getAwarde, which read and write the shared static progress
 * fields and persist them through saveActivityData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ActivityMananger : MonoBehaviour
{
    public delegate void _FuncWithNoArgs();

    public static ActivityMananger instance;

    public static bool isAutoShowActivityPanel = false;
    public static bool isAutoShowActivityLibaoPanel = false;

    /// <summary>
    /// Called once per second by cutActivityTime after the remaining times are set; the call is
    /// skipped while no handler is attached.
    /// </summary>
    public static _FuncWithNoArgs updateActivityTime;

    /// <summary>
    /// Only the value 1 is tested: closeActivityLevelInfor then sends the player back to the lobby
    /// when the level panel is closed by the countdown rather than by a button.
    /// </summary>
    public static int gameHudState;

    public static bool isAutoOpenActivityChongci;

    public static DateTime challenge_time;

    /// <summary>
    /// Read by showActivityLevelInfor with the level's targetType as index; a targetType of -1
    /// hides the tip instead of reading this array.
    /// </summary>
    public static string[] str_targetTipe = { "并且在本关中\n满足所有客人所有需求", "并且在本关中\n没有客人愤怒离场", "并且在本关中\n不煮糊任意一个食物", "并且在营业时间为0时\n接待完所有客人" };
    public enum gameType { needs = 0, golds = 1, time = 3 }    // level targetType numbers, as indexes of str_targetTipe

    public TextAsset ta_activityGameBean;
    public TextAsset ta_levelData;
    public TextAsset ta_activityAwarde;

    public static ShopBean[] activity_shopBean;
    public static TimeSpan activityTime;
    public static TimeSpan activityEndTime;
    public static TimeSpan activityLibaoEndTime;
    public static TimeSpan activityLibaoBeginTime;

    /// <summary>
    /// One state per event day, indexed by progress_index. A state of 0 shows the start button, 1
    /// shows the claim button, and 2 (set by getAwarde) shows neither. It is saved as JSON under
    /// prefs_awardeState.
    /// </summary>
    public static int[] awardeState = new int[6];
    /// <summary>
    /// Parallel jagged tables built from ta_activityAwarde, one row per data line after the header;
    /// getAwarde reads row progress_chapter and treats each column position as one reward with
    /// type, value and display count.
    /// </summary>
    public static int[][] rewardsType;
    public static int[][] rewardsValue;
    public static int[][] rewardsNum;

    /// <summary>
    /// Six consecutive one-day windows: nowTime in [startday, day1End) is day index 0, [day1End,
    /// day2End) is index 1, and so on up to index 5, which ends at day6End.
    /// </summary>
    private DateTime startday = new DateTime(2019, 6, 4);
    private DateTime day1End = new DateTime(2019, 6, 5);
    private DateTime day2End = new DateTime(2019, 6, 6);
    private DateTime day3End = new DateTime(2019, 6, 7);
    private DateTime day4End = new DateTime(2019, 6, 8);
    private DateTime day5End = new DateTime(2019, 6, 9);
    private DateTime day6End = new DateTime(2019, 6, 10);

    /// <summary>
    /// 0 means outside the event window, 1 running, and 2 finished after the last day's timer ran
    /// out; setActivityDate leaves a 2 in place.
    /// </summary>
    public static int isOpenActivity;

    public static bool isPlayActivityMode;

    public static bool isEndThisChapter = false;

    public static int isGetAwarde = 0;
    public static int isJoinGame = 0;

    /// <summary>
    /// progress_index is the event day (0 to 5), progress_chapter the shop chosen for that day by
    /// initProgress, and progress_level the zero-based level inside it; all three persist through
    /// saveActivityData.
    /// </summary>
    public static int progress_chapter;
    public static int progress_level;
    public static int progress_index;
    
    private static readonly string prefs_awardeState= "awardeState_dwj";
    private static readonly string prefs_progress_index = "progress_index_dwj";
    private static readonly string prefs_progress_chapter = "progress_chapter_dwj";
    private static readonly string prefs_progress_level = "progress_level_dwj";
    public static readonly string prefs_signDay = "signDay_dwj";
    public static readonly string prefs_isSignToDay = "isSignToDay_dwj";
    public static readonly string prefs_signTime = "signTime_dwj";
    public static readonly string prefs_isInitLibao = "isInitLibao_dwj";
    public static readonly string prefs_isBuyLibao = "isBuyLibao_dwj";
    public static readonly string prefs_isGetAwarde = "isGetAwarde_dwj";
    public static readonly string prefs_isJoinGame = "isJoinGame_dwj";

    /// <summary>
    /// showActivity replaces the x with the current chapter's shop name.
    /// </summary>
    private string shopName = "本次挑战店铺：x";

    public GameObject p_activity;
    public GameObject p_activityLevelInfor;
    public GameObject b_start;
    public GameObject b_getAwarde;
    public GameObject[] pb_shopList;
    public GameObject[] i_pointTaizi;
    public Transform trans_pointShop;
    public Transform i_arrow;
    public Text t_time;
    public Text t_shopName;
    public Text t_levelName;
    public Text t_targetValue;
    public Text t_targetTips;
    public Spine.Unity.SkeletonGraphic[] spine_levelList;

    public int debug_chapter;
    public int debug_level;

    public GameObject b_start_debug;

    /// <summary>
    /// The countdown is started only when isOpenActivity is still 1 after loading, so a closed or
    /// finished event gets no timer.
    /// </summary>
    private void Start()
    {
        instance = this;

        loadActivityData();

        init();
        if (isOpenActivity == 1)
        {
            StartCoroutine(cutActivityTime());
        }
    }

    public static LevelData levelData
    {
        get;
        set;
    }

    /// <summary>
    /// Reads every text asset and saved value the event needs. The awards table and level data are
    /// parsed first. An empty shop JSON logs an error and returns before progress, open state or
    /// award states are restored.
    /// </summary>
    private void loadActivityData()
    {
        loadAwardeData();
        levelData = new LevelData(ta_levelData.text);


        if (string.IsNullOrEmpty(ta_activityGameBean.text))
        {
            Debug.LogError("ta_activityGameBean.text为Null!!!");
            return;
        }
        string str_gamebean = ta_activityGameBean.text;
        activity_shopBean = LitJson.JsonMapper.ToObject<ShopBean[]>(str_gamebean);
        for (int i = 0; i < activity_shopBean.Length; i++)
        {
            activity_shopBean[i].setData();
        }

        progress_index = PlayerPrefs.GetInt(prefs_progress_index, 0);
        progress_chapter = PlayerPrefs.GetInt(prefs_progress_chapter, 0);
        progress_level = PlayerPrefs.GetInt(prefs_progress_level, 0);

        isGetAwarde = PlayerPrefs.GetInt(prefs_isGetAwarde, 0);
        isJoinGame = PlayerPrefs.GetInt(prefs_isJoinGame, 0);
        // When today's sign-in flag is 0, the once-per-day claim and join flags start again at 0.
        if (ActivitySignManager.isSignToDay == 0)
        {
            isGetAwarde = 0;
            isJoinGame = 0;
        }


        // The event is assumed open, then setActivityDate drops it to 0 when nowTime lies outside
        // every day window.
        isOpenActivity = 1;
        setActivityDate();

        if (isOpenActivity == 1)
        {
            isAutoShowActivityLibaoPanel = true;
        }

        // Falls back to six zero states when nothing has been saved.
        awardeState = LitJson.JsonMapper.ToObject<int[]>(PlayerPrefs.GetString(prefs_awardeState, LitJson.JsonMapper.ToJson(new int[6])));

        b_start_debug.SetActive(FrameworkInit.instance.isDebug);
    }

    public static void saveActivityData()
    {
        PlayerPrefs.SetString(prefs_awardeState, LitJson.JsonMapper.ToJson(awardeState));
        PlayerPrefs.SetInt(prefs_progress_index, progress_index);
        PlayerPrefs.SetInt(prefs_progress_chapter, progress_chapter);
        PlayerPrefs.SetInt(prefs_progress_level, progress_level);
        PlayerPrefs.SetInt(prefs_isGetAwarde, isGetAwarde);
        PlayerPrefs.SetInt(prefs_isJoinGame, isJoinGame);
    }

    /// <summary>
    /// Chooses progress_index from the window that contains nowTime. initProgress runs only when
    /// the day changed, so an unchanged day keeps its saved chapter and level. Before or after all
    /// windows the event is closed unless it is already marked finished.
    /// </summary>
    public void setActivityDate()
    {
        DateTime nowTime = FrameworkInit.nowTime;
        if (nowTime >= startday && nowTime < day1End)
        {
            if (progress_index != 0)
            {
                progress_index = 0;
                initProgress();
            }
        }
        else if (nowTime >= day1End && nowTime < day2End)
        {
            if (progress_index != 1)
            {
                progress_index = 1;
                initProgress();
            }
        }
        else if (nowTime >= day2End && nowTime < day3End)
        {
            if (progress_index != 2)
            {
                progress_index = 2;
                initProgress();
            }
        }
        else if (nowTime >= day3End && nowTime < day4End)
        {
            if (progress_index != 3)
            {
                progress_index = 3;
                initProgress();
            }
        }
        else if (nowTime >= day4End && nowTime < day5End)
        {
            if (progress_index != 4)
            {
                progress_index = 4;
                initProgress();
            }
        }
        else if (nowTime >= day5End && nowTime < day6End)
        {
            if (progress_index != 5)
            {
                progress_index = 5;
                initProgress();
            }
        }
        else if (isOpenActivity != 2)
        {
            isOpenActivity = 0;
        }
    }

    /// <summary>
    /// Maps the day index onto a shop by counting through GameBean.shopBeans and wrapping, which
    /// gives progress_index modulo the shop count. With 4 shops and index 5, the first pass counts
    /// to 4 and the second stops at i = 1, so the chapter is 1. The level restarts at 0 and
    /// progress is saved at once.
    /// </summary>
    private void initProgress()
    {
        int tempNum = 0, tempChater = 0;
        while (tempNum <= progress_index)
        {
            for (int i = 0; i < GameBean.shopBeans.Length; i++)
            {
                tempNum++;
                tempChater = i;
                if (tempNum > progress_index)
                {
                    break;
                }
            }
        }

        progress_chapter = tempChater;
        progress_level = 0;

        saveActivityData();
    }

    /// <summary>
    /// Skips the header line and splits each other line by tabs into three comma lists: types,
    /// values and counts. The inner loop runs over the type list, so the value and count lists need
    /// at least as many entries.
    /// </summary>
    private void loadAwardeData()
    {
        string[] lineList = MyTools.splitTxt(ta_activityAwarde.text);
        rewardsType = new int[lineList.Length - 1][];
        rewardsValue = new int[lineList.Length - 1][];
        rewardsNum = new int[lineList.Length - 1][];
        for (int i = 0; i < lineList.Length - 1; i++)
        {
            string[] columns = lineList[i + 1].Split('	');
            string[] tempType = columns[0].Split(',');
            string[] tempValue = columns[1].Split(',');
            string[] tempNum = columns[2].Split(',');
            rewardsType[i] = new int[tempType.Length];
            rewardsValue[i] = new int[tempValue.Length];
            rewardsNum[i] = new int[tempNum.Length];

            for (int k = 0; k < tempType.Length; k++)
            {
                rewardsType[i][k] = int.Parse(tempType[k]);
                rewardsValue[i][k] = int.Parse(tempValue[k]);
                rewardsNum[i][k] = int.Parse(tempNum[k]);
            }
        }
    }

    /// <summary>
    /// Each pass measures the time left in the current day, the time to day6End (used for both the
    /// event end and the gift-pack end) and the time to day3End, then waits one second.
    /// </summary>
    private IEnumerator cutActivityTime()
    {
        while (true)
        {
            DateTime nowTime = FrameworkInit.nowTime;
            switch (progress_index)
            {
                case 0:
                    activityTime = day1End - nowTime;
                    break;
                case 1:
                    activityTime = day2End - nowTime;
                    break;
                case 2:
                    activityTime = day3End - nowTime;
                    break;
                case 3:
                    activityTime = day4End - nowTime;
                    break;
                case 4:
                    activityTime = day5End - nowTime;
                    break;
                case 5:
                    activityTime = day6End - nowTime;
                    break;
            }

            Debug.Log(">>>>>>>>1<<<<<<<< " + nowTime);

            activityEndTime = day6End - nowTime;
            activityLibaoEndTime = day6End - nowTime;
            activityLibaoBeginTime = day3End - nowTime;

            Debug.Log(">>>>>>>>2<<<<<<<< " + nowTime);

            // The current day has run out. After the last day the event is marked finished and
            // this component's coroutines are stopped. Open panels are closed as if not by a
            // button, and when a lobby is present setActivityDate moves on to the next day.
            if (activityTime.TotalSeconds < 0)
            {
                if (progress_index >= 5)
                {
                    isOpenActivity = 2;
                    StopAllCoroutines();
                }

                if (p_activity.activeSelf)
                {
                    closeActivity(false);
                }
                if (p_activityLevelInfor.activeSelf)
                {
                    closeActivityLevelInfor(false);
                }

                if (LobbyControl.instance)
                {
                    setActivityDate();
                }

                // Stays true until a tick finds time left in the current window.
                isEndThisChapter = true;
            }
            else
            {
                isEndThisChapter = false;
            }

            if (updateActivityTime != null)
            {
                updateActivityTime();
            }

            // Hours come from TotalHours, so a span over one day is not wrapped: 25 hours 5
            // minutes shows as 25 and 05.
            t_time.text = ((int)activityTime.TotalHours).ToString("00") + "小时" + activityTime.Minutes.ToString("00") + "分钟";

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Hides both panels and gives each level animation the skin level1, level2 and so on, in list
    /// order.
    /// </summary>
    private void init()
    {
        p_activity.SetActive(false);
        p_activityLevelInfor.SetActive(false);

        for (int i = 0; i < spine_levelList.Length; i++)
        {
            spine_levelList[i].initialSkinName = "level" + (i + 1);
        }
    }

    /// <summary>
    /// Levels before progress_level play idle2 and show their platform marker. The current level
    /// plays select, with the arrow moved over its platform. Later levels play idle1.
    /// </summary>
    public void showActivity()
    {
        Debug.Log("=============== showActivity ===============");
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        p_activity.SetActive(true);
        string str = shopName;
        t_shopName.text = str.Replace("x", GameData.shopDataList[progress_chapter].name[0]);
        i_arrow.gameObject.SetActive(false);
        for (int i = 0; i < spine_levelList.Length; i++)
        {
            if (progress_level == i)
            {
                spine_levelList[i].AnimationState.SetAnimation(0, "select", true);
                i_arrow.localPosition = new Vector3(i_pointTaizi[i].transform.localPosition.x, i_arrow.localPosition.y, 0);
                i_arrow.gameObject.SetActive(true);
            }
            else if (progress_level < i)
            {
                spine_levelList[i].AnimationState.SetAnimation(0, "idle1", true);
            }
            else if (progress_level > i)
            {
                spine_levelList[i].AnimationState.SetAnimation(0, "idle2", true);
                i_pointTaizi[i].SetActive(true);
            }
        }

        // A new copy of the chapter's shop prefab is added each time; closeActivity and startGame
        // clear trans_pointShop so copies do not pile up.
        GameObject shop = Instantiate(pb_shopList[progress_chapter]);
        shop.transform.SetParent(trans_pointShop);
        shop.transform.localPosition = Vector3.zero;
        shop.transform.localScale = Vector3.one;

        b_start.SetActive(false);
        b_getAwarde.SetActive(false);
        // States other than 0 and 1 leave both buttons hidden, which is how a claimed day looks.
        if (getAwardeState() == 0)
        {
            b_start.SetActive(true);
        }
        else if (getAwardeState() == 1)
        {
            b_getAwarde.SetActive(true);
        }
    }

    /// <summary>
    /// Called by the close button and by the countdown when a day ends; the close sound is left out
    /// once the event is finished.
    /// </summary>
    public void closeActivity(bool isButtonClose = true)
    {
        if (isOpenActivity != 2)
        {
            MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
        }

        FrameworkInit.cleanChilds(ref trans_pointShop);

        p_activity.SetActive(false);

        isAutoOpenActivityChongci = true;
    }

    public void showActivityLevelInfor()
    {
        isPlayActivityMode = true;

        // Five levels per chapter: chapter 2, level 3 reads entry 13 of levelData.
        int gameLevel = progress_chapter * 5 + progress_level;
        string str = t_levelName.GetComponent<MyTextLanguageExtension>().getStr();
        // The localized title's x becomes the one-based level number.
        t_levelName.text = str.Replace("x", (progress_level + 1) + string.Empty);
        t_targetValue.text = "目标：" + levelData.targetGolds[gameLevel];
        if (levelData.targetType[gameLevel] != -1)
        {
            t_targetTips.gameObject.SetActive(true);
            t_targetTips.text = str_targetTipe[levelData.targetType[gameLevel]];
        }
        else
        {
            t_targetTips.gameObject.SetActive(false);
        }

        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        // Clears the three prop selections for the coming level.
        PropManager.selectPropList = new bool[3];
        p_activityLevelInfor.SetActive(true);
    }

    /// <summary>
    /// With isButton, the player left the panel, so activity mode ends. Otherwise the countdown
    /// closed it; when gameHudState is 1, the time scale is restored before the lobby loads,
    /// because Time.timeScale carries across scene loads.
    /// </summary>
    public void closeActivityLevelInfor(bool isButton)
    {
        p_activityLevelInfor.SetActive(false);
        if (isButton)
        {
            isPlayActivityMode = false;
            MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
        }
        else if (gameHudState == 1)
        {
            Time.timeScale = 1;
            LoadLevel.loadSceneLoadingHUD(LoadLevel.SceneName.Lobby.ToString());
        }
    }

    /// <summary>
    /// Loads the scene named Game plus the one-based chapter together with the GameHUD scene;
    /// unlike debugStartGame it leaves GameBean.select_level as it is.
    /// </summary>
    public void startGame()
    {
        MarketControl.instance.p_ui.SetActive(false);
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        GameBean.select_chapter = progress_chapter;

        LoadLevel.loadSceneLoadingHUD(LoadLevel.SceneName.Game.ToString() + (progress_chapter + 1), LoadLevel.SceneName.GameHUD.ToString());

        p_activity.SetActive(false);
        p_activityLevelInfor.SetActive(false);


        // Taken from the device clock, not from FrameworkInit.nowTime.
        challenge_time = DateTime.Now;

        FrameworkInit.cleanChilds(ref trans_pointShop);
    }

    /// <summary>
    /// Both accessors index awardeState by progress_index, so that index must be between 0 and 5.
    /// </summary>
    public static int getAwardeState()
    {
        return awardeState[progress_index];
    }

    public static void setAwardeState(int state)
    {
        awardeState[progress_index] = state;
    }

    /// <summary>
    /// Marks today's reward claimed, then grants the current chapter's reward row. Type 0 adds
    /// gold, 1 adds gems, and 2 to 4 add the three props, each by its value. The count column only
    /// goes into the display rows passed to GetResControl, and other types are shown but not
    /// granted.
    /// </summary>
    public void getAwarde()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        setAwardeState(2);
        int[][] awarde = new int[rewardsType[progress_chapter].Length][];
        for (int i = 0; i < rewardsType[progress_chapter].Length; i++)
        {
            awarde[i] = new int[3];
            awarde[i][0] = rewardsType[progress_chapter][i];
            awarde[i][1] = rewardsValue[progress_chapter][i];
            awarde[i][2] = rewardsNum[progress_chapter][i];
            switch (rewardsType[progress_chapter][i])
            {
                case 0:
                    GameBean.addPlayerGolds(rewardsValue[progress_chapter][i]);
                    break;
                case 1:
                    GameBean.addPlayerGems(rewardsValue[progress_chapter][i]);
                    break;
                case 2:
                    GameBean.playerProp[0] += rewardsValue[progress_chapter][i];
                    break;
                case 3:
                    GameBean.playerProp[1] += rewardsValue[progress_chapter][i];
                    break;
                case 4:
                    GameBean.playerProp[2] += rewardsValue[progress_chapter][i];
                    break;
            }
        }

        // The statistics event is sent at most once until isGetAwarde is reset on a day without
        // sign-in.
        if (isGetAwarde == 0)
        {
            Debug.Log("dw_getawarde " + ActivitySignManager.signDay + " day");
            TRPlatform.StatisticsCustomEvent("dw_getawarde");
            isGetAwarde = 1;
        }

        GetResControl.instance.setDate(awarde);

        b_start.SetActive(false);
        b_getAwarde.SetActive(false);

        // Both stores are saved so the claimed state and the granted items persist together.
        saveActivityData();
        GameBean.savePlayerData();
    }

    /// <summary>
    /// Starts the chapter and level set in the inspector, overwriting progress_chapter and
    /// progress_level in memory without saving them.
    /// </summary>
    public void debugStartGame()
    {
        MarketControl.instance.p_ui.SetActive(false);
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        GameBean.select_chapter = debug_chapter;
        GameBean.select_level = debug_level;

        progress_chapter = debug_chapter;
        progress_level = debug_level;

        LoadLevel.loadSceneLoadingHUD(LoadLevel.SceneName.Game.ToString() + (progress_chapter + 1), LoadLevel.SceneName.GameHUD.ToString());

        p_activity.SetActive(false);
        p_activityLevelInfor.SetActive(false);
    }
}
