/*
 * Runs the drink machines. Start skins each Spine machine by the item level and shows only as many
 * as myData.useNum allows. After a short delay, and once the game is unpaused, it creates a cup in
 * every free slot. Cups call back through the static instance: startMachine and stopMachine play
 * the pour animations, and createDrinks refills a slot after setIsUse clears its flag. Pointer
 * events on the manager go to a ready cup's EventTrigger, and a looping machine sound runs while
 * cups are made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;

public class Shop4DrinksManager : MonoBehaviour , IPointerDownHandler , IPointerUpHandler, IDragHandler {
	public ShopUpgradeData myData;
	public ShopUpgradeData myDataItem;
	public static Shop4DrinksManager instance;

	public GameObject pb_drink;

	/// <summary>
	/// isUse, ponit and the Spine states share one slot index. A true entry means a cup occupies
	/// that slot.
	/// </summary>
	public bool[] isUse;

	public Transform[] ponit;

	protected List<Shop4DrinksControl> drinkList = new List<Shop4DrinksControl>();

	protected int lv;
	protected int lv_Item;

	public SkeletonGraphic[] spine_skeleton;
	Spine.AnimationState[] spine_State;

	public AudioClip sfx_drinkM_run;
	protected AudioSource as_drinkM_run;

	string sp_idle = "idle";
	string sp_zhucha = "zhucha";
	string sp_daocha_start = "daocha_start";
	string sp_daocha = "daocha";
	string sp_daocha_end = "daocha_end";

	protected bool isPlaySound;

	protected void Awake(){
		// Set in Awake, before the cups that call startMachine and createDrinks through it exist.
		// The last manager to wake owns the field.
		instance = this;
	}

	public virtual void Start () {
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];
		lv_Item = GameBean.getShopBean().shopUpgradeList_lv[myDataItem.key];
		
		drinkList.Clear();

		spine_State = new Spine.AnimationState[spine_skeleton.Length];

		for (int i = 0; i < spine_skeleton.Length; i++)
		{
			spine_skeleton[i].initialSkinName = string.Empty;
			// Skin names are one-based: item level 0 gives skin lv1.
			spine_skeleton[i].Skeleton.SetSkin("lv" + (lv_Item + 1));
			spine_skeleton[i].Skeleton.SetSlotsToSetupPose();

			spine_State[i] = spine_skeleton[i].AnimationState;

			spine_State[i].SetAnimation(0, sp_idle, true);

			// Machines past the unlocked count are hidden: with useNum 2, only the first two show.
			if(i < myData.useNum[lv]){
				spine_skeleton[i].gameObject.SetActive(true);
			}else{
				spine_skeleton[i].gameObject.SetActive(false);
			}
		}

		as_drinkM_run = gameObject.AddComponent<AudioSource>();
		as_drinkM_run.clip = sfx_drinkM_run;
		as_drinkM_run.loop = true;
		as_drinkM_run.volume = MusicControl.instance.musicVolume;

		StartCoroutine(init());
	}

	protected IEnumerator init(){
		// Cups are made only after 0.2 seconds and once the game is unpaused. The pause handlers
		// are attached after that.
		yield return new WaitForSeconds(0.2f);

		while(GameHUD.instance.isPauseGame){
			yield return new WaitForEndOfFrame();
		}

		createDrinks();

		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}

	public void createDrinks(){
		// The run sound starts only if it isn't already playing, so repeated refills don't restart
		// it.
		if(as_drinkM_run && GameBean.isSoundOn == 1 && !as_drinkM_run.isPlaying){
			as_drinkM_run.Play();
		}
		for(int i = 0; i < myData.useNum[lv]; i ++){
			// Only free, unlocked slots get a cup. Each new cup receives the level's make time and
			// its slot index, and its machine plays the zhucha loop.
			if(!isUse[i]){
				GameObject pb = Instantiate(pb_drink);
				
				pb.transform.SetParent(ponit[i]);
				pb.transform.localScale = Vector3.one;
				pb.transform.localPosition = Vector3.zero;

				pb.GetComponent<Shop4DrinksControl>().setMakeTime(myData.makeTime[lv]);
				pb.GetComponent<Shop4DrinksControl>().setIndex(i);
				drinkList.Add(pb.GetComponent<Shop4DrinksControl>());

				isUse[i] = true;

				spine_State[i].SetAnimation(0, sp_zhucha, true);
			}
		}
	}

	Shop4DrinksControl drinkTemp;
	public void OnPointerDown(PointerEventData eventData){
		// Takes the first listed cup whose state is above 0, skipping destroyed cups, which test
		// false. drinkTemp keeps that choice, so Up and Drag go to the same cup.
		for(int i = 0; i < drinkList.Count; i ++){
			if(drinkList[i] && drinkList[i].state > 0){
				drinkTemp = drinkList[i];
				break;
			}
		}
		if(drinkTemp){
			drinkTemp.GetComponent<EventTrigger>().OnPointerDown(eventData);
		}
	}
	public void OnPointerUp(PointerEventData eventData){
		if(drinkTemp){
			drinkTemp.GetComponent<EventTrigger>().OnPointerUp(eventData);
		}
	}
	public void OnDrag(PointerEventData eventData){
		if(drinkTemp){
			drinkTemp.GetComponent<EventTrigger>().OnDrag(eventData);
		}
	}

	public void startMachine(int index){
		// Plays daocha_start once, then queues the daocha loop after it.
		spine_State[index].SetAnimation(0, sp_daocha_start, false);
		spine_State[index].AddAnimation(0, sp_daocha, true, 0f);
	}

	public void stopMachine(int index){

		spine_State[index].SetAnimation(0, sp_daocha_end, false);
		spine_State[index].AddAnimation(0, sp_idle, true, 0f);

		// The run sound stops only when no remaining cup is still in state 0.
		bool allDone = true;
		for(int i = 0; i < drinkList.Count; i ++){
			if(drinkList[i] && drinkList[i].state == 0){
				allDone = false;
				break;
			}
		}

		if(as_drinkM_run && allDone ){
			as_drinkM_run.Stop();
		}
	}

	private void PuaseGame(){
		if(as_drinkM_run && as_drinkM_run.isPlaying){
			as_drinkM_run.Pause();
			isPlaySound = true;
		}
	}
	private void ResumeGame(){
		if(as_drinkM_run && isPlaySound && GameBean.isSoundOn == 1){
			as_drinkM_run.Play();
		}
		isPlaySound = false;
	}

	public virtual void OnDestroy(){
		if(as_drinkM_run && as_drinkM_run.isPlaying){
			as_drinkM_run.Stop();
		}
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}
}
