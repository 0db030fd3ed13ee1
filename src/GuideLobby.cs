/*
 * Runs the lobby and shop tutorial as an overlay. doGuideStep reads the shared
 * GuideManange.guideIndex to choose a step. It types a localized line into a speech bubble and
 * lifts one or two target controls onto the overlay, with a pointing finger. nextStep undoes that
 * step's changes and bumps the index; it then either starts the next step or, when the new index
 * is 5, 25, 31 or 46, hides the overlay and ends the run. clickBack handles taps on the overlay
 * itself. Lifted controls live in two slots, so each setGameobject call must be matched by a
 * resetGameobject before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideLobby : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can reach the overlay even after Start has deactivated it.
    /// </summary>
    public static GuideLobby instance;

    public Text t_talk;
    /// <summary>
    /// i_talkBack is the speech bubble that holds t_talk; i_finger is the pointer moved onto each
    /// highlighted control, and its animation is driven through anim_finger's Idle flag.
    /// </summary>
    public GameObject i_talkBack, i_finger;
    public Animator anim_finger;
    Image i_backImage;
    /// <summary>
    /// True while talkStrAction is still typing; clickBack uses it to choose between finishing the
    /// text and moving on.
    /// </summary>
    bool isDoStrAction;

    /// <summary>
    /// First lift slot: tempTrans is the control under the finger and tempTransformParent is where
    /// it came from. talkStrAction reads tempTrans to decide whether the finger should appear.
    /// </summary>
    Transform tempTransformParent, tempTrans;
    /// <summary>
    /// Second lift slot, for a control raised alongside the first one without moving the finger.
    /// </summary>
    Transform tempTransformParent2, tempTrans2;
    public Transform trans_shop1, trans_upgrade, trans_upgrade2;
    [HideInInspector]
    public Transform guide_upgradeItem1, guide_taskItem1, guide_upgradeItem2;
    /// <summary>
    /// Both tables are read in parallel: doGuideStep takes entry n from talks_cn when
    /// GameBean.gameLanguage is 0 and from talks_en otherwise, so they must keep the same 13
    /// entries in the same order.
    /// </summary>
    string[] talks_cn = {
        "终于等到你啦！我是Melody，从这一刻起，你将作为一名厨师开始你的美食生涯。"
        ,"鉴于你是新手，我们就从简单的餐车开始，请点击这里进入游戏。"

        ,"欢迎来到店铺界面，我们在这里可对店铺进行各种操作。"
        ,"点击这里，开始第一关的游戏。"

        ,"太棒了，恭喜你赚到了第一桶金，那么我们开始升级店铺吧！"
        ,"完成店铺的任务，可获得丰富的奖励哦，点击这里。"
        ,"领取已经完成任务的奖励吧。"
        ,"现在，我们去升级店铺装饰吧，点击这里进入。"
        ,"终于可以雇佣侍者了，点击这里进入侍者界面。"
        ,"侍者可提升店铺挂机营收，点击这里雇佣侍者。"
        ,"点击这里，用金币升级饮料机。"
        ,"现在，我们就去体验下升级后的变化吧，点击这里开始。"
        ,"升级店铺装饰，可带来很多好处，点击这里进行升级。"
    };

    string[] talks_en = {
        "Welcome to Restaurant Tycoon. I'm Melody. From now on, you'll start your gourmet journey as a super chef."
        ,"As a beginner, we'd better start from the easy food truck. Tap here to play."

        ,"Welcome to the restaurant interface. You can enjoy all kinds of restaurant operations."
        ,"Tap here to start level 1."

        ,"Congratulations! You have earned your first bucket of gold. Now let's upgrade the restaurants."
        ,"Rich rewards will be offered after completing the restaurant tasks .Tap here."
        ,"Pick rewards after completing the tasks."
        ,"Now let's upgrade the interior items. Tap here to start."
        ,"You can hire waiters now. Tap here to enter the waiter interface."
        ,"Waiters can help to raise earnings when hanging. Tap here to hire waiters."
        ,"Tap here to upgrade the juice dispenser with your coins."
        ,"Now let's experience the new changes after upgrading. Tap here to start."
        ,"Upgrade the interior items will make it more enjoyable. Tap here to upgrade."
    };

    /// <summary>
    /// The line currently being typed; talkStrAction and clickBack both read it.
    /// </summary>
    string str_talk;
    /// <summary>
    /// Seconds between characters in talkStrAction.
    /// </summary>
    float talkSpeed = 0.05f;
    /// <summary>
    /// Number of characters shown so far; clickBack jumps it to the full length.
    /// </summary>
    public int strindex = 1;

    // Use this for initialization
    void Awake() {
        instance = this;
        i_backImage = GetComponent<Image>();
    }
	void Start () {
        // The overlay starts hidden with an empty bubble; the steps that open a run set it active
        // again.
        t_talk.text = "";
        gameObject.SetActive(false);
	}

   

    /// <summary>
    /// Moves the control under this overlay so it draws above the overlay's own image, and
    /// remembers its old parent in the first slot. The finger is then made the overlay's last child
    /// so it draws over the lifted control, and placed at the control's world position. Calling
    /// this again before resetGameobject overwrites the stored parent of the first control.
    /// </summary>
    public void setGameobject(Transform trans) {
        tempTrans = trans;
        tempTransformParent = trans.parent;
        trans.SetParent(this.transform);

        i_finger.transform.SetAsLastSibling();
        i_finger.transform.position = trans.transform.position;
    }
    /// <summary>
    /// Hides the finger and returns the first-slot control to its parent. SetParent appends it as
    /// the last child there, which is why some nextStep cases then move it to the front. tempTrans
    /// must be set, so this may only follow setGameobject.
    /// </summary>
    public void resetGameobject() {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    /// <summary>
    /// Same lift as setGameobject without touching the finger; undone by resetGameobject2.
    /// </summary>
    public void setGameobject2(Transform trans) {
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(this.transform);
    }
    public void resetGameobject2() {
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
    }

    /// <summary>
    /// Coroutine that shows the step named by GuideManange.guideIndex. It marks the guide active
    /// first, so nextStep already accepts calls during the 0.45 s wait. Steps 20 to 30 sit in the
    /// outer switch and steps 0 to 4, 44 and 45 in the default branch; any other index shows
    /// nothing. Steps that never activate the overlay (1, 22, 24, 27, 45) rely on it still being on
    /// from the step before.
    /// </summary>
    public IEnumerator doGuideStep() {
        GuideManange.isDoGuide = true;
        yield return new WaitForSeconds(0.45f);

        switch (GuideManange.guideIndex) {
            case 20:
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                // A negative x scale mirrors the finger; steps 21 and 29 set it back to 1.
                i_finger.transform.localScale = new Vector3(-1, 1, 1);
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setGameobject(ShopInforControl.instance.b_upgrade_chufang.transform);
                break;
            case 21:
                // With the row's layout group off, lifting guide_upgradeItem1 out of the row does
                // not make the remaining items reflow; nextStep case 21 turns the group back on.
                if(ShopInforControl.instance)
                    ShopInforControl.instance.sw_FoodContent.GetComponent<HorizontalLayoutGroup>().enabled = false;
                
                i_finger.transform.localScale = new Vector3(1, 1, 1);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(210, 0);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[10] : talks_en[10];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                yield return new WaitForSeconds(0.3f);
                // The item row is lifted before the button, so among the overlay's children the
                // order ends up row, button, finger, and the button draws over its row.
                setGameobject2(guide_upgradeItem1);
                setGameobject(trans_upgrade);
                break;
            case 22:
                // This follow-up step only moves the finger to the next control and starts its
                // animation; no new line is typed.
                setGameobject(ShopInforControl.instance.guide_step22);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                break;
            case 23:
                gameObject.SetActive(true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[11] : talks_en[11];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setGameobject(ShopInforControl.instance.guide_step23);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                break;
            case 24:
                setGameobject(ShopInforControl.instance.guide_step4);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                break;

            case 25:
                // The finger is hidden before typing starts; talkStrAction shows it when the line
                // finishes, by which time the lift 0.3 s below has set tempTrans.
                gameObject.SetActive(true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 116);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                i_finger.SetActive(false);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                yield return new WaitForSeconds(0.3f);
                setGameobject(ShopInforControl.instance.b_renwu.transform);
                break;
            case 26:
                // The task list and the parent of the claim control both stop laying out, so the
                // lifted row and control leave gaps instead of shifting their neighbours; nextStep
                // case 26 turns sv_task's group back on.
                ShopInforControl.instance.sv_task.GetComponent<VerticalLayoutGroup>().enabled = false;
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(70, -145);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                ShopInforControl.instance.guide_step26.parent.GetComponent<VerticalLayoutGroup>().enabled = false;
                setGameobject2(guide_taskItem1);
                setGameobject(ShopInforControl.instance.guide_step26);
                break;
            case 27:
                setGameobject(ShopInforControl.instance.guide_step27);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                break;
            case 28:
                i_finger.transform.localScale = new Vector3(-1, 1, 1);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setGameobject(ShopInforControl.instance.b_upgrade_zhuangshi.transform);
                break;
            case 29:
                i_finger.transform.localScale = new Vector3(1, 1, 1);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(230, 0);
                i_talkBack.SetActive(true);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                break;
            case 30:
                // Grants 1300 gold as this step opens, before the second upgrade is pointed at.
                GameBean.addPlayerGolds(1300, true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(230, 0);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[12] : talks_en[12];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                yield return new WaitForSeconds(0.3f);
                setGameobject2(guide_upgradeItem2);
                setGameobject(trans_upgrade2);
                break;
            
            default:
                switch (GuideManange.guideIndex) {
                    case 0:
                        (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                        i_finger.SetActive(false);
                        gameObject.SetActive(true);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        break;
                    case 1:
                        (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(347, -85);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        setGameobject(trans_shop1);
                        break;
                    case 2:
                        // Waits a further 3 s, so this line appears about 3.45 s after nextStep
                        // started the step.
                        yield return new WaitForSeconds(3);
                        (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                        gameObject.SetActive(true);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        break;
                    case 3:
                        gameObject.SetActive(true);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        setGameobject(ShopInforControl.instance.guide_step3);
                        break;
                    case 4:
                        StopAllCoroutines();
                        setGameobject(ShopInforControl.instance.guide_step4);
                        i_finger.SetActive(true);
                        anim_finger.SetBool("Idle", false);
                        break;
                    // Steps 44 and 45 form a separate run; nextStep ends it when the index reaches
                    // 46.
                    case 44:
                        gameObject.SetActive(true);
                        (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[8] : talks_en[8];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        setGameobject(ShopInforControl.instance.b_waiter.transform);
                        break;
                    case 45:
                        (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-291, -145);
                        str_talk = GameBean.gameLanguage == 0 ? talks_cn[9] : talks_en[9];
                        i_talkBack.SetActive(true);
                        isDoStrAction = true;
                        StartCoroutine(talkStrAction());
                        setGameobject(ShopInforControl.instance.b_hireWaiter.transform);
                        break;
                }
                break;
        }
    }
    
    /// <summary>
    /// Closes the current step and advances; it is ignored unless a guide run is active. The first
    /// switch undoes what doGuideStep did for this index: it hides the bubble and finger, releases
    /// the slots, and restores sibling order and layout groups. Some cases also save progress here.
    /// The analytics event carries the index from before the increment, for example guide_3 when
    /// leaving step 3.
    /// </summary>
    public void nextStep() {
        if (!GuideManange.isDoGuide)
            return;
        switch (GuideManange.guideIndex) {
            case 0:
                i_talkBack.SetActive(false);
                break;
            case 1:
                i_talkBack.SetActive(false);
                resetGameobject();
                break;
            case 2:
                i_talkBack.SetActive(false);
                break;

            case 3:
                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                resetGameobject();
                // Returned controls are moved to the front of their parent.
                ShopInforControl.instance.guide_step3.SetAsFirstSibling();
                break;
            // Steps 20 and 4 leave the bubble up; only the lifted control is released.
            case 20:
            case 4:
                resetGameobject();
                break;

            case 21:
                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                resetGameobject();
                resetGameobject2();
                guide_upgradeItem1.SetAsFirstSibling();
                if (ShopInforControl.instance)
                    ShopInforControl.instance.sw_FoodContent.GetComponent<HorizontalLayoutGroup>().enabled = true;
                break;
            case 22:
                resetGameobject();
                i_finger.SetActive(false);
                break;
            case 23:
                resetGameobject();
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                ShopInforControl.instance.guide_step23.SetAsFirstSibling();
                // Both controls are moved to the front, guide_step3 last, so it ends up as the
                // first child.
                ShopInforControl.instance.guide_step3.SetAsFirstSibling();
                break;
            case 24:
            case 25:
                resetGameobject();
                i_finger.SetActive(false);
                break;

            case 26:
                ShopInforControl.instance.sv_task.GetComponent<VerticalLayoutGroup>().enabled = true;
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(70, 0);

                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                resetGameobject();
                resetGameobject2();
                guide_taskItem1.SetAsFirstSibling();
                GuideManange.saveGuideData();
                break;
            case 27:
                resetGameobject();
                i_finger.SetActive(false);
                GuideManange.saveGuideData();

                break;

            case 28:
                i_finger.SetActive(false);
                resetGameobject();
                // This extra increment plus the one below skips step 29. Leaving 28 saves 29, then
                // the index becomes 30 and doGuideStep runs the gold-and-upgrade step.
                GuideManange.guideIndex = GuideManange.guideIndex + 1;
                GuideManange.saveGuideData();
                break;
            case 29:
                i_talkBack.SetActive(false);
                GuideManange.saveGuideData();
                break;

            case 30:
                resetGameobject();
                resetGameobject2();
                guide_upgradeItem2.SetAsFirstSibling();
                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(70, 0);
                break;

            case 44:
                resetGameobject();
                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                break;
            case 45:
                resetGameobject();
                i_finger.SetActive(false);
                i_talkBack.SetActive(false);
                break;
        }
        TRPlatform.StatisticsCustomEvent("guide_" + GuideManange.guideIndex);
        GuideManange.guideIndex = GuideManange.guideIndex + 1;
        
        // After the bump, 5, 25, 31 and 46 end a run: the guide stops and the overlay hides. The
        // end at 5 is the only one not saved here. Any other value starts the next step.
        if (GuideManange.guideIndex == 5 
            || GuideManange.guideIndex == 25 
            || GuideManange.guideIndex == 31
            || GuideManange.guideIndex == 46) {
            if (GuideManange.guideIndex >= 22 && GuideManange.guideIndex <= 25)
                GuideManange.guideIndex = 25;
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);

            if (GuideManange.guideIndex == 25 
                || GuideManange.guideIndex == 31
                || GuideManange.guideIndex == 46) 
                GuideManange.saveGuideData();
        } else {
            StartCoroutine(doGuideStep());
        }
        // While the index is 22, 23 or 24 each advance is saved as well; readGuideSave turns any
        // of those back into 23 on load.
        if (GuideManange.guideIndex >= 22 && GuideManange.guideIndex < 25)
            GuideManange.saveGuideData();
    }

    /// <summary>
    /// Types str_talk one character every talkSpeed seconds. strindex rises before each wait, so
    /// the first update shows two characters, and a 40-character line takes 39 ticks, about 1.95 s.
    /// At the end the finger is shown only if a control is lifted, its animation starts and
    /// isDoStrAction is cleared.
    /// </summary>
    IEnumerator talkStrAction() {
        t_talk.text = "";
        strindex = 1;
        while (strindex < str_talk.Length) {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        if (tempTrans)
            i_finger.SetActive(true);
        anim_finger.SetBool("Idle", false);
        isDoStrAction = false;
    }

    /// <summary>
    /// Handles a tap on the overlay. On the text-only steps 0 and 2, a tap completes a line that is
    /// still typing, and a later tap advances. On the listed steps that point at a lifted control,
    /// a tap only completes the typing and shows the finger; it never advances. Other indices
    /// ignore the tap.
    /// </summary>
    public void clickBack() {
        switch (GuideManange.guideIndex) {
            case 0:
            case 2:
                if (isDoStrAction) {
                    // Stopping by name only halts coroutines started by name; talkStrAction is
                    // started from its enumerator, so strindex is put at the end: its next tick
                    // writes the whole line and ends it.
                    StopCoroutine("talkStrAction");
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    strindex = str_talk.Length;
                } else {
                    nextStep();
                }
                break;
            case 20:
            case 23:
            case 25:
            case 26:
            case 28:
            case 30:
            case 1:
            case 3:
            case 44:
                if (isDoStrAction) {
                    StopCoroutine("talkStrAction");
                    i_finger.SetActive(true);
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    strindex = str_talk.Length;
                    anim_finger.SetBool("Idle", false);
                }
                break;
        }
    }
}
