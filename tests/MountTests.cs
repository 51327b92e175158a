/*
 * Checks mounts through MountController: buying takes gold and updates the saved PlayerMounts row,
 * a selected citizen mounts and dismounts repeatedly, and selling lowers the counts. Each step is
 * compared on the controller, the texts and the database.
 */
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Job 17: mounts bought, ridden, freed, sold and saved.</summary>
    public class MountTests
    {
        static MountController Stable
        {
            get { return Game.GC.mountControl; }
        }

        static int SavedAmount(string name)
        {
            // Reads the saved amount for one mount name; First throws if no row has that name.
            return Game.GC.dBAccess.GetTable<PlayerMounts>("PlayerMounts", string.Empty).First(m => m.Name == name).Amount;
        }

        static void Buy(Game g, int i)
        {
            g.Do("call MountController.PurchaseMount " + i);
            // Each purchase is followed by one wait, so the purchase settles before anything is
            // checked.
            g.Do("wait 1");
        }

        [Fact]
        public void BuyingAHorseTakesItsCostAndSavesTheRow()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                Buy(g, 0);
                // A new game starts with 60 gold, so the 10 left means a horse costs 50.
                Assert.Equal(10, Game.GC.kingdomControl.Gold);
                g.Do("press MountsButton");
                Assert.Contains("HorsesAvailable: 1", KingdomHost.Host.Show());
                g.Do("press CloseMounts");
                Assert.Equal(1, SavedAmount("Horse"));
                Assert.Equal(1, Game.GC.kingdomControl.Mounts);
                // A second horse would cost 50 with only 10 gold left, so nothing changes and the
                // player is told.
                Buy(g, 0);
                Assert.Equal(1, SavedAmount("Horse"));
                Assert.Equal(10, Game.GC.kingdomControl.Gold);
                Assert.Contains("PlayerAdviseText", KingdomHost.Host.Show());
                // EventMounts adds a stag without touching the gold.
                g.Do("call MountController.EventMounts Stag");
                g.Do("wait 1");
                Assert.Equal("1", Stable.StagsAvailable.text);
                Assert.Equal(10, Game.GC.kingdomControl.Gold);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TheSelectedCitizenRidesGetsOffAndRidesAgain()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Buy(g, 0);
                // Read before riding, so the same citizen is checked on each pass.
                CitizenStats rider = Game.GC.citizControl.SelectedCitizen;
                // Two passes show that a horse can be ridden again after its rider gets off.
                for (int ride = 0; ride < 2; ride++)
                {
                    g.Do("call MountController.GetMount 0");
                    Assert.True(EngineLoop.RunUntil(() => rider.Mounted, 10));
                    // The mount's object is active only while it is ridden.
                    Assert.True(Stable.KingdomMounts[0].gameObject.activeSelf);
                    g.Do("call CitizenController.CitizenDismonut");
                    g.Do("wait 1");
                    Assert.False(rider.Mounted);
                    Assert.False(Stable.KingdomMounts[0].gameObject.activeSelf);
                }
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void SellingAMountUpdatesTheCountsTextsAndRow()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // 1000 gold covers ten horses at 50 each.
                Game.GC.kingdomControl.Gold = 1000;
                for (int i = 0; i < 10; i++)
                {
                    Buy(g, 0);
                }
                g.Do("call MountController.SetMountToDelete 0");
                g.Do("call MountController.DeleteMount");
                // Selling horse 0 moves the available text, the saved amount and the kingdom's
                // count from 10 to 9 together.
                Assert.Equal("9", Stable.HorsesAvailable.text);
                Assert.Equal(9, SavedAmount("Horse"));
                Assert.Equal(9, Game.GC.kingdomControl.Mounts);
                Buy(g, 0);
                // After buying again, the list must hold ten different objects, so the new horse
                // sits beside the others rather than on an entry already listed.
                Assert.Equal(10, Stable.KingdomMounts.Select(m => m.gameObject).Distinct().Count());
                Assert.Equal(10, SavedAmount("Horse"));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
