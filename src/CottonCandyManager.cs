/*
 * Runs the cotton candy machine, one timed batch at a time. A dropped ingredient starts a batch
 * with a colour-specific Spine animation and a looping sound. Update counts the batch down and
 * fills the timer image, and when time runs out a coroutine places the finished candy at the first
 * empty output point. CottonCandyControl reads the static isEnterMachine flag, which the machine's
 * pointer enter and exit handlers set, and calls working with its food type. GameHUD pause and
 * resume events pause and restart the making sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class CottonCandyManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so the most recently awakened machine is the one that ingredients reach.
    /// </summary>
    public static CottonCandyManager instance;

    public static bool isEnterMachine = false;

    public ShopUpgradeData myData;

    /// <summary>
    /// Overwritten in Start by myData.makeTime[lv].
    /// </summary>
    private float makeTimeMax = 1 * 5;
    private float makeTime;

    public GameObject[] obj_cottoncandy;

    public Transform[] pointList;
    private bool isMakeing = false;

    public Image img_time, img_timeBack;

    public AudioClip sfx_making;
    AudioSource as_sfx_making;

    protected bool isPlaySound = false;

    public SkeletonGraphic skeletonAnimation;
    Spine.AnimationState skeletonAnimationState;

    string sp_idle = "idle";
    string sp_open_red = "open_hongse";
    string sp_open_yellow = "open_huangse";
    string sp_open_purple = "open_zise";

    int lv;
    GameObject obj_tempFood;

    /// <summary>
    /// Holds one entry per pointList point. A destroyed candy compares equal to null in Unity, so
    /// its point counts as empty again.
    /// </summary>
    GameObject[] pointListTemp;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
        pointListTemp = new GameObject[pointList.Length];
        makeTimeMax = myData.makeTime[lv];
        makeTime = makeTimeMax;

        // Skin names are one-based: level 0 uses "lv1".
        skeletonAnimation.Skeleton.SetSkin("lv" + (lv + 1));
        // Resets slots so attachments from the newly set skin are shown.
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimationState = skeletonAnimation.AnimationState;

        skeletonAnimationState.SetAnimation(0, sp_idle, true);

        img_timeBack.gameObject.SetActive(false);

        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            // Start keeps running after the object is deactivated, so the audio source is still
            // added and the pause events are still subscribed.
            this.gameObject.SetActive(false);
        }

        as_sfx_making = this.gameObject.AddComponent<AudioSource>();
        as_sfx_making.clip = sfx_making;
        as_sfx_making.loop = true;

        as_sfx_making.volume = MusicControl.instance.musicVolume;

        // Paired with the unsubscriptions in OnDestroy, so a destroyed machine is not called.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    public void working(FoodItemControl.FoodType foodType)
    {
        // An ingredient dropped during a batch is ignored here and still returns to its slot.
        if (isMakeing)
        {
            return;
        }

        if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
            as_sfx_making.Play();

        // Any other food type leaves obj_tempFood and the animation as they were from the previous
        // batch.
        switch (foodType)
        {
            case FoodItemControl.FoodType.shop3_candy_yellow:
                obj_tempFood = obj_cottoncandy[0];
                skeletonAnimationState.SetAnimation(0, sp_open_yellow, true);
                break;
            case FoodItemControl.FoodType.shop3_candy_red:
                obj_tempFood = obj_cottoncandy[1];
                skeletonAnimationState.SetAnimation(0, sp_open_red, true);
                break;
            case FoodItemControl.FoodType.shop3_candy_purple:
                obj_tempFood = obj_cottoncandy[2];
                skeletonAnimationState.SetAnimation(0, sp_open_purple, true);
                break;
        }

        isMakeing = true;
        // The timer background is shown only for VIP players; img_time is still filled each frame.
        img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
        img_time.fillAmount = 0;

        if (GuideManange.isDoGuide)
        {
            // Tutorial batches take a third of the time, so a 6-second makeTimeMax gives 2
            // seconds.
            makeTime = makeTimeMax / 3;
        }
    }

    public void pointEnter()
    {
        isEnterMachine = true;
    }

    public void pointUpExit()
    {
        isEnterMachine = false;
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused the batch timer is frozen.
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }

        if (isMakeing)
        {
            makeTime -= Time.deltaTime;
            // Fill grows from 0 to 1 as time runs out; with 5 seconds left of 5 it is 0, with 1
            // left it is 0.8.
            // A tutorial batch is measured against its own third.
            img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);
            if (makeTime <= 0)
            {
                isMakeing = false;
                // Restores the full duration before spawning, so the next non-tutorial batch is
                // not shortened.
                makeTime = makeTimeMax;
                img_timeBack.gameObject.SetActive(false);
                // Returns to idle without looping.
                skeletonAnimationState.SetAnimation(0, sp_idle, false);
                StartCoroutine(createCottonCandy());
            }
        }
    }

    public IEnumerator createCottonCandy()
    {
        // The stop sound, finish sound and candy spawn happen one frame after the batch ends.
        yield return 0;

        if (as_sfx_making)
        {
            //我声音停止
            as_sfx_making.Stop();
        }

        if (MusicControl.instance)
        {
            MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
        }

        // Only the first empty point gets candy. If every point is occupied, the batch ends with
        // no candy created.
        for (int i = 0; i < pointList.Length; i++)
        {
            if (pointListTemp[i] == null)
            {
                GameObject food = Instantiate(obj_tempFood);
                food.transform.SetParent(pointList[i]);
                food.transform.localScale = Vector3.one;
                food.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                pointListTemp[i] = food;

                // At tutorial step 18 the guide is given the new candy as its target before it
                // advances.
                if (GuideManange.isDoGuide)
                {
                    if (GameBean.select_chapter == 2)
                    {
                        //第三家走guide3教程
                        if (GuideManange.guide3Index == 18)
                        {
                            GuideShop3.instance.guide_candyDone = food.transform;
                            GuideShop3.instance.nextStep();
                        }
                    }
                }

                break;
            }
        }
    }

    void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            // Remembers that the sound was interrupted, so resume restarts only a sound that was
            // actually playing.
            isPlaySound = true;
        }
    }

    void ResumeGame()
    {
        // The sound setting is checked at resume time, so turning sound off during the pause keeps
        // the sound silent.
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
