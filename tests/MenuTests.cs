/*
 * Checks how the menu treats the save. Continue appears only once a citizen beyond the starting
 * rows is saved. New Game starts at once on a fresh save, but on a game under way it asks first
 * and then resets the save.
 */
using System.Linq;
using SimpleSQL;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1 and 2: the menu checks the save; a new game resets it.</summary>
    public class MenuTests
    {
        static DataManager Menu
        {
            // Looked up on every use, so after a Restart it finds the menu of the new start.
            get { return Object.FindObjectOfType<DataManager>(); }
        }

        /// <summary>Gives the save a recruit, as a game under way has, through the menu's own database access.</summary>
        static void SaveWithRecruit(Game g)
        {
            // Writes through the menu's own AccessDb, and the Restart that follows makes the menu
            // check the save again.
            Menu.GetComponent<AccessDb>().InsertData(new Playercitizens { Id = 3, Name = "Recruit", Level = 1, Race = "Human", Kind = "Farmer", HP = 10, MaxHP = 10 });
            g.Restart();
        }

        [Fact]
        public void ContinueIsOfferedOnlyForAGameUnderWay()
        {
            using (Game g = new Game())
            {
                Assert.False(Menu.ContinueGameButton.activeSelf);
                SaveWithRecruit(g);
                Assert.True(Menu.ContinueGameButton.activeSelf);
            }
        }

        [Fact]
        public void NewGameOnAFreshSaveLoadsTheMainScene()
        {
            using (Game g = new Game())
            {
                g.Do("press NewGameButton");
                // A fresh save skips the warning and shows the loading panel straight away.
                Assert.True(Menu.loadingPannel.activeSelf);
                Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 20));
            }
        }

        [Fact]
        public void NewGameOnAGameUnderWayWarnsThenResetsTheSave()
        {
            using (Game g = new Game())
            {
                SaveWithRecruit(g);
                AccessDb db = Menu.GetComponent<AccessDb>();
                Kingdom k = db.GetTable<Kingdom>("Kingdom")[0];
                // The save is dated three hours back, so any of that time kept through the reset
                // would show up as offline output when the kingdom loads.
                k.KingdomDate = System.DateTime.Now.AddHours(-3);
                db.dbManagerUser.UpdateTable(k);
                g.Do("press NewGameButton");
                // Answering No closes the warning and leaves the save as it was.
                g.Do("press NoButton");
                Assert.False(Menu.NewGameWarning.activeSelf);
                g.Do("press NewGameButton");
                Assert.True(Menu.NewGameWarning.activeSelf);
                g.Do("press YesButton");
                // Yes rewrites the citizens to rows 0, 1 and 2 and the gold to the starting 60
                // before the scene loads.
                Assert.Equal(new[] { 0, 1, 2 }, db.GetTable<Playercitizens>("Playercitizens").Select(c => c.Id));
                Assert.Equal(60, db.GetTable<Kingdom>("Kingdom")[0].Gold);
                Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 20));
                EngineLoop.Run(5);
                // No line reporting what was produced offline may appear, so the reset kingdom
                // carries none of the old date's time away.
                Assert.DoesNotContain("produced nothing", KingdomHost.Host.Show());
                g.Restart();
                // After the reset the save counts as new again.
                Assert.False(Menu.ContinueGameButton.activeSelf);
            }
        }
    }
}
