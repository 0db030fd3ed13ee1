/*
 * Loads the game's static data tables once, in Awake, from TextAssets assigned in the inspector
 * and from a text file read through MyTools, and exposes them through static fields and the static
 * instance. loadGameData runs each loader in turn. Several loaders parse tab-separated rows whose
 * first row is a header, and the piggy-bank table is parsed as JSON. Because the tables are
 * static, other code can read them without a reference to this component, but only after this
 * Awake has run. getDecoratePlus and getLevelData combine the loaded tables with the chapter and
 * upgrade levels held in GameBean.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened GameData is the one other code reaches.
    /// </summary>
    public static GameData instance;

    [Serializable]
    public class ShopUpgradeList{
        public string id;
        public ShopUpgradeData[] list;
    }
    /// <summary>
    /// Indexed by GameBean.select_chapter in getDecoratePlus, so entries are expected in chapter
    /// order.
    /// </summary>
    public ShopUpgradeList[] shopUpgradeList;

    [Space(10)]
    public TextAsset shopDataTxt;
    /// <summary>
    /// Paired by position with the data rows of shopDataTxt: shop row i is built from
    /// waiterDataTxt[i], so this array needs at least as many entries as there are shop rows.
    /// </summary>
    public TextAsset[] waiterDataTxt;
    public static ShopData[] shopDataList;
    private string jsonToStr(TextAsset _asset)
    {
        // Wraps the asset, expected to hold a JSON array, in an object with a root field, because
        // JsonUtility only parses a top-level object; e.g. [{..},{..}] becomes
        // {"root":[{..},{..}]}.
        string json = "{\"root\":" + _asset + "}";
        return json;
    }

    //章节数据
    [Space(10)]
    public TextAsset[] chapterTxt;
    /// <summary>
    /// One entry per chapterTxt asset, in the same order; read through getLevelData.
    /// </summary>
    public static LevelData[] levelDataList;

    [Space(10)]
    public TextAsset ta_playerlv;
    public static PlayerLvData playerlvData;

    [Space(10)]
    public TextAsset ta_playerItem;
    public static PlayerPropData[] playerPropDataList;

    /// <summary>
    /// Keyed by the first column of each item row; cleared and refilled by loadItemInfor.
    /// </summary>
    public static Dictionary<string, ItemInfor> itemInforList = new Dictionary<string, ItemInfor>();
    [Space(10)]
    public TextAsset ta_loadingTips;
    /// <summary>
    /// Parallel arrays: tips_cn[i] and tips_en[i] come from the same line of ta_loadingTips.
    /// </summary>
    public static string[] tips_cn;
    public static string[] tips_en;

    //奖牌刷新
    [Space(10)]
    //odds数据
    public TextAsset ta_awheelOdds;
    public TextAsset[] ta_awheelValue;

    public static AwheelOddsData[] awheelOddsList;
    /// <summary>
    /// Parallel arrays built by loadAwheelData: index k in each of the three refers to the same
    /// wheel slot.
    /// </summary>
    public static int[] awheelValue;
    public static int[] awheelSlotAwradType;
    public static int[] awheelSlotAwradShowNum;
    
    //礼包设置
    [Space(10)]
    public TextAsset mPiggyBank;
    public static Dictionary<int, Piggy_bank> mPiggyBankDic;

    //老虎机抢红包天数设置
    //至少每几天领取红包
    public int awheelOpenDayGetCount = 7;
    //开启后至少每几天抢一次红包
    public int awheelOtherDayGetCount = 5;

    private void Awake()
    {
        instance = this;
        // Loading here, in Awake, fills the static tables before any Start in the same scene runs.
        loadGameData();
    }

    private void loadPiggyBank()
    {
        mPiggyBankDic = new Dictionary<int, Piggy_bank>();
        string json = jsonToStr(mPiggyBank);
        // Root<T> is expected to have a root field matching the wrapper key added by jsonToStr.
        Root<Piggy_bank> _Piggy = JsonUtility.FromJson<Root<Piggy_bank>>(json);
        mPiggyBankDic.Clear();
        foreach (Piggy_bank item in _Piggy.root)
        {
            // A second entry with the same id makes Dictionary.Add throw.
            mPiggyBankDic.Add(item.id, item);
        }
    }

    public void loadGameData()
    {
        // Each loader replaces its static table, so calling this again reloads everything; an
        // exception in one loader stops every loader after it.
        playerlvData = new PlayerLvData(ta_playerlv.text);
        loadTipsData();
        loadItemInfor();
        loadChapterTxt();
        loadShopData();
        loadPlyaerItem();
        loadAwheelData();
        loadPiggyBank();
    }

    private void loadAwheelData()
    {
        string[] txt = MyTools.splitTxt(ta_awheelOdds.text);
        // Exactly three odds rows are read, rows 1 to 3 of the file with row 0 as the header; each
        // row supplies as many tab-separated integers as AwheelOddsData.odds holds.
        awheelOddsList = new AwheelOddsData[3];
        for (int i = 0; i < awheelOddsList.Length; i++)
        {
            awheelOddsList[i] = new AwheelOddsData();
            string[] str = txt[i + 1].Split('\t');
            for (int j = 0; j < awheelOddsList[i].odds.Length; j++)
            {
                awheelOddsList[i].odds[j] = int.Parse(str[j]);
            }
        }

        //加载转轮图标类型
        List<int> _awheelValueList = new List<int>();
        List<int> _awheelSlotAwradTypeList = new List<int>();
        List<int> _awheelSlotAwradShowNumList = new List<int>();
        // All value files are concatenated into one sequence: for two files each with a header and
        // 3 rows, the three arrays end up with 6 entries.
        for (int i = 0; i < ta_awheelValue.Length; i++)
        {
            txt = MyTools.splitTxt(ta_awheelValue[i].text);
            int[] _value = new int[txt.Length - 1];
            int[] _awradType = new int[txt.Length - 1];
            int[] _awradShowNum = new int[txt.Length - 1];

            for (int j = 0; j < txt.Length - 1; j++)
            {
                // Column 0 is the award type, column 1 the value and column 2 the shown number;
                // the header row of each file is skipped.
                string[] str = txt[j + 1].Split('\t');
                _awheelValueList.Add(int.Parse(str[1]));
                _awheelSlotAwradTypeList.Add(int.Parse(str[0]));
                _awheelSlotAwradShowNumList.Add(int.Parse(str[2]));
            }
        }
        awheelValue = _awheelValueList.ToArray();
        awheelSlotAwradType = _awheelSlotAwradTypeList.ToArray();
        awheelSlotAwradShowNum = _awheelSlotAwradShowNumList.ToArray();
    }

    private void loadTipsData()
    {
        string[] txt = MyTools.splitTxt(ta_loadingTips.text);
        // Every line is read, with no header skipped; each needs at least two tab-separated
        // columns or str[1] throws.
        tips_cn = new string[txt.Length];
        tips_en = new string[txt.Length];
        for (int i = 0; i < txt.Length; i++)
        {
            string[] str = txt[i].Split('\t');
            tips_cn[i] = str[0];
            tips_en[i] = str[1];
        }
    }

    private void loadShopData()
    {
        string[] txt = MyTools.splitTxt(shopDataTxt.text);
        // One shop per data row after the header; a file with a header and 5 rows gives 5 shops.
        shopDataList = new ShopData[txt.Length - 1];
        for (int i = 0; i < shopDataList.Length; i++)
        {
            // ShopData is built from the waiter file at the same index before its fields are
            // filled from the row.
            shopDataList[i] = new ShopData(waiterDataTxt[i].text);
            string[] str = txt[i+1].Split('\t');

            shopDataList[i].id = int.Parse(str[0]);
            shopDataList[i].unlockCondition = int.Parse(str[1]);
            shopDataList[i].buyShopCondition[0] = int.Parse(str[2]);
            shopDataList[i].buyShopCondition[1] = int.Parse(str[3]);
            shopDataList[i].name[0] = str[4];
            shopDataList[i].name[1] = str[5];
            shopDataList[i].infor_cn = str[6].Split(',');
            shopDataList[i].infor_en = str[7].Split(',');
            shopDataList[i].shopEarnings = int.Parse(str[8]);
            shopDataList[i].shopEarningsTime = int.Parse(str[9]);
            shopDataList[i].unlockInfor_cn = str[10];
            shopDataList[i].unlockInfor_en = str[11];
            shopDataList[i].rewardsNeedStar = new int[4];
            shopDataList[i].rewardsType = new int[4][];
            shopDataList[i].rewardsValue = new int[4][];
            shopDataList[i].rewardsNum = new int[4][];
            // Column 12 holds the stars needed for each of the four reward tiers; only its first
            // four comma-separated values are read, and fewer than four throws.
            string[] str2 = str[12].Split(',');
            for (int j = 0; j < shopDataList[i].rewardsNeedStar.Length; j++)
            {
                shopDataList[i].rewardsNeedStar[j] = int.Parse(str2[j]);
            }

            // Columns 13 to 24 form four groups of type, value and number lists, one group per
            // tier.
            string[] type1 = str[13].Split(',');
            string[] value1 = str[14].Split(',');
            string[] num1 = str[15].Split(',');
            string[] type2 = str[16].Split(',');
            string[] value2 = str[17].Split(',');
            string[] num2 = str[18].Split(',');
            string[] type3 = str[19].Split(',');
            string[] value3 = str[20].Split(',');
            string[] num3 = str[21].Split(',');
            string[] type4 = str[22].Split(',');
            string[] value4 = str[23].Split(',');
            string[] num4 = str[24].Split(',');

            shopDataList[i].rewardsType[0] = new int[type1.Length];
            shopDataList[i].rewardsValue[0] = new int[value1.Length];
            shopDataList[i].rewardsNum[0] = new int[num1.Length];
            shopDataList[i].rewardsType[1] = new int[type2.Length];
            shopDataList[i].rewardsValue[1] = new int[value2.Length];
            shopDataList[i].rewardsNum[1] = new int[num2.Length];
            shopDataList[i].rewardsType[2] = new int[type3.Length];
            shopDataList[i].rewardsValue[2] = new int[value3.Length];
            shopDataList[i].rewardsNum[2] = new int[num3.Length];
            shopDataList[i].rewardsType[3] = new int[type4.Length];
            shopDataList[i].rewardsValue[3] = new int[value4.Length];
            shopDataList[i].rewardsNum[3] = new int[num4.Length];

            // Each tier's loop length comes from its type list, so its value and number lists need
            // at least as many entries; e.g. type "1,2", value "100,5", num "1,1" fills three
            // arrays of length 2. A longer value or number list leaves its extra slots at 0.
            for (int j = 0; j < shopDataList[i].rewardsType[0].Length; j++)
            {
                shopDataList[i].rewardsType[0][j] = int.Parse(type1[j]);
                shopDataList[i].rewardsValue[0][j] = int.Parse(value1[j]);
                shopDataList[i].rewardsNum[0][j] = int.Parse(num1[j]);
            }
            for (int j = 0; j < shopDataList[i].rewardsType[1].Length; j++)
            {
                shopDataList[i].rewardsType[1][j] = int.Parse(type2[j]);
                shopDataList[i].rewardsValue[1][j] = int.Parse(value2[j]);
                shopDataList[i].rewardsNum[1][j] = int.Parse(num2[j]);
            }

            for (int j = 0; j < shopDataList[i].rewardsType[2].Length; j++)
            {
                shopDataList[i].rewardsType[2][j] = int.Parse(type3[j]);
                shopDataList[i].rewardsValue[2][j] = int.Parse(value3[j]);
                shopDataList[i].rewardsNum[2][j] = int.Parse(num3[j]);
            }

            for (int j = 0; j < shopDataList[i].rewardsType[3].Length; j++)
            {
                shopDataList[i].rewardsType[3][j] = int.Parse(type4[j]);
                shopDataList[i].rewardsValue[3][j] = int.Parse(value4[j]);
                shopDataList[i].rewardsNum[3][j] = int.Parse(num4[j]);
            }
        }
    }

    private void loadItemInfor()
    {
        // Cleared first because the dictionary is static and would otherwise keep entries from an
        // earlier load, making Add throw on the same keys.
        itemInforList.Clear();
        string txt = MyTools.loadTxt("itemInfors");
        string[] items = MyTools.splitTxt(txt);
        for (int i = 0; i < items.Length - 1; i++)
        {
            string[] str = items[i + 1].Split('\t');

            ItemInfor item = new ItemInfor();
            item.name_cn = str[1];
            item.infor_cn = str[2].Split(',');
            item.name_en = str[3];
            item.infor_en = str[4].Split(',');

            // Keyed by column 0 as text after skipping the header row; a repeated key makes Add
            // throw.
            itemInforList.Add(str[0], item);
        }
    }
    /// <summary>
    /// Holds one item's name and per-level descriptions in both languages; the getters pick one by
    /// GameBean.gameLanguage, where 0 selects Chinese text and any other value English.
    /// </summary>
    public class ItemInfor
    {
        public string name_cn;
        public string[] infor_cn;
        public string name_en;
        public string[] infor_en;
        
        public string getName(){

            if (GameBean.gameLanguage == 0)
            {
                return name_cn;
            }
            else
            {
                return name_en;
            }
        }

        public string getInfor(int lv)
        {

            // lv indexes the comma-split description list, so lv 0 returns the first segment; a
            // level past the list's end throws.
            if (GameBean.gameLanguage == 0)
            {
                return infor_cn[lv];
            }
            else
            {
                return infor_en[lv];
            }
        }

    }

    private void loadChapterTxt()
    {
        levelDataList = new LevelData[chapterTxt.Length];
        for (int i = 0; i < chapterTxt.Length; i++)
        {
            levelDataList[i] = new LevelData(chapterTxt[i].text);
        }
    }

    public static LevelData getLevelData()
    {
        // Returns the chapter currently selected in GameBean; throws if select_chapter is outside
        // the loaded chapters.
        return levelDataList[GameBean.select_chapter];
    }

    private void loadPlyaerItem()
    {
        string[] _txt = MyTools.splitTxt(ta_playerItem.text);
        // Header row skipped, so entry i - 1 comes from line i; columns 0 to 7 are id, unlock
        // level, gold price, gem price, then names and descriptions in both languages.
        playerPropDataList = new PlayerPropData[_txt.Length - 1];
        for (int i = 1; i < _txt.Length; i++)
        {
            string[] _item = _txt[i].Split('\t');
            playerPropDataList[i -1] = new PlayerPropData();
            playerPropDataList[i - 1].id = int.Parse(_item[0]);
            playerPropDataList[i - 1].unlockLevel = int.Parse(_item[1]);
            playerPropDataList[i - 1].priceGolds = int.Parse(_item[2]);
            playerPropDataList[i - 1].priceGems = int.Parse(_item[3]);
            playerPropDataList[i - 1].name_cn = _item[4];
            playerPropDataList[i - 1].name_en = _item[5];
            playerPropDataList[i - 1].infor_cn = _item[6];
            playerPropDataList[i - 1].infor_en = _item[7];
        }
    }
    public static class decorateType { public const int item_5 = 0, item_8 = 1, item_9 = 2, item_12 = 3; }    // getDecoratePlus types: tip, wait time, patience, guest count
    /// <summary>
    /// 获得装修数据总和
    /// 0豆豆最大次数
    /// 1最低等待时间
    /// 2耐心总和
    /// 3容纳人数总和
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int getDecoratePlus(int type)
    {
        // Sums one stat over every upgrade of the current chapter, reading each upgrade's level
        // from the shop bean by its key. A null table or a level past its end adds nothing, and an
        // unknown type returns 0. E.g. upperPatience {0,3,5} at level 1 and {1,2,4} at level 2
        // gives 3 + 4 = 7.
        int _Value = 0;
        foreach (ShopUpgradeData item in shopUpgradeList[GameBean.select_chapter].list) {
            int _lv = GameBean.getShopBean().shopUpgradeList_lv[item.key];
            switch (type)
            {
                case decorateType.item_5:
                    if (item.upperLimitTip != null && _lv < item.upperLimitTip.Length)
                    {
                        _Value += item.upperLimitTip[_lv];
                    }
                    break;
                case decorateType.item_8:
                    if (item.upperWaitTime != null && _lv < item.upperWaitTime.Length)
                    {
                        _Value += item.upperWaitTime[_lv];
                    }
                    break;
                case decorateType.item_9:
                    if (item.upperPatience != null && _lv < item.upperPatience.Length)
                    {
                        _Value += item.upperPatience[_lv];
                    }
                    break;
                case decorateType.item_12:
                    if (item.upperGuestCount != null && _lv < item.upperGuestCount.Length)
                    {
                        _Value += item.upperGuestCount[_lv];
                    }
                    break;
            }
        }
        return _Value;
    }
}
