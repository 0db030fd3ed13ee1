using UnityEngine;
using System.Collections;
using System;
#if UNITY_5_3_OR_NEWER
using UnityEngine.UI;
using UnityEngine.EventSystems;
#endif

// 游戏开始类，可以在这里做我们想做的任何在scene加载之前需要做的事情
public class FrameworkInit : MonoBehaviour {

	public static FrameworkInit instance;

	public LoadLevel.SceneName startScene=LoadLevel.SceneName.Lobby;

    [Space(10)]
    public static bool isAdMode = false;
    public static string JAVA_CLASS = "tr.common.TRActivity";

    public Material mat_grey;
    //spine灰度材质
    public Material mat_spine;

    public const int needCountUnlock = 50;
    //已解锁门店
    public bool[] isUnlockShop;

    [Header("是否为Google版本")]
    public bool isGoogleVersion = false;
    [Header("是否为云步蛋糕大师版本")]
    public bool isCakeVersion = false;
    public bool isUseSdk = true;

    public bool isDebug = false;
    [HideInInspector]
    public bool isShowCookedTime = false;

    [Range(0, 10)]
    [Header("测试用游戏速度")]
    public int timeScale = 1;

    public GameObject soundController;
    public bool isPaySuccess = false;

    public static DateTime nowTime = new DateTime();

    public bool isUnlockAllLevel = false;
    [Header("解锁所有店铺")]
    public bool isUnlockAllShop = false;
    [Header("是否显示引导")]
    public bool isShowGuide = false;
    [Header("跳过第一段引导")]
    public bool isSkipGuide1 = false;
    [Header("所有任务全部完成")]
    public bool isMissionAllDone = false;

    [Header("测试用双语用,0中文,其他英文")]
    public int gameLanguage = 0;

    public Image m_logo;
    public Sprite[] m_logoSprite;

    public static float screenScaleWidth;
    public static float screenScaleHeight;

    private void Awake()
    {
        instance = this;
        if (isDebug) Debug.unityLogger.logEnabled = true;
        else Debug.unityLogger.logEnabled = false;
        GetAdState();
        GetStandardTime();
        DontDestroyOnLoad(gameObject);
    }

    void Start () {
        GameBean.loadAll();  // 读取存档(在所有Awake之后, GameData已载入)
        Application.targetFrameRate = 60;
        //背景为黑色
        GL.Clear(false, true, Color.black);
        TRPlatform.ShowStartCustomNativeAd();
        if (isCakeVersion)
        {
            m_logo.sprite = m_logoSprite[1];
        }
        else {
            m_logo.sprite = m_logoSprite[0];
        }
		init ();
    }

    private void init() {
        Input.multiTouchEnabled = false;
        LoadLevel.loadSceneLoadingHUD (startScene.ToString (), null);
        screenScaleWidth = Screen.width / 1334f;
        screenScaleHeight  = Screen.height / 750f;
        StartCoroutine(timeCountTask());

        if (isDebug) {
            Time.timeScale = timeScale;
        }
        StartCoroutine(logicNoTouch());
    }

    private IEnumerator logicNoTouch() {
        int countTime = 0;
        //获取当前选中的GameObject
        string lastSelected = "";
        while (true) {
            lastSelected = EventSystem.current.ToString();  
            yield return new WaitForSeconds(1f);//没秒检测一次
            countTime++;
            if (!lastSelected.Equals(EventSystem.current.ToString()) || !LobbyControl.instance) {
                countTime = 0;
            }
            if (countTime >= 30) {
                SdkContorl.ShowInterstitial(ADPlatform.PAGE_NOACTION);
                countTime = 0;
            }
            nowTime = nowTime.AddSeconds(1f);
        }
    }

    public static void cleanChilds(ref Transform parent)
    {
        for (int i = parent.childCount; i > 0; i--)
        {
            DestroyImmediate(parent.GetChild(i - 1).gameObject);
        }
    }

    private IEnumerator timeCountTask() {
        while (!LobbyControl.instance)
        {
            yield return new WaitForSeconds(1f);
        }
        DateTime tOld = new DateTime(GameBean.loginGameTime.Year, GameBean.loginGameTime.Month, GameBean.loginGameTime.Day);
        DateTime tNew = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
        //相隔1天 连续登陆成就1到日
        TimeSpan ts = tNew.Subtract(tOld);
        //相隔2天 重新计算连续登陆成就1
        if (ts.TotalDays > 1) {
            TaskShop.updateAchievementTask("task_81", 0, true);
            TaskShop.updateAchievementTask("task_81", 1, false);
        }else if (ts.TotalDays > 0) {
            TaskShop.updateAchievementTask("task_81", 1, false); 
        }
        GameBean.loginGameTime = nowTime;
        GameBean.saveLoginGameTime();
        //登陆成就
        TaskShop.updateAchievementTask("task_82", 0, true);

        while (true)
        {
            yield return new WaitForSeconds(3600);
            TaskShop.updateAchievementTask("task_82", 1, false);
        }
    }



    public static void GetAdState() {
        if (isPhonePlatform())
        {
            AndroidJavaClass cs = new AndroidJavaClass(JAVA_CLASS);
            //1可用2关闭
            cs.CallStatic("GetAdState");
        }
    }

    public void onAdMod(string state) {
        if (int.Parse(state) == 1)
        {
            isAdMode = true;
        }
        else {
            isAdMode = false;
        }
    }

    public static void GetStandardTime()
    {
        nowTime = new DateTime();
        if (isPhonePlatform())
        {
            AndroidJavaClass cs = new AndroidJavaClass(JAVA_CLASS);
            long time = cs.CallStatic<long>("GetStandardTime");
            cs.Dispose();
            if (time == 0)
            {
                nowTime = DateTime.Now;
            }
            else
            {
                nowTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(time);
            }
        }
        else {
            nowTime = DateTime.Now;
        }
    }
    public static bool isPhonePlatform() {
        return Application.platform != RuntimePlatform.OSXEditor
            && Application.platform != RuntimePlatform.WindowsEditor;
    }
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
            GetStandardTime();
    }
}
