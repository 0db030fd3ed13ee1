/*
 * Drives the lobby screen. Start calls init, which hides the panels, draws each shop building and
 * its upgrade marker from GameBean.shopBeans and FrameworkInit.isUnlockShop, starts the gift
 * countdown coroutines and subscribes to static events on MarketControl, ActivityMananger and
 * TaskShop; OnDestroy removes those same handlers. A shop tap goes through onClick_ShowShopInfor.
 * It either opens the buy panel (showBuyShop, then buyShop) or loads the game scene, storing the
 * map scroll position in statics so setMapPoint can restore it on the next lobby load. Popups
 * register a close callback in MarketControl.closeList, and closing one calls showAdIcon to show
 * the platform icon again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class LobbyControl : MonoBehaviour
{
	/// <summary>
	/// Raised only through updateHUD after a shop purchase; as a static event, each handler stays
	/// attached until it is removed.
	/// </summary>
	public delegate void UpdateUI();
	public static event UpdateUI updateUI;

	/// <summary>
	/// Set in Awake, so other scripts can reach the lobby once it exists; the most recent lobby to
	/// wake overwrites it.
	/// </summary>
	public static LobbyControl instance;

	public GameObject GuideCamera;

	/// <summary>
	/// Indexed in parallel with sg_shopList and GameBean.shopBeans; the init loop runs to
	/// sg_shopList.Length, so this array must be at least that long.
	/// </summary>
	public SkeletonGraphic[] b_upgradeList;

	/// <summary>
	/// Indexed by GameBean.select_chapter in showBuyShop, so it needs one sprite per selectable
	/// shop.
	/// </summary>
	public Sprite[] spxShop_list;

	public Text t_xinshouTime;
	public Text t_tehuiTime;
	public Text t_chaozhiLibaoTime;

	/// <summary>
	/// Stays false until initClick finishes its 0.5 second delay; onClick_ShowShopInfor ignores
	/// taps until then.
	/// </summary>
	private bool isClick;

	public Camera lobbyCamera;
	public Canvas lobbyCanvas;

	public RectTransform adIconTrans;

	[Space(10f)]
	public GameObject b_jifenqiang;
	public GameObject b_moreGame;
	public GameObject b_freeGem;

	/// <summary>
	/// cutTimeAutoShowLibao keeps waiting, frame by frame, until this is true after it opens the
	/// daily sign panel.
	/// </summary>
	public static bool signDone;

	/// <summary>
	/// Static, so it survives scene reloads; it is cleared the first time the activity sign panel
	/// opens automatically, which limits that popup to once per run.
	/// </summary>
	public static bool isOpenSDJSign = true;

	[Space(10f)]
	public GameObject p_p_achievement;
	public GameObject pb_Achievement;

	public Transform sv_taskAchievement;

	public GameObject i_achievementMark;

	public GameObject b_xinshou;
	public GameObject b_xianshitehui;
	public GameObject b_chaozhiLibao;

	public GameObject p_buyShop;
	public GameObject b_buyShop;

	public Text t_shopName;
	public Text t_infor_1;
	public Text t_infor_2;
	public Text t_infor_3;
	public Text t_shopPrice_gold;
	public Text t_shopPrice_gem;
	public Text t_buyTips;

	public SkeletonGraphic[] sg_shopList;
	public Image i_shopPic;
	/// <summary>
	/// Filled by showBuyShop and read by buyShop for its prices, so buyShop relies on the buy panel
	/// having been opened first.
	/// </summary>
	private ShopData data;

	[Space(10f)]

	public GameObject p_setting;

	public GameObject i_timeBack;
	public Text t_cdTime;

	public Image b_freeGems;

	public ScrollRect scrollRect;
	public RectTransform viewPointTransform;
	public RectTransform contentTransform;

	/// <summary>
	/// Both statics outlive the lobby object. onClick_ShowShopInfor sets them when the player
	/// enters a bought shop, and setMapPoint reads them on the next lobby load.
	/// </summary>
	static bool isFirstInLobby = false;
	static Vector2 vec_recordContentPoint = new Vector2();

	public GameObject b_5star;

	[Space(10f)]
	public Text t_activityTime;
	[Space(10f)]
	public Text t_wsjLibaoTime;
	public GameObject b_tiaozhan_wanshengjie;
	public GameObject b_wsj_libao;

	[Space(10f)]
	public GameObject b_childrenDay_libao;
	public Text t_childrenDay_libao;

	public GameObject b_tiaozhan_sdj;
	public GameObject b_chongci_sdj;
	public GameObject b_qiandao_sdj;
	public GameObject b_libao_sdj;

	public Text t_tiaozhan_sdj;
	public Text t_chongci_time_sdj;
	public Text t_qiandao_time_sdj;
	public Text t_libao_time_sdj;
	public SkeletonGraphic spine_libao_sdj;
	public GameObject m_hongbao;

	public GameObject mPiggyIcon;
	public Animation mPiggyShake;
	public Sprite mPiggyEmpty;
	public Sprite mPiggyFull;
	public Image mProcess;
	public Text mProcessTxt;

	public GameObject debug_lvup;
	public GameObject debug_awheel;
	public GameObject debug_unlockLevel;
	/// <summary>
	/// The "~" is replaced with the shop's unlockCondition in showBuyShop; the language picks which
	/// of the two strings is used.
	/// </summary>
	private string str_lock_cn = "等级~解锁";
	private string str_lock_en = "Unlock level ~";

	/// <summary>
	/// Passed to DOTween as the tween duration in seconds, so a larger value makes the scroll
	/// slower.
	/// </summary>
	public float moveSpeed = 1f;

	private void Awake()
	{
		instance = this;
	}

	void Start ()
    {
		init ();
		MusicControl.instance.playMusic (MusicControl.musicName.bg_lobby);
        StartCoroutine (initClick());
    }

    private IEnumerator initClick()
    {
        // Delays shop taps briefly after the lobby loads; OnDisable's StopAllCoroutines would also
        // stop this wait if the lobby is disabled first.
        yield return new WaitForSeconds(0.5f);
        isClick = true;
    }

	void init()
	{
		// The flag is consumed once: it is cleared before setActivityDate runs, so the refresh is
		// not repeated on later lobby loads.
		if(ActivityMananger.isEndThisChapter){
			ActivityMananger.isEndThisChapter = false;
			ActivityMananger.instance.setActivityDate ();
		}

		if(!FrameworkInit.instance.isDebug){
			debug_lvup.SetActive (false);
			debug_awheel.SetActive (false);
			debug_unlockLevel.SetActive (false);
		}

		// The wheel debug button is hidden whether or not debug mode is on.
		debug_awheel.SetActive (false);

		//积分墙入口
		if (!TRPlatform.HasOffer()){
			b_jifenqiang.SetActive (false);
		}

		if (!TRPlatform.HasMore()){
			b_moreGame.SetActive(false);
		}


		initSdjButton();
		b_freeGem.SetActive (false);

		p_p_achievement.SetActive (false);

		p_setting.SetActive (false);

		p_buyShop.SetActive (false);

		// Only state 0 shows the value-pack button; every other value hides it.
		if(GameBean.showChaozhiLibaoState == 0){
			b_chaozhiLibao.SetActive (true);
		}else{
			b_chaozhiLibao.SetActive (false);
		}

		MarketControl.instance.p_ui.SetActive (true);

		// The rows are built once per lobby load. The handler is then subscribed, and it is called
		// directly once so the unclaimed mark is correct before any task event fires.
		createAchievementList ();
		TaskShop.updateTaskProgress += estimateAchievementState;
		estimateAchievementState ();

		GuideCamera.SetActive(true);
		// Cleared here so a guide left over from an earlier scene does not block the sign panel
		// and ad icon. StartCoroutine runs doGuideStep up to its first yield before returning, so
		// anything set there before yielding is visible to the isDoGuide checks below.
		GuideManange.isDoGuide = false;
		if(GuideManange.guideIndex == 0)
		{
			StartCoroutine(GuideLobby.instance.doGuideStep());
		}

		// Configures one building per entry. A shop that is not bought (shopState != 1) or not
		// unlocked gets the grey material, its optional "eff" child hidden and a looping "idle"; a
		// locked shop also hides its first child. A bought, unlocked shop gets the normal Spine
		// material. The upgrade marker's skin is "cn" when gameLanguage is 0 and "en" otherwise.
		for(int i = 0; i < sg_shopList.Length; i++)
		{
			ShopBean sb = GameBean.shopBeans[i];
			// The marker starts hidden; showShopUpgradeButton shows it again only for bought
			// shops.
			b_upgradeList [i].transform.parent.gameObject.SetActive (false);
			b_upgradeList [i].initialSkinName = string.Empty;
			b_upgradeList [i].Skeleton.SetSkin(GameBean.gameLanguage == 0?"cn":"en");
			if(sb.shopState != 1 || !FrameworkInit.instance.isUnlockShop[i])
			{
				sg_shopList[i].material = FrameworkInit.instance.mat_grey;
				if(sg_shopList[i].transform.Find("eff")){
					sg_shopList [i].transform.Find("eff").gameObject.SetActive (false);
				}
				sg_shopList[i].AnimationState.SetAnimation(0, "idle", true);
				if(!FrameworkInit.instance.isUnlockShop[i]){
					sg_shopList [i].transform.GetChild(0).gameObject.SetActive (false);
				}
			}
			else
			{
				sg_shopList[i].material = FrameworkInit.instance.mat_spine;
			}
			showShopUpgradeButton (i, sb);
		}

		// Moves the map back to where the player last entered a shop, if any shop was entered this
		// run.
		setMapPoint();

		showLastOpenShopLight ();

		// State 0 means the beginner gift is still counting down. If its end time has already
		// passed while the game was closed, the state becomes 1 and is saved, so no countdown
		// starts below.
		if(GameBean.showXinshouLibaoState == 0){
			if(GameBean.xinshouLibaoTime.Ticks < DateTime.Now.Ticks){
				GameBean.showXinshouLibaoState = 1;
				GameBean.saveLibaoData ();

			}
		}
		// -1 and 1 both hide the button; only state 0 shows it and starts the one-second
		// countdown.
		if(GameBean.showXinshouLibaoState == -1)
		{
			b_xinshou.SetActive (false);
		}else if(GameBean.showXinshouLibaoState == 0)
		{
			b_xinshou.SetActive (true);
			StartCoroutine(cutXinshouLibaoTime ());
		}else
		{
			b_xinshou.SetActive (false);
		}

		if(GameBean.showTehuiLibaoState == 1)
		{
			b_xianshitehui.SetActive (true);
			StartCoroutine(cutTehuiLibaoTime ());
		}else
		{
			b_xianshitehui.SetActive (false);
		}

		// Each handler subscribed here has a matching removal in OnDestroy; init runs only from
		// Start, so each lobby instance subscribes once.
		MarketControl.updateHUD += updateShopUpgradeState;
		MarketControl._updateFreeGemTime += callBackTimeUp;
		MarketControl._updateFreeGemTimeSend += callBackTime;
		MarketControl._updateFreeShow += showCountTime;

		MarketControl._updateLibaoTimeSend += callBackChaozhiLibaoTime;

		ActivityMananger.updateActivityTime += cutActivityTime;

		// If the free-gem ad cooldown has already run out, the event is raised directly so the
		// button is drawn as available. callBackTimeUp was subscribed just above, so the event
		// cannot be null here.
		if((GameBean.adCdTime - DateTime.Now).TotalSeconds <= 0){
			MarketControl._updateFreeGemTime ();
		}

		// Opens the gambling feature once entry 20 of shop 0's level_stars is above zero; the flag
		// is never turned back to 0 here.
		if(GameBean.isOpenGambling == 0 && GameBean.shopBeans[0].level_stars[20] > 0)
		{
			GameBean.isOpenGambling = 1;
		}

		if(!GuideManange.isDoGuide)
		{	
			TipsManager.instance.showSign ();
			 
		}

		// The automatic activity panel appears at most once: the flag is cleared before
		// showActivity runs.
		if(ActivityMananger.isOpenActivity == 1 && ActivityMananger.isAutoShowActivityPanel)
		{
			
			ActivityMananger.isAutoShowActivityPanel = false;
			ActivityMananger.instance.showActivity ();
		}

		showAdIcon ();

		runShake();
	}

	/// <summary>
	/// Static events keep references to their handlers, so without these removals a destroyed lobby
	/// would still receive MarketControl, ActivityMananger and TaskShop callbacks.
	/// </summary>
	void OnDestroy()
	{
		MarketControl.updateHUD -= updateShopUpgradeState;
		MarketControl._updateFreeGemTime -= callBackTimeUp;
		MarketControl._updateFreeGemTimeSend -= callBackTime;
		MarketControl._updateFreeShow -= showCountTime;

		MarketControl._updateLibaoTimeSend -= callBackChaozhiLibaoTime;

		ActivityMananger.updateActivityTime -= cutActivityTime;

		TaskShop.updateTaskProgress -= estimateAchievementState;
	}

	/// <summary>
	/// Chains the startup popups in order, polling every frame. First the activity sign panel (once
	/// per run, if not signed today), waiting until it and the reward panel close. Then the daily
	/// sign, waiting for signDone and the reward panel. Last, the activity gift (fewer than 3
	/// bought, shown once) when an activity is open, or otherwise the time-limited gift. Nothing
	/// runs while a guide is active.
	/// </summary>
	IEnumerator cutTimeAutoShowLibao(bool waitSign = true ){
		if(!GuideManange.isDoGuide){
			if(isOpenSDJSign && ActivityMananger.isOpenActivity == 1 && ActivitySignManager.isSignToDay == 0)
			{
				isOpenSDJSign = false;
				TipsManager.instance.showSignSdj ();
				while(TipsManager.instance.p_sign_sdj.activeSelf || MarketControl.instance.p_getres.activeSelf){
					yield return new WaitForEndOfFrame();
				}
			}
			if(GameBean.isSignToDay == 0)
			{
				TipsManager.instance.showSign();
				while(!signDone || MarketControl.instance.p_getres.activeSelf){
					yield return new WaitForEndOfFrame();
				}
			}

			if(ActivityMananger.isOpenActivity == 1){
				TRPlatform.StatisticsCustomEvent ("challenge_auto_entry");
				if(GameBean.isBuySDJLibao < 3 && ActivityMananger.isAutoShowActivityLibaoPanel)
				{
					ActivityMananger.isAutoShowActivityLibaoPanel = false;
					MarketControl.instance.showSDJLibao ();
				}
			}else{
				showTehuiLibao ();
			}
		}
	}

	public void showTehuiLibao(){
		// isFirstShow limits this automatic popup to the first call; the button path,
		// onClick_showXianshitehui, does not check it.
		if(GameBean.showTehuiLibaoState == 1 && !GuideManange.isDoGuide && !GameBean.isFirstShow)
		{
			GameBean.isFirstShow = true;
			MarketControl.instance.showXianshitehui ();
		}
	}

	/// <summary>
	/// Resets every bought shop to "idle". It then scans from the highest index down and gives
	/// "idle2" only to the first shop that is both bought and unlocked. Example: shops 0, 1 and 2
	/// bought but shop 2 not unlocked, so shop 1 is highlighted.
	/// </summary>
	private void showLastOpenShopLight(){
		for(int i = 0; i < sg_shopList.Length; i++)
		{
			ShopBean sb = GameBean.shopBeans[i];
			if(sb.shopState == 1)
			{
				sg_shopList[i].AnimationState.SetAnimation(0, "idle", true);
			}
		}
		for(int i = sg_shopList.Length - 1; i >= 0; i--)
		{
			ShopBean sb = GameBean.shopBeans[i];
			if(sb.shopState == 1 && FrameworkInit.instance.isUnlockShop[i])
			{
				sg_shopList[i].AnimationState.SetAnimation(0, "idle2", true);
				break;
			}
		}
	}

	/// <summary>
	/// MarketControl.updateHUD handler: refreshes the activity buttons and every shop's upgrade
	/// marker after resource changes.
	/// </summary>
	public void updateShopUpgradeState(){
		initSdjButton ();

		for(int i = 0; i < sg_shopList.Length; i++)
		{
			ShopBean sb = GameBean.shopBeans[i];
			showShopUpgradeButton (i, sb);
		}
	}

	/// <summary>
	/// 显示重点升级标记
	/// </summary>
	private void showShopUpgradeButton(int id, ShopBean sb)
	{
		int isEnoughCount = 0;
		int isUpgradeState = 0;
		for(int j = 0; j < GameData.instance.shopUpgradeList[id].list.Length; j++)
		{
			ShopUpgradeData sud = GameData.instance.shopUpgradeList [id].list [j];
			if(sud.type != -1 && sud.type != 3 && !isLvMax(sb, sud) && isEnough(sb, sud))
			{
				isEnoughCount++;
			}

			if(sud.type == 3 && sb.getUpgradeState(sud.key).state == 2 && !isLvMax(sb, sud) && sud.type == 3)
			{
				isUpgradeState ++;
			}
		}
		if(sb.shopState == 1)
		{
			b_upgradeList[id].transform.parent.gameObject.SetActive (true);
			b_upgradeList[id].AnimationState.SetAnimation(0, "idle", true);
			if(isEnoughCount + isUpgradeState > 0)
			{
				b_upgradeList[id].AnimationState.SetAnimation(0, "shengji", true);
			}
		}
	}

	/// <summary>
	/// A locked entry never counts as affordable, whatever the player holds; both currencies must
	/// cover the price at the current level.
	/// </summary>
	private bool isEnough(ShopBean sb, ShopUpgradeData data){
		if(getLockState(sb, data)) return false;

		// The current level indexes upgradePrices, so the price array needs an entry for every
		// level below maxLevel; callers check isLvMax first.
		int level = sb.shopUpgradeList_lv [data.key];
		if(GameBean.playerGems >= data.upgradePrices [level].gems && GameBean.playerGolds >= data.upgradePrices [level].golds)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Locked while the shop's open progress is below the entry's unlockLevel; equal progress
	/// unlocks it.
	/// </summary>
	private bool getLockState(ShopBean sb, ShopUpgradeData data){
		return sb.getOpenProgress () < data.unlockLevel;
	}

	/// <summary>
	/// Maxed once the stored level reaches or passes maxLevel; isEnough depends on this check
	/// running first.
	/// </summary>
	private bool isLvMax(ShopBean sb, ShopUpgradeData data){
		if(sb.shopUpgradeList_lv [data.key] >= data.maxLevel) return true;
		return false;
	}

	/// <summary>
	/// Shows the icon only in ad mode with the lobby active, no guide running and no lobby or
	/// market panel open.
	/// </summary>
	public void showAdIcon(){
		if (FrameworkInit.isAdMode
			&& this.gameObject.activeSelf
			&& !GuideManange.isDoGuide 
			&& !MarketControl.instance.MarktingCanvas.activeSelf 
			&& !p_p_achievement.activeSelf 
			&& !p_setting.activeSelf 
			&& !p_buyShop.activeSelf
			&& TRPlatform.HasIcon()){

			int width = 120, height = 120;
			// Unity screen space starts at the bottom-left, so subtracting half the size centers
			// the 120x120 icon on the anchor. Example: a screen point of (500, 300) gives a corner
			// at (440, 240).
			Vector3 pos = lobbyCamera.WorldToScreenPoint (adIconTrans.position);
			TRPlatform.ShowIcon (width, height, (int)pos.x - width / 2, (int)pos.y - height / 2);
		}
	}

	/// <summary>
	/// Refreshes once a second. Hours come from TotalHours, so a span past a day shows as 27:05:09
	/// and not as a day count. On expiry it hides the button, closes the panel, sets state 1 and
	/// saves before leaving the loop.
	/// </summary>
	private IEnumerator cutXinshouLibaoTime()
	{
		while(true){
			TimeSpan temp = new TimeSpan (GameBean.xinshouLibaoTime.Ticks - DateTime.Now.Ticks);
			t_xinshouTime.text = ((int)temp.TotalHours).ToString ("00")
				+":"+temp.Minutes.ToString ("00")
				+":"+temp.Seconds.ToString ("00");
			if(GameBean.xinshouLibaoTime.Ticks < DateTime.Now.Ticks){
				b_xinshou.SetActive (false);
				close_xinshoulibao();
				GameBean.showXinshouLibaoState = 1;
				GameBean.saveXinshouLibao ();
				break;
			}
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// Same countdown format. On expiry, state 0 and a fresh five-slot purchase record reset the
	/// offer; it is saved first, and only then does logicTehuiTime run.
	/// </summary>
	private IEnumerator cutTehuiLibaoTime()
	{
		while(true){
			TimeSpan temp = new TimeSpan (GameBean.tehuiLibaoTime.Ticks - DateTime.Now.Ticks);
			t_tehuiTime.text = ((int)temp.TotalHours).ToString ("00")
				+":"+temp.Minutes.ToString ("00")
				+":"+temp.Seconds.ToString ("00");

			if(GameBean.tehuiLibaoTime.Ticks < DateTime.Now.Ticks){
				b_xianshitehui.SetActive (false);
				close_xianshitehui();
				GameBean.showTehuiLibaoState = 0;
				GameBean.isBuytehuiItem = new int[5];
				GameBean.saveLibaoData ();
				GameBean.logicTehuiTime ();
				break;
			}
			yield return new WaitForSeconds (1f);
		}
	}

	public void callBackChaozhiLibaoTime(string time){
		t_chaozhiLibaoTime.text = time;
	}

	/// <summary>
	/// This stops the click delay and both countdowns; resumeLobby restarts the countdowns when the
	/// lobby is shown again.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// 成就按钮被点击
	/// </summary>
	public void showAchievement(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		sv_taskAchievement.localPosition = Vector3.zero;
		p_p_achievement.SetActive (true);
		MarketControl.closeList.Add(new MarketControl.CloseFunc (p_p_achievement, closeAchievement));
		SdkContorl.ShowInterstitial ();
		TRPlatform.HideIcon ();
	}

	public void closeAchievement()
	{
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_p_achievement.SetActive (false);
		// The panel is already inactive at this point, so showAdIcon's panel check passes and the
		// icon can come back.
		showAdIcon ();
	}

    //初始化任务列表
    void createAchievementList()
    {
        for(int i = 0; i < TaskShop.taskAchievementData.Length; i++)
        {
            GameObject go = Instantiate(pb_Achievement);
            go.transform.SetParent(sv_taskAchievement);
            go.transform.localScale = Vector3.one;
            (go.transform as RectTransform).anchoredPosition3D = Vector3.zero;
            go.GetComponent<AchievementControl>().setData(TaskShop.taskAchievementData[i]);
        }
    }
    /// <summary>
    /// 成就是否有未领
    /// </summary>
    public void estimateAchievementState() {
		if(TaskShop.isMarkAchievementButton()) {
            i_achievementMark.SetActive(true);
        }
        else {
            i_achievementMark.SetActive(false);
        }
    }

	public void onClick_GamePlay(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		// Scene names are one-based: select_chapter 0 loads "Game1".
		LoadLevel.loadNewScene (LoadLevel.SceneName.Game.ToString () + (GameBean.select_chapter + 1));
		TRPlatform.HideIcon ();
	}

	public void onClick_Option(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		SdkContorl.ShowInterstitial ();
		TRPlatform.HideIcon ();
	}

	public void onClick_OptionBack(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		showAdIcon ();
	}

	public void onClick_showMarketingGift(){
		TRPlatform.StatisticsCustomEvent ("礼包页展示");
		MarketControl.instance.showMarket(2);
	}

	public void onClick_showXinshoulibao(){
		TRPlatform.StatisticsCustomEvent ("新手礼包按钮点击");
		MarketControl.instance.showXinshoulibao ();
	}
	public void onClick_showXianshitehui(){
		TRPlatform.StatisticsCustomEvent ("限时特惠按钮点击");
		MarketControl.instance.showXianshitehui ();
	}
	public void onClick_showChaozhiLibao(){
		MarketControl.instance.showChaozhiLibao ();
	}

	public void close_xinshoulibao(){
		MarketControl.instance.closeXinshoulibao ();
	}
	public void close_xianshitehui(){
		MarketControl.instance.closeXianshitehui ();
	}

	public void onClick_showComingSoon(){
		string text = GameBean.gameLanguage == 0? "请等待后续版本更新":"Coming soon";
		TipsManager.instance.showTipes (text);
	}

	/// <summary>
	/// A locked shop only shows the coming-soon tip. Otherwise the chapter is selected, and an
	/// unbought shop whose unlock level is reached becomes buyable (state 0). Example: playerLv 5
	/// with condition 5 turns state -1 into 0 and opens the buy panel with its button. State -1
	/// shows the lock panel; state 1 plays the cloud transition and records the scroll position for
	/// setMapPoint.
	/// </summary>
	public void onClick_ShowShopInfor(int chapter){
        if(!isClick) return;

		if(!FrameworkInit.instance.isUnlockShop[chapter])
		{
			onClick_showComingSoon ();
			return;
		}

		GameBean.select_chapter = chapter;

		//在这一关直接购买第二关
		if(GameBean.getShopBean ().shopState != 1 && GameBean.playerLv >= GameBean.getShopBean().getUnlockCondition())
		{
			GameBean.getShopBean ().shopState = 0;
		}

        //设置点击后的状态
        if(GameBean.getShopBean().shopState != 1)
		{
			sg_shopList[chapter].material = FrameworkInit.instance.mat_grey;
            if(sg_shopList[chapter].transform.Find("eff")){
				sg_shopList[chapter].transform.Find("eff").gameObject.SetActive (false);
            }
			sg_shopList[chapter].AnimationState.SetAnimation(0, "idle", true);
        }
        else
        {
			sg_shopList[chapter].material = FrameworkInit.instance.mat_spine;
        }

		showLastOpenShopLight ();

		if(GameBean.getShopBean().shopState == -1)
		{
			showBuyShop (-1);
		}else if(GameBean.getShopBean().shopState == 0)
		{
			showBuyShop (0);
		}else
		{
			TipsManager.instance.showCloud();
			SdkContorl.ShowInterstitial ();
			isFirstInLobby = true;
			vec_recordContentPoint = contentTransform.anchoredPosition;
		}

		TRPlatform.HideIcon ();
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
	}

	/// <summary>
	/// Index 0 of the name and info arrays is Chinese and index 1 is English; buyShopCondition[0]
	/// is gold and [1] is gems. A state other than -1 or 0 leaves the button and tip as they were.
	/// </summary>
	public void showBuyShop(int state){
		p_buyShop.SetActive (true);

		data = GameData.shopDataList [GameBean.select_chapter];

		t_shopName.text = GameBean.gameLanguage == 0? data.name [0]:data.name [1];
		t_infor_1.text = GameBean.gameLanguage == 0? data.infor_cn [0]:data.infor_en [0];
		t_infor_2.text = GameBean.gameLanguage == 0? data.infor_cn [1]:data.infor_en [1];
		t_infor_3.text = GameBean.gameLanguage == 0? data.infor_cn [2]:data.infor_en [2];
		t_shopPrice_gold.text = data.buyShopCondition [0] + "";
		t_shopPrice_gem.text = data.buyShopCondition [1] + "";
		i_shopPic.sprite = spxShop_list[GameBean.select_chapter];
		i_shopPic.SetNativeSize ();

		if(state == -1)
		{
			b_buyShop.SetActive (false);
			string lockDesc = GameBean.gameLanguage == 0? str_lock_cn:str_lock_en;
			t_buyTips.text = lockDesc.Replace("~", "" + data.unlockCondition);
			t_buyTips.transform.parent.gameObject.SetActive (true);
		}else if(state == 0)
		{
			b_buyShop.SetActive (true);
			t_buyTips.transform.parent.gameObject.SetActive (false);
		}

		MarketControl.closeList.Add(new MarketControl.CloseFunc (p_buyShop, closeBuyShop));
	}

	/// <summary>
	/// Gems are checked before gold, so a player short on both is shown showNotEnough(1). Chapters
	/// 1 to 5 each advance their own achievement task; chapter 0 advances none. The state is set to
	/// 1 before showLastOpenShopLight so the new shop can take the highlight. The price is taken as
	/// negative amounts, and the game is saved before updateHUD is raised.
	/// </summary>
	public void buyShop(){
		if(GameBean.playerGems >= data.buyShopCondition [1])
		{
			if(GameBean.playerGolds >= data.buyShopCondition [0])
			{
                if(GameBean.select_chapter == 1)
                {
                    TaskShop.updateAchievementTask("task_1", 1, false);
                }else if(GameBean.select_chapter == 2)
                {
                    TaskShop.updateAchievementTask("task_2", 1, false);
                }else if(GameBean.select_chapter == 3)
                {
                    TaskShop.updateAchievementTask("task_64", 1, false);
                }else if(GameBean.select_chapter == 4)
                {
                    TaskShop.updateAchievementTask("task_67", 1, false);
                }else if(GameBean.select_chapter == 5)
                {
                    TaskShop.updateAchievementTask("task_70", 1, false);
                }
                GameBean.getShopBean ().shopState = 1;
				sg_shopList[GameBean.select_chapter].material = FrameworkInit.instance.mat_spine;
				if(sg_shopList[GameBean.select_chapter].transform.Find("eff")){
					sg_shopList[GameBean.select_chapter].transform.Find("eff").gameObject.SetActive (true);
                }

				showLastOpenShopLight ();
                GameBean.getShopBean().setEarnings();
				closeBuyShop ();
				GameBean.addPlayerGolds (-data.buyShopCondition [0],true);
				GameBean.addPlayerGems (-data.buyShopCondition [1],true);
                GameBean.saveGameData();
                updateHUD();
            }
			else
			{
				MarketControl.instance.showNotEnough (0);
				TRPlatform.HideIcon ();
			}
		}else
		{
			MarketControl.instance.showNotEnough (1);
			TRPlatform.HideIcon ();
		}
	}

	public void closeBuyShop(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		p_buyShop.SetActive (false);
		showAdIcon ();
	}

    public void updateHUD()
    {
        // A C# event with no subscribers is null, so it is invoked only after this check.
        if (updateUI != null)
        {
            updateUI();
        }
    }

    public void showSetting(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_setting.SetActive (true);

		MarketControl.closeList.Add(new MarketControl.CloseFunc (p_setting, closeSetting));
		SdkContorl.ShowInterstitial ();
		TRPlatform.HideIcon ();
	}

	public void closeSetting(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_setting.SetActive (false);
		showAdIcon ();
	}

	public void showOffer(){
		Debug.Log ("showOffer!");
		if(TRPlatform.HasOffer ()){
			TRPlatform.StatisticsCustomEvent ("积分墙点击");
			TRPlatform.ShowOffer ();
		}
	}

	public void showMoreGame(){
		Debug.Log ("showMoreGame!");
		if(TRPlatform.HasMore ()){
			TRPlatform.StatisticsCustomEvent ("更多游戏点击");
			TRPlatform.ShowMore ();
		}
	}
			

	public void callBackTime(string time){
		t_cdTime.text = time;
	}
	public void callBackTimeUp(){
		b_freeGems.color = Color.white;
		i_timeBack.SetActive (false);
	}
	public void showCountTime(){
		// Darkens the free-gem button to 25% grey while the cooldown text is shown; callBackTimeUp
		// restores white.
		b_freeGems.color = new Color (0.25f, 0.25f, 0.25f);
		i_timeBack.SetActive (true);
	}

	public void click_freeGems(){
		MarketControl.instance.clickVideo (2);
	}

	/// <summary>
	/// Start does not run again on reactivation, so init is not repeated. OnDisable stopped the
	/// countdowns, though, so they are restarted here when their gifts are still active.
	/// </summary>
	public void resumeLobby()
	{
		this.gameObject.SetActive (true);
		if(GameBean.showXinshouLibaoState == 0)
		{
			StartCoroutine(cutXinshouLibaoTime ());
		}
		if(GameBean.showTehuiLibaoState == 1)
		{
			StartCoroutine(cutTehuiLibaoTime ());
		}

		showAdIcon ();

		SdkContorl.ShowInterstitial ();
	}

	//判断是否需要定位在上一次大厅的位置
	public void setMapPoint(){
		if(isFirstInLobby) contentTransform.anchoredPosition = vec_recordContentPoint;
	}



	/// <summary>
	/// 将目标控件移至脚本所在对象中心处（Parent之内）
	/// </summary>
	public void CenterOnItem(RectTransform target)
	{
		// 脚本所在对象的位置，也就是这个控件的中心点位置
		Vector3 ScrollRectItemPos = GetWorldPointInWidget((scrollRect.transform as RectTransform), GetWidgetWorldPoint(target));
		Debug.Log("Item Anchor Pos In Scroll: " + ScrollRectItemPos);

		Vector3 ScrollContentOffestPos = GetWorldPointInWidget((scrollRect.transform as RectTransform), GetWidgetWorldPoint(viewPointTransform)) - ScrollRectItemPos;
		Debug.Log("Target Anchor Pos In Scroll: " + GetWorldPointInWidget((scrollRect.transform as RectTransform), GetWidgetWorldPoint(viewPointTransform)));
		
		//不加会先移动到中心再移动到目标位置，相当于选中
		ScrollContentOffestPos.z = 0;

		// 设置移动
		Vector2 ScrollContentTargetPos = new Vector2(
			ScrollContentOffestPos.x / (contentTransform.rect.width - viewPointTransform.rect.width),
			ScrollContentOffestPos.y / (contentTransform.rect.height - viewPointTransform.rect.height)
		);

		ScrollContentTargetPos = scrollRect.normalizedPosition - ScrollContentTargetPos;
		ScrollContentTargetPos.x = Mathf.Clamp01 (ScrollContentTargetPos.x);
		ScrollContentTargetPos.y = Mathf.Clamp01 (ScrollContentTargetPos.y);

		DOTween.To (() => scrollRect.normalizedPosition,
			x => scrollRect.normalizedPosition = x,
			ScrollContentTargetPos,
			moveSpeed);
	}

	/// <summary>
	/// 获取Widget上的基础位置（pivot为0.5时返回中心）,只是算出Widget的四个角坐标->(0.5 - Pivot) * Width / Height
	/// </summary>
	private Vector3 GetWidgetWorldPoint(RectTransform target)
	{
		// Moves from the pivot to the rect's center. Example: pivot (0,0) with size 100x50 adds
		// (50,25). localPosition is in parent space, so the parent transforms it to world space,
		// which requires a parent.
		var pivotDeltaOffest = new Vector3((0.5f - target.pivot.x) * target.rect.size.x, (0.5f - target.pivot.y) * target.rect.size.y, 0);
		var localPosition = target.localPosition + pivotDeltaOffest;
		return target.parent.TransformPoint(localPosition);
	}

	/// <summary>
	/// 计算物体坐标相对参考物体坐标位移
	/// </summary>
	private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
	{
		// Converts a world point into the given widget's local space, so both centers in
		// CenterOnItem are compared in the same frame.
		return target.InverseTransformPoint(worldPoint);
	}

	public void show5Star(){
		TipsManager.instance.clickPingjia ();
		// The rating button hides after one tap, but OnEnable shows it again while isRateGame
		// stays 0.
		b_5star.SetActive (false);
	}

	#region 活动功能

	public void showActivity(){
		ActivityMananger.instance.showActivity ();
		TRPlatform.StatisticsCustomEvent ("challenge_button_entry");
	}

	private void cutActivityTime()
	{
		// Each span is shown as total hours and minutes, so 1 day 3 h 5 min displays as "27:05".
		t_chongci_time_sdj.text = ((int)ActivityChongciManager.activityTime.TotalHours).ToString ("00") + ":" + ActivityChongciManager.activityTime.Minutes.ToString ("00");
		t_qiandao_time_sdj.text = ((int)ActivityMananger.activityEndTime.TotalHours).ToString ("00") + ":" + ActivityMananger.activityEndTime.Minutes.ToString ("00");
		t_libao_time_sdj.text = ((int)ActivityMananger.activityLibaoEndTime.TotalHours).ToString ("00") + ":" + ActivityMananger.activityLibaoEndTime.Minutes.ToString ("00");
		t_tiaozhan_sdj.text = ((int)ActivityMananger.activityTime.TotalHours).ToString ("00") + ":" + ActivityMananger.activityTime.Minutes.ToString ("00");
 
	}

	public void showWsjLibao(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		MarketControl.instance.showWSJLibao ();
	}
	#endregion
	/// <summary>
	/// Runs on every activation, including from resumeLobby, so the rating button, the red-packet
	/// button and the piggy display follow the current switch states each time the lobby reappears.
	/// </summary>
	void OnEnable()
	{
		if(GameBean.isRateGame == 0 && TRPlatform.getSwichState("showMarket")){
			b_5star.SetActive (true);
		}else{
			b_5star.SetActive (false);
		}

		if(TRPlatform.swichState ("miniprogram")) {
			m_hongbao.SetActive (true);
		} else {
			m_hongbao.SetActive (false);
		}
		updatePiggyUI ();
	} 
		
	/// <summary>
	/// The sprint button is always hidden. The activity gift shows only with fewer than 3 bought,
	/// time left before its end, and a begin span of zero or fewer days. Example: begin -0.5 days,
	/// 3600 s left and 1 bought shows it.
	/// </summary>
	private void initSdjButton(){
		if (AcitvityPackage.instance.canShowPackage) {
			b_childrenDay_libao.SetActive (true);
		} else {
			b_childrenDay_libao.SetActive (false);
		}

		b_chongci_sdj.SetActive (false);
		b_qiandao_sdj.SetActive (ActivityMananger.isOpenActivity == 1);
		b_tiaozhan_sdj.SetActive (ActivityMananger.isOpenActivity == 1);

		if (GameBean.isBuySDJLibao < 3 && ActivityMananger.activityLibaoEndTime.TotalSeconds > 0) {
			if (ActivityMananger.activityLibaoBeginTime.TotalDays <= 0) {
				b_libao_sdj.SetActive (true);
			} else {
				b_libao_sdj.SetActive (false);
			}

		} else {
			b_libao_sdj.SetActive (false);
		}
	}

	public void showSdjSign(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		TipsManager.instance.showSignSdj ();
	}

	public void showChongci(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
	}

	public void showSdjLibao(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		MarketControl.instance.showSDJLibao ();
	}

	public void showChildrenDay(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		AcitvityPackage.instance.showPackage ();
	}




	public void onClick_hongbao(){ 
		TRPlatform.openWeChat ();
	}
			
	#region 存钱罐功能

	public void hidePiggyIcon(){
		mPiggyIcon.GetComponent<Image> ().sprite = mPiggyEmpty;
		mPiggyIcon.SetActive (false);
		mPiggyShake.Stop ();
	}

	/// <summary>
	/// Starts from the empty sprite with no shake. Only a piggy bank that is not bought can turn
	/// full and shake, once the held gems reach its ceiling. Dictionary keys are one-based, so
	/// indexPiggy 0 reads key 1.
	/// </summary>
	public void runShake(){
		mPiggyIcon.GetComponent<Image> ().sprite = mPiggyEmpty;
		mPiggyShake.Stop ();
		if(GameBean.isBuyPiggy[GameBean.indexPiggy] == 0)
		{
			int ceiling = GameData.mPiggyBankDic [GameBean.indexPiggy+1].ceiling;
			if(GameBean.hadPiggyGems >= ceiling)
			{
				mPiggyIcon.GetComponent<Image> ().sprite = mPiggyFull;
				mPiggyShake.Play ();
			}else
			{
				mPiggyShake.Stop ();
			}
		}
	}

	public void onClick_showPiggy(){
		MarketControl.instance.showPiggyBank ();
	}

	#region 更新UI数据显示
	public void updatePiggyUI(){
		// Example: 150 gems with a ceiling of 300 gives a fill of 0.5 and the text "150/300";
		// Unity clamps fillAmount to 0..1, so gems above the ceiling show a full bar.
		float ceiling = (float)GameData.mPiggyBankDic [GameBean.indexPiggy+1].ceiling;
		mProcess.fillAmount = (float)GameBean.hadPiggyGems / ceiling;
		mProcessTxt.text = (GameBean.hadPiggyGems) + "/" + ceiling;
		runShake ();
	}
	#endregion

	#region debug
	public void debug_lvUp(){
		// Grants exactly the experience needed for the next level, so each tap raises the level by
		// one.
		GameBean.addPlayerExp(GameData.playerlvData.getNextLvExp(),true);
	}

	public void debug_unlockAllLevel(){
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		for(int i = 0; i < GameBean.shopBeans.Length; i++)
		{
			// Marks every shop as bought and all of its levels as three-star; the buildings on
			// screen are not redrawn by this method.
			GameBean.shopBeans [i].setShopState (1);
			GameBean.shopBeans[i].setLevelAll3Star ();
		}
	}

	public void showAwheel(){
		// Loads the wheel scene additively, so the lobby stays loaded under it.
		LoadLevel.loadSceneAdd (LoadLevel.SceneName.Awheel.ToString());
	}
	#endregion
	#endregion
}
