/*
 * Drives one level-select button. setData stores the chapter, level and level data, reads the
 * saved star count for the level, shows the level number and hides all stars, then starts the
 * logic coroutine. That coroutine sets the unlock item icon, may play an opening effect for the
 * newly reached level, shows the earned stars, and enables the button only when the level is
 * unlocked. startGame hands the chosen chapter and level to the info panel and records a start
 * statistic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{

    public Animation anim_button;
    public Text t_level;
    int chapter;
    int level;
    public GameObject[] ob_star;
    public GameObject i_unlockItemBack;
    public Image i_itemIcon;
    int star;    //关卡完成的星级
    Button b_button;
    LevelData data;
    public ParticleSystem eff_openLevel;
    public Image i_back;
    public GameObject starBlack;

    void Awake()//初始化那些不用跟着每个关卡变化的
    {
        // Fetched once here because setData and logic both use it, so Awake must run before
        // setData.
        b_button = this.GetComponent<Button>();
        eff_openLevel.Stop();
    }

    public void setData(int chapter, int level, LevelData data)
    {//初始化
        this.data = data;
        this.chapter = chapter;
        this.level = level;
        // level is zero-based, so level 0 displays "1".
        t_level.text = (this.level + 1) + "";
        star = GameBean.getShopBean().level_stars[level];
        for (int i = 0; i < ob_star.Length; i++)
        {
            ob_star[i].SetActive(false);
        }

        // The item backing stays visible only when newFood for this level is above -1, the level
        // has no stars, and that index fits the chapter's icon array.
        if (data.newFood[level] > -1 && star == 0)
        {
            if (ShopInforControl.instance.unlockItemIconList[chapter].spx_itemIcon.Length > data.newFood[level])
            {
            }
            else
            {
                i_unlockItemBack.SetActive(false);
            }

            ;
        }
        else
        {
            i_unlockItemBack.SetActive(false);
        }

        StartCoroutine(logic());
    }

    IEnumerator logic()
    {
        if (data.newFood[level] > -1 && star == 0 && ShopInforControl.instance.unlockItemIconList[chapter].spx_itemIcon.Length > data.newFood[level])
        {
            {
                i_itemIcon.sprite = ShopInforControl.instance.unlockItemIconList[chapter].spx_itemIcon[data.newFood[level]];
            };
        }
        else
        {
            i_unlockItemBack.SetActive(false);
        }

        anim_button.Stop();

        // The shared static flag is cleared here so this sequence plays only once. The button
        // stays grey for about 0.95 s, until the lock check below sets its final state.
        if (ShopInforControl.isOpenNewLevel == true && GameBean.getShopBean().getOpenProgress() == level)//播动画
        {
            b_button.interactable = false;
            starBlack.SetActive(false);
            i_back.material = FrameworkInit.instance.mat_grey;
            t_level.material = FrameworkInit.instance.mat_grey;

            ShopInforControl.isOpenNewLevel = false;
            yield return new WaitForSeconds(0.5f);
            eff_openLevel.Play();
            yield return new WaitForSeconds(0.45f);
        }


        // The furthest open level that has not yet been cleared is enlarged to 1.1 and animated.
        if (GameBean.getShopBean().getOpenProgress() == level && star == 0)//最前沿没打过的
        {
            i_back.transform.localScale = Vector3.one * 1.1f;
            anim_button.Play();
        }

        //显示星级
        for (int i = 0; i < star; i++)//显示星级
        {
            ob_star[i].SetActive(true);
        }

        //是否能打
        bool isLock = true;
        // Example: level 3 unlocks once level_stars[2] is greater than 0.
        if (level == 0)//第一关解锁
        {
            isLock = false;
        }
        else if (GameBean.getShopBean().level_stars[level - 1] > 0) //上面一关至少过
        {
            isLock = false;
        }

        if (isLock == true)
        {//未解锁
            b_button.interactable = false;
            starBlack.SetActive(false);
            i_back.material = FrameworkInit.instance.mat_grey;
            t_level.material = FrameworkInit.instance.mat_grey;
        }
        else
        {
            starBlack.SetActive(true);
            b_button.interactable = true;
            // Setting null removes the grey material that the opening sequence above may have
            // applied.
            i_back.material = null;
            t_level.material = null;
        }
    }

    public void startGame()
    {
        GameBean.setSelectLevel(chapter, level);
        ShopInforControl.instance.showLevelInforPanel(chapter, level, star);
        // The statistic id is one-based: chapter 0, level 4 gives "1_5".
        TRPlatform.StatisticsStartLevel((chapter + 1) + "_" + (level + 1));
    }
}
