/*
 * Drives the loading screen. Start chooses the activity or normal look and the logo, shows a
 * random tip, starts loading LoadLevel.sceneName in the background with activation held back, and
 * may show a native ad. Loading moves the shown percentage up to the real progress until the load
 * reaches 0.9, then runs it on to 100, adds LoadLevel.addSceneName when one is set, and lets the
 * scene activate after half a second. OnDestroy hides the native ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LoadingHUDControl : MonoBehaviour
{
    public static LoadingHUDControl instance = null;
    private AsyncOperation async = null;
    /// <summary>
    /// Target and shown percentages; the shown value only ever goes up one at a time, so the bar
    /// never moves back.
    /// </summary>
    private int toProgress, displayProgress;
    public Text t_progress;
    public Text t_tips;
    public Image i_progress;

    public Canvas mCanvas;
    public Camera mCamera;
    public GameObject spine_ren;
    public Transform ads_pos;
    public RectTransform trans_logo;
    public GameObject t_deletInfor;
    public GameObject m_spineZongzi;
    public GameObject m_spineDangao;
    public GameObject m_sprineRen;
    public Image m_Logo;
    public Sprite[] m_LogoSprite;
    public Image m_back;
    public Image m_progressBack;
    public Sprite m_NormalBar_F;
    public Sprite m_NormalBar_B;
    public Sprite m_NormalBG;
    public Sprite m_ActivityBar_F;
    public Sprite m_ActivityBar_B;
    public Sprite m_ActivityBG;
    /// <summary>
    /// Static, so it lasts across scene loads: false on the first loading screen, so the native ad
    /// is skipped then and allowed from the second screen on.
    /// </summary>
    private static bool isShowNativeAds;
    /// <summary>
    /// Static, so only the first loading screen in a run shows t_deletInfor.
    /// </summary>
    private static bool isFirstInGame = false;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (isFirstInGame)
        {
            t_deletInfor.SetActive(false);
        }
        else
        {
            isFirstInGame = true;
            t_deletInfor.SetActive(true);
        }
        if (ActivityMananger.isOpenActivity == 1)
        {
            t_tips.GetComponent<Outline8>().gameObject.SetActive(true);
            t_progress.GetComponent<Outline8>().gameObject.SetActive(true);
            i_progress.sprite = m_ActivityBar_F;
            m_progressBack.sprite = m_ActivityBar_B;
            m_back.sprite = m_ActivityBG;
            m_spineZongzi.SetActive(true);
            m_spineDangao.SetActive(false);
            m_sprineRen.SetActive(false);
        }
        else
        {
            t_tips.GetComponent<Outline8>().gameObject.SetActive(false);
            t_tips.GetComponent<Outline8>().gameObject.SetActive(true);
            i_progress.sprite = m_NormalBar_F;
            m_progressBack.sprite = m_NormalBar_B;
            m_back.sprite = m_NormalBG;
            m_spineZongzi.SetActive(false);
            m_spineDangao.SetActive(FrameworkInit.instance.isCakeVersion);
            m_sprineRen.SetActive(!FrameworkInit.instance.isCakeVersion);
        }
        if (FrameworkInit.instance.isCakeVersion)
        {
            m_Logo.sprite = m_LogoSprite[0];
        }
        else
        {
            m_Logo.sprite = m_LogoSprite[1];
        }

        t_progress.text = "0%";
        i_progress.fillAmount = 0f;
        async = LoadLevel.loadSceneAsync(LoadLevel.sceneName);
        // Keeps the loaded scene from activating until Loading allows it; while activation is held
        // back, Unity reports progress up to 0.9, which is why Loading waits for 0.9 and not 1.
        async.allowSceneActivation = false;
        StartCoroutine(Loading());
        int rand = 0;
        // The index is drawn from the length of the Chinese tips and also used for the English
        // ones, so both tables need the same count.
        rand = Random.Range(0, GameData.tips_cn.Length);
        t_tips.text = GameBean.gameLanguage == 0 ? GameData.tips_cn[rand] : GameData.tips_en[rand];
        if (FrameworkInit.isAdMode && TRPlatform.HasNative(ADPlatform.PAGE_LOADING) && isShowNativeAds)
        {
            spine_ren.SetActive(false);
            trans_logo.anchoredPosition = new Vector2(0, trans_logo.anchoredPosition.y);
            trans_logo.anchorMin = new Vector2(0.5f, 1);
            trans_logo.anchorMax = new Vector2(0.5f, 1);
            // The ad's base size of 1000 by 392 is scaled by the screen factors.
            SdkContorl.ShowNativeOnGameEnd(mCanvas.transform, mCamera, ads_pos.position, (int)(1000 * FrameworkInit.screenScaleWidth), (int)(392 * FrameworkInit.screenScaleHeight), ADPlatform.PAGE_LOADING);
        }

        if (!isShowNativeAds)
        {
            isShowNativeAds = true;
        }
    }

    private IEnumerator Loading()
    {
        yield return new WaitForSeconds(0.1f);
        // Each frame the shown value catches up with the real progress without yielding: at a
        // progress of 0.45 the bar reaches 45 within that frame.
        while (async.progress < 0.9f)
        {
            toProgress = (int)(async.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                t_progress.text = displayProgress + "%";
                i_progress.fillAmount = displayProgress / 100f;
            }
            yield return null;
        }
        // After 0.9 the bar runs to 100 by itself, and each step yields a frame with an 80%
        // chance: from 90 that is about 8 frames, but if the first check already saw 0.9 the bar
        // climbs from 0 and takes about 80.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            t_progress.text = displayProgress + "%";
            i_progress.fillAmount = displayProgress / 100f;
            int rand = Random.Range(0, 100);
            if (rand < 80)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        yield return new WaitForEndOfFrame();
        if (!string.IsNullOrEmpty(LoadLevel.addSceneName))
        {
            // The additive scene is requested before the main scene is allowed to activate.
            LoadLevel.loadSceneAdd(LoadLevel.addSceneName);
        }
        yield return new WaitForSeconds(0.5f);
        // Activation is allowed only after the bar has reached 100% and half a second has passed.
        async.allowSceneActivation = true;
    }

    private void OnDestroy()
    {
        TRPlatform.HideNative();
    }
}
