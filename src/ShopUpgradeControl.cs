/*
 * Drives one row of a shop upgrade list. setData binds a ShopUpgradeData record, reads the saved
 * level and decorate state from the shop bean, and calls refresh to fill the texts, price cells,
 * level points and the stat view for the item's type. upgrade and speedUp spend gold and gems
 * through GameBean. Types 0–2 level up at once through lvUp. Type 3 instead puts upState into
 * state 1 with an end time, and the once-per-second coroutine started in OnEnable calls logicTime
 * until completUpgrade levels it up. refresh writes lv back to the shop bean and ends in
 * updataTask, which scans every item of the selected chapter and reports chapter and achievement
 * progress to TaskShop.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component needs a child at "i_picBack/LevelLayoutGrid" and an UpgradeExpControl on the
/// parent of t_exp, because setData looks both up. Every other method reads data, upState, lv or
/// levelLayoutGrid, so setData has to run first.
/// </summary>
public class ShopUpgradeControl : MonoBehaviour
{
    /// <summary>
    /// Bound by setData. Its type selects the stat view (0 to 3), and a type of -1 hides the whole
    /// row while it is locked. Its per-level arrays (upgradePrices, getExp, useNum, makeTime,
    /// price, upgradeTime) are all indexed by lv.
    /// </summary>
    public ShopUpgradeData data;

    public Image i_pic;
    public Text t_name;
    public Text t_exp;
    public Text t_golds;
    public Text t_gems;

    public Text t_time_tools_after;
    public Text t_num_tools_after;
    public Text t_time_tools_before;
    public Text t_num_tools_before;

    public Text t_num_table_after;
    public Text t_num_table_before;

    public Text t_num_food_after;
    public Text t_num_food_before;

    public Text t_infor_zhuangshi;

    public GameObject rect_jiantou_tools;
    public GameObject rect_before_tools;

    public GameObject rect_jiantou_table;
    public GameObject rect_before_table;

    public GameObject rect_jiantou_food;
    public GameObject rect_before_food;

    public GameObject cellGold;
    public GameObject cellGem;

    /// <summary>
    /// One entry per level. For each completed level, the entry and its first child are shown at
    /// full alpha. While a type 3 upgrade is timing, entry lv blinks. refresh indexes up to lv - 1,
    /// so the array needs at least as many entries as the highest level reached.
    /// </summary>
    public GameObject[] pointList;

    public GameObject view_tools;
    public GameObject view_table;
    public GameObject view_food;
    public GameObject view_zhuangshi;

    public GameObject minView;
    public GameObject maxView;
    public GameObject lockView;

    /// <summary>
    /// Found on t_exp's parent in setData. lvUp calls its setAction, and refresh shows it, hides
    /// it, or runs its close coroutine.
    /// </summary>
    UpgradeExpControl uec_;

    /// <summary>
    /// setData activates its first data.maxLevel children, so it must have at least that many.
    /// </summary>
    Transform levelLayoutGrid;

    /// <summary>
    /// The row's current level, read from shopUpgradeList_lv in setData and written back at the
    /// start of every refresh. refresh reads upgradePrices[lv] and getExp[lv] even at lv ==
    /// maxLevel, so those arrays are expected to hold maxLevel + 1 entries.
    /// </summary>
    int lv;

    public GameObject i_new;

    public GameObject i_recommend;

    public GameObject b_upgrade;

    public GameObject b_speedUp;

    public Text t_gems_speedup;

    public Text t_speedup_time;

    public Image i_progress_time;

    public GameObject eff_upgradeDone;

    /// <summary>
    /// Fetched from the shop bean by key. state 1 means a timed type 3 upgrade is running until
    /// upgradeTime, state 0 means idle, and OnEnable finishes the upgrade when it finds state 2.
    /// </summary>
    UpgradeDecorateState upState;

    /// <summary>
    /// Looping DOTween fade on the blinking point. It is killed in refresh's point loop and in
    /// OnDisable.
    /// </summary>
    Sequence mySequence;

    /// <summary>
    /// Binds the row to mData and rebuilds it from the saved shop state.
    /// </summary>
    public void setData(ShopUpgradeData mData)
    {
        // Everything is hidden first, so a reused row never keeps the effect or the stat view from
        // a previous item type.
        eff_upgradeDone.SetActive(false);
        closeInforView();
        data = mData;
        switch (data.type)
        {
            case 0:
                view_tools.SetActive(true);
                break;

            case 1:
                view_table.SetActive(true);
                break;

            case 2:
                view_food.SetActive(true);
                break;

            case 3:
                view_zhuangshi.SetActive(true);
                break;

            default:
                break;
        }

        // Must be fetched before refresh, which uses upState.state to choose between the upgrade
        // and speed-up buttons.
        upState = GameBean.getShopBean().getUpgradeState(data.key);

        // A missing child at this path would make the loops below throw.
        levelLayoutGrid = transform.Find("i_picBack/LevelLayoutGrid");
        uec_ = t_exp.transform.parent.GetComponent<UpgradeExpControl>();

        // All level slots are hidden and then the first maxLevel are shown. For example, maxLevel
        // 3 with five children leaves slots 0 to 2 visible.
        for (int i = 0; i < levelLayoutGrid.childCount; i++)
        {
            levelLayoutGrid.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < data.maxLevel; i++)
        {
            levelLayoutGrid.GetChild(i).gameObject.SetActive(true);
        }

        // Clears every point. refresh then lights only the first lv of them.
        for (int i = 0; i < pointList.Length; i++)
        {
            pointList[i].SetActive(false);
            pointList[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        // Read before refresh, because refresh writes lv back into the same dictionary entry.
        lv = GameBean.getShopBean().shopUpgradeList_lv[data.key];

        refresh();

        // For the two guide items, registers this row and its upgrade button with GuideLobby while
        // the guide is running.
        if (data.key == "0_1" && GuideManange.isDoGuide)
        {
            GuideLobby.instance.guide_upgradeItem1 = transform;
            GuideLobby.instance.trans_upgrade = b_upgrade.transform;
        }

        if (data.key == "0_16" && GuideManange.isDoGuide)
        {
            GuideLobby.instance.guide_upgradeItem2 = transform;
            GuideLobby.instance.trans_upgrade2 = b_upgrade.transform;
        }
    }

    /// <summary>
    /// Gems are checked before gold, so when both are short the gem version of showNotEnough (1) is
    /// the one shown.
    /// </summary>
    public void upgrade()
    {
        if (GameBean.playerGems >= data.upgradePrices[lv].gems)
        {
            if (GameBean.playerGolds >= data.upgradePrices[lv].golds)
            {
                // Costs come from the entry at the current level, before any increase. The true
                // argument passed to both add calls is not explained by the code shown.
                GameBean.addPlayerGolds(-data.upgradePrices[lv].golds, true);
                GameBean.addPlayerGems(-data.upgradePrices[lv].gems, true);
                if (lv < data.maxLevel)
                {
                    MusicControl.instance.playSound(MusicControl.soundName.ui_buy);
                    // A type 3 item does not level here. It starts a timer ending upgradeTime[lv]
                    // minutes from now, so with upgradeTime[lv] = 30 the upgrade finishes 30
                    // minutes later. logicTime then fills in the countdown, the speed-up price and
                    // the progress bar right away.
                    if (data.type == 3)
                    {
                        // 翻修
                        upState.state = 1;
                        upState.upgradeTime = System.DateTime.Now.AddMinutes(data.upgradeTime[lv]);
                        logicTime();
                    }
                    else
                    {
                        lvUp();
                    }
                    // refresh(true) swaps in the speed-up button for a running type 3 upgrade.
                    // actionStar has to come after it: refresh kills mySequence inside its point
                    // loop, which would stop a blink started earlier.
                    refresh(true);
                    actionStar();

                    // Guide steps 21 and 30 wait for an upgrade, so a successful one moves the
                    // guide forward.
                    if (GuideManange.guideIndex == 21 || GuideManange.guideIndex == 30)
                    {
                        if (GuideLobby.instance)
                        {
                            GuideLobby.instance.nextStep();
                        }
                    }
                    // Lets the shop panel recompute which row gets the recommendation badge now
                    // that prices and levels have changed.
                    ShopInforControl.instance.updateRecommed();
                }
                // Saves whenever currency was spent.
                GameBean.saveGameData();
            }
            else
            {
                MarketControl.instance.showNotEnough(0);
            }
        }
        else
        {
            MarketControl.instance.showNotEnough(1);
        }
    }

    public void speedUp()
    {
        // The price is whatever logicTime last wrote into the text, which is one gem per started
        // five minutes left. A blank or non-numeric text would make int.Parse throw.
        int gems = int.Parse(t_gems_speedup.text);
        if (GameBean.playerGems >= gems)
        {
            MusicControl.instance.playSound(MusicControl.soundName.ui_buy);
            GameBean.addPlayerGems(-gems, true);
            // Setting state 0 makes logicTime return early, so the countdown coroutine stops
            // acting. upgradeTime is left as it was.
            upState.state = 0;
            // Switching the effect off and then on again restarts it even if it is already active.
            eff_upgradeDone.SetActive(false);
            eff_upgradeDone.SetActive(true);
            // Same completion path as completUpgrade, plus the gem charge and a recommendation
            // refresh.
            lvUp();
            refresh(true);
            ShopInforControl.instance.updateRecommed();
            GameBean.saveGameData();
        }
        else
        {
            MarketControl.instance.showNotEnough(1);
        }
    }

    /// <summary>
    /// Experience comes from getExp at the old level, before lv is increased. getExp[i] is
    /// therefore the reward for going from level i to i + 1.
    /// </summary>
    void lvUp()
    {
        GameBean.addPlayerExp(data.getExp[lv], false);
        if (uec_)
        {
            uec_.setAction();
        }
        // Only lv changes here. The saved level is updated by the refresh that callers run next.
        lv++;

        createEff();
        // Adds one to the activity progress counter with id 7 on every level gained, through
        // either path.
        ActivityChongciManager.updateChongciProgress(7, 1);
    }

    /// <summary>
    /// True only when the item is unlocked and both currencies cover the price at the current
    /// level. It does not look at the max level or at a running timer.
    /// </summary>
    public bool isEnough()
    {
        if (getLockState())
        {
            return false;
        }
        if (GameBean.playerGems >= data.upgradePrices[lv].gems &&
            GameBean.playerGolds >= data.upgradePrices[lv].golds)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the saved level, not lv. The two agree once refresh has run.
    /// </summary>
    public bool isLvMax()
    {
        if (GameBean.getShopBean().shopUpgradeList_lv[data.key] >= data.maxLevel)
        {
            return true;
        }
        return false;
    }

    public int getLv()
    {
        return GameBean.getShopBean().shopUpgradeList_lv[data.key];
    }
    
    public int getLvMax()
    {
        return data.maxLevel;
    }

    public int getType()
    {
        return data.type;
    }

    /// <summary>
    /// Redraws the whole row from lv and upState. isClick is true after a player action, which lets
    /// the experience badge close with its coroutine instead of vanishing.
    /// </summary>
    void refresh(bool isClick = false)
    {
        // Every other reader of the level (isLvMax, getLv, updataTask) uses the dictionary, so
        // this write has to come first.
        GameBean.getShopBean().shopUpgradeList_lv[data.key] = lv;

        // Upgrade is the default button. A running type 3 timer shows speed-up instead, and
        // reaching max level further down hides upgrade.
        b_speedUp.SetActive(false);
        b_upgrade.SetActive(true);

        if (data.type == 3 && upState.state == 1)
        {
            b_speedUp.SetActive(true);
            b_upgrade.SetActive(false);
        }

        t_name.text = GameData.itemInforList[data.key].getName();
        t_golds.text = data.upgradePrices[lv].golds + string.Empty;
        t_gems.text = data.upgradePrices[lv].gems + string.Empty;

        // A price cell is shown only for a non-zero cost. With golds 0 and gems 5, only the gem
        // cell appears.
        if (data.upgradePrices[lv].golds > 0)
        {
            cellGold.SetActive(true);
        }
        else
        {
            cellGold.SetActive(false);
        }
        if (data.upgradePrices[lv].gems > 0)
        {
            cellGem.SetActive(true);
        }
        else
        {
            cellGem.SetActive(false);
        }

        // Lights the points for levels already gained. Alpha is reset to 1 because a killed fade
        // can leave a point partly transparent.
        for (int i = 0; i < lv; i++)
        {
            pointList[i].SetActive(true);
            pointList[i].transform.GetChild(0).gameObject.SetActive(true);
            if (mySequence != null)
            {
                mySequence.Kill(false);
            }
            pointList[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        // The icon follows the level but is clamped to the last sprite. With three sprites and lv
        // 4, spx_icon[2] is used. An empty array leaves the sprite unchanged.
        if (data.spx_icon.Length > 0)
        {
            if (lv >= data.spx_icon.Length)
            {
                i_pic.sprite = data.spx_icon[data.spx_icon.Length - 1];
            }
            else
            {
                i_pic.sprite = data.spx_icon[lv];
            }
        }
        // The min view is turned off again below if the item is locked.
        minView.SetActive(true);

        setInforState();
        // At max level there is no next step, so the max view replaces the upgrade button.
        if (lv < data.maxLevel)
        {
            maxView.SetActive(false);
        }
        else
        {
            maxView.SetActive(true);
            b_upgrade.SetActive(false);
        }
        if (!getLockState())
        {
            lockView.SetActive(false);
            // The Length check only guards against an empty array. A non-empty getExp still needs
            // an entry at index lv.
            if (data.getExp != null && data.getExp.Length != 0 && data.getExp[lv] > 0)
            {
                // Both language branches give the same suffix.
                t_exp.text = data.getExp[lv] + (GameBean.gameLanguage == 0 ? "XP" : "XP");
                uec_.gameObject.SetActive(true);
            }
            else
            {
                if (isClick && uec_)
                {
                    StartCoroutine(uec_.close());
                }
                else
                {
                    uec_.gameObject.SetActive(false);
                }
            }
            levelLayoutGrid.gameObject.SetActive(true);
        }
        else
        {
            uec_.gameObject.SetActive(false);
            levelLayoutGrid.gameObject.SetActive(false);
            closeInforView();
            minView.SetActive(false);
            maxView.SetActive(false);
            lockView.SetActive(true);
            if (data.type == -1)
            {
                gameObject.SetActive(false);
            }
        }
        // Task checks run on every refresh, including the first one from setData.
        updataTask();
    }

    /// <summary>
    /// Fills the stat view for data.type. "after" texts show the value at lv, and "before" texts
    /// plus the arrow show the value at lv + 1 when that index exists.
    /// </summary>
    void setInforState()
    {
        switch (data.type)
        {
            case 0: // 工具
                // An empty array hides both of its texts and its arrow child: child 0 for time and
                // child 1 for count.
                if (data.makeTime.Length != 0)
                {
                    t_time_tools_after.text = data.makeTime[lv] + string.Empty;
                }
                else
                {
                    t_time_tools_after.gameObject.SetActive(false);
                    t_time_tools_before.gameObject.SetActive(false);
                    rect_jiantou_tools.transform.GetChild(0).gameObject.SetActive(false);
                }
                if (data.useNum.Length != 0)
                {
                    t_num_tools_after.text = data.useNum[lv] + string.Empty;
                }
                else
                {
                    t_num_tools_after.gameObject.SetActive(false);
                    t_num_tools_before.gameObject.SetActive(false);
                    rect_jiantou_tools.transform.GetChild(1).gameObject.SetActive(false);
                }
                // With useNum of length 4, lv 2 shows useNum[2] and useNum[3], while lv 3 hides
                // the next-value column and the arrow.
                if (lv + 1 < data.useNum.Length || lv + 1 < data.makeTime.Length)
                {
                    if (data.makeTime.Length != 0)
                    {
                        t_time_tools_before.text = data.makeTime[lv + 1] + string.Empty;
                    }
                    if (data.useNum.Length != 0)
                    {
                        t_num_tools_before.text = data.useNum[lv + 1] + string.Empty;
                    }
                    rect_jiantou_tools.SetActive(true);
                    rect_before_tools.SetActive(true);
                }
                else
                {
                    rect_jiantou_tools.SetActive(false);
                    rect_before_tools.SetActive(false);
                }
                break;

            case 1: // 桌子
                // The same pattern as the tools case, using useNum only. The array must hold an
                // entry at lv.
                t_num_table_after.text = data.useNum[lv] + string.Empty;
                if (lv + 1 < data.useNum.Length)
                {
                    t_num_table_before.text = data.useNum[lv + 1] + string.Empty;
                    rect_jiantou_table.SetActive(true);
                    rect_before_table.SetActive(true);
                }
                else
                {
                    rect_jiantou_table.SetActive(false);
                    rect_before_table.SetActive(false);
                }
                break;

            case 2: // 食物
                // Food uses the price array for its current and next values.
                t_num_food_after.text = data.price[lv] + string.Empty;

                if (lv + 1 < data.price.Length)
                {
                    t_num_food_before.text = data.price[lv + 1] + string.Empty;
                    rect_jiantou_food.SetActive(true);
                    rect_before_food.SetActive(true);
                }
                else
                {
                    rect_jiantou_food.SetActive(false);
                    rect_before_food.SetActive(false);
                }
                break;

            case 3: // 装饰
                // Stored text may hold a literal backslash followed by n, and this turns those
                // pairs into real line breaks.
                t_infor_zhuangshi.text = GameData.itemInforList[data.key].getInfor(lv).ToString().Replace("\\n", "\n");
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Blinks point lv, the level being built, only for a type 3 item whose timer is running and
    /// when a point exists for that slot.
    /// </summary>
    void actionStar()
    {
        if (data.type == 3 && pointList.Length > lv && upState.state == 1)
        {
            pointList[lv].SetActive(true);
            mySequence = DOTween.Sequence();
            Image targetImage = pointList[lv].GetComponent<Image>();
            // Fades to 0 over one second and back to 1 over one second, repeating without end (-1)
            // until it is killed.
            mySequence.Append(targetImage.DOFade(0, 1)).Append(targetImage.DOFade(1, 1)).SetLoops(-1);
        }
    }

    /// <summary>
    /// Hides all four stat views. setData re-enables the one for the current type.
    /// </summary>
    void closeInforView()
    {
        view_tools.SetActive(false);
        view_table.SetActive(false);
        view_food.SetActive(false);
        view_zhuangshi.SetActive(false);
    }

    /// <summary>
    /// The prefab is taken from ShopInforControl and attached under i_pic. SetParent keeps the
    /// world transform by default, so scale and position are reset afterwards to center it at unit
    /// size.
    /// </summary>
    void createEff()
    {
        GameObject eff_shengji;
        eff_shengji = Instantiate(ShopInforControl.instance.eff_shengji);
        eff_shengji.transform.SetParent(i_pic.transform);
        eff_shengji.transform.localScale = Vector3.one;
        eff_shengji.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Ticks once per second for as long as the row is enabled. Only OnDisable's StopAllCoroutines
    /// ends it, and it does nothing while no timer is running.
    /// </summary>
    IEnumerator cutUpgradeTime()
    {
        while (true)
        {
            if (upState.state == 1)
            {
                logicTime();
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Max-level and locked rows ignore the call, so their badge keeps whatever state it already
    /// had.
    /// </summary>
    public void showRecommed(bool isShow)
    {
        if (isLvMax() || getLockState())
        {
            return;
        }
        if (isShow)
        {
            i_recommend.SetActive(true);
        }
        else
        {
            i_recommend.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the countdown, the speed-up price and the progress bar, and completes the upgrade
    /// once the end time has passed.
    /// </summary>
    public void logicTime()
    {
        if (upState.state != 1)
        {
            return;
        }
        System.TimeSpan span = upState.upgradeTime - System.DateTime.Now;

        // Clamped so that an overdue timer shows 00:00:00 and a price of 0 rather than negative
        // values.
        if (span.Ticks <= 0)
        {
            span = new System.TimeSpan(0);
        }
        t_speedup_time.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        // One gem per started 300 seconds. For example, 601 seconds left gives ceil(2.003) = 3
        // gems and 300 seconds gives 1. speedUp charges exactly this text.
        t_gems_speedup.text = Mathf.CeilToInt((float)span.TotalSeconds / 300).ToString();

        // total is the full duration in seconds for the level being built. Because lv only
        // increases at completion, this matches the duration that upgrade used to set the timer.
        int total = data.upgradeTime[lv] * 60;

        // With total 1800 (30 minutes) and 600 seconds left, the fill is (1800 - 600) / 1800 ≈
        // 0.67.
        i_progress_time.fillAmount = (float)((total - span.TotalSeconds) / total);

        if (span.TotalSeconds <= 0)
        {
            completUpgrade();
        }
    }

    /// <summary>
    /// Locked while the shop's open progress is below the item's unlockLevel. For example, progress
    /// 2 with unlockLevel 3 is locked and progress 3 is open.
    /// </summary>
    public bool getLockState()
    {
        return GameBean.getShopBean().getOpenProgress() < data.unlockLevel;
    }

    /// <summary>
    /// Unity also calls this on the first enable, before setData has run, so it returns until data
    /// and upState are set.
    /// </summary>
    void OnEnable()
    {
        if (data == null || upState == null)
        {
            return;
        }
        if (data.type == 3)
        {
            // The countdown coroutine is started only here, so a type 3 row ticks only after it
            // has been enabled with data bound.
            StartCoroutine(cutUpgradeTime());
        }
        // Restarts the blink that OnDisable killed, if a timer is still running.
        actionStar();
        eff_upgradeDone.SetActive(false);
        for (int i = 0; i < pointList.Length; i++)
        {
            pointList[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        // State 2 is finished as soon as the row becomes visible.
        if (data.type == 3 && upState.state == 2)
        {
            completUpgrade();
        }

        // key stays empty unless some value in upgradeItemNewList equals this row's key, and only
        // then is the new badge shown.
        string key = string.Empty;
        foreach (var item in GameBean.upgradeItemNewList)
        {
            if (item.Value.Equals(data.key))
            {
                key = data.key;
            }
        }
        i_new.SetActive(false);
        if (!string.IsNullOrEmpty(key))
        {
            i_new.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the countdown and all point fades while the row is hidden, and puts completed points
    /// back at full alpha so no half-faded point is left when it reappears.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        if (mySequence != null)
        {
            mySequence.Kill(false);
        }
        for (int i = 0; i < lv; i++)
        {
            Image targetImage = pointList[i].GetComponent<Image>();
            targetImage.DOKill();
            targetImage.color = new Color(1, 1, 1, 1);
        }
    }

    public int getUpgradeGold()
    {
        return data.upgradePrices[lv].golds;
    }

    public int getUpgradeDecorateState()
    {
        return upState.state;
    }

    /// <summary>
    /// state is cleared before refresh so that refresh shows the upgrade button again and logicTime
    /// stops acting on later ticks.
    /// </summary>
    void completUpgrade()
    {
        upState.state = 0;
        eff_upgradeDone.SetActive(true);
        lvUp();
        refresh(true);
        GameBean.saveGameData();
    }

    /// <summary>
    /// Per-chapter task checks over every item of the selected chapter. Each flag starts true and
    /// is cleared by any item (type -1 skipped) that falls short. Flags _9 and _10 need every type
    /// 0–2 item at level 1 or 2, _12_1 needs them all at max, and the _11 and _12_2 flags apply the
    /// same tests to type 3 items. A chapter with no items of a group leaves that group's flags
    /// true.
    /// </summary>
    void updataTask()
    {
        switch (GameBean.select_chapter)
        {
            case 0:
                bool ifGetGem0_9 = true;
                bool ifGetGem0_10 = true;
                bool ifGetGem0_11_1 = true;
                bool ifGetGem0_11_2 = true;
                bool ifGetGem0_12_1 = true;
                bool ifGetGem0_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    // This local lv hides the field inside the loop and holds item d's saved
                    // level, not this row's.
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem0_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem0_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem0_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem0_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem0_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem0_12_2 = false;
                        }
                    }
                }
                // Key-specific tasks use == against the level saved by refresh, so each one is
                // reported only while that item sits at exactly that level.
                if (data.key == "0_1" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_16", 1, false);
                }
                if (data.key == "0_3" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_17", 1, false);
                }
                if (data.key == "0_7" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_18", 1, false);
                }
                if (data.key == "0_14" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_19", 1, false);
                }
                if (data.key == "0_4" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_20", 1, false);
                }
                if (data.key == "0_8" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("0_21", 1, false);
                }
                if (ifGetGem0_9)
                {
                    TaskShop.updateChapterTask("0_12", 1, false);
                }
                if (ifGetGem0_10)
                {
                    TaskShop.updateChapterTask("0_13", 1, false);
                }
                if (ifGetGem0_11_1)
                {
                    TaskShop.updateChapterTask("0_14", 1, false);
                }
                if (ifGetGem0_11_2)
                {
                    TaskShop.updateChapterTask("0_15", 1, false);
                }
                if (ifGetGem0_12_1)
                {
                    TaskShop.updateChapterTask("0_29", 1, false);
                }
                if (ifGetGem0_12_2)
                {
                    TaskShop.updateChapterTask("0_30", 1, false);
                }
                // The achievement needs both the type 0–2 group and the type 3 group at max level.
                if (ifGetGem0_12_1 && ifGetGem0_12_2)
                {
                    TaskShop.updateAchievementTask("task_58", 1, false);
                }
                break;

            case 1:
                // Same checks as chapter 0, with this chapter's own task ids and keys.
                bool ifGetGem1_9 = true;
                bool ifGetGem1_10 = true;
                bool ifGetGem1_11_1 = true;
                bool ifGetGem1_11_2 = true;
                bool ifGetGem1_12_1 = true;
                bool ifGetGem1_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem1_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem1_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem1_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem1_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem1_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem1_12_2 = false;
                        }
                    }
                }
                if (data.key == "1_1" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_13", 1, false);
                }
                if (data.key == "1_6" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_14", 1, false);
                }
                if (data.key == "1_13" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_15", 1, false);
                }
                if (data.key == "1_3" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_16", 1, false);
                }
                if (data.key == "1_11" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_17", 1, false);
                }
                if (data.key == "1_8" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("1_18", 1, false);
                }
                if (ifGetGem1_9)
                {
                    TaskShop.updateChapterTask("1_9", 1, false);
                }
                if (ifGetGem1_10)
                {
                    TaskShop.updateChapterTask("1_10", 1, false);
                }
                if (ifGetGem1_11_1)
                {
                    TaskShop.updateChapterTask("1_11", 1, false);
                }
                if (ifGetGem1_11_2)
                {
                    TaskShop.updateChapterTask("1_12", 1, false);
                }
                if (ifGetGem1_12_1)
                {
                    TaskShop.updateChapterTask("1_26", 1, false);
                }
                if (ifGetGem1_12_2)
                {
                    TaskShop.updateChapterTask("1_27", 1, false);
                }
                if (ifGetGem1_12_1 && ifGetGem1_12_2)
                {
                    TaskShop.updateAchievementTask("task_59", 1, false);
                }
                break;

            case 2:
                // Same checks as chapter 0. These flags are declared in this section's scope,
                // which the later sections share.
                bool ifGetGem2_9 = true;
                bool ifGetGem2_10 = true;
                bool ifGetGem2_11_1 = true;
                bool ifGetGem2_11_2 = true;
                bool ifGetGem2_12_1 = true;
                bool ifGetGem2_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_2 = false;
                        }
                    }
                }
                if (data.key == "2_2" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("2_26", 1, false);
                }
                // In this chapter some keys are checked at level 3 instead of 2.
                if (data.key == "2_0" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("2_27", 1, false);
                }
                if (data.key == "2_10" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 2)
                {
                    TaskShop.updateChapterTask("2_28", 1, false);
                }
                if (data.key == "2_1" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("2_29", 1, false);
                }
                if (data.key == "2_3" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("2_30", 1, false);
                }
                // Does not depend on which row refreshed: all four listed items must be at exactly
                // level 3.
                if (GameBean.getShopBean().shopUpgradeList_lv["2_6"] == 3 &&
                    GameBean.getShopBean().shopUpgradeList_lv["2_7"] == 3 &&
                    GameBean.getShopBean().shopUpgradeList_lv["2_8"] == 3 &&
                    GameBean.getShopBean().shopUpgradeList_lv["2_9"] == 3)
                {
                    TaskShop.updateChapterTask("2_31", 1, false);
                }
                if (ifGetGem2_9)
                {
                    TaskShop.updateChapterTask("2_22", 1, false);
                }
                if (ifGetGem2_10)
                {
                    TaskShop.updateChapterTask("2_23", 1, false);
                }
                if (ifGetGem2_11_1)
                {
                    TaskShop.updateChapterTask("2_24", 1, false);
                }
                if (ifGetGem2_11_2)
                {
                    TaskShop.updateChapterTask("2_25", 1, false);
                }
                if (ifGetGem2_12_1)
                {
                    TaskShop.updateChapterTask("2_32", 1, false);
                }
                if (ifGetGem2_12_2)
                {
                    TaskShop.updateChapterTask("2_33", 1, false);
                }
                if (ifGetGem2_12_1 && ifGetGem2_12_2)
                {
                    TaskShop.updateAchievementTask("task_60", 1, false);
                }
                break;

            case 3:
                // Reuses the flags declared in the chapter 2 section, since all switch sections
                // share one scope. They are reset to true before the scan.
                ifGetGem2_9 = true;
                ifGetGem2_10 = true;
                ifGetGem2_11_1 = true;
                ifGetGem2_11_2 = true;
                ifGetGem2_12_1 = true;
                ifGetGem2_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_2 = false;
                        }
                    }
                }
                if (data.key == "3_4" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("3_26", 1, false);
                }
                if (data.key == "3_1" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("3_27", 1, false);
                }
                if (data.key == "3_6" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("3_28", 1, false);
                }
                if (data.key == "3_12" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("3_29", 1, false);
                }
                if (data.key == "3_14" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == 3)
                {
                    TaskShop.updateChapterTask("3_30", 1, false);
                }
                // data.maxLevel here is this row's own maximum, which is correct because the key
                // test ties it to that item.
                if (data.key == "3_5" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("3_31", 1, false);
                }
                if (data.key == "3_11" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("3_32", 1, false);
                }
                if (data.key == "3_8" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("3_33", 1, false);
                }
                if (ifGetGem2_9)
                {
                    TaskShop.updateChapterTask("3_22", 1, false);
                }
                if (ifGetGem2_10)
                {
                    TaskShop.updateChapterTask("3_23", 1, false);
                }
                if (ifGetGem2_11_1)
                {
                    TaskShop.updateChapterTask("3_24", 1, false);
                }
                if (ifGetGem2_11_2)
                {
                    TaskShop.updateChapterTask("3_25", 1, false);
                }
                if (ifGetGem2_12_1)
                {
                    TaskShop.updateChapterTask("3_34", 1, false);
                }
                if (ifGetGem2_12_2)
                {
                    TaskShop.updateChapterTask("3_35", 1, false);
                }
                if (ifGetGem2_12_1 && ifGetGem2_12_2)
                {
                    TaskShop.updateAchievementTask("task_66", 1, false);
                }
                break;

            case 4:
                // Same flag reset and scan as chapter 3.
                ifGetGem2_9 = true;
                ifGetGem2_10 = true;
                ifGetGem2_11_1 = true;
                ifGetGem2_11_2 = true;
                ifGetGem2_12_1 = true;
                ifGetGem2_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_2 = false;
                        }
                    }
                }
                // From chapter 4 on, every key-specific task requires that item at its max level.
                if (data.key == "4_0" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_26", 1, false);
                }
                if (data.key == "4_1" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_27", 1, false);
                }
                if (data.key == "4_4" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_28", 1, false);
                }
                if (data.key == "4_15" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_29", 1, false);
                }
                if (data.key == "4_18" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_30", 1, false);
                }
                if (data.key == "4_5" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_31", 1, false);
                }
                if (data.key == "4_21" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_32", 1, false);
                }
                if (data.key == "4_20" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("4_33", 1, false);
                }
                if (ifGetGem2_9)
                {
                    TaskShop.updateChapterTask("4_22", 1, false);
                }
                if (ifGetGem2_10)
                {
                    TaskShop.updateChapterTask("4_23", 1, false);
                }
                if (ifGetGem2_11_1)
                {
                    TaskShop.updateChapterTask("4_24", 1, false);
                }
                if (ifGetGem2_11_2)
                {
                    TaskShop.updateChapterTask("4_25", 1, false);
                }
                if (ifGetGem2_12_1)
                {
                    TaskShop.updateChapterTask("4_34", 1, false);
                }
                if (ifGetGem2_12_2)
                {
                    TaskShop.updateChapterTask("4_35", 1, false);
                }
                if (ifGetGem2_12_1 && ifGetGem2_12_2)
                {
                    TaskShop.updateAchievementTask("task_69", 1, false);
                }
                break;

            case 5:
                // Same flag reset and scan as chapter 3.
                ifGetGem2_9 = true;
                ifGetGem2_10 = true;
                ifGetGem2_11_1 = true;
                ifGetGem2_11_2 = true;
                ifGetGem2_12_1 = true;
                ifGetGem2_12_2 = true;
                for (int i = 0; i < GameData.instance.shopUpgradeList[GameBean.select_chapter].list.Length; i++)
                {
                    ShopUpgradeData d = GameData.instance.shopUpgradeList[GameBean.select_chapter].list[i];
                    int lv = GameBean.getShopBean().shopUpgradeList_lv[d.key];
                    if (d.type == -1)
                    {
                        continue;
                    }
                    if (d.type == 0 || d.type == 1 || d.type == 2)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_9 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_10 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_1 = false;
                        }
                    }
                    if (d.type == 3)
                    {
                        if (lv < 1)
                        {
                            ifGetGem2_11_1 = false;
                        }
                        if (lv < 2)
                        {
                            ifGetGem2_11_2 = false;
                        }
                        if (lv < d.maxLevel)
                        {
                            ifGetGem2_12_2 = false;
                        }
                    }
                }
                // Nine items in this chapter each report a task when they reach their max level.
                if (data.key == "5_6" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_26", 1, false);
                }
                if (data.key == "5_7" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_27", 1, false);
                }
                if (data.key == "5_9" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_28", 1, false);
                }
                if (data.key == "5_12" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_29", 1, false);
                }
                if (data.key == "5_14" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_30", 1, false);
                }
                if (data.key == "5_15" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_31", 1, false);
                }
                if (data.key == "5_3" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_32", 1, false);
                }
                if (data.key == "5_11" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_33", 1, false);
                }
                if (data.key == "5_13" && GameBean.getShopBean().shopUpgradeList_lv[data.key] == data.maxLevel)
                {
                    TaskShop.updateChapterTask("5_34", 1, false);
                }
                if (ifGetGem2_9)
                {
                    TaskShop.updateChapterTask("5_22", 1, false);
                }
                if (ifGetGem2_10)
                {
                    TaskShop.updateChapterTask("5_23", 1, false);
                }
                if (ifGetGem2_11_1)
                {
                    TaskShop.updateChapterTask("5_24", 1, false);
                }
                if (ifGetGem2_11_2)
                {
                    TaskShop.updateChapterTask("5_25", 1, false);
                }
                if (ifGetGem2_12_1)
                {
                    TaskShop.updateChapterTask("5_35", 1, false);
                }
                if (ifGetGem2_12_2)
                {
                    TaskShop.updateChapterTask("5_36", 1, false);
                }
                if (ifGetGem2_12_1 && ifGetGem2_12_2)
                {
                    TaskShop.updateAchievementTask("task_83", 1, false);
                }
                break;

            // Chapters without a case report nothing.
            default:
                break;
        }
    }
}
