/*
 * A drink cup that fills over time and can then be dragged to a guest. In state 0 it counts
 * makeTime down and fills img_time. One second before the end, it asks Shop4DrinksManager to start
 * the pour animation on slot useIndex. At zero it switches to state 1, shows the full cup and
 * stops that machine. When served or binned, setIsUse frees the slot so the manager makes a
 * replacement.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop4DrinksControl : FoodPlateControl {

	public GameObject img_empty;
	public GameObject img_full;
	public GameObject img_drag;

	[HideInInspector]
	public int state;

	float makeTime;
	float makeTimeMax = 5f;

	int useIndex;

	int lv;

	public AudioClip sfx_drinkM_making;
	AudioSource as_drinkM_making;

	bool isGuestNeed;
	public Image img_time;//计时器
    public Image img_timeBack;

	bool isPlaySound;

	bool isDaocha;

	public override void Start(){
		base.Start();

		mImage = GetComponent<Image>();
		saveParent = transform.parent;

		img_time.fillAmount = 0;

		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

		img_empty.SetActive(true);
		img_full.SetActive(false);
		img_drag.SetActive(false);

		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;

		// isGuestNeed comes from setNeedFood, so this branch runs only when that call came before
		// Start. Such a cup starts ready, shows the drag picture and gets no making sound source.
		if(isGuestNeed){
			makeTime = 0;
			state = 1;

			img_empty.SetActive(false);
			img_full.SetActive(false);
			img_drag.SetActive(true);

			img_timeBack.gameObject.SetActive(false);
		}else{
			as_drinkM_making = gameObject.AddComponent<AudioSource>();
			as_drinkM_making.clip = sfx_drinkM_making;
			as_drinkM_making.loop = true;
			as_drinkM_making.volume = MusicControl.instance.musicVolume;

			// The timer backing is shown only when GameBean.isVip is 1.
			img_timeBack.gameObject.SetActive(GameBean.isVip == 1);
		}
	}

	private void PuaseGame(){
		// isPlaySound records that the sound was really playing, so resume restarts only what
		// pause stopped.
		if(as_drinkM_making && as_drinkM_making.isPlaying){
			isPlaySound = true;
			as_drinkM_making.Pause();
		}
	}
	private void ResumeGame(){
		// Restarts only while the cup is still being made and sound is on.
		if(state == 0 && GameBean.isSoundOn == 1 && as_drinkM_making && isPlaySound){
			as_drinkM_making.Play();
		}
		isPlaySound = false;
	}

	/// <summary>
	/// Sets both fields so the countdown starts full. The manager calls this right after
	/// Instantiate with the level's make time.
	/// </summary>
	public void setMakeTime(float t){
		makeTimeMax = t;
		makeTime = makeTimeMax;
	}

	public void setIndex(int index){
		useIndex = index;
	}

	void setIsUse(){

		// Marks the slot free and asks the manager to refill every free slot.
		Shop4DrinksManager.instance.isUse[useIndex] = false;
		Shop4DrinksManager.instance.createDrinks();
	}

	public override void setNeedFood(int[] needList, bool isInit = false)
    {
        setGuestNeedView();
		isGuestNeed = isInit;
    }

	// Update is called once per frame
	void Update () {
		if(GameHUD.instance && GameHUD.instance.isPauseGame){
			return;
		}

		if(state == 0){
			mImage.raycastTarget = false;
			makeTime -= Time.deltaTime;
			// With makeTimeMax 5 and makeTime 2, the fill is 0.6. Raycasts stay off, so the cup
			// can't be grabbed while filling.
			img_time.fillAmount = 1 - makeTime / makeTimeMax;
			// isDaocha makes the start call happen once per cup.
			if(!isDaocha && makeTime <= 1){
				isDaocha = true;
				Shop4DrinksManager.instance.startMachine(useIndex);
				if(GameBean.isSoundOn == 1 && as_drinkM_making){
					as_drinkM_making.Play();
				}
			}
			if(makeTime <= 0){
				state = 1;
				img_timeBack.gameObject.SetActive(false);
				img_empty.SetActive(false);
				img_full.SetActive(true);
				mImage.raycastTarget = true;
				
				if(MusicControl.instance){
					MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
				}

				as_drinkM_making.Stop();
				Shop4DrinksManager.instance.stopMachine(useIndex);
			}
		}
	}

	public override void touchDown(){
		// Only a ready cup can be dragged. During the drag it is reparented to the canvas and
		// registered as tempDragFoodPlate.
		if(state > 0){
			mImage.raycastTarget = false;

			GameManager.instance.tempDragFoodPlate = this;
			transform.SetParent(GameManager.instance.mCanvas.transform);

			transform.localScale = Vector3.one * 1.2f;

			updatePoint();
			img_full.SetActive(false);
			img_drag.SetActive(true);
		}
	}
	
	public override void touchUp(){
		if(GameManager.instance.tempGuest){
			if(GameManager.instance.tempGuest.isEat(this)){
				TaskShop.updateAchievementTask("task_32",1, false);
				GameManager.saleFood(foodType);
				setIsUse();
				Destroy(gameObject);
			}else{
				resetPoint();
			}
		}else if(GameManager.instance.tempRubbish && !GuideManange.isDoGuide){
			// Binning is blocked during the guide. Otherwise half of the level's price goes to
			// reduceGold.
			GameManager.instance.tempRubbish.reduceGold(myData.price[lv] / 2);
			Destroy(gameObject);
			setIsUse();
		}else{
			resetPoint();
		}
	}
	public override void drag(){
		if(state > 0){
			updatePoint();
		}
	}
	protected override void resetPoint(){
		base.resetPoint();
		// A ready cup sent back to its place shows the full picture again and becomes clickable.
		if(state > 0){
			img_full.SetActive(true);
			img_drag.SetActive(false);
			mImage.raycastTarget = true;
		}
	}

	private void OnDestroy(){
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;

		if(as_drinkM_making && as_drinkM_making.isPlaying){
			as_drinkM_making.Stop();
		}
	}
}
