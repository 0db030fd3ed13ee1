/*
 * Runs the waffle machine. A touch starts a timed batch with a closing Spine animation and a
 * looping sound. Update counts the batch down and fills img_time. At the end the machine plays its
 * open animation, and createWaffle puts a waffle in each free unlocked point, one per frame. Level
 * data sets the make time, the number of usable points and the animation suffix, and during the
 * guide a batch lasts a third of the time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class WaffleManager : MonoBehaviour {

	public ShopUpgradeData myData;
	private float makeTime;
	private float makeTimeMax = 5f;
	public GameObject obj_waffle;

	public Transform[] pointList;
	public GameObject[] lockList;
	GameObject[] pointListTemp;

	bool isMakeing;

	public AudioClip sfx_making;
	AudioSource as_sfx_making;

	public AudioClip sfx_waffle_appear;

	private string actionName = "huafubingji_";

	public SkeletonGraphic spine_machine;
	Spine.AnimationState skeletonAnimationState;

	int lv;

	public Image img_time;
	public Image img_timeBack;

	void Start () {
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

		img_timeBack.gameObject.SetActive(false);

		pointListTemp = new GameObject[pointList.Length];

		makeTimeMax = myData.makeTime[lv];
		makeTime = makeTimeMax;

		// Hides useNum - 1 locks: with useNum 3, lockList[0] and lockList[1] are hidden.
		for(int i = 0; i < myData.useNum[lv] - 1; i ++){ 
			lockList[i].SetActive(false);
		}

		skeletonAnimationState = spine_machine.AnimationState;
		// Animation names end in the one-based level, so level 0 uses huafubingji_idle1.
		skeletonAnimationState.SetAnimation(0, actionName + "idle" + (lv + 1), true);

		as_sfx_making = gameObject.AddComponent<AudioSource>();
		as_sfx_making.clip = sfx_making;
		as_sfx_making.loop = true;
		as_sfx_making.volume = MusicControl.instance.musicVolume;

		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}

	private void Update(){
		if(GameHUD.instance && GameHUD.instance.isPauseGame){
			return;
		}
		if(isMakeing){
			makeTime -= Time.deltaTime;
			// Fill goes from 0 to 1 as makeTime falls. With makeTimeMax 5 and makeTime 2, the fill
			// is 0.6.
			// A tutorial batch is measured against its own third.
			img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);
			if(makeTime <= 0){
				isMakeing = false;
				// Resetting here lets the next normal batch start full. A guide batch overrides it
				// in touchDown.
				makeTime = makeTimeMax;

				skeletonAnimationState.SetAnimation(0, actionName + "open" + (lv + 1), false);
				skeletonAnimationState.AddAnimation(0, actionName + "idle" + (lv + 1), true, 0f);
				img_timeBack.gameObject.SetActive(false);

				StartCoroutine(createWaffle());
			}
		}
	}

	public IEnumerator createWaffle(){

		if(as_sfx_making){
			as_sfx_making.Stop();
		}

		// Waits 0.15 seconds after stopping the making sound, then plays the finish sound and
		// places the waffles.
		yield return new WaitForSeconds(0.15f);

		if(MusicControl.instance){
			MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
		}

		for(int i = 0; i < pointList.Length; i ++){
			// A point is filled when it is unlocked and its stored waffle is gone. A destroyed
			// waffle compares equal to null in Unity, so its point becomes free again.
			if(i < myData.useNum[lv] && pointListTemp[i] == null){
				GameObject waffle = Instantiate(obj_waffle);
				waffle.transform.SetParent(pointList[i]);

				waffle.transform.localScale = Vector3.one;
				waffle.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

				if(MusicControl.instance){
					MusicControl.instance.playSound(sfx_waffle_appear);
				}

				// At guide step 3, the new waffle is passed to the guide before it advances.
				if(GuideManange.isDoGuide && GuideManange.guide3Index == 3){
					GuideShop3.instance.guide_waffle = waffle.transform;
					GuideShop3.instance.nextStep();
				}

				pointListTemp[i] = waffle;

				// Waits a frame between waffles so each appears with its own sound.
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public void touchDown(){
		// A touch during a running batch is ignored, so batches never overlap.
		if(isMakeing){
			return;
		}

		if(as_sfx_making){
			as_sfx_making.Play();
		}

		TaskShop.updateChapterTask("2_7",1, false);

		isMakeing = true;

		if(GuideManange.isDoGuide){
			makeTime = makeTimeMax / 3;
		}

		img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
		img_time.fillAmount = 0;

		skeletonAnimationState.SetAnimation(0, actionName + "cloes" + (lv + 1), true);

		// Guide step 2 advances when a batch is started.
		if(GuideManange.isDoGuide && GuideManange.guide3Index == 2){
			GuideShop3.instance.nextStep();
		}
	}

	protected bool isPlaySound;
	private void PuaseGame(){
		if(as_sfx_making && as_sfx_making.isPlaying){
			as_sfx_making.Pause();
			isPlaySound = true;
		}
	}
	private void ResumeGame(){
		if(as_sfx_making && isPlaySound && GameBean.isSoundOn == 1){
			as_sfx_making.Play();
		}
		isPlaySound = false;
	}

	public virtual void OnDestroy(){
		if(as_sfx_making && as_sfx_making.isPlaying){
			as_sfx_making.Stop();
		}
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}
}
