/*
 * Runs the shop canvas, its pop-up panels (market tabs, not-enough-currency prompts, Libao offers,
 * quit prompt) and the countdown timers that feed other UI through static delegates. Each show
 * method turns MarktingCanvas on and activates its panel, and most push a CloseFunc onto the
 * static closeList; Update pops that list when Escape or Backspace is pressed. Close methods hide
 * the canvas only when no other panel under it is still active. Coroutines read deadlines from
 * GameBean once a second and send the formatted time through _updateFreeGemTimeSend,
 * _updateLibaoTimeSend and update7DayPackage, so every subscriber, MarketItemControl included,
 * refreshes in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketControl : MonoBehaviour {

	public delegate void _FuncWithNoArgs();
	public delegate void _FuncWithString(string time);
	public delegate void _FuncWithStringEx(string time, TimeSpan remaining);

	/// <summary>
	/// Static, so any object can subscribe without a reference; updateHUD is raised by updateUI and
	/// when the 7-day countdown ends.
	/// </summary>
	public static event _FuncWithNoArgs updateHUD;
	public static event _FuncWithNoArgs updateLevelUpEff;

	/// <summary>
	/// Set in Awake, so the last MarketControl to wake is the one other classes reach.
	/// </summary>
	public static MarketControl instance;
	/// <summary>
	/// Free-gem cooldown hooks: _updateFreeShow fires while a cooldown runs, _updateFreeGemTimeSend
	/// carries the hh:mm:ss text each second, and _updateFreeGemTime fires when the cooldown ends.
	/// Start subscribes this object's handlers and OnDestroy removes them.
	/// </summary>
	public static _FuncWithNoArgs _updateFreeGemTime;
	public static _FuncWithString _updateFreeGemTimeSend;
	public static _FuncWithNoArgs _updateFreeShow;
	/// <summary>
	/// Receives the Libao countdown text from cutChaozhiLibaoTime; nothing in this class subscribes
	/// to it.
	/// </summary>
	public static _FuncWithString _updateLibaoTimeSend;

	private void Awake(){
		instance = this;
	}

	public GameObject MarktingCanvas;

	public GameObject p_ui;
	public Toggle tog_gold;
	public Toggle tog_gem;
	public Toggle tog_giftBag;
	public GameObject i_gold_icon1;
	public GameObject i_gold_icon2;
	public GameObject i_gem_icon1;
	public GameObject i_gem_icon2;
	public GameObject i_giftBag_icon1;
	public GameObject i_giftBag_icon2;
	public GameObject p_gold;
	public GameObject p_gem;
	public GameObject p_gift;
	public GameObject p_market;
	public GameObject p_getres;
	public GameObject p_wsj_libao;
	public GameObject p_sdj_libao;
	public GameObject p_7dayPackage;


	public GameObject i_gemsLight;
	public GameObject p_gemItem_0;
	public GridLayoutGroup grid_gems;

	[Space(10)]
	public GameObject p_notEnoughCoins;

	[Space(10)]
	public GameObject p_notEnoughGems;
	[SerializeField]
	private int videoCdTime = 5;
	public Image b_getFreeGem;
	public Text t_getFreeGemCdTime;

	public GameObject p_xinshoulibao;
	public GameObject p_xianshitehui;
	public MarketTeHuiControl p_chaozhilibao;

	public GameObject p_quitGame;
	/// <summary>
	/// While true, Update ignores the back keys; Start resets it to false.
	/// </summary>
	public static bool isInGame = false;

	[Space(10)]
	public GameObject i_noadsInfor;
	public Image m_noADProcessImg;
	public Text m_noADProcessTxt;
	public Text m_noADMaxTxt;

	void Start() {
		// Activating the canvas once before hiding it lets components under it run Awake and
		// OnEnable, so they are initialised before any panel is first shown.
		MarktingCanvas.SetActive(true);
		MarktingCanvas.SetActive(false);
		p_market.SetActive(false);
		p_notEnoughCoins.SetActive(false);
		p_xinshoulibao.SetActive(false);
		p_xianshitehui.SetActive(false);
		p_getres.SetActive(false);
		p_ui.SetActive(false);
		p_quitGame.SetActive(false);
		p_chaozhilibao.gameObject.SetActive(false);

		// The tab handlers ignore the false call a toggle makes when it turns off, so only the tab
		// being turned on changes the panels.
		tog_gold.onValueChanged.AddListener(clickGoldTable);
		tog_gem.onValueChanged.AddListener(clickGemTable);
		tog_giftBag.onValueChanged.AddListener(clickGiftBagTable);

		isInGame = false;

		_updateFreeGemTime += callBackTimeUp;
		_updateFreeGemTimeSend += callBackTime;
		_updateFreeShow += showCountTime;

	}

	/// <summary>
	/// Removes the same handlers Start added; the delegates are static and would otherwise keep
	/// pointing at this object after it is destroyed.
	/// </summary>
	void OnDestroy() {
		_updateFreeGemTime -= callBackTimeUp;
		_updateFreeGemTimeSend -= callBackTime;
		_updateFreeShow -= showCountTime;
	}

	/// <summary>
	/// Shared stack of open pop-ups across every MarketControl; show methods push, Update prunes
	/// and pops. Close methods never remove their own entry, so a window closed by a button stays
	/// here until Update finds its object inactive.
	/// </summary>
	public static List<CloseFunc> closeList = new List<CloseFunc>();
	/// <summary>
	/// Pairs a panel with the method that closes it; closeWindow runs that method at most once
	/// because it clears the delegate afterwards.
	/// </summary>
	public class CloseFunc {
		public GameObject obj;
		public _FuncWithNoArgs closeW;
		public CloseFunc(GameObject obj, _FuncWithNoArgs func) {
			this.obj = obj;
			this.closeW += func;
		}

		public void closeWindow() {
			if (closeW != null) {
				closeW();
			}
			closeW = null;
		}
	}


	public static void updateUI() {
		if (updateHUD != null) {
			updateHUD();
		}
	}

	public static void updateLevelUp_Eff() {
		if (updateLevelUpEff != null) {
			updateLevelUpEff();
		}
	}

	/// <summary>
	/// index 0 opens the gold tab, 1 the gem tab and any other value the gift tab. It also lays out
	/// the gem grid when the incentive_ad switch is off, refreshes the no-ad info and registers the
	/// market with closeList.
	/// </summary>
	public void showMarket(int index) {
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		MarktingCanvas.SetActive(true);
		p_market.SetActive(true);
		if (!TRPlatform.getSwichState("incentive_ad")) {
			StartCoroutine(logicShowGemsChild());
		}
		TRPlatform.StatisticsCustomEvent("商城进入次数");

		closeNoadsInfor();

		// Turning the toggle off first makes the following true assignment a real change, so
		// onValueChanged fires and the panels refresh even if that tab was already on.
		if (index == 0) {
			tog_gold.isOn = false;
			tog_gold.isOn = true;
		} else if (index == 1) {
			tog_gem.isOn = false;
			tog_gem.isOn = true;
			// Only the gem tab counts toward clickShopTodayCount.
			GameBean.clickShopTodayCount++;
		} else {
			tog_giftBag.isOn = false;
			tog_giftBag.isOn = true;
		}
		p_notEnoughCoins.SetActive(false);
		p_notEnoughGems.SetActive(false);

		closeList.Add(new CloseFunc(p_market, closeMarket));
		TRPlatform.HideIcon();

	}

	/// <summary>
	/// Lays the gem grid out for one frame with i_gemsLight and p_gemItem_0 hidden, then disables
	/// the GridLayoutGroup so positions stay fixed when the light is shown again; a layout group
	/// skips inactive children, so item 0 takes no cell.
	/// </summary>
	IEnumerator logicShowGemsChild() {
		i_gemsLight.SetActive(false);
		p_gemItem_0.SetActive(false);
		grid_gems.enabled = true;
		yield return new WaitForEndOfFrame();
		grid_gems.enabled = false;
		i_gemsLight.SetActive(true);
		
	}

	/// <summary>
	/// The canvas stays on when p_xinshoulibao or p_xianshitehui is still showing, since they share
	/// it.
	/// </summary>
	public void closeMarket() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		if(!p_xinshoulibao.activeSelf && !p_xianshitehui.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		p_market.SetActive(false);
		SdkContorl.ShowInterstitial(ADPlatform.PAGE_SHOP);
		if(LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}

	/// <summary>
	/// Each tab handler shows one content panel and swaps the icon pairs: icon1 on and icon2 off
	/// for the selected tab, the reverse for the other two.
	/// </summary>
	void clickGoldTable(bool check) {
		if (!check) {
			return;
		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_gold.SetActive(true);
		p_gem.SetActive(false);
		p_gift.SetActive(false);
		i_gold_icon1.SetActive(true);
		i_gold_icon2.SetActive(false);
		i_gem_icon1.SetActive(false);
		i_gem_icon2.SetActive(true);
		i_giftBag_icon1.SetActive(false);
		i_giftBag_icon2.SetActive(true);
	}

	void clickGemTable(bool check) {
		if (!check) {
			return;
		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_gold.SetActive(false);
		p_gem.SetActive(true);
		p_gift.SetActive(false);
		i_gold_icon1.SetActive(false);
		i_gold_icon2.SetActive(true);
		i_gem_icon1.SetActive(true);
		i_gem_icon2.SetActive(false);
		i_giftBag_icon1.SetActive(false);
		i_giftBag_icon2.SetActive(true);
	}

	void clickGiftBagTable(bool check) {
		if (!check) {
			return;
		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_gold.SetActive(false);
		p_gem.SetActive(false);
		p_gift.SetActive(true);
		i_gold_icon1.SetActive(false);
		i_gold_icon2.SetActive(true);
		i_gem_icon1.SetActive(false);
		i_gem_icon2.SetActive(true);
		i_giftBag_icon1.SetActive(true);
		i_giftBag_icon2.SetActive(false);
	}

	/// <summary>
	/// Does nothing once isBuyWSJLibao is 1. Unlike most show methods it pushes nothing onto
	/// closeList, so the back keys do not close this panel.
	/// </summary>
	public void showWSJLibao() {
		if (GameBean.isBuyWSJLibao == 1) {
			return;
		}
		MarktingCanvas.SetActive(true);
		p_wsj_libao.SetActive(true);
	}

	public void closeWSJLibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		MarktingCanvas.SetActive(false);
		p_wsj_libao.SetActive(false);
	}

	public void showSDJLibao() {
		closeList.Add(new CloseFunc(p_sdj_libao, closeSDJLibao));
		MarktingCanvas.SetActive(true);
		p_sdj_libao.SetActive(true);
		if (ActivitySdjLibaoManager.instance) {
			ActivitySdjLibaoManager.instance.init();
		}
	}

	/// <summary>
	/// Waits 0.2 seconds after the SDJ panel closes before asking ActivityMananger to show the next
	/// activity.
	/// </summary>
	IEnumerator showNext2() {
		yield return new WaitForSeconds(0.2f);
		ActivityMananger.instance.showActivity();
	}

	public void closeSDJLibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		MarktingCanvas.SetActive(false);
		p_sdj_libao.SetActive(false);
		StartCoroutine(showNext2());
	}

	/// <summary>
	/// priceType 0 shows the coin prompt; any other value logs a statistics event and shows the gem
	/// prompt. Both register onClick_CloseNotEnough with closeList.
	/// </summary>
	public void showNotEnough(int priceType) {
		MarktingCanvas.SetActive(true);
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);

		if (priceType == 0) {
			p_notEnoughCoins.SetActive(true);
			closeList.Add(new CloseFunc(p_notEnoughCoins, onClick_CloseNotEnough));
		} else {
			TRPlatform.StatisticsCustomEvent("钻石不足提示界面弹出");
			p_notEnoughGems.SetActive(true);
			closeList.Add(new CloseFunc(p_notEnoughGems, onClick_CloseNotEnough));
		}

		TRPlatform.HideIcon();
	}

	/// <summary>
	/// Hides both prompts, whichever was shown; the canvas is kept when the market or
	/// p_xianshitehui is open under them.
	/// </summary>
	public void onClick_CloseNotEnough() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		if(!p_market.activeSelf && !p_xianshitehui.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		p_notEnoughCoins.SetActive(false);
		p_notEnoughGems.SetActive(false);
		if(LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}

	/// <summary>
	/// Logs the source, then opens the gem tab; showMarket itself hides the not-enough prompts.
	/// </summary>
	public void onClick_showMarketGems() {
		TRPlatform.StatisticsCustomEvent("钻石不足界面进入钻石商城");
		showMarket(1);
	}

	public void callBackTime(string time) {
		t_getFreeGemCdTime.text = time;
	}

	/// <summary>
	/// Restores the button to full colour and hides the countdown text; showCountTime reverses
	/// this, dimming the button to 25% grey.
	/// </summary>
	public void callBackTimeUp() {
		b_getFreeGem.color = Color.white;
		t_getFreeGemCdTime.gameObject.SetActive(false);
	}

	public void showCountTime() {
		b_getFreeGem.color = new Color(0.25f, 0.25f, 0.25f);
		t_getFreeGemCdTime.gameObject.SetActive(true);
	}

	public void showXinshoulibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		MarktingCanvas.SetActive(true);
		p_xinshoulibao.SetActive(true);
		closeList.Add(new CloseFunc(p_xinshoulibao, closeXinshoulibao));
		TRPlatform.HideIcon();
	}

	public void closeXinshoulibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_xinshoulibao.SetActive(false);
		if (!p_market.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		SdkContorl.ShowInterstitial(ADPlatform.PAGE_CLOSE);
		if (LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}

	public void closeXinshoulibao2() {
		closeXinshoulibao();
	}

	public void showXianshitehui() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		MarktingCanvas.SetActive(true);
		p_xianshitehui.SetActive(true);
		closeList.Add(new CloseFunc(p_xianshitehui, closeXianshitehui));
		TRPlatform.HideIcon();
	}

	public void closeXianshitehui() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_xianshitehui.SetActive(false);
		if (!p_market.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		SdkContorl.ShowInterstitial(ADPlatform.PAGE_CLOSE);
		if (LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}

	public void showChaozhiLibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		MarktingCanvas.SetActive(true);
		p_chaozhilibao.showMarketTeHuiLibao();
		closeList.Add(new CloseFunc(p_chaozhilibao.gameObject, closeChaozhiLibao));
		TRPlatform.HideIcon();
	}

	public void closeChaozhiLibao() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_chaozhilibao.close();
		if (!p_market.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		SdkContorl.ShowInterstitial(ADPlatform.PAGE_CLOSE);
		if (LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}

	public void closeChaozhiLibao2() {
		closeChaozhiLibao();
	}

	/// <summary>
	/// Starts the free-gem flow; passing false only shows a running cooldown and never grants gems.
	/// </summary>
	public void doCountFreeGemTime(bool isAddGems = true) {
		StartCoroutine(cutFreeGemsCdTime(isAddGems));
	}

	/// <summary>
	/// While the cooldown runs, this only displays it: each second it raises _updateFreeShow and
	/// sends the remaining time, e.g. 90 seconds left gives 00:01:30. Otherwise, with isAddGems, it
	/// grants 1 to 3 gems (Range excludes 4), sets adCdTime to now plus videoCdTime minutes, saves,
	/// and counts that cooldown down the same way. Both loops test the span taken before the wait,
	/// so they stop one second after the last sent value reached zero, then raise
	/// _updateFreeGemTime.
	/// </summary>
	IEnumerator cutFreeGemsCdTime(bool isAddGems) {
		if ((GameBean.adCdTime - System.DateTime.Now).TotalSeconds > 0) {
			while (true) {
				TimeSpan sp = GameBean.adCdTime - System.DateTime.Now;
				if (_updateFreeShow != null) _updateFreeShow();
				// Hours is the 0 to 23 hour component, unlike the TotalHours used in
				// cutChaozhiLibaoTime.
				if (_updateFreeGemTimeSend != null) _updateFreeGemTimeSend(sp.Hours.ToString("00") + ":" + sp.Minutes.ToString("00") + ":" + sp.Seconds.ToString("00"));

				yield return new WaitForSeconds(1.0f);
				if (sp.TotalSeconds <= 0) {
					break;
				}
			}
			if (_updateFreeGemTime != null) _updateFreeGemTime();
		} else {
			if (isAddGems) {
				if (_updateFreeShow != null) _updateFreeShow();
				MusicControl.instance.playSound(MusicControl.soundName.ui_gem_add);
				int gems = UnityEngine.Random.Range(1, 4);
				int[][] datas = new int[][] { new int[] { 1, gems, 3 } };
				GetResControl.instance.setDate(datas);
				GameBean.addPlayerGems(gems, false);
				GameBean.adCdTime = System.DateTime.Now.AddMinutes(videoCdTime);
				GameBean.saveAdValuesData();
				while (true) {
					TimeSpan sp = GameBean.adCdTime - System.DateTime.Now;
					if (_updateFreeGemTimeSend != null) _updateFreeGemTimeSend(sp.Hours.ToString("00") + ":" + sp.Minutes.ToString("00") + ":" + sp.Seconds.ToString("00"));

					yield return new WaitForSeconds(1.0f);
					if (sp.TotalSeconds <= 0) {
						break;
					}
				}
				if (_updateFreeGemTime != null) _updateFreeGemTime();
			}
		}
	}

	/// <summary>
	/// type ===0 钻石不足界面进入
	/// type ===1 商城界面进入
	/// type ===2 主界面进入
	/// </summary>
	public void clickVideo(int type) {
		// The daily cap is checked first. Below it, the confirm prompt needs the incentive_ad
		// switch, an elapsed cooldown and a ready reward ad. type only picks which statistics
		// event is logged; values other than 0, 1 or 2 log none.
		if (GameBean.adOpenValues >= GameBean.adOpenMaxValues) {
			// gameLanguage 0 selects the Chinese tip and any other value the English one.
			string tip = GameBean.gameLanguage == 0 ? "今日次数已用完，请等待明天更新。" : "Times Finished! Please Wait for Tomorrow!";
			TipsManager.instance.showTipes(tip);
		} else {
			if (TRPlatform.getSwichState("incentive_ad") && (GameBean.adCdTime - System.DateTime.Now).TotalSeconds <= 0 &&
				TRPlatform.HasRewardAd(ADPlatform.PAGE_FREEDO)) {
				TipsManager.instance.showCnfirmPlayerVideo();
				if (type == 0) {
					TRPlatform.StatisticsCustomEvent("免费钻石点击_钻石不足界面进入");
				} else if (type == 1) {
					TRPlatform.StatisticsCustomEvent("免费钻石点击_商城界面进入");
				} else if (type == 2) {
					TRPlatform.StatisticsCustomEvent("免费钻石点击_主界面进入");
				}
			} else {
				string tip = GameBean.gameLanguage == 0 ? "视频或图片还没有准备好，请稍后再试。" : "The video is not ready, please try it later.";
				TipsManager.instance.showTipes(tip);
			}
		}
	}
	public void doCutChaozhiLibaoTime() {
		StartCoroutine(cutChaozhiLibaoTime());
	}
	/// <summary>
	/// Runs only while showChaozhiLibaoState is 0. Each second it sends the remaining time using
	/// whole TotalHours, so 26 hours 5 minutes shows as 26:05:00. Once the deadline has passed it
	/// sets the state to 1, hides the lobby button, saves and stops. The send comes before the
	/// check, so the last text is computed after the deadline.
	/// </summary>
	IEnumerator cutChaozhiLibaoTime() {
		if (GameBean.showChaozhiLibaoState == 0) {
			while (true) {
				TimeSpan temp = new TimeSpan(GameBean.chaozhiLibaoTime.Ticks - System.DateTime.Now.Ticks);
				if (_updateLibaoTimeSend != null) _updateLibaoTimeSend(((int)temp.TotalHours).ToString("00") + ":" + temp.Minutes.ToString("00") + ":" + temp.Seconds.ToString("00"));
				if (GameBean.chaozhiLibaoTime.Ticks < System.DateTime.Now.Ticks) {
					GameBean.showChaozhiLibaoState = 1;
					if(LobbyControl.instance) {
						LobbyControl.instance.b_chaozhiLibao.SetActive(false);
					}
					GameBean.saveChaozhiLibao();
					break;
				}
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	public void showQuitGame() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		TRPlatform.HideIcon();
		MarktingCanvas.SetActive(true);
		p_quitGame.SetActive(true);
		closeList.Add(new CloseFunc(p_quitGame, closeQuitGame));
	}

	/// <summary>
	/// Keeps the canvas if the market or either Libao panel under it is still active.
	/// </summary>
	public void closeQuitGame() {
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_quitGame.SetActive(false);
		if (!p_xinshoulibao.activeSelf && !p_xianshitehui.activeSelf && !p_market.activeSelf) {
			MarktingCanvas.SetActive(false);
		}
		if (LobbyControl.instance) {
			LobbyControl.instance.showAdIcon();
		}
	}


	public void quitGame() {
		Application.Quit();
	}

	/// <summary>
	/// Back keys are ignored during a guide, while a loading HUD exists, in game, or while the
	/// result or sign panel is up.
	/// </summary>
	void Update() {
		if (GuideManange.isDoGuide || LoadingHUDControl.instance || isInGame
			|| p_getres.activeSelf || TipsManager.instance.p_sign.activeSelf) {
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) {
			// First drops every entry whose panel was destroyed or is not active in the hierarchy;
			// after this pass every remaining entry is showing.
			for (int i = closeList.Count - 1; i >= 0; i--) {
				if (!(closeList[i].obj && closeList[i].obj.activeInHierarchy)) {
					closeList.RemoveAt(i);
				}
				if (closeList.Count == 0) {
					break;
				}
			}
			// With nothing open, the back key asks the platform for its exit dialog; otherwise
			// only the topmost open window is closed and popped, one per key press.
			if (closeList.Count == 0) {
				TRPlatform.ShowExitDialog();
			} else {
				while (true) {
					if (closeList[closeList.Count - 1].obj && closeList[closeList.Count - 1].obj.activeInHierarchy) {
						closeList[closeList.Count - 1].closeWindow();
						closeList.RemoveAt(closeList.Count - 1);
						break;
					} else {
						closeList.RemoveAt(closeList.Count - 1);
						if (closeList.Count == 0) {
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides i_noadsInfor, then shows it again only in ad mode with the removead switch on and
	/// showAdTip true. It fills the bar with paid over full price, so a full price of 30 with 12
	/// paid gives a fill of 0.4 and the text 12元/30元.
	/// </summary>
	public void closeNoadsInfor() {
		string noAdText = "消费{0}元即可除去广告";
		float fullPrice = TRPlatform.getNoADPayAmount();
		float payValue = TRPlatform.getPayAmount();
		noAdText = string.Format(noAdText, fullPrice);
		bool isNoad = TRPlatform.getSwichState("removead");
		bool showAd = TRPlatform.showAdTip();
		i_noadsInfor.SetActive(false);
		if (FrameworkInit.isAdMode) {
			if (isNoad && showAd) {
				m_noADMaxTxt.text = noAdText;
				m_noADProcessImg.fillAmount = payValue / fullPrice;
				m_noADProcessTxt.text = "" + payValue + "元/" + fullPrice + "元";
				i_noadsInfor.SetActive(true);
			}
		}
	}

	//7天继续购买_____________________________________________
	public Coroutine mDayPackageTimer;
	public static _FuncWithStringEx update7DayPackage;
	

	/// <summary>
	/// Returns and stores the coroutine; mDayPackageTimer is set back to null when the countdown
	/// reaches zero.
	/// </summary>
	public Coroutine start7DayTimer() {
		mDayPackageTimer = StartCoroutine(cutDayPackageTimer());
		return mDayPackageTimer;
	}

	public string mTimeTmp = string.Empty;
	/// <summary>
	/// Each second sends hh:mm:ss and the raw span to update7DayPackage and keeps the text in
	/// mTimeTmp. When GameBean.nextTime has passed, it clears the text, moves gemsDay on by one but
	/// never past 7, so 7 stays 7, then saves and raises updateHUD.
	/// </summary>
	IEnumerator cutDayPackageTimer() {
		while (true) {
			TimeSpan ts = GameBean.nextTime - System.DateTime.Now;
			mTimeTmp = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
			if (update7DayPackage != null) { update7DayPackage(mTimeTmp, ts); }
			if (ts.TotalSeconds <= 0) {
				mTimeTmp = string.Empty;
				mDayPackageTimer = null;
				GameBean.gemsDay++;
				if (GameBean.gemsDay > 7) GameBean.gemsDay = 7;
				GameBean.save7Day();
				Debug.Log("3333333333333333333333333");
				if (updateHUD != null) updateHUD();
				break;
			}
			yield return new WaitForSeconds(1.0f);
		}
		
	}

	//存钱罐
	[Space(10)]
	public GameObject mPiggy;
	/// <summary>
	/// Shows mPiggy without a closeList entry, so the back keys do not close it from here.
	/// </summary>
	public void showPiggyBank() {
		MarktingCanvas.SetActive(true);
		mPiggy.SetActive(true);
	}
}
