/*
 * Runs recurring enemy raids on the kingdom. AutoWaves counts play time outside attacks, and then
 * LoadEnemyWave reads the last saved wave and sizes the new one from its number and the citizen
 * count. It also picks a faction and spawn points and spawns enemies a few at a time. While
 * kingdomUnderAttack is set, BehaviourUpdates ticks each enemy's combat behaviour tree in small
 * batches per frame. EnemyDown removes dead enemies and may drop a chest; when its counter reaches
 * zero, EnemyWaveEnded saves a time-stamped wave record, and AutoWaves checks that time before
 * starting the next wave.
 */
using BehaviorDesigner.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using UnityEngine.UI;
using SQL.Tablas;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Live enemy count: LoadEnemy raises it, EnemyDown lowers it, and reaching 0 ends the wave.
    /// </summary>
    private int enemies;
    public GameObject KingdomUnderAttackAlert;
    public GameObject DamageCanvas;
    public Text enemyFaction;
    public Text enemynumbers;
    /// <summary>
    /// LoadEnemy appends to this list and EnemyDown removes from it; DifficultyController walks it
    /// to kill every enemy when pacific mode is applied.
    /// </summary>
    public List<CitizenStats> EnemyList
    {
        get { return enemyList; }
        set { enemyList = value; }
    }
    private List<CitizenStats> enemyList = new List<CitizenStats>();
    /// <summary>
    /// Kept in step with enemyList: LoadEnemy adds to both and EnemyDown removes from both.
    /// </summary>
    private List<Behavior> citizenCombatBehaviours = new List<Behavior>();
    /// <summary>
    /// Spawn child indexes picked by GetWavePositions for non-undead factions; GetEnemyPosition
    /// draws from them.
    /// </summary>
    private List<int> enemyPositions = new List<int>();
    public bool kingdomUnderAttack;
    public PoolingSystem enemyParticles;
    public PoolingSystem EnemyMarker;
    public PoolingSystem ChestPool;
    public Transform EnemySpawningPoint;
    /// <summary>
    /// Copy of the saved wave record. Its WaveTime gates AutoWaves and its WaveNum sizes the next
    /// wave.
    /// </summary>
    private Wave LastWave = new Wave();
    private int waveNum;
    /// <summary>
    /// Figures for the wave being built, computed by GetWaveReady and written back by SaveWave.
    /// </summary>
    private int waveNumbersScum;
    private int waveNumbersNormal;
    private int waveNumbersElite;
    private int waveFaction;
    private int waveGoldReward;
    private int waveStartPositions;
    /// <summary>
    /// Minutes between waves. DifficultyController rescales this value, and AutoWaves rereads it on
    /// every tick.
    /// </summary>
    public int autowaveInterval_minutes = 5;
    /// <summary>
    /// Holds the same fields as the database wave record; GetLastWave fills it.
    /// </summary>
    public class Wave
    {
        public int Id;
        public int WaveNum;
        public int EnemyNumber { get; set; }
        public int ScumNumber;
        public int NormalNumber;
        public int EliteNumber;
        public int Faction; //0 undead, 1 orcs, 2 humans
        public int GoldReward;
        public int StartPositions;
        public System.DateTime WaveTime;
    }
    /// <summary>
    /// A single WaitForSeconds reused for every 10-second tick, so no new one is allocated per
    /// tick.
    /// </summary>
    private YieldInstruction wait10Seconds = new WaitForSeconds(10);

    /// <summary>
    /// Database wave record shared by GetLastWave, SaveWave and GetWaveReady; GetWaveReady reads
    /// it, so it must have been fetched first.
    /// </summary>
    private SQL.Tablas.EnemyWaves ew;
    /// <summary>
    /// The enemy loaded most recently; LoadEnemy sets it and EnemyStartAttack reads it within the
    /// same call.
    /// </summary>
    CitizenStats cStats = new CitizenStats();
    /// <summary>
    /// Reused as the out target of NavMesh.SamplePosition; its contents are never read.
    /// </summary>
    NavMeshHit h = new NavMeshHit();

    void Start()
    {
        // Replaces any inspector value with the PoolingSystem on this object before waves can
        // start.
        enemyParticles = GetComponent<PoolingSystem>();
        StartCoroutine(AutoWaves());
    }

    public void GetLastWave()
    {
        // Fetches the record again and copies each field into LastWave.
        ew = GameController.Instance.dM.GetEnemyWave();
        LastWave.Id = ew.Id;
        LastWave.EnemyNumber = ew.EnemyNumber;
        LastWave.WaveNum = ew.WaveNum;
        LastWave.ScumNumber = ew.ScumNumber;
        LastWave.NormalNumber = ew.NormalNumber;
        LastWave.EliteNumber = ew.EliteNumber;
        LastWave.Faction = ew.Faction;
        LastWave.GoldReward = ew.GoldReward;
        LastWave.StartPositions = ew.StartPositions;
        LastWave.WaveTime = ew.WaveTime;
    }

    private void SaveWave()
    {
        // Overwrites the record with the wave that just ended. StartPositions is kept from
        // LastWave, and WaveTime is set to now, which restarts the elapsed-time check in
        // AutoWaves.
        ew = GameController.Instance.dM.GetEnemyWave();
        ew.WaveNum = waveNum;
        ew.EnemyNumber = waveNumbersScum + waveNumbersNormal + waveNumbersElite;
        ew.ScumNumber = waveNumbersScum;
        ew.NormalNumber = waveNumbersNormal;
        ew.EliteNumber = waveNumbersElite;
        ew.Faction = waveFaction;
        ew.GoldReward = waveGoldReward;
        ew.StartPositions = LastWave.StartPositions;
        ew.WaveTime = System.DateTime.Now;
        GameController.Instance.dM.UpdateRecord(ew);
        // Reloads LastWave so the new timestamp and wave number take effect at once.
        GetLastWave();
    }

    //This method calls a new enemy wave every X minutes
    IEnumerator AutoWaves()
    {
        float waveinterval = 0;
        // Counts in 10-second ticks and skips ticks spent under attack; at 5 minutes the target is
        // 300 seconds, reached after 30 ticks. The limit is recomputed on each pass, so a
        // difficulty change also shortens a wait already in progress.
        while (waveinterval < (60 * autowaveInterval_minutes))
        {
            yield return wait10Seconds;
            if(!kingdomUnderAttack)
            waveinterval += 10;
        }
        while (kingdomUnderAttack || GameController.Instance.inputControl.GetMenusState() || GameController.Instance.uIC.TutorialActive
            || GameController.Instance.buildingControl.BuildingInPlacement)
        {
            yield return wait10Seconds;//Do not start a new wave if last one is not ended or user is on a screen or on tutorial
        }
        // The wall-clock time since the last saved wave must also exceed the interval. Until
        // GetLastWave has filled LastWave, WaveTime holds the default DateTime, so this check
        // passes.
        if (((System.DateTime.Now - LastWave.WaveTime).TotalMinutes) > autowaveInterval_minutes)
        {
            // Menus are checked again here. The behaviour loop starts either way, and if no wave
            // was loaded it returns after its first delay.
            if (!GameController.Instance.inputControl.GetMenusState())
            {
                LoadEnemyWave();
            }
            StartCoroutine(BehaviourUpdates());
        }
        // Starts a fresh copy of itself instead of looping, so the cycle never ends on its own;
        // DifficultyController stops it with StopAllCoroutines.
        StartCoroutine(AutoWaves());
    }

    //Calls in timed fragments the behavior tree calc for enemies
    IEnumerator BehaviourUpdates()
    {
        float interval = 1.5f;
        yield return new WaitForSeconds(interval);
        // Every 1.5 seconds while the attack lasts, a new batch pass starts without waiting for
        // the previous one to finish.
        while (kingdomUnderAttack)
        {
            yield return new WaitForSeconds(interval);
            StartCoroutine(FragmentedBehaviourCalls());
        }
    }

    //Build wave cue with a max of x calls per frame
    IEnumerator FragmentedBehaviourCalls()
    {
        // At most 5 ticks per frame: 12 behaviours take 5, 5 and 2 over three frames. Count is
        // reread at each step, so enemies removed in between shorten the pass.
        int maxBehaviourOneFrame = 5;
        int i_combat = 0;
        int currentCallsThisFrame = 0;

        if (GameController.Instance.enemyControl.kingdomUnderAttack)
        {
            while (i_combat < citizenCombatBehaviours.Count)
            {
                if (currentCallsThisFrame < maxBehaviourOneFrame)
                {
                    GameController.Instance.behavManager.Tick(citizenCombatBehaviours[i_combat]);
                    currentCallsThisFrame++;
                    i_combat++;
                }
                else
                {
                    yield return null;
                    currentCallsThisFrame = 0;
                }
            }
        }
        yield return null;
    }

    public void LoadEnemyWave()
    {
        // Order matters here. GetLastWave fetches ew and LastWave, which GetWaveReady reads, and
        // GetWavePositions needs the faction that GetWaveReady picks.
        GetLastWave();
        GetWaveReady();
        GetWavePositions();
        // Set before spawning so that AutoWaves stops counting; EnemyWaveEnded clears it.
        kingdomUnderAttack = true;
        StartCoroutine(LoadEnemies());
        string faction = string.Empty;
        Color factioncolor = new Color();
        // A faction outside 0–2 leaves the name empty and the color transparent black.
        switch (waveFaction)
        {
            case 0:
                factioncolor = Color.gray;
                faction = GameController.Instance.textManager.GetTextFromEnum(Text_Enums.UNDEAD).ToUpper();
                break;
            case 1:
                factioncolor = Color.green;
                faction = GameController.Instance.textManager.GetTextFromEnum(Text_Enums.ORCS).ToUpper();
                break;
            case 2:
                factioncolor = Color.white;
                faction = GameController.Instance.textManager.GetTextFromEnum(Text_Enums.HUMANS).ToUpper();
                break;
        }
        enemyFaction.text = faction;
        enemyFaction.color = factioncolor;
        KingdomUnderAttackAlert.SetActive(true);
        // The alert panel hides itself 8 seconds later.
        StartCoroutine(DisableAttackAlertPannel());
        DamageCanvas.SetActive(true);
        GameController.Instance.citizControl.GeneralAlert();
    }

    public void EnemyWaveEnded()
    {
        StopCoroutine(BehaviourUpdates());
        // SaveWave runs before the flag is cleared, so the record already holds the new time when
        // AutoWaves starts counting again.
        SaveWave();
        kingdomUnderAttack = false;
        StartCoroutine(EnemyWaveEndedAdvise());
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,
             "Enemy Wave " + waveNum.ToString());
    }

    IEnumerator EnemyWaveEndedAdvise()
    {
        yield return new WaitForSeconds(3);
        DamageCanvas.SetActive(false);
        GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.ENEMY_WAVE_DEFEATED));
    }

    IEnumerator DisableAttackAlertPannel()
    {
        yield return new WaitForSeconds(8);
        KingdomUnderAttackAlert.SetActive(false);
    }

    //Calculates enemies on wave depending on roundnumbers, faction chosen, number of citizens in kingdom, etc
    void GetWaveReady()
    {
        int citizensinkingdom = GameController.Instance.kingdomControl.NCitizens;
        waveNum = ew.WaveNum + 1;//Calc scum number
        // Integer division throughout. Example: last wave 14 and 40 citizens give 14+1+10 = 25
        // scum, 14/7+40/10 = 6 normal and 14/15+40/20 = 2 elite, then 10+25+30+40 = 105 gold.
        waveNumbersScum = LastWave.WaveNum + 1 + (citizensinkingdom / 4);
        waveNumbersNormal = (LastWave.WaveNum / 7) + (citizensinkingdom / 10);
        waveNumbersElite = (LastWave.WaveNum / 15) + (citizensinkingdom / 20);
        // The integer Range excludes its upper bound, so this gives 0, 1 or 2.
        waveFaction = UnityEngine.Random.Range(0, 3);//0 undead, 1 orcs 2 humans
        waveGoldReward = 10 + waveNumbersScum + (5 * waveNumbersNormal) + (20 * waveNumbersElite);
        waveStartPositions = LastWave.StartPositions;
    }

    //Calculates enemy spawn positions to diversify start points
    void GetWavePositions()
    {
        // Undead leave this list empty, because GetEnemyPosition spreads them over every spawn
        // child.
        enemyPositions.Clear();
        if (waveFaction != 0)
        {
            // Picks 2 or 3 spawn points. Only consecutive picks must differ, so with three
            // children 0, 1, 0 can occur, and a second pick needs at least two children.
            int randomNum = UnityEngine.Random.Range(2, 4);
            for (int i = 0; i < randomNum; i++)
            {
                int randomPosition = UnityEngine.Random.Range(0, EnemySpawningPoint.childCount);
                // Each pick differs from the one before it.
                if(enemyPositions.Count > 0)
                {
                    while(enemyPositions[enemyPositions.Count-1] == randomPosition)
                    {
                        randomPosition = UnityEngine.Random.Range(0, EnemySpawningPoint.childCount);
                    }
                }
                enemyPositions.Add(randomPosition);
            }
        }
    }

    //Calls new enemies frame fragmented
    IEnumerator LoadEnemies()
    {
        // Spawns in bursts of 3 with 0.1-second pauses. The counter carries across tiers, so 4
        // scum followed by 2 normal pause after the 3rd and the 6th enemy.
        int maxEnemiesXFrame = 3;
        int enemiesThisFrame = 0;
        // Waits until the end of the current frame before spawning the first enemy.
        yield return new WaitForEndOfFrame();

        switch (waveFaction)
        {
            case 0://undead
                for (int j = 0; j < waveNumbersScum; j++)
                {
                    LoadEnemy(CitizenKind.Skeleton, 1);
                    enemiesThisFrame++;
                    if(enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                for (int j = 0; j < waveNumbersNormal; j++)
                {
                    LoadEnemy(CitizenKind.SkeletonWarrior, 2);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                for (int j = 0; j < waveNumbersElite; j++)
                {
                    LoadEnemy(CitizenKind.Lich, 3);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                break;
            case 1://orcs
                for (int j = 0; j < waveNumbersScum; j++)
                {
                    LoadEnemy(CitizenKind.OrcFarmer, 1);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                for (int j = 0; j < waveNumbersNormal; j++)
                {
                    LoadEnemy(CitizenKind.OrcSoldier, 2);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                for (int j = 0; j < waveNumbersElite; j++)
                {
                    // Orc elites, like human scum below, are spawned without advancing the
                    // counter, so they all come in the same frame.
                    LoadEnemy(CitizenKind.OrcWarlord, 3);
                }
                break;
            case 2://humans
                for (int j = 0; j < waveNumbersScum; j++)
                {
                    LoadEnemy(CitizenKind.Soldier2, 1);
                }
                for (int j = 0; j < waveNumbersNormal; j++)
                {
                    LoadEnemy(CitizenKind.Soldier3, 2);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                for (int j = 0; j < waveNumbersElite; j++)
                {
                    LoadEnemy(CitizenKind.Knight, 3);
                    enemiesThisFrame++;
                    if (enemiesThisFrame >= maxEnemiesXFrame)
                    {
                        enemiesThisFrame = 0;
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                break;
        }
        // Shows the list size once spawning has finished.
        enemynumbers.text = this.enemyList.Count.ToString();
    }


    //Setup basic enemy stats, combats attitude and combat behaviourtree
    public void LoadEnemy(CitizenKind k,int rank)
    {
        // Base stats come from a fixed row per kind in the data manager's table; kinds without a
        // row use row 0.
        Citizens citizData = GameController.Instance.dM.citizensBaseStats[this.EnemyDBPosition(k)];
        // Spawned at the origin; EnemyStartAttack then moves it to a spawn point.
        GameObject newEnemy = GameController.Instance.citizControl.CitizenPool.InstantiateAPS(k.ToString(), Vector3.zero, Quaternion.Euler(Vector3.zero));
        //Enemy initialization
        cStats = newEnemy.GetComponent<CitizenStats>();
        // Work behaviour is switched off and the combat flags on, so the enemy only fights.
        cStats.workBehavoiur.enabled = false;
        this.cStats.isEnemy = true;
        this.cStats.Id = citizData.Id;
        this.cStats.Name = citizData.Name;
        this.cStats.Race = citizData.Race;
        this.cStats.Kind = citizData.Kind;
        this.cStats.Level = citizData.Level;
        this.cStats.HouseBuilding = citizData.Housebuilding;
        this.cStats.WorkBuilding = citizData.Workbuilding;
        this.cStats.HP = citizData.HP;
        this.cStats.Hunger = citizData.Hunger;
        this.cStats.Happiness = citizData.Happiness;
        this.cStats.Leadership = citizData.Leadership;
        this.cStats.Combat = citizData.Combat;
        this.cStats.Farming = citizData.Farming;
        this.cStats.Gathering = citizData.Gathering;
        this.cStats.Mining = citizData.Mining;
        this.cStats.Fishing = citizData.Fishing;
        this.cStats.Trade = citizData.Trade;
        this.cStats.Craft = citizData.Craft;
        this.cStats.SetMaxHP(citizData.HP);
        this.cStats.sK1Id = citizData.Skill1;
        this.cStats.sK2Id = citizData.Skill2;
        this.cStats.sK3Id = citizData.Skill3;
        this.cStats.sK4Id = citizData.Skill4;
        this.cStats.StartCoroutine("SkillInitialize");
        this.cStats.combatAttitude = true;
        this.cStats.Fighting = true;
        this.cStats.GetCombatTarget();
        cStats.combatBehavoiur.enabled = true;
        // Must be added before EnemyStartAttack, which reads the last element of this list.
        EnemyList.Add(newEnemy.GetComponent<CitizenStats>());
        enemies++;
        EnemyStartAttack(newEnemy);
        citizenCombatBehaviours.Add(cStats.combatBehavoiur);
        // The enemy's alert fires half a second later.
        StartCoroutine(EnemyAlert(this.cStats));
        // The rank bonus is added to Combat after the target is chosen: rank 3 on a base Combat of
        // 30 gives 80, and ranks other than 1–3 add nothing.
        int rankBonus = 0;
        switch (rank) {
            case 1:
                rankBonus = 10;
                break;
            case 2:
                rankBonus = 20;
                break;
            case 3:
                rankBonus = 50;
                break;
        }
        cStats.Combat += rankBonus;
    }

    void EnemyStartAttack(GameObject g)
    {
        // Relies on the enemy just appended and on the shared cStats, so it only holds when called
        // from LoadEnemy.
        Vector3 spawnPoint = GetEnemyPosition(EnemyList[EnemyList.Count - 1]);
        GameController.Instance.citizControl.PlaceEnemy(EnemyList[EnemyList.Count - 1], spawnPoint);
        // The position particles and the tracker marker are pooled objects set to follow the
        // enemy.
        cStats.EnemyPositionParticles = enemyParticles.InstantiateAPS("EnemyParticles", g.transform.position, Quaternion.Euler(Vector3.zero));
        cStats.EnemyPositionParticles.GetComponent<FollowGameObject>().SetObjectToFollow(g);
        GameObject marker = EnemyMarker.InstantiateAPS("EnemyTracker", cStats.transform.position, Quaternion.Euler(Vector3.zero));
        g.GetComponent<CitizenStats>().Marker = marker;
        marker.GetComponent<FollowTarget>().target = g.transform;
    }

    Vector3 GetEnemyPosition(CitizenStats c)
    {
        Vector3 position;
        // Undead spawn at any child point; other factions spawn only at the points from
        // GetWavePositions, which must not be empty.
        if (waveFaction == 0)
            position = EnemySpawningPoint.GetChild(UnityEngine.Random.Range(0, EnemySpawningPoint.childCount)).position;
        else
        {
            position = EnemySpawningPoint.GetChild(enemyPositions[UnityEngine.Random.Range(0, enemyPositions.Count)]).position;
        }
        //If positions is not over a navmesh, search again
        if (NavMesh.SamplePosition(position, out h, 0.05f, NavMesh.AllAreas) == false)
        {
            // Retries with a new random point until one lies within 0.05 units of the NavMesh.
            position = GetEnemyPosition(c);
        }
        return position;
    }

    #region DTBMethods
    /// <summary>
    /// Maps each enemy kind to its row index in citizensBaseStats; unmapped kinds return 0.
    /// </summary>
    int EnemyDBPosition(CitizenKind k)
    {
        switch (k)
        {
            case CitizenKind.Skeleton:
                return 16;
            case CitizenKind.SkeletonWarrior:
                return 17;
            case CitizenKind.OrcFarmer:
                return 20;
            case CitizenKind.OrcSoldier:
                return 24;
            case CitizenKind.OrcWarlord:
                return 25;
            case CitizenKind.Soldier2:
                return 11;
            case CitizenKind.Soldier3:
                return 12;
            case CitizenKind.Knight:
                return 13;
            default:
                return 0;
        }
    }
    #endregion

    IEnumerator EnemyAlert(CitizenStats c)
    {
        yield return new WaitForSeconds(0.5f);
        c.Alert();
    }

    //Enemy death methods
    public void EnemyDown(CitizenStats c)
    {
        // The counter, not EnemyList, decides when the wave ends, so EnemyWaveEnded runs before
        // this enemy leaves the list.
        citizenCombatBehaviours.Remove(c.combatBehavoiur);
        enemies--;
        if (enemies == 0)
        {//Wave beated. Mark wave as finished and reset windows
            EnemyWaveEnded();
        }
        this.EnemyList.Remove(c);
        StartCoroutine(SpawnChestAfterDeath(c));
    }

    /// <summary>
    /// Records the position, then waits until the pooled enemy is deactivated before the drop roll.
    /// Range(0,10) above 9 gives about a 10% chance.
    /// </summary>
    IEnumerator SpawnChestAfterDeath(CitizenStats c)
    {
        // Skips one frame before reading the position, then waits for the pool to deactivate the
        // enemy.
        yield return null;
        Vector3 pos = c.transform.position ;
        while (c.gameObject.activeSelf)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        float chance = UnityEngine.Random.Range(0f, 10f);
        if(chance > 9)
        SpawnChest(pos);
    }

    void SpawnChest(Vector3 spawnpos)
    {
        // Placed half a unit above the death point and turned toward the camera container's x and
        // z at height zero.
        GameObject newChest = ChestPool.InstantiateAPS("LootChest", spawnpos + Vector3.up*0.5f, Quaternion.Euler(Vector3.zero));
        newChest.transform.LookAt(new Vector3(GameController.Instance.CameraContainer.transform.position.x,
            0, GameController.Instance.CameraContainer.transform.position.z));
    }
}
