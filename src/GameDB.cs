/*
 * Keeps the player's save data (coins, cloud coins, owned cars, purchased scenes, highest level
 * and settings) in an SQLite file under Application.persistentDataPath, through the shared
 * SQLiteDB.Instance. Awake creates the tables with default rows on a new save, then opens one
 * reader per table and moves it onto the first row. Getters read from those cached readers, and
 * most setters write a row by Id and then re-read the table so the getters see the new value.
 * Static events tell listeners about coin totals and sound toggles, and coin, car and scene writes
 * bump a cloud version counter in PlayerPrefs.
 */
using UnityEngine;
using SQLiteDatabase;
using System.Collections.Generic;

public class GameDB : MonoBehaviour
{
    /// <summary>
    /// Raised by ReadInit_Coin with the current total, so it fires in Awake and after every coin
    /// write.
    /// </summary>
    public delegate void OnRefreshCoin(int Coin);
    public static event OnRefreshCoin _OnRefreshCoin;

    /// <summary>
    /// music_sound is 1 for music (Start, _SetMusic) and 0 for sound effects (_SetSFX).
    /// </summary>
    public delegate void OnChangeSoundSetting(int music_sound, bool val);
    public static event OnChangeSoundSetting _OnChangeSoundSetting;

    /// <summary>
    /// Assigned in every Awake, so it points at the GameDB that woke most recently.
    /// </summary>
    public static GameDB instance;
    private SQLiteDB db = SQLiteDB.Instance;
    /// <summary>
    /// Each reader is opened and advanced by its ReadInit_ method; getters read its current row, so
    /// they need that method to have run first.
    /// </summary>
    SQLiteDatabase.DBReader CoinDBReader;
    SQLiteDatabase.DBReader CloudCoinDBReader;
    SQLiteDatabase.DBReader CarDBReader;
    SQLiteDatabase.DBReader LevelDBReader;
    SQLiteDatabase.DBReader LevelDBReader_V2;
    SQLiteDatabase.DBReader SettingDBReader;
    SQLiteDatabase.DBReader PaidSceneDBReader;

    private List<string> car_list;
    private List<string> paid_scene_list;

    /// <summary>
    /// Static copy of the Sfx setting, filled in Start and kept in step by _SetSFX.
    /// </summary>
    public static bool SFX_EN;

    public static bool MissionMode = false;

