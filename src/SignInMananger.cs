/*
 * Runs the seven-day sign-in panel. On start it sets every cell's state from the saved day and
 * shows either the normal or the doubled claim button. Claiming grants the current cell's rewards,
 * advances the day and saves it. Doubling goes through a rewarded ad whose finish callback claims
 * with isDouble true.
 */
using UnityEngine;

public class SignInMananger : MonoBehaviour {

    public SignInControl[] signList;
    public GameObject v_normal;
    public GameObject v_double;

    private void Start()
    {
        for (int i = 0; i < signList.Length; i++)
        {
            signList[i].setState(GameBean.signDay);
        }
        v_normal.SetActive(false);
        v_double.SetActive(false);
        // signList needs an entry at index signDay. Doubling is offered only when the switch is
        // on, the cell is gold-only and a reward ad is ready.
        if (TRPlatform.getSwichState("incentive_ad") && signList[GameBean.signDay].hasGoldType() && TRPlatform.HasRewardAd(ADPlatform.PAGE_DOUBLE))
        {
            v_double.SetActive(true);
        }
        else {
            v_normal.SetActive(true);
        }
    }

    public void getRewards(bool isDouble = false) {
        GameBean.signTime = FrameworkInit.nowTime;

        signList[GameBean.signDay].getRewards(isDouble);

        GameBean.signDay++;
        // Days run from 0 to 6, so claiming day 6 wraps back to 0.
        if (GameBean.signDay > 6) { 
            GameBean.signDay = 0;
        }
        GameBean.isSignToDay = 1;
        LobbyControl.signDone = true;
        TipsManager.instance.closeSign();

        TRPlatform.CustomEventPopup(EventId.popup_signin, EventKey.click);
        SdkContorl.ShowInterstitial(ADPlatform.PAGE_SIGNIN);
        Debug.Log(GameBean.signDay + " ===1=== " + GameBean.isSignToDay);
        GameBean.saveSignData();
        PlayerPrefs.Save();
        Debug.Log(GameBean.signDay + " ===2=== " + GameBean.isSignToDay);
    }

    private void finishVideoGetRewarde() {
        getRewards(true);
    }

    public void getDoubleGold() {
        TRPlatform.StatisticsCustomEvent("签到双倍金币奖励第" + (GameBean.signDay + 1) + "天");
        // Earlier handlers are cleared so that a finished video grants only this doubled claim.
        TRPlatform.cleanFinishWatchVideo();
        TRPlatform.FinishWatchVideo += finishVideoGetRewarde;
        TRPlatform.ShowRewardAd(ADPlatform.PAGE_DOUBLE);
    }
}
