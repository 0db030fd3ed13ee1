/*
 * Drives the game's transient overlays: floating tips, the level-up reward panel, the
 * rewarded-video confirmation, the rating prompt, the sign-in panels and a cloud transition. Awake
 * publishes one instance for other code to call. Dismissable panels are added to
 * MarketControl.closeList together with their close method. Closing the level-up panel is what
 * grants its gold and gems. Several close methods start short-delay coroutines that pick the next
 * panel to open, so closing the sign-in panel leads to the activity panel, an activity package or
 * a lobby offer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TipsManager : MonoBehaviour {

	/// <summary>
	/// Holds whichever TipsManager ran Awake most recently.
	/// </summary>
	public static TipsManager instance;


	public GameObject pb_tips;
	public GameObject pb_t_deductGold;
	public GameObject p_levelup;
	public Text t_infor;
	public Text t_goldNum;
	public Text t_gemNum;
	public RectTransform rt_p_back;
	public Text t_newShopInfor;
	public Image newShopPic;
	public RectTransform view_button;
	public GameObject p_playVideoConfirm;

	public GameObject p_cloud;
	public Animator anim_cloud;


	[Space(10)]
	public GameObject p_pingjia;

	[Space(10)]
	public GameObject p_sign;
	[Space(10)]
	public GameObject p_sign_sdj;

	/// <summary>
	/// logicLevelUp replaces ~ with the level reached. A gameLanguage of 0 selects the Chinese
	/// text.
	/// </summary>
	string levelUpInfor_cn = "您已达到游戏等级~级";
	string levelUpInfor_en = "You have reached experience level ~";

	/// <summary>
	/// height is the panel height without a new-shop unlock; height2 is used when an unlock is
	/// shown.
	/// </summary>
	public int height = 880;
	public int height2 = 1283;


	/// <summary>
	/// Y positions for the button and the info text in the plain layout; the 2 variants belong to
	/// the unlock layout.
	/// </summary>
	int _b_positionY = 400;
	int _b_positionY2 = 330;

	int _t_infor_positionY = -355;
	int _t_infor_positionY2 = -300;
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// Every panel starts hidden, and each show method enables only its own panel.
		p_levelup.SetActive (false);
		p_pingjia.SetActive (false);
		p_cloud.SetActive (false);	
		p_sign.SetActive (false);
		p_sign_sdj.SetActive (false);

		p_playVideoConfirm.SetActive (false);
	}

	public void showTipes(string str){
		GameObject tip = GameObject.Instantiate (pb_tips);
		tip.GetComponent<TipsControl> ().setText (str);
		// SetParent keeps the world position by default. The scale and anchored position are
		// therefore reset afterwards, centring the tip under this object at unit scale.
		tip.transform.SetParent (transform);
		tip.transform.localScale=Vector3.one;
		(tip.transform as RectTransform).anchoredPosition3D = Vector3.zero;
	}

	public void showLevelUp(){
		
		StartCoroutine (logicLevelUp ());
	}
	/// <summary>
	/// Waits one second, then fills in and shows the level-up panel. The level reached is
	/// GameBean.playerLv+1, so playerLv 4 is shown as level 5.
	/// </summary>
	IEnumerator logicLevelUp(){
		yield return new WaitForSeconds (1f);

		string str = GameBean.gameLanguage == 0 ? levelUpInfor_cn : levelUpInfor_en;
		str = str.Replace ("~",""+(GameBean.playerLv+1));
		t_infor.text = str; 
		t_goldNum.text = "+" + GameData.playerlvData.getGold ();
		t_gemNum.text = "+" + GameData.playerlvData.getGem ();

		// Resets to the plain layout first, so an unlock layout left from an earlier level-up does
		// not carry over.
		t_newShopInfor.gameObject.SetActive (false);
		newShopPic.gameObject.SetActive (false);

		rt_p_back.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
		t_infor.rectTransform.anchoredPosition = new Vector2 (0, _t_infor_positionY);
		view_button.anchoredPosition = new Vector2 (0,_b_positionY);

		// The first shop whose unlockCondition equals the new level switches the panel to the
		// taller layout. Its icon is loaded as Textures/UI/icon_shop(i+1), so index 0 loads
		// icon_shop1.
		for (int i = 0; i < GameData.shopDataList.Length;i++) {
			ShopData d = GameData.shopDataList [i];
			if (GameBean.playerLv+1 == d.unlockCondition) {
				
				t_newShopInfor.text = GameBean.gameLanguage == 0 ? d.unlockInfor_cn : d.unlockInfor_en;
				t_newShopInfor.gameObject.SetActive (true);

				newShopPic.sprite = Resources.Load ("Textures/UI/icon_shop"+(i+1),typeof(Sprite)) as Sprite;
				newShopPic.gameObject.SetActive (true);
				newShopPic.SetNativeSize ();
				newShopPic.transform.localScale = Vector3.one*2f;
				view_button.anchoredPosition = new Vector2 (0,_b_positionY2);
				t_infor.rectTransform.anchoredPosition = new Vector2 (0, _t_infor_positionY2);

				rt_p_back.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height2);
				break;
			}
		}

		p_levelup.SetActive (true);
		MarketControl.closeList.Add (new MarketControl.CloseFunc (p_levelup, closeLevelUp));
	}
	/// <summary>
	/// The rewards from GameData.playerlvData are granted here, when the panel closes, not when it
	/// is shown.
	/// </summary>
	public void closeLevelUp(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		GameBean.addPlayerGolds (GameData.playerlvData.getGold(), false);
		GameBean.addPlayerGems (GameData.playerlvData.getGem(), true);
		p_levelup.SetActive (false);
		// Clearing the sprite before UnloadUnusedAssets drops this panel's reference to the icon
		// loaded in logicLevelUp.
		newShopPic.sprite = null;
		Resources.UnloadUnusedAssets ();
	}

	public void levelUp(int exp){
		GameBean.addPlayerExp (exp, true);
	}


	/// <summary>
	/// Counts a finished video only after GameBean.adCdTime has passed. adOpenValues is capped at
	/// adOpenMaxValues. Going past the cap clamps it back and calls
	/// MarketControl._updateFreeGemTime if set; with a max of 5, moving from 5 to 6 clamps back to
	/// 5. Otherwise doCountFreeGemTime(true) runs.
	/// </summary>
	public void callBackFinishVideo(){
		if ((GameBean.adCdTime - DateTime.Now).TotalSeconds <= 0) {
			GameBean.adOpenValues++;
			if (GameBean.adOpenValues > GameBean.adOpenMaxValues) {
				GameBean.adOpenValues = GameBean.adOpenMaxValues; 
				if (MarketControl._updateFreeGemTime != null) {
					MarketControl._updateFreeGemTime ();
				}
			}else{
				MarketControl.instance.doCountFreeGemTime (true);
			}
		}
	}
	public void showCnfirmPlayerVideo(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_playVideoConfirm.SetActive (true);
		MarketControl.closeList.Add (new MarketControl.CloseFunc (p_playVideoConfirm,closeCnfirmPlayerVideo));
		TRPlatform.HideIcon(); 
	}
	public void closeCnfirmPlayerVideo(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_playVideoConfirm.SetActive (false);
		if (LobbyControl.instance) {
			LobbyControl.instance.showAdIcon ();
		}
	}
	/// <summary>
	/// Subscribes callBackFinishVideo before the ad is shown, then closes the confirmation. That
	/// close calls LobbyControl.instance.showAdIcon when a lobby exists.
	/// </summary>
	public void playVideo(){
		TRPlatform.StatisticsCustomEvent ("视频广告点击");
		TRPlatform.cleanFinishWatchVideo ();
		TRPlatform.FinishWatchVideo += callBackFinishVideo;
		TRPlatform.ShowRewardAd (ADPlatform.PAGE_FREEDO);
		closeCnfirmPlayerVideo ();
	}

	/// <summary>
	/// showCloud only activates the cloud. outCloud fires the animator's out trigger, and nothing
	/// in this class deactivates p_cloud again.
	/// </summary>
	public void showCloud(){
		p_cloud.SetActive (true);
	}
	public void outCloud(){
		anim_cloud.SetTrigger ("out");
	}

	/// <summary>
	/// Shows nothing while the platform switch showMarket is off.
	/// </summary>
	public void show5XingPingJia(){
		if (!TRPlatform.getSwichState ("showMarket")) {
			return;
		}
		p_pingjia.SetActive (true);
		MarketControl.closeList.Add (new MarketControl.CloseFunc (p_pingjia,close5XingPingJia));
	}
	/// <summary>
	/// Only when the countdown has run out does this reset rate_playLevelCount to 3–5 levels.
	/// Random.Range excludes its upper bound for ints. xiaci5Pingjia uses 6–10 instead.
	/// </summary>
	public void close5XingPingJia(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_pingjia.SetActive (false);
		if (GameBean.rate_playLevelCount <= 0) {
			GameBean.rate_playLevelCount = UnityEngine.Random.Range (3, 6);
		}
	}

	public void xiaci5Pingjia(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_pingjia.SetActive (false);
		if (GameBean.rate_playLevelCount <= 0) {
			GameBean.rate_playLevelCount = UnityEngine.Random.Range (6, 11);
		}
	}
	/// <summary>
	/// In the Google version, Android opens the store page. ShowRate and the reward then follow on
	/// any platform. Otherwise only GotoMarket runs and no reward is given here.
	/// </summary>
	public void clickPingjia(){
		if (FrameworkInit.instance.isGoogleVersion) {
			if (Application.platform == RuntimePlatform.Android) {
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.restauranttycoon.free");
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			}
			TRPlatform.ShowRate ();
			getRateAwarde ();	
		} else {
			TRPlatform.GotoMarket ();
		}

	}

	/// <summary>
	/// isRateGame is set and saved before the delayed reward starts.
	/// </summary>
	public void getRateAwarde(){
		GameBean.isRateGame = 1;
		GameBean.saveRateData ();
		p_pingjia.SetActive (false);
		StartCoroutine(getAwarde ());
	}

	/// <summary>
	/// After 1.5 s, passes the single row {1,5,3} to GetResControl and adds 5 gems.
	/// </summary>
	IEnumerator getAwarde(){
		yield return new WaitForSeconds (1.5f);
		int[][] datas = new int[][]{
			new int[]{1,5,3}
		};
		GetResControl.instance.setDate (datas);
		GameBean.addPlayerGems (5, false);
	}

	/// <summary>
	/// Unlike showTipes, this assigns a world-space position directly.
	/// </summary>
	public void create_t_deductGold(int num,Vector3 position){
		GameObject deductGold = GameObject.Instantiate (pb_t_deductGold);
		deductGold.GetComponent<DeductGoldControl> ().setData (num);
		deductGold.transform.SetParent (transform);
		deductGold.transform.localScale = Vector3.one;
		deductGold.transform.position = position;
	}

	/// <summary>
	/// The panel and its show event appear only while isSignToDay is 0.
	/// </summary>
	public void showSign(){
		if (GameBean.isSignToDay == 0) {
			p_sign.SetActive (true);
			TRPlatform.CustomEventPopup (EventId.popup_signin, EventKey.show);
		}
	}

	public void closeSign(){
		p_sign.SetActive (false);
		TRPlatform.CustomEventPopup (EventId.popup_signin, EventKey.close);
		StartCoroutine(showNext ());
	}

	/// <summary>
	/// After 0.5 s, opens exactly one follow-up. That is the activity panel when isOpenActivity is
	/// 1, otherwise the package if it exists and can show, otherwise the lobby offer.
	/// </summary>
	IEnumerator showNext(){
		yield return new WaitForSeconds (0.5f);

		if (ActivityMananger.isOpenActivity == 1) {
			showSignSdj ();
		}else if (AcitvityPackage.instance && AcitvityPackage.instance.canShowPackage) {
			AcitvityPackage.instance.showPackage ();
		}else{
			LobbyControl.instance.showTehuiLibao ();
		}

	}

	public void showSignSdj(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_sign_sdj.SetActive (true);
	}

	public void closeSignSdj(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_sign_sdj.SetActive (false);
		StartCoroutine(showNext2());
	}

	/// <summary>
	/// The entry event is logged every time. The rest runs only while isBuySDJLibao is below 3 and
	/// auto-show is on. Once activityLibaoBeginTime has no days left, auto-show is switched off and
	/// the bundle opens, so it opens automatically once. Before that point, the activity panel
	/// opens instead.
	/// </summary>
	IEnumerator showNext2(){
		yield return new WaitForSeconds (0.3f);
		TRPlatform.StatisticsCustomEvent ("challenge_auto_entry");
		if(GameBean.isBuySDJLibao < 3 && ActivityMananger.isAutoShowActivityLibaoPanel){
			if (ActivityMananger.activityLibaoBeginTime.TotalDays <= 0) {
				ActivityMananger.isAutoShowActivityLibaoPanel = false;
				MarketControl.instance.showSDJLibao ();
			} else {
				ActivityMananger.instance.showActivity ();
			}
		}
	}




	/// <summary>
	/// Unsubscribes from the static event so the platform does not call back into a destroyed
	/// manager.
	/// </summary>
	void OnDestroy () {
		TRPlatform.FinishWatchVideo -= callBackFinishVideo;
	}
}
