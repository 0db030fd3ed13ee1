/*
 * Soup pot station driven by state, where -1 is idle, 0 is cooking, 1 is waiting with failTime
 * counting down, and 2 is burnt. spawnFood starts cooking from -1. Update counts makeTime down,
 * and at zero getFood fills c_stack and returns the pot to -1. In state 1 the failTime countdown
 * leads to state 2, where touchDown, drag and touchUp let the burnt item i_trans_brunt be dropped
 * on the rubbish to return to -1. A single AudioSource plays either the cooking or the burning
 * loop, swapped by setSoundClip, and follows GameHUD pause and resume.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Spine;

//  煮汤
public class Shop4ZhuguoControl : MonoBehaviour
{

    [Header("煮锅数据文件")]
    public ShopUpgradeData myData;

    public StackItemControl c_stack;

    public RectTransform i_trans_brunt;

    private float makeTimeMax = 5;
    private float makeTime;


    public AudioClip sfx_making;
    public AudioClip sfx_burnting;

    private AudioSource as_sfx_making;

    public SkeletonGraphic spine_skeleton;
    private Spine.AnimationState spine_State;

    private int lv;

    protected Transform saveParent;

    public Image img_time;

    public Image img_timeBack;

    //  失败时间
    [HideInInspector]
    public float failTime = 12;
    [HideInInspector]
    public float failTimeConst = 12;

    string sp_idle = "idle";
    string sp_burnt = "zhuhu";
    string sp_close = "close";
    string sp_open = "open";

    string sp_zhu = "zhu";//--->持续锅加热动作
    string sp_zhuhao = "zhuhao";//--->开机器水烧开动作

    protected bool isPlaySound;

    private int state = -1;
    // Start is called before the first frame update
    void Start()
    {
        // lv picks the cooking time and the pot skin (guo1, guo2 and so on) for the object's whole
        // life.
        lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            gameObject.SetActive(false);
        }

        img_timeBack.gameObject.SetActive(false);

        makeTimeMax = myData.makeTime[lv];

        makeTime = makeTimeMax;

        // The burn countdown starts from failTimeConst.
        failTime = failTimeConst;

        saveParent = transform.parent;

        spine_skeleton.Skeleton.SetSkin("guo" + (lv + 1));
        spine_skeleton.Skeleton.SetSlotsToSetupPose();
        spine_State = spine_skeleton.AnimationState;

        spine_State.SetAnimation(0, sp_idle, true);

        i_trans_brunt.gameObject.SetActive(false);

        // Must exist before setSoundClip, which writes clip, loop and volume to it.
        as_sfx_making = gameObject.AddComponent<AudioSource>();

        setSoundClip(sfx_making, true);

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;

    }

    // Update is called once per frame
    void Update()
    {
        // All state timers freeze while the game is paused.
        if (GameHUD.instance && GameHUD.instance.isPauseGame)
        {
            return;
        }

        switch (state)
        {
            case 0:
                makeTime -= Time.deltaTime;

                // Fill grows from 0 to 1 as makeTime falls; with makeTimeMax 6 and 1.5 s left,
                // fill is 1 - 1.5/6 = 0.75.
                // A tutorial batch is measured against its own third.
                img_time.fillAmount = 1 - makeTime / (GuideManange.isDoGuide ? makeTimeMax / 3 : makeTimeMax);
                if (makeTime <= 0)
                {
                    img_timeBack.gameObject.SetActive(false);
                    getFood();
                    if (MusicControl.instance)
                    {
                        MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                    }

                    if (GuideManange.isDoGuide && GuideManange.guide4Index == 13)
                    {
                        GuideShop4.instance.nextStep();
                    }
                }
                break;
            case 1:
                // The burn countdown does not run during the guide, so the pot cannot burn there.
                if (GuideManange.isDoGuide)
                {
                    return;
                }
                // While the first selected prop is set, failTime holds its value.
                if (!PropManager.selectPropList[0])
                {
                    //  没有使用对应的道具
                    failTime -= Time.deltaTime;
                }


                if (failTime <= 0)
                {
                    // Reset before entering state 2 so the next countdown starts from the full
                    // time.
                    failTime = failTimeConst;
                    state = 2;
                    // Switches the single AudioSource to the burning loop before playing it.
                    setSoundClip(sfx_burnting, true);
                    playerSound();
                    spine_State.SetAnimation(0, sp_burnt, true);
                }
                break;
            case 2:
                break;
        }
    }

    void getFood()
    {
        stopSound();
        spine_State.SetAnimation(0, sp_idle, true);

        // The cooked result goes to the stack as a full set of portions.
        c_stack.setNumFull();
        //  完成

        makeTime = makeTimeMax;

        // Cooking ends straight in idle, so spawnFood can start the next batch.
        state = -1;
    }

    public void touchDown()
    {
        switch (state)
        {
            // Only a burnt pot reacts to a tap; idle, waiting and cooking pots, which have no case
            // here, do nothing.
            case 1:
            case -1:

                break;
            case 2:
                GameManager.instance.tempGameobject = gameObject;
                // The burnt item moves under the canvas because updatePoint converts the pointer
                // in canvas space.
                i_trans_brunt.SetParent(GameManager.instance.mCanvas.transform);
                updatePoint();
                // The burning loop stops and the idle animation plays while the item is held;
                // touchUp restores both if the item is not binned.
                stopSound();
                spine_State.SetAnimation(0, sp_idle, true);
                i_trans_brunt.gameObject.SetActive(true);
                break;
        }
    }

    public void touchUp()
    {
        if (state == 2)
        {
            if (GameManager.instance.tempRubbish != null)
            {
                // A fixed 10 goes to reduceGold, and the pot returns to idle.
                GameManager.instance.tempRubbish.reduceGold(10);
                state = -1;
            }
            else
            {
                spine_State.SetAnimation(0, sp_burnt, true);
                playerSound();
            }

            // The item is put back and hidden whether or not it was binned.
            resetPoint(i_trans_brunt);

            i_trans_brunt.gameObject.SetActive(false);
        }

        // Cleared on every release, including when touchDown registered nothing.
        GameManager.instance.tempGameobject = null;
    }

    public void drag()
    {
        if (state == 2)
        {
            updatePoint();
        }

    }
    void updatePoint()
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.instance.mCanvas.transform as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out var localPoint))
            i_trans_brunt.anchoredPosition = localPoint;
    }
    protected virtual void resetPoint(RectTransform mRectTransform)
    {
        mRectTransform.transform.SetParent(saveParent);
        mRectTransform.transform.localScale = Vector3.one;
        mRectTransform.anchoredPosition = Vector2.zero;
    }


    public void spawnFood()
    {
        // Ignored unless idle, so a pot that is cooking, waiting or burnt does not restart.
        if (state == -1)
        {
            setSoundClip(sfx_making, true);
            playerSound();
            spine_State.SetAnimation(0, sp_close, false);
            // close plays once, and then zhu loops with no gap.
            spine_State.AddAnimation(0, sp_zhu, true, 0);
            state = 0;

            img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
            img_time.fillAmount = 0;

            if (GuideManange.isDoGuide)
            {
                // Tutorial batches take a third of the time: makeTimeMax 9 starts at 3 s, and
                // after 1.5 s the bar shows 1 - 1.5/3 = 0.5.
                makeTime = makeTimeMax / 3;
            }
            //--->任务
            TaskShop.updateChapterTask("3_8", 1, false);

            if (GuideManange.isDoGuide && GuideManange.guide4Index == 12)
            {
                GuideShop4.instance.nextStep();
            }
        }
    }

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
        stopSound();

        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }

    void setSoundClip(AudioClip clip, bool isLoop)
    {
        // A null clip leaves the previous clip and loop setting in place.
        if (clip != null)
        {
            as_sfx_making.clip = clip;
            as_sfx_making.loop = isLoop;
            as_sfx_making.volume = MusicControl.instance.musicVolume;
        }

    }

    void playerSound()
    {
        // Does not restart a clip that is already playing, and stays silent when sound is off.
        if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying)
        {
            as_sfx_making.Play();
        }
    }

    void stopSound()
    {
        if (as_sfx_making && as_sfx_making.isPlaying)
        {
            as_sfx_making.Stop();
        }
    }
}
