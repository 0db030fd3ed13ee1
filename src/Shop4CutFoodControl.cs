/*
 * Drives a cutting board. spawnDuck loads a full count of cuts and shows every item. Each
 * touchDown spends one cut and hides items as the count falls. Every needCutNum cuts, one pd_duck
 * instance goes into the first empty point. Touches do nothing while every point holds a piece or
 * no cuts remain.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class Shop4CutFoodControl : MonoBehaviour {
	public ShopUpgradeData myData;

	public GameObject pd_duck;
	public Transform[] point_list;
	public GameObject[] item_list;

	int lv;

	int needCutNumMax;

	int cutCount;
	int needCutNum;

	public AudioClip sfx_cutMeat;
	public AudioClip sfx_appear;
	public GameObject eff_cut;
	public Transform trans_effPoint;

	void Start () {
		lv = GameBean.getShopBean().shopUpgradeList_lv[myData.key];

		cutCount = 0;

		needCutNumMax = myData.useNum[lv];
		// Each shown item stands for a third of the cuts: with useNum 9 this is 3.
		needCutNum = needCutNumMax / 3;

		for(int i = 0; i < item_list.Length; i ++){
			item_list[i].SetActive(false);
		}
	}

	public void spawnDuck(){
		cutCount = needCutNumMax;

		for(int i = 0; i < item_list.Length; i ++){
			item_list[i].SetActive(true);
		}
	}

	public void createDuckMeat(){
		for(int i = 0; i < point_list.Length; i ++){
			// Only the first empty point gets a piece, so one call makes at most one. If no point
			// is empty, nothing is created.
			if(point_list[i].childCount == 0){
				GameObject pb = Instantiate(pd_duck);
				pb.transform.SetParent(point_list[i]);

				pb.transform.localScale = Vector3.one;
				pb.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

				if(MusicControl.instance){
					MusicControl.instance.playSound(sfx_appear);
				}

				// At guide step 5 the new piece is handed to the guide, which then advances.
				if(GuideManange.isDoGuide && GuideManange.guide4Index == 5){
					GuideShop4.instance.guide_duckMeat = pb.transform;
					GuideShop4.instance.nextStep();
				}
				break;
			}
		}
	}

	public void touchDown(){
		bool isSeatFood = true;
		for(int i = 0; i < point_list.Length; i ++){
			if(point_list[i].childCount == 0){
				isSeatFood = false;
				break;
			}
		}
		if(isSeatFood){
			return;
		}
		if(cutCount > 0){

			spwan_CutEff();

			if(MusicControl.instance){
				MusicControl.instance.playSound(sfx_cutMeat);
			}

			cutCount --;

			for(int i = 0; i < item_list.Length; i ++){
				// With needCutNumMax 9, the cut that leaves 6 gives ceil(6/3) = 2, so items from
				// index 2 upward hide. At 0, every item is hidden.
				if(i + 1 > Mathf.CeilToInt((float)cutCount / (float)needCutNum)){
					item_list[i].SetActive(false);
				}
			}

			// In that example, the cuts leaving 6, 3 and 0 each create a piece.
			if(cutCount % needCutNum == 0){
				createDuckMeat();
			}
		}
	}

	void spwan_CutEff(){
		GameObject eff = Instantiate(eff_cut);
		eff.transform.SetParent(trans_effPoint);
		eff.transform.localPosition = Vector3.zero;
		eff.transform.localScale = Vector3.one;
	}
}
