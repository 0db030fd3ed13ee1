/*
 * Runs the gem jar panel. Each time it is enabled, init reads the current jar's ceiling and price
 * and rebuilds the labels, the help view and one shared button from GameBean. The button's mode is
 * kept in buyOrGet, and onClick_Buy_Get sends it either to the payment path or to onGetGems.
 * Collecting grants the stored gems, clears the jar counters, marks the jar bought, advances
 * indexPiggy, saves, and runs init again so the panel shows the next jar. The static instance
 * refers to the panel only while it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MarketPiggy : MonoBehaviour
{
    public GameObject mMarketCanves;
    public GameObject mHelp;
    public GameObject mPiggyBack;

    public Button mBtnBugGet;
    public Sprite[] mJarSpr;
    public Text mBtnGetTxt, mBtnBuyTxt;

    public Image mJar;
    public Text mGemNum;

    public GameObject mFullLab;
    public GameObject mLostObj;
    public Text mLossGemTxt;//关闭后流失的宝石数

    public Text mTips;//描述文字

    public IAPSettings mIapData;

    private enum BUG_GET { MIN = -1, BUY, GET, MAX};
    private BUG_GET buyOrGet = MarketPiggy.BUG_GET.BUY;

    /// <summary>
    /// init replaces each '~' in these templates with a number; a price of 6, for example, fills
    /// buyGem with 6.
    /// </summary>
    private readonly string lostGemNum = "流失~颗";
    private readonly string buyGem = "购买￥~";
    private readonly string tips = "以优惠价格购买宝石罐中的宝石！\n罐字里最多可收集~颗宝石。";

    public static MarketPiggy instance;

    void Awake()
    {
    }

	void Start ()
    {
    }

    /// <summary>
    /// Rebuilding on every enable means the panel reflects GameBean as it stands each time it
    /// opens.
    /// </summary>
    void OnEnable()
    {
        instance = this;
        transform.gameObject.SetActive(true);
        init();
    }

    private void init()
    {
        mHelp.SetActive(false);
        mLostObj.SetActive(false);
        mFullLab.SetActive(false);
        mBtnGetTxt.gameObject.SetActive(false);
        mBtnBuyTxt.gameObject.SetActive(false);

        // The dictionary is keyed from 1 while indexPiggy counts from 0, so jar 0 reads key 1;
        // isBuyPiggy below uses the unshifted index.
        Piggy_bank piggy = GameData.mPiggyBankDic[GameBean.indexPiggy + 1];
        int ceiling = piggy.ceiling;
        int price = piggy.price;

        mTips.text = tips.Replace("~", "" + ceiling);//描述文字
        // On the first visit the help view replaces the jar view, and onClick_CloseHelp swaps them
        // back and stores the flag.
        if (GameBean.isFirstPiggy == 0)
        {
            mHelp.SetActive(true);
            mPiggyBack.SetActive(false);
        }

        //流失后的宝石数为0时
        if (GameBean.lossPiggyGems <= 0)
        {
            mLostObj.SetActive(false);
        }
        else
        {
            mLostObj.SetActive(true);
        }

        //（放置奖励领取按钮的亮灭）存储的宝石值<=0时
        if (GameBean.hadPiggyGems <= 0)
        {
            // An empty jar disables and greys the button in either mode; only the free-jar branch
            // below sets the button again.
            mFullLab.SetActive(false);
            mBtnBugGet.enabled = false;
            mBtnBugGet.transform.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
        }
        else
        {
            mBtnBugGet.enabled = true;
            mBtnBugGet.transform.GetComponent<Image>().material = null;
            if (GameBean.hadPiggyGems >= ceiling)
            {
                mFullLab.SetActive(true);
            }
        }

        // Shown as stored/ceiling, so 120 gems in a 500 jar reads 120/500.
        mGemNum.text = string.Empty + GameBean.hadPiggyGems + "/" + ceiling;

        mLossGemTxt.text = lostGemNum.Replace("~", "" + GameBean.lossPiggyGems);//流失的宝石数量

        mBtnBuyTxt.text = buyGem.Replace("~", "" + price);//购买宝石的价格显示

        //未购买，按钮文字为购买状态
        if (GameBean.isBuyPiggy[GameBean.indexPiggy] == 0)
        {
            mBtnGetTxt.gameObject.SetActive(false);
            mBtnBuyTxt.gameObject.SetActive(true);

            buyOrGet = MarketPiggy.BUG_GET.BUY;

            //购买宝石的价格==0
            if (price == 0)
            {
                mBtnGetTxt.gameObject.SetActive(true);
                mBtnBuyTxt.gameObject.SetActive(false);

                // A free jar is collected without paying, but only once it is full: with ceiling
                // 500, 499 stored keeps the button grey and 500 enables it.
                buyOrGet = MarketPiggy.BUG_GET.GET;
                //存储的宝石值 小于 储存罐最大储量，领取按钮灰色
                if (GameBean.hadPiggyGems < ceiling)//未满领取灰
                {
                    mBtnBugGet.enabled = false;
                    mBtnBugGet.transform.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
                }
                else//已满可领
                {
                    mBtnBugGet.enabled = true;
                    mBtnBugGet.transform.GetComponent<Image>().material = null;
                }
            }
        }
        //已购买，按钮为领取状态
        else
        {
            // A bought jar can be collected whenever it holds gems; the emptiness check above
            // still decides whether the button is enabled.
            mBtnGetTxt.gameObject.SetActive(true);
            mBtnBuyTxt.gameObject.SetActive(false);

            buyOrGet = MarketPiggy.BUG_GET.GET;
        }

        // The current jar's price is written into the shared IAPSettings, so the payment path
        // charges this jar.
        mIapData.iapPrice = price;
    }

    void OnDisable()
    {
        instance = null;
    }

    #region 关闭

    /// <summary>
    /// Deactivating the panel runs OnDisable, which clears instance.
    /// </summary>
    public void onClick_Close()
    {
        mMarketCanves.SetActive(false);
        transform.gameObject.SetActive(false);
    }

    public void onClick_CloseHelp()
    {
        mHelp.SetActive(false);
        mPiggyBack.SetActive(true);

        GameBean.isFirstPiggy = 1;
        GameBean.savePiggy();
    }

    #endregion

    /// <summary>
    /// 购买, 领取
    /// </summary>
    public void onClick_Buy_Get()
    {
        switch (buyOrGet)
        {
            case MarketPiggy.BUG_GET.BUY:
                onBilling();
                break;
            case MarketPiggy.BUG_GET.GET:
                onGetGems();
                break;
        }
    }

    #region 支付

    private void onBilling()
    {
        // When isPaySuccess is set, the success callback runs at once with this jar's settings;
        // otherwise the platform purchase runs if the pay_estimate switch is on, and the
        // cannot-pay notice if it is off.
        if (FrameworkInit.instance.isPaySuccess )
        {
            SdkContorl.instance.successCallBack(mIapData);
        }else if (TRPlatform.getSwichState("pay_estimate"))
        {
            TRPlatform.PurchaseItem(LitJson.JsonMapper.ToJson(mIapData));
        }else{
            TRPlatform.ShowCannotPay();
        }
    }

    /// <summary>
    /// 领取宝石
    /// </summary>
    public void onGetGems()
    {
        // Collecting from jar 0 is neither counted in buyPiggyCount nor reported as an event.
        if(GameBean.indexPiggy != 0)
        {
            GameBean.buyPiggyCount++;
            callUmengEvent();
        }

        // This is a single reward row whose middle value is the gem count; the first and last
        // values are passed on as written.
        int[][] rewards = new int[][]{
            new int[]{ 1, GameBean.hadPiggyGems, 10 },
        };
        GetResControl.instance.setDate(rewards);
        GameBean.addPlayerGems(GameBean.hadPiggyGems, true);


        // The counters are cleared only after the reward and the statistics event have read
        // hadPiggyGems.
        GameBean.hadPiggyGems = 0;
        GameBean.lossPiggyGems = 0;
        GameBean.serverGuestPiggy = 0;

        GameBean.isBuyPiggy[GameBean.indexPiggy] = 1;

        // With three jars, collecting from index 2 moves it to 3, which equals Count, so the block
        // below marks the feature finished.
        GameBean.indexPiggy++;

        //indexPiggy 到达 储存罐的个数，储存罐功能 关闭
        if (GameBean.indexPiggy >= GameData.mPiggyBankDic.Count)
        {
            GameBean.isFinishPiggy = 1;
            GameBean.indexPiggy--;  // stays on the last jar, marked bought: no jar past it is read
            LobbyControl.instance.hidePiggyIcon();
        }
        GameBean.savePiggy();
        LobbyControl.instance.updatePiggyUI();
        init();
    }

    /// <summary>
    /// 统计数据
    /// </summary>
    private void callUmengEvent()
    {
        // With playerLv 3, shop id 1, progress 60 and 2 purchases, label becomes
        // level_4_complete_2_60_buy_2.
        String label = "level_{0}_complete_{1}_{2}_buy_{3}";
        String label2 = "coin_{0}_diamond_{1}";
        String label3 = "rewards_{0}";

        ShopBean shopBean = GameBean.getLastShopBean();
        int nowProgress = shopBean.getOpenProgress();
        int shopNumber = shopBean.id + 1;
        label = String.Format(label, 
                              GameBean.playerLv + 1, shopNumber,nowProgress, GameBean.buyPiggyCount);
        label2 = String.Format(label2,GameBean.playerGolds,GameBean.playerGems);
        label3 = String.Format(label3, GameBean.hadPiggyGems);

        Dictionary<string, string> kv = new Dictionary<string, string>();
        kv.Add("details", label);
        kv.Add("bag", label2);
        kv.Add("rewards", label3);
        Debug.Log("details: " + label + " bag: " + label2 + " rewards: " + label3);
        TRPlatform.StatisticsCustomEvent("buy_diamond_tank", kv, 1);
    }

    #endregion
}
