/*
 * Runs a machine that, when tapped, cooks for a set time and then fills its free output slots with
 * popcorn. Start sets everything from the upgrade level: the visible skeleton, the unlocked slots,
 * the cook time and a looping AudioSource. touchDown starts a batch. Update advances the timer and
 * bar and, at zero, plays the finish animation and starts createPopcorn. The sound is paused and
 * resumed with the HUD's pause events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
public class PopcornManager : MonoBehaviour
{

    public ShopUpgradeData myData;

    /// <summary>
    /// makeTime counts down from makeTimeMax each batch; Start replaces makeTimeMax with the
    /// level's make time.
    /// </summary>
    private float makeTime, makeTimeMax = 5;
    public Transform[] pointList;
    public GameObject[] lockList;
    public GameObject pb_popcorn;
    public SkeletonGraphic[] Skeleton_list;
    bool isMakeing;
    int lv;
    /// <summary>
    /// Animation names played on the active skeleton.
    /// </summary>
    string sp_idle = "idle", sp_ok = "ok", sp_operation = "operation";
    public AudioClip sfx_making;
    AudioSource as_sfx_making;
    SkeletonGraphic skeletonAnimation;
    Spine.AnimationState skeletonAnimationState;
    public Image img_time, img_timeBack;
    protected bool isPlaySound;

    // Use this for initialization
    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        img_timeBack.gameObject.SetActive(false);
        makeTimeMax = myData.makeTime[lv];
        makeTime = makeTimeMax;
        // Only the skeleton whose index equals lv is shown, so Skeleton_list needs an entry for
        // each level.
        for (int i = 0; i < Skeleton_list.Length; i++)
        {
            if (i == lv)
            {
                Skeleton_list[i].gameObject.SetActive(true);
            }
            else
            {
                Skeleton_list[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < lockList.Length; i++)
        {
            // Lock i is hidden when i + 1 is below useNum[lv], e.g. useNum 3 hides locks 0 and 1
            // and leaves lock 2 on.
            if (i + 1 < myData.useNum[lv])
            {
                lockList[i].SetActive(false);
            }
        }
        skeletonAnimation = Skeleton_list[lv];
        skeletonAnimationState = skeletonAnimation.AnimationState;
        skeletonAnimationState.SetAnimation(0, sp_idle, true);

        // Hidden until shop progress reaches unlockLevel; the rest of Start still runs.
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

    // Update is called once per frame
    void Update()
    {
        // The timer stands still while the HUD is paused.
        if (GameHUD.instance && GameHUD.instance.isPauseGame) return;
        if (isMakeing)
        {
            makeTime -= Time.deltaTime;
            // Fill grows from 0 to 1, e.g. 2 s left of 5 gives 0.6.
            // A tutorial batch is measured against its own third.
            img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3f : makeTimeMax);
            if (makeTime <= 0)
            {
                img_timeBack.gameObject.SetActive(false);
                // Plays the finish animation once, queues idle after 0.5 seconds, and resets the
                // timer so the next tap starts a full batch.
                skeletonAnimationState.SetAnimation(0, sp_ok, false);
                skeletonAnimationState.AddAnimation(0, sp_idle, true, 0.5f);
                isMakeing = false;
                makeTime = makeTimeMax;
                StartCoroutine(createPopcorn());
            }
        }
    }
    public void touchDown()
    {
        if (!isMakeing)
        {
            if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
            {
                as_sfx_making.Play();
            }
            skeletonAnimationState.SetAnimation(0, sp_operation, true);
            isMakeing = true;
            // The progress bar is shown only for VIP players; the timer runs either way.
            img_timeBack.gameObject.SetActive(GameBean.isVip==1);
            img_time.fillAmount = 0;
            if (GuideManange.isDoGuide && GuideManange.guideIndex == 46)
            {
                GuideShop1.instance.nextStep();
            }
            if (GuideManange.isDoGuide)
            {
                // A guide batch takes a third of the normal time.
                makeTime = makeTimeMax / 3f;
            }
        }
    }
    public IEnumerator createPopcorn()
    {
        yield return new WaitForSeconds(0.5f);
        if (as_sfx_making)
            as_sfx_making.Stop();
        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
        }
        // Fills each empty slot within the level's useNum and skips occupied ones, e.g. with
        // useNum 2 and slot 0 still holding popcorn, only slot 1 gets a new one.
        for (int i = 0; i < pointList.Length; i++)
        {
            // Reads the upgrade level again here instead of using lv.
            if (pointList[i].childCount == 0 && i < myData.useNum[GameBean.getShopBean().shopUpgradeList_lv[myData.key]])
            {
                GameObject popcorn = Instantiate(pb_popcorn);
                popcorn.transform.SetParent(pointList[i]);
                popcorn.transform.localScale = Vector3.one;
                popcorn.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// isPlaySound remembers a paused sound, so ResumeGame restarts it only if it was playing and
    /// sound is still on.
    /// </summary>
    void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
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
