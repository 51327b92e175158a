/*
 * Covers recruiting, selecting, ordering, feeding, healing and killing citizens through the Game
 * harness. Tests read state from the controllers under Game.GC, from UI label texts and from the
 * Playercitizens and Kingdom tables, so many checks cover both the live game and what was saved.
 * Orders follow one pattern. A tap selects a citizen, InputController.ChangeCitizenOrdersState
 * arms an order, and the next tap names the target: a citizen, a ground point or a building.
 */
using System.Collections.Generic;
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 7, 8 and 9: recruiting, selecting and ordering citizens, and their needs.</summary>
    public class CitizenTests
    {
        static List<Playercitizens> Rows()
        {
            // Reads the whole Playercitizens table anew on each call, so assertions see what is
            // saved at that moment.
            return Object.FindObjectOfType<AccessDb>().GetTable<Playercitizens>("Playercitizens");
        }

        static string[] Prices()
        {
            UIController ui = Game.GC.uIC;
            // The three recruit ranks' price labels, in rank order, as their shown text.
            return new[] { ui.nct_Cost_Rank1.text, ui.nct_Cost_Rank2.text, ui.nct_Cost_Rank3.text };
        }

        [Fact]
        public void ABoughtRecruitIsSpawnedSavedAndPaidForWithGoldAndHousing()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                KingdomController k = Game.GC.kingdomControl;
                // Loading rank 1 fills NewRecruit1 and its price label, which are read before
                // buying so the charge can be checked.
                g.Do("call UIController.LoadRecruitRank 1");
                string name = Game.GC.citizControl.NewRecruit1.Name;
                int price = int.Parse(Game.GC.uIC.nct_Cost_Rank1.text);
                g.Do("call UIController.BuyNewCitizen 1");
                g.Do("wait 3");
                // A new game starts with 60 gold, so a price of 20 would leave 40. The recruit
                // also takes one of the 10 housing places, leaving 9.
                Assert.Equal(60 - price, k.Gold);
                Assert.Equal(9, k.Housing);
                Assert.Contains("citizen " + name, KingdomHost.Host.Show());
                Assert.Contains(Rows(), r => r.Name == name);

                Game.GC.citizControl.CitizenNameSetter.text = "Arthur";
                // GetCitizenInput saves the name typed into CitizenNameSetter to the row with Id
                // 1.
                g.Do("call CitizenController.GetCitizenInput");
                Assert.Equal("Arthur", Rows().First(r => r.Id == 1).Name);

                k.Gold = 0;
                g.Do("call UIController.BuyNewCitizen 2");
                Assert.Equal("Not enough gold.", Game.GC.uIC.PlayerAdviseText.text);
                k.Housing = 0;
                // Gold is still 0 here, so with both gold and housing short, the housing message
                // must be the one shown.
                g.Do("call UIController.BuyNewCitizen 2");
                Assert.Equal("Build more houses first.", Game.GC.uIC.PlayerAdviseText.text);
                // Neither refused purchase adds anyone: the two starting citizens plus the one
                // recruit make 3.
                Assert.Equal(3, Game.GC.citizControl.CitizenList.Count);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void ARecruitBoughtAfterAnEventCitizenGetsARowOfItsOwn()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                g.Do("call CitizenController.AddSpecificCitizen Farmer");
                g.Do("call UIController.BuyNewCitizen 1");
                g.Do("wait 3");
                // After both are added the table holds 5 rows, and the four citizens in
                // CitizenList must carry four different Ids.
                Assert.Equal(5, Rows().Count);
                Assert.Equal(4, Game.GC.citizControl.CitizenList.Select(c => c.Id).Distinct().Count());
            }
        }

        /// <summary>The prices stay as first set however often the menu loads them, and the offers rolled every 180 s bring their own.</summary>
        [Fact]
        public void RecruitPricesStayOnEveryLookAndFollowTheRolledOffers()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                string[] first = Prices();
                g.Do("call UIController.LoadNewRecruitmentCosts");
                g.Do("call UIController.LoadNewRecruitmentCosts");
                // Two more loads must leave all three prices exactly as first shown.
                Assert.Equal(first, Prices());

                g.Do("wait 180");
                g.Do("call UIController.LoadNewRecruitmentCosts");
                CitizenStats r = Game.GC.citizControl.NewRecruit1;
                // After the 180 s reroll a recruit's price is its level plus all eight skills. For
                // example, level 2 with skills adding to 30 costs 32, leaving 28 of the 60 gold.
                int sum = r.Level + r.Leadership + r.Combat + r.Farming + r.Fishing + r.Gathering + r.Mining + r.Trade + r.Craft;
                Assert.Equal(sum.ToString(), Prices()[0]);
                g.Do("call UIController.BuyNewCitizen 1");
                Assert.Equal(60 - sum, Game.GC.kingdomControl.Gold);
            }
        }

        [Fact]
        public void ATappedCitizenTalksWalksWorksInABuildingAndLeavesIt()
        {
            using (Game g = new Game())
            {
                // A kind-4 building, the farm, is saved at (10, -20) before NewGame so it exists
                // in the new game, where the later tap at that point finds it.
                Object.FindObjectOfType<AccessDb>().InsertData(new Playerbuildings { Id = 2, Buildingkind = 4, Xposition = 10, Zposition = -20 });
                g.NewGame();
                CitizenStats s = Game.Citizen("Sancho");
                g.Do("tap Sancho");
                Assert.Same(s, Game.GC.citizControl.SelectedCitizen);
                Assert.Equal("Sancho", Game.GC.uIC.ct_Name.text);

                // The tap after ChangeCitizenOrdersState names the King as Sancho's target, and
                // within 3 s both must be talking.
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap King");
                g.Do("wait 3");
                Assert.True(s.talking && Game.Citizen("King").talking);

                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 4 -16");
                g.Do("wait 3");
                // With a ground point as the target, he must stand within 2 units of it after 3 s.
                Assert.True(Vector3.Distance(s.transform.position, new Vector3(4, 0, -16)) < 2);

                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 10 -20");
                g.Do("wait 5");
                BuildingStats farm = Game.GC.buildingControl.GetBuildingById(2);
                Assert.True(s.Working);
                // Inside the farm he works and his first child object is hidden. He fills the
                // farm's first worker slot, and his saved Workbuilding is the farm's Id 2.
                Assert.False(s.transform.GetChild(0).gameObject.activeSelf);
                Assert.Equal(s.Id, farm.workers[0]);
                Assert.Equal(2, Rows().First(r => r.Name == "Sancho").Workbuilding);

                Game.GC.buildingControl.SelectedBuilding = farm;
                // Choosing worker slot 0 of the selected farm opens the citizen panel.
                // ExitBuilding then stops his work and shows his first child again.
                g.Do("call UIController.WorkerSelectedFromBuilding 0");
                Assert.True(Game.GC.uIC.CitizenInfo.activeSelf);
                g.Do("call CitizenController.ExitBuilding");
                Assert.False(s.Working);
                Assert.True(s.transform.GetChild(0).gameObject.activeSelf);
                // The attitude toggle must reach his saved row, and GotoWorkFromMenu must put him
                // back to work within 2 s.
                g.Do("call CitizenController.ChangeSingleCitizenCombatAttitude");
                Assert.True(Rows().First(r => r.Name == "Sancho").CombatAttitude);
                g.Do("call CitizenController.GotoWorkFromMenu");
                g.Do("wait 2");
                Assert.True(s.Working);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>A second order into a building while the first building's outline still pulses: each pulse ends with its outline off at full width.</summary>
        [Fact]
        public void OrdersIntoTwoBuildingsLeaveNeitherOutlined()
        {
            using (Game g = new Game())
            {
                Object.FindObjectOfType<AccessDb>().InsertData(new Playerbuildings { Id = 2, Buildingkind = 4, Xposition = 10, Zposition = -20 });
                Object.FindObjectOfType<AccessDb>().InsertData(new Playerbuildings { Id = 3, Buildingkind = 4, Xposition = -10, Zposition = -20 });
                g.NewGame();
                g.Do("tap Sancho");
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 10 -20");
                // The King's order into the second farm follows Sancho's into the first at once,
                // so the first outline is still pulsing when the second begins.
                g.Do("tap King");
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap -10 -20");
                g.Do("wait 15");
                foreach (BuildingStats b in Game.GC.buildingControl.BStatsList)
                {
                    Outline outline = b.GetComponentInChildren<Outline>();
                    Assert.False(outline.enabled);
                    Assert.Equal(15, outline.OutlineWidth);
                }
            }
        }

        [Fact]
        public void ACitizenEatsUsesTheStockAndIsKilled()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                KingdomController k = Game.GC.kingdomControl;
                CitizenStats s = Game.Citizen("Sancho");
                g.Do("tap Sancho");
                s.HP = 5;
                // One 60 s interval raises his HP from 5 to 6 and leaves 48 food, which the Food
                // label must show too.
                g.Do("wait 60");
                Assert.Equal(6, s.HP);
                Assert.Equal(48, k.Food);
                Assert.Equal("48", Game.GC.uIC.Food.text);

                k.Potions = 1;
                k.Beer = 1;
                s.Happiness = 50;
                g.Do("call CitizenController.CitizenUsePotion");
                g.Do("call CitizenController.CitizenUseBeer");
                // One potion takes him from 6 to 10 HP and one beer lifts happiness from 50 to 55,
                // using up both stocks.
                Assert.Equal(10, s.HP);
                Assert.Equal(55, s.Happiness);
                Assert.Equal(0, k.Potions + k.Beer);

                g.Do("call CitizenController.KillSelectedCitizen");
                g.Do("wait 6");
                Assert.False(s.gameObject.activeSelf);
                Assert.DoesNotContain(Rows(), r => r.Name == "Sancho");
                // His death frees a housing place, 10 to 11, and leaves one citizen. The saved
                // Kingdom row must hold the same counts with one death and one citizen killed.
                Assert.Equal(11, k.Housing);
                Assert.Equal(1, k.NCitizens);
                Kingdom saved = Game.GC.dBAccess.GetTable<Kingdom>("Kingdom")[0];
                Assert.Equal(new[] { 11, 1, 1, 1 }, new[] { saved.Housing, saved.NCitizens, saved.Deaths, saved.CitizensKilled });
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>Without food the King starves, past the first starving interval, until he dies.</summary>
        [Fact]
        public void TheStarvedKingsDeathIsGameOverAndGoldRevivesHim()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                KingdomController k = Game.GC.kingdomControl;
                CitizenStats king = Game.Citizen("King");
                // With no food and hunger already at 1 he starves, and from 4 HP he must reach 0
                // within 190 s, which shows the GameOverPannel.
                k.Food = 0;
                king.Hunger = 1;
                king.HP = 4;
                g.Do("wait 190");
                Assert.Equal(0, king.HP);
                Assert.Contains("[GameOverPannel]", KingdomHost.Host.Show());

                k.Gold = 600;
                g.Do("call CitizenController.ReviveKingWithGold");
                Assert.Equal(100, king.HP);
                // Reviving from 600 gold leaves 100, so the revival costs 500, and it restores him
                // to 100 HP.
                Assert.Equal(100, k.Gold);
                Assert.False(Game.GC.uIC.GameOverPannel.activeSelf);

                // The revived King dies again of the next deadly blow.
                king.GetHit(100);
                g.Do("wait 1");
                Assert.True(Game.GC.uIC.GameOverPannel.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
