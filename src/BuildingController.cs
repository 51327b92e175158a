/*
 * Keeps the player's placed buildings in two parallel lists: live BuildingStats components in the
 * scene, and Playerbuildings rows that mirror what goes to the database. LoadBuildings turns
 * stored rows into spawned objects, merging each row with its Buildings table entry.
 * PurchaseNewBuilding, SelectBuildingToPlace, PlaceBuildingPrefab and BuildingPlacedOnScene run as
 * one placement flow that passes the chosen kind through the field ind. Edits to a building go
 * through PrepareDataBuilding or UpdateBuildingField, which refresh the cached row before writing
 * it out. DeletePlayerBuilding frees the selected building's workers and residents, then removes
 * it from both lists, the database and the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using HyperLuminalGames;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Most work is delegated to subsystems reached through Singleton&lt;GameController&gt;.Instance,
/// such as dM, citizControl, kingdomControl, uIC and ebsPlacement.
/// </summary>
public class BuildingController : MonoBehaviour {

    /// <summary>
    /// Live components of spawned buildings; Awake replaces any inspector value with an empty list.
    /// </summary>
    [SerializeField] private List<BuildingStats> bStatsList;
    /// <summary>
    /// Cached Playerbuildings rows, matched to live buildings only by Id.
    /// </summary>
    [SerializeField] private List<SQL.Tablas.Playerbuildings> buildingData;
	/// <summary>
	/// Reused across LoadBuildings iterations to hold the Buildings table row of the current
	/// building.
	/// </summary>
	[HideInInspector]private SQL.Tablas.Buildings b = new SQL.Tablas.Buildings();
	/// <summary>
	/// Building kind chosen in PurchaseNewBuilding, read later by PlaceBuildingPrefab when the
	/// placement is confirmed.
	/// </summary>
	[HideInInspector] private int ind;
    /// <summary>
    /// Target of DeletePlayerBuilding; LoadBuildings sets it to the first loaded building.
    /// </summary>
    public BuildingStats SelectedBuilding;
    /// <summary>
    /// Per-kind limits, offset by two: kind t reads entry t-2. Awake does not reset this list, so
    /// each StartMaxBuildingList call appends to it.
    /// </summary>
    [SerializeField]private List<int> maxBuildings;
    public GameObject BuildingAreas,LandBuildAreas;
    public GameObject DestroyParticles;
    /// <summary>
    /// Its children serve as exit spots for freed workers; Start overwrites it with this object's
    /// first child.
    /// </summary>
    public GameObject SpawningArray;
	public PoolingSystem BuildingIcons;
    public PoolingSystem BuildingContructionPrefabs;

    #region Property_Declaring
    public List<BuildingStats> BStatsList
    {
        get
        {
            return bStatsList;
        }
        set
        {
            bStatsList = value;
        }
    }
    public List<SQL.Tablas.Playerbuildings> BuildingData
    {
        get
        {
            return buildingData;
        }
        set
        {
            buildingData = value;
        }
    }
    public List<int> MaxBuildings
    {
        get
        {
            return maxBuildings;
        }
        set
        {
            maxBuildings = value;
        }
    }
    #endregion
    /// <summary>
    /// True from a successful purchase until the building is placed or placement mode is exited.
    /// </summary>
    public bool BuildingInPlacement;

    /// <summary>
    /// Scratch reference that LoadBuildings points at each spawned building's component in turn.
    /// </summary>
    [HideInInspector]
    BuildingStats loadedStats = new BuildingStats();
    private BuildingStats temp = new BuildingStats();
	/// <summary>
	/// Defaults to 60 and is exposed only through the property below.
	/// </summary>
	private float resourcesAcumulationInterval = 60f;
    public float ResourcesAcumulationInterval{get {return resourcesAcumulationInterval;} set {resourcesAcumulationInterval = value;}}
    private float acumulatedFood, acumulatedWood, acumulatedStone, acumulatedIron, acumulatedGold;

    /// <summary>
    /// Runs before Start and before any load call, so both lists exist even when nothing is loaded.
    /// </summary>
    void Awake()
    {
        BStatsList = new List<BuildingStats>();
        BuildingData = new List<SQL.Tablas.Playerbuildings>();
        b = new SQL.Tablas.Buildings();
    }

    void Start()
    {
        // Uses the first child of this object, so the hierarchy must keep the spawn container at
        // index 0.
        SpawningArray = transform.GetChild(0).gameObject;
        StartCoroutine(InitialDeactivateEbsAreas());
    }

    /// <summary>
    /// Leaves the build areas visible for two seconds after Start before hiding them.
    /// </summary>
    IEnumerator InitialDeactivateEbsAreas()
    {
        yield return new WaitForSeconds(2);
        BuildingAreas.SetActive(false);
    }

    /// <summary>
    /// Keeps the passed list itself as BuildingData, so later edits change the caller's list too.
    /// </summary>
    public void LoadBuildings(List<SQL.Tablas.Playerbuildings> listBuildings)
    {
        BuildingData = listBuildings;

        for (int i = 0; i < listBuildings.Count; i++)
        {
            // Rows with Id 1 or lower spawn no object but stay in BuildingData.
            if(listBuildings[i].Id > 1)
            {
                // Takes the first Buildings row whose Id equals the stored kind; an empty result
                // makes the [0] index throw.
                b = Singleton<GameController>.Instance.dBAccess.GetTable<SQL.Tablas.Buildings>("Buildings", "Id=" + listBuildings[i].Buildingkind)[0];
			    // The object's type comes from the kind number, e.g. kind 4 loads a Farm.
			    GameObject g = Singleton<GameController>.Instance.loader.BuildingLoad(GetBuildingTypeByNumber(listBuildings[i].Buildingkind));
			    // Per-instance values come from the stored row; static values such as housing,
			    // output and costs come from the Buildings row b.
			    loadedStats = g.GetComponent<BuildingStats>();
			    loadedStats.Id = listBuildings[i].Id;
			    loadedStats.Name = b.Name;
			    loadedStats.Rotation = listBuildings[i].Rotation;
			    loadedStats.XPosition = listBuildings[i].Xposition;
			    loadedStats.ZPosition = listBuildings[i].Zposition;
			    loadedStats.Worker1 = listBuildings[i].Worker1;
			    loadedStats.Worker2 = listBuildings[i].Worker2;
			    loadedStats.Worker3 = listBuildings[i].Worker3;
			    loadedStats.Worker4 = listBuildings[i].Worker4;
			    loadedStats.Worker5 = listBuildings[i].Worker5;
			    loadedStats.Worker6 = listBuildings[i].Worker6;
			    loadedStats.Worker7 = listBuildings[i].Worker7;
			    loadedStats.Worker8 = listBuildings[i].Worker8;
			    loadedStats.Worker9 = listBuildings[i].Worker9;
			    loadedStats.Worker10 = listBuildings[i].Worker10;
			    loadedStats.BuildingKind = listBuildings[i].Buildingkind;
			    loadedStats.UnderConstruction = listBuildings[i].UnderConstruction;
			    loadedStats.BuildTimeLeft = listBuildings[i].BuildTimeLeft;
			    loadedStats.User1 = listBuildings[i].User1;
			    loadedStats.User2 = listBuildings[i].User2;
			    loadedStats.User3 = listBuildings[i].User3;
			    loadedStats.User4 = listBuildings[i].User4;
			    loadedStats.User5 = listBuildings[i].User5;
			    loadedStats.User6 = listBuildings[i].User6;
			    loadedStats.User7 = listBuildings[i].User7;
			    loadedStats.User8 = listBuildings[i].User8;
			    loadedStats.User9 = listBuildings[i].User9;
			    loadedStats.User10 = listBuildings[i].User10;
			    loadedStats.Housing = b.Housing;
			    loadedStats.Food = b.Food;
			    loadedStats.Wood = b.Wood;
			    loadedStats.Stone = b.Stone;
			    loadedStats.Iron = b.Iron;
			    loadedStats.Gold = b.Gold;
			    loadedStats.ConstructionTime = b.ConstructionTime;
			    loadedStats.WoodRequired = b.WoodRequired;
			    loadedStats.StoneRequired = b.StoneRequired;
			    loadedStats.IronRequired = b.IronRequired;
			    loadedStats.MaxUsers = b.Users;
			    // Stored positions are whole numbers, and the height is always set to zero.
			    g.transform.position = new Vector3(loadedStats.XPosition, 0f, loadedStats.ZPosition);
			    g.transform.rotation = Quaternion.Euler(new Vector3(0f, (float)loadedStats.Rotation, 0f));
			    // Called before the component joins BStatsList; what it removes is up to
			    // BuildingStats.
			    g.GetComponent<BuildingStats>().DestroyPreviewOnLoad();
			    BStatsList.Add(g.GetComponent<BuildingStats>());

			    // Only kinds whose table row lists workers get a map marker.
			    if(b.Workers > 0)
			    {
                    // The pooled marker is chosen by the building's English display name; the null
                    // check covers the case where the pool returns none.
                    loadedStats.Marker = BuildingIcons.InstantiateAPS(Singleton<GameController>.Instance.textManager.DM.GetText(loadedStats.Name).English, g.transform.position, Quaternion.Euler(Vector3.zero));
				    if(loadedStats.Marker != null)
				    {
                        // FollowTarget keeps the marker on the building's transform.
                        loadedStats.Marker.GetComponent<FollowTarget>().target = g.transform;
				    }
			    }
            }



        }

        // Runs once after all buildings exist, so citizens see the full list at once.
        Singleton<GameController>.Instance.citizControl.InitialSpareDestinationCheck(BStatsList);

        if (BStatsList.Count > 0)
        {
            SelectedBuilding = BStatsList[0];
		}
	}

    /// <summary>
    /// Starts at index 2, so listBuildings[2] becomes MaxBuildings[0]; for kind 4
    /// PurchaseNewBuilding then reads MaxBuildings[2], copied from listBuildings[4].
    /// </summary>
    public void StartMaxBuildingList(List<SQL.Tablas.Buildings> listBuildings)
    {

        for (int i = 2; i < listBuildings.Count; i++)
        {
            MaxBuildings.Add(listBuildings[i].MaxBuildingKind);
        }
    }

    /// <summary>
    /// Builds a fresh row from a component's persisted fields and also writes it into BuildingData.
    /// </summary>
    public SQL.Tablas.Playerbuildings PrepareDataBuilding(BuildingStats bstats)
    {
        SQL.Tablas.Playerbuildings pl = new SQL.Tablas.Playerbuildings();
        pl.Id = bstats.Id;
        pl.Rotation = bstats.Rotation;
        pl.Xposition = bstats.XPosition;
        pl.Zposition = bstats.ZPosition;
        pl.Worker1 = bstats.Worker1;
        pl.Worker2 = bstats.Worker2;
        pl.Worker3 = bstats.Worker3;
        pl.Worker4 = bstats.Worker4;
        pl.Worker5 = bstats.Worker5;
        pl.Worker6 = bstats.Worker6;
        pl.Worker7 = bstats.Worker7;
        pl.Worker8 = bstats.Worker8;
        pl.Worker9 = bstats.Worker9;
        pl.Worker10 = bstats.Worker10;
        pl.User1 = bstats.User1;
        pl.User2 = bstats.User2;
        pl.User3 = bstats.User3;
        pl.User4 = bstats.User4;
        pl.User5 = bstats.User5;
        pl.User6 = bstats.User6;
        pl.User7 = bstats.User7;
        pl.User8 = bstats.User8;
        pl.User9 = bstats.User9;
        pl.User10 = bstats.User10;
        pl.Buildingkind = bstats.BuildingKind;
        pl.UnderConstruction = bstats.UnderConstruction;
        pl.BuildTimeLeft = bstats.BuildTimeLeft;

        // Replaces the first row with the same Id; if none matches, the row is appended on the
        // last pass. With an empty BuildingData the loop body never runs, so nothing is appended.
        for (int i = 0; i < BuildingData.Count; i++)
        {
            if (BuildingData[i].Id == bstats.Id)
            {
                BuildingData[i] = pl;
                break;
            }
            else if (i == BuildingData.Count - 1)
            {
                BuildingData.Add(pl);
            }
        }

        return pl;
    }

    /// <summary>
    /// Sends the row to the database as an insert; the cache is updated as a side effect of
    /// PrepareDataBuilding.
    /// </summary>
    public void NewBuildingDB(BuildingStats bstats)
    {
        Singleton<GameController>.Instance.dM.InsertBuilding(PrepareDataBuilding(bstats));
    }

    public void UpdateBuildingDB(SQL.Tablas.Playerbuildings pl)
    {
        Singleton<GameController>.Instance.dM.UpdateRecord(pl);
    }

    /// <summary>
    /// Every cached row with a matching Id is rebuilt from the component and written out as an
    /// update.
    /// </summary>
    public void UpdateBuildingInfo(BuildingStats stats)
    {
        for(int i = 0; i < BuildingData.Count; i++)
        {
            if (BuildingData[i].Id == stats.Id)
            {
                BuildingData[i] = PrepareDataBuilding(stats);
                UpdateBuildingDB(BuildingData[i]);
            }
        }
    }

    /// <summary>
    /// PrepareDataBuilding has already stored pl unless BuildingData was empty; the Contains check
    /// covers that case. The database insert runs either way.
    /// </summary>
    public void AddBuildingInfo(BuildingStats stats)
    {
        SQL.Tablas.Playerbuildings pl = new SQL.Tablas.Playerbuildings();
        pl = PrepareDataBuilding(stats);
        if (!BuildingData.Contains(pl))
        {
            BuildingData.Add(pl);
        }
        Singleton<GameController>.Instance.dM.InsertBuilding(pl);
    }


/// <summary>
/// Copies one chosen field from the component into the cached row, then writes the whole row. A
/// field value with no case still triggers a write of the unchanged row.
/// </summary>
public void UpdateBuildingField(BuildingStats stats, BuildingField f)
{
    for (int i = 0; i < BuildingData.Count; i++)
    {
        if (BuildingData[i].Id == stats.Id)
        {
            switch (f)
            {
                case BuildingField.Rotation:
                    BuildingData[i].Rotation = stats.Rotation;
                    break;
                case BuildingField.XPosition:
                    BuildingData[i].Xposition = stats.XPosition;
                    break;
                case BuildingField.ZPosition:
                    BuildingData[i].Zposition = stats.ZPosition;
                    break;
                case BuildingField.Worker1:
                    BuildingData[i].Worker1 = stats.Worker1;
                    break;
                case BuildingField.Worker2:
                    BuildingData[i].Worker2 = stats.Worker2;
                    break;
                case BuildingField.Worker3:
                    BuildingData[i].Worker3 = stats.Worker3;
                    break;
                case BuildingField.Worker4:
                    BuildingData[i].Worker4 = stats.Worker4;
                    break;
                case BuildingField.Worker5:
                    BuildingData[i].Worker5 = stats.Worker5;
                    break;
                case BuildingField.Worker6:
                    BuildingData[i].Worker6 = stats.Worker6;
                    break;
                case BuildingField.Worker7:
                    BuildingData[i].Worker7 = stats.Worker7;
                    break;
                case BuildingField.Worker8:
                    BuildingData[i].Worker8 = stats.Worker8;
                    break;
                case BuildingField.Worker9:
                    BuildingData[i].Worker9 = stats.Worker9;
                    break;
                case BuildingField.Worker10:
                    BuildingData[i].Worker10 = stats.Worker10;
                    break;
                case BuildingField.User1:
                    BuildingData[i].User1 = stats.User1;
                    break;
                case BuildingField.User2:
                    BuildingData[i].User2 = stats.User2;
                    break;
                case BuildingField.User3:
                    BuildingData[i].User3 = stats.User3;
                    break;
                case BuildingField.User4:
                    BuildingData[i].User4 = stats.User4;
                    break;
                case BuildingField.User5:
                    BuildingData[i].User5 = stats.User5;
                    break;
                case BuildingField.User6:
                    BuildingData[i].User6 = stats.User6;
                    break;
                case BuildingField.User7:
                    BuildingData[i].User7 = stats.User7;
                    break;
                case BuildingField.User8:
                    BuildingData[i].User8 = stats.User8;
                    break;
                case BuildingField.User9:
                    BuildingData[i].User9 = stats.User9;
                    break;
                case BuildingField.User10:
                    BuildingData[i].User10 = stats.User10;
                    break;
            }
            UpdateBuildingDB(BuildingData[i]);
        }
    }
}

    /// <summary>
    /// Acts on SelectedBuilding, so that must be set and its entrance assigned before this runs.
    /// </summary>
    public void DeletePlayerBuilding()
	{

        // Closes the building panels and menu before the building disappears.
        Singleton<GameController>.Instance.uIC.ButtonOpenBuilding.SetActive(false);
        Singleton<GameController>.Instance.uIC.BuildingInfo.SetActive(false);
        Singleton<GameController>.Instance.inputControl.ActivateMenu(false);
       
        // Moving the spawn container to the entrance also moves its children, which become the
        // release points for workers.
        SpawningArray.transform.position = SelectedBuilding.entrance.transform.position;

		// The citizen list is read once; each slot value is a citizen Id, and 0 means empty.
		List<CitizenStats> CitFromList = Singleton<GameController>.Instance.citizControl.CitizenList;
		for (int i = 0; i < SelectedBuilding.workers.Count; i++) {
			if (SelectedBuilding.workers [i] != 0) {
				for (int j = 0; j < CitFromList.Count; j++) {
					if (SelectedBuilding.workers [i] == CitFromList [j].Id) {
						CitFromList [j].WorkBuilding = 0;
						CitFromList [j].Working = false;
						// Worker slot i uses child i of SpawningArray, so the container needs at
						// least as many children as the building has worker slots.
						CitFromList [j].transform.position = SpawningArray.transform.GetChild (i).position;
						CitFromList [j].GetComponent<NavMeshAgent> ().enabled = true;
						// Switches the citizen's last child back on and re-enables its agent,
						// collider and animator, after which the citizen record is saved.
						CitFromList [j].transform.GetChild (CitFromList [j].transform.childCount - 1).gameObject.SetActive (true);
						Singleton<GameController>.Instance.citizControl.UpdateCitizenInfo (CitFromList [j]);
						CitFromList [j].GetComponent<Collider> ().enabled = true;
						CitFromList [j].GetComponent<Animator> ().enabled = true;
						break;
					}
				}
			}
		}

		// Residents only lose their home link; unlike workers, they are not moved or saved here.
		for (int i = 0; i < SelectedBuilding.Users.Count; i++) {
			if (SelectedBuilding.Users [i] != 0) {
				for (int j = 0; j < CitFromList.Count; j++) {
					if (SelectedBuilding.Users [i] == CitFromList [j].Id) {
						CitFromList [j].HouseBuilding = 0;
						break;
					}
				}
			}
		}
        if(SelectedBuilding.Housing != 0)
        {
            // Takes the building's housing back out of the kingdom totals.
            Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Housing, SelectedBuilding.Housing, true);
        }

        // Every cached row with the selected Id is removed, while the inner loop removes only the
        // first live component with that Id.
        for (int i = 0; i < BuildingData.Count; i++)
        {
            if (BuildingData[i].Id == SelectedBuilding.Id)
            {
                // The database record is deleted before the in-memory row is removed. RemoveAt
                // shifts later rows down, so the index steps back to check the shifted row.
                Singleton<GameController>.Instance.dM.DeleteBuilding(BuildingData[i]);
                BuildingData.RemoveAt(i);
                i--;


                for (int j = 0; j < BStatsList.Count; j++)
                {
                    if (BStatsList[j].Id == SelectedBuilding.Id)
                    {
                        // The shared particle object is moved to the building and switched on;
                        // ExplosionReusable turns it off four seconds later.
                        DestroyParticles.transform.position = BStatsList[j].gameObject.transform.position;
                        DestroyParticles.SetActive(true);
                        StartCoroutine(ExplosionReusable());
                        // Coroutines are stopped before the delayed Destroy, so the building runs
                        // no logic during its last 1.7 seconds.
                        BStatsList[j].StopAllCoroutines();
                        Destroy(BStatsList[j].gameObject, 1.7f);
                        if(BStatsList[j].Marker != null)
                        {
                            // The marker leaves the map and is switched off right away, while the
                            // building object lingers until it is destroyed.
                            Singleton<GameController>.Instance.uIC.Minimap.GetComponent<MinimapDisplay>().RemoveLocation(BStatsList[j].Marker.GetComponent<HyperLuminalGames.Location>());
                            BStatsList[j].Marker.SetActive(false);
                        }

                        BStatsList.RemoveAt(j);
                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Delays the hide of DestroyParticles, which is shared, so a second demolition within four
    /// seconds moves the same effect.
    /// </summary>
    public IEnumerator ExplosionReusable()
    {
        yield return new WaitForSeconds(4f);
        DestroyParticles.SetActive(false);
    }

    /// <summary>
    /// Builds stats for a new building from the Buildings table entry whose Name matches, with all
    /// worker and user slots empty.
    /// </summary>
    public BuildingStats NewPlayerBuilding(BuildingType b, Vector3 buildingposition, int rotation)
    {
        BuildingStats buildStat = new BuildingStats();
		//Name=name from prefab is with no spaces and words uppercased
		//To compare it with the stored building name we have to add "BUILDING_" and replace " " by "_"
		string text = "BUILDING_";
		// Enum names give the key, e.g. BuildingType.Farm is compared as BUILDING_FARM.
		string name = b.ToString();
		name.Replace (" ", "_");
		Debug.Log (text + name.ToUpper());
		// If no row matches, the default stats are returned; if several match, the last one wins.
		for (int i = 0; i < Singleton<GameController>.Instance.dM.buildings.Count; i++) {
			if (Singleton<GameController>.Instance.dM.buildings [i].Name == (text + (name.ToUpper()))) {
				
				SQL.Tablas.Buildings buildingRow = Singleton<GameController>.Instance.dM.buildings [i];
				// The new Id is one past the highest Id the data manager reports for
				// Playerbuildings.
				buildStat.Id = Singleton<GameController>.Instance.dM.GetMaxIDBuilding("Playerbuildings")+1;
                buildStat.BuildingKind = buildingRow.Id;
				buildStat.Name = buildingRow.Name;
				buildStat.Rotation = rotation;
				// The cast to int drops the fraction, e.g. x = 12.8 is stored as 12.
				buildStat.XPosition = (int)buildingposition.x;
				buildStat.ZPosition = (int)buildingposition.z;
                buildStat.ConstructionTime = buildingRow.ConstructionTime;
				buildStat.Housing = buildingRow.Housing;
				buildStat.Food = buildingRow.Food;
				buildStat.Wood = buildingRow.Wood;
				buildStat.Stone = buildingRow.Stone;
				buildStat.Iron = buildingRow.Iron;
				buildStat.Gold = buildingRow.Gold;
				buildStat.WoodRequired = buildingRow.WoodRequired;
				buildStat.StoneRequired = buildingRow.StoneRequired;
				buildStat.IronRequired = buildingRow.IronRequired;
				buildStat.Worker1 = 0;
				buildStat.Worker2 = 0;
				buildStat.Worker3 = 0;
				buildStat.Worker4 = 0;
				buildStat.Worker5 = 0;
				buildStat.Worker6 = 0;
				buildStat.Worker7 = 0;
				buildStat.Worker8 = 0;
				buildStat.Worker9 = 0;
				buildStat.Worker10 = 0;
				buildStat.User1 = 0;
				buildStat.User2 = 0;
				buildStat.User3 = 0;
				buildStat.User4 = 0;
				buildStat.User5 = 0;
				buildStat.User6 = 0;
				buildStat.User7 = 0;
				buildStat.User8 = 0;
				buildStat.User9 = 0;
				buildStat.User10 = 0;
				buildStat.MaxUsers = buildingRow.Users;
                buildStat.UnderConstruction = false;

                // Time left starts at the full construction time.
                buildStat.BuildTimeLeft = buildingRow.ConstructionTime;
			}
		}

        return buildStat;

    }

    /// <summary>
    /// Copies every field of a data-only stats object onto the scene component, including the
    /// static table values.
    /// </summary>
    public void PopulateGameObjectBuildingStats(BuildingStats obj, BuildingStats data)
    {

        obj.Id = data.Id;
        obj.BuildingKind = data.BuildingKind;
        obj.Name = data.Name;
        obj.Rotation = data.Rotation;
        obj.XPosition = data.XPosition;
        obj.ZPosition = data.ZPosition;
        obj.ConstructionTime = data.ConstructionTime;
        obj.Housing = data.Housing;
        obj.Food = data.Food;
        obj.Wood = data.Wood;
        obj.Stone = data.Stone;
        obj.Iron = data.Iron;
        obj.Gold = data.Gold;
        obj.WoodRequired = data.WoodRequired;
        obj.StoneRequired = data.StoneRequired;
        obj.IronRequired = data.IronRequired;
        obj.Worker1 = data.Worker1;
        obj.Worker2 = data.Worker2;
        obj.Worker3 = data.Worker3;
        obj.Worker4 = data.Worker4;
        obj.Worker5 = data.Worker5;
        obj.Worker6 = data.Worker6;
        obj.Worker7 = data.Worker7;
        obj.Worker8 = data.Worker8;
        obj.Worker9 = data.Worker9;
        obj.Worker10 = data.Worker10;
        obj.User1 = data.User1;
        obj.User2 = data.User2;
        obj.User3 = data.User3;
        obj.User4 = data.User4;
        obj.User5 = data.User5;
        obj.User6 = data.User6;
        obj.User7 = data.User7;
        obj.User8 = data.User8;
        obj.User9 = data.User9;
        obj.User10 = data.User10;
        obj.MaxUsers = data.MaxUsers;
        obj.UnderConstruction = data.UnderConstruction;
        obj.BuildTimeLeft = data.BuildTimeLeft;


    }

    /// <summary>
    /// Expects a kind of 2 or more, because the limit is read at t-2.
    /// </summary>
    public void PurchaseNewBuilding(int t)
    {
        Debug.Log("Purchasing building");
        BuildingType B = GetBuildingTypeByNumber(t);

        // The limit check counts placed buildings only; then kingdomControl.PurchaseBuilding
        // decides whether the purchase goes through before placement begins.
        if (GetBuildingCountByKind(t) < MaxBuildings[t-2])
        {
            if (Singleton<GameController>.Instance.kingdomControl.PurchaseBuilding(B))
            {
                Singleton<GameController>.Instance.uIC.BuildingSelectedOpenPlacementMenu();
                Singleton<GameController>.Instance.inputControl.ActivateMenu(false);
                BuildingInPlacement = true;
                SelectBuildingToPlace(t);
                // Remembered so PlaceBuildingPrefab can tell which kind was placed.
                ind = t;
            }
        }
        else
        {
            // The warning text is followed by the enum name of the kind.
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_MAX_BUILDING_REACHED) + B.ToString());
        }
    }

    #region Building_placement

    /// <summary>
    /// Completes placement: builds stats, fills the placed object's component, records it, spends
    /// resources and attaches a marker.
    /// </summary>
    public void BuildingPlacedOnScene(BuildingType t, GameObject building)
    {
        BuildingStats bs = new BuildingStats();
        // Rotation is the y Euler angle truncated to an int, e.g. 44.9 degrees becomes 44.
        bs = NewPlayerBuilding(t, building.transform.position, (int)building.transform.rotation.eulerAngles.y);
        BuildingStats bStats = building.GetComponent<BuildingStats>();

        
        
        PopulateGameObjectBuildingStats(bStats,bs);
        // The component joins BStatsList before AddBuildingInfo inserts its database row.
        BStatsList.Add(bStats);

        AddBuildingInfo(bStats);

        Singleton<GameController>.Instance.citizControl.CheckNewSpareDestination(bStats);



        // Resources are spent once for each table row named after the kind, each in its own
        // coroutine.
        for (int i = 0; i < Singleton<GameController>.Instance.dM.buildings.Count; i++)
        {
            if (Singleton<GameController>.Instance.dM.buildings[i].Name == "BUILDING_" + t.ToString().ToUpper())
            {
                StartCoroutine(SpendResources(Singleton<GameController>.Instance.dM.buildings[i]));
            }
        }


        Debug.Log(Singleton<GameController>.Instance.textManager.DM.GetText(bs.Name).English);
        // Unlike LoadBuildings, a marker is requested here whatever the worker count.
        bStats.Marker = BuildingIcons.InstantiateAPS(Singleton<GameController>.Instance.textManager.DM.GetText(bs.Name).English, building.transform.position, Quaternion.Euler(Vector3.zero));
				    if(bStats.Marker != null)
				    {
                        bStats.Marker.GetComponent<FollowTarget>().target = building.transform;
				    }


        // Ends placement mode and brings back the main buttons that SelectBuildingToPlace hid.
        DisableBuildingAreas();
        BuildingInPlacement = false;
        Singleton<GameController>.Instance.uIC.MainButtonSection.SetActive(true);
    }




    /// <summary>
    /// Maps stored kind numbers to BuildingType; numbers outside 1 to 24, such as 0 or 25, fall
    /// back to Castle.
    /// </summary>
    public BuildingType GetBuildingTypeByNumber(int i)
    {
        BuildingType b = BuildingType.Castle;

        switch (i)
        {
            case 1: b = BuildingType.Castle; break;
            case 2: b = BuildingType.Wall; break;
            case 3: b = BuildingType.House; break;
            case 4: b = BuildingType.Farm; break;
            case 5: b = BuildingType.Mill; break;
            case 6: b = BuildingType.Sawmill; break;
            case 7: b = BuildingType.Mine; break;
            case 8: b = BuildingType.Dock; break;
            case 9: b = BuildingType.Barracks; break;
            case 10: b = BuildingType.TrainingField; break;
            case 11: b = BuildingType.Tower; break;
            case 12: b = BuildingType.Fence; break;
            case 13: b = BuildingType.StoneFence; break;
            case 14: b = BuildingType.Crop; break;
            case 15: b = BuildingType.Market; break;
            case 16: b = BuildingType.Graveyard; break;
            case 17: b = BuildingType.Forge; break;
            case 18: b = BuildingType.WizardTower; break;
            case 19: b = BuildingType.Road; break;
            case 20: b = BuildingType.Inn; break;
            case 21: b = BuildingType.Prision; break;
            case 22: b = BuildingType.Stable; break;
            case 23: b = BuildingType.Tournament; break;
            case 24: b = BuildingType.AirShipField; break;
        }
        return b;
    }

    

	/// <summary>
	/// The kind number also indexes the placement prefab collection, so Prefabs[Index] must match
	/// that kind.
	/// </summary>
	public void SelectBuildingToPlace(int Index){
		Singleton<GameController>.Instance.uIC.MainButtonSection.SetActive (false);
        Singleton<GameController>.Instance.ebsPlacement.SelectPrefab(Singleton<GameController>.Instance.ebs_ebm.Collection.Prefabs[Index]);
        Singleton<GameController>.Instance.ebsPlacement.ChangeMode(EbsModeEnum.Placement);
        ActivateLandBuildAreas(Index);
    }
    /// <summary>
    /// Placement is finished only when PlacePrefab returns true; the object it placed is read from
    /// lastPlacedPrefab.
    /// </summary>
    public void PlaceBuildingPrefab()
    {
        if (Singleton<GameController>.Instance.ebsPlacement.PlacePrefab())
        {
            Singleton<GameController>.Instance.uIC.constructionConfirmationPanel.SetActive(false);
            BuildingPlacedOnScene(GetBuildingTypeByNumber(ind), Singleton<GameController>.Instance.ebs_ebm.lastPlacedPrefab);
        }
    }

      
    public void ExitBuildingPlacementMode()
    {
        Singleton<GameController>.Instance.ebsPlacement.ChangeMode(EbsModeEnum.None);
        Singleton<GameController>.Instance.ebsPlacement.CancelPreview();
        DisableBuildingAreas();
        Singleton<GameController>.Instance.inputControl.ActivateMenu(false);
        BuildingInPlacement = false;
    }
    /// <summary>
    /// The angle is the current y axis plus 45, times i; with y = 0 and i = -1 the preview gets (0,
    /// -45, 0).
    /// </summary>
    public void RotatePlacementPrefab(int i)
    {
        Singleton<GameController>.Instance.ebsPlacement.RotatePreview(new Vector3(0, Singleton<GameController>.Instance.ebsPlacement.CurrentPrefab.RotationAxis.y + 45, 0) * i);
    }
	 /// <summary>
	 /// Waits for the end of the frame, then charges wood, stone and iron from the table row and
	 /// adds the building's housing.
	 /// </summary>
	 public IEnumerator SpendResources(SQL.Tablas.Buildings bu)
    {
        yield return new WaitForEndOfFrame();
        Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Wood, bu.WoodRequired, false);

        Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Stone, bu.StoneRequired, false);

        Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Iron, bu.IronRequired, true);

        Singleton<GameController>.Instance.kingdomControl.NewBuilding(bu.Housing);

    }


    /// <summary>
    /// BuildingAreas always turns on; LandBuildAreas turns on only for kind 8, which
    /// GetBuildingTypeByNumber maps to Dock.
    /// </summary>
    public void ActivateLandBuildAreas(int i)
    {
        BuildingAreas.SetActive(true);
        if(i == 8)
        {
            LandBuildAreas.SetActive(true);
        }
        else
        {
            LandBuildAreas.SetActive(false);
        }
    }
public void DisableBuildingAreas()
{
    BuildingAreas.SetActive(false);
}
#endregion


#region Control_Logic

/// <summary>
/// Hands the currently selected citizen to the building, which handles the slot assignment.
/// </summary>
public void AddWorker(BuildingStats bstats)
{
    bstats.NewWorker(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
}

    /// <summary>
    /// Returns the first building with the Id, or else the first building in the list; null only
    /// when the list is empty.
    /// </summary>
    public BuildingStats GetBuildingById(int id)
    {
        if (BStatsList.Count > 0)
        {

            for (int i = 0; i < BStatsList.Count; i++)
            {
                if (BStatsList[i].Id == id)
                {
                    return BStatsList[i];
                }
            }
		return BStatsList[0];
		}else
		{
			Debug.Log ("No building selected for this citizen!!");
			return null;
		}
    }
    
           
    /// <summary>
    /// Returns the first building of the kind, or null when there is none.
    /// </summary>
    public BuildingStats GetBuildingByKind(int kind)
    {
        for (int i = 0; i < BStatsList.Count; i++)
        {
            if (BStatsList[i].BuildingKind == kind)
            {
                    return BStatsList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Counts live buildings of the kind; a building still in placement is not counted until it is
    /// placed.
    /// </summary>
    public int GetBuildingCountByKind(int kind)
    {
        int cant = 0;
        for (int i = 0; i < BStatsList.Count; i++)
        {
            if(BStatsList[i].BuildingKind == kind)
            {
                cant++;
            }
        }
        return cant;

    }


#endregion 

}
