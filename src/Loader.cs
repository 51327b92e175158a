/*
 * Loads character, building and mount prefabs from Resources once at start-up and keeps one scene
 * instance of each as an inactive template. It hands out fresh active copies of those templates on
 * request. Start runs the three load methods in turn with real-time waits between them, then
 * deactivates every template and builds the citizen list used for name lookups. CitizenLoad,
 * BuildingLoad and MountLoad map an enum value to its template through a switch and clone it, so
 * they depend on Start having finished. LoadSkill stands apart: it loads and instantiates a skill
 * prefab straight from Resources on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this system handles all of the loading and quick instantiations of all of the prefabs

public class Loader : MonoBehaviour
{

    /// <summary>
    /// Citizen templates are scene instances cloned from the Resources prefabs, not the prefab
    /// assets themselves. Unity names each one after its prefab with "(Clone)" appended, and
    /// GetCitizenByKind relies on that name. Each field stays unset until InitialLoadCitizen has
    /// run.
    /// </summary>
    GameObject King, Knight, Captain, Paladin, Soldier, Soldier2, Soldier3, Farmer, FemaleFarmer, Woodcutter, Miner, Fisherman, Merchant, FemaleMerchant, Blacksmith, Wizard,
    PrisionGuard, Jester, Bartender, OrcFarmer, OrcFemale, Skeleton, SkeletonWarrior, Ranger, Lich, OrcWarlord, OrcSoldier, Gladiator, Doctor, Thief;
    /// <summary>
    /// Building templates, filled by InitialLoadBuilding from paths built from the BuildingType
    /// names; they follow the same lifecycle as the citizen templates.
    /// </summary>
    GameObject Castle,Wall,House,Farm,Mill,Sawmill,Mine,Dock,Barracks,TrainingField,Tower,Fence,StoneFence,Crop,Market,Graveyard,Forge,WizardTower,Road, Inn,
    Prision, Stable, Tournament, AirShipField;
    /// <summary>
    /// Mount templates, filled by InitialLoadMounts from paths built from the Mounts names.
    /// </summary>
    GameObject Horse, BlackHorse, ArmoredHorse, Stag, Boar, Chobobo;
    /// <summary>
    /// A full path is a folder plus an enum name or a skill name. For example, CitizenFolder plus
    /// King gives "Prefabs/Characters/King", so every prefab must sit under a Resources folder at
    /// that path with the exact enum spelling.
    /// </summary>
    string CitizenFolder = "Prefabs/Characters/", SkillsFolder = "Prefabs/Skills/", BuildingFolder = "Prefabs/Buildings/", MountsFolder = "Prefabs/Mounts/";
    GameObject tempo, tempo1,tempo2; //temporal gameobjects used for casting after instantiation
    /// <summary>
    /// Filled only by FullCitizenList, in a fixed order whose first entry is King; that first slot
    /// is GetCitizenByKind's fallback.
    /// </summary>
    List<GameObject> citizens = new List<GameObject>(); //contains a list of all the citizen prefabs for the GetCitizenByKind
    public PoolingSystem CitizensPool = new PoolingSystem(), BuildingsPool = new PoolingSystem(); //initialize each pooling system

    /// <summary>
    /// Used only by LoadSkill; the three initial load methods declare a local of the same name that
    /// hides this field.
    /// </summary>
    string route; //general route

    /// <summary>
    /// Unity lets Start return IEnumerator, so each yield splits the set-up across frames.
    /// WaitForSecondsRealtime ignores Time.timeScale, so the delays still pass while the game is
    /// paused. The whole chain takes at least 1.1 unscaled seconds, and until it ends some template
    /// fields and the citizen list are still empty.
    /// </summary>
    IEnumerator Start() //using this as intializing
    {
        InitialLoadCitizen();
        yield return new WaitForSecondsRealtime(0.1f);
        InitialLoadBuilding();
        yield return new WaitForSecondsRealtime(0.5f);
        InitialLoadMounts();
        yield return new WaitForSecondsRealtime(0.5f);
        // Deactivation comes after all three loads, so every field is already set. From here on
        // the templates stay in the scene but inactive, and any clone made from them starts
        // inactive too, which is why the load methods below call SetActive(true).
        DisableSourcePrefabs();
        // Built last, after every citizen field holds its template; GetCitizenByKind called before
        // this point sees an empty list.
        FullCitizenList();

    }
    /// <summary>
    /// Each step builds a path from the citizen folder and the CitizenKind name, loads the prefab
    /// as a GameObject, instantiates it into the scene and keeps that instance as the template.
    /// Resources.Load returns null when no asset matches the path, and Instantiate then raises an
    /// error that stops the method, leaving later fields unset.
    /// </summary>
    public void InitialLoadCitizen()
    {
        string route = CitizenFolder + CitizenKind.King.ToString();
		King = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Knight.ToString();
        Knight = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Captain.ToString();
        Captain = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Paladin.ToString();
        Paladin = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Soldier.ToString();
        Soldier = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Soldier2.ToString();
        Soldier2 = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Soldier3.ToString();
        Soldier3 = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Farmer.ToString();               
        Farmer = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.FemaleFarmer.ToString();
        FemaleFarmer = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Woodcutter.ToString();
        Woodcutter = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Fisherman.ToString();
        Fisherman = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Miner.ToString();
        Miner = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Merchant.ToString();
        Merchant = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.FemaleMerchant.ToString();
        FemaleMerchant = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Blacksmith.ToString();
        Blacksmith = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Wizard.ToString();
        Wizard = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.PrisionGuard.ToString();
        PrisionGuard = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Bartender.ToString();
        Bartender = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Jester.ToString();
        Jester = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.OrcFarmer.ToString();
        OrcFarmer = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        // The enum value here is FemaleOrc while the field is OrcFemale. The template's name comes
        // from the prefab path, so it is "FemaleOrc(Clone)", which is what GetCitizenByKind
        // compares against for CitizenKind.FemaleOrc.
        route = CitizenFolder + CitizenKind.FemaleOrc.ToString();
        OrcFemale = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Skeleton.ToString();
        Skeleton = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.SkeletonWarrior.ToString();
        SkeletonWarrior = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Lich.ToString();
        Lich = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Ranger.ToString();
        Ranger = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.OrcSoldier.ToString();
        OrcSoldier = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.OrcWarlord.ToString();
        OrcWarlord = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Gladiator.ToString();
        Gladiator = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Doctor.ToString();               
        Doctor = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = CitizenFolder + CitizenKind.Thief.ToString();
        Thief = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
    }

    /// <summary>
    /// Same pattern as InitialLoadCitizen, applied to buildings. The load order differs from the
    /// field declaration order, which has no effect because each result goes to its own field.
    /// </summary>
    public void InitialLoadBuilding()
    {        
        string route = BuildingFolder + BuildingType.House.ToString();
        House = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Farm.ToString();
        Farm = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Wall.ToString();
        Wall = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Tower.ToString();
        Tower = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Mill.ToString();
        Mill = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Sawmill.ToString();
        Sawmill = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Mine.ToString();
        Mine = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Dock.ToString();
        Dock = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Barracks.ToString();
        Barracks = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.TrainingField.ToString();
        TrainingField = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Fence.ToString();
        Fence = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.StoneFence.ToString();
        StoneFence = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Crop.ToString();
        Crop = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Market.ToString();
        Market = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Forge.ToString();
        Forge = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Graveyard.ToString();
        Graveyard = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.WizardTower.ToString();
        WizardTower = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Road.ToString();
        Road = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Castle.ToString();
        Castle = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Inn.ToString();
        Inn = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Prision.ToString();
        Prision = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Stable.ToString();
        Stable = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.Tournament.ToString();
        Tournament = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = BuildingFolder + BuildingType.AirShipField.ToString();
        AirShipField = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
    }

    /// <summary>
    /// Same pattern again, for mounts, reading from the mounts folder.
    /// </summary>
    public void InitialLoadMounts()
    {
        string route = MountsFolder + Mounts.Horse.ToString();
        Horse = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = MountsFolder + Mounts.BlackHorse.ToString();
        BlackHorse = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = MountsFolder + Mounts.ArmoredHorse.ToString();
        ArmoredHorse = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = MountsFolder + Mounts.Stag.ToString();
        Stag = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = MountsFolder + Mounts.Boar.ToString();
        Boar = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
        route = MountsFolder + Mounts.Chobobo.ToString();
        Chobobo = Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
    }
      

    /// <summary>
    /// Must run after InitialLoadCitizen, because each Add stores the field's current value and a
    /// field still unset here stays null in the list. Nothing clears the list first, so a second
    /// call appends a second copy of every entry.
    /// </summary>
    public void FullCitizenList() //literally list all of the items in the citizens list
    {
        citizens.Add(King);citizens.Add(Knight);citizens.Add(Captain);citizens.Add(Paladin);
        citizens.Add(Soldier);citizens.Add(Soldier2);citizens.Add(Soldier3);citizens.Add(Farmer);
        citizens.Add(FemaleFarmer);citizens.Add(Woodcutter);citizens.Add(Miner);citizens.Add(Fisherman);
        citizens.Add(Merchant);citizens.Add(FemaleMerchant);citizens.Add(Blacksmith);citizens.Add(Wizard);
        citizens.Add(PrisionGuard);citizens.Add(Jester);citizens.Add(Bartender);citizens.Add(OrcFarmer);
        citizens.Add(OrcFemale);citizens.Add(Skeleton);citizens.Add(SkeletonWarrior);citizens.Add(Ranger);
        citizens.Add(OrcSoldier);citizens.Add(OrcWarlord);citizens.Add(Lich);citizens.Add(Gladiator);
        citizens.Add(Doctor);citizens.Add(Thief);
    }

    /// <summary>
    /// Returns a new active copy of the citizen template for ck; the template itself is never
    /// handed out here.
    /// </summary>
    public GameObject CitizenLoad(CitizenKind ck)
    {
        // tempo is a field, not a local. A CitizenKind value with no case here leaves it holding
        // whatever it held before, which after an earlier call is the copy that call returned.
        switch (ck)
        {
            case CitizenKind.King:
                tempo = King;
                break;
            case CitizenKind.Knight:
                tempo = Knight;
                break;
            case CitizenKind.Captain:
                tempo = Captain;
                break;
            case CitizenKind.Paladin:
                tempo = Paladin;
                break;
            case CitizenKind.Soldier:
                tempo = Soldier;
                break;
            case CitizenKind.Soldier2:
                tempo = Soldier2;
                break;
            case CitizenKind.Soldier3:
                tempo = Soldier3;
                break;
            case CitizenKind.Ranger:
                tempo = Ranger;
                break;
            case CitizenKind.Farmer:
                tempo = Farmer;
                break;
            case CitizenKind.FemaleFarmer:
                tempo = FemaleFarmer;
                break;
            case CitizenKind.Woodcutter:
                tempo = Woodcutter;
                break;
            case CitizenKind.Miner:
                tempo = Miner;
                break;
            case CitizenKind.Fisherman:
                tempo = Fisherman;
                break;
            case CitizenKind.Merchant:
                tempo = Merchant;
                break;
            case CitizenKind.FemaleMerchant:
                tempo = FemaleMerchant;
                break;
            case CitizenKind.Jester:
                tempo = Jester;
                break;
            case CitizenKind.Wizard:
                tempo = Wizard;
                break;
            case CitizenKind.Bartender:
                tempo = Bartender;
                break;
            case CitizenKind.Blacksmith:
                tempo = Blacksmith;
                break;
            case CitizenKind.PrisionGuard:
                tempo = PrisionGuard;
                break;
            case CitizenKind.Skeleton:
                tempo = Skeleton;
                break;
            case CitizenKind.SkeletonWarrior:
                tempo = SkeletonWarrior;
                break;
            case CitizenKind.OrcFarmer:
                tempo = OrcFarmer;
                break;
            case CitizenKind.FemaleOrc:
                tempo = OrcFemale;
                break;
            case CitizenKind.OrcSoldier:
                tempo = OrcSoldier;
                break;
            case CitizenKind.OrcWarlord:
                tempo = OrcWarlord;
                break;
            case CitizenKind.Lich:
                tempo = Lich;
                break;
            case CitizenKind.Gladiator:
                tempo = Gladiator;
                break;
            case CitizenKind.Doctor:
                tempo = Doctor;
                break;
            case CitizenKind.Thief:
                tempo = Thief;
                break;

        }
        // Cloning a template yields a copy named after the template plus "(Clone)", for example
        // "King(Clone)(Clone)", so copies never match GetCitizenByKind's name test. From this line
        // on, tempo holds the copy, not the template.
        tempo = Instantiate(tempo);
        // Only the copy is activated, so the template stays inactive. Until DisableSourcePrefabs
        // has run, the template is still active and the copy starts active anyway.
        tempo.SetActive(true);
        return tempo;
    }

    /// <summary>
    /// Returns a new active copy of the building template for bt. Unlike CitizenLoad, the copy goes
    /// into a local, so tempo1 keeps pointing at a template. A BuildingType with no case therefore
    /// reuses the template chosen by the previous call, or null on the first call.
    /// </summary>
    public GameObject BuildingLoad(BuildingType bt)
    {
        switch (bt)
        {
            case BuildingType.Castle:
                tempo1 = Castle;
                break;
            case BuildingType.House:
                tempo1 = House;
                break;
            case BuildingType.Farm:
                tempo1 = Farm;
                break;
            case BuildingType.Mill:
                tempo1 = Mill;
                break;
            case BuildingType.Sawmill:
                tempo1 = Sawmill;
                break;
            case BuildingType.Mine:
                tempo1 = Mine;
                break;
            case BuildingType.Wall:
                tempo1 = Wall;
                break;
            case BuildingType.Tower:
                tempo1 = Tower;
                break;
            case BuildingType.Barracks:
                tempo1 = Barracks;
                break;
            case BuildingType.Market:
                tempo1 = Market;
                break;
            case BuildingType.Dock:
                tempo1 = Dock;
                break;
            case BuildingType.Forge:
                tempo1 = Forge;
                break;
            case BuildingType.Crop:
                tempo1 = Crop;
                break;
            case BuildingType.TrainingField:
                tempo1 = TrainingField;
                break;
            case BuildingType.Graveyard:
                tempo1 = Graveyard;
                break;
            case BuildingType.WizardTower:
                tempo1 = WizardTower;
                break;
            case BuildingType.Road:
                tempo1 = Road;
                break;
            case BuildingType.Inn:
                tempo1 = Inn;
                break;
            case BuildingType.Prision:
                tempo1 = Prision;
                break;
            case BuildingType.Stable:
                tempo1 = Stable;
                break;
            case BuildingType.Tournament:
                tempo1 = Tournament;
                break;
            case BuildingType.AirShipField:
                tempo1 = AirShipField;
                break;
            case BuildingType.Fence:
                tempo1 = Fence;
                break;
            case BuildingType.StoneFence:
                tempo1 = StoneFence;
                break;
        }
        // Because the template is inactive once start-up ends, the copy starts inactive and must
        // be switched on before it is returned.
        GameObject SomeBuilding = Instantiate(tempo1);
        SomeBuilding.SetActive(true);            
        return SomeBuilding;
    }

    /// <summary>
    /// Mount counterpart of BuildingLoad. tempo2 keeps the last chosen template, and the copy is
    /// returned from a local.
    /// </summary>
    public GameObject MountLoad(Mounts m)
    {
        switch(m)
        {
            case Mounts.Horse:
                tempo2 = Horse;
                break;
            case Mounts.BlackHorse:
                tempo2 = BlackHorse;
                break;
            case Mounts.ArmoredHorse:
                tempo2 = ArmoredHorse;
                break;
            case Mounts.Stag: 
                tempo2 = Stag;
                break;
            case Mounts.Boar:
                tempo2 = Boar;
                break;
            case Mounts.Chobobo:
                tempo2 = Chobobo;
                break;

        }
        // Cloning the inactive template gives an inactive copy, which the next line activates.
        GameObject SomeMount = Instantiate(tempo2);
        SomeMount.SetActive(true);
        return SomeMount;
    }

    /// <summary>
    /// Every template field is dereferenced here, so all three load methods must have completed
    /// first. A field left null makes SetActive throw, and the lines after it do not run.
    /// </summary>
    public void DisableSourcePrefabs() //all of the items contained on the loader script and the hirarchy are disabled
    {
        King.SetActive(false);Knight.SetActive(false);Captain.SetActive(false);Paladin.SetActive(false);
        Soldier.SetActive(false);Soldier2.SetActive(false);Soldier3.SetActive(false);Farmer.SetActive(false);
        FemaleFarmer.SetActive(false);Woodcutter.SetActive(false);Miner.SetActive(false);Fisherman.SetActive(false);Merchant.SetActive(false);
        FemaleMerchant.SetActive(false);Blacksmith.SetActive(false);Wizard.SetActive(false);PrisionGuard.SetActive(false);Jester.SetActive(false);
        Bartender.SetActive(false);OrcFarmer.SetActive(false);OrcFemale.SetActive(false);Skeleton.SetActive(false);SkeletonWarrior.SetActive(false);Lich.SetActive(false);
        Ranger.SetActive(false);OrcSoldier.SetActive(false);OrcWarlord.SetActive(false);Gladiator.SetActive(false);Doctor.SetActive(false);
        Thief.SetActive(false);

        Castle.SetActive(false);Wall.SetActive(false);House.SetActive(false);Farm.SetActive(false);Mill.SetActive(false);
        Sawmill.SetActive(false);Mine.SetActive(false);Dock.SetActive(false);Barracks.SetActive(false);TrainingField.SetActive(false);Tower.SetActive(false);
        Fence.SetActive(false);StoneFence.SetActive(false);Crop.SetActive(false);Market.SetActive(false);Graveyard.SetActive(false);
        Forge.SetActive(false);WizardTower.SetActive(false);Road.SetActive(false);Inn.SetActive(false);Prision.SetActive(false);
        Stable.SetActive(false);Tournament.SetActive(false);AirShipField.SetActive(false);

        Horse.SetActive(false);BlackHorse.SetActive(false);ArmoredHorse.SetActive(false);Stag.SetActive(false);Boar.SetActive(false);
        Chobobo.SetActive(false);
    }

    /// <summary>
    /// Returns the inactive template itself, not a copy, so a caller that changes it also changes
    /// what later CitizenLoad calls clone. The match is by name: kind k matches the template named
    /// k's enum name plus "(Clone)", so Knight matches "Knight(Clone)".
    /// </summary>
    public GameObject GetCitizenByKind(CitizenKind k)
    {        
        string typeOfCitizen = "";
        for (int i = 0; i < citizens.Count ; i++)
        {       
            typeOfCitizen = k.ToString() + "(Clone)";
            // Unity's == also treats destroyed objects as null, so unset and destroyed slots are
            // both skipped. The first matching entry wins, which matters only if FullCitizenList
            // ran more than once.
            if (citizens[i] != null && citizens[i].name == typeOfCitizen)
            {                
                return citizens[i];
            }
        }
       // With no match, the King template in slot zero is returned. If FullCitizenList has not run
       // yet, the list is empty and this index throws ArgumentOutOfRangeException.
       return citizens[0];
    }

    /// <summary>
    /// Unlike the other loaders, this one loads from Resources on every call and instantiates the
    /// asset directly, so nothing is cached. The copy keeps the prefab's own active state and is
    /// named after the prefab plus "(Clone)".
    /// </summary>
    public GameObject LoadSkill(string name)
    {
        // name is appended to the skills folder unchanged, so a skill named X is read from
        // "Prefabs/Skills/X"; this writes the shared route field.
        route = SkillsFolder + name;
        // A missing asset makes Resources.Load return null, and Instantiate then raises an error.
        // The as cast yields null instead of throwing when the clone is not a GameObject.
        return Instantiate(Resources.Load(route, typeof(GameObject))) as GameObject;
    }

}
