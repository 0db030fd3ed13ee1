/*
 * Runs a numbered tutorial for this shop, with the shared counter GuideManange.guide6Index as the
 * current step. doGuideStep sets up that step: it positions the dialogue and types a localized
 * line, lifts a target under the guide panel with setTagParent or a drag source with
 * setTagParent2, and points a finger at the target or loops it along a drag path. nextStep undoes
 * the step's reparenting, raises the counter, and either starts the next step or ends the session
 * and saves when the counter reaches 2, 10, 14, 19 or 26. backStep undoes a drag follow-up and
 * lowers the counter, and clickBack lets a tap on the dialogue finish the typing or, on talk-only
 * steps, advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GuideShop6 : MonoBehaviour
{

    /// <summary>
    /// Static handle, set in Awake, that points at the most recently awakened copy.
    /// </summary>
    public static GuideShop6 instance;
    public Camera mCamera;
    public Transform transf_panel;
    public Text t_talk;
    public GameObject i_talkBack, i_finger, i_pic;
    /// <summary>
    /// Seconds between typed characters: a 40-character line waits 39 times, about 1.95 s in all.
    /// </summary>
    private float talkSpeed = 0.05f;
    /// <summary>
    /// True while a line is still typing; clickBack uses it to choose between finishing the line
    /// and advancing.
    /// </summary>
    private bool isDoStrAction;
    private string str_talk;
    public Animator anim_finger;
    public Image myImage;
    /// <summary>
    /// Drag steps clear it, so neither the end of the typing nor a tap changes the finger they set
    /// up; nextStep sets it back to true.
    /// </summary>
    private bool isShowFinger = true;
    /// <summary>
    /// Target lifted by setTagParent, with its former parent; only one is held at a time, so each
    /// step calls resetTagParent before the next setTagParent, or the earlier parent is lost.
    /// </summary>
    private Transform tempTransformParent;
    private Transform tempTrans;
    /// <summary>
    /// Second slot for the source of a drag step and its former parent; setTagParent2 ignores new
    /// calls while it is filled.
    /// </summary>
    private Transform tempTransformParent2;
    private Transform tempTrans2;
    //引导对象
    public Transform guide_boluo;
    public Transform guide_boluoWanR;
    public Transform guide_rice;
    public Transform guide_riceStack;
    public Transform guide_boluoji;
    public Transform guide_tieBan;
    public Transform guide_shengXia;
    public Transform guide_kaolu;
    public Transform guide_shengTang;
    public Transform guide_tangGuo;
    [HideInInspector]
    public Transform guide_boluoWan, guide_boluoRou, guide_tangBaoWen;
    /// <summary>
    /// Parallel to talks_en; both hold 15 lines, and entry n must be the same line in each. Steps
    /// don't use them one for one: steps 0 to 3 show entries 0 to 3, step 5 entry 4, step 6 entry
    /// 5, step 8 entry 6, step 10 entry 7, step 12 entry 8, step 14 entry 9, step 17 entry 10, and
    /// steps 19, 20, 21 and 24 entries 11 to 14.
    /// </summary>
    private string[] talks_cn = { "欢迎来到泰式料理餐厅，我们现在就开始制作菠萝肉吧！", "点击这里，菠萝将会自动处理为菠萝肉，请稍等片刻就好。", "现在让我们开始制作菠萝炒饭吧！",
        "菠萝炒饭，需要用菠萝碗盛放，先做一个菠萝碗吧！","点击这里将菠萝碗摆放到桌面上。",
        "接下来需要开始炒饭，点击这里就可以开始炒饭喽！",
        "将炒饭放到菠萝碗里，这样一份简单的菠萝炒饭就做好喽！",
        "更美味的菠萝炒饭的诀窍就是，将菠萝肉放到做好的菠萝炒饭中，现在就开始做一份吧！",
         "将菠萝肉放到到菠萝炒饭中，这样一份加料的菠萝炒饭就可以出售喽！",
         "生虾需要烤制一番再加入菠萝饭中！",
         "将烤虾放到到菠萝炒饭中，这样一份烤虾菠萝炒饭就制作成功了，是不是很简单呢？",
         "现在让我们开始制作冬阴功汤吧！",
         "请点击这里，开始准备做汤！",
         "将生虾放到汤锅里，就可以开始做汤喽！",
         "刚做好的汤太烫了，需要放入保温台中才可以出售！"
    };
    private string[] talks_en = { "Welcome to the Thai restaurant, let's start making pineapple dishes now!", "Click here, the pineapple will be automatically processed as diced pineapple, please just wait a moment.", "Now let's start making pineapple fried rice!",
        "You need a pineapple bowl for pineapple fried rice, so firstly make a pineapple bowl!","Click here to place the pineapple bowl on the table.",
        "Now we are going to start the fried rice. Click here to start making the fried rice!",
        "Put the fried rice into the pineapple bowl, and a simple pineapple fried rice is ready!",
        "Putting the diced pineapple into the pineapple fried rice can make it more delicious, so start making one now!",
         "Put the diced pineapple into the pineapple fried rice, then the rich pineapple fried rice is ready!",
         "The raw shrimp needs to be grilled and then added to the pineapple rice!",
        "Put the grilled shrimp into the pineapple fried rice, and a pineapple fried rice with grilled shrimp is made successfully. Is it very simple?",
         "Now let's start making Tom Yum Kung soup!",
         "Please click here and start preparing soup!",
         "Put the raw shrimp into the stockpot, and you can start making soup!",
         "The soup is so hot that it needs to be placed in the heat retainer before it can be sold!"
    };
    /// <summary>
    /// Start point of the finger's drag loop; Vector3.zero means not yet captured. The first set-up
    /// of a drag step records the source position, a backStep re-run reuses it, and nextStep clears
    /// it when the drag pair ends.
    /// </summary>
    private Vector3 vec_start = Vector3.zero;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        t_talk.text = string.Empty;
        // The object stays hidden until doGuideStep switches it on.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Typed prefix length; it starts at 1 and is raised first, so two characters show at first.
    /// </summary>
    private int strindex = 1;
    /// <summary>
    /// Saves the target and its parent and then moves the target under the guide panel; with
    /// isSetFinger the finger is also brought to the top of the panel and placed on the target.
    /// Every call needs a matching resetTagParent.
    /// </summary>
    public void setTagParent(Transform trans, bool isSetFinger = true)
    {
        tempTrans = trans;
        tempTransformParent = trans.parent;
        trans.SetParent(transf_panel);
        if (isSetFinger)
        {
            // In uGUI the last sibling draws on top, so the finger stays above the target that was
            // just added.
            i_finger.transform.SetAsLastSibling();
            i_finger.transform.position = trans.transform.position;
        }
    }
    public void setFingerPosition(Vector3 position)
    {
        i_finger.transform.position = position;
    }
    /// <summary>
    /// Hides the finger and moves the target back to its saved parent; SetParent makes it the last
    /// child there, so its earlier sibling index isn't restored. tempTrans must hold a target when
    /// this is called.
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    /// <summary>
    /// Hides the finger and puts it back under the panel at its anchor with unit scale.
    /// </summary>
    private void resetFingerParent()
    {
        i_finger.SetActive(false);
        i_finger.transform.SetParent(transf_panel);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }

    public void setTagParent2(Transform trans)
    {
        // While a source is held, later calls return at once, so setting up a drag step again
        // without a reset can't overwrite the saved parent with the panel.
        if (tempTrans2)
        {
            return;
        }
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transf_panel);
        // As first sibling the source draws under the panel's other children, so the dialogue and
        // the finger stay over it.
        trans.SetAsFirstSibling();
    }
    public void resetTagParent2()
    {
        // Returns when nothing is held, so drag steps can call it without a check.
        if (tempTrans2 == null || tempTransformParent2 == null)
        {
            return;
        }
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
        tempTransformParent2 = null;
    }
    /// <summary>
    /// Sets up the step named by GuideManange.guide6Index; nextStep and backStep start it after
    /// they change the index.
    /// </summary>
    public IEnumerator doGuideStep()
    {
        // Yields once, so the set-up runs on the next frame after the index changes.
        yield return 0;
        // nextStep and backStep ignore calls while this flag is false.
        GuideManange.isDoGuide = true;
        gameObject.SetActive(true);
        // The finger starts each step hidden; a step shows it either here in its set-up or,
        // through showFinger, when its typing ends.
        i_finger.SetActive(false);
        // 重置页面
        switch (GuideManange.guide6Index)
        {
            case 0:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                // Language 0 picks the Chinese line; any other value picks the English one.
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                i_talkBack.SetActive(true);
                // The flag is set before the typing starts, so a tap in the same frame finishes
                // the line instead of advancing.
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 1:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                // The target is lifted while the line types; because tempTrans is now set, the end
                // of the typing shows the finger on it.
                setTagParent(guide_boluo);
                break;
            case 2:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 3:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_boluo);
                break;
            // No dialogue runs here, so showFinger is never called and the finger stays hidden;
            // only the target is lifted.
            case 4:
                i_talkBack.SetActive(false);
                setTagParent(guide_boluoji);
                break;
            case 5:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_boluoWanR);
                break;
            case 6:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_rice);
                break;
            case 7:
                i_talkBack.SetActive(false);
                setTagParent(guide_tieBan);
                break;
            // 拖动炒饭
            case 8:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(200, 140);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_riceStack);
                // Only the first set-up captures the start point; after a backStep the loop starts
                // again from the position first recorded.
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_riceStack.position;
                }
                i_finger.transform.position = vec_start;
                // Stops any tween still running on the finger, so loops from an earlier step don't
                // stack.
                i_finger.transform.DOKill();
                // A loop count of -1 repeats forever; each 2 s pass starts again at vec_start,
                // until nextStep ends the drag pair and kills the tween.
                i_finger.transform.DOMove(guide_boluoWan.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 9:
                // Follow-up to step 8: the drop target is lifted without moving the finger, so the
                // loop goes on, and made first sibling so it draws under the source, which is now
                // second.
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_boluoWan, false);
                guide_boluoWan.SetAsFirstSibling();
                break;

            // 第一步做炒饭1
            case 10:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                // Waits 0.2 s after the typing starts, then asks Shop6MakeFoodManager to create
                // the item for the guide and lifts guide_boluo; a nextStep during this wait stops
                // the set-up here.
                yield return new WaitForSeconds(0.2f);
                Shop6MakeFoodManager.instance.creatBoluoFanForGuide();
                setTagParent(guide_boluo);
                break;
            case 11:
                i_talkBack.SetActive(false);
                setTagParent(guide_boluoji);
                break;
            // 拖动菠萝肉
            case 12:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(200, 140);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[8] : talks_en[8];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_boluoRou);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_boluoRou.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_boluoWan.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 13:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_boluoWan, false);
                guide_boluoWan.SetAsFirstSibling();
                break;

            // 第二步第二个单子：
            case 14:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(200, 140);
                // This drag also waits 0.2 s first, then loops the finger from the raw shrimp to
                // guide_kaolu instead of the bowl, and requests the guide item last.
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[9] : talks_en[9];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                yield return new WaitForSeconds(0.2f);
                //点击虾
                setTagParent2(guide_shengXia);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_shengXia.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_kaolu.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                Shop6MakeFoodManager.instance.creatBoluoFanForGuide();
                break;
            case 15:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_kaolu, false);
                guide_kaolu.SetAsFirstSibling();
                break;
            // guide_kaolu is lifted again on its own with the finger hidden; nextStep returns it,
            // so step 17 can lift it again as a drag source.
            case 16:
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                setTagParent(guide_kaolu);
                break;
            // guide_kaolu is now the source and the bowl the target; vec_start was cleared when
            // step 15 ended, so a new start point is captured here.
            case 17:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(200, 140);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[10] : talks_en[10];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_kaolu);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_kaolu.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_boluoWan.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 18:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_boluoWan, false);
                guide_boluoWan.SetAsFirstSibling();
                break;
            // 做冬阴功汤
            case 19:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[11] : talks_en[11];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 20:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[12] : talks_en[12];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_shengTang);
                break;
            case 21:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(200, 140);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[13] : talks_en[13];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_shengXia);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_shengXia.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_tangGuo.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 22:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_tangGuo, false);
                guide_tangGuo.SetAsFirstSibling();
                break;
            case 23:
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                setTagParent(guide_tangGuo);
                break;
            // Unlike the other drag steps, this one places the dialogue at the centre.
            case 24:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[14] : talks_en[14];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent2(guide_tangGuo);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_tangGuo.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(guide_tangBaoWen.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 25:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                setTagParent(guide_tangBaoWen, false);
                guide_tangBaoWen.SetAsFirstSibling();
                break;
        }
    }
    /// <summary>
    /// 下一步
    /// </summary>
    public void nextStep()
    {
        // Ignored while no guide step is active, so taps and calls between sessions don't move the
        // counter.
        if (!GuideManange.isDoGuide)
        {
            return;
        }
        // 重置对话框
        switch (GuideManange.guide6Index)
        {
            // Talk-only steps just hide the dialogue; the next step shows it again if it needs it.
            case 0:
            case 2:
                i_talkBack.SetActive(false);
                break;
            // Steps that lifted a single target return it here, which also hides the finger.
            case 1:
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
                resetTagParent();
                break;
            case 7:
                resetTagParent();
                break;
            // The first step of a drag pair resets nothing, so the source and the finger loop
            // carry over into the follow-up step.
            case 8:
                break;
            // Ends a drag pair: target and source go back to their parents, the finger goes back
            // under the panel with its loop killed, and vec_start is cleared so the next drag
            // captures a new start.
            case 9:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                // SetParent made the source the last child of its parent; it is moved to sibling
                // index 1 instead.
                guide_riceStack.SetSiblingIndex(1);
                break;
            case 10:
                resetTagParent();
                break;
            case 11:
                resetTagParent();
                break;
            case 12:
                break;
            case 13:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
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
                resetTagParent();
                break;
            case 17:
                break;
            case 18:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 19:
                i_talkBack.SetActive(false);
                break;
            case 20:
                resetTagParent();
                break;
            case 21:
                break;
            case 22:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 23:
                resetTagParent();
                break;
            case 24:
                break;
            case 25:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;

        }
        // Resets the flag that drag steps cleared, so the next step can show the finger when its
        // typing ends.
        isShowFinger = true;
        GuideManange.guide6Index++;
        // Stops the old step's typing and any doGuideStep still in its wait, so nothing from that
        // step runs after the index has moved.
        StopAllCoroutines();

		// 结束引导
		if (GuideManange.guide6Index == 2 || GuideManange.guide6Index == 10 
			|| GuideManange.guide6Index == 14 || GuideManange.guide6Index == 19 || GuideManange.guide6Index == 26)
        {
            GuideManange.isDoGuide = false;
            transf_panel.gameObject.SetActive(false);
            GuideManange.saveGuideData();
            return;
        }
        else
        {
            StartCoroutine(doGuideStep());
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void backStep()
    {
        // Does nothing while no guide step is active.
        if (!GuideManange.isDoGuide)
        {
            return;
        }
        // 重置页面
        switch (GuideManange.guide6Index)
        {
            // Only the follow-up steps of drag pairs (9, 13, 15, 18, 22 and 25) are undone; going
            // back from them sets up the drag step again, with vec_start kept and the finger loop
            // restarted.
            case 13:
                resetTagParent();
                resetTagParent2();
                break;
            case 15:
                resetTagParent();
                resetTagParent2();
                break;
            case 18:
                resetTagParent();
                resetTagParent2();
                break;
            case 22:
                resetTagParent();
                resetTagParent2();
                break;
            case 25:
                resetTagParent();
                resetTagParent2();
                break;
            case 9:
                resetTagParent();
                resetTagParent2();
                break;
        }
        // Nothing limits the index from below: at 0 it becomes -1, which matches no case in
        // doGuideStep.
        GuideManange.guide6Index--;

        StartCoroutine(doGuideStep());
    }

    /// <summary>
    /// 打字机注入文本
    /// </summary>
    /// <returns></returns>
    private IEnumerator talkStrAction()
    {
        // Each step of the loop shows a longer prefix: for a five-letter word it waits, then shows
        // 2, 3, 4 and 5 letters, so there are Length - 1 waits. An empty line shows nothing and
        // goes straight to the end checks.
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // The finger is shown only for steps that hold a setTagParent target, and only while
        // isShowFinger is set.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
        {
            setAnimation();
        }
        // Clearing the flag makes the next tap on a talk-only step advance the guide.
        isDoStrAction = false;
    }

    /// <summary>
    /// 点击对话框点击
    /// </summary>
    public void clickBack()
    {
        // Taps are ignored while the dialogue is hidden, for example during steps with no
        // dialogue.
        if (!i_talkBack.activeSelf)
        {
            return;
        }
        // On talk-only steps 0, 2 and 19 the first tap finishes the line and the second advances;
        // on every other step a tap only finishes the line, and the step advances through its own
        // action.
        switch (GuideManange.guide6Index)
        {
            case 0:
            case 2:
            case 19:
                if (isDoStrAction)
                {
                    // StopAllCoroutines also stops a doGuideStep that is still waiting; these
                    // steps set up nothing after their typing starts.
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
                if (isDoStrAction)
                {
                    // Puts the typing at its end instead of stopping every coroutine, so a
                    // doGuideStep still in its 0.2 second wait (steps 10 and 14) goes on.
                    strindex = str_talk.Length;
                    showFinger();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    setAnimation();
                }
                break;
        }
    }

    private void showFinger()
    {
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }

    private void setAnimation()
    {
    }
}
