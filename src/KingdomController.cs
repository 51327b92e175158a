using System;
using System.Collections;
using System.Collections.Generic;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Keeps the kingdom's stock. The stock lives in the saved Kingdom row k, which DataManager hands
/// over, so every read of dM.kngdm agrees with this controller.
/// </summary>
public class KingdomController : MonoBehaviour
{
    public Kingdom k;
    public bool GodsPrayer;
    public int MaxCitizens = 150;

    Coroutine prayerWait;

    public int Food { get { return k.Food; } set { k.Food = value; } }
    public int Wood { get { return k.Wood; } set { k.Wood = value; } }
    public int Stone { get { return k.Stone; } set { k.Stone = value; } }
    public int Iron { get { return k.Iron; } set { k.Iron = value; } }
    public int Gold { get { return k.Gold; } set { k.Gold = value; } }
    public int Housing { get { return k.Housing; } set { k.Housing = value; } }
    public int NCitizens { get { return k.NCitizens; } set { k.NCitizens = value; } }
    public int Beer { get { return k.Beer; } set { k.Beer = value; } }
    public int Potions { get { return k.Potions; } set { k.Potions = value; } }
    public int Mushrooms { get { return k.Mushrooms; } set { k.Mushrooms = value; } }
    public int Mounts { get { return k.Mounts; } set { k.Mounts = value; } }
    public int CanonBalls { get { return k.CanonBalls; } set { k.CanonBalls = value; } }
    public int DefeatedEnemies { get { return k.DefeatedEnemies; } set { k.DefeatedEnemies = value; } }

