// The tests' way into the game: a host in a fresh save folder, started as the program starts it.
using System;
using System.IO;
using System.Linq;
using KingdomHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        public readonly string Folder;
        public Host Host;

        public Game()
        {
            Folder = Path.Combine(Path.GetTempPath(), "kingdom-test-" + Guid.NewGuid().ToString("N"));
            Start();
        }

        public void Start()
        {
            Host = new Host(Folder);
            Host.Start();
        }

        /// <summary>Quits as the app would and starts again on the same save.</summary>
        public void Restart()
        {
            Host.Quit();
            Start();
        }

        public void Do(string command)
        {
            Host.Execute(command);
        }

        /// <summary>New game from the menu, then the main scene's load runs to its end.</summary>
        public void NewGame()
        {
            Do("press NewGameButton");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 30));
            Assert.True(EngineLoop.RunUntil(() => GameController.Instance.citizControl.CitizenList.Count >= 2, 30));
            EngineLoop.Run(5);
        }

        /// <summary>Quits, starts again and continues the saved kingdom from the menu, as a player does.</summary>
        public void Continue()
        {
            Restart();
            Do("call SceneController.LoadSceneInBackground MainScene");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && GameController.Instance.citizControl.CitizenList.Count >= 2, 60));
            EngineLoop.Run(5);
        }

        /// <summary>On the menu: the save's kingdom has beaten an enemy, so it is no longer new and shows no camera tutorial.</summary>
        public static void PastTheTutorial()
        {
            AccessDb db = UnityEngine.Object.FindObjectOfType<AccessDb>();
            SQL.Tablas.Kingdom k = db.GetTable<SQL.Tablas.Kingdom>("Kingdom")[0];
            k.DefeatedEnemies = 1;
            db.dbManagerUser.UpdateTable(k);
        }

        public static GameController GC
        {
            get { return GameController.Instance; }
        }

        public static CitizenStats Citizen(string name)
        {
            return GC.citizControl.CitizenList.First(c => c.Name == name);
        }

        public void Dispose()
        {
            Host.Quit();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
