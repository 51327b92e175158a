/*
 * Exercises buying, placing, demolishing and producing with buildings through the Game harness,
 * checking stocks, database rows, map markers and panel text. Buildings either come from purchase
 * and placement commands aimed at the camera's centre, or are written as Playerbuildings and
 * Playercitizens rows before Continue loads the saved game. Production is checked by reading a
 * stock, waiting 61 s and expecting the stock to have moved.
 */
using System.Linq;
using HyperLuminalGames;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 4, 5 and 6: buildings are placed, demolished, and produce.</summary>
    public class BuildingTests
    {
        static AccessDb Db
        {
            // Finds the AccessDb anew on each read rather than holding one.
            get { return Object.FindObjectOfType<AccessDb>(); }
        }

        /// <summary>Buys a kind and places it where the camera's centre looks (0, 0 from the start).</summary>
        static BuildingStats Place(Game g, int kind)
        {
            g.Do("call BuildingController.PurchaseNewBuilding " + kind);
            g.Do("wait 1");
            g.Do("call BuildingController.PlaceBuildingPrefab");
            g.Do("wait 1");
            // The newest BuildingStats is returned, so if the placement did not take, this is
            // whichever building was last before it.
            return Game.GC.buildingControl.BStatsList.Last();
        }

        [Fact]
        public void APlacedHouseSpendsItsCostAddsHousingAndIsThereAfterARestart()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // Kind 24 costs more than a new game holds, so buying it only sets the advice
                // text.
                g.Do("call BuildingController.PurchaseNewBuilding 24");
                Assert.Equal("Not enough resources.", Game.GC.uIC.PlayerAdviseText.text);
                g.Do("call BuildingController.PurchaseNewBuilding 3");
                // One rotation step before placing is saved as a Rotation of 45, which is checked
                // after the restart.
                g.Do("call BuildingController.RotatePlacementPrefab 1");
                g.Do("wait 1");
                g.Do("call BuildingController.PlaceBuildingPrefab");
                g.Do("wait 1");
                BuildingStats house = Game.GC.buildingControl.BStatsList.Single();
                // The house's cost leaves 60 wood and 90 stone, and housing goes from a new game's
                // 10 to 15. The demolish test sees it fall back to 10.
                Assert.Equal(new[] { 60, 90, 15 }, new[] { Game.GC.kingdomControl.Wood, Game.GC.kingdomControl.Stone, Game.GC.kingdomControl.Housing });
                Assert.Contains(house.Marker.GetComponent<Location>(), LocationManager.Locations);
                Assert.Single(Game.GC.buildingControl.BuildingData, b => b.Id == house.Id);
                // Continue reloads the game, so the row and the name looked up by Id below must
                // come from saved data.
                g.Continue();
                Playerbuildings row = Db.GetTable<Playerbuildings>("Playerbuildings", string.Empty).Single(b => b.Id == house.Id);
                Assert.Equal(new[] { 3, 45 }, new[] { row.Buildingkind, row.Rotation });
                Assert.Equal("BUILDING_HOUSE", Game.GC.buildingControl.GetBuildingById(house.Id).Name);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void ADemolishedHouseLosesItsRowItsHousingAndItsMarker()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                BuildingStats house = Place(g, 3);
                // The marker is held before the demolition because the house leaves BStatsList.
                // Afterwards the marker must be inactive.
                GameObject marker = house.Marker;
                g.Do("tap House");
                g.Do("call BuildingController.DeletePlayerBuilding");
                g.Do("wait 2");
                Assert.Equal(10, Game.GC.kingdomControl.Housing);
                Assert.Empty(Game.GC.buildingControl.BStatsList);
                Assert.DoesNotContain(Db.GetTable<Playerbuildings>("Playerbuildings", string.Empty), b => b.Id == house.Id);
                Assert.False(marker.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void APreviewCancelledInsideABuildingDoesNotBlockTheNextPlacement()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // Both buildings are aimed at the camera's centre, so the house's preview lies
                // inside the farm when placement mode is exited.
                Place(g, 4);
                Place(g, 3);
                g.Do("call BuildingController.ExitBuildingPlacementMode");
                g.Do("tap Farm");
                g.Do("call BuildingController.DeletePlayerBuilding");
                g.Do("wait 2");
                // With the farm gone, a new house at the same spot must be placed and become the
                // newest building, so the cancelled preview must not still be in the way.
                Assert.Equal("BUILDING_HOUSE", Place(g, 3).Name);
            }
        }

        [Fact]
        public void AFarmerAtAFarmAddsFoodEachIntervalAndTheKingdomIsSaved()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                g.Do("tap Sancho");
                Place(g, 4);
                // In orders state, tapping the farm sends the selected Sancho there. The open
                // panel must then show 11 food for the farm and Sancho in its first worker slot.
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap Farm");
                g.Do("tap Farm");
                g.Do("press ButtonOpenBuilding");
                Assert.Contains("buildingFood: 11", KingdomHost.Host.Show());
                Assert.Equal("Sancho", Game.GC.uIC.BuildingWorkersName[0].text);
                g.Do("press CloseBuilding");
                int food = Game.GC.kingdomControl.Food;
                g.Do("wait 61");
                Assert.True(Game.GC.kingdomControl.Food > food);
                // The higher food must also be in the saved Kingdom row, so production reaches the
                // database within the interval.
                Assert.True(Db.GetTable<Kingdom>("Kingdom", string.Empty)[0].Food > food);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>Docks pay by Fishing, mines iron by Mining, and training fields cost gold by Combat.</summary>
        [Fact]
        public void EachKindPaysByItsOwnSkill()
        {
            using (Game g = new Game())
            {
                // Each worker row names its building in Workbuilding and each building row names
                // its worker in Worker1, so both ends of every link are set before Continue loads
                // them.
                Db.InsertData(new Playercitizens { Id = 3, Name = "Fisher", Level = 1, Race = "Human", Kind = "Fisherman", HP = 10, MaxHP = 10, Fishing = 60, Workbuilding = 2 });
                Db.InsertData(new Playercitizens { Id = 4, Name = "Digger", Level = 1, Race = "Human", Kind = "Miner", HP = 10, MaxHP = 10, Mining = 60, Workbuilding = 3 });
                Db.InsertData(new Playerbuildings { Id = 2, Buildingkind = 8, Xposition = 30, Worker1 = 3 });
                Db.InsertData(new Playerbuildings { Id = 3, Buildingkind = 7, Xposition = -30, Worker1 = 4 });
                // Building 4, kind 10, is the training field, with the citizen of Id 1 as its
                // worker.
                Db.InsertData(new Playerbuildings { Id = 4, Buildingkind = 10, Zposition = 30, Worker1 = 1 });
                g.Continue();
                KingdomController k = Game.GC.kingdomControl;
                int[] before = { k.Food, k.Iron, k.Gold };
                g.Do("wait 61");
                // Over the same 61 s, food and iron must rise while gold falls, one effect for
                // each kind.
                Assert.True(k.Food > before[0] && k.Iron > before[1] && k.Gold < before[2]);
            }
        }

        /// <summary>A forge yields only iron, by Craft.</summary>
        [Fact]
        public void AForgeWithASmithMakesIron()
        {
            using (Game g = new Game())
            {
                // Craft is the skill the forge reads. Building 2, kind 17, holds the Smith as its
                // only worker.
                Db.InsertData(new Playercitizens { Id = 3, Name = "Smith", Level = 1, Race = "Human", Kind = "Blacksmith", HP = 14, MaxHP = 14, Craft = 60, Workbuilding = 2 });
                Db.InsertData(new Playerbuildings { Id = 2, Buildingkind = 17, Xposition = 30, Worker1 = 3 });
                g.Continue();
                int iron = Game.GC.kingdomControl.Iron;
                g.Do("wait 61");
                Assert.True(Game.GC.kingdomControl.Iron > iron);
            }
        }
    }
}
