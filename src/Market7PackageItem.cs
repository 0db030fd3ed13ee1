/*
 * Shop tile for the seven-day package. Before purchase it shows the price and starts payment.
 * After purchase it shows how many days remain, plus either a claim label or a countdown to the
 * next day. It redraws when enabled and on MarketControl's HUD event, and while enabled it takes
 * its countdown text from the seven-day timer event.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城 7天礼包
/// </summary>
public class Market7PackageItem : MonoBehaviour
{


    public Sprite[] mBtnSpr;
    public Button mBtnBuy;

    public IAPSettings mIapData;

    [Space(10)]
    public Image mTimeImg;              //时间显示 倒计时 图片
    public Text mBtnTimeTxt;          //时间显示 倒计时 计时器

    public Text mBtnTitleTxt;           //领取
    public Text mSubTitle;              //附属 下个礼包
    public Text mTitle;                 //标题

    private readonly string mGetGems = "领 取";


    private readonly string mTitleName = "七日礼包";
    private readonly string mTitleLastDay = "剩下{0}/7天";
    private readonly string mSubTitleAllGems = "总共350钻";
    private readonly string mSubTitleNext = "下一个礼包";

    /// <summary>
    /// Once the package is bought, pressing the tile opens the package panel instead of paying
    /// again.
    /// </summary>
    public void onBilling()
    {
        if (GameBean.isBuy7Day == 1)
        {
            MarketControl.instance.p_market.SetActive(false);
            MarketControl.instance.p_7dayPackage.SetActive(true);
            return;
        }
        // When isPaySuccess is set, the success callback runs at once with this item's data and no
        // platform purchase; otherwise the pay_estimate switch chooses between a purchase request
        // carrying the item as JSON and a cannot-pay notice.
        if (FrameworkInit.instance.isPaySuccess)
        {
            SdkContorl.instance.successCallBack(mIapData);
        }
        else
        {
            if (TRPlatform.getSwichState("pay_estimate"))
            {
                TRPlatform.PurchaseItem(JsonMapper.ToJson(mIapData));
            }
            else
            {
                TRPlatform.ShowCannotPay();
            }
        }
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        setData();
        // These subscriptions are removed in OnDisable, so a hidden tile does not redraw or
        // receive timer ticks.
        MarketControl.updateHUD += updateUI;
        MarketControl.update7DayPackage += update7DayPakcageTimer;

    }


    private void OnDisable()
    {
        MarketControl.updateHUD -= updateUI;
        MarketControl.update7DayPackage -= update7DayPakcageTimer;
    }




    /// <summary>
    /// 设置基本信息
    /// </summary>
    private void setData()
    {
        // Goes back to the unbought look first, because setData also runs on every HUD update.
        this.mTimeImg.gameObject.SetActive(false);


        if (this.mBtnTitleTxt && this.mIapData) this.mBtnTitleTxt.text = this.mIapData.iap_price_cn;
        this.mTitle.text = this.mTitleName;
        this.mSubTitle.text = this.mSubTitleAllGems;
        this.mTimeImg.transform.gameObject.SetActive(false);
        this.mBtnTimeTxt.transform.gameObject.SetActive(false);

        if (GameBean.isBuy7Day != 1) return;


        int claimedDays = 0;
        for (int i = 0; i < 7; i++)
        {
            if (GameBean.gemsDays[i] == 1) claimedDays++;
        }


        if (claimedDays < 7)
        {

            // All days are reached but some are unclaimed, so the tile shows the claim label.
            if (GameBean.gemsDay >= 7)
            {
                this.mBtnTitleTxt.text = mGetGems;
                this.mBtnBuy.GetComponent<Image>().sprite = this.mBtnSpr[0];
            }
            else
            {
                // Checks only the latest reached day: gemsDay 3 reads gemsDays[2]. If it is
                // unclaimed the claim label shows; if claimed, the countdown shows, starting from
                // MarketControl's stored text until the timer event updates it.
                if (GameBean.gemsDays[GameBean.gemsDay - 1] == 0)
                {
                    this.mBtnTitleTxt.text = this.mGetGems;
                    this.mBtnBuy.GetComponent<Image>().sprite = this.mBtnSpr[0];
                }
                else
                {
                    this.mBtnBuy.GetComponent<Image>().sprite = this.mBtnSpr[1];
                    this.mBtnTitleTxt.text = " ";
                    this.mBtnTimeTxt.text = MarketControl.instance ? MarketControl.instance.mTimeTmp : string.Empty;
                    this.mSubTitle.text = this.mSubTitleNext;
                    this.mTimeImg.transform.gameObject.SetActive(true);
                    this.mBtnTimeTxt.transform.gameObject.SetActive(true);
                }
            }
        }

        int claimedCount = 0;
        for (int i = 0; i < 7; i++)
        {
            if (GameBean.gemsDays[i] == 1) claimedCount++;
        }


        // For example, two claimed days show 5/7 remaining.
        this.mTitle.text = string.Format(this.mTitleLastDay, 7 - claimedCount);

        GameBean.save7Day();
    }


    private void updateUI()
    {
        setData();
    }


    /// <summary>
    /// 7日礼包 计时器
    /// </summary>
    /// <param name="_time"></param>
    private void update7DayPakcageTimer(string _time, TimeSpan _ts)
    {
        this.mBtnTimeTxt.text = _time;
    }
}
