/*
 * Shows a three-tier gift pack during the event and starts its purchase. init picks the tier from
 * GameBean.totalPrice and stores it in GameBean.isBuySDJLibao. That value then indexes the price,
 * gem and item texts, the sprites, the spine skin and iapData. buy sends that entry to payment,
 * and updateTime, hooked to ActivityMananger.updateActivityTime, refreshes the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ActivitySdjLibaoManager : MonoBehaviour
{
    public static ActivitySdjLibaoManager instance;

    public IAPSettings[] iapData;

    public Image i_pic;
    public Image i_original_price;
    public Image i_sale;
    public Image i_name;

    public Text t_price;
    public Text t_time;
    public Text t_item;
    public Text t_gems;

    public Sprite[] spx_pic;
    public Sprite[] spx_original_price;
    public Sprite[] spx_sale;
    public Sprite[] spx_name;

    public GameObject eff_box_1;
    public GameObject eff_box_2;
    public GameObject eff_box_3;
    
    public static int loseCount;

    public Spine.Unity.SkeletonGraphic spine_libao;

    private string[] str_price = { "15元", "35元", "45元" };
    private string[] str_gems = { "88", "188", "288" };

    private void Start()
    {
        instance = this;
        // Subscribed here and removed in OnDestroy, so the delegate keeps no handler of a
        // destroyed panel.
        ActivityMananger.updateActivityTime += updateTime;
        init();
    }

    public void OnDestroy()
    {
        ActivityMananger.updateActivityTime -= updateTime;
    }

    public void init()
    {
        // Does nothing once the pack window has ended; a tier value of 3 or more closes the pack
        // entry in the market instead.
        if (ActivityMananger.activityLibaoEndTime.TotalSeconds <= 0)
        {
            return;
        }

        if (GameBean.isBuySDJLibao >= 3)
        {
            MarketControl.instance.closeSDJLibao();
            return;
        }

        // A tier is chosen on first run and chosen again while it is still 0: totalPrice up to 22
        // gives 0, above 22 up to 48 gives 1, and above 48 gives 2. A totalPrice of 30 gives tier
        // 1, which shows the second price, 188 gems, items x2, skin2 and the second box effect.
        if (GameBean.isInitSdjLibao == 0 || GameBean.isBuySDJLibao == 0)
        {
            if (GameBean.totalPrice <= 22)
            {
                GameBean.isBuySDJLibao = 0;
            }
            else if (GameBean.totalPrice > 22 && GameBean.totalPrice <= 48)
            {
                GameBean.isBuySDJLibao = 1;
            }
            else if (GameBean.totalPrice > 48)
            {
                GameBean.isBuySDJLibao = 2;
            }
            GameBean.isInitSdjLibao = 1;
            PlayerPrefs.SetInt(ActivityMananger.prefs_isInitLibao, GameBean.isInitSdjLibao);
            GameBean.saveSDJLibao();
        }


        t_price.text = str_price[GameBean.isBuySDJLibao];
        t_gems.text = str_gems[GameBean.isBuySDJLibao];
        t_item.text = "三种道具x" + (GameBean.isBuySDJLibao + 1);

        spine_libao.initialSkinName = "skin" + (GameBean.isBuySDJLibao + 1);
        i_pic.sprite = spx_pic[GameBean.isBuySDJLibao];
        i_sale.sprite = spx_sale[GameBean.isBuySDJLibao];
        i_name.sprite = spx_name[GameBean.isBuySDJLibao];
        i_original_price.sprite = spx_original_price[GameBean.isBuySDJLibao];

        eff_box_1.SetActive(false);
        eff_box_2.SetActive(false);
        eff_box_3.SetActive(false);

        if (GameBean.isBuySDJLibao == 0)
        {
            eff_box_1.SetActive(true);
        }
        else if (GameBean.isBuySDJLibao == 1)
        {
            eff_box_2.SetActive(true);
        }
        else if (GameBean.isBuySDJLibao == 2)
        {
            eff_box_3.SetActive(true);
        }
    }

    /// <summary>
    /// Tiers outside iapData are ignored. With isPaySuccess set, the success callback runs
    /// directly; otherwise the store purchase starts only when the pay_estimate switch is on.
    /// </summary>
    public void buy()
    {
        if (GameBean.isBuySDJLibao >= iapData.Length)
        {
            return;
        }

        MusicControl.instance.playSound(MusicControl.soundName.ui_click);

        if (FrameworkInit.instance.isPaySuccess)
        {
            SdkContorl.instance.successCallBack(iapData[GameBean.isBuySDJLibao]);
        }
        else if (TRPlatform.getSwichState("pay_estimate"))
        {
            TRPlatform.PurchaseItem(JsonMapper.ToJson(iapData[GameBean.isBuySDJLibao]));
        }
        else
        {
            TRPlatform.ShowCannotPay();
        }
    }

    /// <summary>
    /// Shows hours, minutes and seconds left until the pack ends, with hours taken from TotalHours.
    /// </summary>
    private void updateTime()
    {
        t_time.text = "剩余时间：" + ((int)ActivityMananger.activityLibaoEndTime.TotalHours).ToString("00") + ":" + ActivityMananger.activityLibaoEndTime.Minutes.ToString("00") + ":" + ActivityMananger.activityLibaoEndTime.Seconds.ToString("00");
    }
}
