/*
 * Sets an Image's sprite to spx_cn when GameBean.gameLanguage is 0 and to spx_en otherwise,
 * refreshing on each MarketControl.updateHUD event; changeLanguage toggles a local flag without
 * consulting the global language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyImageLanguageExtension : MonoBehaviour
{
    public Sprite spx_cn;
    public Sprite spx_en;

    Image i_image;
    bool isChinses = true;
    void Start()
    {
        i_image = GetComponent<Image>();
        // Without an Image the component removes itself, so updateUI never runs on a null
        // reference.
        if (!i_image)
        {
            Destroy(GetComponent<MyImageLanguageExtension>());
            return;
        }
        updateUI();
        MarketControl.updateHUD += updateUI;
    }


    public void updateUI()
    {
        if (GameBean.gameLanguage == 0)
        {
            i_image.sprite = spx_cn;
        }
        else
        {
            i_image.sprite = spx_en;
        }
        // Resize to the newly assigned sprite, since the two variants may differ in size.
        i_image.SetNativeSize();
    }

    public void changeLanguage()
    {
        isChinses = !isChinses;
        // Fetched again so the toggle also works before Start has run.
        i_image = GetComponent<Image>();
        i_image.sprite = isChinses == true ? spx_cn : spx_en;
        i_image.SetNativeSize();
    }

    private void OnDestroy()
    {
        MarketControl.updateHUD -= updateUI;
    }
}
