/*
 * Spawns drinks into a fixed set of slots and runs the machine's shared loop sound and per-slot
 * particles. Start reads the upgrade level and adds a looping AudioSource, then runs init. init
 * waits out a short delay and any pause, fills the slots and hooks the HUD pause and resume
 * events. Touches on the manager are passed to one ready drink's EventTrigger, and stopMachine
 * quiets particles and sound as drinks change state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class DrinksManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public ShopUpgradeData data;
    public static DrinksManager instance;
    public GameObject pb_drink;
    /// <summary>
    /// isUse[i] pairs with ponit[i] and sf_drink[i]; a true entry means createDrinks already filled
    /// that slot and skips it on later calls.
    /// </summary>
    public bool[] isUse;
    public Transform[] ponit;
    protected int lv;
    public AudioClip sfx_drinkM_run;
    public ParticleSystem[] sf_drink;
    protected AudioSource as_drinkM_run;
    protected bool isPlaySound;
    protected List<DrinksControl> drinkList = new List<DrinksControl>();
    protected void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    public virtual void Start()
    {
        // Upgrade level for this machine; it indexes data.useNum and data.makeTime, so it must be
        // within both arrays.
        lv = GameBean.getShopBean().shopUpgradeList_lv[data.key];
        drinkList.Clear();
        as_drinkM_run = gameObject.AddComponent<AudioSource>();
        as_drinkM_run.clip = sfx_drinkM_run;
        as_drinkM_run.loop = true;
        as_drinkM_run.volume = MusicControl.instance.musicVolume;
        StartCoroutine(init());
    }
    protected IEnumerator init()
    {

        for (int i = 0; i < sf_drink.Length; i++)
        {
            sf_drink[i].Stop();
        }
        yield return new WaitForSeconds(0.2f);
        while (GameHUD.instance.isPauseGame)
        {
            yield return new WaitForEndOfFrame();
        }
        // At guide step 5 no drinks are made here; at other steps, or outside the guide, the slots
        // are filled at once.
        if (GuideManange.isDoGuide)
        {
            if (GuideManange.guideIndex == 5)
            {
            }
            else
            {
                createDrinks();
            }
        }
        else
        {
            createDrinks();
        }
        // Subscribed only after the delay, so a pause before then does not reach PuaseGame.
        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }
    /// <summary>
    /// 创建饮料
    /// </summary>
    public void createDrinks()
    {
        // Only the first useNum[lv] slots are used, e.g. useNum[lv] of 2 fills slots 0 and 1 and
        // leaves ponit[2] empty. The loop sound starts with the first new drink if sound is on and
        // it is not already playing.
        for (int i = 0; i < data.useNum[lv]; i++)
        {
            if (!isUse[i])
            {
                if (as_drinkM_run && GameBean.isSoundOn == 1 && !as_drinkM_run.isPlaying)
                {
                    as_drinkM_run.Play();
                }
                GameObject drink = Instantiate(pb_drink);
                drink.transform.SetParent(ponit[i]);
                drink.transform.localScale = pb_drink.transform.localScale;
                drink.transform.localPosition = Vector3.zero;
                drink.GetComponent<DrinksControl>().setMakeTime(data.makeTime[lv]);
                drink.GetComponent<DrinksControl>().setIndex(i);
                drinkList.Add(drink.GetComponent<DrinksControl>());
                isUse[i] = true;
                sf_drink[i].Play();
            }
        }
    }
    /// <summary>
    /// Drink chosen on pointer down; pointer up and drag go to this same drink, and it keeps its
    /// old value when no ready drink is found.
    /// </summary>
    DrinksControl drinkTemp;
    public void OnPointerDown(PointerEventData eventData)
    {
        // Picks the first live drink, in creation order, whose state is above 0.
        for (int i = 0; i < drinkList.Count; i++)
        {
            if (drinkList[i] && drinkList[i].state > 0)
            {
                drinkTemp = drinkList[i];
                break;
            }
        }
        if (drinkTemp)
        {
            drinkTemp.GetComponent<EventTrigger>().OnPointerDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (drinkTemp)
        {
            drinkTemp.GetComponent<EventTrigger>().OnPointerUp(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (drinkTemp)
        {
            drinkTemp.GetComponent<EventTrigger>().OnDrag(eventData);
        }
    }
    void stopGuideEff()
    {
        for (int i = 0; i < sf_drink.Length; i++)
        {
            sf_drink[i].Stop();
        }
    }
    public void stopMachine()
    {
        bool isStop = true;
        // Takes each slot's first child as its drink; a slot whose drink is not in state 0 has its
        // particle stopped.
        for (int i = 0; i < ponit.Length; i++)
        {
            if (ponit[i].childCount > 0 && ponit[i].GetChild(0).GetComponent<DrinksControl>().state != 0)
            {
                sf_drink[i].Stop();
            }
        }
        // The loop sound keeps going while any live listed drink is still in state 0; destroyed
        // entries are ignored.
        for (int i = 0; i < drinkList.Count; i++)
        {
            if (drinkList[i] && drinkList[i].state == 0)
            {
                isStop = false;
                break;
            }
        }
        if (as_drinkM_run && isStop)
        {
            as_drinkM_run.Stop();
        }
        if (GuideManange.isDoGuide)
        {
            stopGuideEff();
        }
    }
    /// <summary>
    /// isPlaySound records that the sound was playing at pause, so ResumeGame restarts only an
    /// interrupted sound, and only while sound is on.
    /// </summary>
    void PuaseGame()
    {
        if (as_drinkM_run && as_drinkM_run.isPlaying)
        {
            as_drinkM_run.Pause();
            isPlaySound = true;
        }
    }
    void ResumeGame()
    {
        if (as_drinkM_run && isPlaySound && GameBean.isSoundOn == 1)
        {
            as_drinkM_run.Play();
        }
        isPlaySound = false;
    }
    public virtual void OnDestroy()
    {
        if (as_drinkM_run && as_drinkM_run.isPlaying)
        {
            as_drinkM_run.Stop();
        }
        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }
}
