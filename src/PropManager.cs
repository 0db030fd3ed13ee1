/*
 * Runs the popup for buying in-game props. Each openBuyPropWindow overload stores the prop id and
 * the calling PropControl and fills the panel: one shows a gold or gem price, a buy button and
 * possibly a rewarded-video button, the other only an unlock-level message. onClick_buyProp and
 * the video callback act on that stored state, so a window must have been opened first. On success
 * they add one to GameBean.playerProp, tell the PropControl to select the prop and close the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class PropManager : MonoBehaviour {

    public static PropManager instance;

    public GameObject p_buyProp;

    public GameObject b_buyItem;
    public GameObject view_unlockItemInfor;
    public GameObject b_playVideo;

    public Image i_propIcon;

    public Sprite[] sp_propIcon;
    public Text t_propName;
    public Text t_propInfor;
    public Text t_price;
    public Text t_unlockItemInfor;
    public GameObject[] i_resIocn;

    /// <summary>
    /// Indexes both sp_propIcon and GameBean.playerProp.
    /// </summary>
    int propID = 0;
    /// <summary>
    /// 0金币 1钻石
    /// </summary>
    int propPriceType = 0;
    int propPrice = 0;
    PropControl _propC;

    private string str_lock_cn = "等级~解锁";

    private string str_lock_en = "Unlock level ~";
	// Use this for initialization
	void Start () {
        instance = this;
        p_buyProp.SetActive(false);
        TRPlatform.HasRewardAd(ADPlatform.PAGE_PROPS);
	}

    /// <summary>
    /// 购买道具界面
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="infor"></param>
    /// <param name="priceType"></param>
    /// <param name="price"></param>
    /// <param name="propC"></param>
    public void openBuyPropWindow(int id, string name, string infor, int priceType, int price, PropControl propC)
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        propID = id;
        _propC = propC;
        i_propIcon.sprite = sp_propIcon[propID];
        propPriceType = priceType;
        propPrice = price;
        t_propName.text = name;
        t_propInfor.text = infor;
        if (priceType == 0)
        {
            i_resIocn[0].SetActive(true);
            i_resIocn[1].SetActive(false);
        }
        else
        {
            i_resIocn[0].SetActive(false);
            i_resIocn[1].SetActive(true);
        }
        t_price.text = price + string.Empty;
        //正常显示购买按键
        view_unlockItemInfor.SetActive(false);
        b_buyItem.SetActive(true);

        p_buyProp.SetActive(true);

        // The video button appears only when the incentive_ad switch is on and today's count is
        // under the maximum; with no ad ready it stays visible but gets the grey material.
        if (TRPlatform.getSwichState("incentive_ad") && GameBean.watchVideoGetPropNum < GameBean.watchVideoGetPropMax)
        {
            b_playVideo.SetActive(true);
            if (TRPlatform.HasRewardAd(ADPlatform.PAGE_PROPS))
            {
                b_playVideo.GetComponent<Image>().material = null;
            }
            else
            {
                b_playVideo.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
            }
        }
        else
        {
            b_playVideo.SetActive(false);
        }


        // Registers the panel with its close method in MarketControl.closeList.
        MarketControl.closeList.Add(new MarketControl.CloseFunc(p_buyProp, closeBuyProp));
    }

    /// <summary>
    /// 等级解锁道具信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="infor"></param>
    /// <param name="unlockLevel"></param>
    /// <param name="propC"></param>
    public void openBuyPropWindow(int id, string name, string infor,int unlockLevel, PropControl propC)
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        propID = id;
        _propC = propC;
        i_propIcon.sprite = sp_propIcon[propID];
        t_propName.text = name;
        t_propInfor.text = infor;
        string _lock = GameBean.gameLanguage == 0? str_lock_cn : str_lock_en;
        // The ~ placeholder becomes the level: unlockLevel 5 in English reads "Unlock level 5".
        t_unlockItemInfor.text = _lock.Replace("~", string.Empty + unlockLevel);
        //解锁数据
        view_unlockItemInfor.SetActive(true);
        b_buyItem.SetActive(false);
        b_playVideo.SetActive(false);

        p_buyProp.SetActive(true);
        MarketControl.closeList.Add(new MarketControl.CloseFunc(p_buyProp, closeBuyProp));
    }

    public void onClick_buyProp()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        if (propPriceType == 0)
        {
            // A balance equal to the price is enough: 100 golds buys a 100-gold prop and leaves 0.
            // A failed check shows the not-enough prompt and leaves the panel open.
            if (propPrice <= GameBean.playerGolds)
            {
                GameBean.playerProp[propID]++;
                GameBean.addPlayerGolds(-propPrice,true);
                _propC.selectProp();
                closeBuyProp();
                TRPlatform.StatisticsCustomEvent("金币购买道具" + propID);
            }
            else
            {
                MarketControl.instance.showNotEnough(0);
            }
        }
        else
        {
            if (propPrice <= GameBean.playerGems)
            {
                GameBean.playerProp[propID]++;
                GameBean.addPlayerGems(-propPrice,true);
                _propC.selectProp();
                closeBuyProp();
                TRPlatform.StatisticsCustomEvent("钻石购买道具" + propID);
            }
            else
            {
                MarketControl.instance.showNotEnough(1);
            }
        }
        // Saved after either branch, including a failed purchase.
        GameBean.savePlayerData();
    }

    public void closeBuyProp()
    {
        MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
        p_buyProp.SetActive(false);
    }

    public void click_playVideo()
    {
        // Stops before showing an ad once today's count has reached the maximum.
        if (GameBean.watchVideoGetPropNum >= GameBean.watchVideoGetPropMax)
        {
            string _stips = "今天的次数用完啦，明天再来吧。";
            TipsManager.instance.showTipes(_stips);
            return;
        }
        if (!TRPlatform.HasRewardAd(ADPlatform.PAGE_PROPS))
        {
            string _stips = GameBean.gameLanguage == 0 ? "视频还没有准备好，请稍后再试。" : "The video is not ready, please try it later.";
            TipsManager.instance.showTipes(_stips);
            return;
        }
        
        
        // FinishWatchVideo is reset before this handler is added and the ad shown; the prop is
        // granted only in CallBackfinishVideo.
        TRPlatform.cleanFinishWatchVideo();
        TRPlatform.FinishWatchVideo += CallBackfinishVideo;

        TRPlatform.ShowRewardAd(ADPlatform.PAGE_PROPS);
    }

    private void CallBackfinishVideo()
    {
        // Grants one of the prop the window was last opened for, at no cost, then counts the video
        // toward today's limit and saves.
        MusicControl.instance.playSound(MusicControl.soundName.ui_click);
        GameBean.playerProp[propID]++;
        _propC.selectProp();
        closeBuyProp();
        TRPlatform.StatisticsCustomEvent("看视频获得道具" + propID);
        //处理视频观看次数
        GameBean.watchVideoGetPropNum++;
        GameBean.savePlayerData();
    }

    //道具列表
    public static bool[] selectPropList = new bool[3];
}
