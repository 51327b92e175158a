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
        public void TheFreshKingdomLoadsWithItsCitizensBuildingsAndStock()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Assert.Equal(new[] { "King", "Sancho" }, Game.GC.citizControl.CitizenList.Select(c => c.Name).OrderBy(n => n));
                Assert.Equal(Game.GC.dM.blist.Count(b => b.Id > 1), Game.GC.buildingControl.BStatsList.Count);
                Assert.Equal(60, Game.GC.kingdomControl.Gold);
                string screen = KingdomHost.Host.Show();
                Assert.Contains("Gold: 60", screen);
                Assert.Contains("Sancho", screen);
                Assert.True(Game.GC.uIC.Tutorial_1.transform.parent.gameObject.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void QuitWritesTheKingdomAndTheCitizens()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Game.GC.kingdomControl.Gold = 77;
                Game.Citizen("Sancho").Hunger = 55;
                g.Restart();
                AccessDb db = Object.FindObjectOfType<AccessDb>();
                Assert.Equal(77, db.GetTable<Kingdom>("Kingdom")[0].Gold);
                Assert.Equal(55, db.GetTable<Playercitizens>("Playercitizens").First(c => c.Name == "Sancho").Hunger);
            }
        }
    }
}
