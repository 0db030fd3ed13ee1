/*
 * Runs a paid or ad-funded prize wheel. The chosen stake sets the price multiplier, the odds table
 * and a 10-slot block of the award tables. spin deducts gold and picks a slot by weighted roll,
 * then the SpinWheel coroutine animates the wheel, pays the prize, shows it through GetResControl
 * and saves. isStart blocks new spins and stake changes while a spin runs, and a rewarded ad
 * grants a free spin followed by a three-hour cooldown shown by countDownAwheelPlayVideo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AwheelControl : MonoBehaviour
{
	public int spinPrice = 5000;

	public float rotateDuration;
	public int extraSpins;
	public AnimationCurve curve;
	public Transform trans_wheel;
	[HideInInspector]
	public int targetID = 0;
	public Text[] t_valuesList;
	public Text t_rollPrice;

	public Button[] b_rate;
	public Outline[] t_rateInfor;
	public Sprite[] spx_buttonState;
	public Color c_shadow_unlock;
	public Color c_shadow_lock;

	private int rateValue = 1;
	private int rateIdnex = 0;

	public GameObject b_close;

	public Animator anim_light;

	public Image i_playVideo;
	public Text t_countDownTime;

	public GameObject t_playVideoInfor;

	public GameObject v_video;

	void Start()
	{
		// Start replaces any Inspector price with 400, so a x5 stake costs 2000 gold.
		spinPrice = 400;
		t_countDownTime.gameObject.SetActive (false);
		t_playVideoInfor.SetActive (false);
		System.TimeSpan _time = GameBean.awheelTimeCountDown - FrameworkInit.nowTime;

		// The ad button is shown only when the incentive_ad switch is on, and it is greyed if no
		// rewarded ad is ready yet.
		if (TRPlatform.getSwichState ("incentive_ad") == true) {
			v_video.SetActive (true);
			if (TRPlatform.HasRewardAd (ADPlatform.PAGE_SPINWIN) == false) {
				i_playVideo.material = FrameworkInit.instance.mat_grey;
			}
		} else {
			v_video.SetActive (false);
		}

		// The cooldown is measured against FrameworkInit.nowTime; while it runs, the button is
		// greyed and the countdown coroutine is started.
		if (_time.TotalSeconds <= 0f) {
			t_playVideoInfor.SetActive (true);
		} else {
			i_playVideo.material = FrameworkInit.instance.mat_grey;
			t_countDownTime.gameObject.SetActive (true);
			StartCoroutine (countDownAwheelPlayVideo());
		}
		setData ();
		b_close.SetActive (true);
	}

	public void spin(int idx)
	{
		spin ();
	}

	public void spin(bool isMinus = true)
	{
		if (isStart) {
			return;
		}
		// Free spins, with isMinus false, skip both the gold check and the charge.
		if (isMinus) {
			if (GameBean.playerGolds < spinPrice * rateValue) {
				MarketControl.instance.showNotEnough (0);
				return;
			}
		}

		MusicControl.instance.playSound (MusicControl.soundName.ui_click);

		anim_light.SetBool ("flash", true);

		int _value = 0;
		int _index = 0;
		// Weighted pick: the roll is 0 to 999 and the first slot whose running total of weights
		// exceeds it wins. With weights 500, 300, 200, a roll of 650 passes 500, reaches 800 and
		// picks slot 1. If the weights never exceed the roll, slot 0 is used.
		int _target = Random.Range (0, 1000);
		for (int i = 0; i < GameData.awheelOddsList[rateIdnex].odds.Length; i++) {
			_value += GameData.awheelOddsList [rateIdnex].odds [i];
			if (_value > _target) {
				_index = i;
				break;
			}
		}
		if (_index != 0) {
			GameBean.awheelGetAwradsCount++;
		}
		if (isMinus) {
			// Gold is taken before the animation, while the prize is only added when SpinWheel
			// finishes.
			GameBean.addPlayerGolds (-spinPrice * rateValue, true);
		}
		StartCoroutine (SpinWheel (_index));
	}

	private bool isStart = false;

	public System.Collections.IEnumerator SpinWheel(int id)
	{
		
		// This is set during the coroutine's first synchronous step, so a second spin call in the
		// same frame already sees it.
		isStart = true;
		b_close.SetActive (false);
		// Subtracting id * -36 adds 36 degrees per slot, so extraSpins 5 and id 3 give 1908
		// degrees, plus a jitter of up to 15 degrees either way. The final angle equals this only
		// if the curve reaches 1 at its end.
		float amountToRotate = extraSpins * 360 - id * -36 + Random.Range (-1f, 1f) * 15f;
		float time = rotateDuration;
		while (time > 0f)
		{
			time = Mathf.Max(time - Time.deltaTime, 0f);
			float timePercentage = (rotateDuration - time) / rotateDuration;
			float rotation = amountToRotate * curve.Evaluate(timePercentage);

			trans_wheel.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));
			yield return null;
		}

		anim_light.SetBool ("flash", false);
		yield return new WaitForSeconds (0.5f);
		// The slot index is shifted into the stake's block, so slot 3 at stake x10 reads entry 23
		// of each award table.
		int _id = id + offset;
		int[][] _datas = new int[1][];
		// The single triple passed to GetResControl is award type, amount and display count, with
		// the last two scaled by the stake.
		_datas [0] = new int[3] {
			GameData.awheelSlotAwradType [_id],
			GameData.awheelValue [_id] * rateValue,
			GameData.awheelSlotAwradShowNum [_id] * rateValue
		};

		// Types 0 and 1 go to gold and gems, and 2 to 4 add to the matching playerProp entry; any
		// other type is shown but grants nothing here.
		switch (GameData.awheelSlotAwradType [_id]) {
		case 0:
			GameBean.addPlayerGolds (GameData.awheelValue [_id] * rateValue, false);
			break;
		case 1:
			GameBean.addPlayerGems (GameData.awheelValue [_id] * rateValue, false);
			break;
		case 2:
			GameBean.playerProp [0] += GameData.awheelValue [_id] * rateValue;
			break;
		case 3:
			GameBean.playerProp [1] += GameData.awheelValue [_id] * rateValue;
			break;
		case 4:
			GameBean.playerProp [2] += GameData.awheelValue [_id] * rateValue;
			break;
		}

		GetResControl.instance.setDate (_datas);

		// resetWheel turns the wheel back to zero after a 1.5 s delay, over 0.5 s, and the save
		// calls below do not wait for it.
		resetWheel ();
		GameBean.saveGameData ();
		GameBean.saveAwheelData ();
		isStart = false;
		b_close.SetActive (true);
	}

	public void selectRate(int index)
	{
		if (isStart) {
			return;
		}
		MusicControl.instance.playSound (MusicControl.soundName.ui_click);
		for (int i = 0; i < b_rate.Length; i++) {
			b_rate [i].GetComponent<Image> ().sprite = spx_buttonState [0];
			b_rate [i].GetComponent<Image> ().SetNativeSize();
		}
		b_rate [index].GetComponent<Image> ().sprite = spx_buttonState [1];
		b_rate [index].GetComponent<Image> ().SetNativeSize();
		// offset moves the slots (icons, values and prize) to a 10-entry block of the award table for each stake. Stake
		// x5 uses entries 10 to 19.
		rateIdnex = index;
		if (index == 0) {
			rateValue = 1;
			offset = 0;
		} else if (index == 1) {
			rateValue = 5;
			offset = 10;
		} else if (index == 2) {
			rateValue = 10;
			offset = 20;
		}
		setData ();
	}

	private void setData()
	{
		t_rollPrice.text = (spinPrice * rateValue) + "";
		// The first call caches the text of m_price[0] as a template with a ~ placeholder, so
		// later stake changes can write the new price into it again.
		if (priceText == null) priceText = m_price [0].text;
		m_price [0].text = priceText.Replace ("~", (spinPrice * rateValue) + "");

		for (int i = 0; i < t_valuesList.Length; i++) {
			t_valuesList [i].text = "x " + GameData.awheelValue [i + offset] * rateValue;
		}

		for (int i = 0; i < mSlot.Length; i++) {
			int _type = GameData.awheelSlotAwradType [i + offset];
			GameObject _icon = mSlot [i].transform.Find ("i_icon").gameObject;
			Image _image = _icon.GetComponent<Image> ();
			_image.sprite = mItem [_type];
			_image.SetNativeSize ();
			// Item icons, type 2 and above, are shrunk; gold and gems show at full size.
			_image.transform.localScale = Vector3.one;
			if (_type > 1) {
				_image.transform.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
			}
		}
	}

	public Sprite[] mItem;
	public GameObject[] mSlot;
	public Text[] m_price,m_lvLimt;
	public UnityEngine.UI.Image[] m_coinIcon;
	private int offset = 0;
	private string priceText;

	public void resetWheel()
	{
		trans_wheel.DOLocalRotateQuaternion (Quaternion.Euler (Vector3.zero), 0.5f).SetDelay(1.5f);
	}

	public void close()
	{
		MusicControl.instance.playSound (MusicControl.soundName.ui_clickClose);
		Destroy (gameObject);
	}

	private System.Collections.IEnumerator countDownAwheelPlayVideo()
	{
		while (true) {
			System.TimeSpan _time = GameBean.awheelTimeCountDown - FrameworkInit.nowTime;
			// TimeSpan.Hours leaves out whole days, which the three-hour cooldown set after an ad
			// never reaches.
			t_countDownTime.text = _time.Hours.ToString ("00") + ":" + _time.Minutes.ToString ("00") + ":" + _time.Seconds.ToString ("00");

			if (_time.TotalSeconds <= 0f) {
				t_countDownTime.text = "00:00:00";
				break;
			} else {
				yield return new WaitForSeconds (1f);
			}
		}
		// Once the cooldown ends, the timer is hidden and the play-video hint is shown again.
		t_countDownTime.gameObject.SetActive (false);
		t_playVideoInfor.SetActive (true);
	}

	public void click_playVideo()
	{
		System.TimeSpan _time = GameBean.awheelTimeCountDown - FrameworkInit.nowTime;

		// No ad is offered while the cooldown runs or the wheel is turning.
		if (_time.TotalSeconds > 0f || isStart) {
			return;
		}

		if (TRPlatform.HasRewardAd (ADPlatform.PAGE_SPINWIN) == false) {
			// The message language follows gameLanguage: 0 picks the Chinese text and any other
			// value the English one.
			string _noVideoTxt = GameBean.gameLanguage == 0 ? "视频还没有准备好，请稍后再试。" : "The video is not ready, please try it later.";
			TipsManager.instance.showTipes (_noVideoTxt);
			return;
		}

		TRPlatform.StatisticsCustomEvent("激励性广告点击免费抽奖");
		TRPlatform.cleanFinishWatchVideo ();
		// CallBackfinishVideo is subscribed before the ad is shown, so the free spin runs when the
		// platform reports the ad finished.
		TRPlatform.FinishWatchVideo += CallBackfinishVideo;
		TRPlatform.ShowRewardAd (ADPlatform.PAGE_SPINWIN);
	}

	void CallBackfinishVideo()
	{
		// Set before spin(false); click_playVideo starts no video while the wheel is turning, so the
		// free spin is not ignored.
		GameBean.awheelTimeCountDown = FrameworkInit.nowTime.AddHours (3d);
		spin (false);

		i_playVideo.material = FrameworkInit.instance.mat_grey;
		t_playVideoInfor.SetActive (false);
		t_countDownTime.gameObject.SetActive (true);

		StartCoroutine (countDownAwheelPlayVideo ());
	}
}
