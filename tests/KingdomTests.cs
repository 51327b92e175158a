/*
 * Checks the resources gained while the player was away. A saved kingdom with a working farm is
 * back-dated and then loaded from the menu. Its food, the offline panel, the saved row and the
 * worker's level are compared with the farm's own income.
 */
using System;
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The kingdom's offline gains, counted from the saved KingdomDate when the kingdom loads.</summary>
    public class KingdomTests
    {
        /// <summary>A saved kingdom whose farmer works a farm, last saved at that date, continued from the menu.</summary>
        static void SavedAt(Game g, DateTime date)
        {
            // NewGame creates the save, and Restart returns to the menu on that save, so rows can
            // be edited before the main scene loads.
            g.NewGame();
            g.Restart();
            AccessDb db = UnityEngine.Object.FindObjectOfType<AccessDb>();
            // The building row and the citizen row point at each other: farm 2 lists citizen 2 as
            // Worker1, and Sancho, citizen 2, gets Workbuilding 2.
            db.dbManagerUser.Insert(new Playerbuildings { Id = 2, Buildingkind = 4, Xposition = 20, Zposition = -20, Worker1 = 2 });
            Playercitizens sancho = db.GetTable<Playercitizens>("Playercitizens").First(c => c.Id == 2);
            sancho.Workbuilding = 2;
            db.dbManagerUser.UpdateTable(sancho);
            Kingdom k = db.GetTable<Kingdom>("Kingdom")[0];
            k.KingdomDate = date;
            db.dbManagerUser.UpdateTable(k);
            g.Do("call SceneController.LoadSceneInBackground MainScene");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && GameController.Instance.citizControl.CitizenList.Count == 2, 60));
            EngineLoop.Run(2);
        }

        [Fact]
        public void EachIntervalAwayAddsTheBuildingsIncomeShownAndSaved()
        {
            using (Game g = new Game())
            {
                SavedAt(g, DateTime.Now.AddMinutes(-150));
                BuildingStats farm = Game.GC.buildingControl.BStatsList.Single();
                // The returned list is indexed in stock order, and index 1 is read as the food one
                // interval yields.
                int food = farm.TellMeIncome(Enumerable.Repeat(0, 6).ToList())[1];
                Assert.True(food > 0);
                // 150 minutes away is expected to count as two whole intervals on the fresh 50
                // food; if the farm yields 8, food ends at 66.
                Assert.Equal(50 + 2 * food, Game.GC.kingdomControl.Food);
                Assert.True(Game.GC.uIC.AcumulatedResourcesOffline.activeSelf);
                Assert.Equal((2 * food).ToString(), Game.GC.uIC.acumulatedF.text);
                Assert.Equal(50 + 2 * food, Game.GC.dBAccess.GetTable<Kingdom>("Kingdom")[0].Food);
                CitizenStats sancho = Game.Citizen("Sancho");
                // Sancho's level is polled because it rises only after the loaded kingdom has run
                // for a while.
                Assert.True(EngineLoop.RunUntil(() => sancho.Level == 2, 30));
                Assert.True(sancho.Working);
                Assert.Equal(2, Game.GC.dBAccess.GetTable<Playercitizens>("Playercitizens").First(c => c.Id == 2).Level);
            }
        }

        [Fact]
        public void ASaveDatedInTheFutureGivesNothingAndTellsThePlayer()
        {
            using (Game g = new Game())
            {
                SavedAt(g, DateTime.Now.AddDays(1));
                // A save dated a day ahead counts no intervals, leaving the fresh kingdom's 50
                // food.
                Assert.Equal(50, Game.GC.kingdomControl.Food);
                Assert.Equal("The clock went back in time.", Game.GC.uIC.PlayerAdviseText.text);
            }
        }
    }
}
