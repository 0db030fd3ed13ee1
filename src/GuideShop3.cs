/*
 * Runs a numbered, step-by-step tutorial for the ice cream shop scene, with the current step kept
 * in GuideManange.guide3Index. doGuideStep sets up the current step: it places the talk bubble,
 * types a Chinese or English line, and moves the target object onto transf_panel. On some steps it
 * also loops the finger from a start point to a drop target. nextStep first undoes what the
 * current step set up, then increments the index and either starts the next step or, at 10, 15, 21
 * and 24, closes the stage and saves. backStep does a smaller cleanup, decrements the index and
 * reruns doGuideStep, and clickBack lets a tap on the bubble finish the typing early or advance a
 * stage's opening step. All of these share one pair of slots that remember a moved object's
 * original parent, plus vec_start, isShowFinger and isDoStrAction, so each setTagParent must be
 * matched by a reset before the slot is needed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideShop3 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GuideShop3 to wake is the one other classes reach.
    /// </summary>
    public static GuideShop3 instance;
    public Camera mCamera;

    public Transform transf_panel;

    public Text t_talk;

    /// <summary>
    /// i_finger is reused by every step, either blinking in place over a target or sliding along a
    /// looping tween.
    /// </summary>
    public GameObject i_talkBack, i_finger,i_pic;
    /// <summary>
    /// Seconds per revealed character; a 31-character line makes 30 waits in talkStrAction, so it
    /// takes about 1.5 seconds.
    /// </summary>
    float talkSpeed = 0.05f;
    /// <summary>
    /// isDoStrAction is true while a line is still typing. isShowFinger is cleared by some steps so
    /// the finger stays hidden when typing ends, and nextStep sets it back to true for the next
    /// step.
    /// </summary>
    private bool isDoStrAction, isShowFinger = true;
    private string str_talk;

    public Animator anim_finger;

    /// <summary>
    /// Indexed in parallel with talks_en: both hold 16 lines (0 to 15), and doGuideStep picks this
    /// array only when GameBean.gameLanguage is 0, otherwise the English one.
    /// </summary>
    private string[] talks_cn = new string[]{
"欢迎来到意大利冰淇淋餐厅，现在就开始制作美味的冰淇淋吧！",//0
"点击目标区域放置冰淇淋盒。",//1
"点击华夫饼机，可以制作1个松脆可口的华夫饼。",//2
"请耐心等待华夫饼制作完成。",//3
"请将华夫饼拖动到盒子处进行组合。",//4
"最后一步，将美味的冰淇淋拖动到盒子中，完成制作。",//5
"好了，冰淇淋做好了，卖掉它然后开始经营吧！",//6
"我们来看看刚解锁的卷心酥配料。",//7
"我们提前做好了冰淇淋，现在将卷心酥放入盒子中。",//8
"太棒了，一个有卷心酥的冰淇淋做好了，快将它卖给客人吧！",//9
"快看，新式的棉花糖机，我们现在就动手做一个美味的棉花糖吧。",//10
"将黄色的糖拖入机器中，进行制作。",//11
"请耐心等待棉花糖制作完成。",//12
"好漂亮的黄色棉花糖，快将它卖给需要的客人吧！",//13
"快看，新款的化妆舞会面具，有客人需要可以直接售卖哦！",//14
"将它卖给这个客人吧，拖动就可直接售卖哦。",//15
    };

    private string[] talks_en = new string[]{
"Welcome to the Italian Ice Cream Shop. Let's make yummy ice cream now.",//0
"Tap to place the ice cream box.",//1
"Tap on the waffle maker and then one crispy waffle will be finished.",//2
"Please wait for the waffle patiently.",//3
"Drag waffle to box to match with the other food.",//4
"Finally, drag ice cream to box and finish making.",//5
"Wonderful! As the ice creams are done, now let's sell them first and then start managing the shop.",//6
"Let's come and have a look at the newly unlocked crispy roll ingredients.",//7
"As we have finished the ice cream first, now let's put crispy rolls in the box.",//8
"Perfect! One crispy roll ice cream has been done. Come and sell it to your customer now.",//9
"Look! You have gotten a new cotton candy machine. Let's make colorful cotton candies now.",//10
"Drag the yellow candy to candy machine and start making.",//11
"Wait for the cotton candy patiently.",//12
"Wow, the cotton candy is perfect! Come and sell it to your customer now.",//13
"Look! Here are the new masquerade masks. You can sell them to your customers.",//14
"Drag to sell it to this customer.",//15
    };

    public Transform guide_drinkM;

    /// <summary>
    /// Scene objects that steps move onto the guide panel, or use as the start and end points of
    /// the finger's drag tween.
    /// </summary>
    public Transform guide_box;
    public Transform guide_boxR;
    public Transform guide_waffleM;
    public Transform guide_waffle, guide_ice1;
    public Transform guide_cake;

    public Transform guide_candy;
    public Transform guide_candyM;
    public Transform guide_candyDone;

    public Transform guide_mask;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clears the bubble and hides the guide until doGuideStep activates it again at step 0, 10, 15
    /// or 21.
    /// </summary>
    void Start()
    {
        t_talk.text = string.Empty;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Set from outside this class; it is the drop target of the finger's tween in the sell steps
    /// 8, 13, 19 and 22.
    /// </summary>
    [HideInInspector]
    public Transform trans_guest1;

    /// <summary>
    /// First slot: the object currently moved onto transf_panel and the parent it must go back to.
    /// </summary>
    Transform tempTransformParent;
    Transform tempTrans;

    /// <summary>
    /// Each call overwrites the first slot, so only the most recent object can be put back by
    /// resetTagParent. SetParent keeps the world position, so the object stays where it was on
    /// screen. With isSetFinger the finger becomes the panel's last sibling, which draws it above
    /// the other children, and it jumps onto the object.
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
    /// Must follow a setTagParent, because the slot is used directly. It also hides the finger, so
    /// after a reset the finger stays hidden until a later step turns it on.
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }
    /// <summary>
    /// Returns the finger to the panel at its anchor point with unit scale. anchoredPosition3D is
    /// set after SetParent because SetParent alone would keep the finger's old world position.
    /// </summary>
    private void resetFingerParent()
    {
        i_finger.SetActive(false);
        i_finger.transform.SetParent(transf_panel);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Second slot, used at steps 7, 12 and 17 to move the box or machine while the first slot is
    /// still occupied.
    /// </summary>
    Transform tempTransformParent2;
    Transform tempTrans2;
    public void setTagParent2(Transform trans)
    {
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transf_panel);
    }
    /// <summary>
    /// Unlike resetTagParent, this quietly does nothing when the slot is empty, so nextStep and
    /// backStep can call it whether or not the second slot was filled.
    /// </summary>
    public void resetTagParent2()
    {
        if (tempTrans2 == null || tempTransformParent2 == null)
        {
            return;
        }
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
    }

    public Image myImage;
    /// <summary>
    /// Each case reads the current index and only builds that step's visuals; advancing is left to
    /// nextStep, backStep or clickBack.
    /// </summary>
    public IEnumerator doGuideStep()
    {
        // Waits one frame before changing any UI.
        yield return 0;

        // Hidden at the start of every step; later code in each case, showFinger or talkStrAction
        // decides when it reappears.
        i_finger.SetActive(false);
        switch (GuideManange.guide3Index)
        {
            // Opening step of the first stage: it marks the guide as running and makes it visible.
            case 0://欢迎来到意大利冰淇淋
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 1://点击屏幕放置冰淇淋盒 展示冰淇淋盒
                // One-second pause before the first instruction appears.
                yield return new WaitForSeconds(1);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                i_pic.SetActive(false);

                str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_boxR);
                break;
            case 2://点击华夫饼机，制作出贡献物 3
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-220, 0);
                i_pic.SetActive(false);

                str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_waffleM);
                break;
            case 3://讲解等待制作

                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_waffleM);
                StartCoroutine(talkStrAction());
                break;
            // Drag step: the finger loops from the waffle to the box.
            case 4: //点击贡献物 拖动到盒子处4
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_waffle);
                // Zero means no start point is stored yet. The first run records the waffle's
                // position, and because nextStep at step 4 does not clear it, going back from step
                // 5 restarts the finger at that first position.
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_waffle.position;
                }
                i_finger.transform.position = vec_start;

                // Kills any tween already running on the finger so the new looping move does not
                // stack on an old one.
                DOTween.Kill(i_finger.transform);
                // Two-second move to the box, repeated forever (-1 loops) until nextStep kills it.
                i_finger.transform.DOMove(guide_box.position, 2).SetLoops(-1);
                break;
            // Moves the box up without moving the finger. SetAsFirstSibling puts it behind the
            // panel's other children, so the finger and the lifted food stay on top.
            case 5://将食物添加到盒子中5
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent(guide_box, false);
                guide_box.SetAsFirstSibling();
                anim_finger.SetBool("Idle", true);
                break;

            case 6://讲解制作完成 
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(210f, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_ice1);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_ice1.position;
                }
                i_finger.transform.position = vec_start;

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(guide_box.position, 2).SetLoops(-1);
                break;
            case 7:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                // This uses the second slot because the first slot still holds the item from step
                // 6; nextStep releases both in step 7.
                setTagParent2(guide_box);
                guide_box.SetAsFirstSibling();

                anim_finger.SetBool("Idle", true);
                break;
            case 8://赞美制作好的冰淇淋
                // Dims the overlay to about two-thirds black while the finished box is shown to
                // the customer.
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                // isShowFinger is false, so talkStrAction will not show the finger again. Instead
                // it is turned on directly below, so it is visible while the line is still typing.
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

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Sell step: the overlay turns fully clear and stops taking raycasts, so taps reach
            // the game underneath. nextStep or backStep at this step turns raycastTarget back on.
            case 9://点击位置售卖
                myImage.color = new Color(0, 0, 0, 00f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Opening step of the second stage, reached after nextStep ended the first stage at
            // index 10. It starts the guide again and shows a clear overlay for one second before
            // dimming.
            case 10:
                GuideManange.isDoGuide = true;
                myImage.color = new Color(0, 0, 0, 00f);

                gameObject.SetActive(true);
                i_talkBack.SetActive(false);
                yield return new WaitForSeconds(1f);
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];

                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 11:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(210, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[8] : talks_en[8];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_cake);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_cake.position;
                }
                i_finger.transform.position = vec_start;

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(guide_box.position, 2).SetLoops(-1);
                break;
            // Like step 7, the box goes into the second slot because the first slot still holds
            // the crispy roll moved up at step 11.
            case 12:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent2(guide_box);
                guide_box.SetAsFirstSibling();

                anim_finger.SetBool("Idle", true);
                break;
            case 13:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(350, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[9] : talks_en[9];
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

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 14:
                myImage.color = new Color(0, 0, 0, 00f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Opening step of the third stage. The candy machine is moved up with the finger off,
            // so after typing the machine is only pointed out.
            case 15:
                GuideManange.isDoGuide = true;
                myImage.color = new Color(0, 0, 0, 00f);

                gameObject.SetActive(true);
                i_talkBack.SetActive(false);
                yield return new WaitForSeconds(1f);
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[10] : talks_en[10];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                isShowFinger = false;
                setTagParent(guide_candyM);
                break;
            // The finger loops from the yellow candy to the candy machine.
            case 16:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(120, 35);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[11] : talks_en[11];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_candy);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_candy.position;
                }
                i_finger.transform.position = vec_start;

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(guide_candyM.position, 2).SetLoops(-1);
                break;
            // The machine goes into the second slot, next to the candy still held in the first
            // slot since step 16.
            case 17:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent2(guide_candyM);
                guide_candyM.SetAsFirstSibling();

                anim_finger.SetBool("Idle", true);
                break;
            // Waiting step: the machine is moved up again, with no finger.
            case 18:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 50);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[12] : talks_en[12];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                setTagParent(guide_candyM);
                StartCoroutine(talkStrAction());
                break;
            case 19:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-125, -145);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[13] : talks_en[13];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(guide_candyDone);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_candyDone.position;
                }
                i_finger.transform.position = vec_start;

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 20://点击位置售卖
                myImage.color = new Color(0, 0, 0, 00f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;

            // Opening step of the fourth stage, shown the same way as steps 10 and 15, with the
            // mask moved up.
            case 21:
                GuideManange.isDoGuide = true;
                myImage.color = new Color(0, 0, 0, 00f);

                gameObject.SetActive(true);
                i_talkBack.SetActive(false);
                yield return new WaitForSeconds(1f);
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 0);

                str_talk = GameBean.gameLanguage == 0 ? talks_cn[14] : talks_en[14];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                isShowFinger = false;
                setTagParent(guide_mask);
                break;
            // Typing starts first, and one second later the mask is moved up and the finger starts
            // its loop to the customer.
            case 22:
                myImage.color = new Color(0, 0, 0, 0.666f);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, -125);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[15] : talks_en[15];
                isShowFinger = false;
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                yield return new WaitForSeconds(1f);
                setTagParent(guide_mask);
                if (vec_start == Vector3.zero)
                {
                    vec_start = guide_mask.position;
                }
                i_finger.transform.position = vec_start;

                DOTween.Kill(i_finger.transform);
                i_finger.transform.DOMove(trans_guest1.position, 2).SetLoops(-1);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            case 23:
                myImage.color = new Color(0, 0, 0, 00f);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
        }
    }

    /// <summary>
    /// Does nothing unless a guide is running. Otherwise it clears what doGuideStep set up for the
    /// current index. Steps with an empty case leave their moved object on the panel for the next
    /// step, which puts it back later.
    /// </summary>
    public void nextStep()
    {
        if (!GuideManange.isDoGuide)//不处于引导中 不响应点击
        {
            return;
        }

        switch (GuideManange.guide3Index)
        {
            case 0://欢迎来到意大利冰淇淋
                break;
            case 1://点击屏幕放置冰淇淋盒
                // Undoes step 1, which moved the box target up.
                resetTagParent();
                break;
            case 2://点击华夫饼机，制作出贡献物
                resetTagParent();
                break;
            case 3://讲解等待制作
                resetTagParent();
                // Steps 3, 5, 7, 9, 12, 14, 17, 20 and 23 also return the finger to the panel,
                // kill its tween where one was running, and clear vec_start so the next drag step
                // records a new start point.
                resetFingerParent();
                break;
            case 4: //点击贡献物 拖动到盒子处
                break;
            case 5://将食物添加到盒子中
                resetTagParent();
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                break;

            case 6://讲解制作完成 
                break;
            case 7:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                break;
            case 8: //赞美制作好的冰淇淋
                break;
            case 9://点击位置售卖
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 10:
                // Makes the ice cream that step 11's line says was made in advance.
                creatIceCream();
                break;
            case 11:
                break;
            case 12:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                break;
            case 13://赞美制作好的冰淇淋
                break;
            case 14://点击位置售卖
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 15:
                resetTagParent();

                break;
            case 16:
                break;
            case 17:
                resetTagParent();
                resetTagParent2();
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                break;
            case 18:
                resetTagParent();
                break;
            case 19:
                break;
            case 20://点击位置售卖
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 21:
                resetTagParent();
                break;
            case 22:
                resetTagParent();
                break;
            case 23://点击位置售卖
                resetFingerParent();
                DOTween.Kill(i_finger.transform);
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
        }
        // Every step starts with the finger allowed; steps that must hide it clear this again in
        // doGuideStep.
        isShowFinger = true;
        GuideManange.guide3Index++;

        // Stops the typing coroutine and any doGuideStep still waiting, so the old step cannot
        // write over the new one.
        StopAllCoroutines();
        // Each of these indices marks the end of a stage. For example, leaving step 9 makes the
        // index 10, which stops the guide, hides the panel and saves; leaving step 23 gives 24,
        // the last stop.
        if (GuideManange.guide3Index == 10 || GuideManange.guide3Index == 15 || GuideManange.guide3Index == 21 || GuideManange.guide3Index == 24)
        {
            GuideManange.isDoGuide = false;
            transf_panel.gameObject.SetActive(false);
            //引导完成
            GuideManange.saveGuideData();
        }
        else
        {
            StartCoroutine(doGuideStep());
        }
    }
    /// <summary>
    /// Vector3.zero means "not recorded"; drag steps fill it once, and nextStep clears it.
    /// </summary>
    private Vector3 vec_start = Vector3.zero;
    /// <summary>
    /// Number of characters currently shown; talkStrAction resets it to 1 for each line.
    /// </summary>
    public int strindex = 1;
    /// <summary>
    /// Steps back one index. It only puts objects back from the second slot at 7, 12 and 17,
    /// restores the first slot at 5, 7, 12 and 17, and turns overlay raycasts back on at the sell
    /// steps. Then it reruns doGuideStep for the lower index.
    /// </summary>
    public void backStep()
    {
        if (!GuideManange.isDoGuide)//不处于引导中 不响应点击 
        {
            return;
        }

        switch (GuideManange.guide3Index)
        {
            case 0://欢迎来到意大利冰淇淋
                break;
            case 1://点击屏幕放置冰淇淋盒
                break;
            case 2://点击华夫饼机，制作出贡献物
                break;
            case 3://讲解等待制作
                break;
            case 4: //点击贡献物 拖动到盒子处
                break;
            case 5://将食物添加到盒子中
                resetTagParent();
                break;

            case 6://讲解制作完成 
                break;
            case 7:
                resetTagParent();
                resetTagParent2();
                break;
            case 8: //赞美制作好的冰淇淋
                break;
            case 9://点击位置售卖
                myImage.raycastTarget = true;
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                resetTagParent();
                resetTagParent2();
                break;
            case 13://赞美制作好的冰淇淋
                break;
            case 14://点击位置售卖
                myImage.raycastTarget = true;
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                resetTagParent();
                resetTagParent2();
                break;
            case 18:
                break;
            case 19:
                break;
            case 20://点击位置售卖
                myImage.raycastTarget = true;
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                myImage.raycastTarget = true;
                break;
        }
        GuideManange.guide3Index--;
        // Started without StopAllCoroutines, unlike nextStep.
        StartCoroutine(doGuideStep());

    }

    /// <summary>
    /// 点击创建冰淇淋
    /// </summary>
    void creatIceCream()
    {
        // Relies on the singleton of Shop3MakeFoodManager being set.
        Shop3MakeFoodManager.instance.creatIceCreamForGuide();
    }

    //逐字播放talk
    IEnumerator talkStrAction()
    {
        // Shows prefixes of str_talk from length 2 up to the full length, one more character every
        // talkSpeed seconds. For a 3-character line it shows 2 characters, then all 3.
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // The Unity object check is true only while a moved object is held in the first slot;
        // showFinger still obeys isShowFinger.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
        {
            setAnimation();
        }
        // Cleared last, so clickBack treats the line as finished only after the finger and
        // animation are set.
        isDoStrAction = false;
    }

    /// <summary>
    /// Ignores taps while the bubble is hidden. At the four stage-opening steps, the first tap
    /// finishes the typing and a second tap advances. At the other listed steps a tap only finishes
    /// the typing, and gameplay calls nextStep. Indices not listed here ignore the tap.
    /// </summary>
    public void clickBack()
    {
        if (!i_talkBack.activeSelf)
        {
            return;
        }
        switch (GuideManange.guide3Index)
        {
            case 0:
            case 10:
            case 15:
            case 21:
                if (isDoStrAction) //正在播放文本
                {
                    // Stopping all coroutines ends the typing coroutine, so the full line is
                    // written here instead.
                    StopAllCoroutines();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                }
                else
                {
                    nextStep();
                }
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 11:
            case 12:
            case 13:
            case 14:

            case 16:
            case 17:
                if (isDoStrAction)//正在播放文本
                {
                    StopAllCoroutines();
                    // Does the same post-typing work as talkStrAction, except that showFinger runs
                    // even when nothing is held in the first slot.
                    showFinger();
                    isDoStrAction = false;
                    t_talk.text = str_talk;
                    setAnimation();
                }
                break;
        }
    }

    /// <summary>
    /// Only shows; hiding the finger is left to doGuideStep and the reset methods.
    /// </summary>
    void showFinger()
    {
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }
    /// <summary>
    /// Sets the finger's "Idle" bool true for the drag, drop and sell steps listed and false for
    /// every other index, such as the tap steps 1 and 2.
    /// </summary>
    void setAnimation()
    {
        if (4 == GuideManange.guide3Index
            || 5 == GuideManange.guide3Index
            || 6 == GuideManange.guide3Index
            || 7 == GuideManange.guide3Index
            || 8 == GuideManange.guide3Index
            || 9 == GuideManange.guide3Index
            || 11 == GuideManange.guide3Index
            || 12 == GuideManange.guide3Index
            || 13 == GuideManange.guide3Index
            || 14 == GuideManange.guide3Index

            || 16 == GuideManange.guide3Index
            || 17 == GuideManange.guide3Index
            || 19 == GuideManange.guide3Index

            || 20 == GuideManange.guide3Index
            || 22 == GuideManange.guide3Index
            || 23 == GuideManange.guide3Index)
        {
            anim_finger.SetBool("Idle", true);
        }
        else
        {
            anim_finger.SetBool("Idle", false);
        }
    }
}
