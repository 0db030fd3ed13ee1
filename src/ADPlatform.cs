/// <summary>
/// Placement names passed to the ad platform; the strings must stay as they are, since the platform
/// matches them by text.
/// </summary>
public class ADPlatform
{
    /// <summary>
    /// app首页
    /// </summary>
    public static readonly string PAGE_HOME        = "home";
    /// <summary>
    /// 游戏主界面
    /// </summary>
    public static readonly string PAGE_MAIN        = "main";
    /// <summary>
    /// 切换至前台
    /// </summary>
    public static readonly string PAGE_SWITCHIN    = "switchin";
    /// <summary>
    /// 支付页面
    /// </summary>
    public static readonly string PAGE_PAY         = "pay";
    /// <summary>
    /// app启动页面
    /// </summary>
    public static readonly string PAGE_SPLASH      = "splash";
    /// <summary>
    /// 游戏退出页面
    /// </summary>
    public static readonly string PAGE_EXIT        = "exit";
    /// <summary>
    /// 游戏暂停页面
    /// </summary>
    public static readonly string PAGE_PAUSE       = "pause";
    /// <summary>
    /// 游戏胜利页面
    /// </summary>
    public static readonly string PAGE_SUCCESS     = "success";
    /// <summary>
    /// 游戏失败页面
    /// </summary>
    public static readonly string PAGE_FAIL        = "failed";
    /// <summary>
    /// 礼品包页面
    /// </summary>
    public static readonly string PAGE_GIFT        = "gift";
    /// <summary>
    /// 游戏资源加载
    /// </summary>
    public static readonly string PAGE_LOADING     = "loading";
    /// <summary>
    /// 游戏签到页面
    /// </summary>
    public static readonly string PAGE_SIGNIN      = "signin";
    /// <summary>
    /// 无操作广告页面
    /// </summary>
    public static readonly string PAGE_NOACTION    = "noaction";
    /// <summary>
    /// 自由模式停止 #add
    /// </summary>
    public static readonly string PAGE_FREE        = "free";
    /// <summary>
    /// 自由模式奖励翻倍 #add
    /// </summary>
    public static readonly string PAGE_FREEDO      = "freedo";
    /// <summary>
    /// 继续游戏 #add
    /// </summary>
    public static readonly string PAGE_RELIVE     = "relive";
    /// <summary>
    /// 游戏胜利或者失败之后双倍奖励（复活时赠送/自由模式结束）
    /// </summary>
    public static readonly string PAGE_DOUBLE      = "double";
    /// <summary>
    /// 转盘 #add
    /// </summary>
    public static readonly string PAGE_SPINWIN     = "spinwin";
    /// <summary>
    /// 游戏购买道具
    /// </summary>
    public static readonly string PAGE_PROPS       = "props";

    /// <summary>
    /// 返回关卡奖励
    /// </summary>
    public static readonly string PAGE_SHOP         = "shop";
    /// <summary>
    /// 全屏广告关闭
    /// </summary>
    public static readonly string PAGE_CLOSE         = "close";

    /// <summary>
    /// 关卡重新开始
    /// </summary>
    public static readonly string PAGE_RESTART         = "restart";
}
