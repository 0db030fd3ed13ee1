/*
 * At start, shows as many group_baowenqi slots and pots as their upgrade levels allow once open
 * progress reaches each unlock level. It then runs a short delayed pass that puts a pd_tang
 * instance in every empty active slot, waiting while the game is paused. OnClick_creatTang gives
 * ingredient 0 to the first active pot that lacks it, through Shop6TangGuoControl.setStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop6TangManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; each Awake overwrites it.
	/// </summary>
	public static Shop6TangManager instance;
	public ShopUpgradeData data_tangguo;

	public Shop6TangGuoControl[] tangGuoList;

	[Space(10)]
	public ShopUpgradeData data_baowenqi;
	public GameObject[] group_baowenqi;

	public GameObject pd_tang;

	public AudioClip sfx_wan_appear;
	public AudioClip sfx_tang_appear;

	public void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		for (int i = 0; i < group_baowenqi.Length; i++) {
			group_baowenqi [i].SetActive (false);
			if (i < data_baowenqi.useNum [GameBean.getShopBean ().shopUpgradeList_lv [data_baowenqi.key]] && GameBean.getShopBean ().getOpenProgress () >= data_baowenqi.unlockLevel) {
				group_baowenqi [i].SetActive (true);
			}
		}

		for (int i = 0; i < tangGuoList.Length; i++) {
			tangGuoList [i].gameObject.SetActive (false);
			if (i < data_tangguo.useNum [GameBean.getShopBean ().shopUpgradeList_lv [data_tangguo.key]] && GameBean.getShopBean ().getOpenProgress () >= data_tangguo.unlockLevel) {
				tangGuoList [i].gameObject.SetActive (true);

			}
		}
		spawnTang ();
	}

	/// <summary>
	/// Unlike spawnBoluoWan, this does not stop after one: every active empty slot receives an
	/// instance and plays the sound, and GuideShop6 gets slot 0's instance.
	/// </summary>
	void spawnTangguo(){
		for (int i = 0; i < group_baowenqi.Length; i++) {
			if (group_baowenqi [i].activeSelf&&group_baowenqi[i].transform.childCount==0) {
				GameObject itemTemp = Instantiate(pd_tang);
				itemTemp.transform.SetParent(group_baowenqi[i].transform);
				itemTemp.transform.localScale = Vector3.one;
				itemTemp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				if (MusicControl.instance) {
					MusicControl.instance.playSound (sfx_wan_appear);
				}
				if (GuideShop6.instance && i==0) {
					GuideShop6.instance.guide_tangBaoWen = itemTemp.transform;
				}
			}
		}
	}

	public void spawnTang(){
		StartCoroutine (AutoSpawnTangGuo ());
	}

	/// <summary>
	/// Waits 0.1 seconds, then a frame at a time while paused; GameHUD.instance must exist.
	/// </summary>
	IEnumerator AutoSpawnTangGuo(){
		yield return new WaitForSeconds (0.1f);
		while (GameHUD.instance.isPauseGame) {
			yield return new WaitForEndOfFrame();
		}
		spawnTangguo ();
	}

	/// <summary>
	/// 外部调用
	/// </summary>
	public void OnClick_creatTang(){
		// Skips pots that are inactive or already have ingredient 0 and stops at the first match;
		// if none matches, no sound plays and the guide does not advance.
		for (int i = 0; i < tangGuoList.Length; i++) {
			Shop6TangGuoControl item = tangGuoList [i];
			if (!item.getStepTangState ()) {
				if (item.gameObject.activeSelf) {
					if (MusicControl.instance) {
						MusicControl.instance.playSound (sfx_tang_appear);
					}
					item.setStep (0);
					if (GuideManange.isDoGuide&&GameBean.select_chapter==5) {
						GuideShop6.instance.nextStep ();
					}
					break;
				}
			}
		}
	}
}
