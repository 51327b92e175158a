/*
 * Drives the game's on-screen panels from the shared GameController singleton: resource counters,
 * the selected citizen and building panels, the three-slot recruitment screen, objectives, prayer
 * rewards, minimap toggles, tutorial steps, player options and a citizen search grid. Start
 * launches four real-time coroutines that wait for game data before filling panels, so the first
 * citizen and building are loaded only once CitizenList has entries. Most resource counters pass
 * through ApplyBigNumbersAbreviation, which colours and shortens the number. Selection methods
 * such as CitizenSelected, BuildingSelected and HideCitizenButtons switch button sets on and off.
 * The search grid is filled from a pool by a coroutine that reads the shared acceptedKinds list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Kingdom resource counters on the main bar. SetResourcesTexts and
    /// InmediateChangeResourcesTexts write abbreviated, coloured values here, while
    /// UpdateResourceText writes the plain number.
    /// </summary>
    public Text Housing;
    public Text Food;
    public Text Wood;
    public Text Stone;
    public Text Iron;
    public Text Gold;

    /// <summary>
    /// Fields prefixed ct_ make up the selected-citizen panel filled by LoadCitizenStats. The
    /// GameObjects from ct_Ofensive_Attitude to ct_Kill are buttons shown or hidden according to
    /// the citizen's state.
    /// </summary>
    public Text ct_Name;
    public Text ct_Level;
    public InfoBar ct_Health;
    public InfoBar ct_Hunger;
    public InfoBar ct_Happiness;
    public InfoBar ct_Leadership;
    public InfoBar ct_Combat;
    public InfoBar ct_Farming;
    public InfoBar ct_Fishing;
    public InfoBar ct_Logging;
    public InfoBar ct_Mining;
    public InfoBar ct_Trade;
    public InfoBar ct_Craft;
    public GameObject ct_Ofensive_Attitude;
    public GameObject ct_Defensive_Attitude;
    public GameObject ct_ExitBuilding;
    public GameObject ct_GoToBuilding;
    public GameObject ct_Dismount;
    public GameObject ct_Mount;
    public GameObject ct_Kill;
    public GameObject ct_Potion;
    public GameObject ct_Food;
    public GameObject ct_Beer;
    public GameObject ct_Mushroom;

    public Image ct_Portrait;

    /// <summary>
    /// Fields prefixed nct_ come in recruitment slots 1 to 3. Slot n pairs with
    /// citizControl.NewRecruitn and with entry n-1 of the cost list.
    /// </summary>
    public Text nct_Kind1;
    public Text nct_Kind2;
    public Text nct_Kind3;

    public Text nct_Cost_Rank1;
    public Text nct_Cost_Rank2;
    public Text nct_Cost_Rank3;

    public Image nct_Portrait1;
    public Image nct_Portrait2;
    public Image nct_Portrait3;

    /// <summary>
    /// SkillOwnerIndicators keeps the owner and pay indicators of exactly one slot active.
    /// ReloadRecruitmenRanks reads the pay indicators to tell which rank is on screen.
    /// </summary>
    public GameObject nct_Skill_Owner_Indicator1;
    public GameObject nct_Skill_Owner_Indicator2;
    public GameObject nct_Skill_Owner_Indicator3;

    public GameObject nct_Pay_Indicator1;
    public GameObject nct_Pay_Indicator2;
    public GameObject nct_Pay_Indicator3;

    /// <summary>
    /// One set of stat bars serves all three recruit slots. LoadNewRecruitmentStats refills it for
    /// whichever rank is chosen.
    /// </summary>
    public InfoBar nct_Leadership;
    public InfoBar nct_Combat;
    public InfoBar nct_Farming;
    public InfoBar nct_Fishing;
    public InfoBar nct_Logging;
    public InfoBar nct_Mining;
    public InfoBar nct_Trade;
    public InfoBar nct_Craft;

    public Text recruitmentKingdomRemainingGold;

    /// <summary>
    /// Building panel filled by LoadBuildingStats. The kingdom gold counter of this panel is not a
    /// field: it is looked up by name as a sibling of buildingName.
    /// </summary>
    public Text buildingName;
    public Text buildingHousing;
    public Text buildingFood;
    public Text buildingWood;
    public Text buildingStone;
    public Text buildingIron;
    public Text buildingGold;

    /// <summary>
    /// Objective panel filled by ShowObjective. Each rewardIcon takes the sprite that
    /// SetRewardSprite picks from a numeric code.
    /// </summary>
    public Text objectiveText;
    public Image rewardIcon1;
    public Image rewardIcon2;
    public Image rewardIcon3;
    public Text reward1;
    public Text reward2;
    public Text reward3;

    /// <summary>
    /// Resources gathered while the game was closed. SetAcumulatedResources writes them and then
    /// shows AcumulatedResourcesOffline.
    /// </summary>
    public Text acumulatedF;
    public Text acumulatedW;
    public Text acumulatedS;
    public Text acumulatedI;
    public Text acumulatedG;
    public GameObject AcumulatedResourcesOffline;

    /// <summary>
    /// Icon sprites shared by SetRewardSprite, which maps codes 1 to 9 onto the first nine, and by
    /// PrayerRewards, which also uses the last three.
    /// </summary>
    public Sprite foodSprite;
    public Sprite woodSprite;
    public Sprite stoneSprite;
    public Sprite ironSprite;
    public Sprite goldSprite;
    public Sprite housingSprite;
    public Sprite citizenSprite;
    public Sprite soldierSprite;
    public Sprite mountSprite;
    public Sprite HPSprite;
    public Sprite HappinessSprite;
    public Sprite HungerSprite;

    //Seleccionadores de trabajadore en los edificios.
    public List<Button> BuildingWorkersSelector;
    /// <summary>
    /// Runs parallel to BuildingWorkersSelector. Entry i shows the name of the worker whose Id sits
    /// in workers[i] of the building shown, so both lists need the same length.
    /// </summary>
    public List<Text> BuildingWorkersName;


    //Var para los Paneles
    public GameObject constructionConfirmationPanel;
    public GameObject constructionSelectionBackground;

    public GameObject MainButtonSection;
    public GameObject ResourcesSection;

    /// <summary>
    /// Action buttons for a selected citizen. CitizenSelected shows them and HideCitizenButtons
    /// hides them again.
    /// </summary>
    public GameObject ButtonFollowCitizen;
    public GameObject ButtonOpenCitizen;
    public GameObject ButtonOrderCitizen;
    public GameObject ButtonCitizenAttitude;
    public GameObject ButtonLowerMenus;
    /// <summary>
    /// Shows OffAttitudeImage when the selected citizen's combatAttitude is true, and
    /// DefAttitudeImage otherwise.
    /// </summary>
    public Image ActualAttitude;
    public Sprite DefAttitudeImage;
    public Sprite OffAttitudeImage;

    public GameObject ButtonOpenBuilding;

    public GameObject BuildingInfo;
    public GameObject CitizenInfo;
    public GameObject MountInfo;
    public GameObject KingdomInfo;
    public GameObject LocationInfo;

    public GameObject WelcomePannel;
    public GameObject GameOverPannel;
    //WelcomePannel
    public Text CitizenCountText;
    public Text AverageHappiness;

    //KingdomInfo PannelHere
    public GameObject ClaimReward;
    public GameObject RewardAlreadyClaimed;

    public GameObject EventButton;

    public GameObject PlayerAdvise;
    public Text PlayerAdviseText;

    //MiniMap
    private MinimapDisplay mmDisplay;
    /// <summary>
    /// Minimap objects that WaveMinimapActivate and EnableMiniMap switch together. mmDisplay,
    /// declared above, is only assigned once LoadCitizensAndBuildings gets past its wait.
    /// </summary>
    public GameObject MiniMapIconsBackground;
    public GameObject Minimap;
    public GameObject MinimapSoldiers;
    public GameObject MinimapCitizens;
    public GameObject MinimapBuildings;
    public GameObject MinimapZoomIn;
    public GameObject MinimapZoomOut;
    //Skills
    public GameObject SkillBackground;
    public GameObject Skill1;
    public GameObject Skill2;
    public GameObject Skill3;
    public GameObject Skill4;


    //MiniIconsAboveCitizen
    public GameObject MiniIconsBackground;
    /// <summary>
    /// Fill amounts between 0 and 1, set by UpdateMiniIcons from the selected citizen.
    /// </summary>
    public Image MiniIconHP;
    public Image MiniIconHunger;
    public Image MiniIconHappiness;
    //BlessingRewards
    public GameObject PrayerRewardsGOBJ;
    /// <summary>
    /// Four image and text slots for prayer rewards. PrayerRewards decides per option how many of
    /// them are visible.
    /// </summary>
    public Image PrayRewardImage1;
    public Text PrayRewardText1;
    public Image PrayRewardImage2;
    public Text PrayRewardText2;
    public Image PrayRewardImage3;
    public Text PrayRewardText3;
    public Image PrayRewardImage4;
    public Text PrayRewardText4;


    public GameObject previewCamera;
    //Start Helpers
    public GameObject Tutorial_1;
    public GameObject Tutorial_2;
    public GameObject Tutorial_3;
    public bool TutorialActive;

    //PLAYER OPTIONS SETTINGS
    public Toggle DayNight;
    /// <summary>
    /// Setting isOn or value from code fires the control's change event in Unity UI, so
    /// LoadPlayerOptionsMenu also triggers whatever listeners these controls have.
    /// </summary>
    public Toggle MuteSound;
    public Toggle Shadows;
    public Slider CamSpeed;
    public Slider CamTurnSpeed;
    public Slider CamZoom;
    public Toggle EnglishToogle;
    public Toggle SpanishToogle;
    //Buttons and Confirmation needed for changing the dificulty.
    public Button DIF_PACIFIC;
    /// <summary>
    /// ChangeDifficulty marks the selected difficulty button white and greys out the other two.
    /// </summary>
    public Button DIF_NORMAL;
    public Button DIF_HARD;
    public GameObject Change_Dificulty_Confirm_Pannel;

    /// <summary>
    /// The pool supplies search-result panels parented under citizenLocationGrid.
    /// FindCitizenButtonObject is the detail button that a result panel fills when clicked.
    /// </summary>
    public PoolingSystem citizenLocationPanelPool;
    public GameObject citizenLocationGrid;
    public GameObject FindCitizenButtonObject;
    public GameObject DifficultyPasiveChangeWarning;
    /// <summary>
    /// Filter shared between FillCitizenLocationGrid and the LocationGridShow coroutine. An empty
    /// list means every kind is accepted.
    /// </summary>
    private List<CitizenKind> acceptedKinds = new List<CitizenKind>();

    /// <summary>
    /// The four coroutines run in parallel with their own real-time delays: about 0.1 s for the
    /// welcome panel, 1 s for the resource texts, 3 s or more for the citizen and building panels,
    /// and 8 s for the recruitment costs.
    /// </summary>
    private void Start()
    {
        StartCoroutine(WelcomePannelSetup());
        StartCoroutine(SetResourcesTexts());
        StartCoroutine(LoadCitizensAndBuildings());
        StartCoroutine(StartCostsRecruits());
    }
    public IEnumerator LoadCitizensAndBuildings()
    {
        // Waits three seconds of real time, then polls every half second until at least one
        // citizen exists, because CitizenList[0] is read right after.
        yield return new WaitForSecondsRealtime(3f);
        while (Singleton<GameController>.Instance.citizControl.CitizenList.Count < 1)
        {
            yield return new WaitForSecondsRealtime(0.5f);
        }
        // From here on ChangeIconMinimapVisibility and ChangeMinimapScale can use mmDisplay.
        // Before this point they would work on an unassigned field.
        mmDisplay = Minimap.GetComponent<MinimapDisplay>();
        // The citizen at index 0 is shown first. The location search also treats index 0 apart,
        // showing its name in the King panel and skipping it in the grid.
        LoadCitizenStats(Singleton<GameController>.Instance.citizControl.CitizenList[0]);
        if (Singleton<GameController>.Instance.buildingControl.BStatsList.Count > 0)
        {
            LoadBuildingStats(Singleton<GameController>.Instance.buildingControl.BStatsList[0]);
        }
    }
    public void ActivateResourcesTexts()
    {
        StartCoroutine(SetResourcesTexts());
    }
    /// <summary>
    /// Same writes as InmediateChangeResourcesTexts, but one second of real time later, for callers
    /// that want the kingdom values to settle first.
    /// </summary>
    public IEnumerator SetResourcesTexts()
    {
        yield return new WaitForSecondsRealtime(1f);
        ApplyBigNumbersAbreviation(Housing, Singleton<GameController>.Instance.kingdomControl.Housing);
        ApplyBigNumbersAbreviation(Food, Singleton<GameController>.Instance.kingdomControl.Food);
        ApplyBigNumbersAbreviation(Wood, Singleton<GameController>.Instance.kingdomControl.Wood);
        ApplyBigNumbersAbreviation(Stone, Singleton<GameController>.Instance.kingdomControl.Stone);
        ApplyBigNumbersAbreviation(Iron, Singleton<GameController>.Instance.kingdomControl.Iron);
        ApplyBigNumbersAbreviation(Gold, Singleton<GameController>.Instance.kingdomControl.Gold);
    }

    public void InmediateChangeResourcesTexts()
    {
        ApplyBigNumbersAbreviation(Housing, Singleton<GameController>.Instance.kingdomControl.Housing);
        ApplyBigNumbersAbreviation(Food, Singleton<GameController>.Instance.kingdomControl.Food);
        ApplyBigNumbersAbreviation(Wood, Singleton<GameController>.Instance.kingdomControl.Wood);
        ApplyBigNumbersAbreviation(Stone, Singleton<GameController>.Instance.kingdomControl.Stone);
        ApplyBigNumbersAbreviation(Iron, Singleton<GameController>.Instance.kingdomControl.Iron);
        ApplyBigNumbersAbreviation(Gold, Singleton<GameController>.Instance.kingdomControl.Gold);
    }


    /// <summary>
    /// Colours and shortens a number into t, truncating rather than rounding it. Values over 1000
    /// turn green, values from 1 to 1000 white, and 0 or less red. The digit count picks how many
    /// leading digits come before the dot and how many follow. For example, 1234567 gives "1.23M",
    /// 45678 gives "45.67K", 1999 gives "1.99K" and 512 is shown unchanged.
    /// </summary>
    void ApplyBigNumbersAbreviation(Text t, int amount)
    {
        int sizeOfSubString = 0;
        int restOfSubString = 0;
        string abbreviation = string.Empty;
        int absoluteAmount = 0;
        absoluteAmount = Mathf.Abs(amount);
        if (amount > 1000)
        {
            t.color = Color.green;
        }
        else if (amount > 0)
        {
            t.color = Color.white;
        }
        else
        {
            t.color = Color.red;
        }
        // For millions, the number of digits before the dot follows the digit count: 1 for 7
        // digits, 2 for 8 and 3 for 9 or more. Thousands follow the same pattern for 4, 5 and 6
        // digits.
        if (absoluteAmount > 999999)
        {
            abbreviation = "M";
            if (absoluteAmount > 99999999)
            {
                sizeOfSubString = 3;
                restOfSubString = 1;
            }
            else if (absoluteAmount > 9999999)
            {
                sizeOfSubString = 2;
                restOfSubString = 2;
            }
            else
            {
                sizeOfSubString = 1;
                restOfSubString = 2;
            }

        }
        else
        {
            abbreviation = "K";
            if (absoluteAmount > 99999)
            {
                sizeOfSubString = 3;
                restOfSubString = 1;
            }
            else if (absoluteAmount > 9999)
            {
                sizeOfSubString = 2;
                restOfSubString = 2;
            }
            else
            {
                sizeOfSubString = 1;
                restOfSubString = 2;
            }
        }
        // The abbreviation is set in both branches above, so only absoluteAmount > 999 decides
        // between the short and the plain form.
        if (amount > 0)
        {
            if (abbreviation != string.Empty)
            {
                if (absoluteAmount > 999)
                {
                    t.text = amount.ToString().Substring(0, sizeOfSubString) + "." + amount.ToString().Substring(sizeOfSubString, restOfSubString) + abbreviation;
                }
                else
                {
                    t.text = amount.ToString();
                }
            }
            else
            {
                t.text = amount.ToString();
            }
        }
        else
        {

            if (abbreviation != string.Empty)
            {
                // A negative number's string starts with "-", so both cuts move one character
                // right. For example, -45678 becomes "-45" + "." + "67" + "K" = "-45.67K".
                if (absoluteAmount > 999)
                {
                    t.text = amount.ToString().Substring(0, sizeOfSubString + 1) + "." + amount.ToString().Substring(sizeOfSubString + 1, restOfSubString) + abbreviation;
                }
                else
                {
                    t.text = amount.ToString();
                }
            }
            else
            {
                t.text = amount.ToString();
            }
        }
    }

    public IEnumerator StartCostsRecruits()
    {
        // Waits eight seconds of real time before the recruitment slots are filled for the first
        // time.
        yield return new WaitForSecondsRealtime(8f);
        LoadNewRecruitmentCosts();
    }
    /// <summary>
    /// Reads the value from dM.kngdm and writes it without abbreviation. The text keeps whatever
    /// colour ApplyBigNumbersAbreviation gave it last.
    /// </summary>
    public void UpdateResourceText(KingdomField r, int num)
    {
        switch (r)
        {
            case KingdomField.Housing:
                Housing.text = Singleton<GameController>.Instance.dM.kngdm.Housing.ToString();
                break;
            case KingdomField.Food:
                Food.text = Singleton<GameController>.Instance.dM.kngdm.Food.ToString();
                break;
            case KingdomField.Wood:
                Wood.text = Singleton<GameController>.Instance.dM.kngdm.Wood.ToString();
                break;
            case KingdomField.Stone:
                Stone.text = Singleton<GameController>.Instance.dM.kngdm.Stone.ToString();
                break;
            case KingdomField.Iron:
                Iron.text = Singleton<GameController>.Instance.dM.kngdm.Iron.ToString();
                break;
            case KingdomField.Gold:
                Gold.text = Singleton<GameController>.Instance.dM.kngdm.Gold.ToString();
                break;
            default:
                break;
        }
    }



    public void LoadSelectedCitizenStats()
    {
        LoadCitizenStats(Singleton<GameController>.Instance.citizControl.SelectedCitizen);
    }

    /// <summary>
    /// Copies one citizen's values into the ct_ panel and decides which action buttons this citizen
    /// gets. It only writes UI and does not change the selection, so callers that need the citizen
    /// selected set SelectedCitizen themselves.
    /// </summary>
    public void LoadCitizenStats(CitizenStats stats)
    {
        // Only a non-empty name is pushed into CitizenNameSetter. The panel label is written on
        // the next line either way.
        if (stats.Name != string.Empty)
        {
            ct_Name.text = stats.Name;
            Singleton<GameController>.Instance.citizControl.CitizenNameSetter.text = stats.Name;
        }
        ct_Name.text = stats.Name;
        ct_Level.text = stats.Level.ToString();

        ct_Health.SetCurrentAmount(stats.HP);
        ct_Hunger.SetCurrentAmount(stats.Hunger);
        ct_Happiness.SetCurrentAmount(stats.Happiness);

        ct_Leadership.SetCurrentAmount(stats.Leadership);
        ct_Combat.SetCurrentAmount(stats.Combat);
        ct_Farming.SetCurrentAmount(stats.Farming);
        ct_Fishing.SetCurrentAmount(stats.Fishing);
        ct_Logging.SetCurrentAmount(stats.Gathering);
        ct_Mining.SetCurrentAmount(stats.Mining);
        ct_Trade.SetCurrentAmount(stats.Trade);
        ct_Craft.SetCurrentAmount(stats.Craft);


        // The portrait is whatever sprite the citizen's own Image component shows.
        ct_Portrait.overrideSprite = stats.GetComponent<Image>().sprite;

        // WorkBuilding 0 means the citizen has no workplace, so neither Exit nor GoTo is offered.
        // With a workplace, exactly one of the two is shown, depending on Working.
        if (stats.WorkBuilding != 0)
        {
            ct_ExitBuilding.SetActive(stats.Working);
            ct_GoToBuilding.SetActive(!stats.Working);
        }
        else
        {
            ct_ExitBuilding.SetActive(false);
            ct_GoToBuilding.SetActive(false);
        }

        ct_Dismount.SetActive(stats.Mounted);
        ct_Ofensive_Attitude.SetActive(stats.combatAttitude);
        ct_Defensive_Attitude.SetActive(!stats.combatAttitude);

        // Mount is offered only to a citizen who is neither working nor already mounted, and only
        // once the Resources_Mounts requirement returns true.
        if (!stats.Working && !stats.Mounted && Singleton<GameController>.Instance.Requirements.GetRequirement(Requirement.Resources_Mounts, 1))
        {
            ct_Mount.SetActive(true);
        }
        else
        {
            ct_Mount.SetActive(false);
        }

        // The citizen with Id 1 never gets the Kill button.
        if (stats.Id == 1)
        {
            ct_Kill.SetActive(false);
        }
        else
        {
            ct_Kill.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing when the selected citizen has no workplace (WorkBuilding 0). Otherwise it swaps
    /// the citizen and mount panels for the building panel.
    /// </summary>
    public void SelectedCitizenWorkPlaceStats()
    {
        if (Singleton<GameController>.Instance.citizControl.SelectedCitizen.WorkBuilding != 0)
        {
            LoadBuildingStats(Singleton<GameController>.Instance.buildingControl.GetBuildingById(Singleton<GameController>.Instance.citizControl.SelectedCitizen.WorkBuilding));
            BuildingInfo.SetActive(true);
            MountInfo.SetActive(false);
            CitizenInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the building panel from a BuildingStats. Income comes from TellMeIncome, and each
    /// worker slot is matched to a citizen by Id so it can show that citizen's sprite and name.
    /// </summary>
    public void LoadBuildingStats(BuildingStats stats)
    {
        // TellMeIncome receives twelve zeros and returns a list. Only its entries 1 to 5 are read
        // below, in the order food, wood, stone, iron, gold.
        List<int> ints = new List<int>(6);
        List<int> Incomme = new List<int>(6);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        ints.Add(0);
        Incomme = stats.TellMeIncome(ints);

        string nameToDisplay = string.Empty;
        nameToDisplay = stats.Name;
        // Each pass cuts seven characters off the end, the length of a Unity "(Clone)" suffix. For
        // example, "Farm(Clone)" becomes "Farm" before it is used as a text key.
        while (nameToDisplay.Contains("("))
        {
            nameToDisplay = nameToDisplay.Substring(0, nameToDisplay.Length - 7);
        }
        buildingName.text = Singleton<GameController>.Instance.textManager.LanguageSelection(Singleton<GameController>.Instance.dM.GetText(nameToDisplay));


        buildingHousing.text = stats.Housing.ToString();
        buildingFood.text = (Incomme[1]).ToString();
        buildingWood.text = (Incomme[2]).ToString();
        buildingStone.text = (Incomme[3]).ToString();
        buildingIron.text = (Incomme[4]).ToString();
        buildingGold.text = (Incomme[5]).ToString();

        CitizenStats tempStats = new CitizenStats();
        int j = 0;
        // Slot i is visible only when workers[i] holds a non-zero Id. The inner loop scans
        // CitizenList for that Id and stops at the first match. If no citizen matches, the slot
        // stays visible with whatever sprite and name it held before.
        for (int i = 0; i < BuildingWorkersSelector.Count; i++)
        {
            if (stats.workers[i] != 0)
            {
                BuildingWorkersSelector[i].transform.parent.gameObject.SetActive(true);
                j = 0;
                while (j < Singleton<GameController>.Instance.citizControl.CitizenList.Count)
                {
                    if (Singleton<GameController>.Instance.citizControl.CitizenList[j].Id == stats.workers[i])
                    {
                        tempStats = Singleton<GameController>.Instance.citizControl.CitizenList[j];
                        BuildingWorkersSelector[i].image.sprite = Singleton<GameController>.Instance.citizControl.GetCitizenSprite(tempStats.gameObject);
                        BuildingWorkersName[i].text = tempStats.Name;
                        break;
                    }
                    j++;
                }
            }
            else
            {
                BuildingWorkersSelector[i].transform.parent.gameObject.SetActive(false);
            }
        }
        // Refreshes this panel's copy of the kingdom gold, found by name under buildingName's
        // parent.
        ApplyBigNumbersAbreviation(buildingName.transform.parent.Find("KingdomGoldBackground").GetComponentInChildren<Text>(), Singleton<GameController>.Instance.kingdomControl.Gold);
    }

    public void UpdateBuildingMenuRemainingGold()
    {
        ApplyBigNumbersAbreviation(buildingName.transform.parent.Find("KingdomGoldBackground").GetComponentInChildren<Text>(),Singleton<GameController>.Instance.kingdomControl.Gold);
    }

    /// <summary>
    /// Writes one recruit's skill values into the shared nct_ stat bars.
    /// </summary>
    public void LoadNewRecruitmentStats(CitizenStats cs)
    {
        nct_Leadership.SetCurrentAmount(cs.Leadership);
        nct_Combat.SetCurrentAmount(cs.Combat);
        nct_Farming.SetCurrentAmount(cs.Farming);
        nct_Fishing.SetCurrentAmount(cs.Fishing);
        nct_Logging.SetCurrentAmount(cs.Gathering);
        nct_Mining.SetCurrentAmount(cs.Mining);
        nct_Trade.SetCurrentAmount(cs.Trade);
        nct_Craft.SetCurrentAmount(cs.Craft);
    }

    /// <summary>
    /// Asks citizControl for fresh costs, then fills the name, cost and portrait of all three slots
    /// and refreshes the remaining-gold counter.
    /// </summary>
    public void LoadNewRecruitmentCosts()
    {
        List<int> recruitCosts = Singleton<GameController>.Instance.citizControl.SetRecruitCosts();
        nct_Kind1.text = Singleton<GameController>.Instance.citizControl.NewRecruit1.Name;
        nct_Kind2.text = Singleton<GameController>.Instance.citizControl.NewRecruit2.Name;
        nct_Kind3.text = Singleton<GameController>.Instance.citizControl.NewRecruit3.Name;

        nct_Cost_Rank1.text = recruitCosts[0].ToString();
        while (nct_Cost_Rank1.text.Contains("("))
        {
            nct_Cost_Rank1.text = nct_Cost_Rank1.text.Substring(0, nct_Cost_Rank1.text.Length - 7);
        }
        nct_Cost_Rank2.text = recruitCosts[1].ToString();
        while (nct_Cost_Rank2.text.Contains("("))
        {
            nct_Cost_Rank2.text = nct_Cost_Rank2.text.Substring(0, nct_Cost_Rank2.text.Length - 7);
        }
        nct_Cost_Rank3.text = recruitCosts[2].ToString();
        while (nct_Cost_Rank3.text.Contains("("))
        {
            nct_Cost_Rank3.text = nct_Cost_Rank3.text.Substring(0, nct_Cost_Rank3.text.Length - 7);
        }

        // Each recruit's Kind string is parsed into a CitizenKind. Enum.Parse throws if the string
        // names no member. The portrait is the sprite on the Image of the prefab that the loader
        // returns for that kind.
        nct_Portrait1.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit1.Kind)).GetComponent<Image>().sprite;
        nct_Portrait2.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit2.Kind)).GetComponent<Image>().sprite;
        nct_Portrait3.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit3.Kind)).GetComponent<Image>().sprite;

        ApplyBigNumbersAbreviation(recruitmentKingdomRemainingGold, Singleton<GameController>.Instance.kingdomControl.Gold);
    }
    /// <summary>
    /// Refreshes a single slot after it changes, using the costs the caller passes in, and
    /// highlights that slot. A rank other than 1 to 3 only refreshes the gold counter.
    /// </summary>
    public void LoadRecruitmentByRank(int rank, List<int> costs)
    {
        switch (rank)
        {
            case 1:
                nct_Kind1.text = Singleton<GameController>.Instance.citizControl.NewRecruit1.Name;
                nct_Portrait1.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit1.Kind)).GetComponent<Image>().sprite;
                nct_Cost_Rank1.text = costs[0].ToString();
                SkillOwnerIndicators(1);
                break;
            case 2:
                nct_Kind2.text = Singleton<GameController>.Instance.citizControl.NewRecruit2.Name;
                nct_Portrait2.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit2.Kind)).GetComponent<Image>().sprite;
                nct_Cost_Rank2.text = costs[1].ToString();
                SkillOwnerIndicators(2);
                break;
            case 3:
                nct_Kind3.text = Singleton<GameController>.Instance.citizControl.NewRecruit3.Name;
                nct_Portrait3.overrideSprite = Singleton<GameController>.Instance.loader.GetCitizenByKind((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.NewRecruit3.Kind)).GetComponent<Image>().sprite;
                nct_Cost_Rank3.text = costs[2].ToString();
                SkillOwnerIndicators(3);
                break;
            default:
                break;
        }
        ApplyBigNumbersAbreviation(recruitmentKingdomRemainingGold, Singleton<GameController>.Instance.kingdomControl.Gold);
    }
    /// <summary>
    /// Activates the owner and pay indicators of slot i and hides those of the other two slots. Any
    /// other value leaves all six indicators as they are.
    /// </summary>
    private void SkillOwnerIndicators(int i)
    {
        switch (i)
        {
            case 1:
                nct_Skill_Owner_Indicator1.SetActive(true);
                nct_Pay_Indicator1.SetActive(true);
                nct_Skill_Owner_Indicator2.SetActive(false);
                nct_Pay_Indicator2.SetActive(false);
                nct_Skill_Owner_Indicator3.SetActive(false);
                nct_Pay_Indicator3.SetActive(false);
                break;
            case 2:
                nct_Skill_Owner_Indicator1.SetActive(false);
                nct_Pay_Indicator1.SetActive(false);
                nct_Skill_Owner_Indicator2.SetActive(true);
                nct_Pay_Indicator2.SetActive(true);
                nct_Skill_Owner_Indicator3.SetActive(false);
                nct_Pay_Indicator3.SetActive(false);
                break;
            case 3:
                nct_Skill_Owner_Indicator1.SetActive(false);
                nct_Pay_Indicator1.SetActive(false);
                nct_Skill_Owner_Indicator2.SetActive(false);
                nct_Pay_Indicator2.SetActive(false);
                nct_Skill_Owner_Indicator3.SetActive(true);
                nct_Pay_Indicator3.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the chosen rank's stat bars and highlights its slot, without touching names, portraits
    /// or costs.
    /// </summary>
    public void LoadRecruitRank(int rank)
    {
        switch (rank)
        {
            case 1:
                LoadNewRecruitmentStats(Singleton<GameController>.Instance.citizControl.NewRecruit1);
                SkillOwnerIndicators(1);
                break;
            case 2:
                LoadNewRecruitmentStats(Singleton<GameController>.Instance.citizControl.NewRecruit2);
                SkillOwnerIndicators(2);
                break;
            case 3:
                LoadNewRecruitmentStats(Singleton<GameController>.Instance.citizControl.NewRecruit3);
                SkillOwnerIndicators(3);
                break;
            default:
                break;
        }
        ApplyBigNumbersAbreviation(recruitmentKingdomRemainingGold, Singleton<GameController>.Instance.kingdomControl.Gold);
    }

    /// <summary>
    /// The rank is recovered from whichever pay indicator is active. When neither slot 1 nor slot 2
    /// is active, rank 3 is reloaded.
    /// </summary>
    public void ReloadRecruitmenRanks()
    {
        if (nct_Pay_Indicator1.activeSelf)
        {
            LoadRecruitRank(1);
        }
        else if (nct_Pay_Indicator2.activeSelf)
        {
            LoadRecruitRank(2);
        }
        else
        {
            LoadRecruitRank(3);
        }
    }

    public void BuyNewCitizen(int rank)
    {
        Singleton<GameController>.Instance.citizControl.PurchaseCitizen(rank);
    }

    /// <summary>
    /// Leaves selection mode for building placement: citizen and building buttons are hidden, the
    /// selection background is swapped for the confirmation panel, and the preview camera is
    /// switched on.
    /// </summary>
    public void BuildingSelectedOpenPlacementMenu()
    {
        HideCitizenBuildingButtons();
        constructionSelectionBackground.SetActive(false);
        constructionConfirmationPanel.SetActive(true);
        previewCamera.SetActive(true);
    }

    /// <summary>
    /// Has an effect only when the selected citizen is not working. In that case it hides the
    /// building button and the outline and shows the citizen actions, with the attitude icon
    /// matching combatAttitude.
    /// </summary>
    public void CitizenSelected()
    {
        if (!Singleton<GameController>.Instance.citizControl.SelectedCitizen.Working)
        {
            UpdateMiniIcons();
			ButtonLowerMenus.SetActive (false);
			MiniIconsBackground.SetActive (true);
			ButtonOpenBuilding.SetActive (false);
			Singleton<GameController>.Instance.buildingControl.GetComponentInChildren<Outliner> ().HideOutline ();
			ButtonOpenCitizen.SetActive (true);
			ButtonOrderCitizen.SetActive (true);
			ButtonFollowCitizen.SetActive(true);
            if(Singleton<GameController>.Instance.citizControl.SelectedCitizen.combatAttitude)
            {
                ActualAttitude.sprite = OffAttitudeImage;
            }
            else
            {
                ActualAttitude.sprite = DefAttitudeImage;
            }
            ButtonCitizenAttitude.SetActive(true);
            CitizenStats selected = Singleton<GameController>.Instance.citizControl.SelectedCitizen;
            // The skill panel is shown and refreshed only when the citizen has a first skill (Sk1
            // not null).
            if (selected.Sk1 != null)
            {
                Singleton<GameController>.Instance.citizControl.skm.activeSkillPannel.SetActive(true);
                Singleton<GameController>.Instance.citizControl.skm.CheckNewUnlockedSkills(selected);
                Singleton<GameController>.Instance.citizControl.skm.LoadSkillIcons(selected);
            }
        }
    }

    public void UpdateMiniIcons()
    {
        // HP is scaled by the citizen's maximum, while hunger and happiness are treated as values
        // out of 100. For example, HP 30 with GetMaxHP 120 fills 0.25 and Hunger 40 fills 0.4. The
        // cast to float keeps the HP division from being an integer division.
        MiniIconHP.fillAmount = (float)Singleton<GameController>.Instance.citizControl.SelectedCitizen.HP / Singleton<GameController>.Instance.citizControl.SelectedCitizen.GetMaxHP();
        MiniIconHunger.fillAmount = Singleton<GameController>.Instance.citizControl.SelectedCitizen.Hunger / 100f;
        MiniIconHappiness.fillAmount = Singleton<GameController>.Instance.citizControl.SelectedCitizen.Happiness / 100f;
    }

    public void ChangeAttitudeIcon()
    {
        if (Singleton<GameController>.Instance.citizControl.SelectedCitizen.combatAttitude)
        {
            ActualAttitude.sprite = OffAttitudeImage;
        }
        else
        {
            ActualAttitude.sprite = DefAttitudeImage;
        }
    }

    /// <summary>
    /// Hides or shows only the map and its icon background. The soldier, citizen, building and zoom
    /// controls are left as they are.
    /// </summary>
    public void HideMinimap(bool hide)
    {
        Minimap.SetActive(!hide);
        MiniMapIconsBackground.SetActive(!hide);
    }

    public void BuildingSelected()
    {
        HideCitizenButtons();
        ButtonOpenBuilding.SetActive(true);
    }

    /// <summary>
    /// Hides every citizen action, including the skill panel held by citizControl.skm, and brings
    /// back the lower menu button.
    /// </summary>
    public void HideCitizenButtons()
    {
		MiniIconsBackground.SetActive (false);
        ButtonOrderCitizen.SetActive(false);
        ButtonOpenCitizen.SetActive(false);
        ButtonFollowCitizen.SetActive(false);
        Singleton<GameController>.Instance.citizControl.skm.activeSkillPannel.SetActive(false);
        ButtonCitizenAttitude.SetActive(false);
        ButtonLowerMenus.SetActive(true);
    }

    public void HideCitizenBuildingButtons()
    {
        HideCitizenButtons();
        ButtonOpenBuilding.SetActive(false);
        ButtonLowerMenus.SetActive(true);
    }
    public void ShowDefaultActionButtons()
    {
        ButtonOpenBuilding.SetActive(true);
    }

    /// <summary>
    /// i is a worker slot of the selected building. Every citizen whose Id matches workers[i] is
    /// loaded and made SelectedCitizen, so with several matches the last one wins. With no match,
    /// the previous selection stays, yet the panel switch and CitizenSelected still run.
    /// </summary>
    public void WorkerSelectedFromBuilding(int i)
    {
        for (int j = 0; j < Singleton<GameController>.Instance.citizControl.CitizenList.Count; j++)
        {
            if (Singleton<GameController>.Instance.citizControl.CitizenList[j].Id == Singleton<GameController>.Instance.buildingControl.SelectedBuilding.workers[i])
            {
                LoadCitizenStats(Singleton<GameController>.Instance.citizControl.CitizenList[j]);
                Singleton<GameController>.Instance.citizControl.SelectedCitizen = Singleton<GameController>.Instance.citizControl.CitizenList[j];
            }
        }
        CitizenInfo.SetActive(true);
        BuildingInfo.SetActive(false);
        CitizenSelected();
    }



    /// <summary>
    /// Waits until citizens exist, then shows the citizen count and the average happiness, plays
    /// the panel's animation and hides the panel seven seconds of real time later.
    /// </summary>
    IEnumerator WelcomePannelSetup()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        while (Singleton<GameController>.Instance.citizControl.CitizenList.Count == 0)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        CitizenCountText.text = Singleton<GameController>.Instance.citizControl.CitizenList.Count.ToString();

        int averagehappiness = 0;
        // The count comes from CitizenList, but the average runs over CitizenData and uses integer
        // division. For example, happiness values 50 and 71 give 121 / 2 = 60, which is shown as
        // "60 %" in yellow.
        for (int b = 0; b < Singleton<GameController>.Instance.citizControl.CitizenData.Count; b++)
        {
            averagehappiness += Singleton<GameController>.Instance.citizControl.CitizenData[b].Happiness;
        }
        averagehappiness /= Singleton<GameController>.Instance.citizControl.CitizenData.Count;
        ChangeTextColor(AverageHappiness, averagehappiness);
        AverageHappiness.text = averagehappiness.ToString() + " %";
        WelcomePannel.GetComponent<Animator>().enabled = true;
        yield return new WaitForSecondsRealtime(7f);
        WelcomePannel.SetActive(false);
    }

    /// <summary>
    /// Values below 33 turn red, 33 to 65 yellow and 66 to 100 green. A value of 101 or more leaves
    /// the colour unchanged.
    /// </summary>
    public void ChangeTextColor(Text t, int num)
    {
        if (num < 33)
        {
            t.color = Color.red;
        }
        else if (num >= 33 && num < 66)
        {
            t.color = Color.yellow;
        }
        else if (num >= 66 && num < 101)
        {
            t.color = Color.green;
        }
    }

    /// <summary>
    /// Moves the camera to the citizen and closes only the first open panel in the order citizen,
    /// kingdom, location. The citizen panel waits 1 s before closing, the others 0.1 s. The
    /// location panel also closes its find panel and clears the result grid.
    /// </summary>
    public void CameraTravelCitizenPosition(int id)
    {
        Singleton<GameController>.Instance.camControl.GotoCitizenLocation(id);
        if (CitizenInfo.activeSelf)
        {
            StartCoroutine(DisableAfter(CitizenInfo, 1f));
        }
        else if (KingdomInfo.activeSelf)
        {
            StartCoroutine(DisableAfter(KingdomInfo, 0.1f));
        }
        else if (LocationInfo.activeSelf)
        {
            StartCoroutine(DisableAfter(LocationInfo, 0.1f));
            LocationInfo.transform.Find("Citizen_Section/FindPanel").gameObject.SetActive(false);
            ClearLocationGrid();
        }
        StartCoroutine(EnableMapFunctionality());
    }
    /// <summary>
    /// Uses real time, so the delay still runs out while timeScale is 0.
    /// </summary>
    IEnumerator DisableAfter(GameObject panel, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        panel.SetActive(false);
    }


    /// <summary>
    /// Unlike the other waits here, WaitForSeconds uses scaled time, so menu input comes back only
    /// after 0.11 s of game time has passed.
    /// </summary>
    IEnumerator EnableMapFunctionality()
    {
        yield return new WaitForSeconds(0.11f);
        Singleton<GameController>.Instance.inputControl.ActivateMenu(false);
    }

    /// <summary>
    /// objText is a text key resolved through dM and textManager. The reward strings are shown as
    /// given, and spr1 to spr3 are codes for SetRewardSprite.
    /// </summary>
    public void ShowObjective(string objText, string objRw1, string objRw2, string objRw3, int spr1, int spr2, int spr3)
    {
        Debug.Log(objText);
        objectiveText.text = Singleton<GameController>.Instance.textManager.LanguageSelection(Singleton<GameController>.Instance.dM.GetText(objText));
        reward1.text = objRw1;
        reward2.text = objRw2;
        reward3.text = objRw3;
        SetRewardSprite(spr1, rewardIcon1);
        SetRewardSprite(spr2, rewardIcon2);
        SetRewardSprite(spr3, rewardIcon3);
    }

    /// <summary>
    /// Codes 1 to 9 pick food, wood, stone, iron, gold, housing, citizen, soldier or mount. Any
    /// other code leaves sp as the Sprite constructed on the first line.
    /// </summary>
    private void SetRewardSprite(int i, Image s)
    {
        Sprite sp = new Sprite();
        switch (i)
        {
            case 1:
                sp = foodSprite;
                break;
            case 2:
                sp = woodSprite;
                break;
            case 3:
                sp = stoneSprite;
                break;
            case 4:
                sp = ironSprite;
                break;
            case 5:
                sp = goldSprite;
                break;
            case 6:
                sp = housingSprite;
                break;
            case 7:
                sp = citizenSprite;
                break;
            case 8:
                sp = soldierSprite;
                break;
            case 9:
                sp = mountSprite;
                break;
            default:
                break;
        }
        s.overrideSprite = sp;
    }
    /// <summary>
    /// Shows the string as given in the advice panel, with no language lookup.
    /// </summary>
    public void AdviseToUser(string s)
    {

        PlayerAdviseText.text = s;
        PlayerAdvise.SetActive(true);
    }

    public void SetAcumulatedResources(int acumulatedFood, int acumulatedWood, int acumulatedStone, int acumulatedIron, int acumulatedGold)
    {
        acumulatedF.text = acumulatedFood.ToString();
        acumulatedW.text = acumulatedWood.ToString();
        acumulatedS.text = acumulatedStone.ToString();
        acumulatedI.text = acumulatedIron.ToString();
        acumulatedG.text = acumulatedGold.ToString();
        AcumulatedResourcesOffline.SetActive(true);
    }

    /// <summary>
    /// Forces the map and all its filter and zoom controls on, whatever their state was.
    /// </summary>
    public void WaveMinimapActivate()
    {
        Minimap.SetActive(true);
        MinimapSoldiers.SetActive(true);
        MinimapCitizens.SetActive(true);
        MinimapBuildings.SetActive(true);
        MinimapZoomIn.SetActive(true);
        MinimapZoomOut.SetActive(true);
    }
    /// <summary>
    /// Flips each object on its own. Objects that start out of step with one another stay out of
    /// step after the toggle.
    /// </summary>
    public void EnableMiniMap(bool b)
    {
        Minimap.SetActive(!Minimap.activeSelf);
        MinimapSoldiers.SetActive(!MinimapSoldiers.activeSelf);
        MinimapCitizens.SetActive(!MinimapCitizens.activeSelf);
        MinimapBuildings.SetActive(!MinimapBuildings.activeSelf);
        MinimapZoomIn.SetActive(!MinimapZoomIn.activeSelf);
        MinimapZoomOut.SetActive(!MinimapZoomOut.activeSelf);
    }

    /// <summary>
    /// 0 toggles buildings, 1 combat citizens and 2 passive citizens on mmDisplay. Other values do
    /// nothing.
    /// </summary>
    public void ChangeIconMinimapVisibility(int i)
    {
        switch (i)
        {
            case 0:
                mmDisplay.ShowBuildings = !mmDisplay.ShowBuildings;
                break;
            case 1:
                mmDisplay.ShowCitizenCombat = !mmDisplay.ShowCitizenCombat;
                break;
            case 2:
                mmDisplay.ShowCitizenPasive = !mmDisplay.ShowCitizenPasive;
                break;
        }
    }
    /// <summary>
    /// Option 1 fills four slots (HP, food, wood, stone). Option 2 fills two slots (gold,
    /// happiness) and hides slots 3 and 4. Option 3 fills three slots (HP, happiness, hunger) and
    /// hides slot 4 without clearing its text. Any other option just shows the panel as it was.
    /// </summary>
    public void PrayerRewards(int option, int bonus1, int bonus2, int bonus3, int bonus4)
    {

        switch (option)
        {
            case 1:
                PrayRewardImage3.gameObject.SetActive(true);
                PrayRewardImage4.gameObject.SetActive(true);
                PrayRewardImage1.sprite = HPSprite;
                PrayRewardText1.text = bonus1.ToString();
                PrayRewardImage2.sprite = foodSprite;
                PrayRewardText2.text = bonus2.ToString();
                PrayRewardImage3.sprite = woodSprite;
                PrayRewardText3.text = bonus3.ToString();
                PrayRewardImage4.sprite = stoneSprite;
                PrayRewardText4.text = bonus4.ToString();
                break;
            case 2:
                PrayRewardImage3.gameObject.SetActive(false);
                PrayRewardImage4.gameObject.SetActive(false);
                PrayRewardImage1.sprite = goldSprite;
                PrayRewardText1.text = bonus1.ToString();
                PrayRewardImage2.sprite = HappinessSprite;
                PrayRewardText2.text = bonus2.ToString();
                PrayRewardText3.text = string.Empty;
                PrayRewardText4.text = string.Empty;
                break;
            case 3:
                PrayRewardImage3.gameObject.SetActive(true);
                PrayRewardImage4.gameObject.SetActive(false);
                PrayRewardImage1.sprite = HPSprite;
                PrayRewardText1.text = bonus1.ToString();
                PrayRewardImage2.sprite = HappinessSprite;
                PrayRewardText2.text = bonus2.ToString();
                PrayRewardImage3.sprite = HungerSprite;
                PrayRewardText3.text = bonus3.ToString();
                break;
            default:
                break;
        }
        PrayerRewardsGOBJ.SetActive(true);
    }
    /// <summary>
    /// Steps through the tutorial chain: ending step 1 shows step 2, ending step 2 shows step 3,
    /// and ending step 3 hides the parent that holds all three steps.
    /// </summary>
    public void TutorialEnd(int tutorialnum)
    {
        switch (tutorialnum)
        {
            case 1:
                Tutorial_1.SetActive(false);
                Tutorial_2.SetActive(true);
                break;
            case 2:
                Tutorial_2.SetActive(false);
                Tutorial_3.SetActive(true);
                break;
            case 3:
                Tutorial_3.transform.parent.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows the tutorial container. Step 1 appears only if it is still active under that
    /// container.
    /// </summary>
    public void ActivateCamTutorial()
    {
        Tutorial_1.transform.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Takes every option from the saved PlayerOptions except shadows, which come from the
    /// PlayerPrefs key "Shadows". Any stored value other than "active" turns the toggle off.
    /// </summary>
    public void LoadPlayerOptionsMenu(SQL.Tablas.PlayerOptions op)
    {
        DayNight.isOn = op.DayNight;
        MuteSound.isOn = op.MuteSound;
        if (PlayerPrefs.GetString("Shadows") == "active")
        {
            Shadows.isOn = true;
        }
        else
        {
            Shadows.isOn = false;
        }
        CamZoom.value = op.CameraZoom;
        CamSpeed.value = op.CameraSpeed;
        CamTurnSpeed.value = op.CameraRotationSpeed;
        Debug.Log("Language is " + op.Language);
        ChangeLanguage(op.Language);
        ChangeDifficulty(op.Difficulty);
    }
    /// <summary>
    /// An empty language falls back to English, and an unknown name leaves both toggles unchanged.
    /// The flag on TextManager stays true while isOn is set, so the toggles' change listeners run
    /// while it is raised. It is cleared right after.
    /// </summary>
    public void ChangeLanguage(string l)
    {
        if (l == string.Empty)
        {
            l = "English";
        }
        GetComponent<TextManager>().toggleSettingChange = true;
        switch (l)
        {
            case "English":
                EnglishToogle.isOn = true;
                SpanishToogle.isOn = false;
                break;
            case "Spanish":
                EnglishToogle.isOn = false;
                SpanishToogle.isOn = true;
                break;
            default:
                break;
        }
        GetComponent<TextManager>().toggleSettingChange = false;
    }

    /// <summary>
    /// Adds f to the minimap distance scale and clamps the result to the range 0.2 to 1. For
    /// example, 0.9 + 0.3 gives 1 and 0.3 - 0.2 gives 0.2.
    /// </summary>
    public void ChangeMinimapScale(float f)
    {
        if (mmDisplay.Distance_Scale + f < 0.2f)
        {
            mmDisplay.Distance_Scale = 0.2f;
        }
        else
        {
            if (mmDisplay.Distance_Scale + f > 1f)
            {
                mmDisplay.Distance_Scale = 1f;
            }
            else
            {
                mmDisplay.Distance_Scale = mmDisplay.Distance_Scale + f;
            }
        }
    }

    /// <summary>
    /// Only the strings PACIFIC, NORMAL and HARD change the colours. Any other value leaves all
    /// three buttons as they were.
    /// </summary>
    public void ChangeDifficulty(string dif)
    {
        switch (dif)
        {
            case "PACIFIC":
                DIF_PACIFIC.GetComponent<Image>().color = Color.white;
                DIF_NORMAL.GetComponent<Image>().color = Color.gray;
                DIF_HARD.GetComponent<Image>().color = Color.gray;
                break;
            case "NORMAL":
                DIF_PACIFIC.GetComponent<Image>().color = Color.gray;
                DIF_NORMAL.GetComponent<Image>().color = Color.white;
                DIF_HARD.GetComponent<Image>().color = Color.gray;
                break;
            case "HARD":
                DIF_PACIFIC.GetComponent<Image>().color = Color.gray;
                DIF_NORMAL.GetComponent<Image>().color = Color.gray;
                DIF_HARD.GetComponent<Image>().color = Color.white;
                break;
        }
    }

    /// <summary>
    /// The extra warning is shown only when the caller asks for it. The confirmation panel opens in
    /// both cases.
    /// </summary>
    public void ShowDifficultyChangeConfirmationPannel(bool showpacificTextWarning)
    {
        if (showpacificTextWarning)
        {
            DifficultyPasiveChangeWarning.SetActive(true);
        }
        else
        {
            DifficultyPasiveChangeWarning.SetActive(false);
        }
        Change_Dificulty_Confirm_Pannel.SetActive(true);
    }

    /// <summary>
    /// Delegates to the SwapSprites component found under the order button.
    /// </summary>
    public void SetCitizenOrdersDefaultSprite()
    {
        ButtonOrderCitizen.GetComponentInChildren<SwapSprites>().SwapSprite();
    }
    //Buscador de los ciudadanos por criterio

    public void FillCitizenLocationGrid(int searchCriteria)
    {
        // The name of the citizen at index 0 goes to the King panel. The grid below starts at
        // index 1, so that citizen never appears in the results.
        LocationInfo.transform.Find("King/KingPanel/KingName").GetComponent<Text>().text = Singleton<GameController>.Instance.citizControl.CitizenList[0].Name;
        acceptedKinds.Clear();
        for (int i = 0; i < citizenLocationGrid.transform.childCount; i++)
        {
            citizenLocationGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Criterion 1 limits the results to the combat kinds listed. Criterion 0 and any other
        // value leave acceptedKinds empty, which lets every citizen through.
        switch (searchCriteria)
        {
            case 0:
                break;
            case 1:
                acceptedKinds.Add(CitizenKind.Captain);
                acceptedKinds.Add(CitizenKind.Soldier);
                acceptedKinds.Add(CitizenKind.Ranger);
                acceptedKinds.Add(CitizenKind.PrisionGuard);
                acceptedKinds.Add(CitizenKind.Soldier2);
                acceptedKinds.Add(CitizenKind.Soldier3);
                acceptedKinds.Add(CitizenKind.OrcSoldier);
                acceptedKinds.Add(CitizenKind.Knight);
                acceptedKinds.Add(CitizenKind.Paladin);
                acceptedKinds.Add(CitizenKind.Gladiator);
                break;
            default:
                break;
        }
        // A fill still adding entries for the previous criterion is stopped first.
        StopCoroutine("LocationGridShow");
        // The coroutine is started by name because StopCoroutine with a string only stops
        // coroutines that were started with the string overload.
        StartCoroutine("LocationGridShow", searchCriteria);
    }

    public void ClearLocationGrid()
    {
        for (int i = 0; i < citizenLocationGrid.transform.childCount; i++)
        {
            citizenLocationGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits one frame, then adds one result panel per accepted citizen. acceptedKinds is read on
    /// every pass, so a change to the list affects the entries that have not been added yet.
    /// </summary>
    IEnumerator LocationGridShow(int searchCriteria)
    {
        yield return null;
        {
            for (int i = 1; i < Singleton<GameController>.Instance.citizControl.CitizenList.Count; i++)
            {
                if (acceptedKinds.Count == 0 || acceptedKinds.Contains((CitizenKind)System.Enum.Parse(typeof(CitizenKind), Singleton<GameController>.Instance.citizControl.CitizenList[i].Kind)))
                {
                    AssignFindPannel(i);
                }
                // The 0.05 s pause in scaled time comes after every citizen, matched or not. For
                // example, 40 citizens take about two seconds to list.
                yield return new WaitForSeconds(0.05f);
            }

        }
        yield break;
    }

    private void AssignFindPannel(int citizenIndex)
    {
        // Takes a panel from the pool, parented under the grid. Its scale is reset to one so that
        // parenting cannot leave it resized.
        GameObject g = citizenLocationPanelPool.InstantiateAPS("CitizenLocationPanel", Vector3.zero, Quaternion.Euler(Vector3.zero), citizenLocationGrid);
        g.transform.localScale = Vector3.one;
        (g.transform.GetChild(0)).GetComponent<Image>().overrideSprite = Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].GetComponent<Image>().sprite;
        (g.transform.GetChild(1)).GetComponent<Text>().text = Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].Name;
        // The lambda captures the list index, not the citizen. Name, state and Id are read when
        // the button is clicked. A reused panel drops the listener of its previous use.
        g.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        // Child 0 of the panel holds the portrait and child 1 the name. The click handler fills
        // FindCitizenButtonObject, whose last child is the status icon.
        g.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            FindCitizenButtonObject.gameObject.SetActive(true);
            FindCitizenButtonObject.transform.GetChild(1).GetComponent<Text>().text = Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].Name;
            // The status icon is chosen in this order: working shows the hammer, fighting with
            // offensive attitude shows the fighting icon, and everything else shows the flower.
            if (Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].Working)
            {
                FindCitizenButtonObject.transform.GetChild(FindCitizenButtonObject.transform.childCount - 1).GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/Hammer_Icon");
            }
            else if (Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].Fighting && Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].combatAttitude)
            {
                FindCitizenButtonObject.transform.GetChild(FindCitizenButtonObject.transform.childCount - 1).GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/Fighting_Icon");
            }
            else
            {
                FindCitizenButtonObject.transform.GetChild(FindCitizenButtonObject.transform.childCount - 1).GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/Flower_Icon");
            }
            // Clears the detail button's listeners so that only the camera move for the latest
            // clicked citizen runs.
            FindCitizenButtonObject.gameObject.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            FindCitizenButtonObject.gameObject.GetComponentInChildren<Button>().onClick.AddListener(() => { CameraTravelCitizenPosition(Singleton<GameController>.Instance.citizControl.CitizenList[citizenIndex].Id); });
        });
    }
}
