/*
 * Keeps the kingdom's mounts in step across three places: the saved PlayerMounts records, the
 * pooled mount objects under the PoolingSystem on the same GameObject, and the on-screen count
 * labels. Start must run first. LoadMounts then builds the runtime list from the records.
 * AddMount, reached through EventMounts or PurchaseMount, and DeleteMount change a record, the
 * shared actualMounts total and a pool count together, then save through GameController. Types are
 * indexed 0 to 5 as Horse, BlackHorse, ArmoredHorse, Stag, Boar, Chobobo, and the records, pool
 * items and blocks of pool children are all read by that index. UseMount places the first free
 * mount of a type under the selected citizen.
 */
using SQL.Tablas;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class MountController : MonoBehaviour
{
    /// <summary>
    /// One MountStats per owned mount, taken from the pool children; UseMount searches it from the
    /// front and DeleteMount removes from the back.
    /// </summary>
    List<MountStats> kingdomMounts;
    /// <summary>
    /// Records are read by type index (Db_mounts[2] is treated as the ArmoredHorse record), so
    /// their order must follow the type order.
    /// </summary>
    List<PlayerMounts> db_mounts;
    /// <summary>
    /// Total mounts across all types, compared with MaxMounts before a mount is added.
    /// </summary>
    int actualMounts;
    PoolingSystem MountPools;

    [Header("Use mount button")]
    public GameObject UseMountButton;
    public GameObject DismountButton;

    [Header("Actual amount of Mounts")]
    public Text HorsesAvailable;
    public Text BlackHorsesAvailable;
    public Text ArmoredHorsesAvailable;
    public Text StagsAvailable;
    public Text BoarsAvailable;
    public Text ChobobosAvailable;

    /// <summary>
    /// Holds the last result of GetStartPositionMount; a name that matches no case returns the
    /// value from the previous call.
    /// </summary>
    private int startPosition;

    /// <summary>
    /// Last result of GetMountKindByName, kept between calls in the same way as startPosition.
    /// </summary>
    private Mounts m;

    /// <summary>
    /// Max mounts supported
    /// </summary>
    public int MaxMounts = 10;

    MountStats mstats = new MountStats();

    public List<MountStats> KingdomMounts
    {
        get
        {
            return kingdomMounts;
        }

        set
        {
            kingdomMounts = value;
        }
    }

    public List<PlayerMounts> Db_mounts
    {
        get
        {
            return db_mounts;
        }

        set
        {
            db_mounts = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // LoadMounts reads MountPools and adds to KingdomMounts, so it depends on this having run.
        MountPools = GetComponent<PoolingSystem>();
        KingdomMounts = new List<MountStats>();
        Db_mounts = new List<PlayerMounts>();
    }

    public void LoadMounts(List<PlayerMounts> listMounts)
    {
        Db_mounts = listMounts; // Load the mounts data base
        // For each record, the first Amount children of that type's pool block are hidden, marked
        // unused and listed; with defaultPoolAmount 10 and two BlackHorses, children 10 and 11 are
        // taken.
        foreach (PlayerMounts mount in listMounts)
        {
            if (mount.Amount != 0)
            {
                for (int i = 0; i < mount.Amount; i++)
                {
                    GameObject tempObj = MountPools.transform.GetChild(GetStartPositionMount(mount.Name) + i).gameObject;
                    mstats = tempObj.GetComponent<MountStats>();
                    tempObj.SetActive(false);
                    mstats.Name = mount.Name;
                    mstats.Used = false;
                    mstats.MountType = GetMountKindByName(mount.Name);
                    mstats.Speed = mount.Speed;
                    KingdomMounts.Add(tempObj.GetComponent<MountStats>());
                }
            }
        }

        // Pool item i takes the amount of record i, so the record list must be in type order;
        // actualMounts adds to whatever total it already held.
        for (int i = 0; i < Db_mounts.Count; i++)
        {
            actualMounts += listMounts[i].Amount;
            MountPools.poolingItems[i].amount = listMounts[i].Amount;
        }

        SetMountTextAmounts();
    }

    /// <summary>
    /// Pool children sit in blocks of defaultPoolAmount per type, so a type starts at its index
    /// times that amount; with 10 per block, Stag starts at child 30.
    /// </summary>
    public int GetStartPositionMount(string name)
    {
        switch (name)
        {
            case "Horse":
                startPosition = 0;
                break;
            case "BlackHorse":
                startPosition = MountPools.defaultPoolAmount;
                break;
            case "ArmoredHorse":
                startPosition = 2 * MountPools.defaultPoolAmount;
                break;
            case "Stag":
                startPosition = 3 * MountPools.defaultPoolAmount;
                break;
            case "Boar":
                startPosition = 4 * MountPools.defaultPoolAmount;
                break;
            case "Chobobo":
                startPosition = 5 * MountPools.defaultPoolAmount;
                break;

        }

        return startPosition;
    }

    /// <summary>
    /// Labels read the pool item counts, not the records, so the pool counts must be updated before
    /// this is called.
    /// </summary>
    public void SetMountTextAmounts()
    {
        HorsesAvailable.text = MountPools.poolingItems[0].amount.ToString();
        BlackHorsesAvailable.text = MountPools.poolingItems[1].amount.ToString();
        ArmoredHorsesAvailable.text = MountPools.poolingItems[2].amount.ToString();
        StagsAvailable.text = MountPools.poolingItems[3].amount.ToString();
        BoarsAvailable.text = MountPools.poolingItems[4].amount.ToString();
        ChobobosAvailable.text = MountPools.poolingItems[5].amount.ToString();
    }

    public void UpdateMountsData(PlayerMounts pm1)
    {
        UpdateMountDB(pm1);
    }

    /// <summary>
    /// Saves one record through the GameController's data manager; UpdateMountsData only forwards
    /// here.
    /// </summary>
    public void UpdateMountDB(PlayerMounts pm)
    {
        Singleton<GameController>.Instance.dM.UpdateRecord(pm);
    }

    public Mounts GetMountKindByName(string name)
    {
        switch (name)
        {
            case "Horse":
                m = Mounts.Horse;
                break;

            case "BlackHorse":
                m = Mounts.BlackHorse;
                break;

            case "ArmoredHorse":
                m = Mounts.ArmoredHorse;
                break;

            case "Stag":
                m = Mounts.Stag;
                break;

            case "Boar":
                m = Mounts.Boar;
                break;

            case "Chobobo":
                m = Mounts.Chobobo;
                break;
        }
        return m;
    }

    /// <summary>
    /// Use Mount
    /// </summary>
    /// <param name="i">Type of the mount starting at 0 = Horse</param>
    public void GetMount(int i)
    {
        // Indices outside 0 to 5 fall back to Horse, and the bool returned by UseMount is dropped.
        Mounts mt = Mounts.Horse;
        switch (i)
        {
            case 0:
                mt = Mounts.Horse;
                break;

            case 1:
                mt = Mounts.BlackHorse;
                break;

            case 2:
                mt = Mounts.ArmoredHorse;
                break;

            case 3:
                mt = Mounts.Stag;
                break;

            case 4:
                mt = Mounts.Boar;
                break;

            case 5:
                mt = Mounts.Chobobo;
                break;
        }
        UseMount(mt);
    }

    /// <summary>
    /// Use Mount
    /// </summary>
    /// <param name="m"></param>
    public bool UseMount(Mounts m)
    {
        Debug.Log(m);
        // Takes the first unused mount of the requested type in list order; types are compared by
        // their enum names.
        for (int i = 0; i < KingdomMounts.Count; i++)
        {

            if (KingdomMounts[i].Used == false && KingdomMounts[i].MountType.ToString() == m.ToString())
            {
                KingdomMounts[i].Used = true;
                // The mount appears on the citizen and is turned toward a point 2 units ahead, so
                // it faces the citizen's heading.
                KingdomMounts[i].transform.position = Singleton<GameController>.Instance.citizControl.SelectedCitizen.transform.position;
                KingdomMounts[i].transform.LookAt(Singleton<GameController>.Instance.citizControl.SelectedCitizen.transform.position + Singleton<GameController>.Instance.citizControl.SelectedCitizen.transform.forward * 2);
                KingdomMounts[i].gameObject.SetActive(true);
                Singleton<GameController>.Instance.citizControl.SelectedCitizen.GetComponent<NavMeshAgent>().ResetPath();
                // Attach the mount to the selected citizen
                Singleton<GameController>.Instance.citizControl.SelectedCitizen.Mount(KingdomMounts[i].gameObject);

                UseMountButton.SetActive(false);
                DismountButton.SetActive(true);
                return true;
            }
        }
        // Reached only when no free mount of that type exists: the use button is shown again and
        // the user is told which type is missing.
        UseMountButton.SetActive(true);
        DismountButton.SetActive(false);
        Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_NO_FREE_MOUNT) + " " + m.ToString());
        return false;
    }

    /// <summary>
    /// Add 1 mount to the kingdom
    /// (event mount)
    /// 
    /// Limited by MaxMounts value, not adding more
    /// </summary>
    /// <param name="m"></param>
    public void EventMounts(Mounts m)
    {
        StartCoroutine(AddMount(m));
    }

    public IEnumerator AddMount(Mounts m)
    {

        // The cap counts all types together, so with MaxMounts 10 and ten mounts owned, the call
        // does nothing and shows no message.
        if (actualMounts < MaxMounts)
        {
            int index = 0;
            switch (m)
            {

                case Mounts.Horse:
                    index = 0;
                    break;

                case Mounts.BlackHorse:
                    index = 1;
                    break;

                case Mounts.ArmoredHorse:
                    index = 2;
                    break;

                case Mounts.Stag:
                    index = 3;
                    break;

                case Mounts.Boar:
                    index = 4;
                    break;

                case Mounts.Chobobo:
                    index = 5;
                    break;
            }

            // Update Database Mounts
            Db_mounts[index].Amount += 1;
            // Counters rise before the wait, so a second AddMount started within those 0.1 seconds
            // already sees the new total.
            actualMounts += 1;

            MountPools.poolingItems[index].amount += 1;
            // yield for the game to add the mount...
            yield return new WaitForSeconds(0.1f);

            // An object is listed only while the type's count fits in its pool block; beyond
            // defaultPoolAmount the counts still rise, but no usable mount is added.
            if (Db_mounts[index].Amount <= MountPools.defaultPoolAmount)
            {
                // Takes the child at the block start plus the new count minus one; a third Stag
                // with 10 per block is child 30 + 3 - 1 = 32.
                KingdomMounts.Add(MountPools.transform.GetChild(GetStartPositionMount(m.ToString()) + MountPools.poolingItems[index].amount - 1).GetComponent<MountStats>());
                KingdomMounts[KingdomMounts.Count - 1].gameObject.SetActive(false);
            }

            // Refresh the Kingdom Resource
            Singleton<GameController>.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Mounts, 1, true);
            // Update Texts
            SetMountTextAmounts();

            // The record is saved last, after the resource and labels have been updated.
            UpdateMountsData(Db_mounts[index]);
        }
    }

    public void PurchaseMount(int i)
    {
        // Price is read from record i before the cap check, so a player short of gold never sees
        // the cap message.
        if (Singleton<GameController>.Instance.kingdomControl.Gold < db_mounts[i].Cost)
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_NO_GOLD));
            return;
        }
        else
        {
            if (actualMounts < MaxMounts)
            {
                // Only indices 0 to 2 are mapped; any other index adds a Horse, while the price
                // still comes from record i.
                Mounts pm = Mounts.Horse;
                switch (i)
                {

                    case 0:
                        pm = Mounts.Horse;
                        break;

                    case 1:
                        pm = Mounts.BlackHorse;
                        break;

                    case 2:
                        pm = Mounts.ArmoredHorse;
                        break;

                }
                // Gold is taken at once, but AddMount adds the mount only after its 0.1 second
                // wait.
                Singleton<GameController>.Instance.kingdomControl.SpendResource(KingdomField.Gold, db_mounts[i].Cost, true);
                StartCoroutine(AddMount(pm));
            }
            else
            {
                Singleton<GameController>.Instance.uIC.AdviseToUser(Singleton<GameController>.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_MAX_MOUNTS));
            }
        }
    }

    /// <summary>
    /// Type index chosen by SetMountToDelete; DeleteMount acts on it, so SetMountToDelete must be
    /// called first.
    /// </summary>
    int mountTypeToDelete;

    public void SetMountToDelete(int i)
    {
        mountTypeToDelete = i;
    }

    public void DeleteMount()
    {
        Mounts type = Mounts.Horse;
        // Indices map as in GetMount; the record, pool item and label all use this same index.
        switch (mountTypeToDelete)
        {
            case 0:
                type = Mounts.Horse;
                break;

            case 1:
                type = Mounts.BlackHorse;
                break;

            case 2:
                type = Mounts.ArmoredHorse;
                break;

            case 3:
                type = Mounts.Stag;
                break;

            case 4:
                type = Mounts.Boar;
                break;

            case 5:
                type = Mounts.Chobobo;
                break;
        }

        // Nothing changes for a type whose count is already zero; the user is told instead.
        if (Db_mounts[mountTypeToDelete].Amount > 0)
        {
            
            Db_mounts[mountTypeToDelete].Amount -= 1;
            actualMounts -= 1;
            MountPools.poolingItems[mountTypeToDelete].amount -= 1;
            UpdateMountsData(Db_mounts[mountTypeToDelete]);
            // Removes the type's last list entry, the pool child AddMount hands out next.
            for (int i = KingdomMounts.Count - 1; i >= 0; i--)
            {
                if (KingdomMounts[i].MountType == type)
                {
                    KingdomMounts.RemoveAt(i);
                    break;
                }
            }
            // Lowers the kingdom's mount resource by one to match the count decremented above.
            Singleton<GameController>.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Mounts, -1, true);
            SetMountTextAmounts();
        }
        else
        {
            Singleton<GameController>.Instance.uIC.AdviseToUser("You do not have any " + type.ToString() + " !!");
        }
    }
}
