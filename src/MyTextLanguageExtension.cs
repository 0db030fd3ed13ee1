/*
 * Sets a Text's string to str_cn when GameBean.gameLanguage is 0 and to str_en otherwise,
 * following MarketControl.updateHUD only when isUpdate is true; changeLanguage toggles a local
 * flag instead, and getStr returns the current-language string without touching the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyTextLanguageExtension : MonoBehaviour
{
    Text t_text;
    public string str_cn = "简体中文";
    public string str_en = "English";
    public bool isUpdate = true;

    bool isChinses = true;
    void Start()
    {
        t_text = GetComponent<Text>();
        if (!t_text)
        {
            Destroy(GetComponent<MyTextLanguageExtension>());
            return;
        }

        // With isUpdate false the Text keeps its authored content until changeLanguage is called.
        if (isUpdate)
        {
            updateUI();
            MarketControl.updateHUD += updateUI;

        }

    }

    public void updateUI()
    {
        if (GameBean.gameLanguage == 0)
        {
            t_text.text = str_cn;
        }
        else
        {
            t_text.text = str_en;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing is harmless even when Start never subscribed.
        MarketControl.updateHUD -= updateUI;
    }

    public void changeLanguage()
    {
        isChinses = !isChinses;
        t_text = GetComponent<Text>();
        t_text.text = isChinses == true ? str_cn : str_en;
    }

    public string getStr()
    {
        return GameBean.gameLanguage == 0 ? str_cn : str_en;
    }
}
