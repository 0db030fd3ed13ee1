/*
 * Runs the seven-day gem package panel from the shared GameBean state, where gemsDay counts the
 * days reached and gemsDays marks each day as 0 for unclaimed or 1 for claimed. Each time the
 * panel is enabled it redraws all seven cards. The claim button pays 50 gems for every unclaimed
 * reached day at once, marks those days claimed, schedules the next day from buyTime and saves.
 * After all seven days are claimed, the purchase state is wiped so the package can be bought
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Market7Package : MonoBehaviour
{


    public GameObject MarktingCanvas;
    public Text mTitle;                 //已经领取数量
    public Text mNumAll;                //已领取总量
    public Sprite[] mCardSpr;

    public Color[] mTextColor;

    public Image[] mImgCard;
    public GameObject[] mImgSign;       //0 已领取 印章
    public CircleOutline[] mColorTxt;   //7日的 文字
    public Button mGet;                 //立即领取按钮
    public Text mGetTitle;              //立即领取 or 已领取字样

    /// <summary>
    /// Gems already collected, at 50 per claimed day; the day count in the title is this value
    /// divided by 50.
    /// </summary>
    int getGems = 0;

    private readonly string mTitleStr = "已经领取{0}/7天";
    private readonly string[] mGetTitleStr = { "立即领取", "已领取" };

    // Start is called before the first frame update
    public void Start()
    {

    }

    public void OnEnable()
    {
        init();
    }



    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {


        // Starts from the claimed, greyed button look; the day loop below switches it to claimable
        // if any reached day is still unclaimed.
        mGetTitle.text = this.mGetTitleStr[1];
        // Resets all seven cards first, so days not yet reached keep the locked sprite and colour.
        for (int i = 0; i < 7; i++)
        {
            this.mImgCard[i].sprite = this.mCardSpr[0];
            this.mColorTxt[i].effectColor = this.mTextColor[0];
            this.mImgCard[i].transform.gameObject.GetComponent<Button>().enabled = false;
            this.mImgSign[i].SetActive(false);
        }
        this.getGems = 0;

        string str = string.Format(this.mTitleStr, this.getGems / 50);
        this.mTitle.text = str;
        //检查是否可领取
        this.mGet.transform.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;

        // Only days reached so far are drawn. For example, gemsDays {1,1,0} with gemsDay 3 gives
        // two stamped cards, one claimable card, getGems 100 and a title of 2/7.
        for (int day = 0; day < GameBean.gemsDay; day++)
        {
            if (GameBean.gemsDays[day] == 0)
            {
                this.mImgCard[day].sprite = this.mCardSpr[1];
                this.mColorTxt[day].effectColor = this.mTextColor[1];
                this.mGetTitle.text = this.mGetTitleStr[0];
                this.mGet.transform.GetComponent<Image>().material = null;
                this.mGet.enabled = true;
            }
            else if (GameBean.gemsDays[day] == 1)
            {
                this.mImgCard[day].sprite = this.mCardSpr[2];
                this.mColorTxt[day].effectColor = this.mTextColor[2];
                this.mImgSign[day].SetActive(true);
                this.getGems += 50;
            }
        }

        this.mNumAll.text = this.getGems + string.Empty;
        str = string.Format(this.mTitleStr, this.getGems / 50);
        this.mTitle.text = str;
    }


    public void OnDisable()
    {
        
    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void onClick_Close()
    {
        this.transform.gameObject.SetActive(false);
        MarktingCanvas.SetActive(false);
    }


    /// <summary>
    /// 领取
    /// </summary>
    public void onClick_GetGems()
    {
        // Counting first lets a press with nothing pending return before any state changes or any
        // reward is given.
        int unclaimedDays = 0;
        for (int i = 0; i < GameBean.gemsDay; i++)
        {
            if (GameBean.gemsDays[i] == 0)
            {
                unclaimedDays++;
            }
        }

        if (unclaimedDays == 0) return;

        // Claims every pending reached day in one press, not just the latest one.
        for (int i = 0; i < GameBean.gemsDay; i++)
        {
            if (GameBean.gemsDays[i] == 0)
            {
                GameBean.gemsDays[i] = 1;
                this.mImgSign[i].SetActive(true);
                this.mImgCard[i].sprite = this.mCardSpr[2];
                this.mImgCard[i].transform.gameObject.GetComponent<Button>().enabled = false;
                this.mColorTxt[i].effectColor = this.mTextColor[2];
            }
        }

        // For example, two missed days pay 100 gems.
        int gemsNum = 50 * unclaimedDays;
        this.getGems += gemsNum;

        int[][] vals = new int[][] {
            new int[]{ 1, gemsNum, 10 }
        };
        GetResControl.instance.setDate(vals);
        GameBean.addPlayerGems(gemsNum, true);
        this.mNumAll.text = this.getGems + string.Empty;
        string str = string.Format(this.mTitleStr, getGems / 50);
        this.mTitle.text = str;


        // While days remain, the next unlock is buyTime plus 24 hours per reached day; gemsDay 3
        // gives buyTime plus 72 hours.
        if (GameBean.gemsDay < 7)
        {
            GameBean.nextTime = GameBean.buyTime.AddHours(GameBean.gemsDay * 24);

            MarketControl.instance.start7DayTimer();
        }
        //统计 n天 第N个领取 共购买多少次
        callUmengEvent(GameBean.gemsDay, unclaimedDays);
        // resetData also saves, so the claims made above are stored.
        this.resetData();
    }

    public void onClick_GetGems(int _index)
    {

    }


    /// <summary>
    /// 重置数据
    /// </summary>
    private void resetData()
    {
        // Assumes nothing is pending, then turns the button back on at the first unclaimed day it
        // finds.
        mGet.enabled = false;
        this.mGetTitle.text = this.mGetTitleStr[1];
        this.mGet.transform.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
        for (int i = 0; i < GameBean.gemsDay; i++)
        {
            if (GameBean.gemsDays[i] == 0)
            {
                this.mGet.enabled = true;
                this.mGetTitle.text = this.mGetTitleStr[0];
                this.mGet.transform.GetComponent<Image>().material = null;
                break;
            }
        }

        if (GameBean.gemsDay >= 7)
        {
            int claimedDays = 0;

            for (int i = 0; i < 7; i++)
            {
                if (GameBean.gemsDays[i] == 1) claimedDays++;
            }

            // The package is cleared only once all seven days are claimed: the purchase flag, day
            // count, both times and every day mark go back to zero.
            if (claimedDays >= 7)
            {
                GameBean.isBuy7Day = 0;
                GameBean.gemsDay = 0;
                GameBean.nextTime = new System.DateTime(0);
                GameBean.buyTime = new System.DateTime(0);
                for (int i = 0; i < GameBean.gemsDays.Length; i++)
                {
                    GameBean.gemsDays[i] = 0;
                }
            }
        }

        // Saves after the possible reset, so the cleared state is what gets stored.
        GameBean.save7Day();
        MarketControl.updateUI();

    }

    /// <summary>
    /// Reports the claim as a custom event, putting the reached day, the days claimed in this press
    /// and the total purchase count into one details string.
    /// </summary>
    private void callUmengEvent(int _day, int _num)
    {
        string details = "number_{0}_all_{1}_buy_{2}";

        Dictionary<string, string> dict = new Dictionary<string, string>();
        details = string.Format(details, _day, _num, GameBean.buy7DayCount);
        dict.Add("details", details);
        TRPlatform.StatisticsCustomEvent("seven_pack", dict, 1);
    }
}
