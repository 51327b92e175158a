/*
 * Loads the saved game and the static game tables from the database when a scene starts, hands
 * them to GameController's controllers, and then loads them into the scene in stages. In other
 * scenes it only decides whether a saved game can be continued. Start picks the path by build
 * index. Index 1 runs SetUpData, which fills the list fields and starts WaitforDBSet. Any other
 * index runs CheckContinueGame, whose isNewGame result later steers SetNewGameWarning. ResetDB
 * rewrites the save tables to starting values, and the small helpers insert, update or delete
 * single records through AccessDb.
 */
using UnityEngine;
using System.Collections;
using SQL.Tablas;
using SimpleSQL;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by SetUpData, ResetDB or CheckContinueGame. GetText reads it, so GetText needs one
    /// of those three to have run first.
    /// </summary>
    AccessDb dbaccess;
    public Kingdom kngdm;
    public List<Playercitizens> clist;
    public List<Playerbuildings> blist;
    public List<PlayerMounts> mlist;
    public List<Citizens> citizensBaseStats;
    public List<Buildings> buildings;
    public List<Objectives> objectives;
    public List<Rewards> rewards;
    public List<KingdomEvents> k_events;
    public EnemyWaves ew;
    public List<Skills> skills;
    public PlayerOptions playerOptions;

    //Paneles GUI
    public GameObject ContinueGameButton;
    public GameObject NewGameWarning;
    public GameObject loadingPannel;


    /// <summary>
    /// Stays false until CheckContinueGame recognises a save at its starting Ids; SetNewGameWarning
    /// reads it to choose between the warning and loading the game.
    /// </summary>
    bool isNewGame;

    private Language lang;

    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1 )
        {
            SetUpData();
        }
        else            
        {
            CheckContinueGame();
        }

    }
    public void SetUpData()
    {
        dbaccess = GameController.Instance.dBAccess;
        // The [0] index takes the first row of each single-row table, so an empty PlayerOptions,
        // Kingdom or EnemyWaves table throws here.
        playerOptions = GameController.Instance.dBAccess.GetTable<PlayerOptions>("PlayerOptions",string.Empty)[0];
        kngdm = GameController.Instance.dBAccess.GetTable<Kingdom>("Kingdom", string.Empty)[0];
        GameController.Instance.kingdomControl.k = kngdm;
        citizensBaseStats = GameController.Instance.dBAccess.GetTable<Citizens>("Citizens", string.Empty);
        buildings = GameController.Instance.dBAccess.GetTable<Buildings>("Buildings", string.Empty);
        // StartMaxBuildingList gets the static building kinds before any player buildings are
        // loaded into the scene.
        GameController.Instance.buildingControl.StartMaxBuildingList(buildings);
        clist = GameController.Instance.dBAccess.GetTable<Playercitizens>("Playercitizens", string.Empty);
        blist = GameController.Instance.dBAccess.GetTable<Playerbuildings>("Playerbuildings", string.Empty);
        mlist = GameController.Instance.dBAccess.GetTable<PlayerMounts>("PlayerMounts", string.Empty);
        objectives = GameController.Instance.dBAccess.GetTable<Objectives>("Objectives", string.Empty);
        rewards = GameController.Instance.dBAccess.GetTable<Rewards>("Rewards", string.Empty);
        k_events = GameController.Instance.dBAccess.GetTable<KingdomEvents>("KingdomEvents", string.Empty);
        ew = GameController.Instance.dBAccess.GetTable<EnemyWaves>("EnemyWaves", string.Empty)[0];
        skills = GameController.Instance.dBAccess.GetTable<Skills>("Skills", string.Empty);

        // The controllers get their data here, before WaitforDBSet asks them to load it.
        GameController.Instance.citizControl.CitizenData = clist;
        GameController.Instance.buildingControl.BuildingData = blist;
        GameController.Instance.mountControl.Db_mounts = mlist;
        GameController.Instance.EventManager.DBEvents = k_events;
        GameController.Instance.gameOptions.Options = playerOptions;
        StartCoroutine(WaitforDBSet());
    }
    public IEnumerator WaitforDBSet()
    {
        // Every wait uses scaled game time except the 3-second realtime wait, so with
        // Time.timeScale at 0 the coroutine stalls at this first wait. At normal speed, buildings
        // load at about 1.5 s, citizens at 4.5 s, options and mounts at 5.5 s and events at 6.5 s.
        yield return new WaitForSeconds(1.5f);
        GameController.Instance.buildingControl.LoadBuildings(blist);
        yield return new WaitForSecondsRealtime(3);
        GameController.Instance.citizControl.LoadCitizens(clist);
        yield return new WaitForSeconds(1f);
        GameController.Instance.gameOptions.LoadPlayerOptions();
        GameController.Instance.mountControl.LoadMounts(mlist);
        yield return new WaitForSeconds(1f);
        GameController.Instance.EventManager.LoadEvents(k_events);

        // The tutorial starts only for a kingdom that still looks fresh. For example, 3 citizens,
        // 2 buildings and 0 defeated enemies pass the check, while a fourth citizen or a third
        // building skips it.
        if (clist.Count < 4 && blist.Count < 3 && GameController.Instance.kingdomControl.DefeatedEnemies == 0)
        {
            GameController.Instance.uIC.ActivateCamTutorial();
        }
       
        GameController.Instance.enemyControl.GetLastWave();
    }

    //Insert & Update data
    public void InsertCitizen(Playercitizens record)
    {
        GameController.Instance.dBAccess.dbManagerUser.Insert(record);
    }
    public void InsertBuilding(Playerbuildings record)
    {
        GameController.Instance.dBAccess.dbManagerUser.Insert(record);
    }
    /// <summary>
    /// In scene index 0 the write goes through the AccessDb component on this GameObject; in other
    /// scenes it goes through GameController's AccessDb.
    /// </summary>
    public void UpdateRecord(object record)
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            GameController.Instance.dBAccess.dbManagerUser.UpdateTable(record);
        }
        else
        {
            GetComponent<AccessDb>().dbManagerUser.UpdateTable(record);
        }
    }

    public void DeleteCitizen(Playercitizens pl)
    {
        GameController.Instance.dBAccess.DeleteCitizen(pl);
    }
    public void DeleteBuilding(Playerbuildings pl)
    {
        GameController.Instance.dBAccess.DeleteBuilding(pl);
    }
    /// <summary>
    /// Fetches the row that holds the highest Id and returns that Id. An empty table matches no
    /// row, so [0] throws. SelectDB gets the unquoted name to pick the database; only the SQL text
    /// uses the quoted one.
    /// </summary>
    public int GetMaxIDCitizen(string table)
    {
        string quotedTable = QuoteIdentifier(table);
        string queryMax = "SELECT * FROM " + quotedTable + " WHERE Id=(SELECT max(Id) FROM "+ quotedTable +")";
        return GameController.Instance.dBAccess.SelectDB(table).Query<Playercitizens>(queryMax)[0].Id;
    }    
    /// <summary>
    /// Runs the same query as GetMaxIDCitizen, but maps the result to Playerbuildings rows.
    /// </summary>
    public int GetMaxIDBuilding(string table)
    {
        string quotedTable = QuoteIdentifier(table);
        string queryMax = "SELECT * FROM " + quotedTable + " WHERE Id=(SELECT max(Id) FROM " + quotedTable + ")";
        return GameController.Instance.dBAccess.SelectDB(table).Query<Playerbuildings>(queryMax)[0].Id;
    }
    /// <summary>
    /// Wraps a table name in double quotes and doubles any quote inside it, so Play"er becomes
    /// "Play""er".
    /// </summary>
    static string QuoteIdentifier(string name)
    {
        return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
    }

    //Reset Database
    public void ResetDB()
    {
        // Analytics
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "New Game");

        // Picks the database access the same way UpdateRecord does: the local AccessDb component
        // in scene index 0, GameController's everywhere else.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            dbaccess = GetComponent<AccessDb>();
        }
        else
        {
            dbaccess = GameController.Instance.dBAccess;
        }
        
        Kingdom k = dbaccess.GetTable<Kingdom>("Kingdom", string.Empty)[0];
        k.Name = "DEFAULT";
        k.Food = 50;
        k.Wood = 100;
        k.Stone = 100;
        k.Iron = 10;
        k.Gold = 60;
        k.Housing = 10;
        k.NCitizens = 2;
        k.Mounts = 0;
        k.Potions = 0;
        k.Beer = 0;
        k.Mushrooms = 0;
        k.CanonBalls = 0;
        k.Deaths = 0;
        k.DefeatedEnemies = 0;
        k.CitizensKilled = 0;
        k.KingdomDate = default(DateTime);

        dbaccess.dbManagerUser.UpdateTable(k);

        List<Playerbuildings> bl = dbaccess.GetTable<Playerbuildings>("Playerbuildings", string.Empty);
        // Keeps the first two building rows, in the order GetTable returns them, and deletes the
        // rest. The kept rows are not changed.
        for (int i = 2; i < bl.Count; i++)
        {
            dbaccess.DeleteBuilding(bl[i]);
        }

        List<Playercitizens> cl = dbaccess.GetTable<Playercitizens>("Playercitizens", string.Empty);
        // Keeps the first three citizen rows and deletes the rest. The local list still holds the
        // deleted entries, but only indices 1 and 2 are used below. At least two rows must exist,
        // or cl[1] throws.
        for (int i = 3; i < cl.Count; i++)
        {
            dbaccess.DeleteCitizen(cl[i]);
        }
     
        // Row 1 gets the King's starting stats; row 0 is left untouched.
        cl[1].Name = "King";
        cl[1].Level = 26;
        cl[1].HP = 100;
        cl[1].MaxHP = 100;
        cl[1].Hunger = 100;
        cl[1].Happiness = 100;
        cl[1].Leadership = 50;
        cl[1].Combat = 50;
        cl[1].Farming = 0;
        cl[1].Gathering = 0;
        cl[1].Mining = 0;
        cl[1].Fishing = 0;
        cl[1].Trade = 10;
        cl[1].Craft = 0;
        cl[1].Workbuilding = 0;
        cl[1].Housebuilding = 0;

        dbaccess.dbManagerUser.UpdateTable(cl[1]);

        bool nullCitizensLastRestore = false;
        // With only two rows, a third citizen is created with the Id after row 1's (Id 2 gives 3).
        // That record is inserted below, while an existing row is updated.
        if (cl.Count < 3)
        {
            nullCitizensLastRestore = true;
            cl.Add(new Playercitizens());
            cl[2].Id = cl[1].Id + 1;
        }
        cl[2].Name = "Sancho";
        cl[2].Race = "Human";
        cl[2].Kind = "Farmer";
        cl[2].Level = 1;
        cl[2].HP = 10;
        cl[2].MaxHP = 10;
        cl[2].Hunger = 100;
        cl[2].Happiness = 100;
        cl[2].Leadership = 0;
        cl[2].Combat = 0;
        cl[2].Farming = 30;
        cl[2].Gathering = 0;
        cl[2].Mining = 0;
        cl[2].Fishing = 0;
        cl[2].Trade = 0;
        cl[2].Craft = 0;
        cl[2].Workbuilding = 0;
        cl[2].Housebuilding = 0;
        cl[2].CombatAttitude = false;
        cl[2].WeaponType = 0;
        cl[2].Skill1 = 5;
        cl[2].Skill2 = 6;
        cl[2].Skill3 = 7;
        cl[2].Skill4 = 8;

        if (nullCitizensLastRestore)
        {
            dbaccess.dbManagerUser.Insert(cl[2]);
        }
        else
        {
            dbaccess.dbManagerUser.UpdateTable(cl[2]);
        }

        List<PlayerMounts> mml = dbaccess.GetTable<PlayerMounts>("PlayerMounts", string.Empty);

        for (int i = 0; i < mml.Count; i++)
        {
            mml[i].Amount = 0;
            dbaccess.dbManagerUser.UpdateTable(mml[i]);
        }

        List<Objectives> ol = dbaccess.GetTable<Objectives>("Objectives", string.Empty);

        // Every objective becomes unfinished and unclaimed again.
        for (int i = 0; i < ol.Count; i++)
        {
            ol[i].Status = false;
            ol[i].ClaimedReward = false;
            dbaccess.dbManagerUser.UpdateTable(ol[i]);
        }
        ew = dbaccess.GetTable<EnemyWaves>("EnemyWaves", string.Empty)[0];
        ew.WaveNum = 0;
        ew.ScumNumber = 0;
        ew.NormalNumber = 0;
        ew.EliteNumber = 0;
        ew.GoldReward = 10;
        ew.Faction = 1;
        ew.StartPositions = 0;

        dbaccess.dbManagerUser.UpdateTable(ew);

        // Options go back to their starting values. Difficulty is stored as the enum member's name
        // text.
        playerOptions = dbaccess.GetTable<PlayerOptions>("PlayerOptions",string.Empty)[0];
        playerOptions.DayNight = false;
        playerOptions.MuteSound = false;
        playerOptions.CameraRotationInversion = 1;
        playerOptions.CameraRotationSpeed = 1;
        playerOptions.CameraSpeed = 1;
        playerOptions.CameraZoom = 30;
        playerOptions.Difficulty = Difficulty.NORMAL.ToString();
        dbaccess.dbManagerUser.UpdateTable(playerOptions);


    }
    /// <summary>
    /// If a save is in progress, only the warning panel is shown. For a new game, the loading panel
    /// appears and SceneController loads MainScene in the background.
    /// </summary>
    public void SetNewGameWarning()
    {
        if (!isNewGame)
        {
           NewGameWarning.SetActive(true);
        }           
        else
        {
            loadingPannel.SetActive(true);
            GetComponent<SceneController>().LoadSceneInBackground("MainScene");
        }
    }
    void CheckContinueGame()
    {
        dbaccess = GetComponent<AccessDb>();
        dbaccess.SelectDB("PlayerOptions").Initialize(false);
        playerOptions = dbaccess.GetTable<PlayerOptions>("PlayerOptions", string.Empty)[0];
        string queryMax = "SELECT * FROM Playercitizens WHERE Id=(SELECT max(Id) FROM Playercitizens)";
        string queryMaxBuild = "SELECT * FROM Playerbuildings WHERE Id=(SELECT max(Id) FROM Playerbuildings)";

        // A save whose newest citizen has Id 2 and newest building has Id 1 counts as new, and the
        // Continue button is hidden. If either table is empty, [0] throws.
        if (dbaccess.SelectDB("Playercitizens").Query<Playercitizens>(queryMax)[0].Id == 2 && dbaccess.SelectDB("Playerbuildings").Query<Playerbuildings>(queryMaxBuild)[0].Id == 1)
        {
            isNewGame = true;
            ContinueGameButton.SetActive(false);
        }
        else if (dbaccess.SelectDB("Playercitizens").Query<Playercitizens>(queryMax)[0].HP > 0)
        {
            isNewGame = false;
            ContinueGameButton.SetActive(true);
        }
    }
    /// <summary>
    /// Re-reads the first EnemyWaves row on every call and stores it in ew as well as returning it.
    /// </summary>
    public EnemyWaves GetEnemyWave()
    {
        ew = GameController.Instance.dBAccess.GetTable<EnemyWaves>("EnemyWaves",string.Empty)[0];
        return ew;
    }
    public Language GetText(string ID)
    {
        // Looks up a text row by Id with a bound parameter and returns the first match; an unknown
        // Id throws on [0]. The lookup uses dbManagerStatic, not the user save database.
        string q = "SELECT * FROM Language WHERE Id=?";
        lang = dbaccess.dbManagerStatic.Query<Language>(q, ID)[0];
        return lang;
    }

}
