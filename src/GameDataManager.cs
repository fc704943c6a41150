/*
 * Holds all saved settings and progress in one static _gameData object and copies it to and from
 * PlayerPrefs by reflection. Each public field is stored under its own name: ints, floats and
 * strings as they are, and bools as 1 or 0. Fields of other types are skipped. loadData fills
 * gameParam once, starting from field defaults, and then replaces language with the system value.
 * writeData reads gameParam, so it needs loadData to have run first, while clearData wipes the
 * stored data and drops gameParam.
 */
using UnityEngine;
using System;
using System.Reflection;

public class GameDataManager
{
    private static GameDataManager _instance;
    
    
    /// <summary>
    /// Field defaults serve as first-run values, since loadData keeps the default of any field
    /// whose name has no stored key.
    /// </summary>
    public class _gameData{
        public int resetTime = 0;//刷新金币次数
        public int adsTime = 0;//广告次数
        public int curDis = 0;//当前距离
        public int maxDis = 0;//最远距离
        public int curSuger = 0;//当前糖果数
        public int addSuger = 0;//当前加分糖果数
        public int maxSuger = 0;//最多拿到的糖果数
        public int maxFly = 0;
        public int maxBig = 0;
        public int maxBell = 0;
        
        
        public string name = "Frop Road";
        public string language = "English";
        public int version =  10;
        public bool isMusic = true;
        public bool isSound = true;
        public bool isFirst = true;
        public bool isFirstRestart = true;//是否第一次死亡
        public bool isAccept = true;
        public bool isShowAds = true;
        public string RolerConfig = "1000000000000000000000000000000000000";
        public string curGiftTime = "null";
        public string curTime = "null";
        public bool hasNew = true;
        public int joystickType = 2;

        public int curRoler = 0;//当前皮肤

        public float giftTime =0;//礼包倒计时
        public bool hasNewAchievement = false;//是否有最新成就
        public bool hasNewConfig = false;//是否有最新皮肤

        public int count_1 =0;
        public int count_2 =0;
        public int gift_time =0;
        public bool isChangedJoystickType = true;
        public int curSenceIndex = 1;

        //------(1.0.4)新增-------
        public int coverType = 2;
        /// <summary>
        /// The field name is the storage key, so renaming a field loses its saved value and it
        /// reads back its default.
        /// </summary>
        public string SceneConfig = "10000000000";
        public int GraphicQuality = 2;
    }

    public static _gameData gameParam;

    /// <summary>
    /// Creates the manager on first access. The game data lives in the static gameParam, not in
    /// this instance.
    /// </summary>
    public static GameDataManager Instance
    {
        get{
            if(_instance==null){
                _instance = new GameDataManager();
            }
            return _instance;
        }
    }

    public void writeData()
    {
        // GetFields returns only public fields, so a private field would be neither saved nor
        // loaded.
        foreach (FieldInfo field in typeof(_gameData).GetFields())
        {
            if (field.FieldType.Equals(typeof(int)))
            {
                PlayerPrefs.SetInt(field.Name, (int)field.GetValue(gameParam));
            }
            if (field.FieldType.Equals(typeof(float)))
            {
                PlayerPrefs.SetFloat(field.Name, (float)field.GetValue(gameParam));
            }
            if (field.FieldType.Equals(typeof(string)))
            {
                PlayerPrefs.SetString(field.Name, field.GetValue(gameParam).ToString());
            }
            if (field.FieldType.Equals(typeof(bool)))
            {
                PlayerPrefs.SetInt(field.Name, ((bool)field.GetValue(gameParam))?1:0);
            }
        }
    }

    public void loadData()
    {
        // Returns early once data is loaded, so a second call keeps the values in memory and does
        // not reread PlayerPrefs.
        if (gameParam != null)
        {
            return;
        }

        gameParam = new _gameData();
        foreach (FieldInfo field in typeof(_gameData).GetFields())
        {
            if (PlayerPrefs.HasKey(field.Name))
            {
                if (field.FieldType.Equals(typeof(int)))
                {
                    field.SetValue(gameParam, PlayerPrefs.GetInt(field.Name));
                }
                if (field.FieldType.Equals(typeof(float)))
                {
                    field.SetValue(gameParam, PlayerPrefs.GetFloat(field.Name));
                }
                if (field.FieldType.Equals(typeof(string)))
                {
                    field.SetValue(gameParam, PlayerPrefs.GetString(field.Name));
                }
                if (field.FieldType.Equals(typeof(bool)))
                {
                    // Any nonzero stored int reads back as true.
                    field.SetValue(gameParam, PlayerPrefs.GetInt(field.Name)==0? false:true );
                }
            }
        }

        // The stored language value is always replaced by the system language after loading.
        gameParam.language = MUtils.Instance.getSysLanguage();
    }

    public void clearData()
    {
        // Deletes every PlayerPrefs key, not only those of _gameData, and nulling gameParam lets
        // the next loadData rebuild it from defaults.
        PlayerPrefs.DeleteAll();
        gameParam = null;
    }
}
