// The host's layout of the main scene's UI: which panel holds which text, the shapes the code indexes, which panels start hidden.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomHost
{
    /// <summary>
    /// Builds and orders the main scene's UI by object name. Prepare makes the objects the UI code
    /// indexes and sets some UIController fields. Arrange later moves the objects it finds under
    /// any given root into the panel of their layout row, hides the listed names, builds the
    /// tutorial's steps and adds a UIWindow to five windows. Every lookup goes through Find, where
    /// the first match by exact name wins, so a name that appears twice can move or hide the wrong
    /// object. Announced is the only member that reads the announced set.
    /// </summary>
    public static class Panels
    {
        /// <summary>Each row: a panel, then the objects (inspector fields) it holds.</summary>
        static readonly string[][] layout =
        {
            new[] { "ResourcesSection", "Housing", "Food", "Wood", "Stone", "Iron", "Gold" },
            new[] { "CitizenInfo", "ct_Name", "ct_Level", "ct_Health", "ct_Hunger", "ct_Happiness", "ct_Leadership", "ct_Combat", "ct_Farming", "ct_Fishing", "ct_Logging", "ct_Mining", "ct_Trade", "ct_Craft", "ct_Ofensive_Attitude", "ct_Defensive_Attitude", "ct_ExitBuilding", "ct_GoToBuilding", "ct_Dismount", "ct_Mount", "ct_Kill", "ct_Potion", "ct_Food", "ct_Beer", "ct_Mushroom", "ct_Portrait", "CitizenNameSetter", "NameLabel" },
            new[] { "RecruitInfo", "nct_Kind1", "nct_Kind2", "nct_Kind3", "nct_Cost_Rank1", "nct_Cost_Rank2", "nct_Cost_Rank3", "nct_Portrait1", "nct_Portrait2", "nct_Portrait3", "nct_Skill_Owner_Indicator1", "nct_Skill_Owner_Indicator2", "nct_Skill_Owner_Indicator3", "nct_Pay_Indicator1", "nct_Pay_Indicator2", "nct_Pay_Indicator3", "nct_Leadership", "nct_Combat", "nct_Farming", "nct_Fishing", "nct_Logging", "nct_Mining", "nct_Trade", "nct_Craft", "recruitmentKingdomRemainingGold" },
            new[] { "KingdomInfo", "objectiveText", "rewardIcon1", "rewardIcon2", "rewardIcon3", "reward1", "reward2", "reward3", "ClaimReward", "RewardAlreadyClaimed" },
            new[] { "AcumulatedResourcesOffline", "acumulatedF", "acumulatedW", "acumulatedS", "acumulatedI", "acumulatedG" },
            new[] { "WelcomePannel", "CitizenCountText", "AverageHappiness" },
            new[] { "PlayerAdvise", "PlayerAdviseText" },
            new[] { "PrayerRewardsGOBJ", "PrayRewardImage1", "PrayRewardText1", "PrayRewardImage2", "PrayRewardText2", "PrayRewardImage3", "PrayRewardText3", "PrayRewardImage4", "PrayRewardText4" },
            new[] { "OptionsMenu", "DayNight", "MuteSound", "Shadows", "CamSpeed", "CamTurnSpeed", "CamZoom", "EnglishToogle", "SpanishToogle", "DIF_PACIFIC", "DIF_NORMAL", "DIF_HARD", "Change_Dificulty_Confirm_Pannel", "DifficultyPasiveChangeWarning" },
            new[] { "MiniMapIconsBackground", "MinimapSoldiers", "MinimapCitizens", "MinimapBuildings", "MinimapZoomIn", "MinimapZoomOut" },
            new[] { "MiniIconsBackground", "MiniIconHP", "MiniIconHunger", "MiniIconHappiness" },
            new[] { "MountInfo", "HorsesAvailable", "BlackHorsesAvailable", "ArmoredHorsesAvailable", "StagsAvailable", "BoarsAvailable", "ChobobosAvailable", "UseMountButton", "DismountButton" },
            new[] { "EventPannel", "MainEventText", "Answer1Pannel", "Answer2Pannel", "RewardsPannel", "EventAdsPannel", "CloseEvent" },
            new[] { "Answer1Pannel", "Answer1Text" },
            new[] { "Answer2Pannel", "Answer2Text" },
            new[] { "RewardsPannel", "Reward1Text", "Reward2Text", "Reward3Text", "Reward4Text", "Reward1Image", "Reward2Image", "Reward3Image", "Reward4Image" },
            new[] { "KingdomUnderAttackAlert", "enemyFaction", "enemynumbers" },
            new[] { "activeSkillPannel", "Sk1_image", "Sk2_image", "Sk3_image", "Sk4_image", "SK1_Activable_Image", "SK2_Activable_Image", "SK3_Activable_Image", "SK4_Activable_Image", "Sk1_Img_Bck_Trns", "Sk2_Img_Bck_Trns", "Sk3_Img_Bck_Trns", "Sk4_Img_Bck_Trns" },
        };

        /// <summary>Panels the scene held hidden until the game shows them.</summary>
        static readonly string[] hidden =
        {
            "CitizenInfo", "RecruitInfo", "BuildingInfo", "KingdomInfo", "MountInfo", "LocationInfo", "AcumulatedResourcesOffline", "GameOverPannel", "PlayerAdvise",
            "PrayerRewardsGOBJ", "OptionsMenu", "Change_Dificulty_Confirm_Pannel", "DifficultyPasiveChangeWarning", "EventPannel", "Answer1Pannel", "Answer2Pannel",
            "RewardsPannel", "EventAdsPannel", "CloseEvent", "KingdomUnderAttackAlert", "DamageCanvas", "activeSkillPannel", "MiniIconsBackground", "Tutorials",
            "constructionConfirmationPanel", "previewCamera", "ClaimReward", "RewardAlreadyClaimed", "EventButton", "SelectionParticles", "DestinationParticles",
            "ButtonFollowCitizen", "ButtonOpenCitizen", "ButtonOrderCitizen", "ButtonCitizenAttitude", "ButtonOpenBuilding", "ct_Dismount", "ct_Mount",
            "explosionParticles", "targetParticles", "CannonSmoke", "CannonWistle", "zepelinbackground", "fireButton", "goBackButton", "UseMountButton", "DismountButton",
            "FindCitizenButtonObject", "MinimapSoldiers", "MinimapCitizens", "MinimapBuildings", "MinimapZoomIn", "MinimapZoomOut",
        };

        /// <summary>Panels whose name alone is shown by show, as they hold no text of their own.</summary>
        static readonly HashSet<string> announced = new HashSet<string> { "GameOverPannel", "LoadingPanel", "NewGameWarning", "KingdomInfo" };

        /// <summary>
        /// The match is on the exact, case-sensitive name.
        /// </summary>
        public static bool Announced(string name)
        {
            return announced.Contains(name);
        }

        /// <summary>The shapes the UI code indexes, made before the blank fields are filled.</summary>
        public static void Prepare(UIController ui)
        {
            Transform t = ui.transform;
            GameObject mainButtons = Make.Panel("MainButtonSection", t, true);
            // Windows, Recruitment, Options and Prepare itself later find these seven buttons by
            // name under "MainButtonSection".
            string[] names = { "RecruitButton", "BuildButton", "KingdomButton", "MountsButton", "MapButton", "OptionsButton", "PrayButton" };
            foreach (string n in names)
            {
                Make.Button(n, mainButtons.transform);
            }
            GameObject buildingInfo = Make.Panel("BuildingInfo", t, false);
            ui.buildingName = Make.Text("buildingName", buildingInfo.transform);
            Make.Text("KingdomGoldBackground", buildingInfo.transform);
            ui.BuildingWorkersSelector = new List<Button>();
            ui.BuildingWorkersName = new List<Text>();
            // Ten hidden worker slots, WorkerSlot1 to WorkerSlot10; the two lists are filled
            // together, so index k of each belongs to the same slot.
            for (int i = 0; i < 10; i++)
            {
                GameObject slot = Make.Panel("WorkerSlot" + (i + 1), buildingInfo.transform, false);
                ui.BuildingWorkersSelector.Add(Make.Button("Worker", slot.transform));
                ui.BuildingWorkersName.Add(Make.Text("WorkerName", slot.transform));
            }
            foreach (string n in new[] { "buildingHousing", "buildingFood", "buildingWood", "buildingStone", "buildingIron", "buildingGold" })
            {
                // Each name is also a public field of UIController, set through reflection to the
                // new text of that name.
                typeof(UIController).GetField(n).SetValue(ui, Make.Text(n, buildingInfo.transform));
            }
            GameObject location = Make.Panel("LocationInfo", t, false);
            GameObject citizenSection = Make.Panel("Citizen_Section", location.transform, true);
            Make.Panel("FindPanel", citizenSection.transform, false);
            Dropdown search = Make.Panel("SearchCriteria", citizenSection.transform, true).AddComponent<Dropdown>();
            search.captionText = Make.Text("SearchCriteriaLabel", search.transform);
            // The dropdown's two options are given as language keys.
            search.gameObject.AddComponent<DropDownLanguageApply>().optionTexts = new List<string> { "CITIZENS", "MILITARY" };
            // The dropdown passes its chosen index to FillCitizenLocationGrid.
            search.onValueChanged.AddListener(ui.FillCitizenLocationGrid);
            // The options menu is made here, hidden, with its title; Arrange later moves the
            // options controls into it.
            Make.Label("OptionsTitle", Make.Panel("OptionsMenu", t, false).transform, Text_Enums.OPTIONS);
            Make.Text("KingName", Make.Panel("KingPanel", Make.Panel("King", location.transform, true).transform, true).transform);
            ui.citizenLocationGrid = Make.Panel("citizenLocationGrid", location.transform, true);
            ui.FindCitizenButtonObject = Make.Panel("FindCitizenButtonObject", location.transform, true);
            Make.Panel("Portrait", ui.FindCitizenButtonObject.transform, true).AddComponent<Image>();
            Make.Text("Name", ui.FindCitizenButtonObject.transform);
            Make.Panel("State", ui.FindCitizenButtonObject.transform, true).AddComponent<Image>();
            ui.FindCitizenButtonObject.AddComponent<Button>();
            location.AddComponent<InitialFillingCitizenLocation>();
            // The map button opens the location panel and sets menu mode.
            Make.Opens(mainButtons.transform.Find("MapButton").GetComponent<Button>(), location);
            ui.MiniMapIconsBackground = Make.Panel("MiniMapIconsBackground", t, true);
            // The minimap button turns the minimap on through UIController.
            Make.Button("MinimapButton", ui.MiniMapIconsBackground.transform).onClick.AddListener(() => ui.EnableMiniMap(true));
            ui.Minimap = Make.Panel("Minimap", t, false);
            ui.Minimap.AddComponent<MinimapDisplay>();
            ui.WelcomePannel = Make.Panel("WelcomePannel", t, true);
            // WelcomePannel starts active, but its Animator is disabled.
            Make.With<Animator>(ui.WelcomePannel).enabled = false;
            ui.GameOverPannel = Make.Panel("GameOverPannel", t, false);
            Make.Label("GameOver", ui.GameOverPannel.transform, Text_Enums.GAME_OVER);
            GameObject tutorials = Make.Panel("Tutorials", t, false);
            // Only the first of the three tutorial panels starts active, and all three sit under a
            // hidden "Tutorials" panel.
            ui.Tutorial_1 = Make.Panel("Tutorial_1", tutorials.transform, true);
            ui.Tutorial_2 = Make.Panel("Tutorial_2", tutorials.transform, false);
            ui.Tutorial_3 = Make.Panel("Tutorial_3", tutorials.transform, false);
            ui.citizenLocationPanelPool = Make.Object("citizenLocationPanelPool", t).AddComponent<PoolingSystem>();
            // The location panel pool holds one item of five copies, so any earlier items are
            // replaced.
            ui.citizenLocationPanelPool.poolingItems = new[] { new PoolingSystem.PoolingItem { itemName = "CitizenLocationPanel", prefab = PoolItems.Make("CitizenLocationPanel"), amount = 5 } };
        }

        /// <summary>Moves the blank objects into their panels and hides the panels the scene held hidden.</summary>
        public static void Arrange(UIController ui, params GameObject[] roots)
        {
            Transform canvas = ui.transform;
            foreach (string[] row in layout)
            {
                // A row's panel is made active under the canvas when no root holds an object of
                // that name.
                Transform panel = Find(roots, row[0]) ?? Make.Panel(row[0], canvas, true).transform;
                // A panel that already sits under a Canvas is left where it is, so panels that a
                // row moved into another panel stay nested: Arrange first moves Answer1Pannel into
                // EventPannel, and its own row then fills it where it is.
                if (panel.parent != canvas && panel.GetComponentInParent<Canvas>() == null)
                {
                    panel.SetParent(canvas, false);
                }
                foreach (string n in row.Skip(1))
                {
                    Transform item = Find(roots, n);
                    // The check keeps a name that matches the panel itself from being made its own
                    // parent.
                    if (item != null && item != panel)
                    {
                        item.SetParent(panel, false);
                    }
                }
            }
            // Hiding comes after the moves, and Find also searches inactive objects, so a listed
            // object is hidden wherever it ends up.
            foreach (string n in hidden)
            {
                Transform item = Find(roots, n);
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
            Tutorial(ui);
            // These five windows are fields that must have been set by Prepare or by the fill
            // before Arrange runs.
            foreach (GameObject window in new[] { ui.CitizenInfo, ui.BuildingInfo, ui.KingdomInfo, ui.MountInfo, ui.PlayerAdvise })
            {
                window.AddComponent<UIWindow>();
            }
        }

        /// <summary>
        /// The tutorial's seven steps under "Tutorials", shown one at a time: 1 to 3 wait for the
        /// camera gestures, 4 for the first building, 5 for an order to a citizen, 6 for a citizen
        /// turned offensive and a wave beaten, 7 for its button. Each step's list holds its hints and
        /// the objects it waits on or shows, at the indices TutorialInput reads.
        /// </summary>
        static void Tutorial(UIController ui)
        {
            // Tutorial_1 sits under the "Tutorials" panel that Prepare made, so new steps are
            // added beside it.
            Transform tutorials = ui.Tutorial_1.transform.parent;
            // hints[i - 1] is step i's first hint, in this order: step 2 gets TUTORIAL_CAM_3 and
            // step 3 gets TUTORIAL_CAM_2.
            Text_Enums[] hints = { Text_Enums.TUTORIAL_CAM_1, Text_Enums.TUTORIAL_CAM_3, Text_Enums.TUTORIAL_CAM_2, Text_Enums.TIPS_BUTTON_CONSTRUCTION, Text_Enums.TUTORIAL_1, Text_Enums.DEFENSE, Text_Enums.TUTORIAL_6 };
            List<TutorialInput> steps = new List<TutorialInput>();
            for (int i = 1; i <= 7; i++)
            {
                // Steps 1 to 3 reuse Prepare's panels; steps 4 to 7 are new and start hidden.
                GameObject step = i == 1 ? ui.Tutorial_1 : i == 2 ? ui.Tutorial_2 : i == 3 ? ui.Tutorial_3 : Make.Panel("Tutorial_" + i, tutorials, false);
                TutorialInput input = step.AddComponent<TutorialInput>();
                // camTutorialNum runs from 1 to 7, one step each.
                input.camTutorialNum = i;
                // Index 0 of every step's list is its first hint.
                input.tutorialList = new List<GameObject> { Make.Label("Hint", step.transform, hints[i - 1]).gameObject };
                steps.Add(input);
            }
            // steps[4] is step 5; its list becomes hint, order hint, second hint, then
            // ButtonOrderCitizen at index 3.
            steps[4].tutorialList.AddRange(new[] { Hint(steps[4], Text_Enums.TIPS_BUTTON_CITIZEN_ORDER), Hint(steps[4], Text_Enums.TUTORIAL_2), ui.ButtonOrderCitizen });
            // steps[5] is step 6; after its first hint come the open button at index 1 and the
            // CitizenInfo panel at index 9, with the null entries as pointers without text.
            steps[5].tutorialList.AddRange(new[] { ui.ButtonOpenCitizen, Hint(steps[5], Text_Enums.TUTORIAL_1), Hint(steps[5], null), Hint(steps[5], Text_Enums.TIPS_BUTTON_CITIZEN_ATTITUDE),
                Hint(steps[5], null), Hint(steps[5], null), Hint(steps[5], null), Hint(steps[5], Text_Enums.TIPS_BUTTON_CITIZEN_MENU), ui.CitizenInfo });
            // Step 7's first hint starts hidden, and the minimap icons panel becomes index 1 of
            // its list.
            steps[6].tutorialList[0].SetActive(false);
            steps[6].tutorialList.Add(ui.MiniMapIconsBackground);
            // The last step's continue button ends the tutorial.
            Make.Button("TutorialDone", steps[6].transform, Text_Enums.CONTINUE).onClick.AddListener(steps[6].EndTutorial);
            // The selected citizen's button that opens its panel, which step 6 waits for.
            Make.With<Button>(ui.ButtonOpenCitizen).onClick.AddListener(() => ui.CitizenInfo.SetActive(true));
        }

        /// <summary>A hint of a step, hidden until the step shows it: a text, or a pointer when it has none.</summary>
        static GameObject Hint(TutorialInput step, Text_Enums? text)
        {
            // Both kinds of hint are made under the step and hidden before they are returned.
            GameObject hint = text.HasValue ? Make.Label("Hint", step.transform, text.Value).gameObject : Make.Panel("Pointer", step.transform, true);
            hint.SetActive(false);
            return hint;
        }

        static Transform Find(GameObject[] roots, string name)
        {
            // Searches each root in turn, depth first and including inactive objects, and returns
            // the first Transform with that exact name, or null when none has it.
            return roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).FirstOrDefault(x => x.name == name);
        }
    }
}
