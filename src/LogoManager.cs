/*
 * Picks the Chinese or English logo for this object's Image: on first launch (isFristInGame still
 * 0) by the device's system language, afterwards by the saved gameLanguage, where 0 means Chinese
 * and any other value English.
 */
using UnityEngine;
using UnityEngine.UI;


public class LogoManager : MonoBehaviour {

    public Sprite spx_logo_cn;
    public Sprite spx_logo_en;
    private Image i_logo;
	// Use this for initialization
	void Start () {
        i_logo = GetComponent<Image>();
        int _isFrist = PlayerPrefs.GetInt("isFristInGame", 0);
        int _language = PlayerPrefs.GetInt("gameLanguage", 0);
        if (_isFrist == 0)
        {
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                i_logo.sprite = spx_logo_cn;
            }
            else
            {
                i_logo.sprite = spx_logo_en;
            }
        }
        else
        {
            i_logo.sprite = _language == 0 ? spx_logo_cn : spx_logo_en;
        }
	}
}