    void Awake()
    {

        PlayerPrefs.SetInt("DB_V", 1);

        instance = this;

        gameObject.name = "DATABASE";

        Debug.Log("Start DataBase");
        db.DBLocation = Application.persistentDataPath;
        db.DBName = "GAME.db";

        Debug.Log(db.DBLocation);

        // Existing save: settings and levels are read first; ReadInit_Level_V2 migrates from the
        // per-level table and ReadInit_CloudCoin adds its table when a save predates them.
        if (db.Exists)
        {
            ConnectToDB();
            ReadInit_Setting();
            ReadInit_Level_V2();


            ReadInit_CloudCoin();
            ReadInit_Coin();
            ReadInit_Car();
            ReadInit_PaidScenes();

        }
        else
        {
            // New save: all tables are created before any default row is inserted. Cars and paid
            // scenes start with no rows, and the per-level table is not made.
            db.CreateDatabase(db.DBName, true);
            ConnectToDB();
            CreateCoinTable(); CreateCloudCoin(); CreateCarsTable(); CreateSettingTable(); CreatePaidScenes(); CreateLevelTable_V2();
            SetDefaulCloudData(); SetDefaulCointData(); SetDefaultSettingData(); SetDefaultLevel_v2();

            ReadInit_Setting();
            ReadInit_Level_V2();


            ReadInit_CloudCoin();
            ReadInit_Coin();
            ReadInit_Car();
            ReadInit_PaidScenes();

        }

        // The static flag lets only the first GameDB survive scene loads and own disposal; a later
        // one still connects, reads and takes over instance.
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
            kept = true;
        }

    }

    /// <summary>
    /// Only the kept instance disposes the shared SQLiteDB.Instance; a duplicate from a later scene
    /// leaves it open.
    /// </summary>
    void OnDestroy()
    {
        if (kept)
        {
            db.Dispose();
        }
    }

    void OnEnable()
    {
        // Subscribed on enable and removed on disable; removal works because delegates with the
        // same target and method compare equal.
        SQLiteDatabase.SQLiteEventListener.onError += new SQLiteEventListener.OnError(OnError);
    }

    void OnDisable()
    {
        SQLiteDatabase.SQLiteEventListener.onError -= new SQLiteEventListener.OnError(OnError);
    }

    void OnError(string err)
    {
        Debug.Log(err);
    }

    void ConnectToDB()
    {
        db.ConnectToDefaultDatabase(db.DBName, false);
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so listeners that subscribed in their own Awake
    /// get the stored music state, sent with code 1.
    /// </summary>
    void Start()
    {
        SFX_EN = _GetSFX();

        if (_OnChangeSoundSetting != null)
        {
            _OnChangeSoundSetting(1, _GetMusic());
        }
    }

    /// <summary>
    /// Music and Sfx are text columns holding "True" or "False", which _GetSFX and _GetMusic
    /// compare against. The method returns false without creating anything when the file is
    /// missing.
    /// </summary>
    bool CreateSettingTable()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("Setting");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
            newschema.AddField("Music", SQLiteDB.DB_DataType.DB_TEXT, 6);
            newschema.AddField("Sfx", SQLiteDB.DB_DataType.DB_TEXT, 6);
            newschema.AddField("Control", SQLiteDB.DB_DataType.DB_INT, 1);


            Debug.Log("Created Setting DB");

            return db.CreateTable(newschema);
        }

        Debug.Log("No Create");

        return false;
    }

    bool CreateLevelTable_V2()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("levels_V2");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
            newschema.AddField("MaxLevel", SQLiteDB.DB_DataType.DB_INT, 0);

            return db.CreateTable(newschema);

        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Per-level layout with one row and one int column from Level_1 to Level_50; 0 means the level
    /// is not cleared.
    /// </summary>
    bool CreateLevelTable()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("levels");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);

            for (int i = 0; i != 50; i++)
            {
                newschema.AddField("Level_" + (1 + i).ToString(), SQLiteDB.DB_DataType.DB_INT, 0);
            }


            Debug.Log("Created Setting DB");

            return db.CreateTable(newschema);
        }

        return false;
    }

    bool CreateCloudCoin()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("cloud_coin");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
            newschema.AddField("c_coin", SQLiteDB.DB_DataType.DB_INT, 0);

            return db.CreateTable(newschema);
        }

        return false;
    }

    bool CreateCoinTable()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("system_coin");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
            newschema.AddField("coin", SQLiteDB.DB_DataType.DB_INT, 0);

            return db.CreateTable(newschema);
        }

        return false;
    }

    /// <summary>
    /// Here Id gets no extra flags; _PurchaseCar fills it with the number of cars already listed.
    /// </summary>
    bool CreateCarsTable()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("cars");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, false, false);
            newschema.AddField("carname", SQLiteDB.DB_DataType.DB_TEXT, 20);

            return db.CreateTable(newschema);
        }

        return false;
    }

    bool CreatePaidScenes()
    {
        if (db.Exists)
        {
            DBSchema newschema = new DBSchema("paid");

            newschema.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, false, false);
            newschema.AddField("scenename", SQLiteDB.DB_DataType.DB_TEXT, 20);

            Debug.Log("#DB CREATE PAID SYSTEM");

            return db.CreateTable(newschema);
        }

        return false;
    }

    void SetDefaulCloudData()
    {
        List<SQLiteDB.DB_DataPair> CloudCoins = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        CloudCoins.Add(data);

        data.fieldName = "c_coin";
        data.value = "0";
        CloudCoins.Add(data);


        db.Insert("cloud_coin", CloudCoins);
    }

    void SetDefaulCointData()
    {
        List<SQLiteDB.DB_DataPair> SysCoins = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        SysCoins.Add(data);

        data.fieldName = "coin";
        // A new save starts with 65000 coins in row Id 0, the row that _SetCoin updates.
        data.value = "65000";
        SysCoins.Add(data);

        db.Insert("system_coin", SysCoins);
    }

    /// <summary>
    /// Migration from the old table. It starts at 1 and adds one per set flag from Level_1 to
    /// Level_50. For example, with flags 1 to 3 set, MaxLevel becomes 4.
    /// </summary>
    void SetDefaultLevel_To_Update()
    {
        // Fills LevelDBReader from the per-level table, which _GetLevel reads in the loop below.
        ReadInit_Level();

        int CountLevel = 1;

        for (int i = 1, total = 50; i <= total; i++)
        {
            if (_GetLevel(i))
            {
                CountLevel++;
            }
        }

        List<SQLiteDB.DB_DataPair> Levels = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        Levels.Add(data);

        data.fieldName = "MaxLevel";
        data.value = CountLevel.ToString();
        Levels.Add(data);

        db.Insert("levels_V2", Levels);
    }

    /// <summary>
    /// A new save starts with MaxLevel 1 in row Id 0, the row that _OpenLevelCount_V2 updates.
    /// </summary>
    void SetDefaultLevel_v2()
    {
        List<SQLiteDB.DB_DataPair> Levels = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        Levels.Add(data);

        data.fieldName = "MaxLevel";
        data.value = "1";
        Levels.Add(data);

        db.Insert("levels_V2", Levels);
    }


    void SetDefaultLevelData()
    {
        List<SQLiteDB.DB_DataPair> Levels = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        Levels.Add(data);

        for (int i = 0; i != 50; i++)
        {
            data.fieldName = "Level_" + (1 + i).ToString();
            data.value = "0";
            Levels.Add(data);
        }

        db.Insert("levels", Levels);
    }

    void SetDefaultSettingData()
    {
        List<SQLiteDB.DB_DataPair> SettingRow = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;

        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Id";
        data.value = "0";
        SettingRow.Add(data);


        data.fieldName = "Music";
        data.value = "True";
        SettingRow.Add(data);

        data.fieldName = "Sfx";
        data.value = "True";
        SettingRow.Add(data);

        data.fieldName = "Control";
        data.value = "1";
        SettingRow.Add(data);

        db.Insert("Setting", SettingRow);

    }

    /// <summary>
    /// Settings live in a single row; Read moves the reader onto it so _GetSFX, _GetMusic and
    /// _GetControlType can read it.
    /// </summary>
    void ReadInit_Setting()
    {
        SettingDBReader = db.GetAllData("Setting");
        SettingDBReader.Read();
    }

    /// <summary>
    /// Called again by _GetMaxLevel_V2, _OpenLevelCount_V2 and _OpenLevelCount, so the table is
    /// queried afresh each time.
    /// </summary>
    void ReadInit_Level_V2()
    {
        LevelDBReader_V2 = db.GetAllData("levels_V2");

        if (LevelDBReader_V2 != null)
        {
            LevelDBReader_V2.Read();

        }
        else
        {
            // A null reader means the table is absent: it is created, seeded from the per-level
            // flags, and then read by a single recursive call.
            CreateLevelTable_V2();
            SetDefaultLevel_To_Update();
            ReadInit_Level_V2();

        }


        // Runs after both branches, so CurrentMaxLevel always matches the row just read.
        CurrentMaxLevel = LevelDBReader_V2.GetIntValue("MaxLevel");

    }

    void ReadInit_Level()
    {
        LevelDBReader = db.GetAllData("levels");
        LevelDBReader.Read();


    }
    void ReadInit_CloudCoin()
    {
        CloudCoinDBReader = db.GetAllData("cloud_coin");
        if(CloudCoinDBReader!=null)
        {
            CloudCoinDBReader.Read();

        }
        else
        {
            // An old save without the table gets it with its default row, then reads it.
            CreateCloudCoin();
            SetDefaulCloudData();
            CloudCoinDBReader = db.GetAllData("cloud_coin");
            CloudCoinDBReader.Read();
        }
    }

    void ReadInit_Coin()
    {
        // Reads the single coin row and then tells subscribers the new total.
        CoinDBReader = db.GetAllData("system_coin");
        CoinDBReader.Read();

        if (_OnRefreshCoin != null)
        {
            _OnRefreshCoin(_GetCoin());
        }
    }

    public List<string> _GetCarList()
    {
        return car_list;
    }

    /// <summary>
    /// Unlike the single-row tables, every row is read here, in stored order, into a new car_list.
    /// </summary>
    void ReadInit_Car()
    {
        car_list = new List<string>();
        car_list.Clear();

        CarDBReader = db.GetAllData("cars");

        while (CarDBReader.Read())
        {
            car_list.Add(CarDBReader.GetStringValue("carname"));
        }

    }

    /// <summary>
    /// Re-reads on every call and returns a new list each time, so a list kept from an earlier call
    /// will not show later purchases.
    /// </summary>
    public List<string> _GetPaidList()
    {
        ReadInit_PaidScenes();
        return paid_scene_list;
    }

    void ReadInit_PaidScenes()
    {


        paid_scene_list = new List<string>();
        paid_scene_list.Clear();

        PaidSceneDBReader = db.GetAllData("paid");

        // A missing table is created and the list stays empty.
        if (PaidSceneDBReader != null)
        {
            while (PaidSceneDBReader.Read())
            {
                paid_scene_list.Add(PaidSceneDBReader.GetStringValue("scenename"));
            }

        }
        else
        {
            CreatePaidScenes();
        }



    }

    /// <summary>
    /// Merges a list into the paid table: names already stored are only logged, and each new one is
    /// inserted. With cloud valid, three new scenes raise the cloud version by three.
    /// </summary>
    public void _UpdateCloudPurchaseScene(List<string> updateList)
    {

        Debug.Log("DB Update Scene : " + updateList.Count);
        for (int i = 0; i != updateList.Count; i++)
        {
            if (!_isPurchaseScene(updateList[i]))
            {
                _PurchaseScene(updateList[i]);
                Debug.Log("+ Update DB Scene : " + updateList[i]);
            }
            else
            {
                Debug.Log("! Update DB Scene : " + updateList[i]);
            }
        }
    }

    /// <summary>
    /// Re-reads the table, then matches names by ordinal, case-sensitive string equality.
    /// </summary>
    public bool _isPurchaseScene(string scenename)
    {
        ReadInit_PaidScenes();

        for (int i = 0; i != paid_scene_list.Count; i++)
        {
            if (paid_scene_list[i] == scenename)
            {
                return true;
            }
        }


        return false;
    }

    /// <summary>
    /// The new Id is the count in paid_scene_list as of the last read; with two scenes stored, the
    /// row gets Id "2". The list is then re-read and the cloud version bumped.
    /// </summary>
    public void _PurchaseScene(string scenename)
    {
        List<SQLiteDB.DB_DataPair> InputRow = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;

        data = new SQLiteDB.DB_DataPair();
        data.fieldName = "Id";
        data.value = paid_scene_list.Count.ToString();

        InputRow.Add(data);

        data = new SQLiteDB.DB_DataPair();
        data.fieldName = "scenename";
        data.value = scenename;
        InputRow.Add(data);

        db.Insert("paid", InputRow);

        ReadInit_PaidScenes();

        _UpCloudVersion();

    }

    /// <summary>
    /// Reads the cloud_coin reader from its last read; this class never writes c_coin after the
    /// default 0.
    /// </summary>
    public int _GetCloudCoin()
    {

        return CloudCoinDBReader.GetIntValue("c_coin");
    }

    /// <summary>
    /// Reads the same column and reader as _GetCoin.
    /// </summary>
    public int _GetDeviceCoin()
    {

        return CoinDBReader.GetIntValue("coin");
    }

    public int _GetCoin()
    {
        return CoinDBReader.GetIntValue("coin");
    }

    /// <summary>
    /// Reads, adds and writes back through _SetCoin; a negative amount subtracts. For example,
    /// 65000 plus 500 stores 65500.
    /// </summary>
    public void _AddCoin(int coin)
    {
        int nowcoin = _GetCoin();
        nowcoin += coin;
        _SetCoin(nowcoin);
    }

    /// <summary>
    /// Subtracts with no floor, so 100 minus 300 stores -200, then saves through _SetCoin.
    /// </summary>
    public void _PurchaseCoin(int coin)
    {
        int nowcoin = _GetCoin();


        Debug.Log(nowcoin + " - " + coin);

        nowcoin -= coin;
        _SetCoin(nowcoin);

    }

    /// <summary>
    /// Updates row Id 0, re-reads it (which raises _OnRefreshCoin) and bumps the cloud version.
    /// </summary>
    public void _SetCoin(int coin)
    {
        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "coin";
        data.value = coin.ToString();
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = "0";
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("system_coin", UpValue, cond);

        ReadInit_Coin();
        _UpCloudVersion();
    }

    /// <summary>
    /// Same write and re-read as _SetCoin, but it leaves the cloud version unchanged.
    /// </summary>
    public void _SetCloud2Coin(int coin)
    {
        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();


        data.fieldName = "coin";
        data.value = coin.ToString();
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = "0";
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("system_coin", UpValue, cond);

        ReadInit_Coin();

    }


    /// <summary>
    /// Merges cars the same way _UpdateCloudPurchaseScene merges scenes, with one cloud version
    /// bump for each car added.
    /// </summary>
    public void _UpdateCloudCars(List<string> newCarList)
    {
        Debug.Log("DB Update Car: " + newCarList.Count);
        for (int i = 0; i != newCarList.Count; i++)
        {
            if (!_isPurchaseCar(newCarList[i]))
            {
                _PurchaseCar(newCarList[i]);
                Debug.Log("+ Update DB Car : " + newCarList[i]);
            }
            else
            {
                Debug.Log("! Update DB Car : " + newCarList[i]);
            }
        }
    }

    /// <summary>
    /// Re-reads the cars table, then matches names exactly.
    /// </summary>
    public bool _isPurchaseCar(string carname)
    {
        ReadInit_Car();

        for (int i = 0; i != car_list.Count; i++)
        {
            if (car_list[i] == carname)
            {
                return true;
            }
        }

        return false;


    }

    /// <summary>
    /// The new Id is car_list.Count from the last read, so with three cars stored the row gets Id
    /// "3".
    /// </summary>
    public void _PurchaseCar(string carname)
    {
        List<SQLiteDB.DB_DataPair> InputRow = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;

        data = new SQLiteDB.DB_DataPair();
        data.fieldName = "Id";
        data.value = car_list.Count.ToString();

        InputRow.Add(data);

        data = new SQLiteDB.DB_DataPair();
        data.fieldName = "carname";
        data.value = carname;
        InputRow.Add(data);

        db.Insert("cars", InputRow);

        ReadInit_Car();

        _UpCloudVersion();
    }

    /// <summary>
    /// Needs LevelDBReader from ReadInit_Level; any nonzero value counts as cleared.
    /// </summary>
    public bool _GetLevel(int no)
    {
        string FieldName = "Level_" + no.ToString();

        int state = LevelDBReader.GetIntValue(FieldName);

        if (state == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Queries the table afresh instead of using CurrentMaxLevel.
    /// </summary>
    public int _GetMaxLevel_V2()
    {
        ReadInit_Level_V2();

        return LevelDBReader_V2.GetIntValue("MaxLevel");
    }

    /// <summary>
    /// Stores the value as given, even if it is lower; _SetLevel is the caller that only raises it.
    /// </summary>
    public void _OpenLevelCount_V2(int maxLevel)
    {
        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();


        data.fieldName = "MaxLevel";
        data.value = maxLevel.ToString();
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = "0";
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("levels_V2", UpValue, cond);

        ReadInit_Level_V2();
    }

    /// <summary>
    /// Sets Level_1 up to Level_(maxLevel-1) to 1, one update each; maxLevel 4 writes Level_1 to
    /// Level_3, and maxLevel 1 writes nothing.
    /// </summary>
    public void _OpenLevelCount(int maxLevel)
    {

        for (int i = 1; i != maxLevel; i++)
        {

            List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
            SQLiteDB.DB_DataPair data;
            data = new SQLiteDB.DB_DataPair();


            data.fieldName = "Level_" + i.ToString();
            data.value = "1";
            UpValue.Add(data);

            SQLiteDB.DB_ConditionPair cond;

            cond = new SQLiteDB.DB_ConditionPair();
            cond.fieldName = "Id";
            cond.value = "0";
            cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

            db.Update("levels", UpValue, cond);
        }

        ReadInit_Level_V2();
    }

    /// <summary>
    /// Only raises the stored maximum: with max 5, no=7 stores 7, while no=3 leaves 5.
    /// </summary>
    public void _SetLevel(int no)
    {
        int maxLevel = _GetMaxLevel_V2();

        if (no > maxLevel)
        {
            _OpenLevelCount_V2(no);
        }


    }

    public int _GetControlType()
    {

        return SettingDBReader.GetIntValue("Control");
    }

    /// <summary>
    /// The condition uses the Id of the settings row the reader currently holds, which the default
    /// row sets to 0.
    /// </summary>
    public void _SetControlType(int Value)
    {

        int idx = SettingDBReader.GetIntValue("Id");


        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Control";
        data.value = Value.ToString();
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = idx.ToString();
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("Setting", UpValue, cond);

        ReadInit_Setting();



    }

    /// <summary>
    /// Only the exact text "True" reads as enabled; any other value gives false.
    /// </summary>
    public bool _GetSFX()
    {
        string sfx = SettingDBReader.GetStringValue("Sfx");

        if (sfx == "True")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The static flag and listeners are updated before the row is written, then the settings are
    /// re-read.
    /// </summary>
    public void _SetSFX(bool val)
    {
        SFX_EN = val;

        if (_OnChangeSoundSetting != null)
        {
            _OnChangeSoundSetting(0, val);
        }

        int idx = SettingDBReader.GetIntValue("Id");

        string sstr = "False";
        if (val)
        {
            sstr = "True";
        }

        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Sfx";
        data.value = sstr;
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = idx.ToString();
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("Setting", UpValue, cond);

        ReadInit_Setting();

    }


    public bool _GetMusic()
    {
        string sfx = SettingDBReader.GetStringValue("Music");

        if (sfx == "True")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Notifies listeners with code 1 and stores the text; unlike _SetSFX it has no static flag to
    /// update.
    /// </summary>
    public void _SetMusic(bool val)
    {
        if (_OnChangeSoundSetting != null)
        {
            _OnChangeSoundSetting(1, val);
        }

        int idx = SettingDBReader.GetIntValue("Id");

        string sstr = "False";
        if (val)
        {
            sstr = "True";
        }



        List<SQLiteDB.DB_DataPair> UpValue = new List<SQLiteDB.DB_DataPair>();
        SQLiteDB.DB_DataPair data;
        data = new SQLiteDB.DB_DataPair();

        data.fieldName = "Music";
        data.value = sstr;
        UpValue.Add(data);

        //Add Table Id
        SQLiteDB.DB_ConditionPair cond;

        cond = new SQLiteDB.DB_ConditionPair();
        cond.fieldName = "Id";
        cond.value = idx.ToString();
        cond.condition = SQLiteDatabase.SQLiteDB.DB_Condition.DB_COND_EQUALS;

        db.Update("Setting", UpValue, cond);

        ReadInit_Setting();
    }

    /// <summary>
    /// Local cloud version counter kept in PlayerPrefs under C_V, 0 when absent.
    /// </summary>
    public int _GetDeviceCloudVersion()
    {
        return PlayerPrefs.GetInt("C_V", 0);
    }

    /// <summary>
    /// Raises the counter by one only while CloudAPI.CloudValid() holds, for example from 3 to 4.
    /// </summary>
    public void _UpCloudVersion()
    {
        if (CloudAPI.CloudValid())
        {
            int OldVersion = _GetDeviceCloudVersion();
            OldVersion += 1;

            _SetCloudVersion(OldVersion);
        }
    }


    public void _SetCloudVersion(int version)
    {
        PlayerPrefs.SetInt("C_V", version);
    }

    //unity singleton
    static bool created = false;
    /// <summary>
    /// True only on the instance that called DontDestroyOnLoad, so OnDestroy disposes the shared
    /// database once.
    /// </summary>
    bool kept;
    /// <summary>
    /// Mirror of MaxLevel, refreshed by each ReadInit_Level_V2.
    /// </summary>
    public int CurrentMaxLevel = 0;
}
