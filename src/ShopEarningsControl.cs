/*
 * Shows one shop's earnings badge in the lobby, using GameBean.shopBeans at shopIndex. A shop
 * whose shopState isn't 1 shows the lock icon, greyed when the state is -1. An open shop shows the
 * play icon, or the gold icon once isToEarningsTime reports that earnings are ready. getEarnings
 * pays out, resets the ShopBean's earnings and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class ShopEarningsControl : MonoBehaviour
{
	private ShopBean shopBean;
	public int shopIndex;
	public GameObject i_play;
	public GameObject i_gold;
	public GameObject i_lock;
	
	// Use this for initialization
	void Start()
	{
		shopBean = GameBean.shopBeans[shopIndex];
		updateUI();
		LobbyControl.updateUI += updateUI;
	}

	public void updateUI()
	{
		i_play.SetActive(false);
		i_gold.SetActive(false);
		// All three icons are hidden first, so exactly one is shown after either branch.
		i_lock.SetActive(false);

		if (shopBean.shopState != 1)
		{
			if(shopBean.shopState == -1)
			{
				i_lock.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
			}else
			{
				i_lock.GetComponent<Image>().material = null;
			}
			i_lock.SetActive(true);
		}else
		{
			i_play.SetActive(true);
			updateEarningsTime();
		}
	}

	void OnDestroy()
	{
		LobbyControl.updateUI -= updateUI;
	}

	public void getEarnings()
	{
		// This line and the achievement update both read getEarnings before earningState is
		// cleared and setEarnings runs.
		GameBean.addPlayerGolds(shopBean.getEarnings(),false);

		TaskShop.updateAchievementTask("task_41", shopBean.getEarnings(), false);

		shopBean.earningState = 0;
		shopBean.setEarnings();
		updateEarningsTime();
		// Spawns ten resource effects of kind 0 at the gold icon.
		GetResControl.instance.createRes(0, i_gold.transform.position, 10);

		GameBean.saveGameData();

	}

	void updateEarningsTime()
	{
		if (shopBean.isToEarningsTime())
		{
			i_play.SetActive(false);
			i_gold.SetActive(true);
		}else
		{
			i_play.SetActive(true);
			i_gold.SetActive(false);
		}
	}
}
