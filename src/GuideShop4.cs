/*
 * Runs a numbered, step-by-step tutorial overlay for a cooking shop scene, driven by the shared
 * static counter GuideManange.guide4Index. For each step, doGuideStep picks a localized line and
 * has talkStrAction type it out one character at a time. It also lifts the step's target object
 * onto transf_panel so the target shows above the dim overlay, and either points the finger at it
 * or loops the finger along a drag path. nextStep undoes whatever the current step lifted,
 * increments the counter, and starts the next step; at 10, 18 and 27 it instead ends that section,
 * hides the panel and saves. backStep does the reverse. clickBack lets a tap finish the typing
 * early, and on the intro steps a second tap advances. Lifting and restoring go through two
 * single-entry slots, so each setTagParent or setTagParent2 call must be followed by its matching
 * reset before the slot is reused.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideShop4 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GuideShop4 to wake is the one other code reaches through this
    /// field.
    /// </summary>
    public static GuideShop4 instance;
    public Camera mCamera;

    /// <summary>
    /// Container that step targets are moved into so they draw above the overlay. The finger is
    /// parented back here by resetFingerParent, and the whole panel is deactivated when a section
    /// ends.
    /// </summary>
    public Transform transf_panel;

    /// <summary>
    /// Not set in the inspector, yet read by steps 6–8 (guide_box, guide_duckMeat) and 14–16 and
    /// 23–25 (guide_wan), so it must be assigned before those steps run.
    /// </summary>
    [HideInInspector]
    public Transform guide_box;
    [HideInInspector]
    public Transform guide_duckMeat;
    [HideInInspector]
    public Transform guide_wan;

    /// <summary>
    /// Inspector-assigned objects that individual steps lift onto the panel as the thing to tap.
    /// </summary>
    public Transform guide_boxR;
    public Transform guide_duckRaw;
    public Transform guide_DuckM;
    public Transform guide_DuckCut;
    public Transform guide_wanR;

    public Transform guide_mian_sheng;
    public Transform guide_mianM;
    public Transform guide_mian_shu;
    public Transform guide_mianjiang;
    public Transform guide_roumo_sheng;
    public Transform guide_roumo_shu;
    public Transform guide_chaoguo;

    /// <summary>
    /// Drop target for the serving steps 8, 16 and 25, where the finger loops from the food to this
    /// position. It must be assigned before those steps run.
    /// </summary>
    [HideInInspector]
    public Transform trans_guest1;

    public Text t_talk;
    /// <summary>
    /// Seconds between typed characters. A 40-character line runs 39 loop passes, about 1.95 s.
    /// </summary>
    private float talkSpeed = 0.05f;
    /// <summary>
    /// i_talkBack is the dialogue box, whose active state also gates clickBack. i_finger is the
    /// pointer, and i_pic is a picture that steps 1, 2, 11, 12 and 21 hide.
    /// </summary>
    public GameObject i_talkBack, i_finger, i_pic;
    /// <summary>
    /// True while talkStrAction is still typing; clickBack reads it to choose between finishing the
    /// text and advancing.
    /// </summary>
    private bool isDoStrAction;
    private string str_talk;
    /// <summary>
    /// Steps that should not reveal the finger when typing ends set this to false, and nextStep
    /// sets it back to true. The drag and serve steps set it false but activate the finger
    /// themselves.
    /// </summary>
    private bool isShowFinger = true;

    /// <summary>
    /// Parallel to talks_en: a step uses the same index in both arrays, chosen by
    /// GameBean.gameLanguage == 0, so both arrays must keep the same order and length. Index 13 is
    /// shown by both step 16 and step 25.
    /// </summary>
    private string[] talks_cn = new string[]{
         "欢迎来到中国老北京烤鸭餐厅，美味的烤鸭现在就开始制作吧！",
         "点击卷饼，将卷饼准备好并放在桌子上。",
         "点击生鸭肉，将其挂在烤炉内开始烤制。",
         "请耐心等待烤鸭制作完毕。",
         "点击烤炉内的烤鸭，进行收取，如果不收取，烤鸭会糊哦！",
         "点击片鸭台上的鸭肉3下，切一份鸭肉出来。",
         "鸭肉切好了，放入盘子中准备销售吧。",
         "太棒了，鸭肉卷饼做好了，快卖掉它吧。",
         "恭喜你解锁了炸酱面，因为制作复杂，我们先开始练习煮面吧。",
         "点击面碗，先放置一个面碗在桌子上。",
         "点击生面，煮锅将会自动开始进行煮面。",
         "请耐心等待面条煮熟。",
         "好了，将熟面拖动到碗中，就可以进行售卖了。",
         "现在将面条卖个这位客人吧。",
         "炸酱面怎么能缺了炸酱呢，现在就去做吧。",
         "将面酱拖入到平底锅中。",
         "点击肉末，将肉末放入平底锅中，和面酱进行组合制作。",
         "请等待炸酱制作完成。",
         "现在就将炸酱放入提前做好的面中吧。",
         "好了，香喷喷的炸酱面做好了，卖给客人吧。"
    };

    private string[] talks_en = new string[]{
        "Welcome to Peking Roast Duck Restaurant. Let's make yummy roast ducks now.",
        "Click pancake to place the steamed pancake and little dish.",
        "Click duck to hang it in the oven and then toast it above the fire.",
        "Please wait patiently for the roast duck to be done.",
        "Click to get the duck or it will be burnt.",
        "Click the duck meat on the sliced stand three times to get one portion.",
        "The duck meat is done.Now put it in the dish for serving customers.",
        "Perfect! The roast duck pancake is done. Let's sell it to customers now.",
        "Congratulations! You have unlocked the zhajiang mian. As it's a little complicate,let's begin with practicing boiling noodles first.",
        "Click the bowl to place one bowl on the table first.",
        "Click the flour and then the noodles will be boiled automatically in the saucepan.",
        "Please wait patiently for the noodles.",
        "Perfect! Drag noodles to the bowl and sell them customers.",
        "Now sell noodles to this customer.",
        "As the core of zhajiang mian, zhajiang sauce is indispensable. Let's make it now.",
        "Drag sweet bean sauce to the pan.",
        "Click ground meat to place it in the pan and cook with the sweet bean sauce.",
        "Please wait patiently for the zhajiang sauce to be finished.",
        "Now put zhajiang sauce in the noodles which you have prepared before.",
        "Wonderful！The yummy zhajiang mian is ready. Let's sell it to customers."
    };

    /// <summary>
    /// Number of characters currently shown by talkStrAction. Reset to 1 at the start of each line.
    /// </summary>
    public int strindex = 1;

    /// <summary>
    /// Single slot holding the object lifted by setTagParent and the parent it came from. Calling
    /// setTagParent again before resetTagParent overwrites the saved pair.
    /// </summary>
    private Transform tempTransformParent;
    private Transform tempTrans;

    /// <summary>
    /// Second slot, used by setTagParent2 for drag sources. This lets a source and its drop target
    /// be lifted at the same time (steps 14/15, 19/20, 23/24).
    /// </summary>
    private Transform tempTransformParent2;
    private Transform tempTrans2;

    /// <summary>
    /// Drives the finger's "Idle" bool, which setAnimation and the drag steps switch.
    /// </summary>
    public Animator anim_finger;

    /// <summary>
    /// Start point of the looping drag tween. Vector3.zero means not yet captured: the first drag
    /// step records its source position here, and nextStep clears it back to zero once the drag or
    /// serve part is done.
    /// </summary>
    private Vector3 vec_start = Vector3.zero;

    /// <summary>
    /// Full-screen overlay. Alpha 0.666 dims the scene behind the lifted objects and alpha 0 clears
    /// it. Steps 9, 17 and 26 also turn off raycastTarget so taps reach the game, and
    /// nextStep/backStep turn it back on.
    /// </summary>
    public Image myImage;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clears the text and hides this object until an intro step (0, 10 or 18) activates it again.
    /// </summary>
    void Start()
    {
        t_talk.text = string.Empty;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Records the target and its parent, then moves it under the panel. SetParent keeps world
    /// position by default, so it stays where it was on screen. With isSetFinger, the finger is
    /// made the last sibling so it draws on top, then placed over the target. Steps 7, 15, 20 and
    /// 24 pass false because the finger is already running a drag tween.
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

    /// <summary>
    /// Moves the finger in world space without touching its parent or tween.
    /// </summary>
    public void setFingerPosition(Vector3 position)
    {
        i_finger.transform.position = position;
    }

    /// <summary>
    /// Hides the finger and returns the slot-one object to its saved parent. It needs a prior
    /// setTagParent, because tempTrans is used without a check.
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    /// <summary>
    /// 重置finger的父亲
    /// </summary>
    private void resetFingerParent()
    {
        i_finger.SetActive(false);
        // Returns the finger to the panel with a zero anchored offset and unit scale, so later
        // steps start from a known placement after a drag tween moved it.
        i_finger.transform.SetParent(transf_panel);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Like setTagParent but for the second slot, and it leaves the finger alone. Used for the item
    /// that is dragged.
    /// </summary>
    public void setTagParent2(Transform trans)
    {
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transf_panel);
    }

    public void resetTagParent2()
    {
        // Returns without change when slot two is empty, so cleanup paths can call it whether or
        // not the step lifted anything. Only tempTrans2 is cleared afterwards.
        if (tempTrans2 == null || tempTransformParent2 == null) return;
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
    }

    /// <summary>
    /// Sets up the step given by GuideManange.guide4Index. The first yield defers all work by one
    /// frame, and the finger is hidden before any case runs, so each case shows only what it needs.
    /// Steps with text start talkStrAction, which may reveal the finger and set its animation when
    /// typing ends.
    /// </summary>
    public IEnumerator doGuideStep()
    {
        yield return 0;
        i_finger.SetActive(false);
        switch (GuideManange.guide4Index)
        {
            // Intro step: centred dialogue, no target. It marks the guide as running and shows
            // this object; a tap then advances through clickBack.
            case 0:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            // Waits one second, then raises the dialogue by 50 and lifts guide_boxR with the
            // finger placed on it.
            case 1:
                yield return new WaitForSeconds(1f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_boxR);
                break;
            case 2:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_duckRaw);
                break;
            // Waiting steps 3 and 4 lift the cooking object but clear isShowFinger, so no pointer
            // appears after the text.
            case 3:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_DuckM);
                StartCoroutine(talkStrAction());
                break;
            case 4:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_DuckM);
                StartCoroutine(talkStrAction());
                break;
            case 5:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_DuckCut);
                StartCoroutine(talkStrAction());
                break;
            // Drag demo: the finger moves from the meat to guide_box over 2 s and restarts forever
            // (SetLoops(-1)). DOKill first stops any earlier tween on the finger so two moves
            // never run at once.
            case 6:
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_duckMeat);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_duckMeat.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_box.position, 2).SetLoops(-1);
                break;
            // Hides the dialogue and lifts guide_box without moving the finger. SetAsFirstSibling
            // puts it first among the panel's children, so it draws behind the finger and the
            // other lifted items.
            case 7:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_box, false);
                guide_box.SetAsFirstSibling();
                break;
            // Serve step: dims the overlay, moves the dialogue right, and loops the finger from
            // guide_box to the guest. vec_start is normally zero here because nextStep at step 7
            // cleared it.
            case 8:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_box);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_box.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Clears the overlay and stops it catching raycasts so the player can complete the
            // serve in the game itself.
            case 9:
                myImage.color = new Color(0, 0, 0, 0f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Intro to the noodle section. Index 10 is also where nextStep ends the first section,
            // so this case runs only when something else restarts the guide at 10.
            case 10:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[8] : talks_en[8];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 11:
                yield return new WaitForSeconds(1f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[9] : talks_en[9];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_wanR);
                break;
            case 12:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[10] : talks_en[10];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_mian_sheng);
                break;
            // Waiting step: lifts the pot with the finger hidden, like steps 3 and 4.
            case 13:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[11] : talks_en[11];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_mianM);
                StartCoroutine(talkStrAction());
                break;
            // Lifts the cooked noodles through slot two, keeping slot one free for the bowl lifted
            // in step 15, and loops the finger from the noodles to the bowl.
            case 14:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-100, 60);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[12] : talks_en[12];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_mian_shu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mian_shu.position;
                }
                i_finger.SetActive(true);
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_wan.position, 2).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                guide_mian_shu.SetAsFirstSibling();
                break;
            case 15:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_wan, false);
                guide_wan.SetAsFirstSibling();
                break;
            case 16:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[13] : talks_en[13];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_wan);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_wan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 17:
                myImage.color = new Color(0, 0, 0, 0f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Intro to the sauce section. It also has Shop4MakeFoodManager create a noodle dish
            // through creatMian before typing starts.
            case 18:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[14] : talks_en[14];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                creatMian();
                StartCoroutine(talkStrAction());
                break;
            // Same pattern as step 14: the sauce goes into slot two and the finger loops from the
            // sauce to the pan.
            case 19:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-100, 60);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[15] : talks_en[15];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_mianjiang);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mianjiang.position;
                }
                i_finger.SetActive(true);
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_chaoguo.position, 2).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                guide_mianjiang.SetAsFirstSibling();
                break;
            case 20:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_chaoguo, false);
                guide_chaoguo.SetAsFirstSibling();
                break;
            case 21:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[16] : talks_en[16];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_roumo_sheng);
                break;
            case 22:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[17] : talks_en[17];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_chaoguo);
                StartCoroutine(talkStrAction());
                break;
            // Lifts the cooked meat sauce into slot two and loops the finger toward guide_wan,
            // which step 24 then lifts as the drop target.
            case 23:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-200, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[18] : talks_en[18];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_roumo_shu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_roumo_shu.position;
                }
                i_finger.SetActive(true);
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_wan.position, 2).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                guide_roumo_shu.SetAsFirstSibling();
                break;
            case 24:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_wan, false);
                guide_wan.SetAsFirstSibling();
                break;
            case 25:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[13] : talks_en[13];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_wan);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_wan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 26:
                myImage.color = new Color(0, 0, 0, 0f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
        }
    }

    /// <summary>
    /// Advances the guide, but only while GuideManange.isDoGuide is true. The switch first undoes
    /// what the current step left behind: lifted objects, the finger's parent and tween, vec_start
    /// and the overlay's raycast flag. It then resets isShowFinger and increments the index.
    /// </summary>
    public void nextStep()
    {
        if (!GuideManange.isDoGuide) return;
        switch (GuideManange.guide4Index)
        {
            case 0:
                break;
            case 1:
                resetTagParent();
                break;
            case 2:
                resetTagParent();
                break;
            case 3:
                resetTagParent();
                break;
            case 4:
                resetTagParent();
                break;
            case 5:
                resetTagParent();
                break;
            case 6:
                break;
            // End of a drag pair: restores the lifted drop target, parks the finger back on the
            // panel, stops its looping tween and clears vec_start so the next drag captures a new
            // start point.
            case 7:
                resetTagParent();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 8:
                break;
            case 9:
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 10:
                break;
            case 11:
                resetTagParent();
                break;
            case 12:
                resetTagParent();
                break;
            case 13:
                resetTagParent();
                break;
            case 14:
                break;
            case 15:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 16:
                break;
            case 17:
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 21:
                resetTagParent();
                break;
            case 22:
                resetTagParent();
                break;
            case 23:
                break;
            case 24:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 25:
                break;
            case 26:
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
        }
        isShowFinger = true;
        GuideManange.guide4Index++;
        // Stops typing or any other coroutine on this behaviour. DOTween tweens are not
        // coroutines, which is why the cases above call DOKill.
        base.StopAllCoroutines();
        // 10, 18 and 27 are each one past the last step of a section, so reaching one ends that
        // section. For example, finishing step 9 gives 10: the guide stops, the panel hides,
        // progress is saved, and no step coroutine starts.
        if (GuideManange.guide4Index == 10 || GuideManange.guide4Index == 18 || GuideManange.guide4Index == 27)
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
    /// Steps back one index and replays that step, again only while the guide runs. Only the cases
    /// that lifted something or disabled raycasts restore that before the decrement. For example,
    /// at 9 the overlay catches raycasts again, and step 8 then re-lifts guide_box and restarts the
    /// serve tween.
    /// </summary>
    public void backStep()
    {
        if (!GuideManange.isDoGuide) return;
        switch (GuideManange.guide4Index)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                resetTagParent();
                break;
            case 8:
                break;
            case 9:
                myImage.raycastTarget = true;
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                resetTagParent();
                resetTagParent2();
                break;
            case 16:
                break;
            case 17:
                myImage.raycastTarget = true;
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                resetTagParent();
                resetTagParent2();
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                break;
            case 24:
                resetTagParent();
                resetTagParent2();
                break;
            case 25:
                break;
            case 26:
                myImage.raycastTarget = true;
                break;
        }
        GuideManange.guide4Index--;
        StartCoroutine(doGuideStep());
    }

    /// <summary>
    /// 文字出现效果
    /// </summary>
    private IEnumerator talkStrAction()
    {
        // Types str_talk one character per talkSpeed. With "abc", strindex goes 1→2 (shows "ab")
        // and then 2→3 (shows "abc"), and the loop ends. When typing finishes, the finger is
        // revealed if a slot-one target exists, and its animation is set if isShowFinger allows.
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // Transform's implicit bool is false for null, so steps with no lifted target never show
        // the finger here.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
        {
            setAnimation();
        }
        isDoStrAction = false;
    }

    /// <summary>
    /// 点击对话框
    /// </summary>
    public void clickBack()
    {
        // Taps are ignored while the dialogue box is hidden, as in steps 7, 9, 15, 17, 20, 24 and
        // 26.
        if (!i_talkBack.activeSelf)
        {
            return;
        }
        switch (GuideManange.guide4Index)
        {
            // Intro steps have no target. The first tap finishes the typing, and a tap after the
            // text is complete calls nextStep.
            case 0:
            case 10:
            case 18:
                if (isDoStrAction)
                {
                    StopAllCoroutines();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                }
                else
                {
                    nextStep();
                }
                break;
            // Other steps are advanced only by nextStep being called; a tap here just skips to the
            // full line and does the same finger and animation work talkStrAction would do at its
            // end.
            default:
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

    /// <summary>
    /// Activates the finger only when the current step has not cleared isShowFinger.
    /// </summary>
    private void showFinger()
    {
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }

    /// <summary>
    /// Drag and serve steps, and the overlay-off steps that follow them, set "Idle" to true. Every
    /// other step sets it to false.
    /// </summary>
    private void setAnimation()
    {
        if (GuideManange.guide4Index == 6
            || GuideManange.guide4Index == 7
            || GuideManange.guide4Index == 8
            || GuideManange.guide4Index == 9
            || GuideManange.guide4Index == 14
            || GuideManange.guide4Index == 15
            || GuideManange.guide4Index == 16
            || GuideManange.guide4Index == 17
            || GuideManange.guide4Index == 19
            || GuideManange.guide4Index == 20
            || GuideManange.guide4Index == 23
            || GuideManange.guide4Index == 24
            || GuideManange.guide4Index == 25
            || GuideManange.guide4Index == 26
            )
        {
            anim_finger.SetBool("Idle", true);
        }
        else
        {
            anim_finger.SetBool("Idle", false);
        }
    }

    /// <summary>
    /// 创建炸酱面供新手制作
    /// </summary>
    private void creatMian()
    {
        Shop4MakeFoodManager.instance.creatZhajiangmianForGuide();
    }
}
