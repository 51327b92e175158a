/*
 * Checks that a new game loads the default kingdom into the scene and the interface, and that
 * pausing and quitting write the controllers back to the save.
 */
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 3 and 26: the kingdom loads from the save and is written on quit.</summary>
    public class LoadTests
    {
        [Fact]
        public void TheFreshKingdomLoadsWithItsCitizensStockAndCameraTutorial()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Assert.Equal(new[] { "King", "Sancho" }, Game.GC.citizControl.CitizenList.Select(c => c.Name).OrderBy(n => n));
                // The texts are compared in the order Housing, Food, Wood, Stone, Iron and Gold
                // against the fresh save's values.
                Assert.Equal(new[] { "10", "50", "100", "100", "10", "60" }, new[] { Game.GC.uIC.Housing, Game.GC.uIC.Food, Game.GC.uIC.Wood, Game.GC.uIC.Stone, Game.GC.uIC.Iron, Game.GC.uIC.Gold }.Select(t => t.text));
                Assert.Equal("2", Game.GC.uIC.CitizenCountText.text);
                // There is no PastTheTutorial call here, so the new kingdom shows the camera
                // tutorial.
                Assert.True(Game.GC.uIC.TutorialActive);
                string screen = KingdomHost.Host.Show();
                Assert.Contains("Gold 60", screen);
                Assert.Contains("citizen Sancho", screen);
                Assert.StartsWith("Lich", Game.GC.loader.CitizenLoad(CitizenKind.Lich).name);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void PauseAndQuitWriteTheKingdomAndTheCitizens()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Game.GC.kingdomControl.Gold = 77;
                g.Do("pause");
                // Pausing writes the Kingdom row at once.
                Assert.Equal(77, Game.GC.dBAccess.GetTable<Kingdom>("Kingdom")[0].Gold);
                // Hunger is changed after the pause, so the value 55 can reach the save only
                // through the quit inside Restart.
                Game.Citizen("Sancho").Hunger = 55;
                g.Restart();
                AccessDb db = Object.FindObjectOfType<AccessDb>();
                Assert.Equal(77, db.GetTable<Kingdom>("Kingdom")[0].Gold);
                Assert.Equal(55, db.GetTable<Playercitizens>("Playercitizens").First(c => c.Name == "Sancho").Hunger);
            }
        }
    }
}
