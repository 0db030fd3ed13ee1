/*
 * Spawns customers into free seats over time until the level's guest quota is reached, then ends
 * the level once every guest is done. Start builds GuestData for the selected chapter and level
 * and starts cutTime; Update counts down intervalTime and picks a seat; createGuest instantiates a
 * guest and advances guestIndex. A seat counts as free only when both its guestsList and goldsList
 * transforms have no children. guestsNum counts guests waiting for a seat, and while it is
 * positive cutTime keeps the timer at zero so the next free seat is filled at once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GuestManager : MonoBehaviour
{
    public static GuestManager instance;
    public Transform[] guestsList;
    public Transform[] goldsList;
    /// <summary>
    /// Update never raises guestsNum above guestsWaitNumMax.
    /// </summary>
    int guestsNum = 0, guestsWaitNumMax = 4;
    public GameObject[] pb_guest;
    public RectTransform createLiftPoint, createRightPoint;
    [HideInInspector]
    public bool[] isGuestsOnStageList;
    GuestData guestDatas;
    public float intervalTime = 5;
    /// <summary>
    /// Number of guests created so far; it indexes the wrapping GuestData arrays and is compared
    /// with data_guestMaxNum.
    /// </summary>
    int guestIndex;
    /// <summary>
    /// Set once the quota is reached; it stops spawning and turns on the end check in Update.
    /// </summary>
    bool isDone;
    bool isFristPeople;
    List<GuestControl> guestList = new List<GuestControl>();
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        guestsNum = 0;
        guestIndex = 0;
        guestDatas = new GuestData(GameBean.select_chapter, GameBean.select_level);
        // Experience per food item, rounded up, e.g. 100 experience over 30 foods gives 4.
        GameManager.instance.dataFoodExp = Mathf.CeilToInt((float)(GameManager.instance.dataGetExp) / (float)(getNeedFoodNumMax()));
        isGuestsOnStageList = new bool[pb_guest.Length];
        // First spawn delay; in chapter 0 at guide step 5 the first guest comes after 1 second
        // instead.
        intervalTime = guestDatas.guestShowCD[guestIndex];
        if (GameBean.select_chapter == 0)
        {
            if (GuideManange.guideIndex == 5)
            {
                intervalTime = 1f;
            }
        }
        else if (GameBean.select_chapter == 1)
        {

        }
        else if (GameBean.select_chapter == 2)
        {

        }
        StartCoroutine(cutTime());
    }
    /// <summary>
    /// Lowers guestIndex by num so num more guests can spawn before the quota, and clears isDone so
    /// spawning resumes.
    /// </summary>
    public void addGuestsNum(int num)
    {
        guestIndex -= num;
        isDone = false;
    }
    /// <summary>
    /// Clears the waiting count and refreshes the HUD's remaining-guest display from guestIndex.
    /// </summary>
    public void setGuestNumUI()
    {
        guestsNum = 0;
        StartCoroutine(GameHUD.instance.setLastPeople(guestIndex));
    }
    IEnumerator cutTime()
    {
        while (true)
        {
            if (guestsNum > 0)
            {
                intervalTime = 0;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    void Update()
    {
        if (!GameHUD.instance) return;
        // Destroyed guests count as done; once every remaining guest reports done, the level is
        // ended and the HUD shows the video offer with argument 1.
        if (isDone && !GameHUD.instance.isEnd)
        {
            bool isAllDone = true;
            for (int i = 0; i < guestList.Count; i++)
            {
                if (guestList[i] && !guestList[i].isDone())
                {
                    isAllDone = false;
                    break;
                }
            }
            if (isAllDone)
            {
                GameHUD.instance.isEnd = true;
                GameHUD.instance.showADVideo(1);
            }
        }
        if (GameHUD.instance.isPauseGame || isDone || GameHUD.instance.isEnd) return;
        // During the guide, chapters 0, 2 and 3 spawn with no delay; chapter 1 keeps the normal
        // timer.
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 0)
            {
                intervalTime = 0;
            }
            else if (GameBean.select_chapter == 1)
            {

            }
            else if (GameBean.select_chapter == 2)
            {
                intervalTime = 0;
            }
            else if (GameBean.select_chapter == 3)
            {
                intervalTime = 0;
            }
        }
        if (guestsNum <= guestsWaitNumMax)
        {
            intervalTime -= Time.deltaTime;
            if (intervalTime <= 0)
            {
                // The next delay comes from the entry after guestIndex and wraps with the length
                // of guestExp, e.g. with 10 entries and guestIndex 9 it reads guestShowCD[0].
                intervalTime = guestDatas.guestShowCD[(guestIndex + 1) % guestDatas.guestExp.Length];
                bool isFind = false;
                // Only checks that some seat is free; the loop below chooses which one.
                for (int i = 0; i < guestsList.Length; i++)
                {
                    if (guestsList[i].childCount == 0 && goldsList[i].childCount == 0)
                    {
                        isFind = true;
                        break;
                    }
                }
                if (isFind)
                {
                    // In the guide, chapters 0 and 2 to 5 only ever use seat 1, and chapter 1
                    // spawns nothing. Outside the guide the loop retries random seats until it
                    // hits a free one, which the check above shows exists.
                    while (true)
                    {
                        if (GuideManange.isDoGuide)
                        {
                            if (GameBean.select_chapter == 0)
                            {
                                if (GuideManange.guideIndex == 5 ||
                                    GuideManange.guideIndex == 15 ||
                                    GuideManange.guideIndex == 31 ||
                                    GuideManange.guideIndex == 32 ||
                                    GuideManange.guideIndex == 33 ||
                                    GuideManange.guideIndex == 34)//第三个引导步骤 客人创建影响
                                {
                                    int index1 = 1;
                                    if (guestsList[index1].childCount == 0 && goldsList[index1].childCount == 0)
                                    {
                                        createGuest(guestsList[index1], index1);
                                        break;
                                    }
                                }
                                break;
                            }
                            else if (GameBean.select_chapter == 1)
                            {
                                break;
                            }
                            else if (GameBean.select_chapter == 2 ||
                                    GameBean.select_chapter == 3 ||
                                    GameBean.select_chapter == 4 ||
                                    GameBean.select_chapter == 5)
                            {
                                int index1 = 1;
                                if (guestsList[index1].childCount == 0 && goldsList[index1].childCount == 0)
                                {
                                    createGuest(guestsList[index1], index1);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            int index = Random.Range(0, guestsList.Length);
                            // Outside the guide, the first guest spawned while guideIndex is 31 is
                            // steered to seat 1. If that seat is taken, the loop goes on with
                            // random picks.
                            if (GuideManange.guideIndex == 31 && !isFristPeople)
                            {
                                isFristPeople = true;
                                index = 1;
                            }
                            if (guestsList[index].childCount == 0 && goldsList[index].childCount == 0)
                            {
                                createGuest(guestsList[index], index);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no free seat the guest is queued instead, up to guestsWaitNumMax, and
                    // is placed once a seat frees because cutTime holds the timer at zero.
                    if (guestsNum < guestsWaitNumMax)
                    {
                        guestsNum += 1;
                    }
                }
            }
        }
    }
    void createGuest(Transform parent, int index)
    {
        // A spawn uses up one queued guest if any are waiting.
        if (guestsNum > 0)
            guestsNum -= 1;
        int prefabIndex = 0;
        bool isHasNull = false;
        for (int i = 0; i < isGuestsOnStageList.Length; i++)
        {
            if (!isGuestsOnStageList[i])
            {
                isHasNull = true;
                break;
            }
        }
        // Picks a random prefab not already on stage; when all are in use, prefabIndex stays 0 and
        // prefab 0 is reused.
        while (isHasNull)
        {
            prefabIndex = Random.Range(0, isGuestsOnStageList.Length);
            if (isGuestsOnStageList[prefabIndex])
            {
                continue;
            }
            else
            {
                isGuestsOnStageList[prefabIndex] = true;
                break;
            }
        }
        GameObject temp = Instantiate(pb_guest[prefabIndex]);
        temp.transform.SetParent(parent);
        // Moves the seat to the front of its parent's children, so it is drawn behind later
        // siblings.
        parent.SetAsFirstSibling();
        temp.transform.localScale = Vector3.one;
        // Experience and wanted food wrap by guestIndex, e.g. with 8 entries the ninth guest
        // reuses entry 0. The guest is also handed its seat's gold transform.
        temp.GetComponent<GuestControl>().setData(prefabIndex, guestDatas.guestExp[guestIndex % guestDatas.guestExp.Length], guestDatas.guestWantFood[guestIndex % guestDatas.guestExp.Length], goldsList[index]);
        // Enters from the left or right spawn point at random. From the left it gets direction -1
        // and the right point's x; from the right it gets 1 and the left point's x.
        int status = Random.Range(0, 2);
        if (status == 0)
        {
            temp.transform.position = new Vector3(createLiftPoint.position.x, 0, 0);
        }
        else if (status == 1)
        {
            temp.transform.position = new Vector3(createRightPoint.position.x, 0, 0);
        }
        (temp.transform as RectTransform).anchoredPosition3D = new Vector3((temp.transform as RectTransform).anchoredPosition3D.x, (temp.transform as RectTransform).anchoredPosition3D.y, 0);
        temp.GetComponent<GuestControl>().setDirAndPoint(status == 0 ? -1 : 1, status == 0 ? createRightPoint.anchoredPosition.x : createLiftPoint.anchoredPosition.x);
        guestIndex += 1;
        guestList.Add(temp.GetComponent<GuestControl>());
        StartCoroutine(GameHUD.instance.setLastPeople(guestIndex));
        // Spawning stops when guestIndex equals data_guestMaxNum.
        if (GameManager.instance.data_guestMaxNum == guestIndex)
        {
            isDone = true;
        }
    }
    public void guestsGoOut()
    {
        for (int i = 0; i < guestList.Count; i++)
        {
            if (guestList[i])
                guestList[i].goOut();
        }
    }
    /// <summary>
    /// Value from GuestData that Start uses as the divisor for per-food experience.
    /// </summary>
    public int getNeedFoodNumMax()
    {
        return guestDatas.needFoodNumMax;
    }
}