    /// <summary>
    /// Offline gains are counted once the saved buildings and citizens are in the scene.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitUntil(() => k != null && GameController.Instance.citizControl.CitizenList.Count > 0);
        OfflineGains();
    }

    void OnApplicationQuit()
    {
        if (k != null)
        {
            UpdateKingdomStorage();
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (k != null)
        {
            UpdateKingdomStorage();
        }
    }

    int Field(KingdomField f)
    {
        switch (f)
        {
            case KingdomField.NCitizens: return k.NCitizens;
            case KingdomField.Housing: return k.Housing;
            case KingdomField.Food: return k.Food;
            case KingdomField.Beer: return k.Beer;
            case KingdomField.Potions: return k.Potions;
            case KingdomField.Mushrooms: return k.Mushrooms;
            case KingdomField.Wood: return k.Wood;
            case KingdomField.Stone: return k.Stone;
            case KingdomField.Iron: return k.Iron;
            case KingdomField.Gold: return k.Gold;
            case KingdomField.Deaths: return k.Deaths;
            case KingdomField.Mounts: return k.Mounts;
            case KingdomField.CannonBall: return k.CanonBalls;
            case KingdomField.CitizensKilled: return k.CitizensKilled;
            default: return 0;
        }
    }

    void SetField(KingdomField f, int value)
    {
        switch (f)
        {
            case KingdomField.NCitizens: k.NCitizens = value; break;
            case KingdomField.Housing: k.Housing = value; break;
            case KingdomField.Food: k.Food = value; break;
            case KingdomField.Beer: k.Beer = value; break;
            case KingdomField.Potions: k.Potions = value; break;
            case KingdomField.Mushrooms: k.Mushrooms = value; break;
            case KingdomField.Wood: k.Wood = value; break;
            case KingdomField.Stone: k.Stone = value; break;
            case KingdomField.Iron: k.Iron = value; break;
            case KingdomField.Gold: k.Gold = value; break;
            case KingdomField.Deaths: k.Deaths = value; break;
            case KingdomField.Mounts: k.Mounts = value; break;
            case KingdomField.CannonBall: k.CanonBalls = value; break;
            case KingdomField.CitizensKilled: k.CitizensKilled = value; break;
        }
    }

    /// <summary>
    /// With save false the row is written later (UpdateKingdomStorage, or on quit); the resource
    /// bar shows the change at once either way.
    /// </summary>
    public void AddKingdomFieldResource(KingdomField f, int amount, bool save)
    {
        SetField(f, Field(f) + amount);
        if (save)
        {
            UpdateKingdomStorage();
        }
        else
        {
            GameController.Instance.uIC.UpdateResourceText(f, Field(f));
        }
    }

    public void SpendResource(KingdomField f, int amount, bool save)
    {
        AddKingdomFieldResource(f, -amount, save);
    }

    /// <summary>
    /// Saves the row, stamped with the time of the save, and refreshes the resource bar.
    /// </summary>
    public void UpdateKingdomStorage()
    {
        k.KingdomDate = DateTime.Now;
        GameController.Instance.dM.UpdateRecord(k);
        GameController.Instance.uIC.InmediateChangeResourcesTexts();
    }

    /// <summary>
    /// Buys a recruit: the gold is spent, one free housing place is taken and the kingdom has one
    /// citizen more. Refused, with the player told, when the gold is short.
    /// </summary>
    public bool Purchase(int cost)
    {
        if (k.Gold < cost)
        {
            Advise(Text_Enums.USER_ADVISE_PURCHASE_GOLD_LACK);
            return false;
        }
        k.Gold -= cost;
        k.Housing--;
        k.NCitizens++;
        UpdateKingdomStorage();
        return true;
    }

    /// <summary>
    /// Whether wood, stone and iron cover the kind's costs; nothing is spent here.
    /// </summary>
    public bool PurchaseBuilding(BuildingType t)
    {
        foreach (Buildings b in GameController.Instance.dM.buildings)
        {
            if (b.Name == "BUILDING_" + t.ToString().ToUpper())
            {
                if (k.Wood >= b.WoodRequired && k.Stone >= b.StoneRequired && k.Iron >= b.IronRequired)
                {
                    return true;
                }
            }
        }
        Advise(Text_Enums.USER_ADVISE_RESOURCE_LACK);
        return false;
    }

    public void NewBuilding(int housing)
    {
        AddKingdomFieldResource(KingdomField.Housing, housing, true);
    }

    /// <summary>
    /// Event citizens are limited by this cap, whatever the housing.
    /// </summary>
    public int GetMaxCitizens()
    {
        return MaxCitizens;
    }

    public void CitizenDeath()
    {
        k.Deaths++;
        CitizenLeaves();
    }

    /// <summary>
    /// Only counts the kill: the killed citizen's death (CitizenDeath) frees the housing.
    /// </summary>
    public void CitizenPlayerKilled()
    {
        k.CitizensKilled++;
        UpdateKingdomStorage();
    }

    void CitizenLeaves()
    {
        k.NCitizens--;
        k.Housing++;
        UpdateKingdomStorage();
    }

    /// <summary>
    /// Waits for the prayer's ad to finish; a new prayer replaces one still waiting. With no ad
    /// ready the player is told and nothing waits.
    /// </summary>
    public void StartPrayerAdsWait(int god)
    {
        if (!Advertisement.IsReady())
        {
            Advise(Text_Enums.USER_ADVISE_ADS_CONECTION);
            return;
        }
        if (prayerWait != null)
        {
            StopCoroutine(prayerWait);
        }
        prayerWait = StartCoroutine(PrayerAdsWait(god));
    }

    IEnumerator PrayerAdsWait(int god)
    {
        yield return new WaitUntil(() => GodsPrayer);
        GodsPrayer = false;
        prayerWait = null;
        List<CitizenStats> citizens = GameController.Instance.citizControl.CitizenList;
        switch (god)
        {
            case 1:
                foreach (CitizenStats c in citizens)
                {
                    c.HP = Mathf.Min(c.HP + 20, c.GetMaxHP());
                }
                k.Food += 100;
                k.Wood += 100;
                k.Stone += 100;
                GameController.Instance.uIC.PrayerRewards(1, 20, 100, 100, 100);
                break;
            case 2:
                foreach (CitizenStats c in citizens)
                {
                    c.Happiness = Mathf.Min(c.Happiness + 20, 100);
                }
                k.Gold += 100;
                GameController.Instance.uIC.PrayerRewards(2, 100, 20, 0, 0);
                break;
            case 3:
                foreach (CitizenStats c in citizens)
                {
                    c.HP = Mathf.Min(c.HP + 20, c.GetMaxHP());
                    c.Happiness = Mathf.Min(c.Happiness + 20, 100);
                    c.Hunger = Mathf.Min(c.Hunger + 20, 100);
                }
                GameController.Instance.uIC.PrayerRewards(3, 20, 20, 20, 0);
                break;
        }
        UpdateKingdomStorage();
    }

    /// <summary>
    /// Each whole AcumulationInterval (minutes) since the last save adds the buildings' income. A
    /// save dated later than now gives nothing; a row never saved has no date.
    /// </summary>
    public void OfflineGains()
    {
        if (k.KingdomDate == default(DateTime))
        {
            return;
        }
        if (k.KingdomDate > DateTime.Now)
        {
            Advise(Text_Enums.USER_ADVISE_TIME_CHEAT);
            return;
        }
        int minutes = (int)Math.Min(int.MaxValue, (DateTime.Now - k.KingdomDate).TotalMinutes);
        int intervals = minutes / Math.Max(1, k.AcumulationInterval);
        if (intervals == 0)
        {
            return;
        }
        List<int> income = new List<int> { 0, 0, 0, 0, 0, 0 };
        foreach (BuildingStats b in GameController.Instance.buildingControl.BStatsList)
        {
            b.TellMeIncome(income);
        }
        if (income[1] + income[2] + income[3] + income[4] + income[5] <= 0)
        {
            Advise(Text_Enums.USER_ADVISE_NO_RES_INCOME);
            return;
        }
        k.Food += income[1] * intervals;
        k.Wood += income[2] * intervals;
        k.Stone += income[3] * intervals;
        k.Iron += income[4] * intervals;
        k.Gold += income[5] * intervals;
        GameController.Instance.uIC.SetAcumulatedResources(income[1] * intervals, income[2] * intervals, income[3] * intervals, income[4] * intervals, income[5] * intervals);
        StartCoroutine(ImproveSkillsOffline(minutes));
        UpdateKingdomStorage();
    }

    /// <summary>
    /// Loaded citizens walk back to their buildings first, and the levelling while away counts
    /// those who work, so it waits until every citizen with a workplace is in it (a minute at most).
    /// </summary>
    IEnumerator ImproveSkillsOffline(int minutes)
    {
        float deadline = Time.time + 60f;
        yield return new WaitUntil(() => Time.time > deadline || GameController.Instance.citizControl.CitizenList.TrueForAll(c => c.WorkBuilding == 0 || c.Working));
        GameController.Instance.citizControl.GetComponent<SkillManager>().CitizenImproveSkillOffline(minutes);
    }

    void Advise(Text_Enums text)
    {
        GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(text));
    }
}
