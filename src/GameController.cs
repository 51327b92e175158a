/*
 * Central hub of the main game scene, holding references to the controllers and managers that
 * other code reaches through GameController.Instance. In the scene with build index 1, Awake fills
 * these references from this object and its children; in other scenes they keep their inspector
 * values. A later switch of the active scene to any other index destroys the object. Start caps
 * the frame rate, starts the analytics session and, about three seconds later, loads the building
 * collection into the build system manager.
 */
using BehaviorDesigner.Runtime;
using EasyBuildSystem.Scripts.Internal;
using EasyBuildSystem.Scripts.Internal.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Instance comes from the Singleton base class; DifficultyController and EnemyController use it to
/// reach enemyControl, uIC, dM and the other references.
/// </summary>
public class GameController : Singleton<GameController>
{
    public Light SunLight;
    public CameraController camControl;
    public InputController inputControl;
    public AudioSource audio1;
    public AccessDb dBAccess;
    public DataManager dM;
    public UIController uIC;
    public CitizenController citizControl;
    public BuildingController buildingControl;
    public KingdomController kingdomControl;
    public MountController mountControl;
    public SunMoon Day;
    public EasyBuildSystem.Scripts.Internal.EbsFirstPersonPlacement ebsPlacement;
    public EbsManager ebs_ebm;
    public Loader loader;
    public GameObject CameraContainer;
    public  ModelShark.TooltipManager TipManager;
    public Canvas MainCanvas;
    public SoundController DJ;
    public GameRequirementController Requirements;
    public InGameEventManager EventManager;
    public AdsManager Ads;
    public BehaviorManager behavManager;
    public EnemyController enemyControl;
    public HyperLuminalGames.LocationManager locationManager;
    public GameOptions gameOptions;
    public TextManager textManager;
    public DifficultyController DifController;

    private void Awake()
    {
        // Compares scene objects here, while CheckForDestruction compares build indexes; both
        // refer to index 1.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex(1))//Main Game Scene
        {
            dBAccess = GetComponentInChildren<AccessDb>();
            camControl = GetComponentInChildren<CameraController>();
            inputControl = GetComponentInChildren<InputController>();
            loader = GetComponent<Loader>();
            dM = GetComponentInChildren<DataManager>();
            uIC = GetComponentInChildren<UIController>();
            citizControl = GetComponentInChildren<CitizenController>();
            buildingControl = GetComponentInChildren<BuildingController>();
            buildingControl = GetComponentInChildren<BuildingController>();
            kingdomControl = GetComponent<KingdomController>();
            ebs_ebm = GetComponentInChildren<EbsManager>();
            // CameraContainer is not looked up anywhere, so it must be assigned in the inspector
            // before Awake runs.
            ebsPlacement = CameraContainer.GetComponentInChildren<EbsFirstPersonPlacement>();
            audio1 = CameraContainer.GetComponentInChildren<AudioSource>();
            TipManager = GetComponentInChildren<ModelShark.TooltipManager>();
            MainCanvas = GetComponentInChildren<Canvas>();
            DJ = GetComponentInChildren<SoundController>();
            Requirements = GetComponentInChildren<GameRequirementController>();
            mountControl = GetComponentInChildren<MountController>();
            EventManager = GetComponentInChildren<InGameEventManager>();
            Ads = GetComponentInChildren<AdsManager>();
            enemyControl = GetComponentInChildren<EnemyController>();
            behavManager = GetComponentInChildren<BehaviorManager>();
            // gameOptions and DifController must sit on this same object, not on a child.
            gameOptions = GetComponent<GameOptions>();
            // Taken from the UI controller's object, so uIC must be resolved above this line.
            textManager = uIC.GetComponent<TextManager>();
            DifController = GetComponent<DifficultyController>();
        }
    }

    IEnumerator Start()
    {
        Application.targetFrameRate = 40;
        GameAnalyticsSDK.GameAnalytics.Initialize();
        // The 0.1 and 2.9-second waits place StartSession just after Initialize and the collection
        // load about 3 seconds after Start begins.
        yield return new WaitForSeconds(0.1f);
        GameAnalyticsSDK.GameAnalytics.StartSession();
        yield return new WaitForSeconds(2.9f);
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex(1))//Main Game Scene
        {
            // Loads the asset named Buildings from a Resources folder as the build system's
            // collection.
            ebs_ebm.Collection = Resources.Load<EasyBuildSystem.Scripts.Internal.Components.Collection.EbsCollection>("Buildings");
        }
    }

    void OnApplicationQuit()
    {
        GameAnalyticsSDK.GameAnalytics.EndSession();
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled or destroyed controller receives
        // no scene-change events.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += CheckForDestruction;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= CheckForDestruction;
    }

    void CheckForDestruction(Scene scene, Scene scene2)
    {
        // Ignores both scene arguments and reads the active scene instead.
        if (SceneManager.GetActiveScene().buildIndex != 1)//Main Game Scene
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Turns the listed parts on or off together. For the citizen controller the whole GameObject
    /// is toggled, not just the component.
    /// </summary>
    private void ActiveComponents(bool status)
    {
        dBAccess.enabled = status;
        camControl.enabled = status;
        inputControl.enabled = status;
        loader.enabled = status;
        dM.enabled = status;
        uIC.enabled = status;
        citizControl.gameObject.SetActive(status);
        buildingControl.enabled = status;
        buildingControl.enabled = status;
        kingdomControl.enabled = status;
        ebs_ebm.enabled = status;
        ebsPlacement.enabled = status;
        TipManager.enabled = status;
        MainCanvas.enabled = status;
        DJ.enabled = status;
        Requirements.enabled = status;
        mountControl.enabled = status;
        EventManager.enabled = status;
        Ads.enabled = status;
    }

    /// <summary>
    /// Once started, skips one frame and then forces a full collection every 30 seconds until the
    /// coroutine is stopped or the object is destroyed.
    /// </summary>
    IEnumerator GarbageCollectionHandle()
    {
        yield return null;
        while (true)
        {
            System.GC.Collect();
            yield return new WaitForSeconds(30);
        }
    }
}
