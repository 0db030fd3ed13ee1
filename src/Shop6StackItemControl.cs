/*
 * A draggable stack of one ingredient, holding surplusNum items that start at zero and are
 * refilled to the machine's useNum by setNumFull. The object is hidden until open progress reaches
 * myData.unlockLevel. touchDown takes one item and shows mRectTransformChild as a dragged copy,
 * which Update moves with the pointer. touchUp applies the copy at index order to a food plate of
 * matching foodType, or discards it into rubbish for half the item's price, or returns it to the
 * stack. It then puts the copy back under this object. In the chapter-5 guide, fixed guide indices
 * advance or step back the guide.
 */
using UnityEngine;
using UnityEngine.UI;


public class Shop6StackItemControl : MonoBehaviour {
	private bool isDrag;
	public ShopUpgradeData myData;
	public ShopUpgradeData myData_machine;
	public RectTransform mRectTransformChild;

	[Header("勺子等物体待机状态")]
	public GameObject img_Idle;

	public GameObject[] i_itemList;

	public FoodItemControl.FoodType foodType;

	[Header("代表辅料索引,这个食物的第几个辅料")]
	public int order;

	PolygonCollider2D mPoly;

	int lv;
	int lv_machine;
	public GameObject link_LockImage;

	int surplusNum;
	bool isDragFood;
	void Start () {
		// mPoly is switched off in touchDown and back on in resetPoint.
		mPoly = GetComponent<PolygonCollider2D> ();
		lv = GameBean.getShopBean ().shopUpgradeList_lv [myData.key];
		lv_machine = GameBean.getShopBean ().shopUpgradeList_lv [myData_machine.key];

		if (GameBean.getShopBean ().getOpenProgress () < myData.unlockLevel) {
			gameObject.SetActive (false);
		}

		if (GameBean.getShopBean ().getOpenProgress () < myData.unlockLevel) {
			if (link_LockImage) {
				link_LockImage.SetActive (true);
			}

		} else {
			if (link_LockImage) {
				link_LockImage.SetActive (false);
			}
		}

		// The stack starts empty, so nothing can be dragged until setNumFull runs.
		surplusNum = 0;
		for (int i = 0; i < i_itemList.Length; i++) {
			i_itemList [i].SetActive (false);
		}
		mRectTransformChild.gameObject.SetActive (false);
		updateSpxState ();
	}

	public void setNumFull(){
		surplusNum = myData_machine.useNum [lv_machine];
		updateSpxState ();
	}

	/// <summary>
	/// Shows the first surplusNum icons, e.g. surplusNum 2 with four icons shows indices 0 and 1.
	/// </summary>
	void updateSpxState(){
		for (int i = 0; i < i_itemList.Length; i++) {
			if (i < surplusNum) {
				i_itemList [i].SetActive (true);
			} else {
				i_itemList [i].SetActive (false);
			}
		}
	}

	public void touchDown(){
		// A touch on an empty stack does nothing and leaves isDragFood unset, so the matching
		// touchUp returns at once.
		if (surplusNum == 0) {
			return;
		}
		mPoly.enabled = false;
		mRectTransformChild.gameObject.SetActive (true);
		surplusNum--;
		isDragFood = true;
		// During the guide, the copy is not reparented to the canvas and tempGameobject is not
		// set; the guide advances only at guide6Index 8 in chapter 5.
		if (GuideManange.isDoGuide) {
			if (GameBean.select_chapter == 5&&GuideManange.guide6Index==8) {
				GuideShop6.instance.nextStep ();
			}
		} else {
			GameManager.instance.tempGameobject = gameObject;
			mRectTransformChild.SetParent (GameManager.instance.mCanvas.transform);
		}
		isDrag = true;
		updateSpxState ();
	}

	public void touchUp(){
		if (!isDragFood) {
			return;
		}
		// If setState(order) rejects the item, isDragFood goes back to true so the item falls
		// through to the return-to-stack step.
		if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType) {
			
			isDragFood = false;
			if (GameManager.instance.tempEnterFoodPlate.setState (order)) {
				if (GuideManange.isDoGuide && GameBean.select_chapter == 5) {
					GuideShop6.instance.nextStep ();
				}
			} else {
				isDragFood = true;
			}
		}else if (isDragFood && GameManager.instance.tempRubbish) {
			isDragFood = false;
			GameManager.instance.tempRubbish.reduceGold (myData.price [lv]/2);
		}
		// An undelivered item goes back to the stack, capped at the machine's capacity.
		if (isDragFood && surplusNum < myData_machine.useNum [lv_machine]) {
			surplusNum++;
		}
		isDragFood = false;
		GameManager.instance.tempGameobject = null;
		resetPoint ();
	}

	void updatePoint(){
		Vector2 movePos;//鼠标点击位置所转换的UI坐标  
		// Pointer coordinates are taken in the copy's current parent: the canvas outside the
		// guide, this object during it.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle((mRectTransformChild.parent as RectTransform), Input.mousePosition, GameManager.instance.mCamera, out movePos)) {
			mRectTransformChild.anchoredPosition = movePos;
		}
		if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType==foodType) {
			GameManager.instance.tempEnterFoodPlate.setEnterBig (true, 0);
		}

	}

	/// <summary>
	/// Puts the copy back under this object at unit scale and the anchor origin; at guide6Index 9
	/// in chapter 5 it steps the guide back.
	/// </summary>
	void resetPoint(){
		mRectTransformChild.gameObject.SetActive (false);
		mPoly.enabled = true;
		mRectTransformChild.SetParent (transform);
		mRectTransformChild.localScale = Vector3.one;
		mRectTransformChild.anchoredPosition = Vector2.zero;
		isDrag = false;
		updateSpxState ();
		if (GuideManange.isDoGuide&&GameBean.select_chapter==5&&GuideManange.guide6Index==9) {
			GuideShop6.instance.backStep ();
		}
	}


	// Update is called once per frame
	void Update () {
		if (isDrag) {
			updatePoint ();
		}
	}
}
