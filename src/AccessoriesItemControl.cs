/*
 * Drives one draggable topping icon: touchDown lifts and enlarges it, drag makes it follow the
 * pointer, and touchUp applies it to whatever target GameManager reports under it. resetPoint then
 * puts it back in its slot. The sprite pair comes from the upgrade level read in Start, and
 * tutorial steps are advanced or rolled back at fixed guide indices for each chapter. Start must
 * run first, since it caches the components, the home parent and the level that the other methods
 * use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccessoriesItemControl : MonoBehaviour
{
	public ShopUpgradeData myData;

	public AudioClip sfx_down;

	private RectTransform mRectTransform;
	public UnityEngine.UI.Image mImage;
	private Transform saveParent;
	public Sprite[] pic;
	public FoodItemControl.FoodType foodType;
	[Header("代表辅料索引,这个食物的第几个辅料")]
	public int order = 0;
	private PolygonCollider2D mPoly;

	private int lv = 0;

	public bool isShowDrag = false;
	public GameObject link_Lock;
	[Header("当辅料也可以作为制作食材的原料时,此数据对应制作工具的索引")]
	public int ingredientsIndex = 0;

	void Start()
	{
		mPoly = GetComponent<PolygonCollider2D> ();
		mRectTransform = GetComponent<RectTransform> ();

		saveParent = transform.parent;
		// The level is read once here; the key must exist in shopUpgradeList_lv, or the dictionary
		// lookup throws.
		lv = GameBean.getShopBean ().shopUpgradeList_lv [myData.key];

		//开通进度
		if (GameBean.getShopBean ().getOpenProgress () < myData.unlockLevel) {
			saveParent.gameObject.SetActive (false);
			if (link_Lock) {
				link_Lock.SetActive (true);
			}
		} else {
			if (link_Lock) {
				link_Lock.SetActive (false);
			}
		}
		// Sprites come in pairs per level, idle at 2*lv and pressed at 2*lv+1, so level 2 uses
		// pic[4] and pic[5].
		mImage.sprite = pic [2 * lv];
		if (isShowDrag) {
			mImage.gameObject.SetActive (false);
		}
	}

	public void touchDown()
	{
		// The collider stays off for the whole drag and is turned back on only in resetPoint.
		mPoly.enabled = false;
		mImage.sprite = pic [1 + 2 * lv];

		if (isShowDrag) {
			mImage.gameObject.SetActive (true);
		}
		if (GuideManange.isDoGuide) {
			if (GameBean.select_chapter == 0) {
				if (GuideManange.guideIndex == 40) {
					GuideShop1.instance.nextStep ();
				}
			} else if (GameBean.select_chapter == 1) {
				if (GuideManange.guide2Index == 3) {
					GuideShop2.instance.nextStep ();
				}
			} else if (GameBean.select_chapter == 2) {
				if (GuideManange.guide3Index == 6 || GuideManange.guide3Index == 11) {
					GuideShop3.instance.nextStep ();
				}
			} else if (GameBean.select_chapter == 3) {
				if (GuideManange.guide4Index == 19) {
					GuideShop4.instance.nextStep ();
				}
			}
		} else {
			// Outside the tutorial the icon moves under the canvas so it can be dragged anywhere;
			// during the tutorial it stays under its slot parent.
			transform.SetParent (GameManager.instance.mCanvas.transform);
		}
		transform.localScale = Vector3.one * 1.2f;
		updatePoint ();
	}

	public void touchUp()
	{
		// Only the first target in this chain is used, so a hovered plate of another food type
		// makes the drop do nothing, even if rubbish or a make tool is also registered.
		if (GameManager.instance.tempEnterFoodPlate != null) {
			if (GameManager.instance.tempEnterFoodPlate.foodType == foodType) {
				if (GuideManange.isDoGuide) {
					if (GameBean.select_chapter == 0) {
						if (GuideManange.guideIndex == 41) {
							GuideShop1.instance.nextStep ();
						}
					} else if (GameBean.select_chapter == 1) {
						if (GuideManange.guide2Index == 4) {
							GuideShop2.instance.nextStep ();
						}
					} else if (GameBean.select_chapter == 2) {
						if (GuideManange.guide3Index == 7 || GuideManange.guide3Index == 12) {
							GuideShop3.instance.nextStep ();
						}
					}
				}
				// order is zero-based while plate states start at 1, so the first topping sets
				// state 1; the sound plays only when setState returns true.
				if (GameManager.instance.tempEnterFoodPlate.setState (order + 1)) {
					if (MusicControl.instance) {
						MusicControl.instance.playSound (sfx_down);
					}
				}
			}
		} else if (GameManager.instance.tempRubbish) {
			// Dropping on the rubbish charges half the current level's price with integer
			// division, so a price of 25 removes 12.
			GameManager.instance.tempRubbish.reduceGold (myData.price [lv]/2);
		} else if (GameManager.instance.tempEnterMakeIngredients) {
			if (GuideManange.isDoGuide && GameBean.select_chapter == 3 && GuideManange.guide4Index == 20) {
				GuideShop4.instance.nextStep ();
			}
			if (MusicControl.instance) {
				MusicControl.instance.playSound (sfx_down);
			}
			GameManager.instance.tempEnterMakeIngredients.setStatus (ingredientsIndex);
		}
		resetPoint ();
	}

	public void drag()
	{
		updatePoint ();
	}

	private void updatePoint()
	{
		Vector2 _uiPosition;
		// The pointer is mapped into the current parent's rectangle, which is the canvas after
		// touchDown outside the tutorial; if the mapping fails the icon keeps its last position.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (transform.parent as RectTransform, Input.mousePosition, GameManager.instance.mCamera, out _uiPosition)) {
			mRectTransform.anchoredPosition = _uiPosition;
		}

		// The hovered plate is highlighted only if it takes this food type; otherwise a hovered
		// make tool is highlighted with ingredientsIndex.
		if (GameManager.instance.tempEnterFoodPlate && GameManager.instance.tempEnterFoodPlate.foodType == foodType) {
			GameManager.instance.tempEnterFoodPlate.setEnterBig (true, order + 1);
		} else if (GameManager.instance.tempEnterMakeIngredients) {
			GameManager.instance.tempEnterMakeIngredients.setEnterBig (true, ingredientsIndex);
		}
	}

	private void resetPoint()
	{
		mImage.sprite = pic [2 * lv];
		if (isShowDrag) {
			mImage.gameObject.SetActive (false);
		}

		mPoly.enabled = true;
		// Reparenting to the saved slot and zeroing anchoredPosition snaps the icon back to its
		// slot origin.
		transform.SetParent (saveParent);
		transform.localScale = Vector3.one;
		mRectTransform.anchoredPosition = Vector3.zero;
		// This runs after touchUp's own nextStep calls, so backStep happens only if the guide
		// index is still at the drop step after them.
		if (GuideManange.isDoGuide) {
			if (GameBean.select_chapter == 0) {
				if (GuideManange.guideIndex == 41) {
					GuideShop1.instance.backStep ();
				}
			} else if (GameBean.select_chapter == 1) {
				if (GuideManange.guide2Index == 4) {
					GuideShop2.instance.backStep ();
				}
			} else if (GameBean.select_chapter == 2) {
				if (GuideManange.guide3Index == 7 || GuideManange.guide3Index == 12) {
					GuideShop3.instance.backStep ();
				}
			}else if (GameBean.select_chapter == 3) {
				if (GuideManange.guide4Index == 20) {
					GuideShop4.instance.backStep ();
				}
			}
		}
	}
}
