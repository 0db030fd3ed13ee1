/*
 * Shows one day's cell in the sign-in panel. setState picks the background, lock, check mark and
 * text colours by comparing this cell's index with the current sign-in day. getRewards grants the
 * cell's gold or gem rewards, saves them once and hands the reward arrays to the reward display.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SignInControl : MonoBehaviour {

    [System.Serializable]
    public class SignResData
    {
        [Header("0-类型,1-数量,2-生成数量")]
        public int[] data= new int[3];
    }

    /// <summary>
    /// This cell's own day index; setState compares it with the current day that is passed in.
    /// </summary>
    public int today;
    [Header("长度最高2")]
    public SignResData[] signResData;

    public Sprite spx_normalBack;
    public Sprite spx_lockBack;
    public Sprite spx_todayBack;

    public Image img_itemBack;

    public GameObject img_lock;
    public GameObject img_lockTomorrow;
    public GameObject img_check;

    public Text[] t_value;
    public Color c_pass;
    public Color c_today;
    public Color c_tomorrow;
    public Outline t_name;

	public void setState(int day){
        // daysAhead > 1 and daysAhead == 1 are future cells, 0 is the current day, negative are
        // days already claimed.
        int daysAhead = today - day;
        // Every overlay is cleared and the today background is set first, so each branch only
        // turns on what it needs.
        img_lock.SetActive(false);
        if (img_lockTomorrow)
            img_lockTomorrow.SetActive(false); 
        if (img_check)
            img_check.SetActive(false);
        img_itemBack.sprite = spx_todayBack;
        for (int i = 0; i < t_value.Length; i++) {
            // Each label shows one entry's amount, for example "x100", so t_value must not be
            // longer than signResData.
            t_value[i].text = "x" + signResData[i].data[1];
        }

        if (daysAhead > 1){
            img_itemBack.sprite = spx_normalBack;
            img_lock.SetActive(true);

            if (t_name)
                t_name.effectColor = c_pass;

            setValueTextColor(c_pass);
        }
        else if (daysAhead == 0) {
            if (t_name)
                t_name.effectColor = c_today;

            setValueTextColor(c_today);
        }else if (daysAhead == 1) {

            if (img_lockTomorrow)
                img_lockTomorrow.SetActive(true);

            if (t_name)
                t_name.effectColor = c_tomorrow;

            img_itemBack.sprite = spx_lockBack;
            setValueTextColor(Color.white);
        }else{
           
            if (t_name)
                t_name.effectColor = c_pass;

            img_itemBack.sprite = spx_normalBack;
            // Claimed cells hide their amounts and show the check mark instead.
            for (int i = 0; i < t_value.Length; i++){
                t_value[i].gameObject.SetActive(false);
            }
            if (img_check)
                img_check.SetActive(true);
        }
        img_itemBack.SetNativeSize();
	}

    private void setValueTextColor(Color c){
        for (int i = 0; i < t_value.Length;i++){
            t_value[i].color = c;
        }
    }

    public void getRewards(bool isDouble = false){
        if (isDouble) {
            // Only the first entry is doubled, and the change is written into the serialized data,
            // so 100 gold becomes 200 and a second doubled call would give 400.
            signResData[0].data[1] *= 2;
        }

        for (int i = 0; i < signResData.Length; i++) {
            // Zero amounts are skipped. Types other than 0 and 1 grant nothing here, but they are
            // still passed to the display.
            if (signResData[i].data[1] != 0) {
                if (signResData[i].data[0] == 0) {
                    GameBean.addPlayerGolds(signResData[i].data[1], false);
                } else if (signResData[i].data[0] == 1) {
                    GameBean.addPlayerGems(signResData[i].data[1], false);
                }
            }
        }
        // Each entry is added without saving, and the player data is then saved once after all of
        // them.
        GameBean.savePlayerData();
        int[][] rewards = new int[signResData.Length][];
        for (int i = 0; i < rewards.Length;i++){
            // The same arrays are passed, not copies, so the display shows any doubled amount.
            rewards[i] = signResData[i].data;
        }
        GetResControl.instance.setDate(rewards);
    }

    public bool hasGoldType()
    {
        // True only for a single gold reward, and the manager offers the doubled claim only in
        // that case.
        return signResData.Length == 1 && signResData[0].data[0] == 0;
    }
}
