/*
 * Manages a row of holding points for two item types: type 0 uses img_qiezi and type 1 uses
 * img_xia. addItem places a copy on the first free active point. touchDown on a point hands its
 * item to manager_zhaguo and removes the item only when working accepts that type.
 */
using UnityEngine;

public class Shop5MGManager : MonoBehaviour {
	public Shop5ZhaguoManager manager_zhaguo;
	public ShopUpgradeData myData;
	public ShopUpgradeData data_qiezi;
	public ShopUpgradeData data_xia;

	public GameObject[] point_list;

	public GameObject rect_qiezi, rect_xia;

	public GameObject img_qiezi, img_xia;

	int lv;

	GameObject[] temp_list=new GameObject[3];
	int[] tempType_list = new int[3];

    public AudioClip sfx_addItem;

	// Use this for initialization
	void Start () {
		lv = GameBean.getShopBean ().shopUpgradeList_lv [myData.key];
		// Clamps the level to the last useNum entry, so a level above the table uses the highest
		// count.
		if (lv >= myData.useNum.Length) {
			lv = myData.useNum.Length - 1;
		}

		rect_qiezi.SetActive (false);
		rect_xia.SetActive (false);

		if (GameBean.getShopBean ().getOpenProgress () >= data_qiezi.unlockLevel) {
			rect_qiezi.SetActive (true);
		}
		if (GameBean.getShopBean ().getOpenProgress () >= data_xia.unlockLevel) {
			rect_xia.SetActive (true);
		}

		// Points past this level's count stay hidden, and so do all points until myData is
		// unlocked.
		for (int i = 0; i < point_list.Length; i++) {
			if (i < myData.useNum [lv]
				&& GameBean.getShopBean ().getOpenProgress () >= myData.unlockLevel) {
				point_list [i].SetActive (true);
			} else {
				point_list [i].SetActive (false);
			}
		}
	}

	public void addItem(int type){
		for (int i = 0; i < point_list.Length; i++) {
			// A point with exactly one child counts as empty, so each point holds one fixed child
			// besides any item. temp_list and tempType_list have three entries, indexed by point
			// number.
			if (point_list [i].activeSelf && point_list [i].transform.childCount == 1) {
                tempType_list[i] = type;
                if (type == 0)
                {
                    temp_list[i] = Instantiate(img_qiezi);
                }
                else if (type == 1)
                {
                    temp_list[i] = Instantiate(img_xia);
                }
				temp_list [i].transform.SetParent (point_list [i].transform);
				temp_list [i].transform.localScale = Vector3.one;
				temp_list [i].transform.localPosition=Vector3.zero;
				temp_list [i].SetActive (true);
                if (MusicControl.instance)
                {
                    MusicControl.instance.playSound(sfx_addItem);
                }

                if (GuideManange.isDoGuide && GameBean.select_chapter == 4 && GuideManange.guide5Index == 14)
                {
                    GuideShop5.instance.nextStep();
                }

                break;
			}
		}
	}

	public void touchDown(int id){
		// The item is destroyed only when manager_zhaguo.working accepts its type; otherwise it
		// stays on the point.
		if (temp_list [id] && manager_zhaguo.working (tempType_list[id])) {
			Destroy (temp_list [id]);

			if (GuideManange.isDoGuide && GameBean.select_chapter == 4 && GuideManange.guide5Index == 15)
            {
                GuideShop5.instance.nextStep();
            }

		}
	}
}
