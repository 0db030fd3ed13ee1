/*
 * A pot that needs two ingredients, which setStep records as id 0 and id 1, and starts cooking as
 * soon as both are in. Update counts makeTime down to finish cooking, then counts failTime down
 * while the cooked result waits, and burns it at zero. Both timers freeze while the game is paused
 * or the result is being dragged. touchDown lifts a cooked or burnt result as a drag image that
 * drag moves. touchUp delivers cooked food to a matching plate, throws it into rubbish for 10
 * gold, or puts it back. disactiveItem returns the pot to empty. GameHUD pause and resume events,
 * subscribed in Start and removed in OnDestroy, pause and restart its looping sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class Shop6TangGuoControl : MonoBehaviour {
	public FoodItemControl.FoodType foodType=FoodItemControl.FoodType.shop6_tang;
	string sp_idle="idle";
	string sp_burnt="hu";
	string sp_zhu="zhu";
	string sp_zhushu="zhushu";

	[Header("锅数据文件")]
	public ShopUpgradeData myData;
	public ShopUpgradeData myData_tang;
	///<summary>
	///烧焦的物体
	///</summary>
	public RectTransform i_trans_burnt;

	///<summary>
	///煮过的物体
	///</summary>
	public RectTransform i_trans_cooked;

	public GameObject i_xia;

	public GameObject i_tang;

	public GameObject i_tang_cooked;

	public GameObject i_tang_burnt;

	/// <summary>
	/// Replaced in Start by myData.makeTime at the current upgrade level.
	/// </summary>
	float makeTimeMax = 5;

	/// <summary>
	/// failTime counts down from failTimeConst while cooked food waits; it is restored to
	/// failTimeConst in Start, on burning and in disactiveItem.
	/// </summary>
	[HideInInspector]
	public float failTime = 12;
	[HideInInspector]
	public float failTimeConst = 12;

	float makeTime;

	///<summary>
	///正在工作的音效
	///</summary>
	public AudioClip sfx_making;
	public AudioClip sfx_burnting;
	/// <summary>
	/// One AudioSource is added in Start and reused for both the cooking and burning loops by
	/// swapping its clip.
	/// </summary>
	AudioSource as_sfx_making;

	public SkeletonGraphic spine_tang;
	Spine.AnimationState spine_state_tang;

	int lv;
	protected Transform saveParent;

	int state = -1;//-1--未煮 0--煮，1--煮好，2--烧焦,

	public Image img_time;
	public Image img_timeBack;
	public Image img_timeLight;
	public Animation timeAnim;

	bool isDragFood;
	/// <summary>
	/// Set when the wait bar passes 75%, so the warning sprite is applied once per cooked batch;
	/// startWorking clears it.
	/// </summary>
	bool isUpcomingBurnt;

	/// <summary>
	/// Both must be true before startWorking runs, and disactiveItem clears them.
	/// </summary>
	bool step_tang;
	bool step_xia;

	/// <summary>
	/// Records that PuaseGame paused a playing sound, so ResumeGame restarts only that sound.
	/// </summary>
	protected bool isPlaySound;

	void Start () {
		lv = GameBean.getShopBean ().shopUpgradeList_lv [myData.key];
		img_timeBack.gameObject.SetActive (false);
		makeTimeMax = myData.makeTime [lv];
		makeTime = makeTimeMax;
		failTime = failTimeConst;
		setTimeSprite (0);

		spine_state_tang = spine_tang.AnimationState;
		spine_state_tang.SetAnimation(0, sp_idle, true);
		i_trans_cooked.gameObject.SetActive (false);
		i_trans_burnt.gameObject.SetActive (false);
		spine_tang.gameObject.SetActive (false);
		i_xia.SetActive(false);
		i_tang.SetActive(false);
		i_tang_cooked.SetActive(false);
		i_tang_burnt.SetActive(false);
		as_sfx_making = gameObject.AddComponent<AudioSource> ();
		setSoundClip (sfx_making, true);
		// Puts the pot in the empty state and clears GameManager.instance.tempGameobject, so
		// GameManager.instance must already exist.
		disactiveItem ();
		GameHUD.puaseGame += PuaseGame;
		GameHUD.resumeGame += ResumeGame;
	}

	/// <summary>
	/// Index 0 is used while cooking, 1 when cooked and 2 as the burn warning; only index 2 enables
	/// timeAnim.
	/// </summary>
	public void setTimeSprite(int state){
		img_timeBack.sprite = GameManager.instance.spx_timeBack[state];
		img_time.sprite = GameManager.instance.spx_time[state];
		img_timeLight.sprite = GameManager.instance.spx_timeLight[state];
		if (state == 2) {
			timeAnim.enabled = true;
		} else {
			timeAnim.enabled = false;
		}
	}

	/// <summary>
	/// A null clip leaves the source unchanged; the volume is read from MusicControl.instance,
	/// which must exist.
	/// </summary>
	void setSoundClip(AudioClip clip,bool isLoop){
		if (clip != null) {
			as_sfx_making.clip = clip;
			as_sfx_making.loop = isLoop;
			as_sfx_making.volume = MusicControl.instance.musicVolume;
		}
	}

	public void startWorking(){
		// Only an empty pot starts, so repeated calls while cooking do nothing; the timer is shown
		// only when GameBean.isVip is 1.
		if (state == -1) {
			setSoundClip (sfx_making, true);
			playerSound ();
			state = 0;
			isUpcomingBurnt = false;
			setTimeSprite (0);
			img_timeBack.gameObject.SetActive (GameBean.isVip == 1);
			img_time.fillAmount = 0;

			spine_state_tang.SetAnimation (0,sp_zhu,true);
			i_xia.SetActive(true);
			i_tang.SetActive(true);
		}
	}

	public void setStep(int id){
		// Ingredients are accepted only while the pot is empty, each id counts once, and the
		// second distinct id starts cooking immediately.
		if (state!=-1) {
			return;
		}
		if (id == 0) {
			if (!step_tang) {
				spine_tang.gameObject.SetActive (true);
				spine_state_tang.SetAnimation(0, sp_idle, true);
				step_tang = true;
				i_tang.SetActive(true);
			}
		} else if (id == 1) {
			if (!step_xia) {
				
				i_xia.SetActive(true);
				step_xia = true;
			}
		}
		if (step_tang && step_xia) {
			startWorking ();
		}
	}
	public bool getStepTangState(){
		return step_tang;
	}
	public bool getStepXiaState(){
		return step_xia;
	}
	void Update () {
		// Pausing the game or holding the dragged result freezes both timers.
		if (GameHUD.instance && GameHUD.instance.isPauseGame) {
			return;
		}
		if (isDragFood) {
			return;
		}
		switch (state) {
		case 0:
			makeTime -= Time.deltaTime;
			// The fill runs from 0 to 1, e.g. makeTimeMax 5 with 2 seconds left gives 0.6.
			img_time.fillAmount = 1 - makeTime / makeTimeMax;
			if (makeTime <= 0) {
				state = 1;
				setTimeSprite (1);
				spine_state_tang.SetAnimation(0, sp_zhushu, true);
				i_xia.SetActive(false);
				i_tang.SetActive(false);
				i_tang_cooked.SetActive(true);
				if (MusicControl.instance) {
					MusicControl.instance.playSound (MusicControl.soundName.sfx_cooking_over);
				}
				if (GuideManange.isDoGuide&&GameBean.select_chapter==5) {
					GuideShop6.instance.nextStep ();
				}
			}
			break;
		case 1:
			// While any guide runs, cooked food never burns, because this returns before failTime
			// changes.
			if (GuideManange.isDoGuide) {
				return;
			}
			// While PropManager.selectPropList[0] is set, failTime holds, so the bar stops
			// filling.
			if (!PropManager.selectPropList [0]) {
				failTime -= Time.deltaTime;
			}

			img_time.fillAmount = 1 - failTime / failTimeConst;

			// With failTimeConst 12, the fill reaches 0.75 when failTime is 3, after 9 seconds of
			// waiting.
			if (!isUpcomingBurnt && img_time.fillAmount >= 0.75f) {
				isUpcomingBurnt = true;
				setTimeSprite (2);
			}
			if (failTime <= 0) {
				// In activity mode with gameType 2, a burnt pot ends the activity.
				if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2) {
					GameHUD.instance.endActivity ();
				}
				spine_state_tang.SetAnimation(0, sp_burnt, true);
				TaskShop.updateAchievementTask ("task_80");

				failTime = failTimeConst;
				img_timeBack.gameObject.SetActive (false);
				state = 2;
				i_tang_cooked.SetActive(false);
				i_tang_burnt.SetActive(true);
				setSoundClip (sfx_burnting, true);
				playerSound ();
			}
			break;
		case 2:
			break;
		}
	}

	/// <summary>
	/// Reparents and hides both drag images, resets timers and steps, stops the sound, and sets
	/// state to -1.
	/// </summary>
	void disactiveItem(){
		i_trans_cooked.gameObject.SetActive (false);
		i_trans_burnt.gameObject.SetActive (false);
		resetPoint (i_trans_cooked);
		resetPoint (i_trans_burnt);
		makeTime = makeTimeMax;
		failTime = failTimeConst;
		step_tang = false;
		step_xia = false;
		stopSound ();
		state = -1;
		img_timeBack.gameObject.SetActive (false);
		spine_tang.gameObject.SetActive (false);
		spine_state_tang.SetAnimation(0, sp_idle, true);
		i_xia.SetActive(false);
		i_tang.SetActive(false);
		i_tang_cooked.SetActive(false);
		i_tang_burnt.SetActive(false);

		GameManager.instance.tempGameobject = null;
	}

	public void touchDown(){
		// Only cooked (1) or burnt (2) results can be lifted; a touch on an empty or cooking pot
		// leaves isDragFood false.
		if (state > 0) {
			isDragFood = true;
			GameManager.instance.tempGameobject = gameObject;
			stopSound ();
			if (state == 1) {
				i_trans_cooked.gameObject.SetActive (true);
				// During the chapter-5 guide, the cooked image stays under the pot and the guide
				// advances instead.
				if (GuideManange.isDoGuide) {
					if (GameBean.select_chapter == 5) {
						GuideShop6.instance.nextStep ();
					}

				} else {
					i_trans_cooked.SetParent (GameManager.instance.mCanvas.transform);
				}
				img_timeBack.gameObject.SetActive (false);
			} else if (state == 2) {
				i_trans_burnt.gameObject.SetActive (true);
				i_trans_burnt.SetParent (GameManager.instance.mCanvas.transform);
			}
			spine_tang.gameObject.SetActive (false);
			i_tang_burnt.SetActive(false);
			i_tang_cooked.SetActive(false);
			// Moves the drag image under the pointer at once rather than waiting for the first
			// drag call.
			updatePoint ();
		}
	}

	public void touchUp(){
		// isDragFood is cleared first, so Update resumes the timers if the food goes back into the
		// pot.
		isDragFood = false;
		if (state > 0) {
			if (state == 1) {
				i_tang_cooked.SetActive(true);
				img_timeBack.gameObject.SetActive (GameBean.isVip == 1);
				if (GameManager.instance.tempEnterFoodPlate) {
					// Delivery needs a matching foodType and acceptance by setState(0); the pot
					// then resets and returns before the rubbish check.
					if (GameManager.instance.tempEnterFoodPlate.foodType == foodType && GameManager.instance.tempEnterFoodPlate.setState (0)) {
						disactiveItem ();
						if (GuideManange.isDoGuide && GameBean.select_chapter == 5) {
							GuideShop6.instance.nextStep ();
						}
						return;
					}
				}
				if (GuideManange.isDoGuide && GameBean.select_chapter == 5) {
					GuideShop6.instance.backStep ();
				}
			}else if(state==2){
				i_tang_burnt.SetActive(true);
			}
			
			spine_tang.gameObject.SetActive (true);
			resetPoint (i_trans_cooked);
			resetPoint (i_trans_burnt);
			i_trans_cooked.gameObject.SetActive (false);
			i_trans_burnt.gameObject.SetActive (false);
			// Dropping into rubbish costs 10 gold and empties the pot, whether the food was cooked
			// or burnt; otherwise the food stays and its sound restarts.
			if (GameManager.instance.tempRubbish)
			{
				GameManager.instance.tempRubbish.reduceGold (10);
				disactiveItem ();
			} else {
				// Moves the timer to the end of its sibling list so it draws above them.
				img_timeBack.transform.SetAsLastSibling ();
				playerSound ();
			}
		}
		

	}

	public void drag(){
		if (state > 0) {
			updatePoint ();
		}
	}

	public void enter(){
		Shop6MakeFoodManager.instance.temp_TangGuo = this;
	}

	public void exit(){
		Shop6MakeFoodManager.instance.temp_TangGuo = null;
	}

	void updatePoint(){
		Vector2 movePos;//鼠标点击位置所转换的UI坐标  
		// During the guide only the cooked image moves, in its own parent's space, because
		// touchDown did not reparent it; otherwise both images use canvas space.
		if (GuideManange.isDoGuide) {
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle ((i_trans_cooked.parent as RectTransform), Input.mousePosition, GameManager.instance.mCamera, out movePos)) {
				i_trans_cooked.anchoredPosition = movePos;
			}
		} else {
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle ((GameManager.instance.mCanvas.transform as RectTransform), Input.mousePosition, GameManager.instance.mCamera, out movePos)) {
				i_trans_cooked.anchoredPosition = movePos;
				i_trans_burnt.anchoredPosition = movePos;
			}
		}

		if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType==foodType) {
			GameManager.instance.tempEnterFoodPlate.setEnterBig (true, 0);
		}

	}

	/// <summary>
	/// Virtual, so subclasses can change how a drag image is put back under this pot.
	/// </summary>
	protected virtual void resetPoint(RectTransform mRectTransform){
		mRectTransform.SetParent (transform);
		mRectTransform.localScale = Vector3.one;
		mRectTransform.anchoredPosition = Vector2.zero;
	}

	void PuaseGame(){
		if (as_sfx_making && as_sfx_making.isPlaying) {
			as_sfx_making.Pause ();
			isPlaySound = true;
		}
	}

	void ResumeGame(){
		// An empty pot never restarts its sound on resume, and sound must be switched on.
		if (state != -1) {
			if (as_sfx_making&&isPlaySound) {
				if (GameBean.isSoundOn == 1) {
					as_sfx_making.Play ();
				}
			}
		}
		isPlaySound = false;
	}

	public virtual void OnDestroy(){
		stopSound ();
		GameHUD.puaseGame -= PuaseGame;
		GameHUD.resumeGame -= ResumeGame;
	}
	/// <summary>
	/// Does nothing if the clip is already playing or sound is off.
	/// </summary>
	void playerSound(){
		if (as_sfx_making) {
			if (GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying) {
				as_sfx_making.Play ();
			}
		}
	}
	void stopSound(){
		if (as_sfx_making) {
			if (as_sfx_making.isPlaying) {
				as_sfx_making.Stop ();
			}
		}
	}
}
