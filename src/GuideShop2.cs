/*
 * Runs a two-part tutorial overlay for a barbecue shop, driven by the shared index
 * GuideManange.guide2Index: steps 0 to 4 form the first part and 5 to 8 the second. doGuideStep
 * shows a step's speech line, which talkStrAction types out one character at a time, and moves the
 * step's target object under this overlay so it is drawn inside it, with the finger pointing at
 * it. nextStep releases the current step's targets, advances the index, and then either runs the
 * next step or, at 5 or 9, hides the overlay and saves progress. backStep releases the same way
 * and reruns the previous step. Because only one parent per slot is remembered, each setTagParent
 * must be undone before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideShop2 : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one other code reaches.
    /// </summary>
    public static GuideShop2 instance;
    //UI界面
    public Camera mCamera;
    public Text t_talk;
    /// <summary>
    /// Seconds per typed character. A 20-character line needs 19 waits, about 0.95 seconds, before
    /// it is complete.
    /// </summary>
    float talkSpeed = 0.05f;
    //每个文字出现的速度
    public GameObject i_talkBack;
    public GameObject i_finger;

    public GameObject i_pic;

    /// <summary>
    /// True while talkStrAction is typing. clickBack reads it to decide whether a tap finishes the
    /// line or moves on.
    /// </summary>
    private bool isDoStrAction = false;

    private string str_talk;

    public Animator anim_finger;

    Image myImage;

    #region 语言
    /// <summary>
    /// Steps 0 to 3 index this array by their own step number. Step 4 sets no text, so steps 5 to 8
    /// use entries 4 to 7.
    /// </summary>
    string[] talks_cn = { "欢迎来到巴西风情烤肉店，我们现在就开始烤肉吧！",
            "请点击这里，放置烤肉餐盘。",
            "点击牛肉串，开始肉串烤制。",
            "拖动烤肉酱到餐盘上，搭配牛肉串一同出售。",
            "炸薯条机已经解锁，我们现在可以开始制作薯条了。",
            "点击炸薯条机，开始薯条制作。",
            "请耐心等待薯条制作完成。",
            "点击薯条机，收取薯条，如果不点击，薯条会炸糊哦！"
        };
    string[] talks_en = { "Welcome to the Brazil Barbecue Shop. Let's start the barbecue now. ",
            "Tap here to place the barbecue plates.",
            "Tap on the beef kebabs to grill.",
            "Drag the barbecue sauce to the plate. Sold together with the beef kebabs.",
            "The deep fryer has been unlocked. Let's make fries now.",
            "Tap on the deep fryer to make fries.",
            "Please wait patiently for the fries to be done.",
            "Tap on the deep fryer to collect fries. If not, the fries will be burnt."
        };
    #endregion


    private void Awake() {

        instance = this;
    }
    // Use this for initialization
    void Start() {
        t_talk.text = "";
        myImage = GetComponent<Image>();
        // The overlay starts hidden. Steps 0 and 5 switch it on when a guide part begins.
        gameObject.SetActive(false);
    }
    Transform tempTransformParent;
    Transform tempTrans;
    /// <summary>
    /// Moves the target under this overlay so it draws above it, and remembers its old parent. Only
    /// one target is held at a time. A second call before resetTagParent overwrites the saved
    /// parent, and the first target is never put back; setTagParent2 holds a second one.
    /// </summary>
    public void setTagParent(Transform trans, bool isSetFinger = true) {
        tempTrans = trans;
        tempTransformParent = trans.parent;
        trans.SetParent(transform);
        if (isSetFinger) {
            // Making the finger the last sibling draws it above the target that was just
            // reparented, so it is not covered.
            i_finger.transform.SetAsLastSibling();
            i_finger.transform.position = trans.transform.position;
        }
    }

    //设置手指的坐标
    public void setFingerPosition(Vector3 position) {
        i_finger.transform.position = position;
    }

    /// <summary>
    /// Puts back the target set by setTagParent; with none held it only hides the finger.
    /// </summary>
    public void resetTagParent() {
        i_finger.SetActive(false);
        // Unity's bool test is false for both null and destroyed objects, so a missing or
        // destroyed target is simply skipped.
        if (tempTrans) tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }

    // The second slot holds the spoon through the sauce drag of step 4, while the first holds the plate.
    Transform tempTransformParent2;
    Transform tempTrans2;
    void setTagParent2(Transform trans) {
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transform);
    }
    void resetTagParent2() {
        if (tempTrans2) tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
    }

    /// <summary>
    /// Hides the finger, moves it back under the overlay, and resets its anchored position and
    /// scale. This undoes any parenting or scaling done during the sauce drag.
    /// </summary>
    void resetFingerParent() {
        i_finger.SetActive(false);
        i_finger.transform.SetParent(transform);
        (i_finger.transform as RectTransform).anchoredPosition3D = new Vector3(0, 0, 0);
        i_finger.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// The plate target. Step 3 drags the finger toward it, and step 4 lifts it into the overlay.
    /// </summary>
    public Transform trans_panzi;

    //开始执行引导步奏
    public IEnumerator doGuideStep() {
        // Waits one frame before applying the step, so the step's changes land on the frame after
        // nextStep or backStep runs.
        yield return 0;
        //关闭手指显示
        i_finger.SetActive(false);
        // Any index outside 0 to 8 matches no case, so it only leaves the finger hidden.
        switch (GuideManange.guide2Index) {
            case 0:
                //设置位置
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                // Steps 0 and 5 open a guide part, so only these two set isDoGuide and show the
                // overlay.
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[GuideManange.guide2Index] : talks_en[GuideManange.guide2Index];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 1:
                //烤肉餐盘
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[GuideManange.guide2Index] : talks_en[GuideManange.guide2Index];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                //定位箭头到餐盘位置
                setTagParent(Shop2MakeFoodManager.instance.guide_panziR);
                break;
            case 2:
                //牛肉串
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-220, 0);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[GuideManange.guide2Index] : talks_en[GuideManange.guide2Index];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(Shop2MakeFoodManager.instance.guide_kaorouR);
                break;
            case 3:
                //烤肉酱
                setTagParent(Shop2MakeFoodManager.instance.guide_kaoroujiangR, false);
                // The finger is shown at once here, instead of after typing finishes, so the drag
                // hint plays while the line is still being typed.
                i_finger.SetActive(true);
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[GuideManange.guide2Index] : talks_en[GuideManange.guide2Index];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                anim_finger.SetBool("Idle", true);
                anim_finger.SetBool("Idle", true);
                // Vector3.zero means no start point has been captured yet. The sauce position is
                // therefore read only on the first entry, and re-entering through backStep reuses
                // it. nextStep case 4 clears it.
                if (vec_start == Vector3.zero) vec_start = Shop2MakeFoodManager.instance.guide_kaoroujiangR.position;
                i_finger.transform.position = vec_start;
                // Killing any earlier tween first stops a second looping move from stacking when
                // this step runs again. SetLoops(-1) then restarts the 2-second move from the
                // sauce to the plate without end.
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_panzi.position, 2).SetLoops(-1);
                // As the first child of the overlay, the sauce is drawn beneath the finger and the
                // talk box.
                Shop2MakeFoodManager.instance.guide_kaoroujiangR.SetAsFirstSibling();
                break;
            // No new line is set, so the step 3 text stays shown. The looping finger tween from
            // step 3 is not killed until nextStep leaves this step.
            case 4:
                i_talkBack.SetActive(true);
                i_finger.SetActive(true);
                setTagParent(trans_panzi, false);
                trans_panzi.SetAsFirstSibling();
                anim_finger.SetBool("Idle", true);
                break;
            case 5:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(110, -65);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                // The talk box is moved aside to (110, -65) for the fryer part.
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 6:
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(Shop2MakeFoodManager.instance.guide_chipM);
                break;
            case 7:
                i_pic.SetActive(false);
                // No target is lifted here, so talkStrAction leaves the finger hidden while the
                // player waits.
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 8:
                //薯条制作完毕
                i_pic.SetActive(false);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(Shop2MakeFoodManager.instance.guide_chipM);
                break;
        }

    }
    public void nextStep() {
        // Taps or calls outside an active guide part do nothing.
        if (GuideManange.isDoGuide == false) return;
        //当前步骤的kill掉
        switch (GuideManange.guide2Index) {
            case 0:
                break;
            case 1:
                resetTagParent();
                break;
            case 2:
                resetTagParent();
                break;
            case 3:
                //还原手指父集 以及小手的位置
                resetTagParent();
                resetFingerParent();
                // The spoon stays attached through step 4 and is released by resetTagParent2 in
                // case 4.
                setTagParent2(Shop2MakeFoodManager.instance.guide_kaoroujiangShaozi);
                break;
            case 4:
                //还原手指父集 以及小手的位置
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 5:
                break;
            case 6:
                resetTagParent();
                break;
            case 7:
                break;
            case 8:
                resetTagParent();
                break;
        }

        // The index is advanced only after the current step's targets are released, because each
        // release case is chosen by the old index.
        GuideManange.guide2Index++;
        // Stops the old step's typing so it cannot run on beside the new step's.
        StopAllCoroutines();

        // Index 5 ends the first part after step 4, and index 9 ends the second after step 8. Both
        // hide the overlay and save progress instead of starting a step.
        if (GuideManange.guide2Index == 5 || GuideManange.guide2Index == 9) {
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);
            GuideManange.saveGuideData();
        } else StartCoroutine(doGuideStep());
    }

    public void backStep() {
        if (GuideManange.isDoGuide == false) return;
        // Each case releases the targets the current step lifted, before the index drops and the
        // earlier step is rebuilt by doGuideStep.
        switch (GuideManange.guide2Index) {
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
                resetTagParent2();
                break;
            case 5:
                resetTagParent();
                break;
            case 6:
                resetTagParent();
                break;
            case 7:
                break;
            case 8:
                resetTagParent();
                break;
        }
        GuideManange.guide2Index--;
        StartCoroutine(doGuideStep());
    }


    /// <summary>
    /// The count of characters shown so far. It starts at 1 and grows by one per wait until it
    /// reaches the line's length.
    /// </summary>
    public int strindex = 1;
    IEnumerator talkStrAction() {
        t_talk.text = "";
        strindex = 1;
        // The loop runs length minus one times, so the text goes from empty straight to two
        // characters. A line of one character or fewer is never written.
        while (strindex < str_talk.Length) {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // The finger appears only when a target is held, so steps without one, such as 0, 5 and 7,
        // show no finger.
        if (tempTrans) i_finger.SetActive(true);
        setAnimation();
        isDoStrAction = false;
    }



    void setAnimation() {

        if (GuideManange.guide2Index == 10) {
        } else {
            // Clearing Idle lets the finger leave its idle state once the line is done. Steps 3
            // and 4 set it to true on entry.
            anim_finger.SetBool("Idle", false);
        }
    }

    #region 按按钮
    //点击屏幕继续
    public void clickBack() {
        // Step 4 has no case, so taps during it are ignored.
        switch (GuideManange.guide2Index) {
            case 0:
            case 5:
                // A tap while typing shows the whole line at once. The next tap moves to the
                // following step.
                if (isDoStrAction) {
                    StopAllCoroutines();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                } else nextStep();
                break;
            case 1:
            case 2:
            case 3:
            case 6:
            case 7:
            case 8:
                // In these steps a tap only completes the line and starts the finger. It never
                // advances the guide.
                if (isDoStrAction) {
                    StopAllCoroutines();
                    if (tempTrans) i_finger.SetActive(true);
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    setAnimation();
                }
                break;
        }

    }
    #endregion


    //小手的坐标
    Vector3 vec_start = Vector3.zero;
}
