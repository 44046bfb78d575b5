/*
 * Keeps the player's state in one shared object, created on first access to Instance. The
 * constructor loads saved values from PlayerPrefs, and then Initialize works out the level,
 * attack, offline time and earnings, and whether a new day has begun. Save writes exp, money, the
 * per-resource levels, the reward timers and the save time. SaveSound and SaveDayLogin write the
 * sound flag and the login data on their own. Other components read and change its counters, its
 * panel status fields and its lists of spawned chests, raw ores and ores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerData {

    /// <summary>
    /// Level band boundaries. Band i covers levels levelPer[i] up to levelPer[i+1], and each level
    /// in it costs levelPerA[i] exp.
    /// </summary>
    private static int[] levelPer = { 0, 25, 50, 75, 100, 125, 150, 175, 300 };
    /// <summary>
    /// The last entry, 2000, applies only past level 300.
    /// </summary>
    private static int[] levelPerA = { 20, 40, 80, 150, 200, 300, 500, 1000, 2000 };
    /// <summary>
    /// This must come after levelPer and levelPerA. Static fields start in text order, and the
    /// constructor calls FxLevel, so placing this earlier would leave those arrays null.
    /// </summary>
    private static readonly PlayerData _instance = new PlayerData();//静态变量保存后需要实例化

    public int exp = 0;
    public int money = 0;

    public int level = 0;

    public int BaseAttack = 1;
    public int Attack = 1;
    public float atkRate = 1f;

    public float RewardPanelReadyTime1;
    public float RewardPanelReadyTime2;
    public float RewardPanelReadyTime3;
    public string lastSaveDate = null;   //上次保存时间
    public double lxSeconds;   //离线时间
    public int lxMoney;       //离线收益

    //资源升级状态
    public Dictionary<string, int> LevelDict = new Dictionary<string, int>(); // 存储每个资源的等级


    /// <summary>
    /// Upgrade cost table for each resource key, filled by initLevel.
    /// </summary>
    public Dictionary<string, int[]> LevelPayDict = new Dictionary<string, int[]>();

    public int[] levelPayChest1 = new int[] { 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 100000 };
    public int[] levelPayChest2 = new int[] { 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
    public int[] levelPayChest3 = new int[] { 500, 1000, 2000, 5000, 10000, 50000, 100000, 500000, 1000000 };
    public int[] levelPayChest4 = new int[] { 1000, 2000, 5000, 10000, 50000, 100000, 500000, 1000000, 10000000 };
    public int[] levelPayCoal = new int[] { 100, 200, 300, 400, 500, 600, 700, 800, 10000 };
    public int[] levelPayIron = new int[] { 200, 400, 600, 800, 1000, 1200, 1400, 1600, 10000 };
    public int[] levelPayLapis = new int[] { 500, 1000, 1500, 2500, 3000, 3500, 4000, 4500, 10000 };
    public int[] levelPayGold = new int[] { 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 1000000 };
    public int[] levelPayDiamond = new int[] { 1000, 5000, 10000, 50000, 100000, 500000, 1000000, 5000000, 10000000 };


    public Spawn spawn;

    public Dictionary<string, UpPanel> ShopUpPanelDict = new Dictionary<string, UpPanel>();
    // 升级界面是否显示的阶段 0 默认 1已经显示 2已经关闭
    public int DailyLoginPanelShowStatus = 0;
    public int OfflinePanelShowStatus = 0;
    /// <summary>
    /// 用来存储克隆出来的chest
    /// </summary>
    public List<Chest> ChestCloneList = new List<Chest>();
    /// <summary>
    /// 用来存储克隆出来的原矿
    /// </summary>
    public List<RawOre> RawCloneList = new List<RawOre>();

    /// <summary>
    /// 用来存储开出来的宝石
    /// </summary>
    public List<Ore> OreCloneList = new List<Ore>();


    public string adId = "YOUR_ADMOB_AD_UNIT_ID";

    private string appId = "YOUR_ADMOB_APP_ID";

    public string gameId = "YOUR_UNITY_ADS_GAME_ID";

    public bool testMode = true;

    public string myPlacementId = "rewardedVideo";

    public int sound;

    public string lastDayLoginTime = null;   //上次保存时间

    public int loginTimes = 0;

    public bool isNewDay = false;


    /// <summary>
    /// PlayerData constructor is private to ensure that it cannot be called from anywhere other than this class
    /// </summary>
    private PlayerData()
    {
        // Field initializers, including LevelDict, language and languageDict, run before this
        // body. Loading must finish before Initialize derives values from it.
        LoadSave();
        Initialize();
    }

    public int language = 1;   // 0 英语 1 中文

    Dictionary<string, string> languageDict = new Dictionary<string, string>() {
        { "Daily login", "登陆奖励" }
        , { "Earned while you were away", "离线收益" }
        , { "Collect", "收集" }
        , { "LEVEL", "等级" }
        ,{"watch video","观看视频"}
        ,{"Collect x5","收集 x5" }
    };

    /// <summary>
    /// Public variable that will be used for the global access point
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            return _instance;
        }
    }

    public void Initialize() {

        // 初始化升级系统

        initLevel();

        // The order matters. level must be set before updateAtk and calaLxMoney use it. lxSeconds
        // must exist before calaLxMoney and calaRewardPanel, and LoadDayLogin must run before
        // calaIsNewDay.
        level = FxLevel(exp);
        LoadSound();

        LoadDayLogin();

        updateAtk();

        calaLxSecond();
        calaLxMoney();
        calaIsNewDay();

        calaRewardPanel(); // 计算离线奖励的时间

    }

    public void initLevel() {

        LevelPayDict["chest1"] = levelPayChest1;
        LevelPayDict["chest2"] = levelPayChest2;
        LevelPayDict["chest3"] = levelPayChest3;
        LevelPayDict["chest4"] = levelPayChest4;
        LevelPayDict["rawCoal"] = levelPayCoal;
        LevelPayDict["rawIron"] = levelPayIron;
        LevelPayDict["rawLapis"] = levelPayLapis;
        LevelPayDict["rawGold"] = levelPayGold;
        LevelPayDict["rawJewel"] = levelPayDiamond;


    }
    /// <summary>
    /// Adds the seconds since the last Save to each stored timer, so it needs calaLxSecond to have
    /// run first.
    /// </summary>
    public void calaRewardPanel() {
        RewardPanelReadyTime1 = (float)(RewardPanelReadyTime1 + lxSeconds);
        RewardPanelReadyTime2 = (float)(RewardPanelReadyTime2 + lxSeconds);
        RewardPanelReadyTime3 = (float)(RewardPanelReadyTime3 + lxSeconds);
    }

    /// <summary>
    /// 计算离线时间
    /// </summary>
    public void calaLxSecond() {
        // With no save yet, as on the first run, the offline time is zero.
        if (lastSaveDate != null)
        {
            DateTime last = parseDate(lastSaveDate);
            // Zero if the device clock is now earlier than the last save.
            lxSeconds = Math.Max(0, (DateTime.Now - last).TotalSeconds);
        }
        else {
            lxSeconds = 0;
        }
    }
    /// <summary>
    /// 计算离线收益
    /// </summary>
    public void calaLxMoney() {

        // For example, 3600 s away at level 27 gives 3600 × 27 / 10 = 9720. The cast truncates,
        // and level 0 earns nothing.
        lxMoney = (int)(lxSeconds * level / 10);
    }


    /// <summary>
    /// Spends exp band by band. Exp 10 (the default) is less than band 0's 25 × 20 = 500, so 10 /
    /// 20 gives level 0. Exp 600 leaves 100 after band 0, and 100 / 40 gives 25 + 2 = 27. Exp of
    /// 157250 or more clears every band and reaches 300, plus one level per 2000 above that.
    /// </summary>
    public static int FxLevel(int exp) {
        int remain = exp;
        for (int i = 0; i < levelPer.Length - 1; i++)
        {

            int s = (levelPer[i + 1] - levelPer[i]) * levelPerA[i];
            if (remain >= s)
            {
                remain -= s;
            }
            else {

                int lv = remain / levelPerA[i];

                return levelPer[i] + lv;
            }

        }

        return remain / levelPerA[levelPer.Length - 1] + levelPer[levelPer.Length - 1];

    }


    public void Save()
    {
        // Numbers are written as strings because LoadPrefsInt reads them back with Int32.Parse.
        PlayerPrefs.SetString("player_exp", (exp).ToString());
        PlayerPrefs.SetString("player_money", (money).ToString());
        // The indexer throws if a key is missing. LoadSave puts in all nine keys before this can
        // run.
        PlayerPrefs.SetString("chest1", (LevelDict["chest1"]).ToString());

        PlayerPrefs.SetString("chest2", (LevelDict["chest2"]).ToString());
        PlayerPrefs.SetString("chest3", (LevelDict["chest3"]).ToString());
        PlayerPrefs.SetString("chest4", (LevelDict["chest4"]).ToString());
        PlayerPrefs.SetString("rawCoal", (LevelDict["rawCoal"]).ToString());
        PlayerPrefs.SetString("rawIron", (LevelDict["rawIron"]).ToString());
        PlayerPrefs.SetString("rawLapis", (LevelDict["rawLapis"]).ToString());
        PlayerPrefs.SetString("rawGold", (LevelDict["rawGold"]).ToString());
        PlayerPrefs.SetString("rawJewel", (LevelDict["rawJewel"]).ToString());



        // The timestamp read back by calaLxSecond on the next start.
        PlayerPrefs.SetString("lastSaveDate", getNowDateStr());

        PlayerPrefs.SetFloat("RewardPanelReadyTime1", RewardPanelReadyTime1);
        PlayerPrefs.SetFloat("RewardPanelReadyTime2", RewardPanelReadyTime2);
        PlayerPrefs.SetFloat("RewardPanelReadyTime3", RewardPanelReadyTime3);

        // Writes to disk. SaveSound and SaveDayLogin do not call this, so their values go out with
        // a later Save or when Unity writes PlayerPrefs on quit.
        PlayerPrefs.Save();

    }

    public void SaveSound()
    {
        PlayerPrefs.SetInt("sound", sound);
    }

    public void LoadSound()
    {
        if (PlayerPrefs.HasKey("sound"))
        {
            sound = PlayerPrefs.GetInt("sound");

        }
        else
        {
            // Sound defaults to 1 when it was never saved.
            sound = 1;
        }


    }

    public void SaveDayLogin()
    {
        loginTimes += 1;

        PlayerPrefs.SetString("lastDayLoginTime", getNowDateStr());
        PlayerPrefs.SetInt("loginTimes", loginTimes);
    }

    public void LoadDayLogin()
    {
        if (PlayerPrefs.HasKey("lastDayLoginTime"))
        {
            lastDayLoginTime = PlayerPrefs.GetString("lastDayLoginTime");
        }
        else
        {
            lastDayLoginTime = null;
        }
        if (PlayerPrefs.HasKey("loginTimes"))
        {
            loginTimes = PlayerPrefs.GetInt("loginTimes");
        }
        else
        {
            loginTimes = 0;
        }


    }

    public void calaIsNewDay()
    {
        if (lastDayLoginTime != null)
        {
            DateTime last = parseDate(lastDayLoginTime);
            string dayl = last.ToString("yyyyMMdd");
            string now = DateTime.Now.ToString("yyyyMMdd");
            // Each date becomes a yyyyMMdd integer, so any later calendar day gives a difference
            // of at least 1, even across a month or year. A clock set backwards gives a negative
            // difference and false.
            if (Int32.Parse(now) - Int32.Parse(dayl) >= 1)
            {
                isNewDay = true;
            }
            else
            {
                isNewDay = false;
            }

        }
        else
        {
            // No recorded login counts as a new day.
            isNewDay = true;
        }


    }


    public void LoadSave()
    {

        // Defaults on a fresh install: 10 exp, 1000 money, and level 1 for every resource.
        this.exp = LoadPrefsInt("player_exp", 10);
        this.money = LoadPrefsInt("player_money", 1000);
        LevelDict["chest1"] = LoadPrefsInt("chest1", 1);
        LevelDict["chest2"] = LoadPrefsInt("chest2", 1);
        LevelDict["chest3"] = LoadPrefsInt("chest3", 1);
        LevelDict["chest4"] = LoadPrefsInt("chest4", 1);
        LevelDict["rawCoal"] = LoadPrefsInt("rawCoal", 1);
        LevelDict["rawIron"] = LoadPrefsInt("rawIron", 1);
        LevelDict["rawLapis"] = LoadPrefsInt("rawLapis", 1);
        LevelDict["rawGold"] = LoadPrefsInt("rawGold", 1);
        LevelDict["rawJewel"] = LoadPrefsInt("rawJewel", 1);

        // GetFloat returns 0 for a key that was never saved.
        RewardPanelReadyTime1 = PlayerPrefs.GetFloat("RewardPanelReadyTime1");
        RewardPanelReadyTime2 = PlayerPrefs.GetFloat("RewardPanelReadyTime2");
        RewardPanelReadyTime3 = PlayerPrefs.GetFloat("RewardPanelReadyTime3");


        if (PlayerPrefs.HasKey("lastSaveDate"))
        {
            lastSaveDate = PlayerPrefs.GetString("lastSaveDate");
        }
        else
        {
            lastSaveDate = null;
        }

    }

    private static int LoadPrefsInt(string key, int def)
    {
        int g = def;
        if (PlayerPrefs.HasKey(key))
        {
            // The stored text must parse as an Int32. Otherwise Int32.Parse throws and LoadSave
            // stops partway.
            g = Int32.Parse(PlayerPrefs.GetString(key));
        }
        else
        {
            g = def;
        }

        return g;
    }

    public void updateAtk() {

        // Adds to the current value, so each call raises BaseAttack by level again. After one call
        // at level 27, Attack is (1 + 27) × 1 = 28.
        BaseAttack += level;


        Attack = (int)(BaseAttack * atkRate);
    }


    public static string getNowDateStr()
    {
        return formatDateStr(DateTime.Now);

    }
    public static string formatDateStr(DateTime dt)
    {
        // 24-hour local time, the form parseDate expects.
        return dt.ToString("yyyy-MM-dd HH:mm:ss");

    }
    public static DateTime parseDate(string dateStr)
    {

        // Expects the yyyy-MM-dd HH:mm:ss text written by formatDateStr.
        return Convert.ToDateTime(dateStr);
    }

    public void InitLanguage() {

    }
    public void FixLanguage(Text text) {
        // Only language 1 translates. Text not found in languageDict is left as it is.
        if (language == 1) {

            if (languageDict.ContainsKey(text.text)) {
                text.text = languageDict[text.text];
            }
            
        }
    }




}
