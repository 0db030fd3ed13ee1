/*
 * Drives one task row in a list. setData looks up the row's TaskBean in
 * TaskShop.taskShopMissionBeanList, then updateUI fills in the localized texts and reward values
 * and calls setState and sort. The bean's state sets the row's look: 0 shows rewards without the
 * claim button, 1 shows the highlighted background with the claim button, and 2 hides the rewards
 * and shows the done mark. getAwards sets the state to 2, grants gold and exp, spawns reward
 * effects, then saves task and player data.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class MissionControl : MonoBehaviour {

	public Image i_back;
	public Sprite[] s_back;

	public Text t_missionName;
	public Text t_missionInfor;
	public Text t_awards;
	public Text t_goldValue;
	public Text t_expValue;
	public Text t_get;
	public GameObject b_get;
	public GameObject g_awards;
	public GameObject i_done;
	public Color c_nameColor1;
	public Color c_nameColor_outline1;
	public Color c_inforColor1;
	public Color c_jiangliColor1;

	public Color c_nameColor2;
	public Color c_nameColor_outline2;
	public Color c_inforColor2;
	public Color c_jiangliColor2;

	public Color c_resColor_outline1;
	public Color c_resColor_outline2;

	/// <summary>
	/// Both are set by setData and read by every other method, so setData must run before Start.
	/// </summary>
	TaskShopData data;
	TaskBean bean;
	void Start () {
		// Reads bean, so setData has to be called first, for example right after the row is
		// instantiated. When guideIndex is 26 and this task is claimable, the row and its claim
		// button are handed to the guide objects.
		if (GuideManange.guideIndex == 26 && bean.state == 1)
		{
			GuideLobby.instance.guide_taskItem1 = transform;
			ShopInforControl.instance.guide_step26 = b_get.transform;
		}
	}

	/// <summary>
	/// Claimable rows (state 1) move to the top of their parent and finished rows (state 2) to the
	/// bottom. State 0 rows keep their place.
	/// </summary>
	void sort()
	{
		if (bean.state == 1) { transform.SetAsFirstSibling(); }
		if (bean.state == 2) { transform.SetAsLastSibling(); }
	}

	public void setData(TaskShopData data)
	{
		this.data = data;
		// The key is chapter and id joined by an underscore, so chapter 2, id 5 gives "2_5". A
		// matching entry must already exist.
		bean = TaskShop.taskShopMissionBeanList[data.chapter + "_" + data.id];

		updateUI();
	}

	public void updateUI()
	{
		// name and infor are indexed by GameBean.gameLanguage, so they need an entry for each
		// language value.
		t_missionName.text = data.name[GameBean.gameLanguage];
		t_missionInfor.text = data.infor[GameBean.gameLanguage];
		t_goldValue.text = data.awards_gold + "";
		t_expValue.text = data.awards_exp + "";

		setState(bean.state);
		sort();
	}

	public void getAwards()
	{
		MusicControl.instance.playSound(MusicControl.soundName.ui_getreward);

		// The state changes before the rewards are granted. setState and the saves below read the
		// new value.
		bean.state = 2;
		if (GuideManange.guideIndex == 26 && GuideLobby.instance)
		{
			ShopInforControl.instance.sv_task.GetComponent<ContentSizeFitter>().enabled = true;
			GuideLobby.instance.nextStep();
		}
		GameBean.addPlayerGolds(data.awards_gold, false);
		GameBean.addPlayerExp(data.awards_exp, false);

		// Spawns ten reward effects of kind 0 at the first child of g_awards and ten of kind 5 at
		// the second. g_awards needs at least two children.
		GetResControl.instance.createRes(0, g_awards.transform.GetChild(0).position, 10);
		GetResControl.instance.createRes(5, g_awards.transform.GetChild(1).position, 10);

		transform.SetAsLastSibling();

		// Counts the claimed gold toward achievement task_44.
		TaskShop.updateAchievementTask("task_44", data.awards_gold, false);

		setState(bean.state);
		TaskShop.saveTaskShopBean();
		TaskShop.saveTaskShopBean();
		GameBean.savePlayerData();
	}

	public void setState(int state)
	{
		// The background defaults to the first sprite, and only state 1 switches to the second.
		// States other than 0, 1 and 2 leave the objects' active flags unchanged.
		i_back.sprite = s_back[0];
		if (state == 0)
		{
			b_get.SetActive(false);
			g_awards.SetActive(true);
			i_done.SetActive(false);
		}
		else if(state == 1)
		{
			i_back.sprite = s_back[1];
			g_awards.SetActive(true);
			b_get.SetActive(true);
		}
		else if (state == 2)
		{
			b_get.SetActive(false);
			g_awards.SetActive(false);
			i_done.SetActive(true);
		}

		// Palette 1 is used for states 0 and 2, and palette 2 for everything else. The name and
		// both value texts must each carry an Outline component.
		if (state == 0 || state == 2)
		{
			t_missionName.color = c_nameColor1;
			t_missionName.GetComponent<Outline>().effectColor = c_nameColor_outline1;
			t_missionInfor.color = c_inforColor1;
			t_awards.color = c_jiangliColor1;
			t_goldValue.GetComponent<Outline>().effectColor = c_resColor_outline1;
			t_expValue.GetComponent<Outline>().effectColor = c_resColor_outline1;
		}else
		{
			t_missionName.color = c_nameColor2;
			t_missionName.GetComponent<Outline>().effectColor = c_nameColor_outline2;
			t_missionInfor.color = c_inforColor2;
			t_awards.color = c_jiangliColor2;
			t_goldValue.GetComponent<Outline>().effectColor = c_resColor_outline2;
			t_expValue.GetComponent<Outline>().effectColor = c_resColor_outline2;
		}


	}


}
