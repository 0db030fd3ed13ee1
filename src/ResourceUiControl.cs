/*
 * Shows the player's gold, gems, experience and level on a HUD and plays a level-up effect. While
 * enabled, it listens to two MarketControl events: one animates the displayed numbers and
 * experience bar toward the values in GameBean, the other shows the effect and hides it two
 * seconds later. Values are set directly on enable, and market clicks are passed on unless a guide
 * or a blocking panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;


public class ResourceUiControl : MonoBehaviour
{
    public Text t_gold;
    public Text t_gem;
    public Text t_exp;
    public Text t_lv;
    public Image i_expLine;
    public GameObject eff_levelup;
    /// <summary>
    /// Handle of the pending hide coroutine, kept so that a repeat level-up can cancel it.
    /// </summary>
    Coroutine cor_closeLevelUpEff;


    void Start()
    {
        eff_levelup.SetActive(false);
    }

    void init()
    {
        t_gold.text = GameBean.playerGolds + "";
        t_gem.text = GameBean.playerGems + "";
        t_exp.text = GameBean.playerExp + "/" + GameData.playerlvData.getNextLvExp();
        i_expLine.fillAmount = (float)GameBean.playerExp / (float)GameData.playerlvData.getNextLvExp();
        // playerLv is zero-based here, so a stored 0 shows as level 1.
        t_lv.text = "" + (GameBean.playerLv + 1);
    }

    void OnDestroy()
    {
        MarketControl.updateHUD -= updateHUD;
        MarketControl.updateLevelUpEff -= updateLevelUp_Eff;
    }

    void OnDisable()
    {
        MarketControl.updateHUD -= updateHUD;
        MarketControl.updateLevelUpEff -= updateLevelUp_Eff;
    }

    void OnEnable()
    {
        MarketControl.updateHUD += updateHUD;
        MarketControl.updateLevelUpEff += updateLevelUp_Eff;
        // Filling the texts with plain numbers here lets updateHUD parse them as tween start
        // values.
        init();
    }

    /// <summary>
    /// 更新HUD的显示
    /// </summary>
    public void updateHUD()
    {
        t_gold.DOKill(false);
        t_gem.DOKill(false);
        t_exp.DOKill(false);
        i_expLine.DOKill(false);
        
        MyTools.DOTweenTextNumber(t_gold, int.Parse(t_gold.text), GameBean.playerGolds, 1, "", Ease.OutExpo);
        MyTools.DOTweenTextNumber(t_gem, int.Parse(t_gem.text), GameBean.playerGems, 1, "", Ease.OutExpo);
        // Only the part before '/' is parsed, e.g. "30/100" gives 30.
        MyTools.DOTweenTextNumber(t_exp, int.Parse(t_exp.text.Split('/')[0]), GameBean.playerExp, 1, "/" + GameData.playerlvData.getNextLvExp(), Ease.OutExpo);
        
        float t_progress = (float)GameBean.playerExp / (float)GameData.playerlvData.getNextLvExp();
        // When progress drops after a level-up, e.g. from 0.9 to 0.2, the bar restarts from empty
        // so it fills forward instead of shrinking.
        if (t_progress < i_expLine.fillAmount)
        {
            i_expLine.fillAmount = 0;
        }
        
        i_expLine.DOFillAmount(t_progress, 1f);
        t_lv.text = "" + (GameBean.playerLv + 1);
    }

    /// <summary>
    /// 生成升级特效
    /// </summary>
    public void updateLevelUp_Eff()
    {
        eff_levelup.SetActive(false);
        // Turning it off first restarts the effect even if it is already showing.
        eff_levelup.SetActive(true);
        if (cor_closeLevelUpEff != null)
        {
            StopCoroutine(cor_closeLevelUpEff);
        }
        cor_closeLevelUpEff = StartCoroutine(closeLevelUpEff());
    }

    IEnumerator closeLevelUpEff()
    {
        yield return new WaitForSeconds(2f);
        eff_levelup.SetActive(false);
    }

    /// <summary>
    /// 点击展开商店
    /// </summary>
    public void onClick_showMarket(int index)
    {
        if (GuideManange.isDoGuide || TipsManager.instance.p_sign.activeSelf || MarketControl.instance.p_sdj_libao.activeSelf)
            return;

        MarketControl.instance.showMarket(index);
    }
}
