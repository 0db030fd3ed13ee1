/*
 * Owns the drinks machines and their slots. It sets each machine's skin and visibility from the
 * upgrade levels, fills every free slot with a new Shop5DrinksControl, and plays a running sound
 * while drinks are being made. isUse marks occupied slots; a drink clears its entry and calls
 * createDrinks again when it is sold or thrown away. Pointer events on the manager go to the first
 * ready drink, so a press anywhere on it picks a drink up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;

public class Shop5DrinksManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	public ShopUpgradeData myData;
	public ShopUpgradeData myDataItem;

    public static Shop5DrinksManager instance;
    public GameObject pb_drink;

    /// <summary>
    /// createDrinks indexes isUse, ponit and spine_State by the same slot number, up to useNum[lv]
    /// - 1. Each of these arrays must therefore be at least that long.
    /// </summary>
    public bool[] isUse;
    public Transform[] ponit;

    /// <summary>
    /// Drinks are added but never removed. Destroyed ones stay in the list and fail the null checks
    /// in the loops.
    /// </summary>
    protected List<Shop5DrinksControl> drinkList = new List<Shop5DrinksControl>();

    protected int lv;
	protected int lv_Item;
	public SkeletonGraphic[] spine_skeleton;
    private Spine.AnimationState[] spine_State;

    const string sp_idle = "idle";
    const string sp_work = "work";

    public AudioClip sfx_drinkM_run;
    protected AudioSource as_drinkM_run;
    protected bool isPlaySound;

    Shop5DrinksControl drinkTemp;

	protected void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	public virtual void Start()
	{
		// lv sets the slot count and the make time. lv_Item sets the machine skin, "lv" + (lv_Item
		// + 1).
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		lv_Item = GameBean.getShopBean().shopUpgradeList_lv[myDataItem.key];
        drinkList.Clear();

        spine_State = new Spine.AnimationState[spine_skeleton.Length];

        for (int i = 0; i < spine_skeleton.Length; i++) {
			spine_skeleton[i].initialSkinName = string.Empty;
			spine_skeleton[i].Skeleton.SetSkin("lv" + (lv_Item+1));
			spine_skeleton[i].Skeleton.SetSlotsToSetupPose();
            spine_State[i] = spine_skeleton[i].AnimationState;
            spine_State[i].SetAnimation(0, sp_idle, true);
            if (i < myData.useNum[lv])
            {
                spine_skeleton[i].gameObject.SetActive(true);
            }
            else
            {
                spine_skeleton[i].gameObject.SetActive(false);
            }
        }


        as_drinkM_run = gameObject.AddComponent<AudioSource>();
        as_drinkM_run.clip = sfx_drinkM_run;
        as_drinkM_run.loop = true;
        as_drinkM_run.volume = MusicControl.instance.musicVolume;


		StartCoroutine(init());
	}

	/// <summary>
	/// Waits 0.2 seconds, then waits for any pause to end, before filling the slots. The pause
	/// handlers are added only after that.
	/// </summary>
	protected IEnumerator init()
	{
		yield return new WaitForSeconds(0.2f);
        while (GameHUD.instance.isPauseGame)
        {
            yield return new WaitForEndOfFrame();
        }
		createDrinks();

        GameHUD.puaseGame += PuaseGame;
        GameHUD.resumeGame += ResumeGame;
    }

    public void createDrinks() {
        if (as_drinkM_run && GameBean.isSoundOn == 1 && !as_drinkM_run.isPlaying)
        {
            as_drinkM_run.Play();
        }

        // Only free slots get a drink, so calling this again after a slot is freed fills just that
        // slot.
        for (int i = 0; i < myData.useNum[lv]; i++)
        {
            if (!isUse[i])
            {
                GameObject pd = Instantiate(pb_drink);
                pd.transform.SetParent(ponit[i]);
                pd.transform.localScale = Vector3.one;
                pd.transform.localPosition = Vector3.zero;


                // These are set right after Instantiate, before the drink's Start runs, so its
                // countdown begins with this level's make time.
                pd.GetComponent<Shop5DrinksControl>().setMakeTime(myData.makeTime[lv]);
                pd.GetComponent<Shop5DrinksControl>().setIndex(i);

                drinkList.Add(pd.GetComponent<Shop5DrinksControl>());

                isUse[i] = true;
                spine_State[i].SetAnimation(0, sp_work, true);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Picks the first ready drink in creation order. When none is ready, drinkTemp keeps its
        // earlier value; a destroyed one tests false, and nothing is passed on.
        for(int i=0; i<drinkList.Count; i++)
        {
            if (drinkList[i] && drinkList[i].state > 0)
            {
                drinkTemp = drinkList[i];
                break;
            }
        }

        if (drinkTemp)
        {
            // The press goes through the drink's EventTrigger, so its registered handlers run as
            // though the drink itself was pressed.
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

    /// <summary>
    /// Puts the machine back to idle. A drink calls this when its countdown reaches 1 second.
    /// </summary>
    public void startMachine(int index) {
        spine_State[index].SetAnimation(0, sp_idle, true);
    }

    public void stopMachine(int index) {
        spine_State[index].SetAnimation(0, sp_idle, true);

        // The running sound stops only when no live drink is still in state 0.
        bool allDone = true;
        for (int i = 0; i < drinkList.Count; i++)
        {
            if (drinkList[i] && drinkList[i].state == 0) {
                allDone = false;
                break;
            }
        }
        if (as_drinkM_run && allDone) {
            as_drinkM_run.Stop();
        }
    }

    void PuaseGame()
    {
        if (as_drinkM_run)
        {
            if (as_drinkM_run.isPlaying)
            {
                as_drinkM_run.Pause();
                isPlaySound = true;
            }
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
        if (as_drinkM_run) {
            if (as_drinkM_run.isPlaying)
            {
                as_drinkM_run.Stop();
            }
        }

        GameHUD.puaseGame -= PuaseGame;
        GameHUD.resumeGame -= ResumeGame;
    }
}
