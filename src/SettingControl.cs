/*
 * Runs the settings panel: language toggles, sound and music switches, and sub-panels for contact,
 * p_guanyu and p_duihuan. Each setting lives in GameBean and is saved with GameBean.saveGameData
 * as soon as it changes. A language change recolors the two language labels and calls
 * MarketControl.updateUI so other screens redraw their text. While a sub-panel is open it replaces
 * p_backSetting. The p_guanyu and p_duihuan panels also register a close action in
 * MarketControl.closeList.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingControl : MonoBehaviour
{

	public Toggle to_chinese;
	public Toggle to_english;

	public Text t_chineseName;
	public Text t_englishName;
	public Text t_gameVersion;
	public Color color_select;
	public Color color_unselect;

	public GameObject i_iconSound;
	public GameObject i_iconSoundClose;
	public GameObject i_iconMusice;
	public GameObject i_iconMusiceClose;


	/// <summary>
	/// These are the check marks under each toggle, found by the child name i_image in initSetting.
	/// </summary>
	GameObject i_chineseCheck;
	GameObject i_englishCheck;

	public GameObject p_backSetting;
	public GameObject p_backContact;

	public GameObject p_duihuan;
	public GameObject p_guanyu;

	public GameObject b_about;
	public GameObject b_share;

	public InputField if_cdkey;
	/// <summary>
	/// Static, so other code can read it. It is set when a code is submitted and cleared when
	/// p_duihuan closes.
	/// </summary>
	public static bool isUseCDKey = false;
	// Use this for initialization
	void Start()
	{
		initSetting();
	}

	void initSetting()
	{
		// The panel always starts on the main settings page with every sub-panel hidden.
		p_backSetting.SetActive(true);
		p_backContact.SetActive(false);
		p_guanyu.SetActive(false);
		p_duihuan.SetActive(false);

		// The listeners are attached before isOn is set below, so setting isOn can invoke them.
		// The handlers ignore a language that already matches, so nothing is saved at that point.
		to_chinese.onValueChanged.AddListener(clickChineseTab);
		to_english.onValueChanged.AddListener(clickEnglishTab);
		i_chineseCheck = to_chinese.transform.Find("i_image").gameObject;
		i_englishCheck = to_english.transform.Find("i_image").gameObject;

		// Any gameLanguage other than 0 is shown as English.
		if(GameBean.gameLanguage == 0)
		{
			to_chinese.isOn = true;
			to_english.isOn = false;
		}else
		{
			to_chinese.isOn = false;
			to_english.isOn = true;
		}

		if (GameBean.isSoundOn == 1)
		{
			i_iconSound.SetActive(true);
			i_iconSoundClose.SetActive(false);
		}
		else
		{
			i_iconSound.SetActive(false);
			i_iconSoundClose.SetActive(true);
		}

		if (GameBean.isMusicOn == 1)
		{
			i_iconMusice.SetActive(true);
			i_iconMusiceClose.SetActive(false);
		}
		else
		{
			i_iconMusice.SetActive(false);
			i_iconMusiceClose.SetActive(true);
		}

		t_gameVersion.text = "当前游戏版本:  " + TRPlatform.GetVersionName();
		// Needed here because the toggle handlers skip an unchanged language, which would
		// otherwise leave the check marks and label colors unset.
		changeLanguage();
	}

	void OnEnable()
	{
		// Runs on every activation, unlike initSetting, so the kefu and share switch states are
		// read again each time the panel opens.
		if(TRPlatform.getSwichState("kefu"))
		{
			b_about.SetActive(true);
		}else
		{
			b_about.SetActive(false);
		}

		if (TRPlatform.getSwichState("share"))
		{
			b_share.SetActive(true);
		}else
		{
			b_share.SetActive(false);
		}
	}

	public void clickChineseTab(bool check)
	{
		// Acts only when the toggle turns on and the language actually changes. A toggle turning
		// off (check false) does nothing.
		if(check && GameBean.gameLanguage != 0)
		{
			GameBean.gameLanguage = 0;
			changeLanguage();
			GameBean.saveGameData();
			MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		}
	}

	public void clickEnglishTab(bool check)
	{
		// Any nonzero language counts as English, so this only switches away from 0.
		if(check && GameBean.gameLanguage == 0)
		{
			GameBean.gameLanguage = 1;
			changeLanguage();
			GameBean.saveGameData();
			MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		}
	}

	void changeLanguage()
	{
		// Both marks are cleared first, then only the current language's mark is shown again.
		i_chineseCheck.SetActive(false);
		i_englishCheck.SetActive(false);

		if (GameBean.gameLanguage == 0)
		{
			t_chineseName.color = color_select;
			t_chineseName.GetComponent<Outline>().enabled = true;
			t_englishName.color = color_unselect;
			t_englishName.GetComponent<Outline>().enabled = false;
			i_chineseCheck.SetActive(true);
		}
		else
		{
			t_chineseName.color = color_unselect;
			t_chineseName.GetComponent<Outline>().enabled = false;
			t_englishName.color = color_select;
			t_englishName.GetComponent<Outline>().enabled = true;
			i_englishCheck.SetActive(true);
		}
		
		// Lets other screens redraw their text in the new language.
		MarketControl.updateUI();
	}

	public void changeSound()
	{
		// Flips isSoundOn between 1 and 0, and any value other than 1 becomes 1. The icons follow
		// the new value.
		if (GameBean.isSoundOn == 1)
		{
			GameBean.isSoundOn = 0;
			i_iconSound.SetActive(false);
			i_iconSoundClose.SetActive(true);
		}
		else
		{
			GameBean.isSoundOn = 1;
			i_iconSound.SetActive(true);
			i_iconSoundClose.SetActive(false);
		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		GameBean.saveGameData();
	}

	public void changeMusic()
	{

		if (GameBean.isMusicOn == 1)
		{
			GameBean.isMusicOn = 0;
			i_iconMusice.SetActive(false);
			i_iconMusiceClose.SetActive(true);
			// Music stops as soon as it is turned off.
			MusicControl.instance.stopMusic();
		}
		else
		{
			GameBean.isMusicOn = 1;
			i_iconMusice.SetActive(true);
			i_iconMusiceClose.SetActive(false);
			// When music turns back on, lobby music plays if a LobbyControl instance exists.
			// Otherwise select_chapter 0 to 5 picks bg_shop1 to bg_shop6, so chapter 2 plays
			// bg_shop3, and any other chapter plays nothing.
			if (LobbyControl.instance)
			{
				MusicControl.instance.playMusic(MusicControl.musicName.bg_lobby);
			}else
			{
				switch (GameBean.select_chapter)
				{
					case 0:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop1);
						break;
					case 1:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop2);
						break;
					case 2:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop3);
						break;
					case 3:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop4);
						break;
					case 4:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop5);
						break;
					case 5:
						MusicControl.instance.playMusic(MusicControl.musicName.bg_shop6);
						break;
				}
			} 

		}
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		GameBean.saveGameData();
	}

	public void closeSetting()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		gameObject.SetActive(false);
	}
	public void showContact()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_backSetting.SetActive(false);
		p_backContact.SetActive(true);
	}

	public void closeContact()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_backContact.SetActive(false);
		p_backSetting.SetActive(true);
	}

	public void click_share()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		// The coroutine runs on this component, so deactivating the panel through closeSetting
		// stops it.
		StartCoroutine(SdkContorl.ShowShare());
	}

	public void showAbout()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_guanyu.SetActive(true);
		p_backSetting.SetActive(false);
		// Registers p_guanyu in MarketControl.closeList with closeAbout as its close action.
		MarketControl.closeList.Add(new MarketControl.CloseFunc(p_guanyu, closeAbout));
	}

	public void closeAbout()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_guanyu.SetActive(false);
		p_backSetting.SetActive(true);
	}

	public void click_openGongzhonghao()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		Application.OpenURL("http://jump.example/WeChat/?k=YOUR_KEY_HERE&i=556");
	}

	public void click_QQ()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		TRPlatform.skipQQChat();
	}

	public void click_tel()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		TRPlatform.callTel();
	}

	public void click_email()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		TRPlatform.sendEmailTo();
	}


	public void showCDKey()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		p_duihuan.SetActive(true);
		p_backSetting.SetActive(false);
		MarketControl.closeList.Add(new MarketControl.CloseFunc(p_duihuan, closeCDKey));
	}

	public void closeCDKey()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_clickClose);
		p_duihuan.SetActive(false);
		p_backSetting.SetActive(true);
		// Clears the flag set by useCDKey.
		isUseCDKey = false;
	}

	public void useCDKey()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		// Empty input returns before the flag is set, so no request is sent.
		if (string.IsNullOrEmpty(if_cdkey.text))
		{
			return;
		}
		// The flag is raised before TRPlatform.useCDKey is called.
		isUseCDKey = true;
		TRPlatform.useCDKey(if_cdkey.text);
	}
}
