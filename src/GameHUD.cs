/*
 * Runs the HUD for one level. Start picks the chapter music, resets the per-level counters, shows
 * the gold target panel and starts the cutTime countdown coroutine. Income reaches the HUD through
 * setEarnGolds, which calls setStar to redraw the progress bar and store the star count in
 * starEndNum. When time runs out or isEnd is set, cutTime sends the guests away and starts
 * showEnd, where starEndNum decides win or fail and the flow splits into the activity end panel or
 * the normal results panel. isPauseGame is shared state: the countdown reads it, and the pause,
 * target and video-offer panels set it, while the static puaseGame/resumeGame delegates pass pause
 * and resume on to other components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Spine.Unity;

public class GameHUD : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake to the HUD that woke most recently; other scripts reach the HUD through
	/// this field.
	/// </summary>
	public static GameHUD instance;
	public Canvas mCanvas;							// 主画布
	public Camera mCamera;							// 主相机

	[HideInInspector]
	public bool isPauseGame = false;				// 游戏是否暂停
	/// <summary>
	/// Signature shared by the two static pause/resume hooks below.
	/// </summary>
	public delegate void _FuncWithNoArgs();
	/// <summary>
	/// Invoked by showPause, showTagert and showEnd. Being static, it outlives a scene reload,
	/// which is why Awake resets it to null.
	/// </summary>
	public static _FuncWithNoArgs puaseGame;
	/// <summary>
	/// Invoked by closePause and closeTagert; Awake resets it to null for the same reason as
	/// puaseGame.
	/// </summary>
	public static _FuncWithNoArgs resumeGame;
	[HideInInspector]
	public bool isEnd;

	public GameObject p_pause;						// 暂停界面
	public Text t_golds;							// 金币数量
	public Image i_timeProgress;					// 倒计时进度
	public Text t_cutTime;							// 倒计时剩余时间
	public Image i_guestProgress;					// 顾客进度
	public Text t_lastPeopleNum;					// 剩余顾客人数
	public Image i_progress;						// 升星进度
	public Image[] i_stars;							// 三颗星星UI
	/// <summary>
	/// Star effects, indexed in parallel with i_stars. setStar turns one off and on again to replay
	/// it when that star is first reached.
	/// </summary>
	public GameObject[] eff_stars;					

	/// <summary>
	/// Thresholds are fractions of data_targetGolds. With a target of 1000, one star needs 700 and
	/// two stars need 850; three stars need the full 1000.
	/// </summary>
	private float star1Percent = 0.7f;				// 一星达标百分比
	private float star2Percent = 0.85f;				// 二星达标百分比
	[HideInInspector]
	public int earnGolds;							// 游戏中挣到的金币
	[HideInInspector]
	public int tipGolds;							// 游戏中顾客给的小费
	[HideInInspector]
	public int exp;									// 游戏中获得的经验

	/// <summary>
	/// Remaining play time. It starts at data_openTime seconds, cutTime takes one second per tick
	/// and clamps it at zero, and the rewarded-video offer can add 30 seconds.
	/// </summary>
	private TimeSpan ts;							// 游戏时间
	/// <summary>
	/// Written by setStar as 0 to 3. In showEnd, any value above zero counts as a win, and a value
	/// of zero is also what allows the end-of-time video offer.
	/// </summary>
	private int starEndNum;							// 游戏结束时的星星数量
	/// <summary>
	/// Only updated while the gold value is above zero and below the one-star threshold, so it
	/// keeps the last such value. Example: target 1000 gives a threshold of 700; a value of 350
	/// gives 350/700*100 = 50.
	/// </summary>
	private int failPercent;						// 失败时当前金币占一星目标的百分比

	[HideInInspector]
	public bool isBurned = false;					// 游戏过程中是否有厨师被烧伤
	[HideInInspector]
	public bool isLoseAGuest = false;				// 游戏过程中是否有客人走掉

	public ParticleSystem eff_time;					

	public GameObject[] itemEffList;				// 游戏中所装备的道具列表

	public GameObject view_endButton;				// 结算界面的按钮的节点
	public GameObject b_share;						// 分享按钮
	public GameObject b_getFreeGems;				// 免费钻石按钮
	public GameObject i_alert;						// 最后20秒警告
	public GameObject mask_alert;					// 最后20秒警告的遮罩
	[HideInInspector]
	public List<GoldControl> goldsList = new List<GoldControl>();

	public Text t_exp_xp;							// 经验经度文字
	public Text t_lv;								// 等级文字
	public Image i_expLine;							// 经验条
	public GameObject eff_levelup;					// 升级特效
	public Transform pos_exp;

	[Space (10)]
	public Button b_retry;							// 重玩按钮

	/// <summary>
	/// Delay, in scaled seconds, between the start of showEnd and the normal results panel
	/// appearing.
	/// </summary>
	public float waitEndTime = 2f;					// 等待一段时间再弹出结算界面 

	[Space (10)]
	[Header ("结算界面")]
	public GameObject p_end;
	public GameObject view_win;						// 赢了的节点
	public GameObject view_fail;					// 输了得节点
	public SkeletonGraphic spine_star;				// 星星特效
	public SkeletonGraphic spine_laba_left;				// 左喇叭
	public SkeletonGraphic spine_laba_right;			// 右喇叭
	public ParticleSystem eff_piaodai;			// 漂带
	public Text t_complete;							// 完成文字，x关完成
	public Text t_shouyi;
	public Text t_xiaofei;
	public Text t_exp;
	public Text t_guestes;
	public Text t_allEarnings;	
	public Sprite spx_end_title_complete;			// 完成时的文字图片
	public Sprite spx_end_title_fail;				// 失败时的文字图片
	public Image i_end_title;						// 文字图片
	/// <summary>
	/// In both templates the single "x" is replaced by the 1-based level number, so level index 4
	/// shows as 5.
	/// </summary>
	private readonly string str_compelete_cn = "关卡 x 完成";
	private readonly string str_fail_cn = "关卡 x 失败";

	private bool debugWin;							// 测试
	/// <summary>
	/// Latch that makes the music speed-up and alert happen once on entering the last 20 seconds.
	/// finishVideoAddGuests clears it when 30 seconds are added back.
	/// </summary>
	private bool allMostEnd;//最后二十秒
	private bool isWin;								// 游戏是否胜利

	[Space (10)]
	public Transform ads_targetPos;							// 原生广告目标位置
	public RectTransform ads_pausePosition;					// 暂停界面位置

	[Space (10)]
	public GameObject p_playInterstitial;		// 弹出插屏

	[Space (10)]
	public Image p_tagert;						// 目标面板
	public Image i_tagertBack;					// 目标底板背景
	public Text t_tagertValue;					// 目标面板文字

	/// <summary>
	/// The target board starts at this Y, slides to 0, and slides back to this Y when it leaves.
	/// </summary>
	private int pos_tagertBackY = 550;			// 目标底板弹入位置

	[Space (10)]
	public GameObject p_activityEnd;				// 活动小游戏结束界面
	public SkeletonGraphic spine_activityEnd;		// 结束界面spine动画
	public Text t_targetTips;						// 界面上方文字说明
	public GameObject i_endLoseTips;				// 失败时的小提示
	public GameObject i_retryBack;					// 再来一次所需钻石面板
	public Image i_arrow;							// 小汽车进度箭头
	public SkeletonGraphic[] spine_levelList;		// 小汽车店铺显示列表
	public GameObject[] i_pointTaizi;				// 小汽车节点列表
	public Sprite[] spx_arrow;						// 小汽车箭头图片列表
	/// <summary>
	/// 0 means closeQuit simply hides the activity panel. 1 means the quit prompt was opened from
	/// the activity end panel, so closeQuit rebuilds that panel instead.
	/// </summary>
	private int actPanelState = 0;					// 退出界面状态，从结束界面再次打开
	private bool isActivityWin;						// 活动小游戏是否胜利
	public GameObject b_close;						// 关闭按钮
	public GameObject b_closeQuit;					// 再次确认退出时关闭按钮
	public GameObject b_quitActivity;				// 退出活动
	public GameObject b_continueActivity;			// 继续成功时的按钮
	public GameObject b_retryActivity;				// 再来一次失败时的按钮
	public GameObject i_quitTips;					// 退出提示
	/// <summary>
	/// Counts activity losses on this HUD instance. On every second loss the count resets to zero
	/// and showActivity is called.
	/// </summary>
	private int failCount;							// 失败计数

	[Space (10)]
	public GameObject p_showVideo;					// 展示门开启特效的面板
	public Text t_videoInfor;						// 展示门开启特效的面板文字
	public Image i_propIcon;						// 展示门开启特效的面板图标
	public Sprite[] spx_propIconList;				// 展示门开启特效的面板图标列表
	/// <summary>
	/// Set when the player declines the video offer. Once set, cutTime no longer calls showADVideo,
	/// and showADVideo does not open its panel.
	/// </summary>
	private bool isCancelUseProp;					// 跳过道具
	/// <summary>
	/// Chosen by showADVideo: 0 means the offer adds 30 seconds, 1 means it adds 3 guests.
	/// </summary>
	private int showLoseType;
	/// <summary>
	/// One-shot latch: once set, showADVideo returns at once, so the offer appears at most once per
	/// level.
	/// </summary>
	private bool lookVideoState;					// 点击过再来一次按钮

	[Space (10)]
	public GameObject view_debug;					// debug功能区

	/// <summary>
	/// Runs before Start, so other scripts' Start methods can already use GameHUD.instance.
	/// </summary>
	void Awake () {
		instance = this;
		puaseGame = null;
		resumeGame = null;
	}

	// Use this for initialization
	void Start () {
		MusicControl.instance.stopMusic ();
		// Chapters 0 to 5 map to bg_shop1 to bg_shop6. Any other chapter value leaves music
		// stopped after the stopMusic call above.
		switch (GameBean.select_chapter) {			// 暂停背景音乐，并且播放游戏背景音乐
		case 0:		// 饺子馆背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop1);
			break;
		case 1:		// 咖啡厅背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop2);
			break;
		case 2:		// 披萨店背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop3);
			break;
		case 3:		// 甜品店背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop4);
			break;
		case 4:		// 寿司屋背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop5);
			break;
		case 5:		// 汉堡店背景音乐
			MusicControl.instance.playMusic (MusicControl.musicName.bg_shop6);
			break;
		}
		// Example: 30 experience against a next-level requirement of 120 shows "30/120" and a bar
		// fill of 0.25. The level label adds 1 because playerLv counts from zero.
		t_exp_xp.text = GameBean.playerExp + "/" + GameData.playerlvData.getNextLvExp ();
		i_expLine.fillAmount = (float)GameBean.playerExp / (float)GameData.playerlvData.getNextLvExp ();
		t_lv.text = string.Empty + (GameBean.playerLv + 1);
		eff_levelup.SetActive (false);

		// Cleared again in OnDestroy, so the flag stays true only while this HUD exists.
		MarketControl.isInGame = true;
		isPauseGame = false;
		isEnd = false;
		isWin = false;
		isActivityWin = true;
		isBurned = false;
		isLoseAGuest = false;

		earnGolds = 0;					// 金币清零
		exp = 0;
		t_golds.text = earnGolds + string.Empty;	// 显示金币数量
		i_progress.fillAmount = 0;
		t_lastPeopleNum.text = GameManager.instance.data_guestMaxNum + string.Empty;	// 剩余顾客人数显示
		// Built from seconds only. For example, 150 becomes 2 minutes 30 seconds and is displayed
		// below as "02:30".
		ts = new TimeSpan (0, 0, GameManager.instance.data_openTime);
		
		p_pause.SetActive (false);
		p_end.SetActive (false);
		p_tagert.gameObject.SetActive (false);
		p_setting.SetActive (false);
		p_playInterstitial.SetActive (false);
		p_activityEnd.SetActive (false);
		setAlert (false);
		eff_piaodai.Stop ();
		t_targetTips.transform.parent.gameObject.SetActive (false);
		// Activity-mode setup. It shows the second line of the target tip text, which must contain
		// at least one newline. It names the shop skins "level1", "level2" and so on. It also
		// greys out and disables the normal retry button.
		if (ActivityMananger.isPlayActivityMode) {				// 游戏小游戏时初始化
			if (GameManager.gameType != -1) {
				t_targetTips.transform.parent.gameObject.SetActive (true);
				t_targetTips.text = ActivityMananger.str_targetTipe [GameManager.gameType].Split ('\n') [1];
			}
			for (int i = 0; i < spine_levelList.Length; i++) {
				spine_levelList [i].initialSkinName = "level" + (i + 1);
			}
			b_retry.interactable = false;
			b_retry.image.material = FrameworkInit.instance.mat_grey;
		}

		// Both handlers are removed in OnDestroy; without that, the static events would still call
		// into a destroyed HUD.
		MarketControl.updateHUD += updateHUD;
		MarketControl.updateLevelUpEff += updateLevelUp_Eff;

		for (int i = 0; i < eff_stars.Length; i++) {
			eff_stars [i].SetActive (false);
		}

		// itemEffList is indexed in parallel with selectPropList, so it needs at least as many
		// entries.
		for (int i = 0; i < PropManager.selectPropList.Length; i++) {
			if (PropManager.selectPropList [i]) {
				itemEffList [i].SetActive (true);
			} else {
				itemEffList [i].SetActive (false);
			}
		}
		// A value of 0 clears every star image, sets starEndNum to 0 and tweens the bar to empty.
		StartCoroutine (setStar (0, false));		// 星星进度刷新
		initDebug ();
		// showTagert sets isPauseGame, so the countdown started below waits until the target board
		// has closed.
		showTagert ();								// 显示金币目标面板
		t_cutTime.text = ts.Minutes.ToString ("00") + ":" + ts.Seconds.ToString ("00");			// 游戏倒计时时间显示
		// When prop 1 is selected, this effect plays, and cutTime also stops decrementing the
		// clock.
		if (PropManager.selectPropList [1]) {
			eff_time.Play ();
		} else {
			eff_time.Stop ();
		}
		StartCoroutine (cutTime ());
	}

	/// <summary>
	/// Handler for MarketControl.updateHUD. It refreshes the experience text, bar and level label
	/// in the same way Start does.
	/// </summary>
	public void updateHUD () {
		t_exp_xp.text = GameBean.playerExp + "/" + GameData.playerlvData.getNextLvExp ();
		i_expLine.fillAmount = (float)GameBean.playerExp / (float)GameData.playerlvData.getNextLvExp ();
		t_lv.text = string.Empty + (GameBean.playerLv + 1);

		float progress = (float)GameBean.playerExp / (float)GameData.playerlvData.getNextLvExp ();
		if (progress < i_expLine.fillAmount) {
			i_expLine.fillAmount = 0;
		}
	}

	/// <summary>
	/// Turning the object off before on restarts its effect even if it is still showing. The
	/// coroutine hides it again after 2 seconds.
	/// </summary>
	public void updateLevelUp_Eff () {
		eff_levelup.SetActive (false);
		eff_levelup.SetActive (true);
		StartCoroutine (closeLevelUpEff ());
	}

	IEnumerator closeLevelUpEff () {
		yield return new WaitForSeconds (2f);
		eff_levelup.SetActive (false);
	}

	void setAlert (bool isShow) {
		i_alert.SetActive (isShow);
		mask_alert.SetActive (isShow);
	}

	/// <summary>
	/// Unsubscribes the same two handlers that Start added.
	/// </summary>
	void OnDestroy () {
		MarketControl.isInGame = false;
		MarketControl.updateHUD -= updateHUD;
		MarketControl.updateLevelUpEff -= updateLevelUp_Eff;
	}

	/// <summary>
	/// Ticks once per second until time reaches zero or isEnd is set, then runs the end sequence
	/// after the loop.
	/// </summary>
	IEnumerator cutTime () {				// 倒计时
		while (true) {
			// Waits frame by frame while paused. End-of-frame waits keep running at timeScale 0,
			// so the loop resumes as soon as the flag clears.
			if (isPauseGame) {			// 被暂停
				while (isPauseGame) {
					yield return new WaitForEndOfFrame ();
				}
			}

			// Collect every remaining coin first, then leave the loop after half a second and run
			// the end sequence.
			if (isEnd) {				// 游戏结束
				foreach (GoldControl g in goldsList) {
					if (g) {
						g.getGolds ();
					}
				}
				yield return new WaitForSeconds (0.5f);
				break;
			}

			// This wait uses scaled time, so it stalls while Time.timeScale is 0.
			yield return new WaitForSeconds (1f);
			// With prop 1 selected, neither the decrement nor the zero check below runs, so only
			// isEnd can end the loop.
			if (!PropManager.selectPropList [1]) {
				// During a guide the clock is frozen, but the zero check at the bottom of the loop
				// still runs.
				if (!GuideManange.isDoGuide) {
					ts = ts.Add (new TimeSpan (0, 0, -1)) ;
					if (ts.TotalSeconds <= 0) {
						ts = new TimeSpan (0, 0, 0);
					}
					t_cutTime.text = ts.Minutes.ToString ("00") + ":" + ts.Seconds.ToString ("00");		// 显示时间在界面上
					i_timeProgress.fillAmount = (float)ts.TotalSeconds / (float)GameManager.instance.data_openTime;		// 刷新计时器显示

					// At zero, the video offer is tried once if the player has not declined it,
					// has not had it yet and has no star. continue skips the break. If the panel
					// opened, the next loop waits paused until the player either adds time or
					// declines, which sets isEnd. If no panel opened, lookVideoState is now set,
					// and the next tick breaks out of the loop.
					if (!isCancelUseProp && ts.TotalSeconds <= 0 && !lookVideoState && starEndNum < 1) {		// 计时结束，没有看广告，show广告
						showADVideo (0);
						continue;
					}

					// Applies to the last 20 seconds of the final minute. Each tick snaps the
					// label to red at scale 1.2, tweens it back to white at scale 1 over one
					// second, and plays a tick sound.
					if (ts.Minutes == 0 && ts.Seconds <= 20) {
						if (!allMostEnd) {
							allMostEnd = true;
							MusicControl.instance.setMusicSpeed (2f);
							setAlert (true);
						}
						t_cutTime.DOColor (Color.red, 0);
						((RectTransform)t_cutTime.transform).DOScale (1.2f, 0);
						t_cutTime.DOColor (Color.white, 1f);
						((RectTransform)t_cutTime.transform).DOScale (1f, 1f);
						MusicControl.instance.playSound (MusicControl.soundName.ui_lastCutTime);
					}
				}
				// Reached only at zero once the video offer has been skipped, declined or already
				// used.
				if (ts.TotalSeconds <= 0) {
					break;
				}
			}
		}

		// End sequence: time-up sound, normal music speed, guests leave, then after 2 seconds the
		// alert is hidden and showEnd starts.
		yield return new WaitForEndOfFrame ();
		MusicControl.instance.playSound (MusicControl.soundName.lev_time_up);
		MusicControl.instance.setMusicSpeed (1f);
		GuestManager.instance.guestsGoOut ();
		yield return new WaitForSeconds (2f);
		setAlert (false);
		StartCoroutine (showEnd ());
	}

	/// <summary>
	/// Shows max minus index after a one-second delay. Example: a maximum of 20 and index 5 shows
	/// 15 and tweens the guest bar to 0.75.
	/// </summary>
	public IEnumerator setLastPeople (int index) {				// 设置剩余顾客人数
		yield return new WaitForSeconds (1f);
		t_lastPeopleNum.text = (GameManager.instance.data_guestMaxNum - index) + string.Empty;
		i_guestProgress.DOFillAmount ((float)(GameManager.instance.data_guestMaxNum - index) / (float)GameManager.instance.data_guestMaxNum, 1f);
	}

	/// <summary>
	/// Example: num -30 with 50 in tips leaves tips at 20 and num at 0. num -80 with 50 in tips
	/// takes the tips to 0 and 30 from earnGolds, which is then floored at 0. The tip argument is
	/// added only after this deduction.
	/// </summary>
	public void setEarnGolds (int num, int tip = 0, int exp = 0) {		// 设置游戏中获得的金币、小费和经验
		if (num < 0 && tipGolds > 0) {
			if (tipGolds >= -num) {
				tipGolds += num;
				num = 0;
			} else {
				num += tipGolds;
				tipGolds = 0;
			}
		} 

		// The parameter exp hides the field of the same name, so the field is reached through
		// this.
		this.exp += exp;
		earnGolds += num;
		tipGolds += tip;
		if (earnGolds < 0) {
			earnGolds = 0;
		}
		t_golds.text = (earnGolds + tipGolds) + string.Empty;	// 显示金币数量

		// Stars are judged on earnGolds plus tipGolds together, not on base income alone.
		StartCoroutine (setStar (earnGolds + tipGolds, true));
	}

	/// <summary>
	/// Redraws the bar and stars for a gold value. Example: a target of 1000 and a value of 850
	/// fills the bar to 0.85 and gives two stars.
	/// </summary>
	IEnumerator setStar (float value, bool isDelay = false) {	// 设置进度条的显示
		yield return new WaitForEndOfFrame ();
		float fill = value / (float)GameManager.instance.data_targetGolds;
		bool isDown = false;
		if (value < i_progress.fillAmount) {
			isDown = true;
		}

		// Kills any fill tween still running, so the newest value is the one the bar settles on.
		i_progress.DOKill ();
		i_progress.DOFillAmount (fill, 0.3f);		// 进度条动画方式进行显示

		if (!isDown) {
			// Only the highest star reached is celebrated. Its effect and sound play only while
			// that star image is still hidden, so each star plays once as it is first reached.
			if (value >= GameManager.instance.data_targetGolds) {
				starEndNum = 3;
				if (!i_stars[2].gameObject.activeSelf) {
					eff_stars[2].SetActive (false);
					eff_stars[2].SetActive (true);
					MusicControl.instance.playSound (MusicControl.soundName.lev_star);
				}
			} else if (value >= GameManager.instance.data_targetGolds * star2Percent) {
				starEndNum = 2;
				if (!i_stars[1].gameObject.activeSelf) {
					eff_stars[1].SetActive (false);
					eff_stars[1].SetActive (true);
					MusicControl.instance.playSound (MusicControl.soundName.lev_star);
				}
			} else if (value >= GameManager.instance.data_targetGolds * star1Percent) {
				starEndNum = 1;
				if (!i_stars[0].gameObject.activeSelf) {
					eff_stars[0].SetActive (false);
					eff_stars[0].SetActive (true);
					MusicControl.instance.playSound (MusicControl.soundName.lev_star);
				}
			} 
		}
		// When isDelay is true, the star images appear 0.2 seconds after the effect starts.
		if (isDelay) {
			yield return new WaitForSeconds (0.2f);
		}
		// Each band shows the stars at and below it and hides the rest. starEndNum is reset to 0
		// only in the no-star band, because the bands above set it earlier in this method.
		if (value >= GameManager.instance.data_targetGolds) {						// 目前金币数量的星星显示
			for (int i = 0; i < i_stars.Length; i++) {
				i_stars [i].gameObject.SetActive (true);
			}
		} else if (value >= GameManager.instance.data_targetGolds * star2Percent) {
			for (int i = 0; i < i_stars.Length; i++) {
				if (i < 2) {
					i_stars [i].gameObject.SetActive (true);
				} else {
					i_stars [i].gameObject.SetActive (false);
				}
			}
		} else if (value >= GameManager.instance.data_targetGolds * star1Percent) {
			for (int i = 0; i < i_stars.Length; i++) {
				if (i < 1) {
					i_stars [i].gameObject.SetActive (true);
				} else {
					i_stars [i].gameObject.SetActive (false);
				}
			}
		} else {
			starEndNum = 0;
			for (int i = 0; i < i_stars.Length; i++) {
				i_stars [i].gameObject.SetActive (false);
			}
		}

		if (value > 0 && value < GameManager.instance.data_targetGolds * star1Percent) {
			failPercent = (int)(value / (GameManager.instance.data_targetGolds * star1Percent) * 100);
		}
	}

	/// <summary>
	/// Restores timeScale first, because the pause panel that calls this method sets it to 0.
	/// </summary>
	public void backToLobby () {		// 返回主菜单
		Time.timeScale = 1;
		// In activity mode the method opens the quit confirmation instead of leaving, and the
		// return skips the lobby flags below.
		if (ActivityMananger.isPlayActivityMode) {
			showActivityQuit ();
			p_pause.SetActive (false);
			return;
		} else {
			MusicControl.instance.setMusicSpeed (1f);
			LoadLevel.loadSceneLoadingHUD (LoadLevel.SceneName.Lobby.ToString (),LoadLevel.SceneName.ShopInforHUD.ToString());
		}
		ShopInforControl.isOpenUpgrade = true;
		TRPlatform.HideNative ();
	}

	/// <summary>
	/// timeScale 0 also freezes every scaled wait and tween in this class. Registering in closeList
	/// lets the back key close the panel through Update.
	/// </summary>
	public void showPause () {			// 显示暂停面板
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		isPauseGame = true;	// 游戏暂停
		p_pause.SetActive (true);
		Time.timeScale = 0;
		MusicControl.instance.pauseMusic ();
		MarketControl.closeList.Add(new MarketControl.CloseFunc(p_pause, closePause));		// 暂停面板关闭列表添加



		if (puaseGame != null) {
			puaseGame ();
		}
		showNative ();
	}

	/// <summary>
	/// Reverses showPause: clears the flag, restores timeScale and music, and fires resumeGame.
	/// </summary>
	public void closePause () {					// 暂停面板关闭
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		isPauseGame = false;
		p_pause.SetActive (false);
		Time.timeScale = 1;
		MusicControl.instance.resamePlayMusic ();
		if (resumeGame != null) {
			resumeGame ();
		}
		TRPlatform.HideNative ();
	}

	/// <summary>
	/// The scene name is "Game" followed by the 1-based chapter, so chapter 2 reloads "Game3" with
	/// the HUD scene.
	/// </summary>
	public void retry () {						// 重玩
		if (FrameworkInit.isAdMode) {
			TRPlatform.ShowInterstitialVideoAD (ADPlatform.PAGE_RESTART);
		}

		Time.timeScale = 1;
		MusicControl.instance.setMusicSpeed (1f);
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		LoadLevel.loadSceneLoadingHUD (LoadLevel.SceneName.Game.ToString () + (GameBean.select_chapter + 1), LoadLevel.SceneName.GameHUD.ToString ());
		TRPlatform.HideNative ();
	}

	[Space (10)]
	public GameObject p_setting;				// 设置界面

	/// <summary>
	/// Registering in closeList lets the back key call closeSetting.
	/// </summary>
	public void showSetting () {				// 打开设置界面
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_setting.SetActive (true);
		MarketControl.closeList.Add(new MarketControl.CloseFunc(p_setting, closeSetting));		// 设置面板关闭列表添加
	}

	public void closeSetting () {				// 关闭设置界面
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_setting.SetActive (false);
	}

	/**
	 显示结算界面
	 */
	public void showAwardsBox () {
		// Opens the next level when this run earned at least one star on a level that had none and
		// the level index is below 39.
		if (starEndNum > 0 && GameBean.getShopBean ().getLevelStar () == 0 && GameBean.select_level < 39) {			// 满足特定条件开放下一关
			ShopInforControl.isOpenNewLevel = true;
		}
		// Collects the upgrades still locked at the current open progress. Example: progress 4 and
		// an item unlocking at 5. If setLevelStar below raises progress to 5, the item is added to
		// the new-items list.
		List<ShopUpgradeData> list = new List<ShopUpgradeData> ();												// 可解锁升级项目
		for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++) {
			ShopUpgradeData data = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
			if (data.unlockLevel > GameBean.getShopBean ().getOpenProgress ()) {
				list.Add (data);
			}
		}
		GameBean.getShopBean ().setLevelStar (starEndNum);			// 店铺升级
		for (int i = 0; i < list.Count; i++) {
			ShopUpgradeData data = list [i];
			if (data.unlockLevel <= GameBean.getShopBean ().getOpenProgress ()) {
				GameBean.upgradeItemNewList.Add (data.key, data.key);
			}
		}
		GameBean.saveUpgradeItemNewList (); 

		// First offer of this pack: once open progress reaches 3, the state moves from -1 to 0 and
		// the expiry is set 30 hours ahead.
		if (GameBean.showXinshouLibaoState == -1 && GameBean.getShopBean ().getOpenProgress () >= 3) {			// 开关新手礼包显示很满足条件时，播放新手礼包动画
			GameBean.showXinshouLibaoState = 0;
			GameBean.xinshouLibaoTime = DateTime.Now.AddHours (30);
			ShopInforControl.isShowXinshou = true;
			GameBean.saveXinshouLibao ();
		}

		// Reports the shop's three-star count to the achievement task that matches the chapter,
		// for chapters 0 to 5 only.
		switch (GameBean.select_chapter) {
		case 0:
			TaskShop.updateAchievementTask ("task_27", GameBean.getShopBean ().get3StarCount ());
			break;
		case 1:
			TaskShop.updateAchievementTask ("task_28", GameBean.getShopBean ().get3StarCount ());
			break;
		case 2:
			TaskShop.updateAchievementTask ("task_29", GameBean.getShopBean ().get3StarCount ());
			break;
		case 3:
			TaskShop.updateAchievementTask ("task_65", GameBean.getShopBean ().get3StarCount ());
			break;
		case 4:
			TaskShop.updateAchievementTask ("task_68", GameBean.getShopBean ().get3StarCount ());
			break;
		case 5:
			TaskShop.updateAchievementTask ("task_77", GameBean.getShopBean ().get3StarCount ());
			break;
		}

		GameBean.saveGameData ();				// 保存结算数据
	}
	
	/// <summary>
	/// Called when time runs out, from the debug buttons, or after isEnd makes cutTime finish. It
	/// always consumes one use of each selected prop and then splits into the activity flow or the
	/// normal results flow.
	/// </summary>
	public IEnumerator showEnd () {				// 游戏结束时，显示结算界面
		isEnd = true;
		if (puaseGame != null) {
			puaseGame ();
		}
		
		SdkContorl.ShowInterstitial ();
		
		// Any star means a normal win; isWin stays false otherwise, because Start cleared it.
		if (starEndNum > 0) {
			isWin = true;												// 是否游戏胜利
		}

		for (int i = 0; i < PropManager.selectPropList.Length; i++) {	// 每关游戏结束后，道具次数减1
			if (PropManager.selectPropList [i]) {
				GameBean.playerProp [i]--;
			}
		}

		if (ActivityMananger.isPlayActivityMode) {						// 是否为限时小游戏
			if (starEndNum > 0) {
				isActivityWin = true;
			} else {
				isActivityWin = false;
			}
			
			// For these two activity types every guest must be served. Example: a maximum of 20
			// and 18 served is a loss even with stars.
			if (GameManager.gameType == (int)ActivityMananger.gameType.needs || GameManager.gameType == (int)ActivityMananger.gameType.time) {
				if (GameManager.instance.data_guestMaxNum - GameManager.guestCount > 0) {
					isActivityWin = false;
				}
			} 

			if (isActivityWin) {									// 播放活动游戏的时的音效
				MusicControl.instance.playSound (MusicControl.soundName.lev_win2);
				MusicControl.instance.playSound (MusicControl.soundName.lev_win);
			} else {
				MusicControl.instance.playSound (MusicControl.soundName.lev_fail);
			}

			showActivityEnd ();										// 显示活动游戏
		} else {

			if (isWin) {											// 胜利的音效
				eff_piaodai.Play ();
				MusicControl.instance.playSound (MusicControl.soundName.lev_win2);

			}

			if (GameBean.isRateGame == 0 && GameBean.shopBeans [0].level_stars [7] > 0) {
				GameBean.rate_playLevelCount--;
			}

			// Scaled wait, so it would stall if timeScale were 0.
			yield return new WaitForSeconds (waitEndTime);

			// Labels are zeroed before the staggered count-ups, which start 0.3 seconds apart from
			// 0 to 1.2 seconds.
			p_end.SetActive (true);		// 显示结算界面
			view_endButton.SetActive (false);
			showShareIcon ();
			view_win.SetActive (false);
			view_fail.SetActive (false);
			t_shouyi.text = "0";
			t_xiaofei.text = "0";
			t_exp.text = "0";
			t_guestes.text = "0/" + GameManager.instance.data_guestMaxNum;
			t_allEarnings.text = "0";

			MusicControl.instance.stopMusic ();

			MyTools.DOTweenTextNumberDelay (t_shouyi, 0, earnGolds, 1f, 0f);
			MyTools.DOTweenTextNumberDelay (t_xiaofei, 0, tipGolds, 1f, 0.3f);
			MyTools.DOTweenTextNumberDelay (t_exp, 0, exp, 1f, 0.6f);
			MyTools.DOTweenTextNumberDelay_StrRight (t_guestes, 0, GameManager.guestCount, 1f, 0.9f, "/" + GameManager.instance.data_guestMaxNum, Ease.OutExpo);
			// The total is read back from t_golds, which setEarnGolds last wrote as earnGolds plus
			// tipGolds.
			MyTools.DOTweenTextNumberDelay (t_allEarnings, 0, int.Parse (t_golds.text), 1f, 1.2f);	// 播放数字变化动画效果

			GameBean.addPlayerGolds (earnGolds + tipGolds);				// 增加玩家总金币并且保存

			if (isWin) {												// 显示本次游戏获得的奖励
				SdkContorl.ShowInterstitial (ADPlatform.PAGE_SUCCESS);
				ActivityChongciManager.updateChongciProgress (3, 1);
				TaskShop.updateAchievementTask ("task_79", 1);

				TRPlatform.StatisticsFinishLevel ((GameBean.select_chapter + 1) + "_" + (GameBean.select_level + 1));
				TRPlatform.CustomEventLevelSuccess ("level_" + (GameBean.select_chapter + 1) + "_" + (GameBean.select_level + 1), starEndNum, GameManager.instance.data_guestMaxNum - GameManager.guestCount, GameBean.getShopBean ().getLevelCompleteValue ());

				t_complete.text = str_compelete_cn.Replace ("x", (GameBean.select_level + 1) + string.Empty);
				spine_star.gameObject.SetActive (true);
				spine_laba_left.gameObject.SetActive (true);
				spine_laba_right.gameObject.SetActive (true);
				i_end_title.sprite = spx_end_title_complete;

				spine_laba_left.AnimationState.SetAnimation (0, "start", false);
				spine_laba_left.AnimationState.AddAnimation (0, "idle", true, 0);
				spine_laba_right.AnimationState.SetAnimation (0, "start", false);
				spine_laba_right.AnimationState.AddAnimation (0, "idle", true, 0);
				spine_star.AnimationState.SetAnimation (0, "star" + starEndNum, false);			// 播放获得星没数量的动画
				// The win branch saves the level result in showAwardsBox and shows the buttons
				// only once the star animation completes. Each run of showEnd adds one more
				// handler for both events.
				spine_star.AnimationState.Complete += trackEntry => {
					showAwardsBox ();
					view_endButton.SetActive (true);
				};
				spine_star.AnimationState.Event += (trackEntry, e) => {
					if (e.Data.Name == "sound1") {
						MusicControl.instance.playSound (MusicControl.soundName.lev_star);
					}
					if (e.Data.Name == "sound2") {
						MusicControl.instance.playSound (MusicControl.soundName.lev_star);
					}
					if (e.Data.Name == "sound3") {
						MusicControl.instance.playSound (MusicControl.soundName.lev_star);
					}
				};

				TaskShop.updateAchievementTask ("task_9", tipGolds);
				TaskShop.updateAchievementTask ("task_71", earnGolds + tipGolds);

				view_win.SetActive (true);
				MusicControl.instance.playSound (MusicControl.soundName.lev_win);

				
			} else {
				TRPlatform.StatisticsFailLevel ((GameBean.select_chapter + 1) + "_" + (GameBean.select_level + 1));
				TRPlatform.CustomEventLevelFail ("level_" + (GameBean.select_chapter + 1) + "_" + (GameBean.select_level + 1), GameManager.instance.data_guestMaxNum - GameManager.guestCount, failPercent);
				t_complete.text = str_fail_cn.Replace ("x", (GameBean.select_level + 1) + string.Empty);

				i_end_title.sprite = spx_end_title_fail;
				spine_star.gameObject.SetActive (false);
				spine_laba_left.gameObject.SetActive (false);
				spine_laba_right.gameObject.SetActive (false);
				view_fail.SetActive (true);

				MusicControl.instance.playSound (MusicControl.soundName.lev_fail);

				// On a zero-star fail with the pack state at 0, Random.Range(0, 100) < 50 gives
				// roughly a 50% chance of showing the pack.
				if (GameBean.showXinshouLibaoState == 0 && starEndNum == 0) {
					ShopInforControl.isShowXinshou = UnityEngine.Random.Range (0, 100) < 50;
				}
				
				
				b_share.SetActive (false);
				b_getFreeGems.SetActive (false);
				view_endButton.SetActive (true);
			}

			// One-time offer: the first finish below three stars while the state is still -1 opens
			// it with an 11-hour timer.
			if (starEndNum < 3 && !GameBean.isFirstShowChaozhi && GameBean.showChaozhiLibaoState == -1) {
				GameBean.showChaozhiLibaoState = 0;
				GameBean.chaozhiLibaoTime = DateTime.Now.AddHours (11);
				GameBean.isFirstShowChaozhi = true;
				MarketControl.instance.doCutChaozhiLibaoTime ();
				MarketControl.instance.showChaozhiLibao ();
				GameBean.saveChaozhiLibao ();
			}


			// Full guest count increments the chapter tasks. Otherwise some of the same tasks are
			// reported with a third argument of true.
			if (GameManager.guestCount >= GameManager.instance.data_guestMaxNum) {
				TaskShop.updateChapterTask ("0_2", 1);
				TaskShop.updateChapterTask ("0_28", 1);
				TaskShop.updateChapterTask ("1_2", 1);
				TaskShop.updateChapterTask ("1_25", 1);
				TaskShop.updateChapterTask ("2_15", 1);
				TaskShop.updateChapterTask ("3_15", 1);
				TaskShop.updateChapterTask ("4_15", 1);
				TaskShop.updateChapterTask ("5_15", 1);
				TaskShop.updateChapterTask ("2_18", 1);
				TaskShop.updateChapterTask ("3_18", 1);
				TaskShop.updateChapterTask ("4_18", 1); 
				TaskShop.updateChapterTask ("5_18", 1);
			} else {
				TaskShop.updateChapterTask ("0_28", 1, true);
				TaskShop.updateChapterTask ("1_25", 1, true);
				TaskShop.updateChapterTask ("2_15", 1, true);
				TaskShop.updateChapterTask ("3_15", 1, true);
				TaskShop.updateChapterTask ("4_15", 1, true); 
				TaskShop.updateChapterTask ("5_15", 1, true);
			}

			// Increments only when the tip count exactly equals the maximum number of guests.
			if (GameManager.guestTipCount == GameManager.instance.data_guestMaxNum) {
				TaskShop.updateChapterTask ("0_5", 1);
				TaskShop.updateChapterTask ("1_5", 1);
				TaskShop.updateChapterTask ("2_21", 1);
				TaskShop.updateChapterTask ("3_21", 1);
				TaskShop.updateChapterTask ("4_21", 1);
				TaskShop.updateChapterTask ("5_21", 1);
			}

			// task_38 and task_84 receive a third argument of true when a chef was burned or a
			// guest left, and are called without it otherwise.
			if (isBurned) {
				TaskShop.updateAchievementTask ("task_38", 1, true);
			} else {
				TaskShop.updateAchievementTask ("task_38", 1);
			}

			if (isLoseAGuest) {
				TaskShop.updateAchievementTask ("task_84", 1, true);
			} else {
				TaskShop.updateAchievementTask ("task_84", 1);
			}

			ShopInforControl.isShowAds = true;
			GameBean.saveGameData ();
		}
	}

	/// <summary>
	/// With a pause-page native ad available, it is shown at a 420x280 size scaled to the screen,
	/// and the pause panel is offset left to make room. Otherwise an interstitial is requested and
	/// the panel stays centred.
	/// </summary>
	void showNative () {											
		if (FrameworkInit.isAdMode && TRPlatform.HasNative (ADPlatform.PAGE_PAUSE)) {
			SdkContorl.ShowNativeOnGameEnd (mCanvas.transform, mCamera, ads_targetPos.position, (int)(420 * FrameworkInit.screenScaleWidth), (int)(280 * FrameworkInit.screenScaleHeight), ADPlatform.PAGE_PAUSE);
			ads_pausePosition.anchoredPosition = new Vector2 (-320, -52);
		} else {
			SdkContorl.ShowInterstitial (ADPlatform.PAGE_PAUSE);
			ads_pausePosition.anchoredPosition = new Vector2 (0, -52);
		}
	}

	/// <summary>
	/// The share button is always hidden. The free-gems button needs the incentive_ad switch on,
	/// the watch count below its maximum and a reward ad ready.
	/// </summary>
	public void showShareIcon () {								// 是否显示结束界面分享按钮
		if (TRPlatform.getSwichState ("incentive_ad") && GameBean.watchVideoWinNum < GameBean.watchVideoWinMax && TRPlatform.HasRewardAd (ADPlatform.PAGE_FREE)) {
			b_getFreeGems.SetActive (true);
		} else {
			b_getFreeGems.SetActive (false);
		}
		b_share.SetActive (false);
	}

	public void goToUpgrade () {									// 跳转到升级界面
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		LoadLevel.loadSceneLoadingHUD (LoadLevel.SceneName.Lobby.ToString (), LoadLevel.SceneName.ShopInforHUD.ToString ());
		TRPlatform.HideNative ();
		ShopInforControl.isOpenUpgrade = true;
	}
	
	/// <summary>
	/// After a win the ad counter goes up, and an interstitial shows on every second win. Example:
	/// the counter goes from 1 to 2, the ad shows and the counter resets to 0. After a loss the
	/// interstitial is requested each time in ad mode.
	/// </summary>
	public void contineGame () {									// 跳转到店铺界面
		if (isWin) {
			GameBean.adTimes++;
			if (GameBean.adTimes >= 2 && FrameworkInit.isAdMode) {
				TRPlatform.ShowInterstitialVideoAD (ADPlatform.PAGE_SUCCESS);
				GameBean.adTimes = 0;
			}
			GameBean.saveADShowTimes ();
		} else {
			if (FrameworkInit.isAdMode) {
				TRPlatform.ShowInterstitialVideoAD (ADPlatform.PAGE_FAIL);
			}
		}

		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		LoadLevel.loadSceneLoadingHUD (LoadLevel.SceneName.Lobby.ToString (), LoadLevel.SceneName.ShopInforHUD.ToString ());
		ShopInforControl.isOpenUpgrade = true;
		TRPlatform.HideNative ();
		MusicControl.instance.playMusic (MusicControl.musicName.bg_lobby);
	}

	public void click_share () {
		StartCoroutine (SdkContorl.ShowShare ());
	}

	public void showGetFreeGemsPanel () {							// 点击赢钻石
		click_getFreeGems ();
	}

	public void closeGetFreeGemsPanel () {							// 获得钻石成功并且关闭界面
		p_playInterstitial.SetActive (false);
		b_getFreeGems.SetActive (false);
	}

	/// <summary>
	/// Clearing earlier FinishWatchVideo handlers first means only CallBackWatchVideo runs when
	/// this ad finishes.
	/// </summary>
	public void click_getFreeGems () {
		TRPlatform.cleanFinishWatchVideo ();
		TRPlatform.FinishWatchVideo += CallBackWatchVideo;
		TRPlatform.ShowRewardAd (ADPlatform.PAGE_FREE);
	}

	void judgeShowGet2Golds () {									// 判断是否可以获得钻石
		if (FrameworkInit.isAdMode) {
			GameBean.openGetDoubleGoldsNum--;
			if (GameBean.openGetDoubleGoldsNum <= 0) {
				GameBean.openGetDoubleGoldsNum = UnityEngine.Random.Range (GameBean.noWatchVideoNumMin, GameBean.noWatchVideoNumMax);
			}
			GameBean.saveWatchVideoNum ();
		}
	}

	/// <summary>
	/// Runs when the reward ad finishes: it hides the offer, counts and persists the watch, grants
	/// one gem and saves the player data.
	/// </summary>
	public void CallBackWatchVideo () {
		closeGetFreeGemsPanel ();
		b_getFreeGems.SetActive (false);
		GameBean.watchVideoWinNum++;
		PlayerPrefs.SetInt ("watchVideoWinNum", GameBean.watchVideoWinNum);
		int rewardGems = 1;
		int[][] list = new int[1][];
		list [0] = new int[3]{1, 1, 1};
		GetResControl.instance.setDate (list);
		GameBean.addPlayerGems (rewardGems);
		GameBean.savePlayerData ();
	}

	void Update () {

		// The back key is ignored during guides, loading, the target board and the results panel.
		if (GuideManange.isDoGuide || LoadingHUDControl.instance || p_tagert.gameObject.activeSelf || p_end.activeSelf) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Backspace) || Input.GetKeyDown (KeyCode.Escape)) {
			// Walks closeList from the top down and removes entries whose object is destroyed or
			// inactive, stopping early if the list empties.
			for (int i = MarketControl.closeList.Count - 1; i >= 0; i--) {
				if (MarketControl.closeList[i].obj && MarketControl.closeList[i].obj.activeInHierarchy) {
				
				} else {
					MarketControl.closeList.RemoveAt (i);
				}

				if (MarketControl.closeList.Count == 0) {
					break;
				}
			}

			// With nothing left to close, the back key opens the pause panel. Otherwise it closes
			// the topmost active window and removes it. Example: [pause (inactive), settings
			// (active)] loses the pause entry, and then the settings panel is closed.
			if (MarketControl.closeList.Count == 0) {
				showPause ();
			} else {
				while (true) {
					if (MarketControl.closeList[MarketControl.closeList.Count - 1].obj && MarketControl.closeList[MarketControl.closeList.Count - 1].obj.activeInHierarchy) {
						MarketControl.closeList[MarketControl.closeList.Count - 1].closeWindow();
						MarketControl.closeList.RemoveAt (MarketControl.closeList.Count - 1);
						break;
					}
					MarketControl.closeList.RemoveAt (MarketControl.closeList.Count - 1);
					if (MarketControl.closeList.Count == 0) {
						break;
					}
				}
			}
		}
	}

	void OnApplicationFocus (bool focus) {
		// Auto-pauses on focus loss, except on Windows, in debug builds, during guides, and while
		// the target board or end screens are up.
		if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor && !FrameworkInit.instance.isDebug && !focus && !p_tagert.gameObject.activeSelf && !p_end.activeSelf && !GuideManange.isDoGuide && !isEnd) {
			showPause ();
		}
	}

	/**
	 显示目标面板
	 */
	public void showTagert () {
		// Pausing here holds the countdown until closeTagert runs at the end of waitTagert.
		isPauseGame = true;
		
		if (puaseGame != null) {
			puaseGame ();
		}
		p_tagert.gameObject.SetActive (true);
		// The overlay fades to two-thirds alpha, while the board drops from pos_tagertBackY to 0
		// with an overshoot ease.
		p_tagert.DOFade (0.6666f, 0.5f);
		t_tagertValue.text = GameManager.instance.data_targetGolds + string.Empty;
		i_tagertBack.rectTransform.anchoredPosition = new Vector2 (0, pos_tagertBackY);
		StartCoroutine (playTargetSound ());
		i_tagertBack.rectTransform.DOAnchorPosY (0, 1f).SetEase (Ease.OutBack).OnComplete (() => {
			StartCoroutine (waitTagert ());
		});
	}

	IEnumerator playTargetSound () {
		yield return new WaitForSeconds (0.2f);
		MusicControl.instance.playSound (MusicControl.soundName.lev_target);
	}

	public void closeTagert () {
		isPauseGame = false;
		p_tagert.gameObject.SetActive (false);
		
		if (resumeGame != null) {
			resumeGame ();
		}
	}

	/// <summary>
	/// After 2 seconds the board slides back up and closes on completion, which resumes play. The
	/// overlay fade runs at the same time, and its completion advances guide indices and may start
	/// a shop guide step.
	/// </summary>
	IEnumerator waitTagert () {
		yield return new WaitForSeconds (2f);
		i_tagertBack.rectTransform.DOAnchorPosY (pos_tagertBackY, 1f).SetEase (Ease.InBack).OnComplete (() => {
			closeTagert ();
		});
		p_tagert.DOFade (0, 1f).OnComplete (() => {
			// Indexes 32 to 38 jump to 39, and 40 to 41 jump to 42, before the chapter 0 level
			// checks below compare against them.
			if (GuideManange.guideIndex > 31 && GuideManange.guideIndex <= 38) {
				GuideManange.guideIndex = 39;
			}
			if (GuideManange.guideIndex > 39 && GuideManange.guideIndex <= 41) {
				GuideManange.guideIndex = 42;
			}

			if (!ActivityMananger.isPlayActivityMode) {
				if (GameBean.select_chapter == 0) {													// 第1个店铺新手引导
					if (GameBean.select_level == 4 && GuideManange.guideIndex == 31) {
						StartCoroutine (GuideShop1.instance.doGuideStep ());
					} else if (GameBean.select_level == 8 && GuideManange.guideIndex == 39) {
						StartCoroutine (GuideShop1.instance.doGuideStep ());
					} else if (GameBean.select_level == 13 && GuideManange.guideIndex == 42) {
						StartCoroutine (GuideShop1.instance.doGuideStep ());
					} else if (GameBean.select_level == 16 && GuideManange.guideIndex == 43) {
						StartCoroutine (GuideShop1.instance.doGuideStep ());
					} else if (GameBean.select_level == 23 && GuideManange.guideIndex == 46) {
						StartCoroutine (GuideShop1.instance.doGuideStep ());
					}
				} else if (GameBean.select_chapter == 1) {											// 第2个店铺新手引导
					if (GuideManange.guide2Index == 0 && GameBean.select_level == 0) {
						StartCoroutine (GuideShop2.instance.doGuideStep ());
					} else if (GuideManange.guide2Index == 5 && GameBean.select_level == 9) {
						StartCoroutine (GuideShop2.instance.doGuideStep ());
					} else {
						Shop2MakeFoodManager.instance.guide_camera.SetActive (false);
					}
				} else if (GameBean.select_chapter == 2) {											// 第3个店铺新手引导
					if (GuideManange.guide3Index == 0 && GameBean.select_level == 0) {
						StartCoroutine (GuideShop3.instance.doGuideStep ());
					} else if (GuideManange.guide3Index == 10 && GameBean.select_level == 3) {
						StartCoroutine (GuideShop3.instance.doGuideStep ());
					} else if (GuideManange.guide3Index == 15 && GameBean.select_level == 8) {
						StartCoroutine (GuideShop3.instance.doGuideStep ());
					} else if (GuideManange.guide3Index == 21 && GameBean.select_level == 14) {
						StartCoroutine (GuideShop3.instance.doGuideStep ());
					} else {
						Shop3MakeFoodManager.instance.guide_camera.SetActive (false);
					}
				} else if (GameBean.select_chapter == 3) {											// 第4个店铺新手引导
					// Chapters 3 to 5 switch the guide camera on first and switch it off again
					// when no guide step starts.
					Shop4MakeFoodManager.instance.guide_camera.SetActive (true);
					if (GuideManange.guide4Index == 0 && GameBean.select_level == 0) {
						StartCoroutine (GuideShop4.instance.doGuideStep ());
					} else if (GuideManange.guide4Index == 10 && GameBean.select_level == 4) {
						StartCoroutine (GuideShop4.instance.doGuideStep ());
					} else if (GuideManange.guide4Index == 18 && GameBean.select_level == 10) {
						StartCoroutine (GuideShop4.instance.doGuideStep ());
					} else {
						Shop4MakeFoodManager.instance.guide_camera.SetActive (false);
					}
				} else if (GameBean.select_chapter == 4) {											// 第5个店铺新手引导
					Shop5MakeFoodManager.instance.guide_camera.SetActive (true);
					if (GuideManange.guide5Index == 0 && GameBean.select_level == 0) {
						StartCoroutine (GuideShop5.instance.doGuideStep ());
					} else if (GuideManange.guide5Index == 13 && GameBean.select_level == 5) {
						StartCoroutine (GuideShop5.instance.doGuideStep ());
					} else if (GuideManange.guide5Index == 16 && GameBean.select_level == 10) {
						StartCoroutine (GuideShop5.instance.doGuideStep ());
					} else if (GuideManange.guide5Index == 25 && GameBean.select_level == 24) {
						StartCoroutine (GuideShop5.instance.doGuideStep ());
					} else {
						Shop5MakeFoodManager.instance.guide_camera.SetActive (false);
					}
				} else if (GameBean.select_chapter == 5) {											// 第6个店铺新手引导
					Shop6MakeFoodManager.instance.guide_camera.SetActive (true);
					if (GuideManange.guide6Index == 0 && GameBean.select_level == 0) {
						StartCoroutine (GuideShop6.instance.doGuideStep ());
					} else if (GuideManange.guide6Index == 2 && GameBean.select_level == 6) {
						StartCoroutine (GuideShop6.instance.doGuideStep ());
					} else if (GuideManange.guide6Index == 10 && GameBean.select_level == 10) {
						StartCoroutine (GuideShop6.instance.doGuideStep ());
					} else if (GuideManange.guide6Index == 14 && GameBean.select_level == 12) {
						StartCoroutine (GuideShop6.instance.doGuideStep ());
					} else if (GuideManange.guide6Index == 19 && GameBean.select_level == 18) {
						StartCoroutine (GuideShop6.instance.doGuideStep ());
					} else {
						Shop6MakeFoodManager.instance.guide_camera.SetActive (false);
					}
				}
			}
		});
	}

	/// <summary>
	/// Setting isEnd makes cutTime's next check run its end branch, which leads to showEnd.
	/// </summary>
	public void endActivity () {
		isEnd = true;
		isActivityWin = false;
	}

	/// <summary>
	/// Resets every activity button before choosing the win or lose layout. In debug builds the
	/// result comes from debugWin.
	/// </summary>
	void showActivityEnd () {
		p_activityEnd.SetActive (true);
		i_arrow.gameObject.SetActive (false);
		spine_activityEnd.gameObject.SetActive (true);
		b_close.SetActive (true);
		b_quitActivity.SetActive (false);
		b_closeQuit.SetActive (false);
		i_quitTips.SetActive (false);
		b_continueActivity.SetActive (false);
		b_retryActivity.SetActive (false);
		i_endLoseTips.SetActive (false);

		string eventStr = "dw_level_" + (ActivityMananger.progress_chapter + 1) + "_" + (ActivityMananger.progress_level + 1);

		if (FrameworkInit.instance.isDebug) {
			isActivityWin = debugWin;
		}

		if (ActivityMananger.isJoinGame == 0) {
			ActivityMananger.isJoinGame = 1;
			Debug.Log ("dw_gamejoin " + ActivitySignManager.signDay + " day");
			TRPlatform.StatisticsCustomEvent ("dw_gamejoin");
		}
		if (isActivityWin) {																// 胜利游戏的情况
			TRPlatform.CustomEventLevelSuccess (eventStr, starEndNum, GameManager.instance.data_guestMaxNum - GameManager.guestCount);
			spine_activityEnd.AnimationState.SetAnimation (0, "win", true);
			eff_piaodai.Play ();
			// The level index is advanced before setLevelState, so the arrow points at the next
			// shop.
			ActivityMananger.progress_level++;
			b_continueActivity.SetActive (true);
			ActivityChongciManager.updateChongciProgress (3, 1);
		} else {																			// 失败游戏的情况
			failCount++;
			if (failCount >= 2) {
				failCount = 0;
				ActivityMananger.instance.showActivity ();
			}
			TRPlatform.CustomEventLevelFail (eventStr, GameManager.instance.data_guestMaxNum - GameManager.guestCount, failPercent);
			spine_activityEnd.AnimationState.SetAnimation (0, "lose", true);
			i_endLoseTips.SetActive (true);
			// At level 0 the retry is free, matching retry_activity, so the gem-cost panel is
			// hidden.
			if (ActivityMananger.progress_level == 0) {
				i_retryBack.SetActive (false);
			} else {
				i_retryBack.SetActive (true);
			}
			b_retryActivity.SetActive (true);

			ActivitySdjLibaoManager.loseCount++;
		}

		setLevelState (ActivityMananger.progress_level, isActivityWin);

		ActivityMananger.saveActivityData ();
		GameBean.savePlayerData ();
	}

	/// <summary>
	/// A win, an ended chapter, or an activity in state 2 leaves at once. State 1 opens the quit
	/// prompt with actPanelState 1, so closeQuit returns to this panel.
	/// </summary>
	public void closeActivityEnd () {
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		if (isActivityWin) {
			actPanelState = 0;
			quitActivity (false);
		} else if (ActivityMananger.isEndThisChapter) {
			quitActivity (false);
		} else if (ActivityMananger.isOpenActivity == 1) {
			actPanelState = 1;
			showActivityQuit ();
		} else if (ActivityMananger.isOpenActivity == 2) {
			quitActivity (false);
		}
	}

	/// <summary>
	/// Example: with level 2, shop 2 plays "select", shops 0 and 1 play "idle2" and shops 3 and up
	/// play "idle1". The current shop turns grey only on a loss that is not a quit.
	/// </summary>
	void setLevelState (int level, bool isWin, bool isQuit = false) {	// 设置小汽车进度条情况
		for (int i = 0; i < spine_levelList.Length; i++) {
			spine_levelList [i].material = FrameworkInit.instance.mat_spine;
			Transform trf = spine_levelList [i].transform;
			if (level == i) {
				spine_levelList [i].AnimationState.SetAnimation (0, "select", true);
				if (!isWin && !isQuit) {
					spine_levelList [i].material = FrameworkInit.instance.mat_grey;
				}
			} else {
				if (level < i) {
					spine_levelList [i].AnimationState.SetAnimation (0, "idle1", true);
				} else if (level > i) {
					spine_levelList [i].AnimationState.SetAnimation (0, "idle2", true);
				}
			}
		}

		i_arrow.gameObject.SetActive (true);
		// Past the fifth shop the arrow is hidden, and the award state moves from 0 to 1.
		if (level > 4) {
			i_arrow.gameObject.SetActive (false);
			if (ActivityMananger.getAwardeState () == 0) {
				ActivityMananger.setAwardeState (1);
			}
		} else {
			// A win puts the arrow at the current level's node; otherwise it goes back to node 0.
			if (isWin) {
				i_arrow.sprite = spx_arrow [0];
				i_arrow.transform.localPosition = new Vector3 (i_pointTaizi [level].transform.localPosition.x, i_arrow.transform.localPosition.y, 0);
			} else {
				i_arrow.sprite = spx_arrow [1];
				i_arrow.transform.localPosition = new Vector3 (i_pointTaizi [0].transform.localPosition.x, i_arrow.transform.localPosition.y, 0);
			}
		}
	}

	/// <summary>
	/// The retry costs 20 gems except at level 0. With too few gems, the not-enough prompt opens
	/// instead.
	/// </summary>
	public void retry_activity () {
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		if (ActivityMananger.isEndThisChapter) {
			TipsManager.instance.showTipes ("本店铺挑战时间已到！请挑战下一个店铺！");
		} else if (ActivityMananger.isOpenActivity == 1) {					// 重新挑战时钻石扣除20
			if (ActivityMananger.progress_level == 0) {
				ActivityMananger.instance.showActivityLevelInfor ();
			} else if (GameBean.playerGems >= 20) {
				GameBean.addPlayerGems (-20);
				ActivityMananger.instance.showActivityLevelInfor ();
				GameBean.savePlayerData ();
			} else {
				MarketControl.instance.showNotEnough (1);
			}
		} else if (ActivityMananger.isOpenActivity == 2) {
			TipsManager.instance.showTipes ("活动时间已到！请退出当前界面！");
		}
	}

	public void continueActicity () {
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		if (ActivityMananger.isEndThisChapter) {
			TipsManager.instance.showTipes ("本店铺挑战时间已到！请挑战下一个店铺！");
		} else if (ActivityMananger.isOpenActivity == 1) {					// 继续挑战
			// With award state 1, reached when the level passes 4 in setLevelState, continuing
			// leaves the activity instead of opening the next level.
			if (ActivityMananger.getAwardeState () == 1) {
				quitActivity (false);
			} else {
				ActivityMananger.gameHudState = 0;
				ActivityMananger.instance.showActivityLevelInfor ();
			}
		} else if (ActivityMananger.isOpenActivity == 2) {
			TipsManager.instance.showTipes ("活动时间已到！请退出当前界面！");
		}
	}

	/// <summary>
	/// Reuses the end panel as a quit prompt. The level state is drawn with isQuit true, so the
	/// current shop is not greyed.
	/// </summary>
	public void showActivityQuit () {
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		p_activityEnd.SetActive (true);
		spine_activityEnd.gameObject.SetActive (false);
		i_quitTips.SetActive (true);
		i_endLoseTips.SetActive (false);
		b_close.SetActive (false);
		b_quitActivity.SetActive (true);
		b_closeQuit.SetActive (true);
		b_continueActivity.SetActive (false);
		b_retryActivity.SetActive (false);
		setLevelState (ActivityMananger.progress_level, false, true);
	}

	public void closeQuit () {
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		if (actPanelState == 0) {
			p_activityEnd.SetActive (false);
		} else if (actPanelState == 1) {
			showActivityEnd ();
		}
		// backToLobby set timeScale to 1 and hid the pause panel, so both are restored here when
		// the game was paused.
		if (isPauseGame) {
			Time.timeScale = 0;
			p_pause.SetActive (true);
		}
	}

	/// <summary>
	/// Leaving turns activity mode off and reports the time since challenge_time. Passing true also
	/// resets the level progress to 0 and saves it.
	/// </summary>
	public void quitActivity (bool isResetLevelProgress) {
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		ActivityMananger.isPlayActivityMode = false;
		ActivityMananger.isAutoShowActivityPanel = true;
		Time.timeScale = 1;
		LoadLevel.loadSceneLoadingHUD (LoadLevel.SceneName.Lobby.ToString (), null);
		TRPlatform.CustomEventChallengeTime (DateTime.Now - ActivityMananger.challenge_time);
		TRPlatform.HideNative ();
	
		if (isResetLevelProgress) {
			ActivityMananger.gameHudState = 1;
			ActivityMananger.progress_level = 0;
			ActivityMananger.saveActivityData ();
		}

	}

	/// <summary>
	/// Reward callback for the video offer: it resumes play and clears isEnd. The countdown loop,
	/// still waiting in its pause check, then carries on.
	/// </summary>
	public void finishVideoAddGuests () {
		isPauseGame = false;
		Time.timeScale = 1;
		p_showVideo.SetActive (false);
		isEnd = false;
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);

		if (showLoseType == 0) {
			// After 30 seconds are added, the last-20-seconds latch, alert and music speed are
			// reset so they can fire again.
			ts = ts.Add (new TimeSpan (0, 0, 30));
			allMostEnd = false;
			setAlert (false);
			MusicControl.instance.setMusicSpeed (1f);
		} else if (showLoseType == 1) {
			GuestManager.instance.addGuestsNum (3);
			GuestManager.instance.setGuestNumUI ();
		}
	}

	/// <summary>
	/// Delayed update of the remaining-guest label only; unlike the other setLastPeople, it leaves
	/// the guest bar unchanged.
	/// </summary>
	public IEnumerator setLastPeople (int index, float time = 1f) {
		yield return new WaitForSeconds (time);
		t_lastPeopleNum.text = (GameManager.instance.data_guestMaxNum - index) + string.Empty;
	}

	public void showADVideo (int type) {
		if (!TRPlatform.getSwichState ("incentive_ad")) {
			lookVideoState = true;
			return;
		}
		if (lookVideoState) {
			return;
		}

		// With the ad switch off or no reward ad available, the offer is marked as used, so the
		// timer does not keep trying to show it every tick.
		if (!TRPlatform.HasRewardAd (ADPlatform.PAGE_RELIVE)) {
			// 没有激励性广告不显示，或者到达激励性次数上限，不显示，防止无限弹出
			lookVideoState = true;
			return;
		}

		// The latch is set before the panel opens, so the offer never repeats this level even if
		// it is ignored.
		lookVideoState = true;
		showLoseType = type;
		
		
		// The panel opens and pauses the countdown only when the player has not declined and holds
		// no star.
		if (!isCancelUseProp && starEndNum < 1) {
			isPauseGame = true;
			p_showVideo.SetActive (true);
		}

		if (showLoseType == 0) {
			i_propIcon.sprite = spx_propIconList [0];
			t_videoInfor.text = "加 30 秒？";
		} else if (showLoseType == 1) {
			i_propIcon.sprite = spx_propIconList [1];
			t_videoInfor.text = "加 3 个顾客？";
		}
	}

	/// <summary>
	/// Clearing earlier handlers first means only finishVideoAddGuests runs when this ad finishes.
	/// </summary>
	public void OnClick_PlayerVideoAddGuests () {
		if (showLoseType == 0) {
			TRPlatform.StatisticsCustomEvent ("激励性广告点击添加时间");
		} else if(showLoseType == 1){
			TRPlatform.StatisticsCustomEvent ("激励性广告点击添加客人");
		}
		TRPlatform.cleanFinishWatchVideo ();
		TRPlatform.FinishWatchVideo += finishVideoAddGuests;
		TRPlatform.ShowRewardAd (ADPlatform.PAGE_RELIVE);	
	}



	/// <summary>
	/// Declining sets isEnd, so cutTime's next pass through its loop takes the end branch and runs
	/// showEnd.
	/// </summary>
	public void OnClick_noLookVideo () {
		isCancelUseProp = true;
		isPauseGame = false;
		Time.timeScale = 1;
		p_showVideo.SetActive (false);
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		isEnd = true;
		
		
		
		if (ActivityMananger.isPlayActivityMode) {
			isActivityWin = false;
		} else {
			isWin = false;
		}
	}

	private void initDebug () {
		if (FrameworkInit.instance.isDebug) {
			view_debug.SetActive (true);
			
			
		} else {
			view_debug.SetActive (false);
		}
	}

	/// <summary>
	/// StopAllCoroutines also stops cutTime. Adding the full target then forcing three stars gives
	/// a three-star win when showEnd runs.
	/// </summary>
	public void debug_endWin () {
		debugWin = true;
		StopAllCoroutines ();
		setEarnGolds (GameManager.instance.data_targetGolds, 0);
		starEndNum = 3;
		StartCoroutine (showEnd ());
	}

	/// <summary>
	/// Ends with whatever starEndNum the current gold total gave, after stopping the countdown.
	/// </summary>
	public void debug_endFail () {
		debugWin = false;
		StopAllCoroutines ();
		StartCoroutine (showEnd ());
	}
}
