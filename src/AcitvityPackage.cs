/*
 * Runs a time-limited purchase package. Start decides once whether the offer window has begun and
 * the package is unbought, and if so starts a one-second coroutine that counts down to m_endTime,
 * copying the text to LobbyControl when present and retiring the offer at expiry. showPackage and
 * hidePackage switch the panel and the market canvas together, and onClickBuy sends the purchase
 * down one of three paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

/// <summary>
///六一礼包类
/// </summary>
public class AcitvityPackage : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the bought flag. Start treats any nonzero value as bought, and cutTime
    /// deletes the key when the offer ends.
    /// </summary>
    public static readonly string BUYSTATY = "CHILDRENDAY_BUYSTATY";
    public static AcitvityPackage instance;
    public GameObject m_back;
    public IAPSettings m_iapData;
    public Text m_time;
    DateTime m_beginTime = new DateTime(2019, 5, 31);
    DateTime m_endTime = new DateTime(2019, 6, 3);
    /// <summary>
    /// 状態
    /// </summary>
    [NonSerialized]
    public bool canShowPackage = false;

    // Use this for initialization
    void Start()
    {
        instance = this;
        m_back.SetActive(false);

        DateTime nowDate = DateTime.Now;
        TimeSpan passTime = m_beginTime.Subtract(nowDate);
        Debug.Log(Math.Abs(passTime.TotalDays));
        // TotalDays is zero or negative once m_beginTime has been reached. The end time is not
        // checked here, so an expired offer still starts cutTime, which retires it on its first
        // pass.
        if (passTime.TotalDays <= 0 && PlayerPrefs.GetInt(BUYSTATY, 0) == 0)
        {
            StartCoroutine(cutTime());
        }
    }

    IEnumerator cutTime()
    {
        canShowPackage = true;
        while (true)
        {
            DateTime nowDate = FrameworkInit.nowTime;
            TimeSpan passTime = m_endTime.Subtract(nowDate);
            if (passTime.TotalSeconds <= 0)
            {
                canShowPackage = false;
                if (LobbyControl.instance)
                {
                    LobbyControl.instance.b_childrenDay_libao.SetActive(false);
                }
                PlayerPrefs.DeleteKey(BUYSTATY);
                PlayerPrefs.Save();
                break;
            }
            else
            {
                // Hours come from TotalHours, so they keep counting past a day: 1 day, 2 h, 5 min
                // and 3 s left gives "26:05:03".
                string time = ((int)passTime.TotalHours).ToString("00") + ":" + passTime.Minutes.ToString("00") + ":" + passTime.Seconds.ToString("00");
                m_time.text = "剩余时间：" + time;
                if (LobbyControl.instance)
                {
                    LobbyControl.instance.t_childrenDay_libao.text = time;
                }
            }


            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// 显示聚划算
    /// </summary>
    public void showPackage()
    {
        m_back.SetActive(true);
        MarketControl.instance.MarktingCanvas.SetActive(true);
    }

    /// <summary>
    /// 隐藏聚划算
    /// </summary>
    public void hidePackage()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        m_back.SetActive(false);
        MarketControl.instance.MarktingCanvas.SetActive(false);
    }

    /// <summary>
    /// 点击购买
    /// </summary>
    public void onClickBuy()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        // This check comes first, so when isPaySuccess is set, m_iapData goes straight to the
        // success callback and no TRPlatform purchase is started.
        if (FrameworkInit.instance.isPaySuccess)
        {
            SdkContorl.instance.successCallBack(m_iapData);
            return;
        }
        if (TRPlatform.getSwichState("pay_estimate"))
        {
            TRPlatform.PurchaseItem(JsonMapper.ToJson(m_iapData));
            return;
        }
        TRPlatform.ShowCannotPay();
    }
    
}
