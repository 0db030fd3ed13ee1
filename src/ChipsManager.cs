/*
 * Runs one chips fryer as a tap-driven state machine held in state: -1 idle, 0 frying, 1 cooked
 * and burning down, 2 burnt. touchDown moves it on: it starts frying, collects a cooked batch, or
 * picks up a burnt one. Update drives the frying and burning timers. touchDown, drag and touchUp
 * together let a burnt batch be dragged on mRectTransform to a bin. Collecting runs createChips,
 * which fills empty point slots with chips prefabs. A looping AudioSource added in Start follows
 * pause and resume through static GameHUD events, and OnDestroy unsubscribes them.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ChipsManager : MonoBehaviour
{
	public RectTransform mRectTransform;

	public ShopUpgradeData myData;

	private float makeTime;

	public Transform[] pointList;

	public GameObject[] lockList;

	public GameObject pb_chips;

	public AudioClip sfx_making;

	private AudioSource as_sfx_making;

	public ParticleSystem eff_cooked;

	public ParticleSystem eff_burned;

	public SkeletonGraphic skeletonAnimation;

	private Spine.AnimationState skeletonAnimationState;

	private int lv;

	protected Transform saveParent;

	private float makeTimeMax = 5f;

	private bool isColorChanged;

	[HideInInspector]
	public float failTime = 12f;

	[HideInInspector]
	public float failTimeConst = 12f;

	private string sp_idle = "idle";

	private string sp_ok = "ok";

	private string sp_cooking = "cooking";

	private string sp_burnt = "burnt";

	public Image img_time;

	public Image img_timeBack;

	public Image img_timeLight;

	public Animation timeAnim;

	private bool isUpcomingBurnt;

	protected bool isPlaySound;

	private int state = -1;

	/// <summary>
	/// Tint value in 0..255 for the green and blue channels; while a batch is cooked, Update moves
	/// it by colorAmount each frame between 75 and 255, so a step of 5 takes 36 frames each way.
	/// </summary>
	private float cookedColor = 255f;

	private readonly int colorAmount = 5;

	private void Start()
	{
		// Level for this station's upgrade key; it indexes makeTime, useNum and the skin name.
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		img_timeBack.gameObject.SetActive(false);
		makeTimeMax = myData.makeTime[lv];
		makeTime = makeTimeMax;
		failTime = failTimeConst;
		effStop(eff_cooked);
		effStop(eff_burned);
		// Skins are named by one-based level, so lv 0 selects lv1.
		skeletonAnimation.Skeleton.SetSkin("lv" + (lv + 1));
		skeletonAnimation.Skeleton.SetSlotsToSetupPose();
		skeletonAnimationState = skeletonAnimation.AnimationState;
		skeletonAnimationState.SetAnimation(0, sp_idle, loop: true);
		// The station hides itself until shop progress reaches unlockLevel, but the rest of Start
		// still runs.
		if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
		{
			base.gameObject.SetActive(false);
		}
		for (int i = 0; i < lockList.Length; i++)
		{
			// Lock i is cleared when i+1 < useNum; with useNum 3, locks 0 and 1 are hidden and the
			// rest stay.
			if (i + 1 < myData.useNum[lv])
			{
				lockList[i].SetActive(false);
			}
		}
		mRectTransform.gameObject.SetActive(false);
		saveParent = base.transform;
		as_sfx_making = base.gameObject.AddComponent<AudioSource>();
		as_sfx_making.clip = sfx_making;
		as_sfx_making.loop = true;
		as_sfx_making.volume = MusicControl.instance.musicVolume;
		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}

	private void Update()
	{
		// While paused, return before any timer moves, so frying and burning both freeze.
		if (GameHUD.instance && GameHUD.instance.isPauseGame)
		{
			return;
		}
		switch (state)
		{
		case 0:
			makeTime -= Time.deltaTime;
			// A tutorial batch is measured against its own third.
			img_time.fillAmount = 1f - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3f : makeTimeMax);
			if (makeTime <= 0f)
			{
				state = 1;
				setTimeSprite(1);
				skeletonAnimationState.SetAnimation(0, sp_ok, loop: true);
				makeTime = makeTimeMax;
				if (MusicControl.instance)
				{
					MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
				}
				if (GuideManange.isDoGuide && GuideManange.guide2Index == 7)
				{
					GuideShop2.instance.nextStep();
				}
			}
			break;
		case 1:
		{
			// During the tutorial a cooked batch never counts down, so it cannot burn.
			if (GuideManange.isDoGuide)
			{
				break;
			}
			// While the first selected prop is set, failTime holds still.
			if (!PropManager.selectPropList[0])
			{
				failTime -= Time.deltaTime;
			}
			img_time.fillAmount = 1f - failTime / failTimeConst;
			// Fill reaches 0.75 once failTime drops to a quarter of failTimeConst (3 s out of 12).
			// Sprite set 2 also enables timeAnim, and isUpcomingBurnt limits this to one switch
			// per batch.
			if (!isUpcomingBurnt && img_time.fillAmount >= 0.75f)
			{
				isUpcomingBurnt = true;
				setTimeSprite(2);
			}
			if (!isColorChanged)
			{
				cookedColor -= colorAmount;
				if (cookedColor <= 75f)
				{
					cookedColor = 75f;
					isColorChanged = true;
				}
			}
			else
			{
				cookedColor += colorAmount;
				if (cookedColor >= 255f)
				{
					cookedColor = 255f;
					isColorChanged = false;
				}
			}
			// Only green and blue are scaled, so at cookedColor 75 the skeleton is tinted to about
			// (1, 0.29, 0.29).
			float tint = cookedColor / 255f;
			skeletonAnimation.color = new Color(1f, tint, tint);
			if (failTime <= 0f)
			{
				if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2)
				{
					GameHUD.instance.endActivity();
				}
				TaskShop.updateAchievementTask("task_80");
				// Timer and tint are restored here so the next cooked batch starts fresh; the
				// making sound keeps playing until the burnt batch is picked up.
				failTime = failTimeConst;
				cookedColor = 255f;
				state = 2;
				img_timeBack.gameObject.SetActive(false);
				effStop(eff_cooked);
				effPlay(eff_burned);
				skeletonAnimationState.SetAnimation(0, sp_burnt, loop: true);
			}
			break;
		}
		}
	}

	public void touchDown()
	{
		switch (state)
		{
		case -1:
			// The making loop starts only when sound is on and it is not already playing.
			if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
			{
				as_sfx_making.Play();
			}
			skeletonAnimationState.SetAnimation(0, sp_cooking, loop: true);
			effPlay(eff_cooked);
			state = 0;
			isUpcomingBurnt = false;
			setTimeSprite(0);
			// The timer backing is shown only for VIP players.
			img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
			img_time.fillAmount = 0f;
			if (GuideManange.isDoGuide)
			{
				// For example, makeTimeMax 6 gives a 2 s tutorial batch.
				makeTime = makeTimeMax / 3f;
			}
			if (GuideManange.isDoGuide && GuideManange.guide2Index == 6)
			{
				GuideShop2.instance.nextStep();
			}
			break;
		case 1:
			effStop(eff_cooked);
			skeletonAnimationState.SetAnimation(0, sp_idle, loop: true);
			skeletonAnimation.color = Color.white;
			// Chips appear half a second later through createChips, while state returns to -1 now
			// so a new batch can start at once.
			StartCoroutine(createChips());
			state = -1;
			failTime = failTimeConst;
			img_timeBack.gameObject.SetActive(false);
			if (GuideManange.isDoGuide && GuideManange.guide2Index == 8)
			{
				GuideShop2.instance.nextStep();
			}
			break;
		case 2:
			// Picking up a burnt batch moves mRectTransform onto the root canvas so it can follow
			// the pointer across other UI; tempGameobject marks this station as the one being
			// dragged.
			GameManager.instance.tempGameobject = base.gameObject;
			mRectTransform.SetParent(GameManager.instance.mCanvas.transform);
			updatePoint();
			skeletonAnimation.color = Color.white;
			if (as_sfx_making)
			{
				as_sfx_making.Stop();
			}
			effStop(eff_burned);
			skeletonAnimationState.SetAnimation(0, sp_idle, loop: true);
			mRectTransform.gameObject.SetActive(true);
			break;
		}
	}

	public void touchUp()
	{
		if (state == 2)
		{
			// Dropping on a bin costs 10 gold and frees the station. Otherwise the burnt visuals
			// and sound return and state stays 2.
			if (GameManager.instance.tempRubbish)
			{
				GameManager.instance.tempRubbish.reduceGold(10);
				state = -1;
			}
			else
			{
				skeletonAnimationState.SetAnimation(0, sp_burnt, loop: true);
				effPlay(eff_burned);
				if (as_sfx_making)
				{
					as_sfx_making.Play();
				}
			}
			// In both cases the drag image goes back under this station and is hidden.
			resetPoint();
			mRectTransform.gameObject.SetActive(false);
		}
		GameManager.instance.tempGameobject = null;
	}

	public void drag()
	{
		if (state == 2)
		{
			updatePoint();
		}
	}

	private void updatePoint()
	{
		// Converts the pointer into the local space of this station's parent, which must be a
		// RectTransform; if the conversion fails, the image keeps its last position.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(base.transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out var localPoint))
		{
			mRectTransform.anchoredPosition = localPoint;
		}
	}

	protected virtual void resetPoint()
	{
		// Undoes the canvas reparenting from touchDown, leaving mRectTransform at the station
		// origin with unit scale.
		mRectTransform.transform.SetParent(saveParent);
		mRectTransform.transform.localScale = Vector3.one;
		mRectTransform.anchoredPosition = Vector2.zero;
	}

	public void effStop(ParticleSystem eff)
	{
		if (eff)
		{
			eff.Stop();
		}
	}

	public void effPlay(ParticleSystem eff)
	{
		if (eff)
		{
			eff.Play();
		}
	}

	public IEnumerator createChips()
	{
		yield return new WaitForSeconds(0.5f);
		// A batch started during the wait keeps its cooking sound.
		if (as_sfx_making && state != 0)
		{
			as_sfx_making.Stop();
		}
		if (MusicControl.instance)
		{
			MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
		}
		for (int i = 0; i < pointList.Length; i++)
		{
			// Level is read again here rather than taken from lv. Slot i gets a chips prefab only
			// if i < useNum and the slot is empty, so with useNum 2 and slot 0 taken, only slot 1
			// is filled.
			if (i < myData.useNum[GameBean.getShopBean().shopUpgradeList_lv[myData.key]] && pointList[i].childCount == 0)
			{
				GameObject chips = Object.Instantiate(pb_chips);
				chips.transform.SetParent(pointList[i]);
				chips.transform.localScale = Vector3.one;
				chips.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			}
		}
	}

	private void PuaseGame()
	{
		// The loop is paused only if it was playing, and isPlaySound records that, so ResumeGame
		// restarts only a sound this method paused.
		if (as_sfx_making && as_sfx_making.isPlaying)
		{
			as_sfx_making.Pause();
			isPlaySound = true;
		}
	}

	private void ResumeGame()
	{
		if (as_sfx_making && isPlaySound && GameBean.isSoundOn == 1)
		{
			as_sfx_making.Play();
		}
		isPlaySound = false;
	}

	public virtual void OnDestroy()
	{
		if (as_sfx_making && as_sfx_making.isPlaying)
		{
			as_sfx_making.Stop();
		}
		// Removing the handlers keeps the static events from calling into a destroyed object.
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}

	/// <summary>
	/// The parameter is a sprite index, not the field it shadows: 0 while frying, 1 when cooked, 2
	/// when near burning. timeAnim runs only for 2.
	/// </summary>
	public void setTimeSprite(int state)
	{
		img_timeBack.sprite = GameManager.instance.spx_timeBack[state];
		img_time.sprite = GameManager.instance.spx_time[state];
		img_timeLight.sprite = GameManager.instance.spx_timeLight[state];
		if (state == 2)
		{
			timeAnim.enabled = true;
		}
		else
		{
			timeAnim.enabled = false;
		}
	}
}
