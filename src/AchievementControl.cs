/*
 * Shows one achievement row in a list. setData stores the achievement definition, looks up its
 * progress record in TaskShop.taskAchievementBeanList by the definition's key, and calls updateUI,
 * which fills the texts and the slider from both. setState switches the background, Get button,
 * reward group, done mark and text colours by the record's state, and sort moves rows that are
 * finished but not claimed to the top of their parent and claimed rows to the bottom. getAwards
 * marks the record claimed, pays gold and experience, saves, and asks the lobby to recheck
 * achievements. OnEnable runs updateUI again, so a row refreshes each time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementControl : MonoBehaviour
{

    public Image i_back;
    public Sprite[] s_back;
    public Text t_missionName;
    public Text t_missionInfor;
    public Text t_awards;
    public Text t_goldValue;
    public Text t_expValue;
    public Text t_get;
    public GameObject b_get;
    public GameObject g_awards;

    public GameObject i_done;
    public Slider slider_progress;
    public Text t_progress;
    public Color c_nameColor1, c_nameColor_outline1, c_inforColor1, c_jiangliColor1;
    public Color c_nameColor2, c_nameColor_outline2, c_inforColor2, c_jiangliColor2;
    public Color c_resColor_outline1, c_resColor_outline2;

    /// <summary>
    /// Achievement definition; it stays null until setData, and until then updateUI and OnEnable do
    /// nothing.
    /// </summary>
    private TaskAchievementData data;
    /// <summary>
    /// Progress record found by setData; its value, needValue and state drive the progress text,
    /// the slider and setState.
    /// </summary>
    private TaskBean bean;

    /// <summary>
    /// data不为空
    /// </summary>
    /// <param name="data"></param>
    public void setData(TaskAchievementData data)
    {
        this.data = data;
        bean = TaskShop.taskAchievementBeanList[data.key];
        updateUI();
    }

    public void updateUI()
    {
        // OnEnable can run before setData, while data is still null, so this guard returns before
        // anything reads data or bean.
        if (data == null)
        {
            return;
        }
        t_missionName.text = data.name[GameBean.gameLanguage];
        t_missionInfor.text = data.infor[GameBean.gameLanguage];
        t_goldValue.text = data.awards_gold + "";
        t_expValue.text =   data.awards_exp + "";
        t_progress.text = bean.value + "/" + bean.needValue;
        // The cast makes this float division: a value of 3 against a needValue of 10 gives 0.3,
        // where integer division would give 0.
        slider_progress.value = (float)bean.value / bean.needValue;
        setState(bean.state);
        // Sorting after setState means every refresh puts claimable rows first and claimed rows
        // last; sort never moves rows in state 0.
        sort();
    }

    /// <summary>
    /// 排序
    /// </summary>
    private void sort()
    {
        //0 进行中；1 完成，未领取；2 已领取
        if (bean.state == 1)
        {
            transform.SetAsFirstSibling();
        }
        if (bean.state == 2)
        {
            transform.SetAsLastSibling();
        }
    }

    public void getAwards()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_getreward);
        // The record is marked claimed before the save below, so the saved data and the row's look
        // agree.
        bean.state = 2;
        setState(bean.state);
        transform.SetAsLastSibling();
        GameBean.addPlayerGolds(data.awards_gold);
        GameBean.addPlayerExp(data.awards_exp);
        // Reward effects start at the reward group's first two children, 10 each, with types 0 and
        // 5; the group was hidden just above, but the positions of its children can still be read.
        GetResControl.instance.createRes(0, g_awards.transform.GetChild(0).position, 10);
        GetResControl.instance.createRes(5, g_awards.transform.GetChild(1).position, 10);
        TaskShop.saveTaskAchievementBean();
        TaskShop.saveTaskAchievementBean();
        GameBean.savePlayerData();
        // 刷新
        if (LobbyControl.instance)
        {
            LobbyControl.instance.estimateAchievementState();
        }
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state">0 进行中；1 完成，未领取；2 已领取</param>
    public void setState(int state)
    {
        // The first background is set for every state and only state 1 replaces it, so rows never
        // keep the second background when their state changes.
        i_back.sprite = s_back[0];
        if (state == 0)
        {
            b_get.SetActive(false);
            g_awards.SetActive(true);
            i_done.SetActive(false);
        }
        else if (state == 1)
        {
            i_back.sprite = s_back[1];
            g_awards.SetActive(true);
            b_get.SetActive(true);
        }
        else if (state == 2)
        {
            b_get.SetActive(false);
            g_awards.SetActive(false);
            i_done.SetActive(true);
        }
        // States 0 and 2 take the first colour set and every other state takes the second; each of
        // these texts needs an Outline component, because GetComponent returns null without one
        // and setting effectColor then throws.
        if (state == 0 || state == 2)
        {
            t_missionName.color = c_nameColor1;
            t_missionName.GetComponent<Outline>().effectColor = c_nameColor_outline1;
            t_missionInfor.color = c_inforColor1;
            t_awards.color = c_jiangliColor1;
            t_goldValue.GetComponent<Outline>().effectColor = c_resColor_outline1;
            t_expValue.GetComponent<Outline>().effectColor = c_resColor_outline1;
        }
        else
        {
            t_missionName.color = c_nameColor2;
            t_missionName.GetComponent<Outline>().effectColor = c_nameColor_outline2;
            t_missionInfor.color = c_inforColor2;
            t_awards.color = c_jiangliColor2;
            t_goldValue.GetComponent<Outline>().effectColor = c_resColor_outline2;
            t_expValue.GetComponent<Outline>().effectColor = c_resColor_outline2;
        }
    }

    private void OnEnable()
    {
        updateUI();
    }
}
