/*
 * Runs a daily sign-in track that grants gems once per calendar day. Awake restores the signed day
 * count, today's flag and the last sign time from PlayerPrefs, clears the flag when nowTime falls
 * on a later day, then lays out the track. getAwarde grants the day's gems, advances signDay,
 * saves and refreshes. ActivityMananger reads isSignToDay and signDay, and its once-per-second
 * delegate drives the event countdown shown here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using DG.Tweening;

public class ActivitySignManager : MonoBehaviour
{
    public static int signDay = 0;

    public static int isSignToDay;

    public static DateTime signTime;

    public Image[] img_backList;
    public Sprite spx_notGet;
    public Sprite spx_get;
    public GameObject b_get;
    public GameObject eff_daiqiandao;
    public GameObject eff_box_1;
    public GameObject eff_box_2;
    public GameObject eff_box_3;
    public GameObject eff_getNormal;
    public Transform trans_arrow;
    public Text t_time;

    public GameObject view_awarde;
    public Text t_awarde;
    public GameObject m_Close;
    private Coroutine cor_showAwarde;

    public void Awake()
    {
        readSignData();

        // Measures from midnight of the sign day, so any later calendar day counts: signed at
        // 23:00 and checked at 00:30 the next day gives 24.5 hours, so Days is 1. The cleared flag
        // is only written back at the next save.
        DateTime date = new DateTime(signTime.Year, signTime.Month, signTime.Day, 0, 0, 0);
        if (FrameworkInit.nowTime.Subtract(date).Days > 0)
        {
            isSignToDay = 0;
        }

        updateState();
        ActivityMananger.updateActivityTime += updateTime;
    }

    public static void readSignData()
    {
        signDay = PlayerPrefs.GetInt(ActivityMananger.prefs_signDay, 0);
        isSignToDay = PlayerPrefs.GetInt(ActivityMananger.prefs_isSignToDay, 0);
        // The time is stored as a tick-count string; a missing value parses as tick 0.
        signTime = new DateTime(long.Parse(PlayerPrefs.GetString(ActivityMananger.prefs_signTime, "0")));
    }

    public void OnDestroy()
    {
        ActivityMananger.updateActivityTime -= updateTime;
    }

    public static void saveSignData()
    {
        PlayerPrefs.SetInt(ActivityMananger.prefs_signDay, signDay);
        PlayerPrefs.SetInt(ActivityMananger.prefs_isSignToDay, isSignToDay);
        PlayerPrefs.SetString(ActivityMananger.prefs_signTime, signTime.Ticks + string.Empty);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Signed today, or past day 7, hides the claim button and arrow and shows close. Cells 2 and 5
    /// keep their own sprites, while other cells before signDay show the claimed sprite. Once
    /// signDay reaches the cell count, the waiting effect is hidden and the arrow is left where it
    /// was.
    /// </summary>
    public void updateState()
    {
        view_awarde.SetActive(false);

        if (isSignToDay == 1 || signDay > 7)
        {
            b_get.SetActive(false);
            trans_arrow.gameObject.SetActive(false);
            m_Close.SetActive(true);
        }
        else
        {
            b_get.SetActive(true);
            m_Close.SetActive(false);
        }

        if (signDay >= img_backList.Length)
        {
            eff_daiqiandao.SetActive(false);
            return;
        }
        for (int i = 0; i < img_backList.Length; i++)
        {
            if (img_backList[i] && i != 2 && i != 5)
            {
                if (i < signDay)
                {
                    img_backList[i].sprite = spx_get;
                }
                else
                {
                    img_backList[i].sprite = spx_notGet;
                }
            }
        }
        // Box days get no waiting effect; other days show it 0.15 units above the cell's parent.
        if (signDay == 2 || signDay == 5)
        {
            eff_daiqiandao.SetActive(false);
        }
        else
        {
            eff_daiqiandao.SetActive(true);
            Vector3 pos = img_backList[signDay].transform.parent.position;
            eff_daiqiandao.transform.position = new Vector3(pos.x, pos.y + 0.15f, pos.z);
        }

        trans_arrow.position = img_backList[signDay].transform.parent.position;
    }

    /// <summary>
    /// Returns at once if already signed today. Day index 2 gives 20 gems and index 5 gives 25,
    /// both with the box effect; every other day gives 3 with the normal effect, placed under the
    /// cell's parent.
    /// </summary>
    public void getAwarde()
    {
        if (isSignToDay == 1)
        {
            return;
        }
        int gemsAdd = 0;
        GameObject effect = null;
        if (signDay == 2)
        {
            gemsAdd = 20;
            effect = Instantiate(eff_box_2);
            effect.transform.SetParent(img_backList[signDay].transform.parent);
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
        }
        else if (signDay == 5)
        {
            gemsAdd = 25;
            effect = Instantiate(eff_box_2);
            effect.transform.SetParent(img_backList[signDay].transform.parent);
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
        }
        else
        {
            gemsAdd = 3;
            effect = Instantiate(eff_getNormal);
            effect.transform.SetParent(img_backList[signDay].transform.parent);
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
        }
        GameBean.addPlayerGems(gemsAdd);

        // One display row of type 1, the gem type also used by ActivityMananger.getAwarde, with
        // the amount as both value and count.
        int[][] awarde = new int[1][];
        awarde[0] = new int[3];

        awarde[0][0] = 1;
        awarde[0][1] = gemsAdd;
        awarde[0][2] = gemsAdd;

        GetResControl.instance.setDate(awarde);

        // State changes before updateState, so the button hides and the arrow moves to the next
        // cell.
        isSignToDay = 1;
        signDay++;
        signTime = FrameworkInit.nowTime;
        updateState();

        GameBean.savePlayerData();

        saveSignData();
        PlayerPrefs.Save();

        readSignData();
    }

    /// <summary>
    /// Previews a box reward: index 2 shows 20, 5 shows 25, 17 shows 35 and any other index 0. A
    /// running preview is stopped first so only one tip animates.
    /// </summary>
    public void OnClick_box(int index)
    {
        int awarde = 0;
        if (index == 2)
        {
            awarde = 20;
        }
        else if (index == 5)
        {
            awarde = 25;
        }
        else if (index == 17)
        {
            awarde = 35;
        }
        t_awarde.text = string.Empty + awarde;
        if (cor_showAwarde != null)
        {
            StopCoroutine(cor_showAwarde);
        }
        cor_showAwarde = StartCoroutine(showAwardeTips(index));
    }

    /// <summary>
    /// Kills tweens on the tip before moving it 0.3 units above the cell. It then pops to full
    /// scale, holds for two seconds, shrinks, and is hidden when the shrink ends.
    /// </summary>
    private IEnumerator showAwardeTips(int index)
    {
        Vector3 cellPos = img_backList[index].transform.position;
        view_awarde.transform.DOKill();
        view_awarde.transform.position = new Vector3(cellPos.x, cellPos.y + 0.3f, 0);
        view_awarde.SetActive(true);
        view_awarde.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(2f);
        view_awarde.transform.DOScale(0, 0.5f).OnComplete(() =>
        {
            view_awarde.SetActive(false);
        });
    }

    /// <summary>
    /// Shows hours and minutes until the whole event ends, with hours taken from TotalHours.
    /// </summary>
    private void updateTime()
    {
        t_time.text = ((int)ActivityMananger.activityEndTime.TotalHours).ToString("00") + "小时" + ActivityMananger.activityEndTime.Minutes.ToString("00") + "分钟";
    }
}
