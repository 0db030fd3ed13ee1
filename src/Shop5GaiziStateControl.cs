/*
 * Shows i_open or i_close once at start, depending on whether the shop's open progress has reached
 * myData.unlockLevel; equal progress counts as open.
 */
using UnityEngine;

public class Shop5GaiziStateControl : MonoBehaviour
{
    public ShopUpgradeData myData;
    public GameObject i_open;
    public GameObject i_close;


    // Use this for initialization
    void Start()
    {
        if (GameBean.getShopBean().getOpenProgress() < myData.unlockLevel)
        {
            i_open.SetActive(false);
            i_close.SetActive(true);
        }
        else
        {
            i_open.SetActive(true);
            i_close.SetActive(false);
        }

    }

}
