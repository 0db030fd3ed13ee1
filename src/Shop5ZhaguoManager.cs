/*
 * Opens the fryer slots owned at the current upgrade level and hands each cooking order to the
 * first free slot of the requested type.
 */
using UnityEngine;

public class Shop5ZhaguoManager : MonoBehaviour
{
    public ShopUpgradeData data_zhaguo;
    public GameObject view_zhaguo;
    public GameObject[] suo_zhaguo;
    public GameObject[] point_zhaguo;




    public Shop5ZhaguoControl[] control_qiezi;

    public Shop5ZhaguoControl[] contorl_xia;

    void Start()
    {
        for (int i = 0; i < point_zhaguo.Length; i++)
        {
            point_zhaguo[i].SetActive(false);
        }
        // When unlocked, the first useNum[level] slots lose their lock and show their point: with
        // useNum 2, slots 0 and 1 open. Otherwise the whole view is hidden.
        if (GameBean.getShopBean().getOpenProgress() >= data_zhaguo.unlockLevel)
        {
            for (int i = 0; i < data_zhaguo.useNum[GameBean.getShopBean().shopUpgradeList_lv[data_zhaguo.key]]; i++)
            {
                suo_zhaguo[i].SetActive(false);
                point_zhaguo[i].SetActive(true);
            }
        }
        else
        {
            view_zhaguo.SetActive(false);
        }
    }

    /// <summary>
    /// type 0 uses control_qiezi and type 1 uses contorl_xia. It returns false when no active slot
    /// is idle, or for any other type.
    /// </summary>
    public bool working(int type)
    {
        if (type == 0)
        {
            for (int i = 0; i < control_qiezi.Length; i++)
            {
                if (control_qiezi[i].gameObject.activeSelf == true && control_qiezi[i].getState() == -1)
                {
                    control_qiezi[i].spawnFood();
                    return true;
                }
            }
        }
        else if (type == 1)
        {
            for (int i = 0; i < contorl_xia.Length; i++)
            {
                if (contorl_xia[i].gameObject.activeSelf == true && contorl_xia[i].getState() == -1)
                {
                    contorl_xia[i].spawnFood();
                    return true;
                }
            }
        }
        return false;
    }
}
