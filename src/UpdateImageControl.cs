/*
 * Shows the sprite for an upgrade's current level, falling back to the last sprite once the level
 * passes the array. It hides ob_item when isUnLock is set and the shop's open progress is below
 * the upgrade's unlock level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpdateImageControl : MonoBehaviour {
    Image i_img;
	public ShopUpgradeData data;
	public Sprite[] spx_img;
     //品質激升解鎖位置
    public bool isUnLock;
    public GameObject ob_item;

	void Awake() {
        i_img = GetComponent<Image>();
		int lv = GameBean.getShopBean().shopUpgradeList_lv[data.key];
		if(lv >= spx_img.Length)
			lv = spx_img.Length-1;
        i_img.sprite = spx_img[lv];

        if (isUnLock && GameBean.getShopBean().getOpenProgress() < data.unlockLevel && ob_item)
            ob_item.SetActive(false);
    }
}
