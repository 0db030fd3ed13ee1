/*
 * Drives one prop slot. Its id is the object name's text after the first underscore, and its
 * static data comes from GameData.playerPropDataList. A prop is usable when playerLv + 1 reaches
 * unlockLevel or an activity mode is running; otherwise the slot is greyed and locked. Clicking an
 * owned usable prop toggles its flag in PropManager.selectPropList, and clicking any other prop
 * opens the buy window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropControl : MonoBehaviour
{
	public GameObject i_select;
	public Text t_num;
	public GameObject i_lock;
	public GameObject i_puls;

	public GameObject i_video;
	public GameObject i_itemNumBack;

	private PlayerPropData data;

	private int id;
	private bool isSelect = false;

	private Image mImage;

	void Awake()
	{
		mImage = GetComponent<Image>();
		// A name like "prop_3" gives id 3. A name with no underscore, or with no number after it,
		// throws here.
		id = int.Parse(name.Split('_')[1]);
		data = GameData.playerPropDataList[id];
	}

	void Start()
	{
		updateUI();
		// The matching unsubscribe is in OnDestroy, so a destroyed slot is no longer called.
		MarketControl.updateHUD += updateUI;
	}
	
	/// <summary>
	/// Each time the slot is shown, its selection is cleared both locally and in
	/// PropManager.selectPropList, so no prop stays selected between openings.
	/// </summary>
	void OnEnable () {
		isSelect = false;
		i_select.SetActive(isSelect);
		if (GameBean.playerLv + 1 >= data.unlockLevel || ActivityMananger.isPlayActivityMode)
		{
			i_itemNumBack.SetActive(!isSelect);
		}
		PropManager.selectPropList[id] = isSelect;
		updateUI();
	}

	public void selectProp()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_click);
		string infor = GameBean.gameLanguage == 0 ? data.infor_cn : data.infor_en ;
		string title = GameBean.gameLanguage == 0 ? data.name_cn : data.name_en ;
		if(GameBean.playerLv + 1 >= data.unlockLevel || ActivityMananger.isPlayActivityMode)
		{
			if (GameBean.playerProp[id] > 0)
			{
				i_video.SetActive(false);
				// Each click on an owned prop flips the selection. The count badge hides while the
				// prop is selected.
				isSelect = !isSelect;
				i_select.SetActive(isSelect);
				i_itemNumBack.SetActive(!isSelect);
				t_num.gameObject.SetActive(true);
				t_num.text = GameBean.playerProp[id] + "";
				i_puls.SetActive(false);
				PropManager.selectPropList[id] = isSelect;
			}else
			{
				// Gems take priority. priceGems 20 with priceGolds 500 offers 20 at type 1, while
				// priceGems 0 falls back to gold at type 0.
				int priceType = data.priceGems > 0 ? 1 : 0;
				int priceNum = data.priceGems > 0 ? data.priceGems : data.priceGolds;
				PropManager.instance.openBuyPropWindow(id, title, infor, priceType, priceNum, this);
			}
		}else
		{
			// A locked prop passes unlockLevel instead of a price, through the other
			// openBuyPropWindow overload.
			PropManager.instance.openBuyPropWindow(id, title, infor, data.unlockLevel, this);
		}
	}

	void updateUI()
	{
		i_video.SetActive(false);
		if (GameBean.playerLv + 1 >= data.unlockLevel || ActivityMananger.isPlayActivityMode)
		{
			i_lock.SetActive(false);
			mImage.material = null;



			if (!isSelect)
			{
				i_itemNumBack.SetActive(true);
			}

			if (GameBean.playerProp[id] > 0)
			{
				t_num.gameObject.SetActive(true);
				t_num.text = GameBean.playerProp[id] + "";
				i_puls.SetActive(false);
			}else
			{
				// With none owned, the video icon shows while watchVideoGetPropNum is below
				// watchVideoGetPropMax (for example 2 of 3). At the limit, the plus icon shows
				// instead.
				if(GameBean.watchVideoGetPropNum < GameBean.watchVideoGetPropMax)
				{
					i_video.SetActive(true);
					i_itemNumBack.SetActive(false);
				}else
				{
					i_video.SetActive(false);
					i_puls.SetActive(true);
					i_itemNumBack.SetActive(true);
				}
				t_num.gameObject.SetActive(false);
			}
		}else
		{
			i_lock.SetActive(true);
			mImage.material = FrameworkInit.instance.mat_grey;
			t_num.transform.parent.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		MarketControl.updateHUD -= updateUI;
	}
}
