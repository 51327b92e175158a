// The host's builder of scene 1, "MainScene": the objects the scene file held and the inspector fields the jobs need.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BitBenderGames;
using EasyBuildSystem.Scripts.Internal;
using EasyBuildSystem.Scripts.Internal.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomHost
{
    /// <summary>
    /// Builds the main scene in code: Build makes the world and the camera rig, then a
    /// "GameController" root whose controllers each sit on their own named child, and fills the
    /// inspector fields they read. Later steps find objects by name, so the order matters. World
    /// and CameraRig come first, because the root's fields and the camera bounds lookup read their
    /// children. Panels.Prepare runs before Placeholders.Fill. Panels.Arrange, Options, Recruitment
    /// and Windows run last, once every blank field holds an object they can move or wire.
    /// FloorLayer ties the floor's layer to the building placement's raycast mask, so placement
    /// only hits the floor.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Build gives this layer the name "Floor" and World puts the floor on it; CameraRig masks
        /// its placement raycast with 1 &lt;&lt; 8 = 256, so only objects on this layer are hit.
        /// </summary>
        public const int FloorLayer = 8;

        /// <summary>
        /// World runs before CameraRig because the rig finds "CameraBounds" with GameObject.Find,
        /// which only sees objects that already exist; the root's fields then read "Day",
        /// "SpawningPoint", "DestinationArray" and "EnemySpawningPoint" from the world and
        /// "PreviewCamera" from the rig.
        /// </summary>
        public static void Build()
        {
            LayerMask.SetLayerName(FloorLayer, "Floor");
            GameObject world = World();
            GameObject camContainer = CameraRig();

            GameObject root = new GameObject("GameController");
            GameController gc = root.AddComponent<GameController>();
            root.AddComponent<KingdomController>();
            root.AddComponent<Loader>();
            root.AddComponent<GameOptions>();
            root.AddComponent<DifficultyController>();
            gc.CameraContainer = camContainer;
            // SunLight and Day both come from the world's "Day" object, which World gives both a
            // Light and a SunMoon.
            gc.SunLight = world.transform.Find("Day").GetComponent<Light>();
            gc.Day = gc.SunLight.GetComponent<SunMoon>();
            gc.locationManager = Child<HyperLuminalGames.LocationManager>(root, "LocationManager");

            // The two database managers are parented under this AccessDb's own child, not under
            // the root.
            AccessDb db = Child<AccessDb>(root, "AccessDb");
            MenuScene.Databases(db, db.transform);
            Child<DataManager>(root, "DataManager");
            CameraController camControl = Child<CameraController>(root, "CameraController");
            camControl.gameObject.AddComponent<InputController>();
            // "Main Camera" is the container's first child and "PreviewCamera" is added after it,
            // so GetComponentInChildren reaches the main camera first.
            camControl.cam = camContainer.GetComponentInChildren<Camera>();
            camControl.container = camContainer;
            camControl.PreviewBuildingsCamera = camContainer.transform.Find("PreviewCamera").GetComponent<Camera>();

            // Ui puts a Canvas, a UIController and a TextManager on one "UI" object under the
            // root; Options later reads that TextManager from the same object.
            UIController ui = Ui(root);
            // Prepare sets some UIController fields itself (the worker lists, the building texts,
            // the tutorial panels); the placeholder fill comes later and covers the rest.
            Panels.Prepare(ui);

            CitizenController citizens = Child<CitizenController>(root, "CitizenController");
            citizens.gameObject.AddComponent<SkillManager>();
            citizens.SpawningPoint = world.transform.Find("SpawningPoint");
            citizens.starvingInterval = 30;
            citizens.DestinationArray = world.transform.Find("DestinationArray");
            // The citizen pool holds one entry for each CitizenKind whose prefab is found under
            // Resources.
            citizens.CitizenPool = CitizenPool(citizens.gameObject);
            // Each Pool call makes a child PoolingSystem named by its second argument, holding the
            // named items two copies each; for example, "DeathParticles" holds two
            // "DeathParticles1".
            citizens.DeathParticles = Pool(citizens.gameObject, "DeathParticles", "DeathParticles1");
            citizens.EnemyDeathParticles = Pool(citizens.gameObject, "EnemyDeathParticles", "EnemyDeath");
            citizens.CitizenMarkerCombat = Pool(citizens.gameObject, "CitizenMarkerCombat", "CitizenTrackerCombat");
            citizens.CitizenMarkerPasive = Pool(citizens.gameObject, "CitizenMarkerPasive", "CitizenTrackerPasive");
            citizens.AttackParticle = Pool(citizens.gameObject, "AttackParticle", "TargetParticles");
            // The SkillManager added to the citizens' object above is fetched back here, so the
            // skill pool and SkillBar both reach it through citizens.skm.
            citizens.skm = citizens.GetComponent<SkillManager>();
            citizens.skm.SkillsPoolingSystem = SkillPool(citizens.gameObject);

            BuildingController buildings = Child<BuildingController>(root, "BuildingController");
            GameObject spawningArray = Make.Object("SpawningArray", buildings.transform);
            // Ten drop points, Drop0 to Drop9, in a row along x from 4 (i = 0) to 13 (i = 9) at z
            // = -12.
            for (int i = 0; i < 10; i++)
            {
                Make.Object("Drop" + i, spawningArray.transform, new Vector3(4 + i, 0, -12));
            }
            buildings.BuildingAreas = Make.Object("BuildingAreas", buildings.transform);
            buildings.LandBuildAreas = Make.Object("LandBuildAreas", buildings.transform);
            Make.Object("Outliner", buildings.transform).AddComponent<Outliner>();
            // One icon item for each building's English name, two copies each.
            buildings.BuildingIcons = Pool(buildings.gameObject, "BuildingIcons", BuildingIconNames());

            MountController mounts = Child<MountController>(root, "MountController");
            PoolingSystem mountPool = mounts.gameObject.AddComponent<PoolingSystem>();
            // Each name of the Mounts enum becomes an item loaded from "Prefabs/Mounts/" plus that
            // name, with an amount of 0.
            foreach (string m in System.Enum.GetNames(typeof(Mounts)))
            {
                AddItem(mountPool, m, Resources.Load<GameObject>("Prefabs/Mounts/" + m), 0);
            }

            EnemyController enemies = Child<EnemyController>(root, "EnemyController");
            // The enemy controller's own object holds the particle pool, beside its named child
            // pools.
            AddItems(enemies.gameObject.AddComponent<PoolingSystem>(), "EnemyParticles");
            enemies.EnemyMarker = Pool(enemies.gameObject, "EnemyMarker", "EnemyTracker");
            enemies.ChestPool = Pool(enemies.gameObject, "ChestPool", "LootChest");
            enemies.EnemySpawningPoint = world.transform.Find("EnemySpawningPoint");
            enemies.DamageCanvas = Make.Object("DamageCanvas", enemies.transform);
            // The text damage manager sits on the enemies' DamageCanvas but is handed to the
            // citizens, so both use the one manager.
            citizens.textManager = enemies.DamageCanvas.AddComponent<Norritec.UltimateTextDamage.UltimateTextDamageManager>();

            InGameEventManager events = Child<InGameEventManager>(root, "InGameEventManager");
            events.gameObject.AddComponent<EventStats>();
            // The event panel starts inactive; its close button carries the BACK label, and
            // Make.Closes hides the panel and switches menu mode off.
            events.EventPannel = Make.Panel("EventPannel", events.transform, false);
            events.CloseEvent = Make.Closes("CloseEvent", events.EventPannel, Text_Enums.BACK).gameObject;
            GameRequirementController requirements = Child<GameRequirementController>(root, "GameRequirementController");
            // Objectives fills the requirement lists before Windows reads requirements.objectives.
            Objectives(requirements);
            SoundController sound = Child<SoundController>(root, "SoundController");
            sound.musicColection = new List<AudioClip>();
            // The five clips go into musicColection in this order, each with a length of 120.
            foreach (string track in new[] { "Town", "Theme", "Ambient1", "Ambient2", "Ambient3" })
            {
                sound.musicColection.Add(new AudioClip { name = track, length = 120 });
            }
            Child<EbsManager>(root, "EbsManager");
            Child<AdsManager>(root, "AdsManager");
            Child<BehaviorManager>(root, "BehaviorManager");
            Child<ModelShark.TooltipManager>(root, "TooltipManager");
            Child<UIWindowManager>(root, "UIWindowManager");

            // Build never assigns DestinationParticles, ButtonOrderCitizen or the skill bar images
            // itself, so this fill of the root must come before the lines that use them.
            Placeholders.Fill(root);
            citizens.DestinationParticles.AddComponent<ParticleSystem>();
            ui.ButtonOrderCitizen.AddComponent<SwapSprites>();
            SkillBar(citizens.skm);
            // The camera rig and the world are filled separately, because neither sits under the
            // root.
            Placeholders.Fill(camContainer);
            Placeholders.Fill(world);
            // Arrange searches all three roots, since a panel's objects may have been filled under
            // any of them.
            Panels.Arrange(ui, root, camContainer, world);
            // Options, Recruitment and Windows come after Arrange, because they reach menus
            // through a field's parent: for example, DayNight's parent is OptionsMenu only once
            // Arrange has moved it there.
            Options(ui, root);
            Recruitment(ui);
            Windows(ui, requirements);
        }

        /// <summary>The kingdom panel with its objectives to pick and the claim button, the stable and the tapped building's panel, each with its button and a close.</summary>
        static void Windows(UIController ui, GameRequirementController requirements)
        {
            // "MainButtonSection" and its seven buttons come from Panels.Prepare.
            Transform buttons = ui.transform.Find("MainButtonSection");
            Make.Opens(buttons.Find("KingdomButton").GetComponent<Button>(), ui.KingdomInfo);
            Make.Closes("CloseKingdom", ui.KingdomInfo);
            for (int i = 0; i < requirements.objectives.Count; i++)
            {
                // The loop variable is copied; a lambda that captured i itself would see its last
                // value, requirements.objectives.Count, on every click.
                int index = i;
                GameObject entry = requirements.objectives[i].gameObject;
                // Each objective moves from the requirement controller into the kingdom panel,
                // keeping its local position.
                entry.transform.SetParent(ui.KingdomInfo.transform, false);
                entry.AddComponent<Button>().onClick.AddListener(() => requirements.ShowObjective(index));
            }
            // With reuses a Button the placeholder already has, or adds one.
            Make.With<Button>(ui.ClaimReward).onClick.AddListener(requirements.ClaimReward);
            Make.Label("Text", ui.ClaimReward.transform, Text_Enums.CLAIM);
            Make.Opens(buttons.Find("MountsButton").GetComponent<Button>(), ui.MountInfo);
            Make.Closes("CloseMounts", ui.MountInfo);
            // The tapped building's open button gets a Button when it has none, and opens
            // BuildingInfo.
            Make.Opens(Make.With<Button>(ui.ButtonOpenBuilding), ui.BuildingInfo);
            Make.Closes("CloseBuilding", ui.BuildingInfo);
        }

        /// <summary>The button that opens the recruitment menu, which loads the offers' costs, and the one that closes it.</summary>
        static void Recruitment(UIController ui)
        {
            // Arrange put nct_Cost_Rank1 under "RecruitInfo", so its parent is the recruitment
            // menu.
            GameObject menu = ui.nct_Cost_Rank1.transform.parent.gameObject;
            Button open = ui.transform.Find("MainButtonSection/RecruitButton").GetComponent<Button>();
            Make.Opens(open, menu);
            // Listeners run in the order they were added, so the menu is shown and menu mode set
            // before the costs are loaded.
            open.onClick.AddListener(ui.LoadNewRecruitmentCosts);
            Make.Closes("CloseRecruit", menu);
        }

        /// <summary>The options menu's controls wired to their handlers, as the scene's events were, and the button that opens the menu.</summary>
        static void Options(UIController ui, GameObject root)
        {
            GameOptions options = root.GetComponent<GameOptions>();
            DifficultyController difficulty = root.GetComponent<DifficultyController>();
            TextManager tm = ui.GetComponent<TextManager>();
            ui.DayNight.onValueChanged.AddListener(options.UpdateDayNight);
            ui.MuteSound.onValueChanged.AddListener(options.UpdateMuteSound);
            ui.Shadows.onValueChanged.AddListener(options.UpdateShadowState);
            ui.EnglishToogle.onValueChanged.AddListener(tm.English);
            ui.SpanishToogle.onValueChanged.AddListener(tm.Spanish);
            // The chained assignment gives both the move and turn speed sliders a maximum of 3.
            ui.CamSpeed.maxValue = ui.CamTurnSpeed.maxValue = 3;
            ui.CamZoom.maxValue = 55;
            ui.CamSpeed.onValueChanged.AddListener(options.UpdateCamSpeed);
            ui.CamTurnSpeed.onValueChanged.AddListener(options.UpdateCamRotSpeed);
            ui.CamZoom.onValueChanged.AddListener(options.UpdateCamZoom);
            // The three difficulty buttons pass 0, 1 and 2, in the order pacific, normal, hard.
            ui.DIF_PACIFIC.onClick.AddListener(() => difficulty.ChangeDifficulty(0));
            ui.DIF_NORMAL.onClick.AddListener(() => difficulty.ChangeDifficulty(1));
            ui.DIF_HARD.onClick.AddListener(() => difficulty.ChangeDifficulty(2));
            GameObject confirm = ui.Change_Dificulty_Confirm_Pannel;
            Button yes = Make.Button("DifficultyYes", confirm.transform, Text_Enums.YES);
            // Yes applies the chosen difficulty and then hides the confirm panel; No only hides
            // it.
            yes.onClick.AddListener(difficulty.ApplyDifficultyOptions);
            yes.onClick.AddListener(() => confirm.SetActive(false));
            Make.Button("DifficultyNo", confirm.transform, Text_Enums.NO).onClick.AddListener(() => confirm.SetActive(false));
            // Arrange moved DayNight into "OptionsMenu", so its parent is the options menu.
            GameObject menu = ui.DayNight.transform.parent.gameObject;
            Make.Opens(ui.transform.Find("MainButtonSection/OptionsButton").GetComponent<Button>(), menu);
            Make.Closes("CloseOptions", menu);
        }

        /// <summary>The skill bar's icons fill as their cooldowns run; the marker over an icon glows while its skill can be used.</summary>
        static void SkillBar(SkillManager skm)
        {
            foreach (Image icon in new[] { skm.Sk1_image, skm.Sk2_image, skm.Sk3_image, skm.Sk4_image })
            {
                // With a Filled type, the image's fillAmount decides how much of the icon is
                // drawn.
                icon.type = Image.Type.Filled;
            }
            foreach (GameObject marker in new[] { skm.SK1_Activable_Image, skm.SK2_Activable_Image, skm.SK3_Activable_Image, skm.SK4_Activable_Image })
            {
                // Each readiness marker gets a filled image with a sprite named "Ready".
                Image glow = marker.AddComponent<Image>();
                glow.type = Image.Type.Filled;
                glow.sprite = new Sprite { name = "Ready" };
            }
        }

        /// <summary>
        /// Creates a child of parent with the given name and returns the component T added to it.
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            return Make.Object(name, parent.transform).AddComponent<T>();
        }

        /// <summary>The ground, the sun, the spawn points, the spare-time spots and the enemies' gates.</summary>
        static GameObject World()
        {
            GameObject world = new GameObject("World");
            GameObject floor = Make.Object("Floor", world.transform);
            floor.tag = "Floor";
            floor.layer = FloorLayer;
            // A 400 by 400 floor collider, 1 thick and centred at y = -0.5, so its top face lies
            // at y = 0.
            Make.Box(floor, new Vector3(400, 1, 400), new Vector3(0, -0.5f, 0));
            GameObject bounds = Make.Object("CameraBounds", world.transform);
            // The bounds box is 300 by 300; its collider is disabled, so it takes no part in
            // physics.
            Make.Box(bounds, new Vector3(300, 1, 300), Vector3.zero).enabled = false;

            GameObject day = Make.Object("Day", world.transform);
            day.transform.rotation = Quaternion.Euler(50, -30, 0);
            Light sun = day.AddComponent<Light>();
            sun.type = LightType.Directional;
            day.AddComponent<SunMoon>();

            // Make.Object sets world positions, so the child "Point" lies at (0, 0, -10), on the
            // same spot as SpawningPoint.
            GameObject spawn = Make.Object("SpawningPoint", world.transform, new Vector3(0, 0, -10));
            Make.Object("Point", spawn.transform, new Vector3(0, 0, -10));
            GameObject spots = Make.Object("DestinationArray", world.transform);
            for (int i = 0; i < 8; i++)
            {
                // a = i·π/4 puts the eight spots 45 degrees apart on a circle of radius 20: i = 0
                // gives (20, 0, 0), i = 2 gives about (0, 0, 20).
                float a = i * Mathf.PI / 4;
                Make.Object("Spot" + i, spots.transform, new Vector3(Mathf.Cos(a) * 20, 0, Mathf.Sin(a) * 20));
            }
            GameObject gates = Make.Object("EnemySpawningPoint", world.transform);
            // The four gates sit at the corners (±60, 0, ±60), inside the 300 by 300 camera
            // bounds.
            Make.Object("Gate0", gates.transform, new Vector3(60, 0, 60));
            Make.Object("Gate1", gates.transform, new Vector3(-60, 0, 60));
            Make.Object("Gate2", gates.transform, new Vector3(60, 0, -60));
            Make.Object("Gate3", gates.transform, new Vector3(-60, 0, -60));
            return world;
        }

        /// <summary>The camera over the village: the container turned to look along +x, the camera tilted 60 degrees down.</summary>
        static GameObject CameraRig()
        {
            GameObject container = new GameObject("CameraContainer");
            // Turning the container 90 degrees about y points its forward along +x, from x = -30
            // toward the village.
            container.transform.position = new Vector3(-30, 52, 0);
            container.transform.rotation = Quaternion.Euler(0, 90, 0);
            // With a parent given, Make.Camera skips its own fixed pose; the local pose is set
            // here.
            Camera cam = Make.Camera(container.transform);
            cam.transform.localPosition = Vector3.zero;
            cam.transform.localRotation = Quaternion.Euler(60, 0, 0);
            cam.fieldOfView = 40;
            GameObject go = cam.gameObject;
            go.AddComponent<AudioSource>();
            Cannon cannon = go.AddComponent<Cannon>();
            GameObject cannonModel = Make.Object("CannonModel", go.transform);
            cannonModel.AddComponent<Animator>();
            cannon.CannonSmoke = Make.Object("CannonSmoke", cannonModel.transform);
            // The camera carries the cannon and its ball pool, so shots start from the view.
            AddItems(go.AddComponent<PoolingSystem>(), "CannonBall_Rigidbody");
            go.AddComponent<MobileTouchCamera>();
            go.AddComponent<TouchInputController>();
            EbsFirstPersonPlacement placement = go.AddComponent<EbsFirstPersonPlacement>();
            placement.RaycastType = EbsRaycastOriginEnum.Center;
            // 1 << FloorLayer is 256, the mask of the floor's layer alone.
            placement.RaycastLayers = 1 << FloorLayer;
            placement.ActionDistance = 500;
            placement.OutOfRangeDistance = 1000;
            // The preview camera starts disabled; CameraController gets it through its
            // PreviewBuildingsCamera field.
            Make.Object("PreviewCamera", container.transform).AddComponent<Camera>().enabled = false;
            // The hawk view (the cannon's) looks at the village from as far and high as the rig.
            container.AddComponent<SuperiorCamera>().viewpositions = new Vector3(0, 52, 30);
            container.AddComponent<CameraBounds>().Bounds = GameObject.Find("CameraBounds");
            return container;
        }

        static UIController Ui(GameObject root)
        {
            // The RectTransform is given at creation, and SetParent with false keeps its local
            // layout under the root.
            GameObject go = new GameObject("UI", typeof(RectTransform));
            go.transform.SetParent(root.transform, false);
            go.AddComponent<Canvas>();
            UIController ui = go.AddComponent<UIController>();
            go.AddComponent<TextManager>();
            return ui;
        }

        /// <summary>
        /// Each name in items becomes an item of two copies in the new child pool, named by name.
        /// </summary>
        static PoolingSystem Pool(GameObject owner, string name, params string[] items)
        {
            PoolingSystem pool = Child<PoolingSystem>(owner, name);
            AddItems(pool, items);
            return pool;
        }

        static void AddItems(PoolingSystem pool, params string[] items)
        {
            foreach (string item in items)
            {
                // The prefab comes from PoolItems.Make for the same name, so pool entries and
                // prefabs share their names.
                AddItem(pool, item, PoolItems.Make(item), 2);
            }
        }

        static void AddItem(PoolingSystem pool, string name, GameObject prefab, int amount)
        {
            // The pool's array is copied into a list, the new item is added at the end, and a new
            // array is written back, so earlier items keep their order.
            List<PoolingSystem.PoolingItem> items = new List<PoolingSystem.PoolingItem>(pool.poolingItems);
            items.Add(new PoolingSystem.PoolingItem { itemName = name, prefab = prefab, amount = amount });
            pool.poolingItems = items.ToArray();
        }

        static PoolingSystem CitizenPool(GameObject owner)
        {
            PoolingSystem pool = Child<PoolingSystem>(owner, "CitizenPool");
            foreach (string kind in System.Enum.GetNames(typeof(CitizenKind)))
            {
                GameObject prefab = Resources.Load<GameObject>("Prefabs/Characters/" + kind);
                // Kinds with no prefab under "Prefabs/Characters/" are skipped, so the pool holds
                // only kinds that load.
                if (prefab != null)
                {
                    AddItem(pool, kind, prefab, 1);
                }
            }
            return pool;
        }

        static PoolingSystem SkillPool(GameObject owner)
        {
            PoolingSystem pool = Child<PoolingSystem>(owner, "SkillsPoolingSystem");
            foreach (string skill in Characters.SkillNames())
            {
                // One item for each skill name, with the effect that Characters gives for it.
                AddItem(pool, skill, Characters.SkillEffect(skill), 1);
            }
            return pool;
        }

        static string[] BuildingIconNames()
        {
            return Buildings.EnglishNames();
        }

        /// <summary>One SingleObjective a row of Objectives, one SingleReward a row of Rewards, in the kingdom panel.</summary>
        static void Objectives(GameRequirementController requirements)
        {
            // Twenty objectives, named Objective1 to Objective20, each with an ObjectiveStatesUI
            // whose s_o points at that object's own SingleObjective.
            for (int i = 0; i < 20; i++)
            {
                GameObject o = Make.Object("Objective" + (i + 1), requirements.transform);
                requirements.objectives.Add(o.AddComponent<SingleObjective>());
                ObjectiveStatesUI state = o.AddComponent<ObjectiveStatesUI>();
                state.s_o = o.GetComponent<SingleObjective>();
            }
            // Forty rewards, named Reward1 to Reward40.
            for (int i = 0; i < 40; i++)
            {
                requirements.rewards.Add(Make.Object("Reward" + (i + 1), requirements.transform).AddComponent<SingleReward>());
            }
        }
    }
}
