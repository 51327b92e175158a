/*
 * Holds one placed building's serialized data and turns its assigned workers into kingdom
 * resources. On Start it copies the ten worker and ten user fields into the workers and Users
 * lists. A coroutine then waits a configured interval in fixed steps and calls AcumulateResources,
 * which weighs each resource rate by the matching skill of every worker found in the citizen list
 * and passes the totals to AddKingdomResources for payout. Hiring, firing and bed changes write
 * both the list entry and the matching numbered field, so the two stay in step when
 * UpdateBuildingInfo runs on pause or quit. TellMeIncome and GoldWaste add this building's share
 * into caller-supplied totals without changing its own state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BuildingStats : MonoBehaviour {

    /// <summary>
    /// Set by GetKingdom at the end of the first frame; it is null before that.
    /// </summary>
    KingdomController kC;

    [SerializeField] private int id;
    [SerializeField] private int buldingKind;
    [SerializeField] private string name;
    [SerializeField] private int constructionTime;
    [SerializeField] private int woodRequired;
    [SerializeField] private int stoneRequired;
    [SerializeField] private int ironRequired;
    [SerializeField] private int maxusers;
    /// <summary>
    /// Added to index 0 of the totals in TellMeIncome.
    /// </summary>
    [SerializeField] private int housing;
    /// <summary>
    /// Per-worker base rates. A positive rate is produced, scaled by a worker skill. Negative food
    /// and wood rates are summed through Trade, and negative gold only counts in a TRAININGFIELD,
    /// through Combat. Negative stone and iron are ignored. If all five rates are 0, the payout
    /// loop never starts.
    /// </summary>
    [SerializeField] private int food;
    [SerializeField] private int wood;
    [SerializeField] private int stone;
    [SerializeField] private int iron;
    [SerializeField] private int gold;
    [SerializeField] private int rotation;
    [SerializeField] private int xPosition;
    [SerializeField] private int zPosition;
    /// <summary>
    /// Ten serialized worker slots holding citizen Ids, with 0 marking a free slot. They mirror
    /// workers[0] to workers[9], and every method here that changes a list entry also writes the
    /// matching field.
    /// </summary>
    [SerializeField] private int worker1;
    [SerializeField] private int worker2;
    [SerializeField] private int worker3;
    [SerializeField] private int worker4;
    [SerializeField] private int worker5;
    [SerializeField] private int worker6;
    [SerializeField] private int worker7;
    [SerializeField] private int worker8;
    [SerializeField] private int worker9;
    [SerializeField] private int worker10;

    /// <summary>
    /// Ten serialized user slots with the same layout, mirrored by the Users list.
    /// </summary>
    [SerializeField] private int user1;
    [SerializeField] private int user2;
    [SerializeField] private int user3;
    [SerializeField] private int user4;
    [SerializeField] private int user5;
    [SerializeField] private int user6;
    [SerializeField] private int user7;
    [SerializeField] private int user8;
    [SerializeField] private int user9;
    [SerializeField] private int user10;

    [SerializeField] private bool underConstruction;
    [SerializeField] private int buildTimeLeft;

    /// <summary>
    /// Running totals carried between payouts. AcumulateResources adds to them, and
    /// AddKingdomResources pays whole units and resets a total to 0 once it is paid.
    /// </summary>
    private float foodOverTime;
    private float woodOverTime;
    private float stoneOverTime;
    private float ironOverTime;
    private float goldOverTime;

    /// <summary>
    /// Copied from buildingControl once, when BuildingAutoCheck starts, so a later change to that
    /// setting does not reach a loop that is already running.
    /// </summary>
    private float res_acumulation_Interval;

    /// <summary>
    /// List view of worker1 to worker10: index i matches WorkerN with N = i + 1, and 0 marks a free
    /// slot. It is filled by AddWorkers_Users, and code that changes an entry must also set the
    /// matching numbered field.
    /// </summary>
    public List<int> workers = new List<int>();
    /// <summary>
    /// Same layout for user1 to user10.
    /// </summary>
    public List<int> Users = new List<int>();

    public int Id
    {get {return id;} set {id = value;}}
    public int BuildingKind
    {get {return buldingKind;} set {buldingKind = value;}}
    public string Name
    { get { return name; } set { name = value; } }
    public int ConstructionTime
    { get { return constructionTime; } set { constructionTime = value; } }
    public int WoodRequired
    { get { return woodRequired; } set { woodRequired = value; } }
    public int StoneRequired
    { get { return stoneRequired; } set { stoneRequired = value; } }
    public int IronRequired
    { get { return ironRequired; } set { ironRequired = value; } }
    public int MaxUsers
    { get { return maxusers; } set { maxusers = value; } }
    public int Housing
    { get { return housing; } set { housing = value; } }
    public int Food
    { get { return food; } set { food = value; } }
    public int Wood
    { get { return wood; } set { wood = value; } }
    public int Stone
    { get { return stone; } set { stone = value; } }
    public int Iron
    { get { return iron; } set { iron = value; } }
    public int Gold
    { get { return gold; } set { gold = value; } }   
    public int Rotation
    { get{return rotation;} set {rotation = value;}}
    public int XPosition
    {get{return xPosition;} set {xPosition = value;}}
    public int ZPosition
    {get{return zPosition;} set {zPosition = value;}}
    public int Worker1
    {get{return worker1;} set {worker1 = value;}}
    public int Worker2
    {get{return worker2;} set {worker2 = value;}}
    public int Worker3
    {get{return worker3;} set {worker3 = value;}}
    public int Worker4
    {get{return worker4;} set {worker4 = value;}}
    public int Worker5
    {get{return worker5;} set {worker5 = value;}}
    public int Worker6
    {get{return worker6;} set {worker6 = value;}}
    public int Worker7
    {get{return worker7;} set {worker7 = value;}}
    public int Worker8
    {get{return worker8;} set {worker8 = value;}}
    public int Worker9
    {get{return worker9;} set {worker9 = value;}}
    public int Worker10 {get { return worker10; } set { worker10 = value; } }
    public int User1
    { get { return user1; } set { user1 = value; } }
    public int User2
    { get { return user2; } set { user2 = value; } }
    public int User3
    { get { return user3; } set { user3 = value; } }
    public int User4
    { get { return user4; } set { user4 = value; } }
    public int User5
    { get { return user5; } set { user5 = value; } }
    public int User6
    { get { return user6; } set { user6 = value; } }
    public int User7
    { get { return user7; } set { user7 = value; } }
    public int User8
    { get { return user8; } set { user8 = value; } }
    public int User9
    { get { return user9; } set { user9 = value; } }
    public int User10 {get { return user10; } set { user10 = value; } }
    public bool UnderConstruction
    {get{return underConstruction;} set {underConstruction = value;}}
    public int BuildTimeLeft
    { get { return buildTimeLeft; } set { buildTimeLeft = value; } }
    /// <summary>
    /// Destroyed by DestroyPreviewOnLoad.
    /// </summary>
    public GameObject Preview;
    public Transform entrance;
    public GameObject Marker;
    /// <summary>
    /// One instance is reused by every yield in BuildingAutoCheck rather than a new one being
    /// allocated each fixed step.
    /// </summary>
    private YieldInstruction waitforFixed = new WaitForFixedUpdate();

    /// <summary>
    /// Start runs as a coroutine. It starts GetKingdom, fills the slot lists at once, starts the
    /// payout loop, and after 3 seconds removes a child if a Rigidbody is found.
    /// </summary>
    IEnumerator Start()
    {
        StartCoroutine(GetKingdom());
        // This must run before the first AcumulateResources, which reads the workers list; that
        // first payout is at least one interval away.
        AddWorkers_Users();
        StartCoroutine(BuildingAutoCheck());
        yield return new WaitForSeconds(3f);
        // GetComponentInChildren also checks this object itself. The child destroyed is always
        // child 0, regardless of where the Rigidbody was found.
        if(gameObject.transform.GetComponentInChildren<Rigidbody>())
            {Destroy(gameObject.transform.GetChild(0).gameObject);}
    }

    private void OnDisable()
    {
        StopCoroutine(BuildingAutoCheck());
    }

    private void OnApplicationQuit()
    {
        // Hands this building to buildingControl with its current fields, including the numbered
        // worker and user slots; the same call runs on pause.
        GameController.Instance.buildingControl.UpdateBuildingInfo(this);
    }
    private void OnApplicationPause()
    {
        GameController.Instance.buildingControl.UpdateBuildingInfo(this);
    }
    public IEnumerator GetKingdom()
    {
        // The controller reference is read at the end of the first frame, not during Start itself.
        yield return new WaitForEndOfFrame();
        kC = GameController.Instance.kingdomControl;
    }

    public void AddWorkers_Users()
    {
        // Both lists are always filled together, so checking workers alone is enough to clear both
        // before a refill. After this call each list holds exactly ten entries, so a repeat call
        // does not duplicate slots.
        if (workers.Count > 0) { workers.RemoveRange(0, workers.Count); Users.RemoveRange(0, Users.Count); }
        // Copies the numbered fields in order: index 0 gets Worker1 and index 9 gets Worker10.
        workers.Add(Worker1);
        workers.Add(Worker2);
        workers.Add(Worker3);
        workers.Add(Worker4);
        workers.Add(Worker5);
        workers.Add(Worker6);
        workers.Add(Worker7);
        workers.Add(Worker8);
        workers.Add(Worker9);
        workers.Add(Worker10);

        Users.Add(user1);
        Users.Add(user2);
        Users.Add(user3);
        Users.Add(user4);
        Users.Add(user5);
        Users.Add(user6);
        Users.Add(user7);
        Users.Add(user8);
        Users.Add(user9);
        Users.Add(user10);
    }

    public void NewWorker(CitizenStats cstats)
    {
        // A citizen already in one of the slots is not hired twice.
        for (int i = 0; i < workers.Count; i++)
        { if (workers[i] == cstats.Id) { return;} }
        // Takes the first free slot. For example, a citizen with Id 7 on a building whose slots
        // read 3, 0, 0 goes to index 1 and Worker2. With no free slot nothing changes, and the
        // citizen's WorkBuilding is left as it was.
        for (int j = 0; j < workers.Count; j++)
        {
            if (workers[j] == 0) { cstats.WorkBuilding = Id;
                                   workers[j] = cstats.Id;
                // Mirrors the list index into the matching serialized field.
                switch (j)
                {
                    case 0:
                           Worker1 = cstats.Id;
                        break;
                    case 1:
                           Worker2 = cstats.Id;
                        break;
                    case 2:
                           Worker3 = cstats.Id;
                        break;
                    case 3:
                           Worker4 = cstats.Id;
                        break;
                    case 4:
                           Worker5 = cstats.Id;
                        break;
                    case 5:
                           Worker6 = cstats.Id;
                        break;
                    case 6:
                           Worker7 = cstats.Id;
                        break;
                    case 7:
                           Worker8 = cstats.Id;
                        break;
                    case 8:
                           Worker9 = cstats.Id;
                        break;
                    case 9:
                           Worker10 = cstats.Id;
                        break;
                    default:
                        break;
                }
                return;
            }
        }
    }

    /// <summary>
    /// A building whose Food, Wood, Stone, Iron and Gold are all 0 never enters the loop. Otherwise
    /// it pays out once every interval, forever.
    /// </summary>
    IEnumerator BuildingAutoCheck(){
        res_acumulation_Interval = GameController.Instance.buildingControl.ResourcesAcumulationInterval;
        // One fixed step passes before the rates are checked, so rates set before that step are
        // seen. The check is made only once.
        yield return waitforFixed;
        if (Food != 0 || Wood != 0 || Stone != 0 || Iron != 0 || Gold != 0)
        {
            while (true)
            {
                // The countdown uses fixed steps, so it follows game time. An interval of 5 with a
                // fixedDeltaTime of 0.02 takes 250 fixed steps, and none pass while Time.timeScale
                // is 0.
                float timeLeft = res_acumulation_Interval;
                while (timeLeft > 0)
                {
                    yield return waitforFixed;
                    timeLeft -= Time.fixedDeltaTime;
                }
                // Runs once per interval with no exit, until the GameObject is deactivated or
                // destroyed.
                AcumulateResources();
            }
        }
        yield return null;
    }

    public void AcumulateResources()
    {

        // Each nonzero slot is matched to a citizen by Id through a full scan of CitizenList. A
        // slot whose Id is not in the list adds nothing.
        for (int i = 0; i < workers.Count; i++)
        {
            if (workers[i] != 0)
            {                
                for (int j = 0; j < GameController.Instance.citizControl.CitizenList.Count; j++)
                {
                    if (workers[i] == GameController.Instance.citizControl.CitizenList[j].Id)
                    {
                        // Food 10 with a worker whose Farming is 50 adds 10 * 50 / 100 = 5. In a
                        // building whose Name contains DOCK, Fishing is used instead. A zero or
                        // negative Food uses Trade, so Food -4 with Trade 25 adds -1.
                        if (Food > 0)
                        {
                            if(Name.Contains("DOCK")) foodOverTime += ((float)Food * ((float)GameController.Instance.citizControl.CitizenList[j].Fishing / 100));
                            else foodOverTime += ((float)Food * ((float)GameController.Instance.citizControl.CitizenList[j].Farming / 100));
                        }
                        else
                        {
                            foodOverTime += ((float)Food * ((float)GameController.Instance.citizControl.CitizenList[j].Trade / 100));
                        }
                        // Wood follows the same pattern: Gathering for a positive rate, Trade
                        // otherwise.
                        if (Wood > 0)
                        {
                            woodOverTime += ((float)Wood * ((float)GameController.Instance.citizControl.CitizenList[j].Gathering / 100));
                        }
                        else
                        {
                            woodOverTime += ((float)Wood * ((float)GameController.Instance.citizControl.CitizenList[j].Trade / 100));
                        }
                        // Stone is only produced; a zero or negative rate adds nothing.
                        if (Stone > 0)
                        {
                            stoneOverTime += ((float)Stone * ((float)GameController.Instance.citizControl.CitizenList[j].Mining / 100));
                        }
                        // Iron is halved. Iron 10 with Mining 50 in a building whose Name contains
                        // MINE adds 10 * 0.5 / 2 = 2.5; elsewhere Craft is used.
                        if (Iron > 0)
                        {
                            if(Name.Contains("MINE"))
                            {
                                ironOverTime += ((float)Iron * ((float)GameController.Instance.citizControl.CitizenList[j].Mining / 100)/2);
                                
                            }
                            else
                            {
                                ironOverTime += ((float)Iron * ((float)GameController.Instance.citizControl.CitizenList[j].Craft / 100)/2);
                            }
                        }
                        // Positive gold is halved, using Mining in a MINE or Craft at a
                        // Blacksmith; any other building uses Trade at full rate. The name checks
                        // are case-sensitive, and MINE is tested first.
                        if (Gold > 0)
                        {
                            if(Name.Contains("MINE"))
                            {
                                goldOverTime += ((float)Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Mining/ 100)/2);

                            }
                            else if(Name.Contains("Blacksmith"))                            
                            {
                                goldOverTime += ((float)Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Craft / 100)/2);

                            }
                            else
                            {
                                goldOverTime += ((float)Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Trade / 100));
                            }

                        }
                        else
                        {
                            // A zero or negative gold rate counts only in a building whose Name
                            // contains TRAININGFIELD, scaled by Combat.
                            if(Name.Contains("TRAININGFIELD"))
                            {                                
                            goldOverTime += ((float)Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Combat / 100));
                            }
                        }
                    }
                }
            }
        }
        // Any positive total is clamped to 1..999; a negative upkeep is paid as it is.
        if(foodOverTime > 0)foodOverTime = Mathf.Clamp(foodOverTime, 1,999);
        if(woodOverTime > 0)woodOverTime = Mathf.Clamp(woodOverTime, 1,999);
        if(stoneOverTime != 0)stoneOverTime = Mathf.Clamp(stoneOverTime, 1,999);
        if(ironOverTime != 0)ironOverTime = Mathf.Clamp(ironOverTime, 1,999);
        if(goldOverTime > 0)goldOverTime = Mathf.Clamp(goldOverTime, 1,999);
        // Payout runs after every accumulation, even when the totals are below its threshold.
        AddKingdomResources();
    }
    public void AddKingdomResources()
    {
        
        // Totals of exactly 1 are not paid out and keep building up, as does a food or wood upkeep
        // until it reaches a whole unit. Gold is paid whenever it is nonzero, because the int cast
        // truncates, e.g. 1.9 becomes 1.
        if (foodOverTime > 1 || foodOverTime <= -1)
        {
            // The cast drops the fraction, and the total is reset to 0. A food total of 5.7 pays
            // 5, and the 0.7 is not carried over.
            GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Food, (int)foodOverTime,false);
            foodOverTime = 0;
        }
        if (woodOverTime > 1 || woodOverTime <= -1)
        {
            GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Wood, (int)woodOverTime, false);
            woodOverTime = 0;

        }
        // Stone and iron have no negative branch, so only a total above 1 is paid.
        if (stoneOverTime > 1)
        {
            GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Stone, (int)stoneOverTime, false);
            stoneOverTime = 0;           
        }
        if (ironOverTime > 1)
        {
            GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Iron, (int)ironOverTime, false);            
            ironOverTime = 0;
            
        }
        if (goldOverTime != 0)
        {
            GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Gold, (int)goldOverTime, false);
            goldOverTime = 0;
        }
        // Called after every accumulation, whether or not any resource was paid.
        GameController.Instance.kingdomControl.UpdateKingdomStorage();

    }

    /// <summary>
    /// Adds this building's contribution into the caller's totals and returns the same list.
    /// retlist needs at least six entries: housing, food, wood, stone, iron and gold. Each worker's
    /// share is truncated on its own, so Food 10, Farming 80 and Happiness 50 gives (int)(10 * 0.8
    /// * 0.5) = 4.
    /// </summary>
    public List<int> TellMeIncome(List<int> retlist)
    {
        retlist[0] += Housing;
        for (int i = 0; i < workers.Count; i++)
        {
            if (workers[i] != 0)
            {
                for (int j = 0; j < GameController.Instance.citizControl.CitizenList.Count; j++)
                {
                    if (workers[i] == GameController.Instance.citizControl.CitizenList[j].Id)
                    {
                        retlist[1] += (int)(Food * ((float)GameController.Instance.citizControl.CitizenList[j].Farming / 100) * ((float)GameController.Instance.citizControl.CitizenList[j].Happiness/100));
                        retlist[2] += (int)(Wood * ((float)GameController.Instance.citizControl.CitizenList[j].Gathering / 100) * ((float)GameController.Instance.citizControl.CitizenList[j].Happiness / 100));
                        retlist[3] += (int)(Stone * ((float)GameController.Instance.citizControl.CitizenList[j].Mining / 100) * ((float)GameController.Instance.citizControl.CitizenList[j].Happiness / 100));
                        // Here iron divides Mining by 2 and gold divides it by 3. Every share is
                        // scaled by Happiness, and food and wood use Farming and Gathering
                        // whatever the building's name or rate sign.
                        retlist[4] += (int)(Iron * ((float)GameController.Instance.citizControl.CitizenList[j].Mining / 100 / 2) * ((float)GameController.Instance.citizControl.CitizenList[j].Happiness / 100));
                        retlist[5] += (int)(Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Mining / 100 / 3) * ((float)GameController.Instance.citizControl.CitizenList[j].Happiness / 100));
                    }
                }
            }
        }
        return retlist;
    }

    /// <summary>
    /// Returns waste plus this building's gold upkeep. Only when Gold is negative and Name contains
    /// TRAININGFIELD does each worker add (int)(Gold * Combat / 100); for example, Gold -10 with
    /// Combat 40 adds -4. Any other building returns waste unchanged.
    /// </summary>
    public int GoldWaste(int waste)
    {
        if (Gold < 0)
        {
            for (int i = 0; i < workers.Count; i++)
            {
                if (workers[i] != 0)
                {
                    for (int j = 0; j < GameController.Instance.citizControl.CitizenList.Count; j++)
                    {
                        if (workers[i] == GameController.Instance.citizControl.CitizenList[j].Id)
                        {
                            if (Name.Contains("TRAININGFIELD"))                       
                        waste += (int)((float)Gold * ((float)GameController.Instance.citizControl.CitizenList[j].Combat / 100));           
                        }
                    }
                }
            }
            
        }
        else return waste;
        return waste;
    }

    public void DestroyPreviewOnLoad()
    {
        Destroy(Preview);
    }

    /// <summary>
    /// Clears only the first slot holding num, in both the list and its numbered field. A num that
    /// is not found changes nothing, and the citizen's WorkBuilding is not touched.
    /// </summary>
    public void FireMe(int num)
    {
        for (int i = 0; i < workers.Count; i++)
        {
            if(workers[i] == num)
            {
                workers[i] = 0;
                switch (i)
                {
                    case 0:
                        Worker1 = 0;
                        break;
                    case 1:
                        Worker2 = 0;
                        break;
                    case 2:
                        Worker3 = 0;
                        break;
                    case 3:
                        Worker4 = 0;
                        break;
                    case 4:
                        Worker5 = 0;
                        break;
                    case 5:
                        Worker6 = 0;
                        break;
                    case 6:
                        Worker7 = 0;
                        break;
                    case 7:
                        Worker8 = 0;
                        break;
                    case 8:
                        Worker9 = 0;
                        break;
                    case 9:
                        Worker10 = 0;
                        break;
                    default:
                        break;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Puts num in the first free slot. Unlike NewWorker, it does not check for a duplicate or set
    /// the citizen's WorkBuilding, and with all ten slots taken it does nothing.
    /// </summary>
    public void HireMe(int num)
    {
        for (int i = 0; i < workers.Count; i++)
        {
            if (workers[i] == 0)
            {
                workers[i] = num;
                switch (i)
                {
                    case 0:
                        Worker1 = num;
                        break;
                    case 1:
                        Worker2 = num;
                        break;
                    case 2:
                        Worker3 = num;
                        break;
                    case 3:
                        Worker4 = num;
                        break;
                    case 4:
                        Worker5 = num;
                        break;
                    case 5:
                        Worker6 = num;
                        break;
                    case 6:
                        Worker7 = num;
                        break;
                    case 7:
                        Worker8 = num;
                        break;
                    case 8:
                        Worker9 = num;
                        break;
                    case 9:
                        Worker10 = num;
                        break;
                    default:
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Works like FireMe, but on the Users list and the user1 to user10 fields.
    /// </summary>
    public void EmptyCitizenBed(int num)
    {
        for (int i = 0; i < Users.Count; i++)
        {
            if (Users[i] == num)
            {
                Users[i] = 0;
                switch (i)
                {
                    case 0:
                        User1 = 0;
                        break;
                    case 1:
                        User2 = 0;
                        break;
                    case 2:
                        User3 = 0;
                        break;
                    case 3:
                        User4 = 0;
                        break;
                    case 4:
                        User5 = 0;
                        break;
                    case 5:
                        User6 = 0;
                        break;
                    case 6:
                        User7 = 0;
                        break;
                    case 7:
                        User8 = 0;
                        break;
                    case 8:
                        User9 = 0;
                        break;
                    case 9:
                        User10 = 0;
                        break;
                    default:
                        break;
                }
                break;
            }
        }

    }

}
