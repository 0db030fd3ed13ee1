using UnityEngine;
using UnityEngine.UI;

public class GoldControl : MonoBehaviour
{

    /// <summary>
    /// The coin transformation shape
    /// </summary>
    public Sprite[] sprite_list;    
    /// <summary>
    /// Control mesh Components
    /// </summary>
    public Image i_image;           
    /// <summary>
    /// The coin animation instantiates the object
    /// </summary>
    public GameObject eff_get;      //金币动画实例化对象
    private int value;
    private int tip;
    private int exp;

    /// <summary>
    /// 设置基础数据
    /// </summary>
    /// <param name="value">The value of the payment</param>
    /// <param name="tip">tip</param>
    /// <param name="state">State:(0:Greater than 70%,1:60%~30%,2:30%~0)</param>
    /// <param name="exp">Awards grade of experience</param>
    public void setData(int value, int tip, int state, int exp)
    {
        // Kept until the player taps the coin, so earnings count only when collected.
        this.value = value;
        this.tip = tip;
        this.exp = exp;


        // Any state other than 0 or 1 falls through to the third sprite.
        if (state == 0)
        {
            i_image.sprite = sprite_list[0];
        }
        else if (state == 1)
        {
            i_image.sprite = sprite_list[1];
        }
        else
        {
            i_image.sprite = sprite_list[2];
        }

    }


    public void touchDown()
    {
        getGolds();
    }


    /// <summary>
    /// It is used to transfer the money into the pocket after the customer is settled
    /// </summary>
    public void getGolds()
    {     
        // The tutorial is advanced only in chapter 0, and before the payout so the guide sees the
        // tap first.
        if (GuideManange.isDoGuide && GameBean.select_chapter == 0)
        {
            if (GuideManange.guideIndex == 14)
            {
                GuideShop1.instance.next();
            }
            if (GuideManange.guideGoldIndex == 0)
            {
                GuideShop1.instance.nextGoldStep();
            }
        }


        // Gold, tip and experience reach the HUD only here, so a coin that is never tapped adds
        // nothing.
        GameHUD.instance.setEarnGolds(value, tip, exp);     //已经赚金币和小费 加在游戏界面
        
        // The experience is given here directly, and the orb created below is only a visual
        // effect.
        GameBean.addPlayerExp(exp, false);  //增加一般经验

        GetResControl.instance.createRes(5, this.transform.position, GameHUD.instance.pos_exp.position, 3);  //创建一个经验球

        GameObject eff = GameObject.Instantiate(eff_get);       //实例化金币动画
        eff.transform.localScale = Vector3.one * 0.7f;
        eff.transform.position = this.transform.position;

        MusicControl.instance.playSound(MusicControl.soundName.lev_gold_up);        //按钮声音

        // Destroying the coin makes each payout happen once; GameHUD.goldsList keeps a destroyed
        // reference, which Unity then treats as false.
        GameObject.Destroy(this.gameObject);

    }



}
