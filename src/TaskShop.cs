/*
 * Loads tab-separated chapter mission and achievement tables from text assets into static arrays,
 * pairs every row with a progress bean in a static dictionary, then overlays bean progress saved
 * as JSON in PlayerPrefs. Game code reports progress through updateChapterTask and
 * updateAchievementTask. These add to or overwrite counters (often for a whole group of keys at
 * once), move beans from state 0 to 1 once value reaches needValue, raise updateTaskProgress and
 * save the dictionary again. The static query methods read the same dictionaries to count beans in
 * state 1 or compute the share in state 2. Start must have run before any update or query, because
 * lookups by key throw on a missing entry.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TaskShop : MonoBehaviour {
	/// <summary>
	/// Achievement table: a header line, then one tab-separated row per achievement holding key,
	/// needValue, two names, two descriptions and the exp, gold and gem awards.
	/// </summary>
	public TextAsset dataAchievement;
	/// <summary>
	/// Mission tables, one per asset. taskShopData is indexed by asset position, while the bean
	/// dictionary uses the chapter column, so the two only line up when the assets are ordered by
	/// chapter.
	/// </summary>
	public TextAsset[] dataTaskShopList;
	/// <summary>
	/// Parsed mission rows as [asset index][row index], where row index is the line number minus
	/// the header.
	/// </summary>
	public static TaskShopData[][] taskShopData;
	/// <summary>
	/// Mission progress beans keyed "chapter_id", for example "2_14". The dictionary is static, so
	/// every TaskShop instance and every static method share it. The chapter queries parse the part
	/// before '_' as an int.
	/// </summary>
	public static Dictionary<string,TaskBean> taskShopMissionBeanList = new Dictionary<string,TaskBean>();
	/// <summary>
	/// Parsed achievement rows in table order.
	/// </summary>
	public static TaskAchievementData[] taskAchievementData;
	/// <summary>
	/// Achievement progress beans keyed by the table's first column, such as "task_27".
	/// </summary>
	public static Dictionary<string,TaskBean> taskAchievementBeanList = new Dictionary<string,TaskBean>();

	public delegate void _FuncWithNoArgs();
	/// <summary>
	/// Raised after every progress update that gets past the early return, before the beans are
	/// saved. It is null when nobody has subscribed, hence the null checks before invoking it.
	/// </summary>
	public static event _FuncWithNoArgs updateTaskProgress;

	/// <summary>
	/// Unity calls Start once before the first frame update, so tables and saved progress are ready
	/// from then on. An update call that comes earlier throws, because the dictionaries are still
	/// empty.
	/// </summary>
	private void Start()
	{
		loadData();
	}

	/// <summary>
	/// Order matters: both tables must be parsed first. Only then can loadTaskBean overlay saved
	/// beans onto the fresh ones, or write the fresh set when nothing was saved yet.
	/// </summary>
	private void loadData()
	{
		this.loadGameAchievement();
		this.loadTaskShopData();
		this.loadTaskBean();
	}

	/// <summary>
	/// Rebuilds mission definitions and a fresh bean per row that carries only the table's
	/// needValue.
	/// </summary>
	private void loadTaskShopData()
	{
		TaskShop.taskShopData = new TaskShopData[this.dataTaskShopList.Length][];
		// Clearing is needed because the dictionary is static and Add throws on a key already
		// present, so a second load would otherwise fail on the first row.
		TaskShop.taskShopMissionBeanList.Clear();
		for (int i = 0; i < this.dataTaskShopList.Length; i++)
		{
			string[] lines = MyTools.splitTxt(this.dataTaskShopList[i].text);
			// The first line is a header and is skipped, so N lines give N-1 rows. An asset
			// yielding no lines at all would make the size -1 and throw.
			TaskShop.taskShopData[i] = new TaskShopData[lines.Length - 1];
			for (int j = 0; j < TaskShop.taskShopData[i].Length; j++)
			{
				// Columns in order: chapter, id, needValue, name pair, description pair, exp,
				// gold, gems. int.Parse throws on a blank or non-numeric value in a numeric
				// column, and a row with fewer than ten columns throws IndexOutOfRangeException.
				string[] columns = lines[j + 1].Split(new char[]
				{
					'\t'
				});
				TaskShopData taskShopData = new TaskShopData();
				taskShopData.name = new string[2];
				taskShopData.infor = new string[2];
				taskShopData.chapter = int.Parse(columns[0]);
				taskShopData.id = int.Parse(columns[1]);
				taskShopData.needValue = int.Parse(columns[2]);
				taskShopData.name[0] = columns[3];
				taskShopData.name[1] = columns[4];
				taskShopData.infor[0] = columns[5];
				taskShopData.infor[1] = columns[6];
				taskShopData.awards_exp = int.Parse(columns[7]);
				taskShopData.awards_gold = int.Parse(columns[8]);
				taskShopData.awards_gems = int.Parse(columns[9]);
				TaskShop.taskShopData[i][j] = taskShopData;
				TaskBean taskBean = new TaskBean();
				taskBean.needValue = taskShopData.needValue;
				// The key is chapter and id joined by '_'; chapter 1 with id 23 gives "1_23", the
				// form every switch case in updateChapterTask uses. A repeated chapter and id
				// pair, even across different assets, makes Add throw.
				TaskShop.taskShopMissionBeanList.Add(taskShopData.chapter + "_" + taskShopData.id, taskBean);
			}
		}
	}

	/// <summary>
	/// Same parsing as loadTaskShopData, applied to the single achievement asset. The header line
	/// is skipped and the key is taken verbatim from the first column.
	/// </summary>
	private void loadGameAchievement()
	{
		TaskShop.taskAchievementBeanList.Clear();
		string[] lines = MyTools.splitTxt(this.dataAchievement.text);
		TaskShop.taskAchievementData = new TaskAchievementData[lines.Length - 1];
		for (int i = 0; i < TaskShop.taskAchievementData.Length; i++)
		{
			string[] columns = lines[i + 1].Split(new char[]
			{
				'\t'
			});
			TaskAchievementData taskAchievementData = new TaskAchievementData();
			taskAchievementData.name = new string[2];
			taskAchievementData.infor = new string[2];
			taskAchievementData.key = columns[0];
			taskAchievementData.needValue = int.Parse(columns[1]);
			taskAchievementData.name[0] = columns[2];
			taskAchievementData.name[1] = columns[3];
			taskAchievementData.infor[0] = columns[4];
			taskAchievementData.infor[1] = columns[5];
			taskAchievementData.awards_exp = int.Parse(columns[6]);
			taskAchievementData.awards_gold = int.Parse(columns[7]);
			taskAchievementData.awards_gems = int.Parse(columns[8]);
			TaskShop.taskAchievementData[i] = taskAchievementData;
			TaskBean taskBean = new TaskBean();
			taskBean.needValue = taskAchievementData.needValue;
			// A key repeated in the table makes Add throw ArgumentException.
			TaskShop.taskAchievementBeanList.Add(taskAchievementData.key, taskBean);
		}
	}

	/// <summary>
	/// Serializes the whole achievement dictionary, key to bean, with LitJson into PlayerPrefs.
	/// loadTaskBean reads it back under the same key string.
	/// </summary>
	public static void saveTaskAchievementBean()
	{
		string value = JsonMapper.ToJson(TaskShop.taskAchievementBeanList);
		PlayerPrefs.SetString("taskAchievementBean", value);
	}

	/// <summary>
	/// Mission counterpart of saveTaskAchievementBean. It runs after every accepted chapter update
	/// and on a first launch with no saved data.
	/// </summary>
	public static void saveTaskShopBean()
	{
		string value = JsonMapper.ToJson(TaskShop.taskShopMissionBeanList);
		PlayerPrefs.SetString("taskShopBean", value);
	}

	/// <summary>
	/// Merges saved progress into the beans built from the tables, then promotes beans whose value
	/// already meets needValue. It must run after both table loaders.
	/// </summary>
	public void loadTaskBean()
	{
		string missionJson = PlayerPrefs.GetString("taskShopBean", string.Empty);
		string achievementJson = PlayerPrefs.GetString("taskAchievementBean", string.Empty);
		// Nothing has been saved yet, so the fresh beans are written out at once and the next
		// launch takes the else branch.
		if (string.IsNullOrEmpty(achievementJson))
		{
			TaskShop.saveTaskAchievementBean();
		}
		else
		{
			// Each saved bean replaces the fresh object under its key, so from then on the
			// deserialized bean is used rather than the one built from the table. Keys found only
			// in the table keep their fresh bean. Saved keys absent from the table are added.
			Dictionary<string, TaskBean> savedAchievements = JsonMapper.ToObject<Dictionary<string, TaskBean>>(achievementJson);
			foreach (KeyValuePair<string, TaskBean> keyValuePair in savedAchievements)
			{
				TaskShop.taskAchievementBeanList[keyValuePair.Key] = keyValuePair.Value;
			}
		}
		if (string.IsNullOrEmpty(missionJson))
		{
			TaskShop.saveTaskShopBean();
		}
		else
		{
			Dictionary<string, TaskBean> savedMissions = JsonMapper.ToObject<Dictionary<string, TaskBean>>(missionJson);
			foreach (KeyValuePair<string, TaskBean> keyValuePair in savedMissions)
			{
				TaskShop.taskShopMissionBeanList[keyValuePair.Key] = keyValuePair.Value;
			}
		}
		// Promotes unfinished missions that already meet their target; value 5 with needValue 5
		// becomes state 1. These changes are not saved here and persist only when a later update
		// saves.
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskShopMissionBeanList)
		{
			if (keyValuePair.Value.state == 0 && keyValuePair.Value.value >= keyValuePair.Value.needValue)
			{
				keyValuePair.Value.state = 1;
			}
			// When isMissionAllDone is set, every bean is put in state 1 whatever its current
			// state, so the target check above makes no difference.
			if (FrameworkInit.instance.isMissionAllDone)
			{
				keyValuePair.Value.state = 1;
			}
		}
		// Same promotion and override for achievements.
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskAchievementBeanList)
		{
			if (keyValuePair.Value.state == 0 && keyValuePair.Value.value >= keyValuePair.Value.needValue)
			{
				keyValuePair.Value.state = 1;
			}
			if (FrameworkInit.instance.isMissionAllDone)
			{
				keyValuePair.Value.state = 1;
			}
		}
	}

	/// <summary>
	/// True as soon as any achievement bean is in state 1. An empty dictionary gives false.
	/// </summary>
	public static bool isMarkAchievementButton()
	{
		bool result = false;
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskAchievementBeanList)
		{
			if (keyValuePair.Value.state == 1)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same check restricted to one chapter. The key prefix before '_' is parsed and compared with
	/// chapter, so a key without a numeric prefix makes int.Parse throw.
	/// </summary>
	public static bool isMarkMissionButton(int chapter)
	{
		bool result = false;
		List<int> states = new List<int>();
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskShopMissionBeanList)
		{
			if (int.Parse(keyValuePair.Key.Split(new char[]
			{
				'_'
			})[0]) == chapter)
			{
				states.Add(keyValuePair.Value.state);
			}
		}
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i] == 1)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Adds value to the counter of key and of every key sharing that counter, then promotes,
	/// notifies and saves. Only the key's own state gates the call. Once it is above 0, the method
	/// returns at once with no event and no save, even if siblings in its group are still open.
	/// </summary>
	public static void updateChapterTask(string key, int value = 1, bool isReset = false)
	{
		// Throws KeyNotFoundException when key has no bean.
		TaskBean taskBean = TaskShop.taskShopMissionBeanList[key];
		if (taskBean.state > 0)
		{
			return;
		}
		// The branch is picked by GameBean.select_chapter, not by the key's prefix. A key from
		// another chapter matches no case, so no counter changes, yet promotion, the event and the
		// save still run.
		if (GameBean.select_chapter == 0)
		{
			// Keys in one case list share a counter; "0_1" with value 2 adds 2 to "0_0", "0_1" and
			// "0_2". Keys not listed change nothing.
			switch (key)
			{
			case "0_0":
			case "0_1":
			case "0_2":
				TaskShop.taskShopMissionBeanList["0_0"].value += value;
				TaskShop.taskShopMissionBeanList["0_1"].value += value;
				TaskShop.taskShopMissionBeanList["0_2"].value += value;
				break;
			case "0_3":
			case "0_4":
			case "0_5":
				TaskShop.taskShopMissionBeanList["0_3"].value += value;
				TaskShop.taskShopMissionBeanList["0_4"].value += value;
				TaskShop.taskShopMissionBeanList["0_5"].value += value;
				break;
			case "0_6":
			case "0_7":
			case "0_8":
				TaskShop.taskShopMissionBeanList["0_6"].value += value;
				TaskShop.taskShopMissionBeanList["0_7"].value += value;
				TaskShop.taskShopMissionBeanList["0_8"].value += value;
				break;
			case "0_9":
			case "0_10":
			case "0_11":
				TaskShop.taskShopMissionBeanList["0_9"].value += value;
				TaskShop.taskShopMissionBeanList["0_10"].value += value;
				TaskShop.taskShopMissionBeanList["0_11"].value += value;
				break;
			case "0_12":
			case "0_13":
			case "0_14":
			case "0_15":
			case "0_16":
			case "0_17":
			case "0_18":
			case "0_19":
			case "0_20":
			case "0_21":
			case "0_22":
			case "0_23":
			case "0_24":
			case "0_25":
				taskBean.value += value;
				break;
			// Reset group: with isReset, each of the three keys still at state 0 drops to 0, while
			// beans already at state 1 or 2 keep their value. Without isReset, all three grow.
			// Every other case ignores isReset and adds as usual.
			case "0_26":
			case "0_27":
			case "0_28":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["0_26"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["0_26"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["0_27"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["0_27"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["0_28"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["0_28"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["0_26"].value += value;
					TaskShop.taskShopMissionBeanList["0_27"].value += value;
					TaskShop.taskShopMissionBeanList["0_28"].value += value;
				}
				break;
			case "0_29":
			case "0_30":
			case "0_31":
				taskBean.value += value;
				break;
			}
		}
		else if (GameBean.select_chapter == 1)
		{
			// Chapter 1 layout: three shared triples from 0 to 8, single counters 9 to 22, reset
			// triple 23 to 25, and single counters 26 and 27.
			switch (key)
			{
			case "1_0":
			case "1_1":
			case "1_2":
				TaskShop.taskShopMissionBeanList["1_0"].value += value;
				TaskShop.taskShopMissionBeanList["1_1"].value += value;
				TaskShop.taskShopMissionBeanList["1_2"].value += value;
				break;
			case "1_3":
			case "1_4":
			case "1_5":
				TaskShop.taskShopMissionBeanList["1_3"].value += value;
				TaskShop.taskShopMissionBeanList["1_4"].value += value;
				TaskShop.taskShopMissionBeanList["1_5"].value += value;
				break;
			case "1_6":
			case "1_7":
			case "1_8":
				TaskShop.taskShopMissionBeanList["1_6"].value += value;
				TaskShop.taskShopMissionBeanList["1_7"].value += value;
				TaskShop.taskShopMissionBeanList["1_8"].value += value;
				break;
			case "1_9":
			case "1_10":
			case "1_11":
			case "1_12":
			case "1_13":
			case "1_14":
			case "1_15":
			case "1_16":
			case "1_17":
			case "1_18":
			case "1_19":
			case "1_20":
			case "1_21":
			case "1_22":
				taskBean.value += value;
				break;
			case "1_23":
			case "1_24":
			case "1_25":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["1_23"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["1_23"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["1_24"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["1_24"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["1_25"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["1_25"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["1_23"].value += value;
					TaskShop.taskShopMissionBeanList["1_24"].value += value;
					TaskShop.taskShopMissionBeanList["1_25"].value += value;
				}
				break;
			case "1_26":
			case "1_27":
				taskBean.value += value;
				break;
			}
		}
		else if (GameBean.select_chapter == 2)
		{
			// Chapters 2 to 5 share one layout: four shared pairs from 0 to 7, single counters 8
			// and 9, reset triple 13 to 15, shared triples 16 to 18 and 19 to 21, and single
			// counters 10 to 12 and 22 upward. Only the last id differs per chapter.
			switch (key)
			{
			case "2_0":
			case "2_1":
				TaskShop.taskShopMissionBeanList["2_0"].value += value;
				TaskShop.taskShopMissionBeanList["2_1"].value += value;
				break;
			case "2_2":
			case "2_3":
				TaskShop.taskShopMissionBeanList["2_2"].value += value;
				TaskShop.taskShopMissionBeanList["2_3"].value += value;
				break;
			case "2_4":
			case "2_5":
				TaskShop.taskShopMissionBeanList["2_4"].value += value;
				TaskShop.taskShopMissionBeanList["2_5"].value += value;
				break;
			case "2_6":
			case "2_7":
				TaskShop.taskShopMissionBeanList["2_6"].value += value;
				TaskShop.taskShopMissionBeanList["2_7"].value += value;
				break;
			case "2_8":
				TaskShop.taskShopMissionBeanList["2_8"].value += value;
				break;
			case "2_9":
				TaskShop.taskShopMissionBeanList["2_9"].value += value;
				break;
			// Reset triple, handled the same way as in chapter 0.
			case "2_13":
			case "2_14":
			case "2_15":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["2_13"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["2_13"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["2_14"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["2_14"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["2_15"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["2_15"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["2_13"].value += value;
					TaskShop.taskShopMissionBeanList["2_14"].value += value;
					TaskShop.taskShopMissionBeanList["2_15"].value += value;
				}
				break;
			case "2_16":
			case "2_17":
			case "2_18":
				TaskShop.taskShopMissionBeanList["2_16"].value += value;
				TaskShop.taskShopMissionBeanList["2_17"].value += value;
				TaskShop.taskShopMissionBeanList["2_18"].value += value;
				break;
			case "2_19":
			case "2_20":
			case "2_21":
				TaskShop.taskShopMissionBeanList["2_19"].value += value;
				TaskShop.taskShopMissionBeanList["2_20"].value += value;
				TaskShop.taskShopMissionBeanList["2_21"].value += value;
				break;
			case "2_10":
			case "2_11":
			case "2_12":
			case "2_22":
			case "2_23":
			case "2_24":
			case "2_25":
			case "2_26":
			case "2_27":
			case "2_28":
			case "2_29":
			case "2_30":
			case "2_31":
			case "2_32":
			case "2_33":
				taskBean.value += value;
				break;
			}
		}
		else if (GameBean.select_chapter == 3)
		{
			// Same layout as chapter 2, with single counters up to "3_35".
			switch (key)
			{
			case "3_0":
			case "3_1":
				TaskShop.taskShopMissionBeanList["3_0"].value += value;
				TaskShop.taskShopMissionBeanList["3_1"].value += value;
				break;
			case "3_2":
			case "3_3":
				TaskShop.taskShopMissionBeanList["3_2"].value += value;
				TaskShop.taskShopMissionBeanList["3_3"].value += value;
				break;
			case "3_4":
			case "3_5":
				TaskShop.taskShopMissionBeanList["3_4"].value += value;
				TaskShop.taskShopMissionBeanList["3_5"].value += value;
				break;
			case "3_6":
			case "3_7":
				TaskShop.taskShopMissionBeanList["3_6"].value += value;
				TaskShop.taskShopMissionBeanList["3_7"].value += value;
				break;
			case "3_8":
				TaskShop.taskShopMissionBeanList["3_8"].value += value;
				break;
			case "3_9":
				TaskShop.taskShopMissionBeanList["3_9"].value += value;
				break;
			case "3_13":
			case "3_14":
			case "3_15":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["3_13"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["3_13"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["3_14"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["3_14"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["3_15"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["3_15"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["3_13"].value += value;
					TaskShop.taskShopMissionBeanList["3_14"].value += value;
					TaskShop.taskShopMissionBeanList["3_15"].value += value;
				}
				break;
			case "3_16":
			case "3_17":
			case "3_18":
				TaskShop.taskShopMissionBeanList["3_16"].value += value;
				TaskShop.taskShopMissionBeanList["3_17"].value += value;
				TaskShop.taskShopMissionBeanList["3_18"].value += value;
				break;
			case "3_19":
			case "3_20":
			case "3_21":
				TaskShop.taskShopMissionBeanList["3_19"].value += value;
				TaskShop.taskShopMissionBeanList["3_20"].value += value;
				TaskShop.taskShopMissionBeanList["3_21"].value += value;
				break;
			case "3_10":
			case "3_11":
			case "3_12":
			case "3_22":
			case "3_23":
			case "3_24":
			case "3_25":
			case "3_26":
			case "3_27":
			case "3_28":
			case "3_29":
			case "3_30":
			case "3_31":
			case "3_32":
			case "3_33":
			case "3_34":
			case "3_35":
				taskBean.value += value;
				break;
			}
		}
		else if (GameBean.select_chapter == 4)
		{
			// Same layout as chapter 2, with single counters up to "4_35".
			switch (key)
			{
			case "4_0":
			case "4_1":
				TaskShop.taskShopMissionBeanList["4_0"].value += value;
				TaskShop.taskShopMissionBeanList["4_1"].value += value;
				break;
			case "4_2":
			case "4_3":
				TaskShop.taskShopMissionBeanList["4_2"].value += value;
				TaskShop.taskShopMissionBeanList["4_3"].value += value;
				break;
			case "4_4":
			case "4_5":
				TaskShop.taskShopMissionBeanList["4_4"].value += value;
				TaskShop.taskShopMissionBeanList["4_5"].value += value;
				break;
			case "4_6":
			case "4_7":
				TaskShop.taskShopMissionBeanList["4_6"].value += value;
				TaskShop.taskShopMissionBeanList["4_7"].value += value;
				break;
			case "4_8":
				TaskShop.taskShopMissionBeanList["4_8"].value += value;
				break;
			case "4_9":
				TaskShop.taskShopMissionBeanList["4_9"].value += value;
				break;
			case "4_13":
			case "4_14":
			case "4_15":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["4_13"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["4_13"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["4_14"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["4_14"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["4_15"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["4_15"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["4_13"].value += value;
					TaskShop.taskShopMissionBeanList["4_14"].value += value;
					TaskShop.taskShopMissionBeanList["4_15"].value += value;
				}
				break;
			case "4_16":
			case "4_17":
			case "4_18":
				TaskShop.taskShopMissionBeanList["4_16"].value += value;
				TaskShop.taskShopMissionBeanList["4_17"].value += value;
				TaskShop.taskShopMissionBeanList["4_18"].value += value;
				break;
			case "4_19":
			case "4_20":
			case "4_21":
				TaskShop.taskShopMissionBeanList["4_19"].value += value;
				TaskShop.taskShopMissionBeanList["4_20"].value += value;
				TaskShop.taskShopMissionBeanList["4_21"].value += value;
				break;
			case "4_10":
			case "4_11":
			case "4_12":
			case "4_22":
			case "4_23":
			case "4_24":
			case "4_25":
			case "4_26":
			case "4_27":
			case "4_28":
			case "4_29":
			case "4_30":
			case "4_31":
			case "4_32":
			case "4_33":
			case "4_34":
			case "4_35":
				taskBean.value += value;
				break;
			}
		}
		else if (GameBean.select_chapter == 5)
		{
			// Same layout as chapter 2, with single counters up to "5_36".
			switch (key)
			{
			case "5_0":
			case "5_1":
				TaskShop.taskShopMissionBeanList["5_0"].value += value;
				TaskShop.taskShopMissionBeanList["5_1"].value += value;
				break;
			case "5_2":
			case "5_3":
				TaskShop.taskShopMissionBeanList["5_2"].value += value;
				TaskShop.taskShopMissionBeanList["5_3"].value += value;
				break;
			case "5_4":
			case "5_5":
				TaskShop.taskShopMissionBeanList["5_4"].value += value;
				TaskShop.taskShopMissionBeanList["5_5"].value += value;
				break;
			case "5_6":
			case "5_7":
				TaskShop.taskShopMissionBeanList["5_6"].value += value;
				TaskShop.taskShopMissionBeanList["5_7"].value += value;
				break;
			case "5_8":
				TaskShop.taskShopMissionBeanList["5_8"].value += value;
				break;
			case "5_9":
				TaskShop.taskShopMissionBeanList["5_9"].value += value;
				break;
			case "5_13":
			case "5_14":
			case "5_15":
				if (isReset)
				{
					if (TaskShop.taskShopMissionBeanList["5_13"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["5_13"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["5_14"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["5_14"].value = 0;
					}
					if (TaskShop.taskShopMissionBeanList["5_15"].state == 0)
					{
						TaskShop.taskShopMissionBeanList["5_15"].value = 0;
					}
				}
				else
				{
					TaskShop.taskShopMissionBeanList["5_13"].value += value;
					TaskShop.taskShopMissionBeanList["5_14"].value += value;
					TaskShop.taskShopMissionBeanList["5_15"].value += value;
				}
				break;
			case "5_16":
			case "5_17":
			case "5_18":
				TaskShop.taskShopMissionBeanList["5_16"].value += value;
				TaskShop.taskShopMissionBeanList["5_17"].value += value;
				TaskShop.taskShopMissionBeanList["5_18"].value += value;
				break;
			case "5_19":
			case "5_20":
			case "5_21":
				TaskShop.taskShopMissionBeanList["5_19"].value += value;
				TaskShop.taskShopMissionBeanList["5_20"].value += value;
				TaskShop.taskShopMissionBeanList["5_21"].value += value;
				break;
			case "5_10":
			case "5_11":
			case "5_12":
			case "5_22":
			case "5_23":
			case "5_24":
			case "5_25":
			case "5_26":
			case "5_27":
			case "5_28":
			case "5_29":
			case "5_30":
			case "5_31":
			case "5_32":
			case "5_33":
			case "5_34":
			case "5_35":
			case "5_36":
				taskBean.value += value;
				break;
			}
		}
		// Promotion runs over all mission beans of every chapter, not just the updated group. Any
		// bean at state 0 with value >= needValue becomes 1 here. A reset never demotes, because
		// states above 0 are untouched.
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskShopMissionBeanList)
		{
			if (keyValuePair.Value.state == 0 && keyValuePair.Value.value >= keyValuePair.Value.needValue)
			{
				keyValuePair.Value.state = 1;
			}
		}
		// Listeners run before the save and already see the promoted states.
		if (TaskShop.updateTaskProgress != null)
		{
			TaskShop.updateTaskProgress();
		}
		// Persists progress after every update that passed the early return.
		TaskShop.saveTaskShopBean();
	}

	/// <summary>
	/// Counts the chapter's beans in state 1. A chapter with no keys gives 0.
	/// </summary>
	public static int getMissionCanGetNum(int chapter)
	{
		int result = 0;
		List<int> states = new List<int>();
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskShopMissionBeanList)
		{
			if (int.Parse(keyValuePair.Key.Split(new char[]
			{
				'_'
			})[0]) == chapter)
			{
				states.Add(keyValuePair.Value.state);
			}
		}
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i] == 1)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Fraction of the chapter's beans in state 2, from 0 to 1; 3 of 12 gives 0.25. Nothing in this
	/// class sets state 2. A chapter with no keys divides 0 by 0 in float and returns NaN rather
	/// than throwing.
	/// </summary>
	public static float getMissionProgress(int chapter)
	{
		int doneCount = 0;
		List<int> states = new List<int>();
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskShopMissionBeanList)
		{
			if (int.Parse(keyValuePair.Key.Split(new char[]
			{
				'_'
			})[0]) == chapter)
			{
				states.Add(keyValuePair.Value.state);
			}
		}
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i] == 2)
			{
				doneCount++;
			}
		}
		return (float)doneCount / (float)states.Count;
	}

	/// <summary>
	/// Share of all achievement beans in state 2. An empty dictionary gives NaN.
	/// </summary>
	public static float getAchievementProgress()
	{
		int doneCount = 0;
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskAchievementBeanList)
		{
			if (keyValuePair.Value.state == 2)
			{
				doneCount++;
			}
		}
		return (float)doneCount / (float)TaskShop.taskAchievementBeanList.Count;
	}

	/// <summary>
	/// Achievement counterpart of updateChapterTask, with the same early return, promotion over all
	/// beans, event and save, but no chapter check. Cases differ in how value is applied: added,
	/// stored as the new count, or replaced by a fixed increment of 1.
	/// </summary>
	public static void updateAchievementTask(string key, int value = 1, bool isReset = false)
	{
		// Throws KeyNotFoundException when key has no bean.
		TaskBean taskBean = TaskShop.taskAchievementBeanList[key];
		if (taskBean.state > 0)
		{
			return;
		}
		// An unlisted key changes nothing but still promotes, notifies and saves.
		switch (key)
		{
		// Independent counters: only the named bean grows.
		case "task_0":
		case "task_1":
		case "task_2":
		case "task_64":
		case "task_67":
		case "task_70":
			taskBean.value += value;
			break;
		// Shared groups: any member adds value to every member. "task_71" with 3, handled below,
		// adds 3 to task_10, task_11, task_12 and task_71.
		case "task_3":
		case "task_4":
		case "task_5":
			TaskShop.taskAchievementBeanList["task_3"].value += value;
			TaskShop.taskAchievementBeanList["task_4"].value += value;
			TaskShop.taskAchievementBeanList["task_5"].value += value;
			break;
		case "task_6":
		case "task_7":
		case "task_8":
		case "task_9":
			TaskShop.taskAchievementBeanList["task_6"].value += value;
			TaskShop.taskAchievementBeanList["task_7"].value += value;
			TaskShop.taskAchievementBeanList["task_8"].value += value;
			TaskShop.taskAchievementBeanList["task_9"].value += value;
			break;
		case "task_10":
		case "task_11":
		case "task_12":
		case "task_71":
			TaskShop.taskAchievementBeanList["task_10"].value += value;
			TaskShop.taskAchievementBeanList["task_11"].value += value;
			TaskShop.taskAchievementBeanList["task_12"].value += value;
			TaskShop.taskAchievementBeanList["task_71"].value += value;
			break;
		case "task_13":
		case "task_14":
		case "task_15":
		case "task_72":
			TaskShop.taskAchievementBeanList["task_13"].value += value;
			TaskShop.taskAchievementBeanList["task_14"].value += value;
			TaskShop.taskAchievementBeanList["task_15"].value += value;
			TaskShop.taskAchievementBeanList["task_72"].value += value;
			break;
		case "task_16":
		case "task_17":
		case "task_18":
		case "task_73":
			TaskShop.taskAchievementBeanList["task_16"].value += value;
			TaskShop.taskAchievementBeanList["task_17"].value += value;
			TaskShop.taskAchievementBeanList["task_18"].value += value;
			TaskShop.taskAchievementBeanList["task_73"].value += value;
			break;
		case "task_19":
		case "task_20":
		case "task_21":
		case "task_74":
			TaskShop.taskAchievementBeanList["task_19"].value += value;
			TaskShop.taskAchievementBeanList["task_20"].value += value;
			TaskShop.taskAchievementBeanList["task_21"].value += value;
			TaskShop.taskAchievementBeanList["task_74"].value += value;
			break;
		case "task_22":
		case "task_23":
		case "task_75":
			TaskShop.taskAchievementBeanList["task_22"].value += value;
			TaskShop.taskAchievementBeanList["task_23"].value += value;
			TaskShop.taskAchievementBeanList["task_75"].value += value;
			break;
		case "task_24":
		case "task_25":
		case "task_26":
		case "task_76":
			TaskShop.taskAchievementBeanList["task_24"].value += value;
			TaskShop.taskAchievementBeanList["task_25"].value += value;
			TaskShop.taskAchievementBeanList["task_26"].value += value;
			TaskShop.taskAchievementBeanList["task_76"].value += value;
			break;
		// Overwrite rather than add: the call stores value as the new count, so a later smaller
		// value lowers it; 15 followed by 10 leaves 10. Only the named bean changes.
		case "task_27":
		case "task_28":
		case "task_29":
		case "task_65":
		case "task_68":
		case "task_77":
			taskBean.value = value;
			break;
		case "task_30":
		case "task_31":
		case "task_32":
			TaskShop.taskAchievementBeanList["task_30"].value += value;
			TaskShop.taskAchievementBeanList["task_31"].value += value;
			TaskShop.taskAchievementBeanList["task_32"].value += value;
			break;
		// Overwrite for the whole group: all four beans take the same value.
		case "task_33":
		case "task_34":
		case "task_35":
		case "task_78":
			TaskShop.taskAchievementBeanList["task_33"].value = value;
			TaskShop.taskAchievementBeanList["task_34"].value = value;
			TaskShop.taskAchievementBeanList["task_35"].value = value;
			TaskShop.taskAchievementBeanList["task_78"].value = value;
			break;
		// Reset groups, here and below: isReset zeroes members still at state 0, and otherwise
		// every member adds value.
		case "task_36":
		case "task_37":
		case "task_38":
			if (isReset)
			{
				if (TaskShop.taskAchievementBeanList["task_36"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_36"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_37"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_37"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_38"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_38"].value = 0;
				}
			}
			else
			{
				TaskShop.taskAchievementBeanList["task_36"].value += value;
				TaskShop.taskAchievementBeanList["task_37"].value += value;
				TaskShop.taskAchievementBeanList["task_38"].value += value;
			}
			break;
		case "task_39":
		case "task_40":
		case "task_41":
			TaskShop.taskAchievementBeanList["task_39"].value += value;
			TaskShop.taskAchievementBeanList["task_40"].value += value;
			TaskShop.taskAchievementBeanList["task_41"].value += value;
			break;
		case "task_42":
		case "task_43":
		case "task_44":
			TaskShop.taskAchievementBeanList["task_42"].value += value;
			TaskShop.taskAchievementBeanList["task_43"].value += value;
			TaskShop.taskAchievementBeanList["task_44"].value += value;
			break;
		case "task_45":
		case "task_46":
		case "task_47":
		case "task_48":
		case "task_79":
			TaskShop.taskAchievementBeanList["task_45"].value += value;
			TaskShop.taskAchievementBeanList["task_46"].value += value;
			TaskShop.taskAchievementBeanList["task_47"].value += value;
			TaskShop.taskAchievementBeanList["task_48"].value += value;
			TaskShop.taskAchievementBeanList["task_79"].value += value;
			break;
		case "task_49":
		case "task_50":
		case "task_51":
		case "task_80":
			TaskShop.taskAchievementBeanList["task_49"].value += value;
			TaskShop.taskAchievementBeanList["task_50"].value += value;
			TaskShop.taskAchievementBeanList["task_51"].value += value;
			TaskShop.taskAchievementBeanList["task_80"].value += value;
			break;
		case "task_52":
		case "task_53":
		case "task_54":
		case "task_81":
			if (isReset)
			{
				if (TaskShop.taskAchievementBeanList["task_52"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_52"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_53"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_53"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_54"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_54"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_81"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_81"].value = 0;
				}
			}
			else
			{
				TaskShop.taskAchievementBeanList["task_52"].value += value;
				TaskShop.taskAchievementBeanList["task_53"].value += value;
				TaskShop.taskAchievementBeanList["task_54"].value += value;
				TaskShop.taskAchievementBeanList["task_81"].value += value;
			}
			break;
		case "task_55":
		case "task_56":
		case "task_57":
		case "task_82":
			if (isReset)
			{
				if (TaskShop.taskAchievementBeanList["task_55"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_55"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_56"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_56"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_57"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_57"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_82"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_82"].value = 0;
				}
			}
			else
			{
				TaskShop.taskAchievementBeanList["task_55"].value += value;
				TaskShop.taskAchievementBeanList["task_56"].value += value;
				TaskShop.taskAchievementBeanList["task_57"].value += value;
				TaskShop.taskAchievementBeanList["task_82"].value += value;
			}
			break;
		// The value argument is ignored here. Each call adds exactly 1, so passing 5 still counts
		// as one.
		case "task_58":
		case "task_59":
		case "task_60":
		case "task_66":
		case "task_69":
		case "task_83":
			taskBean.value++;
			break;
		case "task_61":
		case "task_62":
		case "task_63":
		case "task_84":
			if (isReset)
			{
				if (TaskShop.taskAchievementBeanList["task_61"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_61"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_62"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_62"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_63"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_63"].value = 0;
				}
				if (TaskShop.taskAchievementBeanList["task_84"].state == 0)
				{
					TaskShop.taskAchievementBeanList["task_84"].value = 0;
				}
			}
			else
			{
				TaskShop.taskAchievementBeanList["task_61"].value += value;
				TaskShop.taskAchievementBeanList["task_62"].value += value;
				TaskShop.taskAchievementBeanList["task_63"].value += value;
				TaskShop.taskAchievementBeanList["task_84"].value += value;
			}
			break;
		}
		// Promotion over every achievement bean, as in updateChapterTask.
		foreach (KeyValuePair<string, TaskBean> keyValuePair in TaskShop.taskAchievementBeanList)
		{
			if (keyValuePair.Value.state == 0 && keyValuePair.Value.value >= keyValuePair.Value.needValue)
			{
				keyValuePair.Value.state = 1;
			}
		}
		if (TaskShop.updateTaskProgress != null)
		{
			TaskShop.updateTaskProgress();
		}
		TaskShop.saveTaskAchievementBean();
	}
}
