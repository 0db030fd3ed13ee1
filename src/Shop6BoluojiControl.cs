/*
 * Runs a timed production machine. startWorking starts one batch, with a Spine start-then-work
 * animation, a looping sound, a fill ring and a shortened time during the tutorial. Update counts
 * the batch down while the game is not paused. When the time runs out, it plays the end animation
 * and creates up to useNum[lv] boluorou items in free slots, activating as many boluowan items.
 * Start shows only the slots allowed by the upgrade levels and unlock progress, and picks the
 * skeleton matching the machine level. GameHUD pause and resume events pause the loop sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class Shop6BoluojiControl : MonoBehaviour
{
    /// <summary>
    /// Machine upgrade record: its level sets the batch time, the batch count and the skeleton
    /// used.
    /// </summary>
    public ShopUpgradeData data_boluoji;
    /// <summary>
    /// Its useNum at the current level sets how many boluorou slots are open.
    /// </summary>
    public ShopUpgradeData data_boluorouR;
    /// <summary>
    /// Its useNum at the current level sets how many boluowan slots are open.
    /// </summary>
    public ShopUpgradeData data_boluoWanR;

    public GameObject[] group_canwei_boluorou;
    public GameObject[] group_canweiSuo_boluorou;

    public GameObject[] group_canwei_boluowan;
    public GameObject[] group_canweiSuo_boluowan;

    public SkeletonGraphic[] spine_skeleton;
    public Spine.AnimationState spine_boluoji_state;
    public GameObject pb_boluorou;
    public GameObject pb_boluoFan;
    private float makeTimeMax = 5f;
    private float makeTime;
    private bool isMaking;
    public AudioClip sfx_making;
    private AudioSource as_sfx_making;
    private int lv;
    public Image img_time;
    public Image img_timeBack;
    private string sp_idle = "idle";
    private string sp_end = "end";
    private string sp_start = "start";
    private string sp_work = "warking";
    /// <summary>
    /// Tracks the item created in each boluorou slot. A destroyed item compares equal to null,
    /// which frees the slot again.
    /// </summary>
    private GameObject[] pointListTemp_boluorou;
    /// <summary>
    /// Pre-placed items that are switched on rather than instantiated.
    /// </summary>
    public Transform[] baoluoWan_list;
    protected bool isPlaySound;

    // Start is called before the first frame update
    void Start()
    {
        lv = GameBean.getShopBean().shopUpgradeList_lv[data_boluoji.key];
        pointListTemp_boluorou = new GameObject[group_canwei_boluorou.Length];
        for (int i = 0; i < group_canwei_boluorou.Length; i++)
        {
            group_canwei_boluorou[i].SetActive(false);
            // Slot i is shown when i is below the allowed count and the feature is unlocked. For
            // example, a count of 3 opens slots 0, 1 and 2.
            if (i < data_boluorouR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_boluorouR.key]]
                && GameBean.getShopBean().getOpenProgress() >= data_boluorouR.unlockLevel)
            {
                group_canwei_boluorou[i].SetActive(true);
            }
        }
        // Hides one fewer lock marker than the allowed count. For example, a count of 3 hides
        // markers 0 and 1. This loop does not check unlockLevel.
        for (int i = 0; i < data_boluorouR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_boluorouR.key]] - 1; i++)
        {
            group_canweiSuo_boluorou[i].SetActive(false);
        }
        for (int i = 0; i < group_canwei_boluowan.Length; i++)
        {
            group_canwei_boluowan[i].SetActive(false);
            if (i < data_boluoWanR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_boluoWanR.key]]
                && GameBean.getShopBean().getOpenProgress() >= data_boluoWanR.unlockLevel)
            {
                group_canwei_boluowan[i].SetActive(true);
            }
        }
        for (int i = 0; i < data_boluoWanR.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_boluoWanR.key]] - 1; i++)
        {
            group_canweiSuo_boluowan[i].SetActive(false);
        }
        for (int i = 0; i < spine_skeleton.Length; i++)
        {
            // Every skeleton gets skin "lv" plus lv+1, so level 0 uses "lv1". Only the skeleton at
            // index lv is shown and animated.
            this.spine_skeleton[i].initialSkinName = string.Empty;
            spine_skeleton[i].Skeleton.SetSkin("lv" + (lv + 1));
            spine_skeleton[i].Skeleton.SetSlotsToSetupPose();
            if (i == lv)
            {
                spine_boluoji_state = spine_skeleton[i].AnimationState;
                this.spine_boluoji_state.SetAnimation(0, this.sp_idle, false);
                spine_skeleton[i].gameObject.SetActive(true);
                // Subscribed only on the active skeleton's state.
                spine_boluoji_state.Complete += HandleEventComplete;
            }
            else
            {
                spine_skeleton[i].gameObject.SetActive(false);
            }
        }

        img_timeBack.gameObject.SetActive(false);
        // Replaces the default of 5 seconds with the level's time.
        makeTimeMax = data_boluoji.makeTime[lv];
        makeTime = makeTimeMax;

        as_sfx_making = this.gameObject.AddComponent<AudioSource>();
        as_sfx_making.clip = sfx_making;
        as_sfx_making.loop = true;
        // Volume is copied once here, so later music volume changes do not reach this source.
        as_sfx_making.volume = MusicControl.instance.musicVolume;
        // These are static events, so OnDestroy must unsubscribe, or they would keep calling a
        // destroyed machine.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    private void HandleEventComplete(TrackEntry trackEntry)
    {
        if (sp_end == trackEntry.animation.name)
        {
        }
    }

    private void Update()
    {
        // While paused, the batch timer does not advance.
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }
        if (isMaking)
        {
            makeTime -= Time.deltaTime;
            // Fill rises from 0 to 1 over the run; with makeTimeMax 6 and 1.5 s left the fill is
            // 0.75.
            // A tutorial batch is measured against its own third.
            img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);
            if (makeTime <= 0)
            {
                img_timeBack.gameObject.SetActive(false);
                this.spine_boluoji_state.SetAnimation(0, this.sp_end, false);
                // Queues idle to play after end finishes.
                this.spine_boluoji_state.AddAnimation(0, this.sp_idle, false, 0);
                isMaking = false;
                // The full time is restored, and startWorking shortens it again for the next
                // tutorial batch.
                makeTime = makeTimeMax;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                }
                if (as_sfx_making)
                {
                    as_sfx_making.Stop();
                }
                // Each pass creates at most one of each item, so extra passes find no free slot
                // and do nothing. For example, useNum 2 with one free boluorou slot creates one
                // boluorou.
                for (int i = 0; i < data_boluoji.useNum[lv]; i++)
                {
                    spawnBoluoRou();
                    spawnBoluoWan();
                }
            }
        }
    }

    public void startWorking()
    {
        // Calls made while a batch is running are ignored; batches are not queued.
        if (!isMaking)
        {
            if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
            {
                as_sfx_making.Play();
            }
            this.spine_boluoji_state.SetAnimation(0, this.sp_start, false);
            this.spine_boluoji_state.AddAnimation(0, this.sp_work, true, 0);
            isMaking = true;

            // The fill ring is shown only to VIP players, although Update still advances it.
            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;
            TaskShop.updateChapterTask("5_7", 1);

            if (GuideManange.isDoGuide)
            {//引导时间缩短
                // For example, makeTimeMax 6 gives a 2-second tutorial batch.
                makeTime = makeTimeMax / 3;
            }
            if (GuideManange.isDoGuide && GameBean.select_chapter == 5)
            {
                GuideShop6.instance.nextStep();
            }
        }
    }

    public void spawnBoluoFan(GameObject item)
    {
        // The item passed in is hidden only if the manager reports success.
        if (Shop6MakeFoodManager.instance.spawnBoluoWan())
        {
            item.SetActive(false);
            if (GuideManange.isDoGuide && GameBean.select_chapter == 5 && GuideManange.guide6Index == 5)
            {
                GuideShop6.instance.nextStep();
            }
        }
    }

    private void spawnBoluoRou()
    {
        for (int i = 0; i < group_canwei_boluorou.Length; i++)
        {
            // A slot counts as free only if no tracked item is in it, it is open, and it has no
            // children.
            if (pointListTemp_boluorou[i] == null && group_canwei_boluorou[i].activeSelf && group_canwei_boluorou[i].transform.childCount == 0)
            {
                GameObject mItem = Instantiate(pb_boluorou);
                pointListTemp_boluorou[i] = mItem;
                mItem.transform.SetParent(group_canwei_boluorou[i].transform);
                mItem.transform.localScale = Vector3.one;
                mItem.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(Shop6MakeFoodManager.instance.sfx_box_appear);
                }
                if (GuideShop6.instance && i == 0)
                {
                    // The item in slot 0 becomes the tutorial's target.
                    GuideShop6.instance.guide_boluoRou = mItem.transform;
                }
                if (GuideManange.isDoGuide && GameBean.select_chapter == 5 && GuideManange.guide6Index == 11)
                {
                    GuideShop6.instance.nextStep();
                }
                // Fills one slot per call.
                break;
            }
        }
    }

    private void spawnBoluoWan()
    {
        for (int i = 0; i < baoluoWan_list.Length; i++)
        {
            // An item is activated only if its slot is open and the item is currently off.
            if (baoluoWan_list[i].parent.gameObject.activeSelf && !baoluoWan_list[i].gameObject.activeSelf)
            {
                baoluoWan_list[i].gameObject.SetActive(true);
                // Checks only the chapter and guide index, not whether the tutorial is running.
                if (GameBean.select_chapter == 5 && GuideManange.guide6Index == 4)
                {
                    GuideShop6.instance.nextStep();
                }
                break;
            }
        }
    }

    private void PuaseGame()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Pause();
            // Remembers that the sound was paused, so ResumeGame restarts only a sound this method
            // paused.
            isPlaySound = true;
        }
    }
    private void ResumeGame()
    {
        // Resumes only while a batch is still running and sound is enabled; the flag is cleared in
        // every case.
        if (isMaking && as_sfx_making && isPlaySound && GameBean.isSoundOn == 1)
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
