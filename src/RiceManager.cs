/*
 * Rice station where a tap starts a timed batch, and the end of the timer sets the stack
 * skItemControl to full. Update counts makeTime down while isMakeing and drives img_time. At zero
 * it plays open and then idle, and starts spawnItem, which waits half a second before stopping the
 * loop sound and filling the stack. A looping AudioSource created in Start follows the GameHUD
 * pause and resume events, which OnDestroy unsubscribes. Only one batch runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class RiceManager : MonoBehaviour
{

    public ShopUpgradeData myData;

    private float makeTime;

    public Shop5StackItemControl skItemControl;

    [Header("锁位置的列表(如果没有锁则不填)")]
    public GameObject[] lockList;

    bool isMakeing;

    public AudioClip sfx_making;

    AudioSource as_sfx_making;

    public SkeletonGraphic spine_Animation;

    Spine.AnimationState skeletonAnimationState;

    protected bool isPlaySound;

    public Image img_time;

    public Image img_timeBack;

    private float makeTimeMax = 5;
    int lv;

    string sp_idle = "idle";
    string  sp_open = "open";
    string  sp_work = "work";

    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
      

        img_timeBack.gameObject.SetActive(false);

        makeTimeMax = myData.makeTime[lv];

        makeTime = makeTimeMax;

        if (lockList != null)
        {
            for (int i = 0; i < lockList.Length; i++)
            {
                // Hides lock i when i + 1 is below useNum[lv]: with useNum 3, locks 0 and 1 are
                // hidden and lock 2 stays.
                if ((i + 1) < myData.useNum[lv])
                {
                    lockList[i].SetActive(false);
                }
            }
        }

        // Clears the initial skin so the level skin set next is applied; lv 0 selects skin lv1.
        spine_Animation.initialSkinName = string.Empty;
        spine_Animation.Skeleton.SetSkin("lv" + (lv + 1));
        spine_Animation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimationState = spine_Animation.AnimationState;

        skeletonAnimationState.SetAnimation(0, sp_idle, true);

        // Deactivating here does not stop the rest of Start, so the audio source and the pause
        // handlers are still set up.
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            gameObject.SetActive(false);
        }

        as_sfx_making = gameObject.AddComponent<AudioSource>();
        as_sfx_making.clip = sfx_making;
        as_sfx_making.loop = true;
        as_sfx_making.volume = MusicControl.instance.musicVolume;

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;

    }
    void Update()
    {
        // Returning while paused freezes the countdown.
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }

        if (isMakeing)
        {
            makeTime -= Time.deltaTime;

            // A tutorial batch is measured against its own third.
            img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);

            if (makeTime <= 0)
            {
                img_timeBack.gameObject.SetActive(false);

                skeletonAnimationState.SetAnimation(0, sp_open, false);
                // idle is queued 0.5 s into open, the same delay that spawnItem waits before
                // filling the stack.
                skeletonAnimationState.AddAnimation(0, sp_idle,true,0.5f);

                isMakeing = false;
                // Reset here so the next touchDown starts from the full time.
                makeTime = makeTimeMax;

                StartCoroutine(spawnItem());
            }
        }
    }

    public void touchDown()
    {
        // Taps during a running batch are ignored.
        if (!isMakeing)
        {
            if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
            {
                as_sfx_making.Play();
            }
            skeletonAnimationState.SetAnimation(0, sp_work, true);
            isMakeing = true;
            // The timer bar is shown only for VIP players; the countdown runs either way.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;

            if (GuideManange.isDoGuide)
            {
                // Tutorial batches take a third of the time, so a makeTimeMax of 6 gives 2
                // seconds.
                makeTime = makeTimeMax / 3;
            }

            if (GuideManange.isDoGuide)
            {
                if (GameBean.select_chapter == 4 && GuideManange.guide5Index == 1)
                {
                    GuideShop5.instance.nextStep();
                }
            }
        }
    }

    public IEnumerator spawnItem()
    {
        yield return new WaitForSeconds(0.5f);
        // A batch started during the wait keeps its cooking sound.
        if (as_sfx_making && !isMakeing)
        {
            as_sfx_making.Stop();
        }
        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
        }
        skItemControl.setNumFull();

        //  任务---完成备米

        TaskShop.updateChapterTask("4_7", 1, false);

        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4 && GuideManange.guide5Index == 2)
            {
                GuideShop5.instance.nextStep();
            }
        }
    }
    void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            // Remembers that the loop was playing, so ResumeGame restarts only a sound that the
            // pause interrupted.
            isPlaySound = true;
        }
    }

    void ResumeGame()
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
