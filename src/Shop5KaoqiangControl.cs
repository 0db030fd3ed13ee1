/*
 * Drives a draggable cooking tool for the current Shop5SushiMakeManager target. While the player
 * holds the tool and the target's isManyuZuheDone is set, makeTime counts down until the target is
 * marked done, and then failTime counts down until it is marked burned. Releasing resets both
 * timers, so cooking must happen in one continuous hold. setAction switches the spine animation
 * and the looping making sound together. Several chapter 4 guide steps are advanced or rolled back
 * from touchDown, Update and resetPoint.
 */
using UnityEngine;
using Spine.Unity;

public class Shop5KaoqiangControl : MonoBehaviour {
	const string sp_idle = "idle";
	const string sp_open = "touch";

	string tempAction = string.Empty;

	public ShopUpgradeData myData;
	public GameObject img_kaoqiang;
	PolygonCollider2D mPoly;
	RectTransform drag_rectTranform;
	public SkeletonGraphic spine_Animation;
    private Spine.AnimationState skeletonAnimationState;

    public AudioClip sfx_burnt;
	public AudioClip sfx_making;
	AudioSource as_sfx_making;

    [HideInInspector]
	public float makeTime=8;
    [HideInInspector]
    public float failTime=5;
    
    float failTimeConst = 5;

    int lv;
	bool isDrag;

	float makeTimeConst;

	// Use this for initialization
	void Start () {

		// Deactivating does not end Start; the setup below still runs, but Update no longer does.
		if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel) {
			gameObject.SetActive(false);
		}

		mPoly = GetComponent<PolygonCollider2D>();
		lv = GameBean.getShopBean ().shopUpgradeList_lv [myData.key];


        drag_rectTranform = spine_Animation.GetComponent<RectTransform>();
        drag_rectTranform.gameObject.SetActive(false);
        spine_Animation.Skeleton.SetSkin("lv" + (lv + 1));
        spine_Animation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimationState = spine_Animation.AnimationState;

		as_sfx_making = gameObject.AddComponent<AudioSource>();
		as_sfx_making.clip = sfx_making;
		as_sfx_making.loop = true;
		as_sfx_making.volume = MusicControl.instance.musicVolume;


		// setTime records the level's time as the reset value, and resetTime copies it into the
		// live countdown.
		setTime(myData.makeTime[lv]);
		resetTime();
	}

	public void setTime(float makeTime){
		this.makeTime = makeTime;
        makeTimeConst = this.makeTime;
	}

	void resetTime(){
        failTime = failTimeConst;
        makeTime = makeTimeConst;
	}

	// Update is called once per frame
	void Update () {
		if (isDrag)
        {
            updatePoint();
            // While dragging, the tool follows the pointer each frame. It acts on the target only
            // once isManyuZuheDone is set; otherwise it shows idle.
            if (Shop5SushiMakeManager.instance && Shop5SushiMakeManager.instance.tempShop5SushiMake && Shop5SushiMakeManager.instance.tempShop5SushiMake.isManyuZuheDone)
            {
                if (!Shop5SushiMakeManager.instance.tempShop5SushiMake.isBurned)
                {
                    if (!Shop5SushiMakeManager.instance.tempShop5SushiMake.isDone)
                    {
                        // With a make time of 8, the target is marked done after 8 seconds of
                        // holding. setManyuState(1) is applied once, because isDone sends later
                        // frames to the burn branch.
                        makeTime -= Time.deltaTime;
                        if (makeTime <= 0)
                        {
                            if (MusicControl.instance)
                            {
                                MusicControl.instance.playSound(MusicControl.soundName.sfx_cooking_over);
                            }

                            Shop5SushiMakeManager.instance.tempShop5SushiMake.setManyuState(1);
                            Shop5SushiMakeManager.instance.tempShop5SushiMake.isDone = true;

                            // In chapter 4 guide step 33, finishing advances the guide and
                            // releases the tool, so no burn countdown follows.
                            if (GuideManange.isDoGuide && GameBean.select_chapter == 4 && GuideManange.guide5Index == 33)
                            {
                                GuideShop5.instance.nextStep();
                                touchUp();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // While the first selected prop flag is set, failTime does not fall, so a
                        // done target cannot burn.
                        if (!PropManager.selectPropList[0])
                        {
                            failTime -= Time.deltaTime;
                        }
                        // Once failTime reaches 0, the target is marked burned, which stops both
                        // countdowns. In activity mode with gameType 2, the activity also ends.
                        if (failTime <= 0)
                        {
                            if (ActivityMananger.isPlayActivityMode && GameManager.gameType == 2)
                            {
                                GameHUD.instance.endActivity();
                            }
                            TaskShop.updateAchievementTask("task_80", 1, false);
                            if (MusicControl.instance)
                            {
                                MusicControl.instance.playSound(sfx_burnt);
                            }
                            Shop5SushiMakeManager.instance.tempShop5SushiMake.setManyuState(2);
                            Shop5SushiMakeManager.instance.tempShop5SushiMake.isBurned = true;
                        }
                    }
                }
                setAction(sp_open);

            }
			else
            {
                setAction(sp_idle);
            }
        }
    }

    /// <summary>
    /// Hides the static image, shows the draggable spine copy and disables the collider until
    /// release. Outside the guide the copy moves under the canvas; during a guide it stays under
    /// this object.
    /// </summary>
    public void touchDown() {
        isDrag = true;
        mPoly.enabled = false;
        img_kaoqiang.SetActive(false);
        drag_rectTranform.gameObject.SetActive(true);
        if (GuideManange.isDoGuide)
        {
            if (GameBean.select_chapter == 4 && GuideManange.guide5Index == 32)
            {
                GuideShop5.instance.nextStep();
            }
        }
        else {
            drag_rectTranform.SetParent(GameManager.instance.mCanvas.transform);
        }
    }

	public void touchUp(){
		img_kaoqiang.SetActive(true);
        drag_rectTranform.gameObject.SetActive(false);
		resetPoint();
    }

	public void setAction(string action){
		// Only a change of action restarts the looping animation and starts or stops the making
		// sound. This lets Update call it every frame.
		if (!tempAction.Equals (action)) {
			if (action.Equals (sp_open)) {
				if (as_sfx_making && GameBean.isSoundOn == 1 && !as_sfx_making.isPlaying) {
					as_sfx_making.Play ();
				}
			} else { 
				if (as_sfx_making) {
					as_sfx_making.Stop (); 
				}
			} 
			tempAction = action;
			skeletonAnimationState.SetAnimation (0, action, true);
		}
	}

	void updatePoint ()
    {
        Vector2 pos;
        // Converts the mouse position into the parent's local space using GameManager's camera. If
        // that fails, the copy keeps its last position.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(drag_rectTranform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out pos))
        {
            drag_rectTranform.anchoredPosition = pos;
        }
    }

    void resetPoint ()
    {
        // Restores both timers, so the next hold counts from the full make time again.
        isDrag = false;
        resetTime();
        mPoly.enabled = true;
        setAction(sp_idle);
        drag_rectTranform.SetParent(transform);
        transform.localScale = Vector3.one;
        drag_rectTranform.anchoredPosition = Vector2.zero;

        // Releasing the tool during guide step 33 moves the guide back one step. This also happens
        // after the automatic release in Update.
        if (GuideManange.isDoGuide && GameBean.select_chapter == 4 && GuideManange.guide5Index == 33)
        {
            GuideShop5.instance.backStep();
        }
    }
}
