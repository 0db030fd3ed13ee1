/*
 * Runs a six-stage, day-by-day challenge whose state lives in static fields mirrored to
 * PlayerPrefs. Awake parses a tab-separated table into chongciData. Start then restores the saved
 * counters, and setChongciDate picks the stage that matches FrameworkInit.nowTime, resetting the
 * counters when the stage has changed. While the challenge is open, cutActivityTime ticks every
 * second: it updates the countdowns, adds timed progress and re-picks the stage when a day ends.
 * onClick_box either claims a box through getAwarde or previews its rewards through
 * showAwardeTips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class ActivityChongciManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static updateChongciProgress reaches the slider and progress text through
    /// it.
    /// </summary>
    public static ActivityChongciManager instance;
    public delegate void _FuncWithNoArgs();
    /// <summary>
    /// Invoked on every tick of cutActivityTime, after activityTime and activityEndTime have been
    /// refreshed, whenever a handler is attached.
    /// </summary>
    public static _FuncWithNoArgs updateChongciTime;

    public TextAsset ta_chongci;

    /// <summary>
    /// One entry per data row, indexed by progress_chongci. Every lookup assumes an entry exists
    /// for the current stage.
    /// </summary>
    public static List<ChongCiData> chongciData = new List<ChongCiData>();

    /// <summary>
    /// Current stage index, set by setChongciDate from the day windows to a value from 0 to 5.
    /// </summary>
    public static int progress_chongci = 0;

    /// <summary>
    /// Progress toward the current stage's targets. For type 8 stages it counts seconds, one per
    /// coroutine tick.
    /// </summary>
    public static int progress_num = 0;


    /// <summary>
    /// readBean sets 1, and 1 is the only value under which progress is counted. setChongciDate
    /// sets 0 when now lies outside every window, unless the value is already 2, which
    /// cutActivityTime sets when the last stage runs out.
    /// </summary>
    public static int isOpenChongci = 0;


    /// <summary>
    /// Box states per stage: 0 means unclaimed, and getAwarde sets 1 once claimed. initChongciState
    /// clears all three on a stage change.
    /// </summary>
    public static int chongciAwarde1State = 0;
    public static int chongciAwarde2State = 0;
    public static int chongciAwarde3State = 0;


    /// <summary>
    /// activityTime is the time left in the current stage's window; activityEndTime is the time
    /// left until day6End.
    /// </summary>
    public static System.TimeSpan activityTime;
    public static System.TimeSpan activityEndTime;

    [Space(10)]
    public GameObject p_chongci;
    public Sprite[] spx_icon;
    public Image i_icon;
    public Text t_infor;
    public Text t_time;
    public Text t_progress_num;

    public Text t_box1Num;
    public Text t_box2Num;
    public Text t_box3Num;

    public Slider s_progress;

    public SkeletonGraphic spine_box1;
    public SkeletonGraphic spine_box2;
    public SkeletonGraphic spine_box3;

    public GameObject eff_dakai_1;
    public GameObject eff_dakai_2;
    public GameObject eff_dakai_3;


    public GameObject view_awarde;
    public Text t_awarde_1;
    public Text t_awarde_2;
    public Text t_awarde_3;
    public Text t_awarde_4;
    public Text t_awarde_5;

    Coroutine cor_showAwarde;

    /// <summary>
    /// Six back-to-back one-day windows. Stage 0 covers [startday, day1End) and stage n covers [day
    /// n End, day n+1 End), ending with stage 5 at day6End.
    /// </summary>
    System.DateTime startday = new System.DateTime(1020, 6, 3);
    System.DateTime day1End = new System.DateTime(1020, 6, 4);
    System.DateTime day2End = new System.DateTime(1020, 6, 5);
    System.DateTime day3End = new System.DateTime(1020, 6, 6);
    System.DateTime day4End = new System.DateTime(1020, 6, 7);
    System.DateTime day5End = new System.DateTime(1020, 6, 8);
    System.DateTime day6End = new System.DateTime(1020, 6, 9);
    TimeSpan countChongci8Time = new TimeSpan();



    /// <summary>
    /// Loading in Awake fills chongciData before Start runs readBean and the countdown, which both
    /// index it.
    /// </summary>
    public void Awake()
    {
        instance = this;
        loadData();
    }

    /// <summary>
    /// 加载活动的数据
    /// </summary>
    void loadData()
    {
        // Returns before Clear, so an empty asset leaves chongciData as it was.
        if (string.IsNullOrEmpty(ta_chongci.text ))
        {
            Debug.LogError("ta_chongci.text为Null!!!");
            return;
        }
        string[] lines = MyTools.splitTxt(ta_chongci.text);

        chongciData.Clear();

        // Row 0 is a header, so data rows are lines[1] to lines[Length-1]. The columns are id,
        // type, comma-separated targets, three reward columns, then Chinese and English text. Any
        // malformed number makes int.Parse throw and stops loading at that row.
        for (int i = 0; i < lines.Length - 1; i++)
        {
            string[] columns = lines[i + 1].Split('\t');

            ChongCiData data = new ChongCiData();
            data.id = int.Parse(columns[0]);
            data.type = int.Parse(columns[1]);
            // Other code reads targetNum[0], [1] and [2], so each row needs at least three
            // targets. Index 2 is the value that fills the slider.
            string[] targetNum_STR = columns[2].Split(',');
            data.targetNum = new int[targetNum_STR.Length];
            for (int j = 0; j < data.targetNum.Length; j++)
            {
                data.targetNum[j] = int.Parse(targetNum_STR[j]);
            }

            // Each reward column holds "type,count" pairs separated by ';'. For example,
            // "0,500;1,10" gives itemType {0,1} and itemNum {500,10}.
            string[] awardeValue_STR1 = columns[3].Split(';');
            string[] awardeValue_STR2 = columns[4].Split(';');
            string[] awardeValue_STR3 = columns[5].Split(';');
            data.awardeValue.Clear();

            ChongCiAwarde data1 = new ChongCiAwarde();
            data1.itemType = new int[awardeValue_STR1.Length];
            data1.itemNum = new int[awardeValue_STR1.Length];
            for (int j = 0; j < awardeValue_STR1.Length; j++)
            {
                string[] awardeValue_STR1_1 = awardeValue_STR1[j].Split(',');
                data1.itemType[j] = int.Parse(awardeValue_STR1_1[0]);
                data1.itemNum[j] = int.Parse(awardeValue_STR1_1[1]);
            }
            data.awardeValue.Add(data1);

            ChongCiAwarde data2 = new ChongCiAwarde();
            data2.itemType = new int[awardeValue_STR2.Length];
            data2.itemNum = new int[awardeValue_STR2.Length];
            for (int j = 0; j < awardeValue_STR2.Length; j++)
            {
                string[] awardeValue_STR2_2 = awardeValue_STR2[j].Split(',');
                data2.itemType[j] = int.Parse(awardeValue_STR2_2[0]);
                data2.itemNum[j] = int.Parse(awardeValue_STR2_2[1]);
            }
            data.awardeValue.Add(data2);

            ChongCiAwarde data3 = new ChongCiAwarde();
            data3.itemType = new int[awardeValue_STR3.Length];
            data3.itemNum = new int[awardeValue_STR3.Length];
            for (int j = 0; j < awardeValue_STR3.Length; j++)
            {
                string[] awardeValue_STR3_2 = awardeValue_STR3[j].Split(',');
                data3.itemType[j] = int.Parse(awardeValue_STR3_2[0]);
                data3.itemNum[j] = int.Parse(awardeValue_STR3_2[1]);
            }
            data.awardeValue.Add(data3);

            data.infor_cn = columns[6];
            data.infor_en = columns[7];
            chongciData.Add(data);
        }

    }

    /// <summary>
    /// The saved stage must be restored before setChongciDate runs, because it resets the counters
    /// only when today's stage differs from the saved one.
    /// </summary>
    void readBean()
    {

        progress_num = PlayerPrefs.GetInt("progress_num", 0);

        progress_chongci = PlayerPrefs.GetInt("progress_chongci", 0);
        chongciAwarde1State = PlayerPrefs.GetInt("chongciAwarde1State", 0);
        chongciAwarde2State = PlayerPrefs.GetInt("chongciAwarde2State", 0);
        chongciAwarde3State = PlayerPrefs.GetInt("chongciAwarde3State", 0);

        isOpenChongci = 1;
        setChongciDate();
    }

    /// <summary>
    /// Writes without calling PlayerPrefs.Save, so the values reach disk the next time Unity
    /// flushes preferences.
    /// </summary>
    public void saveChongci()
    {
        PlayerPrefs.SetInt("progress_num", progress_num);

        PlayerPrefs.SetInt("progress_chongci", progress_chongci);
        PlayerPrefs.SetInt("chongciAwarde1State", chongciAwarde1State);
        PlayerPrefs.SetInt("chongciAwarde2State", chongciAwarde2State);
        PlayerPrefs.SetInt("chongciAwarde3State", chongciAwarde3State);
    }


    /// <summary>
    /// Progress survives restarts within the same day. For example, saved stage 1 with progress_num
    /// 40, loaded during the third window, becomes stage 2 with progress 0 and three unclaimed
    /// boxes. A time before startday or after day6End falls through to the last branch. The result
    /// is always saved.
    /// </summary>
    public void setChongciDate()
    {
        DateTime nowTime = FrameworkInit.nowTime;

        if (nowTime >= startday && nowTime < day1End)
        {
            if (progress_chongci != 0)
            {
                progress_chongci = 0;
                initChongciState();
            }
        }
        else if (nowTime >= day1End && nowTime < day2End)
        {
            if (progress_chongci != 1)
            {
                progress_chongci = 1;
                initChongciState();
            }
        }
        else if (nowTime >= day2End && nowTime < day3End)
        {
            if (progress_chongci != 2)
            {
                progress_chongci = 2;
                initChongciState();
            }
        }
        else if (nowTime >= day3End && nowTime < day4End)
        {

            if (progress_chongci != 3)
            {
                progress_chongci = 3;
                initChongciState();
            }
        }
        else if (nowTime >= day4End && nowTime < day5End)
        {
            if (progress_chongci != 4)
            {
                progress_chongci = 4;
                initChongciState();
            }
        }
        else if (nowTime >= day5End && nowTime < day6End)
        {
            if (progress_chongci != 5)
            {
                progress_chongci = 5;
                initChongciState();
            }
        }
        else if (isOpenChongci != 2)
        {
            isOpenChongci = 0;
        }

        saveChongci();
    }
    /// <summary>
    /// Leaves progress_chongci alone; only the boxes and the counter are reset.
    /// </summary>
    void initChongciState()
    {
        chongciAwarde1State = 0;
        chongciAwarde2State = 0;
        chongciAwarde3State = 0;
        progress_num = 0;
    }

    /// <summary>
    /// 更新寿司堂的进度
    /// sdj
    /// </summary>
    public static void updateChongciProgress(int type, int value)
    {
        if (isOpenChongci != 1) return;

        if (type == chongciData[progress_chongci].type)
        {
            progress_num += value;
            PlayerPrefs.SetInt("progress_num", progress_num);
            PlayerPrefs.SetInt("progress_num", progress_num);
        }

        if (type == 8 && type == chongciData[progress_chongci].type)
        {
            // The slider shows progress_num / targetNum[2]: 1800 of 3600 gives 0.5. The Slider
            // clamps anything past its maximum.
            instance.s_progress.value = (float)progress_num / (float)chongciData[progress_chongci].targetNum[2];

            TimeSpan tempCountTime = new TimeSpan(0, 0, progress_num);
            // Progress is in seconds shown as hh:mm: 5400 gives "01:30". TimeSpan.Hours wraps at a
            // day, so 90000 shows "01:00".
            instance.t_progress_num.text = tempCountTime.Hours.ToString("00") + ":" + tempCountTime.Minutes.ToString("00");
        }


    }

    // Use this for initialization
    void Start()
    {


        // readBean runs first because setChongciDate may set isOpenChongci to 0, and then the
        // countdown is not started.
        readBean();
        if (isOpenChongci == 1)
        {
            StartCoroutine(cutActivityTime());
        }

        p_chongci.SetActive(false);
        view_awarde.SetActive(false);
        closeEffDakai();
    }
    public void showChongci()
    {
        if (progress_chongci > spx_icon.Length)
        {
            return;
        }

        MarketControl.closeList.Add(new MarketControl.CloseFunc(p_chongci, closeChongci));

        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        p_chongci.SetActive(true);
        initState();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    void initState()
    {
        i_icon.sprite = spx_icon[progress_chongci];
        t_infor.text = "目标：" + (GameBean.gameLanguage == 0 ? chongciData[progress_chongci].infor_cn : chongciData[progress_chongci].infor_en);
        if (chongciData[progress_chongci].type != 8)
        {
            s_progress.value = (float)progress_num / (float)chongciData[progress_chongci].targetNum[2];
            t_progress_num.text = progress_num + "";

        }
        else
        {

            s_progress.value = (float)progress_num / (float)chongciData[progress_chongci].targetNum[2];

            TimeSpan tempCountTime = new TimeSpan(0, 0, progress_num);
            instance.t_progress_num.text = tempCountTime.Hours.ToString("00") + ":" + tempCountTime.Minutes.ToString("00");
        }

        if (chongciData[progress_chongci].type == 8)
        {
            // Type 8 targets are stored in seconds and shown in whole hours using integer
            // division: 5400 shows "1".
            t_box1Num.text = (chongciData[progress_chongci].targetNum[0] / 3600) + "";
            t_box2Num.text = (chongciData[progress_chongci].targetNum[1] / 3600) + "";
            t_box3Num.text = (chongciData[progress_chongci].targetNum[2] / 3600) + "";
        }
        else
        {
            t_box1Num.text = chongciData[progress_chongci].targetNum[0] + "";
            t_box2Num.text = chongciData[progress_chongci].targetNum[1] + "";
            t_box3Num.text = chongciData[progress_chongci].targetNum[2] + "";
        }



        spine_box1.initialSkinName = "lv1";
        spine_box2.initialSkinName = "lv2";
        spine_box3.initialSkinName = "lv3";

        if (chongciAwarde1State == 0)
        {
            if (progress_num >= chongciData[progress_chongci].targetNum[0])
            {
                spine_box1.AnimationState.SetAnimation(0, "tishi", true);
            }
            else
            {
                spine_box1.AnimationState.SetAnimation(0, "idle_close", true);
            }
        }
        else
        {//open
            spine_box1.AnimationState.SetAnimation(0, "idle_open", true);
        }


        if (chongciAwarde2State == 0)
        {
            if (progress_num >= chongciData[progress_chongci].targetNum[1])
            {
                spine_box2.AnimationState.SetAnimation(0, "tishi", true);
            }
            else
            {
                spine_box2.AnimationState.SetAnimation(0, "idle_close", true);
            }
        }
        else
        {//open
            spine_box2.AnimationState.SetAnimation(0, "idle_open", true);
        }


        if (chongciAwarde3State == 0)
        {
            if (progress_num >= chongciData[progress_chongci].targetNum[2])
            {
                spine_box3.AnimationState.SetAnimation(0, "tishi", true);
            }
            else
            {
                spine_box3.AnimationState.SetAnimation(0, "idle_close", true);
            }
        }
        else
        {//open
            spine_box3.AnimationState.SetAnimation(0, "idle_open", true);
        }
    }
    public void closeChongci()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
        p_chongci.SetActive(false);
        view_awarde.SetActive(false);
    }


    /// <summary>
    /// index 0 to 2 selects a box. A claimed box ignores the click, a reached target claims the
    /// box, and otherwise the reward preview shows. Any other index does nothing.
    /// </summary>
    public void onClick_box(int index)
    {
        switch (index)
        {
            case 0:
                if (chongciAwarde1State == 0)
                {
                    if (progress_num >= chongciData[progress_chongci].targetNum[0])
                    {
                        getAwarde(index);
                    }
                    else
                    {
                        // Only one preview coroutine runs at a time; a new click cancels the
                        // pending hide from the previous one.
                        if (cor_showAwarde != null)
                        {
                            StopCoroutine(cor_showAwarde);
                        }
                        cor_showAwarde = StartCoroutine(showAwardeTips(index));
                        return;
                    }
                }
                break;
            case 1:
                if (chongciAwarde2State == 0)
                {
                    if (progress_num >= chongciData[progress_chongci].targetNum[1])
                    {
                        getAwarde(index);
                    }
                    else
                    {
                        if (cor_showAwarde != null)
                        {
                            StopCoroutine(cor_showAwarde);
                        }
                        cor_showAwarde = StartCoroutine(showAwardeTips(index));
                        return;
                    }
                }
                break;
            case 2:
                if (chongciAwarde3State == 0)
                {
                    if (progress_num >= chongciData[progress_chongci].targetNum[2])
                    {
                        getAwarde(index);
                    }
                    else
                    {
                        if (cor_showAwarde != null)
                        {
                            StopCoroutine(cor_showAwarde);
                        }
                        cor_showAwarde = StartCoroutine(showAwardeTips(index));
                        return;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Places the popup over the clicked box's x position, scales it in, shows one slot for each
    /// reward type from 0 to 4, and shrinks it away after two seconds. Types outside 0 to 4 get no
    /// slot, and a repeated type keeps the last count written.
    /// </summary>
    IEnumerator showAwardeTips(int index)
    {
        float x = 0;

        switch (index)
        {
            case 0:
                x = (spine_box1.transform as RectTransform).anchoredPosition.x;
                break;
            case 1:
                x = (spine_box2.transform as RectTransform).anchoredPosition.x;
                break;
            case 2:
                x = (spine_box3.transform as RectTransform).anchoredPosition.x;
                break;
        }

        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        // Kills any running scale tween first. By default DOKill does not complete the tween, so
        // an earlier shrink's OnComplete cannot hide the new popup.
        view_awarde.transform.DOKill();
        (view_awarde.transform as RectTransform).anchoredPosition =
            new Vector2(x, (view_awarde.transform as RectTransform).anchoredPosition.y);
        view_awarde.SetActive(true);
        view_awarde.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);

        t_awarde_1.transform.parent.gameObject.SetActive(false);
        t_awarde_2.transform.parent.gameObject.SetActive(false);
        t_awarde_3.transform.parent.gameObject.SetActive(false);
        t_awarde_4.transform.parent.gameObject.SetActive(false);
        t_awarde_5.transform.parent.gameObject.SetActive(false);

        for (int j = 0; j < chongciData[progress_chongci].awardeValue[index].itemType.Length; j++)
        {
            if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 0)
            {
                t_awarde_1.transform.parent.gameObject.SetActive(true);
                t_awarde_1.text = "x" + chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 1)
            {
                t_awarde_2.transform.parent.gameObject.SetActive(true);
                t_awarde_2.text = "x" + chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 2)
            {
                t_awarde_3.transform.parent.gameObject.SetActive(true);
                t_awarde_3.text = "x" + chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 3)
            {
                t_awarde_4.transform.parent.gameObject.SetActive(true);
                t_awarde_4.text = "x" + chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 4)
            {
                t_awarde_5.transform.parent.gameObject.SetActive(true);
                t_awarde_5.text = "x" + chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
        }
        yield return new WaitForSeconds(2);
        view_awarde.transform.DOScale(0, 0.5f).OnComplete(() =>
        {
            view_awarde.SetActive(false);
        });
    }

    /// <summary>
    /// Logs a statistics event, plays the open animation, credits the rewards, marks the box as
    /// claimed and saves. Stage 2, box 1 logs "sdj_chongci_type_2_1".
    /// </summary>
    void getAwarde(int index)
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        // sdj统计上报
        TRPlatform.StatisticsCustomEvent("sdj_chongci_type_" + progress_chongci + "_" + index);


        switch (index)
        {
            case 0:
                //播放动画
                spine_box1.AnimationState.SetAnimation(0, "open", false);
                // Queued after the one-shot "open" animation, so the box rests in its looping open
                // pose.
                spine_box1.AnimationState.AddAnimation(0, "idle_open", true, 0);
                break;
            case 1:
                //播放动画
                spine_box2.AnimationState.SetAnimation(0, "open", false);
                spine_box2.AnimationState.AddAnimation(0, "idle_open", true, 0);
                break;
            case 2:
                //播放动画
                spine_box3.AnimationState.SetAnimation(0, "open", false);
                spine_box3.AnimationState.AddAnimation(0, "idle_open", true, 0);
                break;
        }

        // Each row is {type, count, count}, built from the same reward arrays and passed to
        // GetResControl.instance.setDate.
        int[][] getItems = new int[chongciData[progress_chongci].awardeValue[index].itemType.Length][];
        for (int i = 0; i < getItems.Length; i++)
        {
            getItems[i] = new int[3];
            getItems[i][0] = chongciData[progress_chongci].awardeValue[index].itemType[i];
            getItems[i][1] = chongciData[progress_chongci].awardeValue[index].itemNum[i];
            getItems[i][2] = chongciData[progress_chongci].awardeValue[index].itemNum[i];
        }

        for (int j = 0; j < chongciData[progress_chongci].awardeValue[index].itemType.Length; j++)
        {
            // Types 0 and 1 go to gold and gems. Types 2 to 4 add to playerProp[0] to [2], and any
            // other type is skipped.
            if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 0)
            {
                GameBean.addPlayerGolds(chongciData[progress_chongci].awardeValue[index].itemNum[j], false);
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 1)
            {
                GameBean.addPlayerGems(chongciData[progress_chongci].awardeValue[index].itemNum[j], false);
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 2)
            {
                GameBean.playerProp[0] += chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 3)
            {
                GameBean.playerProp[1] += chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
            else if (chongciData[progress_chongci].awardeValue[index].itemType[j] == 4)
            {
                GameBean.playerProp[2] += chongciData[progress_chongci].awardeValue[index].itemNum[j];
            }
        }

        switch (index)
        {
            case 0:
                chongciAwarde1State = 1;
                break;
            case 1:
                chongciAwarde2State = 1;
                break;
            case 2:
                chongciAwarde3State = 1;
                break;
        }
        StartCoroutine(cutCloseEff(index));
        GetResControl.instance.setDate(getItems);
        GameBean.savePlayerData();
        GameBean.savePlayerData();
        saveChongci();
        saveChongci();
    }

    /// <summary>
    /// Clears every box effect, then shows only the clicked box's effect for two seconds.
    /// </summary>
    IEnumerator cutCloseEff(int index)
    {
        closeEffDakai();
        switch (index)
        {
            case 0:
                eff_dakai_1.SetActive(true);
                break;
            case 1:
                eff_dakai_2.SetActive(true);
                break;
            case 2:
                eff_dakai_3.SetActive(true);
                break;
        }
        yield return new WaitForSeconds(2f);
        closeEffDakai();
    }

    void closeEffDakai()
    {
        eff_dakai_1.SetActive(false);
        eff_dakai_2.SetActive(false);
        eff_dakai_3.SetActive(false);
    }
    public void openLevel()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        // Selects the chapter from GameBean.getLastShopBean().id before showing the cloud
        // transition and the interstitial, then closes the panel.
        GameBean.select_chapter = GameBean.getLastShopBean().id;
        TipsManager.instance.showCloud();
        SdkContorl.ShowInterstitial();
        TRPlatform.HideIcon();
        closeChongci();
    }



    /// <summary>
    /// 活动倒计时
    /// </summary>
    IEnumerator cutActivityTime()
    {
        while (true)
        {
            DateTime tempDate = FrameworkInit.nowTime;
            switch (progress_chongci)
            {
                case 0:
                    activityTime = day1End - tempDate;
                    break;
                case 1:
                    activityTime = day2End - tempDate;
                    break;
                case 2:
                    activityTime = day3End - tempDate;
                    break;
                case 3:
                    activityTime = day4End - tempDate;
                    break;
                case 4:
                    activityTime = day5End - tempDate;
                    break;
                case 5:
                    activityTime = day6End - tempDate;
                    break;
            }

            activityEndTime = day6End - tempDate;

            if (activityTime.TotalSeconds < 0)
            {
                if (progress_chongci >= 5)
                {
                    isOpenChongci = 2;
                    // StopAllCoroutines takes effect at the next yield, so the rest of this pass
                    // still runs. updateChongciProgress then returns early because isOpenChongci
                    // is 2.
                    StopAllCoroutines();
                }
                if (p_chongci.activeSelf)
                {
                    closeChongci();
                }
                // Without a LobbyControl instance the stage is not advanced, activityTime stays
                // negative and this branch repeats every second.
                if (LobbyControl.instance)
                {
                    setChongciDate();
                }
            }

            if (updateChongciTime != null)
            {
                updateChongciTime();
            }


            // Hours come from TotalHours, so they keep counting past a day: 25.5 hours left gives
            // "25小时30分钟".
            t_time.text = ((int)activityTime.TotalHours).ToString("00") + "小时" + activityTime.Minutes.ToString("00") + "分钟";
            // Adds one second of progress each tick, which counts only when the current stage's
            // type is 8.
            updateChongciProgress(8, 1);
            yield return new WaitForSeconds(1f);
        }
    }
}



/// <summary>
/// One table row: a stage's type, its three box targets and one reward list for each box, in the
/// same order as targetNum.
/// </summary>
public class ChongCiData
{
    /// <summary>
    /// 礼包编号
    /// </summary>
    public int id;
    /// <summary>
    /// 指活动类型 
    /// </summary>
    public int type;
    /// <summary>
    /// 目标值（填的目标，达到最后一个礼包目标，该礼包代码有效
    /// </summary>
    public int[] targetNum;

    public string infor_cn;
    public string infor_en;

    /// <summary>
    /// 奖励值
    /// </summary>
    public List<ChongCiAwarde> awardeValue = new List<ChongCiAwarde>();
}
/// <summary>
/// itemType[j] and itemNum[j] are parallel arrays of equal length, filled from a single reward
/// column.
/// </summary>
public class ChongCiAwarde
{
    /// <summary>
    /// 奖励类型 0金币 1钻石 2导弹 3保龄球 4炸弹
    /// </summary>
    public int[] itemType;
    /// <summary>
    /// 奖励类型数量
    /// </summary>
    public int[] itemNum;

}
public class ChongCiBean
{
    public int id;
    /// <summary>
    /// 完成的任务数量
    /// </summary>
    public int missionProgress = 0;

    /// <summary>
    /// 0不领取 1已领取
    /// </summary>
    public int[] getAwardeState;

}
