/*
 * Runs one timed cooking station. startWorking begins a batch, Update counts it down while the
 * game is not paused and fills the progress bar, and when time runs out spawnItem fills the linked
 * stack item after 0.1 s. Batch length comes from myData.makeTime at the shop's upgrade level, and
 * the rice level picks the Spine skin. A looping cooking sound follows the batch and is paused and
 * resumed through GameHUD's events, which OnDestroy unsubscribes. During chapter 5's guide,
 * starting and finishing a batch each advance GuideShop6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class Shop6TieBanControl : MonoBehaviour {
    public Shop6StackItemControl sItem;
	public ShopUpgradeData myData;
	public ShopUpgradeData myData_rice;
	private float makeTime;
	private float makeTimeMax = 5;
	private bool isMaking;
	public AudioClip sfx_making;
	private AudioSource as_sfx_making;
	public SkeletonGraphic spine_Animation;
	private int lv, lv_rice;

	public Image img_time;
	public Image img_timeBack;

	// Use this for initialization
	void Start () {
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		lv_rice = GameBean.getShopBean().shopUpgradeList_lv[myData_rice.key];
		img_timeBack.gameObject.SetActive(false);
		makeTimeMax = myData.makeTime[lv];
		makeTime = makeTimeMax;
		spine_Animation.initialSkinName = "";
		// Skin names are one-based: rice level 0 uses "lv1".
		spine_Animation.Skeleton.SetSkin("lv" + (lv_rice+1));
		spine_Animation.Skeleton.SetSlotsToSetupPose();
		spine_Animation.gameObject.SetActive(false);

		as_sfx_making = gameObject.AddComponent<AudioSource>();
        as_sfx_making.clip = sfx_making;
        as_sfx_making.loop = true;
        as_sfx_making.volume = MusicControl.instance.musicVolume;
		
		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameHUD.instance && GameHUD.instance.isPauseGame)
			return;

		if(isMaking){
			makeTime -= Time.deltaTime;
			// Fill climbs from 0 to 1 as time runs down; with makeTimeMax 6 and 1.5 seconds left
			// it shows 0.75. A tutorial batch is measured against its own third.
			img_time.fillAmount = 1f - (makeTime/(GuideManange.isDoGuide ? makeTimeMax/3f : makeTimeMax));
			if(makeTime <= 0)
			{
				img_timeBack.gameObject.SetActive(false);
				spine_Animation.gameObject.SetActive(false);
				if(MusicControl.instance) MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
				isMaking = false;
				// The timer is refilled now; startWorking shortens it again if the next batch
				// starts during a guide.
				makeTime = makeTimeMax;
				StartCoroutine(spawnItem());
			}
		}
	}

    public void startWorking()
    {
		// Ignored while a batch is running, so repeated taps do not restart the timer.
		if(isMaking == false)
		{
            if (as_sfx_making && GameBean.isSoundOn == 1 && as_sfx_making.isPlaying == false)
                as_sfx_making.Play();
				
			spine_Animation.gameObject.SetActive(true);
			isMaking = true;
			// The countdown bar is shown only when GameBean.isVip is 1.
			img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
			img_time.fillAmount = 0;
			// With makeTimeMax 6, a tutorial batch lasts 2 s.
			if(GuideManange.isDoGuide) makeTime = makeTimeMax/3f;

			if(GuideManange.isDoGuide && GameBean.select_chapter == 5)
				GuideShop6.instance.nextStep();
		}
    }

	public IEnumerator spawnItem(){
		yield return new WaitForSeconds(0.1f);
		
		// A batch started during the wait keeps its cooking sound.
		if(as_sfx_making && !isMaking)
			as_sfx_making.Stop();

		sItem.setNumFull();
		if(GuideManange.isDoGuide && GameBean.select_chapter == 5)
			GuideShop6.instance.nextStep();
	}


	//-------------------------------------------------
	//暫停遊戲時暫停音效
    protected bool isPlaySound = false;
	/// <summary>
	/// isPlaySound records that the sound was playing at the pause, so ResumeGame restarts only
	/// what the pause stopped, and only if a batch is still running.
	/// </summary>
	void PuaseGame(){
		if(as_sfx_making && as_sfx_making.isPlaying){
			as_sfx_making.Pause();
			isPlaySound = true;
		}
	}
	void ResumeGame(){
		if(isMaking && as_sfx_making){
			if(isPlaySound && GameBean.isSoundOn == 1)
				as_sfx_making.Play();
		}
		isPlaySound = false;
	}
	public virtual void OnDestroy() {
		if(as_sfx_making && as_sfx_making.isPlaying){
			as_sfx_making.Stop();
		}
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}
}
