// The host's builder of scene 0, the menu: what the scene file held.
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomHost
{
    /// <summary>
    /// Builds the menu scene in code: a camera, one "DataManager" object holding the data,
    /// database, scene and text managers, and a canvas with the main buttons, a hidden new game
    /// warning, a hidden loading panel and two language toggles. Continue and the warning's yes
    /// both go through LoadMainScene, which shows the loading panel and loads "MainScene" in the
    /// background; yes resets the database first. Databases is also called by MainScene, so both
    /// scenes set up the same two SQL managers.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            Make.Camera(null);
            GameObject manager = new GameObject("DataManager");
            DataManager dm = manager.AddComponent<DataManager>();
            AccessDb db = manager.AddComponent<AccessDb>();
            SceneController scenes = manager.AddComponent<SceneController>();
            TextManager tm = manager.AddComponent<TextManager>();
            // Both SQL manager objects go under the manager object, beside the four components
            // above.
            Databases(db, manager.transform);

            Canvas canvas = Make.Canvas();
            GameObject buttons = Make.Panel("MenuButtons", canvas.transform, true);
            Button continueGame = Make.Button("ContinueGameButton", buttons.transform, Text_Enums.CONTINUE);
            dm.ContinueGameButton = continueGame.gameObject;
            // DataManager gets the continue button itself through ContinueGameButton, besides the
            // click listener added here.
            continueGame.onClick.AddListener(() => LoadMainScene(dm, scenes));
            Make.Button("NewGameButton", buttons.transform, Text_Enums.NEW_GAME).onClick.AddListener(dm.SetNewGameWarning);
            Make.Button("ExitButton", buttons.transform, Text_Enums.EXIT).onClick.AddListener(scenes.ExitGame);
            dm.NewGameWarning = Make.Panel("NewGameWarning", canvas.transform, false);
            Make.Label("Warning", dm.NewGameWarning.transform, Text_Enums.NEW_GAME);
            Button yes = Make.Button("YesButton", dm.NewGameWarning.transform, Text_Enums.YES);
            // ResetDB is added before the load, so the save is reset before the main scene starts
            // loading.
            yes.onClick.AddListener(dm.ResetDB);
            yes.onClick.AddListener(() => LoadMainScene(dm, scenes));
            // No only hides the warning; nothing is reset.
            Make.Button("NoButton", dm.NewGameWarning.transform, Text_Enums.NO).onClick.AddListener(() => dm.NewGameWarning.SetActive(false));

            dm.loadingPannel = Make.Panel("LoadingPanel", canvas.transform, false);
            scenes.LoadingIcon = new GameObject("LoadingIcon");
            scenes.LoadingIcon.AddComponent<Animator>();
            // SetParent without false keeps the icon's world position.
            scenes.LoadingIcon.transform.SetParent(dm.loadingPannel.transform);
            scenes.LoadingDestination = new GameObject("LoadingDestination");
            scenes.LoadingDestination.transform.SetParent(dm.loadingPannel.transform);
            // For example, a screen 1000 pixels wide gives x = 1000 / 2.5 + 100 = 500.
            scenes.LoadingDestination.transform.position = new Vector3(Screen.width / 2.5f + 100, 0, 0);
            GameObject tips = Make.Text("LoadingTip", dm.loadingPannel.transform).gameObject;
            tips.AddComponent<LoadingTips>();

            GameObject options = Make.Panel("Language", canvas.transform, true);
            tm.EnglishToogle = Make.Toggle("EnglishToggle", options.transform);
            tm.SpanishToogle = Make.Toggle("SpanishToggle", options.transform);
            // Each toggle passes its new on/off value to the matching TextManager method.
            tm.EnglishToogle.onValueChanged.AddListener(tm.English);
            tm.SpanishToogle.onValueChanged.AddListener(tm.Spanish);
            // The fill runs last, after every field set here.
            Placeholders.Fill(manager);
        }

        /// <summary>The loading panel over the menu while the main scene loads, as SetNewGameWarning shows it for a new save.</summary>
        static void LoadMainScene(DataManager dm, SceneController scenes)
        {
            dm.loadingPannel.SetActive(true);
            // The scene is loaded by its name, which matches the name MainScene builds.
            scenes.LoadSceneInBackground("MainScene");
        }

        /// <summary>The two SimpleSQL databases: the static game data and the user's save.</summary>
        public static void Databases(AccessDb db, Transform parent)
        {
            // SetParent without false keeps the world position, at the origin for a new object.
            GameObject stat = new GameObject("StaticDatabase");
            stat.transform.SetParent(parent);
            db.dbManagerStatic = stat.AddComponent<SimpleSQLManager>();
            // The static game data file; the user's save goes to the second manager's file below.
            db.dbManagerStatic.databaseFile = "static.sql";
            GameObject user = new GameObject("UserDatabase");
            user.transform.SetParent(parent);
            db.dbManagerUser = user.AddComponent<SimpleSQLManager>();
            db.dbManagerUser.databaseFile = "user.sql";
        }
    }
}
