/*
 * Manages the player's citizens in a Unity scene: it rolls recruit offers, spawns pooled citizen
 * objects, keeps their stats mirrored in a list of database records, and carries out orders such
 * as moving, going to work, fighting and dying. Citizens come either from saved Playercitizens
 * records (LoadCitizens) or from generated offers (NewCitizen), are copied into pooled
 * CitizenStats components, and flow back through PrepareDataCitizen into citizenData and the
 * database manager. SetCitizenSpawningPoint puts each spawned citizen on the nav mesh and only
 * then registers its behaviour trees, which BehaviourUpdates ticks in frame-sized batches. Most
 * orders act on SelectedCitizen and reach other systems through Singleton<GameController>. Start
 * must run before LoadCitizens, because CitizenList is null until Start creates it.
 */
using BehaviorDesigner.Runtime;
using Norritec.UltimateTextDamage;
using SQL;
using SQL.Tablas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class CitizenController : MonoBehaviour
{
    /// <summary>
    /// Live citizen components. Index 0 is special here: the Manage* loops start at 1, LoadCitizens
    /// selects it, ReviveKingWithGold revives it, and KillSpecificKindCitizen treats position 0 as
    /// "none found".
    /// </summary>
    List<CitizenStats> citizenList;
    /// <summary>
    /// Database records for the citizens, matched to live citizens by Id. LoadCitizens stores the
    /// caller's list itself, so edits here also change that list.
    /// </summary>
    List<Playercitizens> citizenData;

    /// <summary>
    /// The three recruit offers, one for each rank; offer N goes with costs[N-1]. Awake gives them
    /// placeholder components, and NewCitizen results replace them.
    /// </summary>
    CitizenStats newRecruit1;
    CitizenStats newRecruit2;
    CitizenStats newRecruit3;
    /// <summary>
    /// Target of the order, consumable and skill methods. Set it through SelectedCitizen so that
    /// the selection particles follow.
    /// </summary>
    CitizenStats selectedcitizen;

    /// <summary>
    /// Its own position is used by PlaceCitizen and AddSpecificCitizen. Its first child's position,
    /// shifted by a random -4..4 on x and z, is used for loaded and purchased citizens and for
    /// every spawn retry.
    /// </summary>
    public Transform SpawningPoint;
    /// <summary>
    /// Each child is a spare-time destination. SpareDestinationCrowd keeps one counter per child at
    /// the same index, so children and counters must be added together.
    /// </summary>
    public Transform DestinationArray;
    /// <summary>
    /// Number of citizens heading to each DestinationArray child. SelectRandomSpareDestination
    /// rejects a spot once its count passes 9, so a spot holds at most 10.
    /// </summary>
    public List<int> SpareDestinationCrowd;

    public GameObject SelectionParticles;
    public GameObject DestinationParticles;

    /// <summary>
    /// Pools that hand out reusable objects by name. Citizens are fetched by their Kind string, and
    /// markers by the names "CitizenTrackerCombat" and "CitizenTrackerPasive".
    /// </summary>
    public PoolingSystem CitizenPool;
    public PoolingSystem DeathParticles;
    public PoolingSystem EnemyDeathParticles;
    public PoolingSystem CitizenMarkerCombat;
    public PoolingSystem CitizenMarkerPasive;
    public PoolingSystem AttackParticle;
    public int starvingInterval;

    public InputField CitizenNameSetter;
    public Text NameLabel;

    float eatInterval = 60f;

    /// <summary>
    /// Prices of the three offers, at indices 0..2. The list is empty until SetRecruitCosts fills
    /// it; PurchaseCitizen and UpdateRecruitCosts index straight into it, so that call must come
    /// first.
    /// </summary>
    List<int> costs = new List<int>();

    /// <summary>
    /// Scratch component reused by LoadCitizens for each record it loads.
    /// </summary>
    CitizenStats cStats = new CitizenStats();
    CitizenStats newcstats = new CitizenStats();
    CitizenStats tempcitizenstats = new CitizenStats();
    /// <summary>
    /// Scratch reference that CitizenGoToWork overwrites on every call.
    /// </summary>
    BuildingStats bstats = new BuildingStats();

    /// <summary>
    /// Shared out parameter for NavMesh.SamplePosition. Only the call's bool result is used, so
    /// sharing the field between coroutines has no effect on behaviour.
    /// </summary>
    NavMeshHit hit = new NavMeshHit();

    public SkillManager skm;
    /// <summary>
    /// Rebuilt on each CitizenToDestination call before it is handed to the agent.
    /// </summary>
    NavMeshPath path;

    /// <summary>
    /// The three behaviour lists are appended together, one citizen at a time, in
    /// SetCitizenSpawningPoint. The same index therefore belongs to the same citizen in each list,
    /// and FragmentedBehaviourCalls relies on this when it ticks the work and spare lists with one
    /// index.
    /// </summary>
    List<Behavior> citizenWorkBehaviours = new List<Behavior>();
    List<Behavior> citizenSpareBehaviours = new List<Behavior>();
    List<Behavior> citizenCombatBehaviours = new List<Behavior>();

    /// <summary>
    /// Floating damage text manager used by DamageNumbers.
    /// </summary>
    public Norritec.UltimateTextDamage.UltimateTextDamageManager textManager;

    #region Properties
    public List<CitizenStats> CitizenList
    {
        get { return citizenList; }
        set { citizenList = value; }
    }
    public List<Playercitizens> CitizenData
    {
        get { return citizenData; }
        set { citizenData = value; }
    }
    public CitizenStats NewRecruit1
    {
        get { return newRecruit1; }
        set { newRecruit1 = value; }
    }
    public CitizenStats NewRecruit2
    {
        get { return newRecruit2; }
        set { newRecruit2 = value; }
    }
    public CitizenStats NewRecruit3
    {
        get { return newRecruit3; }
        set { newRecruit3 = value; }
    }
    /// <summary>
    /// The setter needs a non-null value. Every set starts another ParticleFollow. Earlier ones
    /// keep running, but they all read the current selection each frame, so they move the particles
    /// to the same place.
    /// </summary>
    public CitizenStats SelectedCitizen
    {
        get
        {
            return selectedcitizen;
        }
        set
        {
            selectedcitizen = value;
            if (!value.Working)
            {
                // Puts the particles four units above the citizen straight away, since
                // ParticleFollow waits 0.4 s before its first update.
                SelectionParticles.transform.position = value.transform.position + Vector3.up * 4;
                SelectionParticles.SetActive(true);
                StartCoroutine(ParticleFollow());
            }
            else
            {
                SelectionParticles.SetActive(false);
            }
        }
    }

    public float EatInterval
    {
        get
        {
            return eatInterval;
        }

        set
        {
            eatInterval = value;
        }
    }
    #endregion

    /// <summary>
    /// Adds three CitizenStats to this object so the offer references are not null in the six
    /// seconds before RandomPeople replaces them.
    /// </summary>
    void Awake()
    {
        newRecruit1 = gameObject.AddComponent<CitizenStats>();
        newRecruit2 = gameObject.AddComponent<CitizenStats>();
        newRecruit3 = gameObject.AddComponent<CitizenStats>();
    }

    /// <summary>
    /// Creates the lists that LoadCitizens and the spawn methods fill, starts the recruit timers
    /// and the behaviour ticker, and sizes the crowd counters to the destinations that already
    /// exist.
    /// </summary>
    void Start()
    {
        skm = GetComponent<SkillManager>();

        CitizenList = new List<CitizenStats>();
        citizenData = new List<Playercitizens>();

        StartCoroutine(RandomPeople());
        StartCoroutine(IntervalChangeRandomPeople());

        PrepareSpareDestination();

        StartCoroutine(BehaviourUpdates());
    }

    /// <summary>
    /// Waits five seconds, then launches a batch every 1.5 s under attack and every 10 s
    /// otherwise. SetCitizenSpawningPoint adds each citizen's behaviours when its spawn finishes.
    /// Batches are started, not awaited, so a slow batch can overlap the next one.
    /// </summary>
    IEnumerator BehaviourUpdates()
    {
        float interval = 1;
        yield return new WaitForSeconds(5f);
        while (true)
        {
            // Attack state is checked before each wait, so switching between 1.5 s and 10 s takes
            // effect on the next cycle.
            if (Singleton<GameController>.Instance.enemyControl.kingdomUnderAttack)
            {
                interval = 1.5f;
            }
            else
            {
                interval = 10;
            }
            yield return new WaitForSeconds(interval);
            StartCoroutine(FragmentedBehaviourCalls());
            
        }
    }

    /// <summary>
    /// Ticks citizen behaviours in slices of at most five per frame so a large population does not
    /// stall one frame; the loop yields a frame whenever the slice is full.
    /// </summary>
    IEnumerator FragmentedBehaviourCalls()
    {
        int maxBehaviourOneFrame = 5;
        int i_Work = 0;
        int i_combat = 0;
        int currentCallsThisFrame = 0;
        // The mode is chosen once per batch. A batch that has started keeps ticking the same lists
        // even if the attack state changes while it runs.
        if (Singleton<GameController>.Instance.enemyControl.kingdomUnderAttack)
        {
            // Count is read again on each pass, so citizens that CitizenDie removes during a batch
            // shorten the loop instead of being ticked.
            while (i_combat < citizenCombatBehaviours.Count)
            {
                if (currentCallsThisFrame < maxBehaviourOneFrame)
                {
                    Singleton<GameController>.Instance.behavManager.Tick(citizenCombatBehaviours[i_combat]);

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
        else
        {
            // Each step ticks two trees but counts as one call, so work mode ticks up to ten trees
            // per frame. With 12 citizens the steps run 5, 5 and 2 over three frames.
            while (i_Work < citizenWorkBehaviours.Count)
            {
                if (currentCallsThisFrame < maxBehaviourOneFrame)
                {
                    Singleton<GameController>.Instance.behavManager.Tick(citizenWorkBehaviours[i_Work]);
                    // The spare list is read with the work index, which relies on both lists
                    // having the same length and order.
                    Singleton<GameController>.Instance.behavManager.Tick(citizenSpareBehaviours[i_Work]);
                    currentCallsThisFrame++;
                    i_Work++;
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




    /// <summary>
    /// Uses real time, so the first offers appear after six unscaled seconds even if the game is
    /// paused. Costs are not computed here.
    /// </summary>
    public IEnumerator RandomPeople()
    {
        yield return new WaitForSecondsRealtime(6f);//Initial stabilization

        NewRecruit1 = NewCitizen(RandomKind(), 1, false);
        NewRecruit2 = NewCitizen(RandomKind(), 2, false);
        NewRecruit3 = NewCitizen(RandomKind(), 3, false);

        Singleton<GameController>.Instance.uIC.LoadRecruitRank(1);
    }
    /// <summary>
    /// Menus are only checked before the 180 s wait. Opening a menu during the wait does not delay
    /// the re-roll, and while menus stay open the loop checks again every 10 s.
    /// </summary>
    public IEnumerator IntervalChangeRandomPeople()
    {
        while (true)
        {
            while (Singleton<GameController>.Instance.inputControl.GetMenusState())
            {
                yield return new WaitForSecondsRealtime(10f); //Wait a reasonable amount of time if the menus are open
            }
            yield return new WaitForSecondsRealtime(180f);

            NewRecruit1 = NewCitizen(RandomKind(), 1, false);
            NewRecruit2 = NewCitizen(RandomKind(), 2, false);
            NewRecruit3 = NewCitizen(RandomKind(), 3, false);
            // Writes full stat sums into costs, without the one-third reduction applied in
            // SetRecruitCosts, and needs costs to hold three entries already.
            UpdateRecruitCosts();
            Singleton<GameController>.Instance.uIC.LoadRecruitRank(1); //Forced update
        }
    }
    /// <summary>
    /// Re-rolls all three offers for 10 gold. Gold must be strictly above 10, so exactly 10 only
    /// shows the no-gold notice. The gold is spent after the new offers and costs are in place.
    /// </summary>
    public void NewRecruits()
    {
        if (Singleton<GameController>.Instance.kingdomControl.Gold > 10)
        {
            NewRecruit1 = NewCitizen(RandomKind(), 1, false);
            NewRecruit2 = NewCitizen(RandomKind(), 2, false);
            NewRecruit3 = NewCitizen(RandomKind(), 3, false);
            UpdateRecruitCosts();
           
            Singleton<GameController>.Instance.uIC.ReloadRecruitmenRanks();
            Singleton<GameController>.Instance.uIC.LoadNewRecruitmentCosts();
            Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Gold, 10, true);
        }
        else
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_NO_GOLD));
        }
        
    }

    /// <summary>
    /// Spawns one pooled object per saved record and copies the record into it. Records with Id 0
    /// are not spawned but stay in citizenData.
    /// </summary>
    public void LoadCitizens(List<Playercitizens> listCitizen)
    {
        this.citizenData = listCitizen;
        int o = 0;
        foreach (var citizen in listCitizen)
        {
            if (citizen.Id != 0)
            {
                // The pool is keyed by the Kind string. The object is made at the origin and moved
                // by SetCitizenSpawningPoint later.
                GameObject citizenObject = CitizenPool.InstantiateAPS(citizen.Kind, Vector3.zero, Quaternion.Euler(Vector3.zero));

                cStats = citizenObject.GetComponent<CitizenStats>();

                //Load Stats
                cStats.Id = citizen.Id;
                cStats.Name = citizen.Name;
                cStats.Race = citizen.Race;
                cStats.Kind = citizen.Kind;
                cStats.Level = citizen.Level;
                cStats.HouseBuilding = citizen.Housebuilding;
                cStats.WorkBuilding = citizen.Workbuilding;

                cStats.HP = citizen.HP;
                cStats.Hunger = citizen.Hunger;
                cStats.Happiness = citizen.Happiness;
                cStats.Leadership = citizen.Leadership;
                cStats.Combat = citizen.Combat;
                cStats.Farming = citizen.Farming;
                cStats.Gathering = citizen.Gathering;
                cStats.Mining = citizen.Mining;
                cStats.Fishing = citizen.Fishing;
                cStats.Trade = citizen.Trade;
                cStats.Craft = citizen.Craft;

                // Max HP is set from the stored value after HP, so the saved current HP and
                // maximum are each restored unchanged.
                cStats.SetMaxHP(citizen.MaxHP);
                cStats.combatAttitude = citizen.CombatAttitude;
                cStats.WeaponType = citizen.WeaponType;

                cStats.sK1Id = citizen.Skill1;
                cStats.sK2Id = citizen.Skill2;
                cStats.sK3Id = citizen.Skill3;
                cStats.sK4Id = citizen.Skill4;
                // The skill ids are assigned before SkillInitialize is started by name, so the
                // coroutine can find them.
                cStats.StartCoroutine("SkillInitialize");

                CitizenList.Add(citizenObject.GetComponent<CitizenStats>());


                // A random point around the spawn child. For a child at (10,0,5) with draws 2 and
                // -3, the target is (12,0,2). Behaviours are registered only after the placement
                // coroutine finishes.
                StartCoroutine(SetCitizenSpawningPoint(cStats, SpawningPoint.GetChild(0).position + Vector3.right * UnityEngine.Random.Range(-4f, 4f) + Vector3.forward * UnityEngine.Random.Range(-4f, 4f)));
                
            }
            o++;
        }
        // Needs at least one record with a non-zero Id, or indexing CitizenList[0] throws. The
        // particles turned on by the setter are hidden right away.
        SelectedCitizen = CitizenList[0];
        SelectionParticles.SetActive(false);
    }
    /// <summary>
    /// Linear search that returns the first citizen with that Id, or null when none matches.
    /// </summary>
    public CitizenStats GetCitizenById(int citizenid)
    {
        for (int i = 0; i < CitizenList.Count; i++)
        {
            if (citizenid == CitizenList[i].Id) return CitizenList[i];
        }

        return null;
    }

    /// <summary>
    /// Stored skills and HP are the current values minus the bonuses added to them (Combat_Bonus is
    /// kept apart from Combat), so temporary bonuses are never written to the database. It also
    /// replaces any cached entry with the same Id, so callers get the cache updated as a side effect.
    /// </summary>
    public Playercitizens PrepareDataCitizen(CitizenStats c)
    {
        Playercitizens data = new Playercitizens();

        data.Id = c.Id;
        data.Name = c.Name;
        data.Kind = c.Kind;
        data.Level = c.Level;
        data.Race = c.Race;
        data.Housebuilding = c.HouseBuilding;
        data.Workbuilding = c.WorkBuilding;
        // Subtracts the bonus here as well. For example, HP 120 with HP_Bonus 20 is stored as 100.
        data.HP = c.HP - c.HP_Bonus;
        data.Hunger = c.Hunger;
        data.Happiness = c.Happiness;
        data.Leadership = c.Leadership - c.Leadership_Bonus;
        data.Combat = c.Combat;
        data.Farming = c.Farming - c.Farming_Bonus;
        data.Fishing = c.Fishing - c.Fishing_Bonus;
        data.Gathering = c.Gathering - c.Gathering_Bonus;
        data.Mining = c.Mining - c.Mining_Bonus;
        data.Trade = c.Trade - c.Trading_Bonus;
        data.Craft = c.Craft - c.Crafting_Bonus;
        data.WeaponType = c.WeaponType;
        data.CombatAttitude = c.combatAttitude;

        // The maximum is stored without the HP bonus, so a citizen with max 150 and bonus 30 saves
        // 120.
        data.MaxHP = c.GetMaxHP() - c.HP_Bonus;

        data.Skill1 = c.sK1Id;
        data.Skill2 = c.sK2Id;
        data.Skill3 = c.sK3Id;
        data.Skill4 = c.sK4Id;

        // Only replaces existing entries and never adds one; AddCitizenInfo is the method that
        // appends.
        for (int i = 0; i < citizenData.Count; i++)
        {
            if (citizenData[i].Id == c.Id)
            {
                citizenData[i] = data;
            }
        }
        return data;
    }
    /// <summary>
    /// Inserts a database row only. Unlike AddCitizenInfo, it does not add an entry to citizenData.
    /// </summary>
    public void NewCitizenDB(CitizenStats c)
    {
        Singleton<GameController>.Instance.dM.InsertCitizen(PrepareDataCitizen(c));
    }

    public void UpdateCitizenDB(Playercitizens pl)
    {
        Singleton<GameController>.Instance.dM.UpdateRecord(pl);
    }
    /// <summary>
    /// Saves only citizens with a positive Id and a name other than the empty string, and only if
    /// citizenData already holds an entry with that Id. Otherwise nothing is written.
    /// </summary>
    public void UpdateCitizenInfo(CitizenStats stats)
    {
        if (stats.Id > 0 && stats.Name != string.Empty)
        {
            for (int i = 0; i < citizenData.Count; i++)
            {
                if (citizenData[i].Id == stats.Id)
                {
                    // PrepareDataCitizen has already replaced this entry in its own loop; the
                    // assignment stores the same object again.
                    citizenData[i] = PrepareDataCitizen(stats);
                    UpdateCitizenDB(citizenData[i]);
                }
            }
        }
    }
    /// <summary>
    /// Appends without checking for an existing entry with the same Id, then inserts the row.
    /// Calling it twice for one citizen leaves two cache entries.
    /// </summary>
    public void AddCitizenInfo(CitizenStats stats)
    {
        Playercitizens pc = new Playercitizens();
        pc = PrepareDataCitizen(stats);

        citizenData.Add(pc);

        Singleton<GameController>.Instance.dM.InsertCitizen(pc);
    }
    /// <summary>
    /// Copies one field as it stands. Unlike PrepareDataCitizen, bonuses are not subtracted:
    /// Farming 30 with Farming_Bonus 5 is saved as 30. Fields that are not listed, such as HP or
    /// Hunger, leave the record unchanged, but the record is still written.
    /// </summary>
    public void UpdateCitizenField(CitizenStats stats, CitizenField f)
    {
        for (int i = 0; i < citizenData.Count; i++)
        {
            if (citizenData[i].Id == stats.Id)
            {
                switch (f)
                {
                    case CitizenField.Name:
                        citizenData[i].Name = stats.Name;
                        break;
                    case CitizenField.Race:
                        citizenData[i].Race = stats.Race;
                        break;
                    case CitizenField.Kind:
                        citizenData[i].Kind = stats.Kind;
                        break;
                    case CitizenField.Level:
                        citizenData[i].Level = stats.Level;
                        break;
                    case CitizenField.Housebuilding:
                        citizenData[i].Housebuilding = stats.HouseBuilding;
                        break;
                    case CitizenField.Workbuilding:
                        citizenData[i].Workbuilding = stats.WorkBuilding;
                        break;
                    case CitizenField.Leadership:
                        citizenData[i].Leadership = stats.Leadership;
                        break;
                    case CitizenField.Combat:
                        citizenData[i].Combat = stats.Combat;
                        break;
                    case CitizenField.Farming:
                        citizenData[i].Farming = stats.Farming;
                        break;
                    case CitizenField.Gathering:
                        citizenData[i].Gathering = stats.Gathering;
                        break;
                    case CitizenField.Mining:
                        citizenData[i].Mining = stats.Mining;
                        break;
                    case CitizenField.Fishing:
                        citizenData[i].Fishing = stats.Fishing;
                        break;
                    case CitizenField.Trade:
                        citizenData[i].Trade = stats.Trade;
                        break;
                    case CitizenField.Craft:
                        citizenData[i].Craft = stats.Craft;
                        break;
                }
                UpdateCitizenDB(citizenData[i]);
            }
        }
    }
    /// <summary>
    /// Deletes the database row only. The cache entry and the live citizen stay in place.
    /// </summary>
    public void DeletePlayerCitizen(int id)
    {
        for (int i = 0; i < citizenData.Count; i++)
        {
            if (citizenData[i].Id == id)
            {
                Singleton<GameController>.Instance.dM.DeleteCitizen(citizenData[i]);
            }
        }
    }
    /// <summary>
    /// Builds an offer or event citizen from the base-stat table and adds rank bonuses. The
    /// returned component is not attached to any spawned object; callers copy it with
    /// AddInfoToCitizenstats.
    /// </summary>
    public CitizenStats NewCitizen(CitizenKind kind, int rank, bool eventcitizen)
    {
        if (!eventcitizen)
        {
            // Farmer and FemaleFarmer are always available and RandomKind can draw them, so the
            // loop ends once it hits an available kind. Event citizens keep the kind they were
            // given.
            while (!CheckCitizenKindAvailability(kind))
            {
                kind = RandomKind();
            }
        }


        CitizenStats c = new CitizenStats();

        for (int i = 0; i < Singleton<GameController>.Instance.dM.citizensBaseStats.Count; i++)
        {
            // Matches the kind by its string name. If no row matches, the citizen keeps default
            // stats; if several match, the last one wins.
            if (Singleton<GameController>.Instance.dM.citizensBaseStats[i].Kind == kind.ToString())
            {
                Citizens citi;
                citi = Singleton<GameController>.Instance.dM.citizensBaseStats[i];

                // Each call uses the current database maximum plus one. Offers rolled back to back
                // therefore share an Id, which is why PurchaseCitizen draws the Id again.
                c.Id = Singleton<GameController>.Instance.dM.GetMaxIDCitizen("Playercitizens") + 1;
                c.Name = GetRandomName(kind);
                c.Level = citi.Level;
                c.Race = citi.Race;
                c.Kind = citi.Kind;

                c.HP = citi.HP;
                c.Hunger = citi.Hunger;
                c.Happiness = citi.Happiness;
                c.Leadership = citi.Leadership;
                c.Combat = citi.Combat;
                c.Farming = citi.Farming;
                c.Fishing = citi.Fishing;
                c.Gathering = citi.Gathering;
                c.Mining = citi.Mining;
                c.Trade = citi.Trade;
                c.Craft = citi.Craft;

                c.WeaponType = citi.WeaponType;
                // The maximum is set from base HP before the rank bonus. A later
                // AddInfoToCitizenstats resets it to the boosted HP.
                c.SetMaxHP(citi.HP);
                c.sK1Id = citi.Skill1;
                c.sK2Id = citi.Skill2;
                c.sK3Id = citi.Skill3;
                c.sK4Id = citi.Skill4;
            }
        }

        // Rank 1 gets no bonus. Rank 2 multiplies by 2, and rank 3 is changed to a multiplier of
        // 5. Random.Range on ints excludes its upper bound.
        if (rank > 1)
        {
            if (rank == 3)
            {
                rank = 5;
            }
            switch (kind)
            {
                case CitizenKind.Soldier:
                case CitizenKind.Soldier2:
                case CitizenKind.Soldier3:
                    // For a rank-3 Soldier (multiplier 5), HP gains Range(6,15)*5, which is 30 to
                    // 70.
                    c.HP += UnityEngine.Random.Range(1 + rank, 10 + rank) * rank;
                    c.Leadership += UnityEngine.Random.Range(1 + rank, 3 + rank) * rank;
                    c.Combat += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Farmer:
                case CitizenKind.FemaleFarmer:
                    c.HP += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Farming += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    c.Gathering += UnityEngine.Random.Range(1 + rank, 3 + rank) * rank;
                    break;
                case CitizenKind.Fisherman:
                    // The Fisherman HP roll has no rank offset: Range(1,5) is 1 to 4, times the
                    // multiplier.
                    c.HP += UnityEngine.Random.Range(1, 5) * rank;
                    c.Fishing += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Woodcutter:
                    c.HP += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Gathering += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Miner:
                    c.HP += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Mining += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Merchant:
                case CitizenKind.FemaleMerchant:
                    c.HP += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Trade += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Blacksmith:
                    c.HP += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Mining += UnityEngine.Random.Range(1 + rank, 6 + rank) * rank;
                    break;
                case CitizenKind.Captain:
                case CitizenKind.Paladin:
                    c.HP += UnityEngine.Random.Range(1 + rank, 10 + rank) * rank;
                    c.Leadership += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Combat += UnityEngine.Random.Range(1 + rank, 10 + rank) * rank;
                    break;
                case CitizenKind.Knight:
                    c.HP += UnityEngine.Random.Range(1 + rank, 10 + rank) * rank;
                    c.Leadership += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
                    c.Combat += UnityEngine.Random.Range(1 + rank, 10 + rank) * rank;
                    break;
            }
            // Every kind gets this Level bonus, including kinds with no case above such as
            // Bartender or Wizard. At multiplier 2 it adds Range(3,7)*2, which is 6 to 12.
            c.Level += UnityEngine.Random.Range(1 + rank, 5 + rank) * rank;
        }
        return c;
    }

    /// <summary>
    /// Draws 2 to 22, so each of the 21 listed kinds is equally likely. King is never returned, and
    /// neither are kinds without a case, such as Soldier2 or Lich.
    /// </summary>
    public CitizenKind RandomKind()
    {
        CitizenKind kind = CitizenKind.King;
        switch (UnityEngine.Random.Range(2, 23))
        {
            case 2:
                kind = CitizenKind.Soldier;
                break;
            case 3:
                kind = CitizenKind.Farmer;
                break;
            case 4:
                kind = CitizenKind.Fisherman;
                break;
            case 5:
                kind = CitizenKind.Woodcutter;
                break;
            case 6:
                kind = CitizenKind.Miner;
                break;
            case 7:
                kind = CitizenKind.Merchant;
                break;
            case 8:
                kind = CitizenKind.Blacksmith;
                break;
            case 9:
                kind = CitizenKind.Bartender;
                break;
            case 10:
                kind = CitizenKind.Captain;
                break;
            case 11:
                kind = CitizenKind.Paladin;
                break;
            case 12:
                kind = CitizenKind.FemaleFarmer;
                break;
            case 13:
                kind = CitizenKind.FemaleMerchant;
                break;
            case 14:
                kind = CitizenKind.Jester;
                break;
            case 15:
                kind = CitizenKind.Knight;
                break;
            case 16:
                kind = CitizenKind.PrisionGuard;
                break;
            case 17:
                kind = CitizenKind.Ranger;
                break;
            case 18:
                kind = CitizenKind.Skeleton;
                break;
            case 19:
                kind = CitizenKind.SkeletonWarrior;
                break;
            case 20:
                kind = CitizenKind.OrcFarmer;
                break;
            case 21:
                kind = CitizenKind.FemaleOrc;
                break;
            case 22:
                kind = CitizenKind.Wizard;
                break;
        }
        return kind;
    }

    /// <summary>
    /// Builds a localisation key and looks it up. Male kinds draw numbers 1 to 44 and female kinds
    /// 45 to 79, so a draw of 7 gives "CITIZEN_NAME_7". Kinds in neither group, such as King, keep
    /// the default name.
    /// </summary>
    public string GetRandomName(CitizenKind k)
    {
        string name = "Alex";

        switch (k)
        {
            case CitizenKind.Knight:
            case CitizenKind.Captain:
            case CitizenKind.Paladin:
            case CitizenKind.Soldier:
            case CitizenKind.Soldier2:
            case CitizenKind.Soldier3:
            case CitizenKind.Ranger:
            case CitizenKind.Farmer:
            case CitizenKind.Woodcutter:
            case CitizenKind.Miner:
            case CitizenKind.Fisherman:
            case CitizenKind.Merchant:
            case CitizenKind.Blacksmith:
            case CitizenKind.OrcFarmer:
            case CitizenKind.Wizard:
            case CitizenKind.PrisionGuard:
            case CitizenKind.Jester:
            case CitizenKind.Bartender:
            case CitizenKind.Skeleton:
            case CitizenKind.SkeletonWarrior:
            case CitizenKind.Lich:
            case CitizenKind.OrcWarlord:
            case CitizenKind.OrcSoldier:
            case CitizenKind.Gladiator:
            case CitizenKind.Thief:
            case CitizenKind.Doctor:
                string maleNameKey = "CITIZEN_NAME_" + UnityEngine.Random.Range(1, 45).ToString();
                name = Singleton<GameController>.Instance.textManager.GetTextFromString(maleNameKey);
                break;
            case CitizenKind.FemaleOrc:
            case CitizenKind.FemaleFarmer:
            case CitizenKind.FemaleMerchant:
                string femaleNameKey = "CITIZEN_NAME_" + UnityEngine.Random.Range(45, 80);
                name = Singleton<GameController>.Instance.textManager.GetTextFromString(femaleNameKey);
                break;
        }
        return name;
    }

    /// <summary>
    /// King and the orc, undead and other late kinds are always refused. Farmers are always
    /// allowed. Other kinds need the matching building requirement. Kinds with no case, such as
    /// Soldier2 and Soldier3, fall through to false.
    /// </summary>
    bool CheckCitizenKindAvailability(CitizenKind kind)
    {
        //Unavailable kinds
        switch (kind)
        {
            case CitizenKind.King:
                return false;
            //Available By default
            case CitizenKind.Farmer:
            case CitizenKind.FemaleFarmer:
                return true;
            //Requirements
            case CitizenKind.Woodcutter:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Sawmill,0)) return true;
                break;
            case CitizenKind.Miner:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Mine,0)) return true;
                break;
            case CitizenKind.Fisherman:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Dock,0)) return true;
                break;
            case CitizenKind.Blacksmith:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Forge,0)) return true;
                break;
            case CitizenKind.Captain:
            case CitizenKind.Paladin:
            case CitizenKind.Soldier:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Barracks, 0)) return true;
                break;
            case CitizenKind.Ranger:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_TrainingField,0)) return true;
                break;
            case CitizenKind.Knight:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Tournament,0)) return true;
                break;
            case CitizenKind.Merchant:
            case CitizenKind.FemaleMerchant:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Market, 0)) return true;
                break;
            case CitizenKind.PrisionGuard:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Prision,0)) return true;
                break;
            case CitizenKind.Wizard:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_WizardTower,0)) return true;
                break;
            case CitizenKind.Jester:
            case CitizenKind.Bartender:
                if (Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Building_Inn,0)) return true;
                break;
            case CitizenKind.OrcFarmer:
            case CitizenKind.FemaleOrc:
            case CitizenKind.Skeleton:
            case CitizenKind.SkeletonWarrior:
            case CitizenKind.Lich:
            case CitizenKind.OrcWarlord:
            case CitizenKind.OrcSoldier:
            case CitizenKind.Gladiator:
            case CitizenKind.Thief:
            case CitizenKind.Doctor:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Renames the selected citizen from the input field and saves the change. An empty name is not
    /// saved, because of the guard in UpdateCitizenInfo.
    /// </summary>
    public void GetCitizenInput()
    {
        SelectedCitizen.Name = CitizenNameSetter.text;
        NameLabel.text = CitizenNameSetter.text;
        UpdateCitizenInfo(SelectedCitizen);
    }

    /// <summary>
    /// Buys the offer at the given rank when housing is above zero. A rank outside 1..3 leaves cost
    /// 0 and kind King.
    /// </summary>
    public void PurchaseCitizen(int rank)
    {
        if (Singleton<GameController>.Instance.kingdomControl.Housing > 0)
        {
            CitizenKind kind = CitizenKind.King;
            int cost = 0;
            switch (rank)
            {
                case 1:
                    cost = costs[0];
                    // Enum.Parse throws if the offer's Kind string is not a CitizenKind name.
                    kind = (CitizenKind)Enum.Parse(typeof(CitizenKind), NewRecruit1.Kind);
                    break;
                case 2:
                    cost = costs[1];
                    kind = (CitizenKind)Enum.Parse(typeof(CitizenKind), NewRecruit2.Kind);
                    break;
                case 3:
                    cost = costs[2];
                    kind = (CitizenKind)Enum.Parse(typeof(CitizenKind), NewRecruit3.Kind);
                    break;
            }
            if (Singleton<GameController>.Instance.kingdomControl.Purchase(cost))
            {
                GameObject citizenObject = CitizenPool.InstantiateAPS(kind.ToString());

                switch (rank)
                {
                    case 1:
                        AddInfoToCitizenstats(citizenObject.GetComponent<CitizenStats>(), NewRecruit1);
                        break;
                    case 2:
                        AddInfoToCitizenstats(citizenObject.GetComponent<CitizenStats>(), NewRecruit2);
                        break;
                    case 3:
                        AddInfoToCitizenstats(citizenObject.GetComponent<CitizenStats>(), NewRecruit3);
                        break;
                }
                // The offer's Id was drawn when it was made; a citizen added since may hold it.
                citizenObject.GetComponent<CitizenStats>().Id = Singleton<GameController>.Instance.dM.GetMaxIDCitizen("Playercitizens") + 1;


                CitizenList.Add(citizenObject.GetComponent<CitizenStats>());
                AddCitizenInfo(citizenObject.GetComponent<CitizenStats>());
                // Starts HasBeenWorking by name on the SkillManager for the new citizen.
                skm.StartCoroutine("HasBeenWorking", citizenObject.GetComponent<CitizenStats>());
                switch (rank)
                {
                    case 1:
                        // Only the bought slot is re-rolled, at the same rank, and its price is
                        // the full stat sum without the one-third reduction.
                        NewRecruit1 = NewCitizen(RandomKind(), rank, false);
                        costs[0] = NewRecruit1.Level + NewRecruit1.Leadership + NewRecruit1.Combat + NewRecruit1.Farming + NewRecruit1.Fishing + NewRecruit1.Gathering
                            + NewRecruit1.Mining + NewRecruit1.Trade + NewRecruit1.Craft;
                        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit1);
                        // All three offers are given the new offer's Id, so any of them starts
                        // from the same value if bought next.
                        NewRecruit2.Id = NewRecruit1.Id;
                        NewRecruit3.Id = NewRecruit1.Id;

                        break;
                    case 2:
                        NewRecruit2 = NewCitizen(RandomKind(), rank, false);
                        costs[1] = NewRecruit2.Level + NewRecruit2.Leadership + NewRecruit2.Combat + NewRecruit2.Farming + NewRecruit2.Fishing + NewRecruit2.Gathering
                            + NewRecruit2.Mining + NewRecruit2.Trade + NewRecruit2.Craft;
                        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit2);
                        NewRecruit1.Id = NewRecruit2.Id;
                        NewRecruit3.Id = NewRecruit2.Id;

                        break;
                    case 3:
                        NewRecruit3 =  NewCitizen(RandomKind(), rank, false);
                        costs[2] = NewRecruit3.Level + NewRecruit3.Leadership + NewRecruit3.Combat + NewRecruit3.Farming + NewRecruit3.Fishing + NewRecruit3.Gathering
                            + NewRecruit3.Mining + NewRecruit3.Trade + NewRecruit3.Craft;
                        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit3);
                        NewRecruit1.Id = NewRecruit3.Id;
                        NewRecruit2.Id = NewRecruit3.Id;

                        break;

                }
                // Behaviours and the marker are added only after this placement coroutine ends.
                StartCoroutine(SetCitizenSpawningPoint(citizenObject.GetComponent<CitizenStats>(), SpawningPoint.GetChild(0).position + Vector3.right * UnityEngine.Random.Range(-4f, 4f) + Vector3.forward * UnityEngine.Random.Range(-4f, 4f)));
                Singleton<GameController>.Instance.uIC.LoadRecruitmentByRank(rank, costs);
            }
            else
            {
                UnityEngine.Debug.Log("NOT ENOUGH GOLD!!!!!!!!!!!!");
            }
        }
        else
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_ACCOMODATION_LACK));
        }

    }
    /// <summary>
    /// Adds a citizen of a fixed kind for free, bypassing kind availability and recruit costs. The
    /// only check is the citizen count against the kingdom maximum.
    /// </summary>
    public void AddSpecificCitizen(CitizenKind k)
    {
        if (Singleton<GameController>.Instance.kingdomControl.NCitizens < Singleton<GameController>.Instance.kingdomControl.GetMaxCitizens())
        {
            CitizenStats c = NewCitizen(k, 1, true);
            // The kingdom's citizen count is raised here, before the object is spawned.
            Singleton<GameController>.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.NCitizens, 1, true);

            GameObject newCitizen = CitizenPool.InstantiateAPS(k.ToString());
            AddInfoToCitizenstats(newCitizen.GetComponent<CitizenStats>(), c);

            CitizenList.Add(newCitizen.GetComponent<CitizenStats>());
            AddCitizenInfo(newCitizen.GetComponent<CitizenStats>());
            skm.StartCoroutine("HasBeenWorking", newCitizen.GetComponent<CitizenStats>());
            // Placed at the spawn point itself, with no random offset. If that spot is off the nav
            // mesh, SetCitizenSpawningPoint retries around the spawn child instead.
            StartCoroutine(SetCitizenSpawningPoint(newCitizen.GetComponent<CitizenStats>(), SpawningPoint.position));
        }
        else
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_MAX_CITIZENS));
        }
    }

    /// <summary>
    /// Each cost is the sum of level and skill stats minus a third, using integer division. A sum
    /// of 30 becomes 30 - 10 = 20, and 10 becomes 10 - 3 = 7. The costs are set the first time;
    /// later calls return them as they stand, and re-rolls and purchases update them in place.
    /// </summary>
    public List<int> SetRecruitCosts()
    {
        if (costs.Count == 3)
        {
            return costs;
        }
        costs.Add(NewRecruit1.Level + NewRecruit1.Leadership + NewRecruit1.Combat + NewRecruit1.Farming + NewRecruit1.Fishing + NewRecruit1.Gathering
           + NewRecruit1.Mining + NewRecruit1.Trade + NewRecruit1.Craft);

        costs.Add(NewRecruit2.Level + NewRecruit2.Leadership + NewRecruit2.Combat + NewRecruit2.Farming + NewRecruit2.Fishing + NewRecruit2.Gathering
           + NewRecruit2.Mining + NewRecruit2.Trade + NewRecruit2.Craft);

        costs.Add(NewRecruit3.Level + NewRecruit3.Leadership + NewRecruit3.Combat + NewRecruit3.Farming + NewRecruit3.Fishing + NewRecruit3.Gathering
           + NewRecruit3.Mining + NewRecruit3.Trade + NewRecruit3.Craft);

        for (int i = 0; i < 3; i++)
        {
            // Integer division rounds the removed third down, so the result rounds up: 11 - 3 = 8.
            costs[i] = costs[i] - costs[i] / 3;
        }


        // Compares the reduced prices in a chain. With 20, 30 and 40, offer 2 is rolled again and
        // gets its full, unreduced sum, say 35. That new 35 is then compared with 40, which causes
        // offer 3 to be rolled again as well.
        if (costs[0] < costs[1])
        {
            NewRecruit2 = NewCitizen(RandomKind(), 2, false);
            costs[1] = NewRecruit2.Level + NewRecruit2.Leadership + NewRecruit2.Combat + NewRecruit2.Farming + NewRecruit2.Fishing + NewRecruit2.Gathering
            + NewRecruit2.Mining + NewRecruit2.Trade + NewRecruit2.Craft;
        }
        if (costs[1] < costs[2])
        {
            NewRecruit3 = NewCitizen(RandomKind(), 3, false);
            costs[2] = NewRecruit3.Level + NewRecruit3.Leadership + NewRecruit3.Combat + NewRecruit3.Farming + NewRecruit3.Fishing + NewRecruit3.Gathering
            + NewRecruit3.Mining + NewRecruit3.Trade + NewRecruit3.Craft;
        }

        return costs;
    }

    /// <summary>
    /// Sets all three prices to full stat sums and pushes each offer to the UI. Offers 2 and 3 take
    /// offer 1's Id, and costs must already hold three entries.
    /// </summary>
    void UpdateRecruitCosts()
    {
        costs[0] = NewRecruit1.Level + NewRecruit1.Leadership + NewRecruit1.Combat + NewRecruit1.Farming + NewRecruit1.Fishing + NewRecruit1.Gathering
            + NewRecruit1.Mining + NewRecruit1.Trade + NewRecruit1.Craft;
        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit1);
        NewRecruit2.Id = NewRecruit1.Id;
        NewRecruit3.Id = NewRecruit1.Id;
        costs[1] = NewRecruit2.Level + NewRecruit2.Leadership + NewRecruit2.Combat + NewRecruit2.Farming + NewRecruit2.Fishing + NewRecruit2.Gathering
            + NewRecruit2.Mining + NewRecruit2.Trade + NewRecruit2.Craft;
        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit2);
        costs[2] = NewRecruit3.Level + NewRecruit3.Leadership + NewRecruit3.Combat + NewRecruit3.Farming + NewRecruit3.Fishing + NewRecruit3.Gathering
        + NewRecruit3.Mining + NewRecruit3.Trade + NewRecruit3.Craft;
        Singleton<GameController>.Instance.uIC.LoadNewRecruitmentStats(NewRecruit3);
    }

    /// <summary>
    /// Starts at index 1, so CitizenList[0] is never healed here. With updateDB, each citizen is
    /// saved one at a time.
    /// </summary>
    public void ManageHP(int amount, bool updateDB)
    {
        for (int i = 1; i < CitizenList.Count; i++)
        {
            CitizenList[i].Heal(amount);
            if (updateDB) UpdateCitizenInfo(CitizenList[i]);
        }
    }

    /// <summary>
    /// Adds and clamps to 0..100: 95 + 10 becomes 100, and 5 - 20 becomes 0. Index 0 is skipped.
    /// </summary>
    public void ManageHappiness(int amount, bool updateDB)
    {
        for (int i = 1; i < CitizenList.Count; i++)
        {
            CitizenList[i].Happiness = CitizenList[i].Happiness + amount;
            if (CitizenList[i].Happiness > 100)
            {
                CitizenList[i].Happiness = 100;
            }
            else if (CitizenList[i].Happiness < 0)
            {
                CitizenList[i].Happiness = 0;
            }
            if (updateDB) UpdateCitizenInfo(CitizenList[i]);
        }
    }

    /// <summary>
    /// Same clamp to 0..100 as happiness, also skipping index 0.
    /// </summary>
    public void ManageHunger(int amount, bool updateDB)
    {
        for (int i = 1; i < CitizenList.Count; i++)
        {
            CitizenList[i].Hunger = CitizenList[i].Hunger + amount;
            if (CitizenList[i].Hunger > 100)
            {
                CitizenList[i].Hunger = 100;
            }
            else if (CitizenList[i].Hunger < 0)
            {
                CitizenList[i].Hunger = 0;
            }
            if (updateDB) UpdateCitizenInfo(CitizenList[i]);
        }
    }

    #region Orders

    /// <summary>
    /// Clears every automatic movement, chase and attack flag so that player input alone drives the
    /// selected citizen.
    /// </summary>
    public void PlayerControlCitizen()
    {
        SelectedCitizen.playerControl = true;
        SelectedCitizen.autoMoving = false;
        SelectedCitizen.autoPath = false;
        SelectedCitizen.ChasingTarget = false;
        SelectedCitizen.Attacking = false;
        SelectedCitizen.TargetReached = false;
        SelectedCitizen.goingToSpareDestination = false;
        if(SelectedCitizen.GoingToWork)
        {
            SelectedCitizen.GoingToWork = false;
        }
    }

    /// <summary>
    /// Spends one food per citizen in the list, index 0 included, so 12 citizens cost 12 food.
    /// </summary>
    public void FoodConsumption()
    {
        Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Food, CitizenList.Count, true);
    }

    /// <summary>
    /// Unknown names map to King, whereas the Enum.Parse calls elsewhere throw on unknown names.
    /// </summary>
    public CitizenKind GetCitizenKindByName(string kindName)
    {
        CitizenKind kind = CitizenKind.King;
        switch (kindName)
        {
            case "King":
                kind = CitizenKind.King;
                break;
            case "Soldier":
                kind = CitizenKind.Soldier;
                break;
            case "Farmer":
                kind = CitizenKind.Farmer;
                break;
            case "Woodcutter":
                kind = CitizenKind.Woodcutter;
                break;
            case "Miner":
                kind = CitizenKind.Miner;
                break;
            case "Fisherman":
                kind = CitizenKind.Fisherman;
                break;
            case "Merchant":
                kind = CitizenKind.Merchant;
                break;
            case "Blacksmith":
                kind = CitizenKind.Blacksmith;
                break;
            case "Bartender":
                kind = CitizenKind.Bartender;
                break;
            case "Captain":
                kind = CitizenKind.Captain;
                break;
            case "Paladin":
                kind = CitizenKind.Paladin;
                break;
            case "Soldier2":
                kind = CitizenKind.Soldier2;
                break;
            case "Soldier3":
                kind = CitizenKind.Soldier3;
                break;
            case "Knight":
                kind = CitizenKind.Knight;
                break;
            case "Wizard":
                kind = CitizenKind.Wizard;
                break;
            case "Ranger":
                kind = CitizenKind.Ranger;
                break;
            case "Doctor":
                kind = CitizenKind.Doctor;
                break;
            case "Thief":
                kind = CitizenKind.Thief;
                break;
            case "Skeleton":
                kind = CitizenKind.Skeleton;
                break;
            case "SkeletonWarrior":
                kind = CitizenKind.SkeletonWarrior;
                break;
            case "Lich":
                kind = CitizenKind.Lich;
                break;
            case "PrisionGuard":
                kind = CitizenKind.PrisionGuard;
                break;
            case "Jester":
                kind = CitizenKind.Jester;
                break;
            case "FemaleFarmer":
                kind = CitizenKind.FemaleFarmer;
                break;
            case "FemaleMerchant":
                kind = CitizenKind.FemaleMerchant;
                break;
            case "OrcFarmer":
                kind = CitizenKind.OrcFarmer;
                break;
            case "FemaleOrc":
                kind = CitizenKind.FemaleOrc;
                break;
            case "OrcSoldier":
                kind = CitizenKind.OrcSoldier;
                break;
            case "OrcWarlord":
                kind = CitizenKind.OrcWarlord;
                break;
        }
        return kind;
    }

    /// <summary>
    /// Sends the selected citizen to a clicked point. A working citizen is first made visible and
    /// active again by reversing what CitizenStartWorking turned off; its marker is not restored
    /// here.
    /// </summary>
    public void MoveCitizentoDestination(Vector3 destination)
    {
        if(SelectedCitizen.Working)
        {
            SelectedCitizen.transform.GetChild(0).gameObject.SetActive(true);
            SelectedCitizen.transform.GetChild(1).gameObject.SetActive(true);
            SelectedCitizen.GetComponent<Animator>().enabled = true;
            SelectedCitizen.GetComponent<CapsuleCollider>().enabled = true;
        }
        SelectedCitizen.Working = false;
        SelectedCitizen.talking = false;
        SelectedCitizen.autoMoving = false;
        SelectedCitizen.autoPath = false;
        SelectedCitizen.autoDestination = Vector3.zero;
        if (!SelectedCitizen.Mounted)
        {
            // The agent is enabled before SetDestination because a working citizen's agent was
            // disabled. Mounted citizens move through MountGo instead.
            SelectedCitizen.GetComponent<NavMeshAgent>().enabled = true;
            SelectedCitizen.GetComponent<NavMeshAgent>().SetDestination(destination);
        }
        else
        {
            SelectedCitizen.MountGo(destination);
        }
        DestinationParticles.transform.position = destination + Vector3.up * 0.4f;
        DestinationParticles.SetActive(true);
        // Stop before Play restarts the effect, even if the previous destination's burst is still
        // playing.
        DestinationParticles.GetComponent<ParticleSystem>().Stop();
        DestinationParticles.GetComponent<ParticleSystem>().Play();

        SelectedCitizen.StopSpareBehaviour();
        SelectedCitizenDestination();

    }
    /// <summary>
    /// Routes any citizen along a full path computed over all nav mesh areas, then starts AutoStop.
    /// Unlike MoveCitizentoDestination, it does not re-enable the agent or the visuals of a working
    /// citizen.
    /// </summary>
    public void CitizenToDestination(CitizenStats c, Vector3 destination)
    {
        c.StopCoroutine("Stop");
        c.Working = false;
        c.talking = false;
        path = new NavMeshPath();
        if (!c.Mounted)
        {
            NavMesh.CalculatePath(c.transform.position, destination, NavMesh.AllAreas, path);
            c.gameObject.GetComponent<NavMeshAgent>().SetPath(path);
        }
        else
        {
            c.MountGo(destination);
        }
        c.AutoStop();

    }

    public void SelectedCitizenDestination()
    {
        SelectedCitizen.AutoStop();
    }


    /// <summary>
    /// Uses the selected citizen's stored workplace. GetBuildingById must return a building for
    /// that Id.
    /// </summary>
    public void GotoWorkFromMenu()
    {
        CitizenGoToWork(Singleton<GameController>.Instance.buildingControl.GetBuildingById(SelectedCitizen.WorkBuilding).gameObject, SelectedCitizen);
    }


    /// <summary>
    /// Sends a citizen to work in a building. Worker slots hold citizen Ids, with 0 meaning a free
    /// slot. A citizen fighting in combat attitude is left alone. If the building is already its
    /// workplace, it just walks there; otherwise it needs a free slot, is fired from the old
    /// building and hired into the new one.
    /// </summary>
    public void CitizenGoToWork(GameObject building, CitizenStats ctz)
    {
        if (ctz.combatAttitude && ctz.Fighting)
        {
            return;
        }
        // An object without BuildingStats falls back to the citizen's own stored workplace.
        if (building.GetComponent<BuildingStats>() == null)
        {
            CitizenSetBuildingPath(Singleton<GameController>.Instance.buildingControl.GetBuildingById(ctz.WorkBuilding).GetComponent<BuildingStats>(), ctz);
            Singleton<GameController>.Instance.uIC.HideCitizenButtons();
            StartCoroutine(CitizenStartWorking(Singleton<GameController>.Instance.buildingControl.GetBuildingById(ctz.WorkBuilding).GetComponent<BuildingStats>().entrance.position, ctz));
        }
        else
        {
            bstats = building.GetComponent<BuildingStats>();
            if (bstats != null)
            {
                for (int i = 0; i < bstats.workers.Count; i++)
                {
                    if (bstats.workers[i] == ctz.Id)
                    {
                        CitizenSetBuildingPath(bstats, ctz);
                        StartCoroutine(CitizenStartWorking(bstats.entrance.position, ctz));
                        return;
                    }
                }
                // With workers [4, 7] and no zero slot, the call returns and the citizen keeps its
                // old job. With [4, 0, 7] it can be hired.
                bool noFreeSlot = true;
                foreach (var w in bstats.workers)
                {
                    if (w == 0)
                    {
                        noFreeSlot = false;
                        break;
                    }
                }
                if (noFreeSlot) return;

                // The old workplace is found by Id in the building list before hiring, so the
                // citizen is not held in two buildings.
                for (int j = 0; j < Singleton<GameController>.Instance.buildingControl.BStatsList.Count; j++)
                {
                    if (Singleton<GameController>.Instance.buildingControl.BStatsList[j].Id == ctz.WorkBuilding)
                    {
                        Singleton<GameController>.Instance.buildingControl.BStatsList[j].FireMe(ctz.Id);
                        break;
                    }
                }

                for (int i = 0; i < bstats.workers.Count; i++)
                {
                    if (bstats.workers[i] == 0)
                    {
                        bstats.HireMe(ctz.Id);
                        ctz.WorkBuilding = bstats.Id;
                        UpdateCitizenInfo(ctz);
                        CitizenSetBuildingPath(bstats, ctz);
                        Singleton<GameController>.Instance.uIC.HideCitizenButtons();
                        StartCoroutine(CitizenStartWorking(bstats.entrance.position, ctz));
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only unmounted citizens are routed, and only if their agent is on the nav mesh. ResetPath
    /// clears any earlier route before the entrance is set. The command mode is closed whenever the
    /// citizen is selected.
    /// </summary>
    public void CitizenSetBuildingPath(BuildingStats bs, CitizenStats ctz)
    {
        if (!ctz.Mounted)
        {
            if (ctz == SelectedCitizen)
            {
                Singleton<GameController>.Instance.uIC.HideCitizenButtons();
                SelectionParticles.SetActive(false);
            }
            ctz.GoingToWork = true;
            ctz.talking = false;
            ctz.GetComponent<Animator>().SetBool("Talk", false);
            if (ctz.GetComponent<NavMeshAgent>().isOnNavMesh)
            {
                ctz.GetComponent<NavMeshAgent>().ResetPath();
                ctz.GetComponent<NavMeshAgent>().SetDestination(bs.entrance.position);
            }
        }
        if(ctz == SelectedCitizen)
        {
            Singleton<GameController>.Instance.inputControl.CitizenComand(false);
        }
    }

    /// <summary>
    /// Walks the citizen to the entrance and then hides it inside. It waits for end of frame so the
    /// destination set in the same frame has taken effect before the checks.
    /// </summary>
    public IEnumerator CitizenStartWorking(Vector3 entrance, CitizenStats ctz)
    {
        yield return new WaitForEndOfFrame();
        // The entrance must lie within 0.5 units of the first nav mesh area (mask 1); otherwise
        // the citizen gives up.
        if (NavMesh.SamplePosition(entrance, out hit, 0.5f, 1))
        {
            Singleton<GameController>.Instance.uIC.ct_GoToBuilding.SetActive(false);
            Singleton<GameController>.Instance.uIC.ct_ExitBuilding.SetActive(true);
            CitizenStats s = GetCitizenById(ctz.Id);
            NavMeshAgent nav = s.GetComponent<NavMeshAgent>();

            ctz.GetComponent<Animator>().SetBool("Run", true);
            ctz.GetComponent<Animator>().SetBool("Talk", false);
            ctz.StopSpareBehaviour();

            // Polls every 0.1 s until the citizen is within 2 units. A path that is invalid or
            // partial at any poll stops the walk.
            while (Vector3.Distance(s.transform.position, entrance) > 2f)
            {
                if (nav.path.status == NavMeshPathStatus.PathInvalid || nav.path.status == NavMeshPathStatus.PathPartial)
                {
                    nav.ResetPath();
                    if (!ctz.Mounted)
                    {
                        ctz.myanimator.SetBool("Run", false);
                    }
                    else
                    {
                        // A mounted citizen stops its mount, waits 0.2 s, then is moved to the
                        // mount's first child.
                        ctz.MountStop();
                        yield return new WaitForSeconds(0.2f);
                        ctz.transform.position = ctz.ActualMount.transform.GetChild(0).position;
                    }

                    if (SelectedCitizen == ctz)
                    {
                        Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.CITIZEN_INVALID_DESTINATION));
                    }
                    yield break;
                }
                yield return new WaitForSeconds(0.1f);
                // Unity's == treats a destroyed object as null, so the walk stops if the citizen
                // is destroyed on the way.
                if (s == null) yield break;
            }

            if (ctz == SelectedCitizen)
            {
                Singleton<GameController>.Instance.uIC.HideCitizenButtons();
                if (Singleton<GameController>.Instance.camControl.followingCitizen)
                {
                    Singleton<GameController>.Instance.camControl.StartFollowCitizen();
                }
            }

            ctz.GoingToWork = false;
            s.GetComponent<Animator>().SetBool("Run", false);
            // Turns off the agent, the first two children, the collider and the animator while
            // working. ExitBuilding and SingleCitizenExitBuilding turn them back on.
            s.GetComponent<NavMeshAgent>().enabled = false;
            s.transform.GetChild(0).gameObject.SetActive(false);
            s.transform.GetChild(1).gameObject.SetActive(false);
            s.GetComponent<Collider>().enabled = false;
            s.GetComponent<Animator>().enabled = false;
            s.Working = true;
            // The citizen with Id 1 keeps its marker; every other citizen's marker is hidden while
            // it works.
            if (s.Id != 1)
            {
                s.Marker.SetActive(false);
            }
            s.startWorkingTime = DateTime.Now;
            UpdateCitizenInfo(ctz);
            yield break;
        }

        ctz.GoingToWork = false;
        ctz.GetComponent<NavMeshAgent>().ResetPath();
        if (SelectedCitizen == ctz)
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.CITIZEN_CANT_REACH_WORKPLACE));
        }
    }

    /// <summary>
    /// Starts a talk with the clicked citizen and drops the current spare destination; -1 is the
    /// "none" value checked by SelectRandomSpareDestination.
    /// </summary>
    public void InteractionCwC(GameObject target)
    {
        SelectedCitizen.StartTalk(target.GetComponent<CitizenStats>());
        SelectedCitizen.autoMoving = false;
        SelectedCitizen.autoPath = false;
        SelectedCitizen.ActualSpareDestination = -1;
        SelectedCitizen.goingToSpareDestination = false;
    }

    public Sprite GetCitizenSprite(GameObject citizen)
    {
        return citizen.GetComponent<Image>().sprite;
    }

    #endregion 

    #region CitizenCreation
    /// <summary>
    /// Copies an offer into a pooled component. House and work buildings, weapon and combat
    /// attitude are not copied, so the pooled object keeps its own values for them.
    /// </summary>
    public void AddInfoToCitizenstats(CitizenStats emptystats, CitizenStats newcitizen)
    {
        emptystats.Id = newcitizen.Id;
        emptystats.Name = newcitizen.Name;
        emptystats.Level = newcitizen.Level;
        emptystats.Race = newcitizen.Race;
        emptystats.Kind = newcitizen.Kind;

        emptystats.HP = newcitizen.HP;
        emptystats.Hunger = newcitizen.Hunger;
        emptystats.Happiness = newcitizen.Happiness;
        emptystats.Leadership = newcitizen.Leadership;
        emptystats.Combat = newcitizen.Combat;
        emptystats.Farming = newcitizen.Farming;
        emptystats.Fishing = newcitizen.Fishing;
        emptystats.Gathering = newcitizen.Gathering;
        emptystats.Mining = newcitizen.Mining;
        emptystats.Trade = newcitizen.Trade;
        emptystats.Craft = newcitizen.Craft;

        emptystats.sK1Id = newcitizen.sK1Id;
        emptystats.sK2Id = newcitizen.sK2Id;
        emptystats.sK3Id = newcitizen.sK3Id;
        emptystats.sK4Id = newcitizen.sK4Id;
        emptystats.StartCoroutine("SkillInitialize");

        // Max HP is set to the offer's current HP, which already includes any rank bonus.
        emptystats.SetMaxHP(newcitizen.HP);
        StartCoroutine(CheckKingdomSituation(emptystats));
    }
    /// <summary>
    /// Two seconds after creation, alerts the new citizen if the kingdom is under attack, so it
    /// joins a fight already in progress.
    /// </summary>
    IEnumerator CheckKingdomSituation(CitizenStats cz)
    {
        yield return new WaitForSeconds(2f);
        if(Singleton<GameController>.Instance.enemyControl.kingdomUnderAttack)
        {
            cz.Alert();
        }
    }
    /// <summary>
    /// Sends an analytics event for every death. Enemies get nothing more. Id 1 ends the game with
    /// the game-over panel. Any other citizen is removed from the lists, its behaviours are
    /// unregistered, and its record is deleted.
    /// </summary>
    public void CitizenDie(CitizenStats dead)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Citizen Death: " + dead.Kind);
        if(!dead.isEnemy)
        {
            if (dead.Id == 1)
            {
                Singleton<GameController>.Instance.uIC.GameOverPannel.SetActive(true);
                Singleton<GameController>.Instance.inputControl.ActivateMenu(true);
            }
            else
            {
                if (dead == SelectedCitizen)
                {
                    Singleton<GameController>.Instance.uIC.ButtonOrderCitizen.SetActive(false);
                    Singleton<GameController>.Instance.uIC.ButtonOpenCitizen.SetActive(false);
                    Singleton<GameController>.Instance.uIC.SkillBackground.SetActive(false);
                    Singleton<GameController>.Instance.uIC.CitizenInfo.SetActive(false);
                    Singleton<GameController>.Instance.inputControl.ActivateMenu(false);

                    if (Singleton<GameController>.Instance.camControl.followingCitizen)
                    {
                        Singleton<GameController>.Instance.camControl.StartFollowCitizen();
                    }
                }
                CitizenList.Remove(dead);
                citizenCombatBehaviours.Remove(dead.combatBehavoiur);
                citizenWorkBehaviours.Remove(dead.workBehavoiur);
                citizenSpareBehaviours.Remove(dead.spareBehavoiur);

                for (int i = 0; i < citizenData.Count; i++)
                {
                    if (citizenData[i].Id == dead.Id)
                    {
                        Singleton<GameController>.Instance.dM.DeleteCitizen(citizenData[i]);
                        citizenData.RemoveAt(i);
                        // Work and house slots are freed only when a cache record was found, and
                        // only for non-zero building Ids.
                        if (dead.WorkBuilding != 0) Singleton<GameController>.Instance.buildingControl.GetBuildingById(dead.WorkBuilding).FireMe(dead.Id);
                        if (dead.HouseBuilding != 0) Singleton<GameController>.Instance.buildingControl.GetBuildingById(dead.HouseBuilding).EmptyCitizenBed(dead.Id);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts the kill, starts the citizen's Die coroutine by name, and stops the camera from
    /// following the selection.
    /// </summary>
    public void KillSelectedCitizen()
    {
        Singleton<GameController>.Instance.kingdomControl.CitizenPlayerKilled();
        SelectedCitizen.StartCoroutine("Die");
        Singleton<GameController>.Instance.camControl.followingCitizen = false;
        Singleton<GameController>.Instance.camControl.StopCoroutine("FollowSelectedCitizen");
    }
    /// <summary>
    /// Kills the lowest-level citizen of the kind whose level is below 150; on a tie the first one
    /// wins. For Farmers at index 2 (level 12) and index 5 (level 8), index 5 dies. Because pos 0
    /// also means "not found", the citizen at index 0 is never chosen. CitizenDie is called
    /// directly, without the Die coroutine.
    /// </summary>
    public void KillSpecificKindCitizen(CitizenKind k)
    {
        int level = 150;
        int pos = 0;
        for (int i = 0; i < CitizenList.Count; i++)
        {
            if (CitizenList[i].Kind == k.ToString() && CitizenList[i].Level < level)
            {
                pos = i;
                level = CitizenList[i].Level;
            }
        }
        if (pos != 0) CitizenDie(CitizenList[pos]);
    }

    #endregion

    #region BuildingEntranceExitions
    /// <summary>
    /// Reverses CitizenStartWorking for the selected citizen and gives it a new marker that matches
    /// its attitude. Id 1 gets no new marker; its existing one is pointed back at it.
    /// </summary>
    public void ExitBuilding()
    {
        CitizenStats s = GetCitizenById(SelectedCitizen.Id);
        s.GetComponent<NavMeshAgent>().enabled = true;
        s.transform.GetChild(1).gameObject.SetActive(true);
        s.transform.GetChild(0).gameObject.SetActive(true);
        s.GetComponent<Collider>().enabled = true;
        s.GetComponent<Animator>().enabled = true;
        s.Working = false;

        if (s.Id != 1)
        {
            if(s.combatAttitude)
            {
                s.Marker = CitizenMarkerCombat.InstantiateAPS("CitizenTrackerCombat", s.transform.position, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                s.Marker = CitizenMarkerPasive.InstantiateAPS("CitizenTrackerPasive", s.transform.position, Quaternion.Euler(Vector3.zero));
            }
        }
        s.Marker.GetComponent<FollowTarget>().target = s.transform;
        s.startSpareTime = DateTime.Now;
    }

    /// <summary>
    /// Like ExitBuilding for any citizen. It also turns on the last child and re-enables the spare
    /// behaviour.
    /// </summary>
    public void SingleCitizenExitBuilding(CitizenStats c)
    {
        CitizenStats s = c;
        s.GetComponent<NavMeshAgent>().enabled = true;
        s.transform.GetChild(1).gameObject.SetActive(true);
        s.transform.GetChild(0).gameObject.SetActive(true);
        s.transform.GetChild(s.transform.childCount -1).gameObject.SetActive(true);
        s.GetComponent<Collider>().enabled = true;
        s.GetComponent<Animator>().enabled = true;
        s.Working = false;
        if (s.Id != 1)
        {
            if (s.combatAttitude)
            {
                s.Marker = CitizenMarkerCombat.InstantiateAPS("CitizenTrackerCombat", s.transform.position, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                s.Marker = CitizenMarkerPasive.InstantiateAPS("CitizenTrackerPasive", s.transform.position, Quaternion.Euler(Vector3.zero));
            }
        }
        s.Marker.GetComponent<FollowTarget>().target = s.transform;
        s.startSpareTime = DateTime.Now;
        s.spareBehavoiur.enabled = true;
    }
    #endregion

    #region NewCitizenPlacement
    public void PlaceCitizen(CitizenStats c)
    {
        // Places at the spawn point itself. If that spot is off the nav mesh, the retries pick
        // points around the spawn child.
        StartCoroutine(SetCitizenSpawningPoint(c, SpawningPoint.position));
    }
    public void PlaceEnemy(CitizenStats c, Vector3 position)
    {
        StartCoroutine(SetCitizenSpawningPoint(c, position));
    }
    /// <summary>
    /// The agent is off while the transform is moved, because an enabled NavMeshAgent controls the
    /// position itself.
    /// </summary>
    IEnumerator SetCitizenSpawningPoint(CitizenStats citizen, Vector3 pos)
    {

        bool placed = false;
        citizen.GetComponent<NavMeshAgent>().enabled = false;
        while (placed == false)
        {
            // One attempt per frame: a point within 0.5 units of the first nav mesh area is
            // accepted. Otherwise a new random point around the spawn child is tried, even for
            // enemies given their own position.
            if (NavMesh.SamplePosition(pos, out hit, 0.5f, 1))
            {
                placed = true;
                citizen.transform.position = pos;
            }
            else
            {
                pos = SpawningPoint.GetChild(0).position + Vector3.right * UnityEngine.Random.Range(-4f, 4f) + Vector3.forward * UnityEngine.Random.Range(-4f, 4f);
            }
            yield return null;
        }

        citizen.GetComponent<Animator>().SetBool("Run", false);
        citizen.GetComponent<NavMeshAgent>().enabled = true;

        // Player citizens with a workplace wait a random 0.1 to 1.2 s and then head to work. The
        // staggered wait spreads out a batch loaded together.
        if (citizen.WorkBuilding != 0 && !citizen.isEnemy)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,1.2f));
            if (Singleton<GameController>.Instance.buildingControl.GetBuildingById(citizen.WorkBuilding) != null)
            {
                CitizenGoToWork(Singleton<GameController>.Instance.buildingControl.GetBuildingById(citizen.WorkBuilding).gameObject, citizen);
            }
            else
            {
                UnityEngine.Debug.Log("Citizen without assigned building");
            }
        }

        // Citizens other than enemies and Id 1 get a marker, followed by a 2 s wait.
        if(citizen.isEnemy == false && citizen.Id != 1)
        {
            if(citizen.combatAttitude)
            {
                citizen.Marker = CitizenMarkerCombat.InstantiateAPS("CitizenTrackerCombat", pos, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                citizen.Marker = CitizenMarkerPasive.InstantiateAPS("CitizenTrackerPasive", pos, Quaternion.Euler(Vector3.zero));
            }
            citizen.Marker.GetComponent<FollowTarget>().target = citizen.transform;
            yield return new WaitForSeconds(2);
        }
        // Registration comes last, so a citizen's behaviours are not ticked until it is placed and
        // all the waits are over.
        citizenWorkBehaviours.Add(citizen.workBehavoiur);
        citizenSpareBehaviours.Add(citizen.spareBehavoiur);
        citizenCombatBehaviours.Add(citizen.combatBehavoiur);
    }

    /// <summary>
    /// Keeps the particles four units above the selection each frame while it is alive and not
    /// working, then hides them.
    /// </summary>
    IEnumerator ParticleFollow()
    {
        yield return new WaitForSeconds(0.4f);
        while (SelectedCitizen.HP > 0 && !SelectedCitizen.Working)
        {
            if (SelectedCitizen != null)
            {
                SelectionParticles.transform.position = selectedcitizen.transform.position + Vector3.up * 4f;
            }
            yield return new WaitForEndOfFrame();
        }
        SelectionParticles.SetActive(false);
    }




    #endregion
    #region Consumptions

    public void CitizenDismonut()
    {
        SelectedCitizen.Dismount();
    }

    /// <summary>
    /// After eating, if menus are open, the food button stays visible only while some food is left.
    /// The three methods below do the same for their own item.
    /// </summary>
    public void CitizenEat()
    {
        SelectedCitizen.Eat();
        if (Singleton<GameController>.Instance.inputControl.GetMenusState())
        {
            Utilz.ConditionalActive(Singleton<GameController>.Instance.uIC.ct_Food, Singleton<GameController>.Instance.kingdomControl.Food > 0);
        }
    }
    public void CitizenUsePotion()
    {
        SelectedCitizen.UsePotion();

        if (Singleton<GameController>.Instance.inputControl.GetMenusState())
        {
            Utilz.ConditionalActive(Singleton<GameController>.Instance.uIC.ct_Potion, Singleton<GameController>.Instance.kingdomControl.Potions > 0);

        }
    }
    public void CitizenUseBeer()
    {
        SelectedCitizen.UseBeer();

        if (Singleton<GameController>.Instance.inputControl.GetMenusState())
        {
            Utilz.ConditionalActive(Singleton<GameController>.Instance.uIC.ct_Beer, Singleton<GameController>.Instance.kingdomControl.Beer > 0);
        }
    }
    public void CitizenUseMushroom()
    {
        SelectedCitizen.UseMushroom();

        if (Singleton<GameController>.Instance.inputControl.GetMenusState())
        {
            Utilz.ConditionalActive(Singleton<GameController>.Instance.uIC.ct_Mushroom, Singleton<GameController>.Instance.kingdomControl.Mushrooms > 0);
        }
    }
    #endregion
    /// <summary>
    /// Revives CitizenList[0], hides the game-over panel and spends 500 gold. There is no gold
    /// check here.
    /// </summary>
    public void ReviveKingWithGold()
    {
        CitizenList[0].Revive();
        Singleton<GameController>.Instance.uIC.GameOverPannel.SetActive(false);
        Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Gold, 500, true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("King Revived: Gold");
    }

    public void PrepareSpareDestination()
    {
        for (int i = 0; i < DestinationArray.childCount; i++)
        {
            SpareDestinationCrowd.Add(0);
        }
    }
    /// <summary>
    /// Picks a random destination that is neither the citizen's autoDestination nor holding 10
    /// citizens. At least one such destination must exist or the loop never ends. Counts [3,10,0]
    /// with the previous pick 0 and a new pick 2 become [2,10,1].
    /// </summary>
    public Vector3 SelectRandomSpareDestination(CitizenStats c)
    {
        int i = UnityEngine.Random.Range(0, DestinationArray.childCount);
        Vector3 destination = DestinationArray.GetChild(i).position;
        while( c.autoDestination == destination || SpareDestinationCrowd[i] > 9)
        {
            i = UnityEngine.Random.Range(0, DestinationArray.childCount);
            destination = DestinationArray.GetChild(i).position;
        }
        SpareDestinationCrowd[i]++;
        if(c.ActualSpareDestination >= 0)
        {
            SpareDestinationCrowd[c.ActualSpareDestination]--;
        }
        c.ActualSpareDestination = i;

        return destination;
    }
    /// <summary>
    /// Registers existing buildings of kinds 15, 20, 23 and 24, the same kinds that
    /// CheckNewSpareDestination accepts.
    /// </summary>
    public void InitialSpareDestinationCheck(List<BuildingStats> blist)
    {
        for (int i = 0; i < blist.Count; i++)
        {
            if(blist[i].BuildingKind == 15 || blist[i].BuildingKind == 20 || blist[i].BuildingKind == 23 || blist[i].BuildingKind == 24)
            {
                CheckNewSpareDestination(blist[i]);
            }
        }
    }
    public void CheckNewSpareDestination(BuildingStats b)
    {
        switch(b.BuildingKind)
        {
            case 20:
            case 23:
            case 24:
            case 15:
                AddSpareDestination(b);
                break;
        }
    }
    /// <summary>
    /// Moves the building's entrance under DestinationArray as its last child and adds a zero
    /// counter, keeping child and counter indices aligned. SetParent keeps the entrance's world
    /// position.
    /// </summary>
    void AddSpareDestination(BuildingStats b)
    {
        b.entrance.SetParent(DestinationArray);
        SpareDestinationCrowd.Add(0);
    }
    /// <summary>
    /// Alerts every listed citizen, including index 0.
    /// </summary>
    public void GeneralAlert()
    {
        for (int i = 0; i < CitizenList.Count; i++)
        {
            CitizenList[i].Alert();
        }
    }
    public void GeneralCalm()
    {
        for (int i = 0; i < CitizenList.Count; i++)
        {
            CitizenList[i].CalmDown();
        }
    }
    /// <summary>
    /// Swaps the marker to the opposite type before flipping the attitude, then saves. Id 1 has no
    /// marker swap.
    /// </summary>
    public void ChangeSingleCitizenCombatAttitude()
    {
        if(selectedcitizen.Id != 1)
        {
            selectedcitizen.Marker.SetActive(false);

            if (SelectedCitizen.combatAttitude)
            {
                GameObject m = CitizenMarkerPasive.InstantiateAPS("CitizenTrackerPasive", selectedcitizen.transform.position, Quaternion.Euler(Vector3.zero));
                SelectedCitizen.Marker = m;
                m.GetComponent<FollowTarget>().target = SelectedCitizen.transform;
            }
            else
            {
                GameObject m = CitizenMarkerCombat.InstantiateAPS("CitizenTrackerCombat", selectedcitizen.transform.position, Quaternion.Euler(Vector3.zero));
                SelectedCitizen.Marker = m;
                m.GetComponent<FollowTarget>().target = SelectedCitizen.transform;
            }
            
        }

        SelectedCitizen.ChangeAttitude();
        UpdateCitizenInfo(selectedcitizen);
    }
    public void DamageNumbers(string damage, Transform position)
    {
        textManager.Add(damage, position, "default");
    }
    /// <summary>
    /// Activates skill slot 1 to 4 of the selected citizen. Any other number only refreshes the
    /// skill icons.
    /// </summary>
    public void ActivateSkill(int num)
    {
        switch(num)
        {
            case 1:
                selectedcitizen.Sk1.SkillEfect_User_Activation(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
                break;
            case 2:
                selectedcitizen.Sk2.SkillEfect_User_Activation(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
                break;
            case 3:
                selectedcitizen.Sk3.SkillEfect_User_Activation(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
                break;
            case 4:
                selectedcitizen.Sk4.SkillEfect_User_Activation(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
                break;
        }
        skm.UpdateActiveSkillIcons();
    }

    /// <summary>
    /// Parses each citizen's Kind string, so an unknown string throws instead of being skipped.
    /// </summary>
    public int GetCitizenAmountByKind(CitizenKind kind)
    {
        int amount = 0;
        for (int i = 0; i < CitizenList.Count; i++)
        {
            if ((CitizenKind)Enum.Parse(typeof(CitizenKind), CitizenList[i].Kind) == kind) { amount++; }
        }
        return amount;
    }

}
