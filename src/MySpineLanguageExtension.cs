/*
 * Picks a Spine SkeletonGraphic's skin by GameBean.gameLanguage, skin_cn for 0 and skin_en
 * otherwise, and reapplies it on every MarketControl.updateHUD event until destroyed.
 */
using UnityEngine;
using Spine.Unity;

public class MySpineLanguageExtension : MonoBehaviour
{
    private SkeletonGraphic spineSG;
    [Header("皮肤中文字符串")]
    public string skin_cn = "cn";
    [Header("皮肤英文字符串")]
    public string skin_en = "en";
    void Start()
    {
        spineSG = GetComponent<SkeletonGraphic>();
        if (!spineSG)
        {
            Destroy(GetComponent<MySpineLanguageExtension>());
            return;
        }

        // Initial skin name is cleared; updateUI then sets the skin.
        spineSG.initialSkinName = string.Empty;
        updateUI();
        MarketControl.updateHUD += updateUI;
    }

    private void OnDestroy()
    {
        MarketControl.updateHUD -= updateUI;
    }

    public void updateUI()
    {
        spineSG.Skeleton.SetSkin(GameBean.gameLanguage == 0 ? skin_cn : skin_en);
        // Reset slots to the setup pose, then restart the looping track-0 animation named
        // animation.
        spineSG.Skeleton.SetSlotsToSetupPose();
        spineSG.AnimationState.SetAnimation(0, "animation", true);
    }
}
