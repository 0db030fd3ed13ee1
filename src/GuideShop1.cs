/*
 * Drives a step-by-step tutorial overlay for a food-making shop scene. It dims the screen with its
 * own Image, lifts the object the player should touch above that dimming by reparenting it under
 * the overlay, types out a hint in Chinese or English, and points at or slides a finger between
 * objects. Three tracks share the overlay: the main tutorial keyed by GuideManange.guideIndex, a
 * burnt-food hint keyed by guideBurntIndex, and a money-collection hint keyed by guideGoldIndex;
 * the type field records which one is active. For each track a do...Step coroutine sets up the
 * current index, and a next... or back... method undoes that setup, moves the index and starts the
 * coroutine again. Because lifted objects, vec_start and the typing flag are shared fields, each
 * setup must be torn down by the matching next or back call before another object is lifted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Its static instance lets other scripts drive it. The attached Image is the backdrop: its alpha
/// (0 or 0.666) decides whether the screen is dimmed, and its raycastTarget decides whether touches
/// reach the game beneath.
/// </summary>
public class GuideShop1 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened overlay is the one other code reaches.
    /// </summary>
    public static GuideShop1 instance;
    public Text t_talk;
    public GameObject i_talkBack;
    public GameObject i_finger;
    /// <summary>
    /// Whether the finger appears once the hint finishes typing. Steps 6, 9, 17 and 34 turn it off,
    /// and nextStep sets it back to true before every following step.
    /// </summary>
    bool isShowFinger = true;
    /// <summary>
    /// True while a typewriter coroutine is still revealing str_talk; clickBack reads it to choose
    /// between finishing the text at once and advancing.
    /// </summary>
    bool isDoStrAction;
    string str_talk;
    /// <summary>
    /// Delay in seconds before each further character is revealed.
    /// </summary>
    float talkSpeed = 0.05f;
    public Animator anim_finger;
    Image myImage;
    [HideInInspector]
    public bool isClick = true;
    /// <summary>
    /// 0 for the main tutorial, 1 for the burnt-food hint, 2 for the money hint. Each do...Step
    /// coroutine sets it, and nextStep, nextBurntStep, nextGoldStep and clickBack refuse or branch
    /// on it.
    /// </summary>
    int type;

    /// <summary>
    /// Read by the same index as talks_en, with GameBean.gameLanguage 0 picking this array and any
    /// other value the English one. For example, step 6 shows entry 0, step 12 entry 5, step 18
    /// entry 9 and step 46 entry 16.
    /// </summary>
    string[] talks_cn = { "这是您的第一位客人，满足客人提出的需求，便可以获得相应的回报。",
                         "点击这里，放置面包。",
                         "点击培根进行制作。",
                         "请耐心等待，培根即将煎熟。",
                         "拖动培根，将培根放置在面包上。",
                         "您的菜制作好了，现在拖动它到客人处，进行上菜。",
                         "别忘了收钱哦！",
                         "这位客人想要一杯饮料，饮料机会自动制作饮料。",
                         "请等待饮料自动填满。",
                         "杯子满了，拖动杯子到客人处进行售卖吧！",
                         "请等待客人到来",
                         "恭喜你解锁了煎鸡排，我们现在就去制作吧！",
                         "请耐心等待鸡排煎熟。",
                         "恭喜你解锁了第一个配料，沙拉酱，请点击培根开始制作。",
                         "恭喜你解锁了番茄酱，番茄酱和鸡排搭配可以一同出售。",
                         "恭喜你解锁了西蓝花，西蓝花可以和鸡排搭配哦！",
                         "太棒了，你现在拥有了一台爆米花机，点击机器开始制作吧。" };
    /// <summary>
    /// Must keep the same order and length as talks_cn, since every lookup uses one index for both.
    /// </summary>
    string[] talks_en = { "Here's your first customer. Meet customer's needs to gain your earnings.",
                         "Tap here to place the hamburger.",
                         "Tap on the bacon to make it.",
                         "Please wait patiently. The bacon is about to be done.",
                         "Drag the bacon to the plate.",
                         "Your food is ready. Drag it to your customer.",
                         "Don't forget to collect money.",
                         "This customer needs a cup of juice. You can use the automatic juice dispenser to make it.",
                         "Please wait for the juice to fill up automatically.",
                         "The cup is full. Drag it to your customer.",
                         "en请等待客人到来",
                         "Congratulations! You have unlocked the fried chicken. Let's make it now.",
                         "Please wait for the fried chicken patiently.",
                         "Congratulations! You have unlocked the first ingredient, salad. Tap on the bacon to start making.",
                         "Congratulations! You have unlocked the ketchup which is perfect for matching the fried chicken.",
                         "Congratulations! You have unlocked the broccoli which can be sold together with the fried chicken.",
                         "Great! You have owned a popcorn machine. Tap here to make popcorns now."
    };

    /// <summary>
    /// Runs before any guide step, so the overlay starts hidden with an empty text box and the
    /// backdrop Image cached for later color and raycast changes.
    /// </summary>
    private void Awake()
    {
        instance = this;
        t_talk.text = string.Empty;
        myImage = GetComponent<Image>();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Saved parent of the object lifted by setTagParent, so resetTagParent can put it back.
    /// </summary>
    Transform tempTransformParent;
    /// <summary>
    /// The currently lifted object, or null when nothing is lifted; talkStrAction checks it to
    /// decide whether to show the finger.
    /// </summary>
    Transform tempTrans;
    /// <summary>
    /// A second, independent lift slot, used so two objects can sit above the backdrop at once.
    /// </summary>
    Transform tempTransformParent2;
    Transform tempTrans2;
    /// <summary>
    /// Start point of the looping drag hint. Vector3.zero means "not captured yet": the first drag
    /// step records the source object's position, and later replays, such as after backStep, reuse
    /// it until nextStep sets it back to zero.
    /// </summary>
    Vector3 vec_start = Vector3.zero;

    /// <summary>
    /// Lifted through the second slot in step 17 and restored by nextStep at step 17.
    /// </summary>
    public Transform guide_drinkM;
    public Transform trans_hezi;//盒子
    public Transform trans_mianbao;//面包
    public Transform trans_kaojipai;//烤鸡排
    public Transform trans_peigenluo;//培根
    public Transform trans_shala;//沙拉
    public Transform trans_fanqie;//番茄
    public Transform trans_xilanhua;//西蓝花
    public Transform trans_baomihua;//爆米花
    public Transform trans_rubbish;//垃圾桶
    public Transform trans_goldViwe;//钱显示区域
    //初始化关联
    [HideInInspector]
    public Transform trans_jipai;
    /// <summary>
    /// Like trans_jipai above, this and the following hidden fields are not set in the Inspector;
    /// steps that use them, such as 9 to 13 and 34 to 37, need them assigned before they run.
    /// </summary>
    [HideInInspector]
    public Transform trans_peigen;
    [HideInInspector]
    public Transform trans_burntFood;
    [HideInInspector]
    public Transform trans_jipaipan;
    [HideInInspector]
    public Transform trans_peigenpan;
    [HideInInspector]
    public Transform trans_guest1;
    [HideInInspector]
    public Transform trans_golds;
    [HideInInspector]
    public Transform trans_drink;
    /// <summary>
    /// Lifts trans above the dimmed backdrop by making it a child of the overlay. SetParent keeps
    /// the world position, so the object stays where it is on screen. Only one object is tracked: a
    /// second call before resetTagParent stores that object's current parent, even if it is already
    /// the overlay itself.
    /// </summary>
    public void setTagParent(Transform trans, bool isSetFinger = true)
    {
        tempTrans = trans;
        tempTransformParent = trans.parent;
        // In uGUI a child renders after its parent, so from here the object draws over the
        // backdrop Image.
        trans.SetParent(transform);
        if (isSetFinger)
        {
            // Moving the finger to the last sibling keeps it drawn above the object just lifted.
            i_finger.transform.SetAsLastSibling();
            i_finger.transform.position = trans.transform.position;
        }
    }
    /// <summary>
    /// Used before setTagParent in steps 42 and 43 to place the finger on the item.
    /// </summary>
    public void setFingerPosition(Vector3 position)
    {
        i_finger.transform.position = position;
    }
    /// <summary>
    /// Undoes setTagParent and hides the finger. It needs a prior setTagParent, because it uses
    /// tempTrans without a null check.
    /// </summary>
    public void resetTagParent()
    {
        i_finger.SetActive(false);
        tempTrans.SetParent(tempTransformParent);
        tempTrans = null;
    }
    /// <summary>
    /// Returns the finger to a known state: hidden, a child of the overlay, at its anchor origin
    /// and with scale 1. The scale reset also undoes the horizontal mirror applied in step 14.
    /// </summary>
    void resetFingerParent()
    {
        i_finger.SetActive(false);
        i_finger.transform.SetParent(transform);
        (i_finger.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        i_finger.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Same as setTagParent, but it uses the second slot and never moves the finger.
    /// </summary>
    public void setTagParent2(Transform trans)
    {
        tempTrans2 = trans;
        tempTransformParent2 = trans.parent;
        trans.SetParent(transform);
    }
    /// <summary>
    /// Undoes setTagParent2. Like resetTagParent, it needs the matching set call first.
    /// </summary>
    public void resetTagParent2()
    {
        tempTrans2.SetParent(tempTransformParent2);
        tempTrans2 = null;
    }
    /// <summary>
    /// Builds the screen for the current guideIndex. Most cases follow one pattern: pick the hint
    /// text for the language, show the bubble, start talkStrAction and lift the object to touch.
    /// Drag steps instead slide the finger in a loop from the source to the target.
    /// </summary>
    public IEnumerator doGuideStep()
    {
        // Unity treats a yielded float like null, so this waits one frame, not 0.2 seconds.
        yield return 0.2f;
        // Marks the main track as active, so nextStep and clickBack act on guideIndex.
        type = 0;
        i_finger.SetActive(false);
        isClick = true;
        switch (GuideManange.guideIndex)
        {
            // The overlay turns on fully transparent and without a bubble, and isDoGuide is set so
            // nextStep will accept calls from here on.
            case 5://开场使用动画展示，开始不继续引导
                i_talkBack.SetActive(false);
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                myImage.color = new Color(0, 0, 0, 0);
                break;
            // First dimmed step: the bubble moves to a fixed spot and the customer is lifted,
            // while the finger stays off because isShowFinger is false.
            case 6:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(300, 40);
                myImage.color = new Color(0, 0, 0, 0.666f);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[0] : talks_en[0];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                isShowFinger = false;
                setTagParent(trans_guest1, true);
                StartCoroutine(talkStrAction());
                break;
            case 7://制作面包
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[1] : talks_en[1];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_mianbao, true);
                break;
            case 8:
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[2] : talks_en[2];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_peigenluo, true);
                break;
            // Waiting step: the bacon is lifted so it stays visible, but the finger is off because
            // there is nothing to press.
            case 9://等待服务员制作食物
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[3] : talks_en[3];
                isShowFinger = false;
                setTagParent(trans_peigen, true);
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 10:
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[4] : talks_en[4];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_peigen, true);

                // Captures the bacon's position only on the first pass, so a replay after backStep
                // restarts the slide from the same point even if the bacon has moved.
                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_peigen.position;
                }
                i_finger.transform.position = vec_start;
                // Kills any earlier tween first, so two looping moves never fight over the finger.
                i_finger.transform.DOKill();
                // SetLoops(-1) restarts the 2-second slide from vec_start without end, until a
                // DOKill in a later step.
                i_finger.transform.DOMove(trans_peigenpan.position, 2f).SetLoops(-1);
                isShowFinger = true;
                break;
            // The plate is lifted without moving the finger, and the looping slide from step 10 is
            // not killed, so it keeps showing the drag.
            case 11:
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                setTagParent(trans_peigenpan, false);
                // As the first child of the overlay, the plate draws under anything else lifted,
                // so the bacon and finger stay on top of it.
                trans_peigenpan.SetAsFirstSibling();
                anim_finger.SetBool("Idle", true);
                break;
            // Same drag pattern as step 10, but from the plate to the customer, with the backdrop
            // dimmed again.
            case 12://制作培根完成
                myImage.color = new Color(0, 0, 0, 0.666f);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[5] : talks_en[5];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_peigenpan, true);
                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_peigenpan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2f).SetLoops(-1);
                i_finger.SetActive(true);
                isShowFinger = true;
                anim_finger.SetBool("Idle", true);
                break;
            // Turning raycastTarget off lets touches pass through the clear overlay to the game,
            // so the player can really perform the drag. nextStep or backStep at step 13 turn it
            // back on.
            case 13://食物上交给客人完成
                myImage.color = new Color(0, 0, 0, 0);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // The finger is mirrored horizontally here; resetFingerParent or step 15 sets the
            // scale back to normal.
            case 14://拿钱完成，禁止点击按钮
                myImage.color = new Color(0, 0, 0, 0.666f);
                isClick = false;
                i_finger.transform.localScale = new Vector3(-1, 1, 1);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[6] : talks_en[6];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_golds, true);
                // Taps reach clickBack only after this second, so an early tap cannot skip the
                // hint. If another coroutine stop happens first, the next doGuideStep still resets
                // isClick.
                yield return new WaitForSeconds(1f);
                isClick = true;
                break;
            case 15:
                i_finger.transform.localScale = new Vector3(1, 1, 1);
                myImage.color = new Color(0, 0, 0, 0);
                break;
            // Waits until the end of the frame before dimming and activating the overlay.
            case 16:
                yield return new WaitForEndOfFrame();
                myImage.color = new Color(0, 0, 0, 0.666f);
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[7] : talks_en[7];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            case 17:
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[8] : talks_en[8];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                isShowFinger = false;
                // The drink machine goes in the second slot and the cup in the first, so both show
                // above the backdrop while the cup fills.
                setTagParent2(guide_drinkM);
                setTagParent(trans_drink, true);
                break;
            case 18://杯子装满
                myImage.color = new Color(0, 0, 0, 0.666f);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[9] : talks_en[9];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_drink, true);
                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_drink.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2f).SetLoops(-1);
                isShowFinger = true;
                break;
            // Same pass-through setup as step 13, for handing the drink to the customer.
            case 19://喝点到客户手上
                myImage.color = new Color(0, 0, 0, 0);
                myImage.raycastTarget = false;
                i_talkBack.SetActive(false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // The overlay is activated with no text and nextStep is called at once, so the player
            // lands directly on step 32. isDoGuide must be set first, or nextStep would return
            // without doing anything.
            case 31:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                i_talkBack.SetActive(false);
                nextStep();
                break;
            case 32:
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[11] : talks_en[11];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_hezi, true);
                break;
            // Only a finger over the grill, with no new text; the bubble from step 32 was hidden
            // by nextStep.
            case 33:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", false);
                anim_finger.SetBool("Idle", false);
                setTagParent(trans_kaojipai, true);
                break;
            case 34:
                isShowFinger = false;
                setTagParent(trans_jipai, true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[12] : talks_en[12];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                break;
            // Lifted without moving the finger, then the looping slide from the chicken to its
            // plate starts. The closing 0.2-second wait only delays the end of this coroutine.
            case 35:
                setTagParent(trans_jipai, false);
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                anim_finger.SetBool("Idle", true);

                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_jipai.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_jipaipan.position, 2f).SetLoops(-1);
                yield return new WaitForSeconds(0.2f);
                break;
            // The plate goes to the bottom of the overlay's children so the chicken and finger
            // draw over it.
            case 36:
                i_finger.SetActive(true);
                setTagParent(trans_jipaipan, false);
                trans_jipaipan.SetAsFirstSibling();
                // The slide from step 35 is still running here; nextStep at 36 kills it and clears
                // vec_start before step 37 starts a new one.
                anim_finger.SetBool("Idle", true);
                break;
            // A fresh vec_start is taken from the chicken plate, then the finger slides to the
            // customer.
            case 37:
                i_finger.SetActive(true);
                setTagParent(trans_jipaipan, false);
                trans_jipaipan.SetAsFirstSibling();
                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_jipaipan.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_guest1.position, 2f).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                break;
            // Touches pass through to the game for the serve, as in steps 13 and 19; nextStep and
            // backStep restore raycastTarget.
            case 38:
                myImage.raycastTarget = false;
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                break;
            // Starts a later segment after the one that stopped at 39: it sets isDoGuide itself
            // and lifts the bread again, with the bubble moved higher.
            case 39:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[13] : talks_en[13];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_mianbao, true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 27.5f);
                break;
            // Slides the finger from the sauce to the bacon plate; the sauce goes to the bottom of
            // the overlay's children.
            case 40:
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(-130, 0);
                setTagParent(trans_shala, false);
                trans_shala.SetAsFirstSibling();
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                anim_finger.SetBool("Idle", true);

                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_shala.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_peigenpan.position, 2f).SetLoops(-1);
                anim_finger.SetBool("Idle", true);
                break;
            case 41:
                i_finger.SetActive(true);
                setTagParent(trans_peigenpan, false);
                trans_peigenpan.SetAsFirstSibling();
                anim_finger.SetBool("Idle", true);
                break;
            // Self-starting like step 39. The ketchup is lifted and the finger placed on it with
            // Idle off. The segment ends as soon as this step is left.
            case 42:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                myImage.color = new Color(0, 0, 0, 0.666f);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[14] : talks_en[14];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                i_finger.SetActive(true);
                setFingerPosition(trans_fanqie.position);
                setTagParent(trans_fanqie, true);
                trans_fanqie.SetAsFirstSibling();
                anim_finger.SetBool("Idle", false);
                anim_finger.SetBool("Idle", false);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 27.5f);
                break;
            // Same setup as step 42, for the broccoli.
            case 43:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                myImage.color = new Color(0, 0, 0, 0.666f);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[15] : talks_en[15];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                i_finger.SetActive(true);
                setFingerPosition(trans_xilanhua.position);
                setTagParent(trans_xilanhua, true);
                trans_xilanhua.SetAsFirstSibling();
                anim_finger.SetBool("Idle", false);
                anim_finger.SetBool("Idle", false);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 27.5f);
                break;
            // Self-starting popcorn-machine step; leaving it reaches index 47, which ends the
            // segment.
            case 46:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talks_cn[16] : talks_en[16];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkStrAction());
                setTagParent(trans_baomihua, true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(0, 27.5f);
                break;
            // Any index without a case, such as 20 to 30 or 44, sets up nothing and only turns off
            // the guide camera.
            default:
                Shop1MakeFoodManager.instance.guide_camera.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Clears the dimming at once, then advances after the delay in hideTalkAndNextStep.
    /// </summary>
    public void next()
    {

        myImage.color = new Color(0, 0, 0, 0);
        StartCoroutine(hideTalkAndNextStep());
    }
    /// <summary>
    /// Hides the bubble and finger right away, then calls nextStep after 4 seconds. If nextStep
    /// runs from elsewhere during the wait, its StopAllCoroutines cancels this one, so the step is
    /// not advanced twice.
    /// </summary>
    IEnumerator hideTalkAndNextStep()
    {
        isDoStrAction = false;
        i_talkBack.SetActive(false);
        resetFingerParent();
        yield return new WaitForSeconds(4f);
        nextStep();
    }

    /// <summary>
    /// Finishes the current main step and moves to the next one. It does nothing unless a guide is
    /// running and the main track is active (type 0), so the burnt-food and money hints cannot move
    /// guideIndex.
    /// </summary>
    public void nextStep()
    {
        if (!GuideManange.isDoGuide)
        {
            return;
        }
        if (type != 0)
        {
            return;
        }
        // Stops the typewriter and any pending setup or delay coroutine before the step changes,
        // so none of them write to the overlay afterwards.
        StopAllCoroutines();
        // Each case tears down what doGuideStep set up for the same index: it restores lifted
        // objects, kills the finger tween, clears vec_start after drag steps, and turns
        // raycastTarget back on after pass-through steps. Several later steps also call
        // GuideManange.saveGuideData before the index moves.
        switch (GuideManange.guideIndex)
        {
            case 5://开场使用动画展示
                break;
            case 6:
                resetTagParent();
                break;
            case 7://制作面包
                resetTagParent();
                break;
            case 8:
                resetTagParent();
                break;
            case 9://等待服务员制作食物
                break;
            case 10:
                break;
            case 11://拖动培根到这个盘子
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 12://制作培根完成
                break;
            case 13://食物上交给客人完成
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 14://拿钱完成
                StopAllCoroutines();
                isDoStrAction = false;
                i_talkBack.SetActive(false);
                resetFingerParent();
                break;
            case 15:
                resetFingerParent();
                i_finger.transform.DOKill();
                break;
            case 16:
                resetFingerParent();
                i_finger.transform.DOKill();
                DrinksManager.instance.createDrinks();
                break;
            case 17:
                resetTagParent2();
                guide_drinkM.SetAsFirstSibling();
                break;
            case 18://杯子装满
                break;
            case 19://喝点到客户手上
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 31:
                i_talkBack.SetActive(false);
                break;
            case 32:
                GuideManange.saveGuideData();
                i_talkBack.SetActive(false);
                resetTagParent();
                break;
            case 33://烤鸡排
                GuideManange.saveGuideData();
                resetTagParent();
                break;
            case 34://鸡排
                resetTagParent();
                GuideManange.saveGuideData();
                anim_finger.SetBool("Idle", true);
                i_talkBack.SetActive(false);
                break;
            case 35:
                GuideManange.saveGuideData();
                break;
            case 36:
                GuideManange.saveGuideData();
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                myImage.raycastTarget = true;
                break;
            case 37:
                GuideManange.saveGuideData();
                break;
            case 38:
                myImage.raycastTarget = true;
                resetFingerParent();
                i_finger.transform.DOKill();
                vec_start = Vector3.zero;
                break;
            case 39:
                resetTagParent();
                GuideManange.saveGuideData();
                break;
            case 40://沙拉酱
                i_talkBack.SetActive(false);
                GuideManange.saveGuideData();

                break;
            case 41://沙
                resetTagParent();
                break;
            case 42://番茄酱
                resetTagParent();
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                break;
            case 43://西兰花
                resetTagParent();
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                break;
            case 46://爆米花
                i_talkBack.SetActive(false);
                i_finger.SetActive(false);
                resetTagParent();
                trans_baomihua.SetAsFirstSibling();
                break;
        }
        // Resets the per-step finger suppression so the next step starts from the default.
        isShowFinger = true;
        // Reports the finished step as an analytics event; for example, leaving step 12 sends
        // "guide_12".
        TRPlatform.StatisticsCustomEvent("guide_" + GuideManange.guideIndex);
        GuideManange.guideIndex++;
        // These values end a segment: leaving 19 reaches 20, leaving 38 reaches 39, and leaving
        // 41, 42, 43 or 46 reaches 42, 43, 44 or 47. The overlay and guide camera turn off and
        // progress is saved, and steps that start a later segment set isDoGuide again themselves.
        if (GuideManange.guideIndex == 20 ||
            GuideManange.guideIndex == 39 ||
            GuideManange.guideIndex == 42 ||
            GuideManange.guideIndex == 43 ||
            GuideManange.guideIndex == 44 ||
            GuideManange.guideIndex == 47)
        {
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);
            Shop1MakeFoodManager.instance.guide_camera.SetActive(false);
            GuideManange.saveGuideData();
        }
        else
        {
            // Any other index chains straight into setting up the next step.
            StartCoroutine(doGuideStep());
        }
    }

    /// <summary>
    /// Steps one index back and sets it up again. Only steps that lifted an object or turned off
    /// raycastTarget need undoing first. It does not stop running coroutines and does not check
    /// type. For example, at step 11 the plate is restored, the index becomes 10 and the drag hint
    /// replays from the vec_start kept from the first pass.
    /// </summary>
    public void backStep()
    {
        if (!GuideManange.isDoGuide)
        {
            return;
        }
        switch (GuideManange.guideIndex)
        {
            case 11://拖动培根到这个盘子
                resetTagParent();
                break;
            case 13://食物上交给客人完成
                myImage.raycastTarget = true;
                break;
            case 14://拿钱完成
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18://杯子装满
                break;
            case 19://喝点到客户手上
                myImage.raycastTarget = true;
                break;
            case 35:
                resetTagParent();
                break;
            case 36:
                resetTagParent();
                break;
            case 38:
                myImage.raycastTarget = true;
                break;
            case 40:
                resetTagParent();
                break;
            case 41:
                resetTagParent();
                break;

        }
        GuideManange.guideIndex--;
        StartCoroutine(doGuideStep());
    }

    /// <summary>
    /// Count of characters currently shown by the typewriter coroutines.
    /// </summary>
    public int strindex = 1;
    /// <summary>
    /// Typewriter for main-track hints. Each loop adds one character after a talkSpeed wait, and
    /// the first update already shows two characters. A 30-character hint needs 29 loops, so it
    /// takes about 1.45 seconds at 0.05 seconds each.
    /// </summary>
    IEnumerator talkStrAction()
    {
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        // The Unity object test is true only when something is lifted and not destroyed;
        // showFinger still honours isShowFinger.
        if (tempTrans)
        {
            showFinger();
        }
        if (isShowFinger)
        {
            setAnimation();
        }
        // Clearing the flag lets the next tap in clickBack advance, in the steps that allow it,
        // instead of only finishing the text.
        isDoStrAction = false;
    }

    /// <summary>
    /// Handles a tap on the overlay. It ignores taps while isClick is false, then branches on the
    /// active track and index.
    /// </summary>
    public void clickBack()
    {
        if (!isClick)
        {
            return;
        }
        if (type == 0)
        {
            switch (GuideManange.guideIndex)
            {
                // Two-tap pattern: a tap while typing stops the coroutine and shows the whole
                // hint; a tap after that calls nextStep.
                case 6:
                    if (isDoStrAction)
                    {
                        // Stopping the coroutine also skips its closing finger logic, but step 6
                        // keeps the finger hidden anyway.
                        StopAllCoroutines();
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                    }
                    else
                    {
                        nextStep();
                    }
                    break;
                // Tap-prompt pattern: a tap only completes the text, and because the typewriter's
                // tail is skipped, it shows the finger and sets its animation here, whatever
                // isShowFinger says. Further taps do nothing; the step moves on only when nextStep
                // or next is called.
                case 7:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 8:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 5:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 10:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 12:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 13:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 14:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 15:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 46:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                // Same two-tap pattern as step 6, used again for steps 42 and 43.
                case 16:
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
                case 42:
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
                case 43:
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
                case 32:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
                case 33:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        i_finger.SetActive(true);
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        setAnimation();
                    }
                    break;
            }
        }
        else if (type == 1)
        {
            // Burnt-food track: only index 0 reacts, finishing the text and showing the finger in
            // its drag pose.
            switch (GuideManange.guideBurntIndex)
            {
                case 0:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        showFinger();

                        isDoStrAction = false;
                        t_talk.text = str_talk;
                        anim_finger.SetBool("Idle", true);
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }
        else if (type == 2)
        {
            // Money track: a tap only finishes the text; leaving the step is left to nextGoldStep.
            switch (GuideManange.guideGoldIndex)
            {
                case 0:
                    if (isDoStrAction)
                    {
                        StopAllCoroutines();
                        isDoStrAction = false;
                        t_talk.text = str_talk;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Keeps the finger hidden during steps that turned isShowFinger off.
    /// </summary>
    void showFinger()
    {
        if (isShowFinger)
        {
            i_finger.SetActive(true);
        }
    }
    /// <summary>
    /// Drag steps (10 to 13, 18 and 19) set the Animator's Idle flag true, which matches the
    /// looping slide; every other main step sets it false.
    /// </summary>
    void setAnimation()
    {
        if (GuideManange.guideIndex == 10 ||
            GuideManange.guideIndex == 11 ||
            GuideManange.guideIndex == 12 ||
            GuideManange.guideIndex == 13||
            GuideManange.guideIndex == 18||
            GuideManange.guideIndex == 19)
        {
            anim_finger.SetBool("Idle", true);
        }
        else
        {
            anim_finger.SetBool("Idle", false);
        }
    }

    /// <summary>
    /// Entry 0 is the burnt-food hint and entry 1 the money hint, with the language chosen as in
    /// talks_cn.
    /// </summary>
    string[] talksOther_cn = { "糊掉的食物需要扔掉才行",
                                "要收到钱客人才会来"};
    string[] talksOther_en = { "Burnt food has to be thrown away.",
                                "Customers only come once you collect the money."};

    /// <summary>
    /// Sets up the burnt-food hint. Index 0 lifts the burnt item and slides the finger to the bin;
    /// index 1 lifts the bin and leaves the finger where it was.
    /// </summary>
    public IEnumerator doGuideBurntStep()
    {
        // Waits one frame before setting up, as doGuideStep does.
        yield return 0;
        type = 1;
        i_finger.SetActive(false);
        switch (GuideManange.guideBurntIndex)
        {
            case 0:
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talksOther_cn[0] : talksOther_en[0];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkBurntStrAction());
                setTagParent(trans_burntFood, true);
                if (vec_start == Vector3.zero)
                {
                    vec_start = trans_burntFood.position;
                }
                i_finger.transform.position = vec_start;
                i_finger.transform.DOKill();
                i_finger.transform.DOMove(trans_rubbish.position, 2f).SetLoops(-1);
                break;
            case 1:
                i_finger.SetActive(true);
                anim_finger.SetBool("Idle", true);
                // The bin is lifted without moving the finger and sent to the bottom of the
                // overlay's children, so the finger draws over it.
                setTagParent(trans_rubbish, false);
                trans_rubbish.SetAsFirstSibling();
                break;
        }
    }
    /// <summary>
    /// Advances the burnt-food hint only while that track is active. Reaching index 2 ends it and
    /// hides the overlay; otherwise the next index is set up.
    /// </summary>
    public void nextBurntStep()
    {
        if (type != 1)
        {
            return;
        }
        switch (GuideManange.guideBurntIndex)
        {
            case 1:
                resetTagParent();
                break;
        }
        GuideManange.guideBurntIndex++;
        if (GuideManange.guideBurntIndex == 2)
        {
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(doGuideBurntStep());
        }
       // Saved on both branches, so progress is saved even when the sub-guide ends.
       GuideManange.saveGuideData();
    }

    /// <summary>
    /// Steps the burnt-food hint back one index and replays it, restoring the bin first when
    /// leaving index 1.
    /// </summary>
    public void backBurntStep()
    {
        if (!GuideManange.isDoGuide)
        {
            return;
        }
        switch (GuideManange.guideBurntIndex)
        {
            case 1:
                resetTagParent();
                break;
        }
        GuideManange.guideBurntIndex--;
        StartCoroutine(doGuideBurntStep());
    }
    /// <summary>
    /// Typewriter for the burnt-food hint. Unlike talkStrAction, it shows the finger in its drag
    /// pose whenever something is lifted, without checking isShowFinger.
    /// </summary>
    IEnumerator talkBurntStrAction()
    {
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        if (tempTrans)
        {
            i_finger.SetActive(true);
            anim_finger.SetBool("Idle", true);
        }
        isDoStrAction = false;
    }



    //----------------result界面收取钱币引导--------------
    public IEnumerator doGuideGoldStep()
    {
        // Sets up the money hint on the results screen: it marks track 2, lifts the money display
        // and moves the bubble beside it. Index 0 is its only step.
        yield return 0;
        type = 2;
        i_finger.SetActive(false);
        switch (GuideManange.guideGoldIndex)
        {
            case 0://收钱
                GuideManange.isDoGuide = true;
                gameObject.SetActive(true);
                str_talk = GameBean.gameLanguage == 0 ? talksOther_cn[1] : talksOther_en[1];
                i_talkBack.SetActive(true);
                isDoStrAction = true;
                StartCoroutine(talkGoldStrAction());
                setTagParent(trans_goldViwe, true);
                (i_talkBack.transform as RectTransform).anchoredPosition = new Vector2(150, -170);
                break;
        }
    }
    /// <summary>
    /// Advances the money hint only while track 2 is active; moving from index 0 to 1 restores the
    /// money display, hides the overlay and saves.
    /// </summary>
    public void nextGoldStep()
    {
        if (type != 2)
        {
            return;
        }
        switch (GuideManange.guideGoldIndex)
        {
            case 0:
                resetTagParent();
                break;
        }
        GuideManange.guideGoldIndex++;
        if (GuideManange.guideGoldIndex == 1)
        {
            GuideManange.isDoGuide = false;
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(doGuideBurntStep());
        }
        GuideManange.saveGuideData();
    }
    /// <summary>
    /// Typewriter for the money hint; it reveals text the same way as talkStrAction but never shows
    /// the finger.
    /// </summary>
    IEnumerator talkGoldStrAction()
    {
        t_talk.text = string.Empty;
        strindex = 1;
        while (strindex < str_talk.Length)
        {
            strindex++;
            yield return new WaitForSeconds(talkSpeed);
            t_talk.text = str_talk.Substring(0, strindex);
        }
        isDoStrAction = false;
    }
}
