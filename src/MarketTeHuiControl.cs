/*
 * Shows a value gift pack in one of three tiers, picked from GameBean.totalPrice. Parallel arrays
 * indexed by the tier supply the pack's price texts, sale sprite and ad-removal badge.
 * showMarketTeHuiLibao picks the tier and calls setData, and onBilling pays for iapData at that
 * same index. Start subscribes to MarketControl's refresh and countdown events, and OnDestroy
 * removes both handlers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 超值礼包,
/// </summary>
public class MarketTeHuiControl : MonoBehaviour {

    public IAPSettings[] iapData;
    public IAPSettings[] iapOriginal;

    public Text t_price;
    public Text t_price_original;
    public Text t_getCdTime;

    public Image i_sale;

    public Sprite[] spx_sale_cn;
    public Sprite[] spx_sale_en;

    public GameObject[] i_pic;
    public GameObject i_qiqiu2;
    public GameObject i_piaodai1;
    public GameObject i_piaodai2;

    public static bool isShowPanel = false;
    private int index;

    public GameObject mNoADImg;

    // Use this for initialization
	void Start () {
        MarketControl.updateHUD += updateUI;
        MarketControl._updateLibaoTimeSend += callBackTime;
	}

    /// <summary>
    /// 显示超值礼包.
    /// </summary>
    public void showMarketTeHuiLibao()
    {
        // The panel is activated only while showChaozhiLibaoState is 0, but the tier setup below
        // runs in either case.
        if (GameBean.showChaozhiLibaoState == 0)
        {
            gameObject.SetActive(true);
        }
        
        i_qiqiu2.SetActive(false);
        i_piaodai1.SetActive(false);
        i_piaodai2.SetActive(false);

        for (int i = 0; i < this.i_pic.Length; i++)
        {
            i_pic[i].SetActive(false);
        }

        // A total from 0 to 18 gives tier 0, above 18 up to 30 gives tier 1, and above 30 gives
        // tier 2, so 25 picks tier 1 with the second balloon. A negative total hides the panel and
        // sets the state to -1 without calling setData.
        if (GameBean.totalPrice >= 0
            && GameBean.totalPrice <= 18)
        {
            index = 0;

        }
        else if (GameBean.totalPrice > 18
                && GameBean.totalPrice <= 30)
        {

            index = 1;
            i_qiqiu2.SetActive(true);

        }
        else if (GameBean.totalPrice > 30)
        {
            index = 2;
            i_piaodai1.SetActive(true);
            i_piaodai2.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);

            GameBean.showChaozhiLibaoState = -1;

            return;
        }

        setData(index);
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    #region 支付

    public void onBilling()
    {
        // The flag is raised before every branch, including the immediate success callback.
        SdkContorl.isChaozhiLibao = true;
        //如果购买过，则直接支付成功
        if (FrameworkInit.instance.isPaySuccess) {
            SdkContorl.instance.successCallBack(iapData[index]);
        }else if(TRPlatform.getSwichState("pay_estimate"))//如果没有购买过，则调用平台进行支付
        {
            TRPlatform.PurchaseItem(LitJson.JsonMapper.ToJson(iapData[index]));
        }else{
            TRPlatform.ShowCannotPay();
        }
    }
    #endregion

    private void setData(int index)
    {
        this.index = index;
        i_pic[index].SetActive(true);

        // =====界面上动态展示的数据=====

        if (i_sale)
        {
            // A gameLanguage of 0 picks the Chinese sprite set, and any other value picks the
            // English set.
            i_sale.sprite = GameBean.gameLanguage == 0 ? spx_sale_cn[index] : spx_sale_en[index];
        }

        if (t_price && iapData[index])
        {
            t_price.text = iapData[index].iap_price_cn;

        }

        if (t_price_original && iapOriginal[index])
        {
            t_price_original.text = iapOriginal[index].iap_price_cn;
        }

        if(mNoADImg){
            mNoADImg.SetActive(false);
        }
        // The badge needs ad mode, the removead switch and ad tips, and this tier's price must
        // cover what remains toward the ad-free amount: with a goal of 30 and 12 paid, a price of
        // 18 or more shows it, unless isAdState is nonzero.
        bool isNoAD = TRPlatform.getSwichState(SwichState.removead.ToString());
        bool showAd = TRPlatform.showAdTip();
        if(FrameworkInit.isAdMode && isNoAD && showAd){

            float goalPrice = TRPlatform.getNoADPayAmount();
            float hadPrice = TRPlatform.getPayAmount();

            bool isShowNoAD =  iapData[index].iapPrice >= (goalPrice - hadPrice);

            if(mNoADImg){
                mNoADImg.SetActive(isShowNoAD && GameBean.isAdState == 0);
            }
        }
    }

    /// <summary>
    /// Reuses the tier last set by showMarketTeHuiLibao, which is tier 0 before that method has
    /// run.
    /// </summary>
    public void updateUI()
    {
        setData(index);
    }

    void OnDestroy()
    {
        MarketControl.updateHUD -= updateUI;
        MarketControl._updateLibaoTimeSend -= callBackTime;
    }

    /// <summary>
    /// 回调剩余时间.
    /// </summary>
    /// <param name="time">Time.</param>
    public void callBackTime(string time)
    {
        t_getCdTime.text = "剩余时间:" + time;
    }
}
