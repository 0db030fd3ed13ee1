/*
 * Runs a step-by-step in-game tutorial for a cooking shop, with GuideManange.guide5Index choosing
 * the step. doGuideStep builds a step one frame after it starts, nextStep tears the step down and
 * advances, and backStep partly undoes it and rebuilds the previous step. Scene objects are
 * highlighted by moving them under the mask panel transf_panel and later putting them back under
 * their saved parents; setTagParent and setTagParent2 each hold one object at a time. A pointing
 * finger either sits on a target or loops a DOTween move from a source to a drop target, while
 * talkStrAction types out dialogue and clickBack lets a tap finish the typing or advance talk-only
 * steps. Reaching index 13, 16, 25 or 36 ends the current segment, hides the panel and saves guide
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideShop5 : MonoBehaviour
{

    /// <summary>
    /// Set in Awake with no check, so if more than one instance wakes, the last one to run Awake is
    /// the one kept.
    /// </summary>
    public static GuideShop5 instance;

    public Camera mCamera;

    //遮罩
    public Transform transf_panel;
    //对白
    public Text t_talk;
    /// <summary>
    /// Dialogue bubble; clickBack ignores taps while it is inactive, and talk steps move its
    /// anchoredPosition, for example to (0, 50) at step 2 and (350, 0) at step 11.
    /// </summary>
    public GameObject i_talkBack;
    //手
    public GameObject i_finger;
    public GameObject i_pic;
    private bool isDoStrAction;
    /// <summary>
    /// Picked by GameBean.gameLanguage: 0 selects this array, and any other value selects talks_en
    /// at the same index; doGuideStep reads indices 0 to 5.
    /// </summary>
    private string[] talks_cn =
    {
        "恭喜您开启了日式料理餐厅，餐厅主营寿司、天妇罗，我们先从寿司制作入手。",
        "请耐心等待米饭制作完毕。",
        "干的不错，现在就卖掉寿司吧。",
        "现在我们可以做第二个主打菜了，天妇罗。",
        "寿司有不同的种类，现在我们就去做一个新式寿司。",
        "最后一种寿司，炙烤寿司，其做法独特，下来我们就做一个看看。",
        "拖动烤枪到寿司上进行炙烤哦！"

    };

    private string[] talks_en =
    {
        "Congratulations！You have opened a Japanese restaurant. The main business of the restaurant is sushi and tempura.",
        "Please wait patiently while the rice is cooked.",
        "Good job. Sell the sushi now.",
        "Now we can make the second main dish, tempura.",
        "There are different kinds of sushi, and now we're going to make a new type of sushi.",
        "The last type of sushi, grilled sushi, has a very unique way of doing it. Let's try and make one.",
        "Drag the grill gun onto the sushi and grill."

    };

    /// <summary>
    /// Line currently being typed; a talk step sets it before talkStrAction starts, and clickBack
    /// copies it whole into t_talk when a tap skips the typing.
    /// </summary>
    private string str_talk;
    public Animator anim_finger;

    /// <summary>
    /// Step 11 tints it black at alpha 0.666, step 12 makes it fully transparent and turns off
    /// raycastTarget so clicks reach what lies behind it; nextStep and backStep from step 12 turn
    /// raycastTarget back on.
    /// </summary>
    public Image myImage;

    /// <summary>
    /// Seconds between typewriter updates; each update reveals one more character.
    /// </summary>
    private float talkSpeed = 0.05f;


    /// <summary>
    /// Talk steps 2 and 11 clear it so that the end of typing does not reveal the finger; nextStep
    /// sets it true again before building the next step.
    /// </summary>
    private bool isShowFinger = true;
    /// <summary>
    /// Drag sources and drop targets: a lift step holds one source with setTagParent2 and loops the
    /// finger from it to guide_anban or the plate, and the following drop step lifts that target
    /// with setTagParent.
    /// </summary>
    public Transform guide_mifanR;
    public Transform guide_anban;
    public Transform guide_mifan;
    public Transform guide_jiemo;
    public Transform guide_sanwenyu;
    public Transform guide_qieziR;
    public Transform guide_miangang;
    public Transform guide_zhangyu;
    public Transform guide_zicai;
    public Transform guide_manyu;
    public Transform guide_danhuangjiang;
    public Transform guide_kaoqiang;

    public Shop5StackItemControl skItemControl;

    /// <summary>
    /// Hidden from the Inspector, so it must be assigned by code before steps 9 to 11, 23, 24, 34
    /// and 35 dereference it; trans_guest1 is likewise needed by step 11.
    /// </summary>
    [HideInInspector]
    public Transform guide_shousiPanzi;
    [HideInInspector]
    public Transform trans_guest1;



    /// <summary>
    /// Start point of the finger tween, where Vector3.zero means not captured yet. The first lift
    /// step to run copies its source position here, and later rebuilds reuse it until a drop step's
    /// nextStep sets it back to zero.
    /// </summary>
    private Vector3 vec_start = Vector3.zero;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Single slot for setTagParent/resetTagParent: the highlighted object and its original parent.
    /// A second setTagParent without a reset overwrites both.
    /// </summary>
    private Transform tempTransformParent;
    private Transform tempTrans;

    /// <summary>
    /// Second slot for setTagParent2; unlike the first, it refuses a new object while one is held.
    /// </summary>
    private Transform tempTransformParent2;
    private Transform tempTrans2;

    // Use this for initialization
    void Start()
    {
        t_talk.text = "";
        // Hidden at start; talk steps 0, 13, 16 and 25 activate it again.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves trans under the mask panel so it shows above the mask, remembering its old parent for
    /// resetTagParent. With isSetFinger, the finger becomes the last sibling so it draws over the
    /// target and is placed at its position; the finger's active state is left as it is.
    /// </summary>
    public void setTagParent(Transform trans, bool isSetFinger = true)
    {
        tempTrans = trans;
        tempTransformParent = trans.parent;
        trans.SetParent(transf_panel);
        if (isSetFinger)
        {
            i_finger.transform.SetAsLastSibling();
            i_finger.transform.position = trans.transform.position;
        }
    }
    public void setFingerPosition(Vector3 position)
    {
        i_finger.transform.position = position;
    }
    /// <summary>
    /// Dereferences tempTrans, so it needs a setTagParent call since the last reset; it also hides
    /// the finger.
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    //私有的请勿使用
    private void resetFingerParent()
    {
        // Puts the finger back directly under transf_panel at the panel's anchor, with unit scale,
        // and hides it so the next step starts from a known state.
        i_finger.SetActive(false);
        i_finger.transform.SetParent(transf_panel);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }




    /// <summary>
    /// Returns at once if an object is already held, so a repeated call keeps the first object and
    /// its saved parent. SetAsFirstSibling places the object first under the panel, so later
    /// siblings such as the finger draw over it.
    /// </summary>
    public void setTagParent2(Transform trans)
    {
        if (tempTrans2)
        {
            return;
        }
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transf_panel);
        trans.SetAsFirstSibling();
    }
    public void resetTagParent2()
    {
        // No-op when nothing is held, so nextStep can call it unconditionally on drop steps.
        if (tempTrans2 == null || tempTransformParent2 == null)
        {
            return;
        }
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
        tempTransformParent2 = null;
    }

    //执行打引导的步骤
    public IEnumerator doGuideStep()
    {

        //只是为了下一帧，需要让其他的物体先加载好
        yield return 0;

        //重置手信息
        i_finger.SetActive(false);

        // Each case starts with the finger hidden by the line above and turns it back on where
        // needed; an index with no case, such as -1, only hides it.
        switch (GuideManange.guide5Index)
        {

            #region 第一步，包含但不限于介绍了游戏内容

            case 0:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                this.gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;

            #endregion

            #region 米饭制作

            //介绍要点击米饭
            case 1:
                // Lifts the rice object above the mask and puts the finger on it; nextStep and
                // backStep both undo this with resetTagParent.
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                i_pic.SetActive(false);
                setTagParent(guide_mifanR, true);
                break;
            case 2:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_mifanR, true);
                StartCoroutine(talkStrAction());
                break;

            //引导拖动
            case 3:
                // Lift-step pattern: hold the source with setTagParent2, capture its position once
                // into vec_start and start the finger there.
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent2(guide_mifan);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mifan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                // DOMove over 2 seconds with SetLoops(-1) repeats forever, restarting from
                // vec_start on each loop; DOKill just before stops any earlier finger tween so two
                // loops never compete for the position.
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                break;
            // Drop-step pattern: the drop target is lifted without moving the finger and made
            // first sibling, while the loop started by the lift step keeps running because nothing
            // here kills it.
            case 4:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            #endregion

            #region 制作寿司，引导步骤

            //引导拖动-捷氏
            case 5:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_jiemo);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_jiemo.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 6:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;
            //三文鱼
            case 7:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_sanwenyu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_sanwenyu.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 8:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;
            //用餐盘辅助制作
            case 9:
                // Here guide_anban becomes the source and the plate the drop target, so the board
                // itself is held in the second slot.
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_anban);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_anban.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_shousiPanzi.position, 2, false).SetLoops(-1);
                break;
            case 10:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_shousiPanzi, false);
                guide_shousiPanzi.SetAsFirstSibling();
                break;
            case 11:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_shousiPanzi, true);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_shousiPanzi.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2, false).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;

            #endregion

            #region 天妇罗
            case 12:
                // Makes the mask invisible and lets clicks pass through it; the finger is shown
                // wherever step 11's still running tween has it.
                myImage.color = new Color(0, 0, 0, 0);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);

                anim_finger.SetBool("Idle", true);

                break;
            // Opens a new segment: nextStep cleared isDoGuide on reaching 13, so it is set again
            // here along with activating this object; cases 16 and 25 repeat this.
            case 13:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                this.gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 14:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                i_pic.SetActive(false);
                setTagParent(guide_qieziR, true);
                break;
            case 15:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                i_pic.SetActive(false);
                setTagParent(guide_miangang, true);
                break;
            case 16:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                this.gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                skItemControl.setNumFull();
                break;


            //引导拖动-米饭
            case 17:
                // Same lift/drop pairing as steps 3 to 10: lift steps 17, 19, 21 and 23, drop
                // steps 18, 20, 22 and 24.
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent2(guide_mifan);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mifan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                break;
            case 18:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //引导拖动-章鱼
            case 19:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_zhangyu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_zhangyu.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 20:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //引导拖动-紫菜
            case 21:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_zicai);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_zicai.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 22:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //用餐盘辅助制作
            case 23:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_anban);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_anban.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_shousiPanzi.position, 2, false).SetLoops(-1);
                break;
            case 24:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_shousiPanzi, false);
                guide_shousiPanzi.SetAsFirstSibling();
                break;
            case 25:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                this.gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                skItemControl.setNumFull();
                break;



            //引导拖动-米饭
            case 26:
                // In this block the parity flips: even steps 26 to 34 lift sources and odd steps
                // 27 to 35 lift drop targets, matching the groupings in nextStep and backStep.
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent2(guide_mifan);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mifan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                break;
            case 27:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //引导拖动-漫鱼
            case 28:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_manyu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_manyu.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 29:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;

            //引导拖动-蛋黄酱
            case 30:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_danhuangjiang);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_danhuangjiang.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 31:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //引导拖动-烤枪
            case 32:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_kaoqiang);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_kaoqiang.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_anban.position, 2, false).SetLoops(-1);
                break;
            case 33:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_anban, false);
                guide_anban.SetAsFirstSibling();
                break;


            //用餐盘辅助制作
            case 34:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent2(guide_anban);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_anban.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_shousiPanzi.position, 2, false).SetLoops(-1);
                break;
            case 35:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_shousiPanzi, false);
                guide_shousiPanzi.SetAsFirstSibling();
                break;



                #endregion

        }
    }
    public void nextStep()
    {
        // Does nothing outside an active segment, so calls after a segment ended cannot move the
        // index.
        if (!GuideManange.isDoGuide)
        {
            return;
        }

        // Cleanup before advancing. Lift steps keep their held source, finger tween and vec_start
        // so the following drop step reuses them. Drop steps release both slots, park the finger,
        // stop its tween and clear vec_start so the next lift step captures a fresh start.
        switch (GuideManange.guide5Index)
        {
            #region 第一步
            case 0:
                break;
            #endregion

            #region 第二步

            //介绍要点击米饭
            case 1:
            case 2:
                // Restoring the rice object matters before step 2 lifts it again; otherwise
                // setTagParent would record transf_panel as its parent.
                resetTagParent();
                break;
            #endregion

            #region 第三步，引导步骤

            //引导拖动
            case 3:
            case 5:
            case 7:
            case 9:
                break;
            case 4:
            case 6:
            case 8:
            case 10:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            // Step 11 leaves its plate lift and looping finger in place; nextStep at step 12 then
            // kills the tween and parks the finger.
            case 11:
                break;
            #endregion

            #region 天妇罗
            case 12:
                // Undoes step 12's finger state and makes the mask block clicks again before the
                // segment ends at index 13.
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;

                myImage.raycastTarget = true;
                break;
            case 13:
                break;
            case 14:
            case 15:
                // Releases the target lifted by step 14 or 15 with its finger.
                resetTagParent();
                break;
            case 16:
                break;
            //引导拖动-米饭
            case 17:

            case 19:
            case 21:
            case 23:
                break;
            case 18:
            case 20:
            case 22:
            case 24:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;

            case 25:
                break;



            //引导拖动-米饭
            case 26:

            case 28:
            case 30:
            case 32:
            case 34:
                break;
            case 27:
            case 29:
            case 31:
            case 33:
            case 35:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;


                #endregion
        }
        // Talk steps may have cleared isShowFinger; it is restored before the next step is built.
        isShowFinger = true;
        GuideManange.guide5Index++;
        // Stops the typewriter of the step just left so it cannot write a stale line into t_talk.
        StopAllCoroutines();

        // Segment ends: finishing step 12, 15, 24 or 35 moves the index to 13, 16, 25 or 36. The
        // flag is cleared, the panel hidden and progress saved, and no step is built.
        if (GuideManange.guide5Index == 13 || GuideManange.guide5Index == 16 || GuideManange.guide5Index == 25 || GuideManange.guide5Index == 36)
        {
            GuideManange.isDoGuide = false;
            transf_panel.gameObject.SetActive(false);
            GuideManange.saveGuideData();


        }
        else
        {
            StartCoroutine(doGuideStep());
        }


    }

    /// <summary>
    /// Goes back one step and rebuilds it. On even drag steps only the drop target from setTagParent
    /// is put back, as is the target of steps 1, 2, 14 and 15; the previous step then lifts its own
    /// items again.
    /// </summary>
    public void backStep()
    {

        if (!GuideManange.isDoGuide)
        {
            return;
        }
        switch (GuideManange.guide5Index)
        {
            #region 第一步
            case 0:
                break;
            #endregion

            #region 第二步

            //介绍要点击米饭
            case 1:
                resetTagParent();
                break;
            case 2:
                resetTagParent();
                break;
            #endregion

            #region 第三步，引导步骤

            //引导拖动
            case 3:
            case 5:
            case 7:
            case 9:
            case 11:
                break;
            case 4:
            case 6:
            case 8:
            case 10:
                // Only the drop target goes back; the source stays in setTagParent2's slot, so
                // when the lift step is rebuilt, its setTagParent2 call returns early and
                // vec_start still holds the start captured the first time.
                resetTagParent();
                break;
            #endregion
            #region 天妇罗
            case 12:
                // Step 11, rebuilt next, does not touch raycastTarget, so the mask is made to
                // block clicks again here.
                myImage.raycastTarget = true;
                break;
            case 13:
                break;

            case 14:
                resetTagParent();
                break;
            case 15:
                resetTagParent();
                break;
            case 16:
                break;
            //引导拖动-米饭
            case 17:

            case 19:
            case 21:
            case 23:
                break;
            case 18:
            case 20:
            case 22:
            case 24:
                resetTagParent();
                break;

            case 25:
                break;



            //引导拖动-米饭
            case 26:

            case 28:
            case 30:
            case 32:
            case 34:
                break;
            case 27:
            case 29:
            case 31:
            case 33:
            case 35:
                resetTagParent();
                break;


                #endregion
        }

        // No lower bound: from index 0 this becomes -1, which matches no case in doGuideStep.
        GuideManange.guide5Index--;
        StartCoroutine(doGuideStep());
    }



    /// <summary>
    /// Count of characters shown so far by talkStrAction; reset to 1 each time a line starts.
    /// </summary>
    public int strindex = 1;
    private IEnumerator talkStrAction()
    {
        t_talk.text = "";
        strindex = 1;
        // For a 5-character line, strindex goes 2, 3, 4, 5 with a 0.05 s wait before each step,
        // showing 2, 3, 4 and then all 5 characters after about 0.2 s; the loop then ends because
        // 5 is not less than 5.
        while (strindex < str_talk.Length)
        {
            strindex += 1;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // Once typing ends, the finger is revealed only if setTagParent holds a target and
        // isShowFinger is set.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
            setAnimation();
        // Cleared last, so clickBack treats the line as unfinished until the finger logic above
        // has run.
        isDoStrAction = false;
    }

    public void clickBack()
    {
        // Taps count only while the dialogue bubble is shown.
        if (!i_talkBack.activeSelf)
        {
            return;
        }
        switch (GuideManange.guide5Index)
        {
            //直接下一步的
            case 13:
            case 16:
            case 0:
            case 25:
                // Talk-only steps: a tap during typing shows the whole line at once, and a tap
                // after typing advances with nextStep.
                if (isDoStrAction)
                {
                    // StopAllCoroutines halts talkStrAction mid-line; the full str_talk is then
                    // written directly.
                    StopAllCoroutines();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                }
                else
                {
                    nextStep();
                }
                break;
            default:
                // Steps whose talk comes with a highlighted target: a tap only finishes the line
                // and shows the finger when isShowFinger allows; this method never advances these
                // steps.
                if (isDoStrAction)
                {
                    StopAllCoroutines();
                    showFinger();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    setAnimation();
                }
                break;
        }
    }

    //显示手（吐司说完后才显示）
    private void showFinger()
    {
        // Reached at the end of typing or when a tap skips it; steps 2 and 11 clear isShowFinger,
        // so there it leaves the finger as it is.
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }
    private void setAnimation()
    {

    }
}
