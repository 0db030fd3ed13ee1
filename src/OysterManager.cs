/*
 * Runs one oyster station. A tap while idle starts a timed batch, shown by img_time and by the
 * raw_list item for the current level, and Update counts it down. When the batch ends,
 * createOyster waits one frame, stops the looping making sound and fills empty point slots with
 * oyster prefabs. Unlike the chips station, there is no waiting or burning stage. The sound
 * follows pause and resume through static GameHUD events, which OnDestroy unsubscribes.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class OysterManager : MonoBehaviour
{
	public ShopUpgradeData myData;

	private float makeTime;

	public Transform[] pointList;

	public GameObject[] lockList;

	public GameObject pb_oyster;

	private bool isMakeing;

	public AudioClip sfx_making;

	private AudioSource as_sfx_making;

	public SkeletonGraphic skeletonAnimation;

	private Spine.AnimationState skeletonAnimationState;

	private int lv;

	public GameObject[] raw_list;

	public Image img_time;

	public Image img_timeBack;

	private float makeTimeMax = 5f;

	private string sp_idle = "idle";

	private string sp_open = "open";

	protected bool isPlaySound;

	private void Start()
	{
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		img_timeBack.gameObject.SetActive(false);
		// All raw items start hidden. Only raw_list[lv] is shown during a batch, so raw_list needs
		// more than lv entries.
		for (int i = 0; i < raw_list.Length; i++)
		{
			raw_list[i].SetActive(false);
		}
		for (int j = 0; j < lockList.Length; j++)
		{
			// Lock j is cleared when j+1 < useNum, so useNum 2 hides only lock 0.
			if (j + 1 < myData.useNum[lv])
			{
				lockList[j].SetActive(false);
			}
		}
		makeTimeMax = myData.makeTime[lv];
		makeTime = makeTimeMax;
		skeletonAnimation.Skeleton.SetSkin("lv" + (lv + 1));
		skeletonAnimation.Skeleton.SetSlotsToSetupPose();
		skeletonAnimationState = skeletonAnimation.AnimationState;
		skeletonAnimationState.SetAnimation(0, sp_idle, loop: true);
		if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
		{
			base.gameObject.SetActive(false);
		}
		as_sfx_making = base.gameObject.AddComponent<AudioSource>();
		as_sfx_making.clip = sfx_making;
		as_sfx_making.loop = true;
		as_sfx_making.volume = MusicControl.instance.musicVolume;
		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}

	private void Update()
	{
		// While paused, the countdown stops.
		if (GameHUD.instance && GameHUD.instance.isPauseGame)
		{
			return;
		}
		if (isMakeing)
		{
			makeTime -= Time.deltaTime;
			// For example, makeTimeMax 4 with 1 s left gives a fill of 0.75.
			img_time.fillAmount = 1f - makeTime / makeTimeMax;
			if (makeTime <= 0f)
			{
				img_timeBack.gameObject.SetActive(false);
				skeletonAnimationState.SetAnimation(0, sp_idle, loop: true);
				isMakeing = false;
				makeTime = makeTimeMax;
				StartCoroutine(createOyster());
				raw_list[lv].SetActive(false);
			}
		}
	}

	public void touchDown()
	{
		// Taps during a batch are ignored.
		if (!isMakeing)
		{
			if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
			{
				as_sfx_making.Play();
			}
			skeletonAnimationState.SetAnimation(0, sp_open, loop: true);
			raw_list[lv].SetActive(true);
			isMakeing = true;
			img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
			img_time.fillAmount = 0f;
		}
	}

	public IEnumerator createOyster()
	{
		// Waiting one frame puts the sound stop and the spawning after the current Update.
		yield return 0;
		if (as_sfx_making)
		{
			as_sfx_making.Stop();
		}
		if (MusicControl.instance)
		{
			MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
		}
		for (int i = 0; i < pointList.Length; i++)
		{
			// A slot is filled only if its index is below the current useNum and it is empty, so
			// an uncollected oyster keeps its slot blocked.
			if (i < myData.useNum[GameBean.getShopBean().shopUpgradeList_lv[myData.key]] && pointList[i].childCount == 0)
			{
				GameObject oyster = Object.Instantiate(pb_oyster);
				oyster.transform.SetParent(pointList[i]);
				oyster.transform.localScale = Vector3.one;
				oyster.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			}
		}
	}

	private void PuaseGame()
	{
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
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}
}
