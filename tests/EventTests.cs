/*
 * Drives in-game events, objectives and the prayer ad through a started game, and checks each
 * outcome both on the live controllers and in the saved database rows. Most tests move past the
 * tutorial before a new game and narrow the event table to the rows under test. They then issue
 * host commands and step the engine until the screen or the stock changes. Screen text is read
 * from KingdomHost.Host.Show(), whose lines pair an object's name with its text after a colon.
 */
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 15, 16 and 25: events, objectives and rewards, prayer and ads.</summary>
    public class EventTests
    {
        /// <summary>
        /// Read on each use, so it refers to the event manager of the GameController current at
        /// that moment.
        /// </summary>
        static InGameEventManager Events
        {
            get { return Game.GC.EventManager; }
        }

        static KingdomController K
        {
            get { return Game.GC.kingdomControl; }
        }

        static Kingdom Saved
        {
            // Reads the first Kingdom row from the database rather than the controller, so asserts
            // on it show what has already been written to the save.
            get { return Game.GC.dBAccess.GetTable<Kingdom>("Kingdom")[0]; }
        }

        /// <summary>Leaves the spawner only these KingdomEvents rows to draw from.</summary>
        static void OnlyEvents(params int[] ids)
        {
            // Removes from the manager's list in place; ids that match no row are ignored, and
            // passing no ids empties the list.
            Events.Events.RemoveAll(e => !ids.Contains(e.Id));
        }

        static string Text(string id)
        {
            return Game.GC.textManager.GetTextFromString(id);
        }

        /// <summary>Closes the event on screen, as its close button does, and waits for the spawner's next one.</summary>
        static void NextEvent(Game g)
        {
            // Calls InputController.ActivateMenu with false, which the tests treat as pressing the
            // event's close button.
            g.Do("call InputController.ActivateMenu false");
            // Answer1Pannel turning active marks a new event on screen; RunUntil returns false
            // once its limit of 60 runs out, and the assert then fails.
            Assert.True(EngineLoop.RunUntil(() => Events.Answer1Pannel.activeSelf, 60));
        }

        [Fact]
        public void AnEventAppearsAndEachAnswerChangesTheStockAsItsRowSays()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                // With only row 6 left, every event drawn in this test is the brewers' harvest.
                OnlyEvents(6);
                NextEvent(g);
                Assert.Contains("MainEventText: The brewers had a great harvest.", KingdomHost.Host.Show());
                int gold = K.Gold, beer = K.Beer, food = K.Food;
                // Answer 1 of row 6 is expected to cost 15 gold and add 10 beer; with 60 gold and
                // 0 beer before, that gives 45 and 10.
                g.Do("call InGameEventManager.EventOption 1");
                g.Do("wait 3");
                Assert.Contains("MainEventText: The cellars are full of beer.", KingdomHost.Host.Show());
                Assert.Equal(new[] { gold - 15, beer + 10 }, new[] { K.Gold, K.Beer });
                // The same change must already be in the saved Kingdom row, with no pause or quit
                // in between.
                Assert.Equal(new[] { gold - 15, beer + 10 }, new[] { Saved.Gold, Saved.Beer });
                // With one row left, the next event is row 6 again, so answer 2 can be checked
                // against the stock read before answer 1.
                NextEvent(g);
                g.Do("call InGameEventManager.EventOption 2");
                g.Do("wait 3");
                // Food is compared with the value read before answer 1, so answer 1 must leave
                // food untouched and answer 2 must take exactly 30.
                Assert.Equal(food - 30, K.Food);
                Assert.Equal(food - 30, Saved.Food);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TheCaptainEventTakesItsGoldAndAddsACaptain()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                OnlyEvents(13);
                // Gold is set to 100 before the event appears; the 20 expected afterwards means
                // answer 1 of row 13 takes 80 gold.
                K.Gold = 100;
                NextEvent(g);
                g.Do("call InGameEventManager.EventOption 1");
                g.Do("wait 3");
                Assert.Equal(20, K.Gold);
                // A new kingdom holds no captain, so a count of exactly one means the answer
                // created one.
                Assert.Equal(1, Game.GC.citizControl.GetCitizenAmountByKind(CitizenKind.Captain));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void AnEventWhoseCostTheKingdomCannotPayNeverAppears()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                OnlyEvents(2, 4);
                // At 30 gold the test expects row 4 to be out of reach and row 2 to be affordable,
                // so every draw must be row 2.
                K.Gold = 30;
                for (int i = 0; i < 12; i++)
                {
                    // NewEvent is called directly, twelve times, to draw repeatedly without
                    // waiting on the spawner or closing the panel.
                    g.Do("call InGameEventManager.NewEvent");
                    Assert.Equal(Text("EVENT_2_DESC"), Events.MainEventText.text);
                }
            }
        }

        [Fact]
        public void BuildingAFarmFinishesItsObjectiveAndClaimingAddsTheRewardsOnce()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                // Stops the coroutines on the event manager before the farm is built, so no timed
                // event opens over the objective screens used below.
                Events.StopAllCoroutines();
                GameRequirementController req = Game.GC.Requirements;
                g.Do("call BuildingController.PurchaseNewBuilding 4");
                g.Do("wait 1");
                g.Do("call BuildingController.PlaceBuildingPrefab");
                // The objectives list is zero-based, so index 1 is the objective whose row Id is
                // 2, the farm one; it is polled because placing the farm completes over engine
                // time.
                Assert.True(EngineLoop.RunUntil(() => req.objectives[1].Status, 15));
                Assert.True(Game.GC.dBAccess.GetTable<Objectives>("Objectives").First(o => o.Id == 2).Status);
                g.Do("press KingdomButton");
                g.Do("press Objective1");
                // The first objective is not ready to claim, so its claim button stays hidden.
                Assert.False(Game.GC.uIC.ClaimReward.activeSelf);
                g.Do("press Objective2");
                Assert.Equal("Build a farm.", Game.GC.uIC.objectiveText.text);
                Assert.True(Game.GC.uIC.ClaimReward.activeSelf);
                int food = K.Food, wood = K.Wood, gold = K.Gold;
                g.Do("press ClaimReward");
                // The farm objective is expected to pay 50 food, 50 wood and 50 gold, and the new
                // gold reaches the save at once.
                Assert.Equal(new[] { food + 50, wood + 50, gold + 50 }, new[] { K.Food, K.Wood, K.Gold });
                Assert.Equal(K.Gold, Saved.Gold);
                g.Do("press Objective2");
                // Reopening a claimed objective hides the claim button, and a forced press adds
                // nothing, so the reward is paid only once.
                Assert.False(Game.GC.uIC.ClaimReward.activeSelf);
                g.Do("press ClaimReward");
                Assert.Equal(gold + 50, K.Gold);
                Assert.True(Game.GC.uIC.RewardAlreadyClaimed.activeSelf);
                Assert.True(Game.GC.dBAccess.GetTable<Objectives>("Objectives").First(o => o.Id == 2).ClaimedReward);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void APrayerWithNoAdTellsThePlayerAndAFinishedAdGrantsTheBlessing()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                int food = K.Food, wood = K.Wood;
                // No ad has been made ready, so the prayer is refused: the player is told, food
                // stays as it was and no reward panel opens.
                g.Do("call AdsManager.PrayGods_ShowRewardedVideo 1");
                g.Do("wait 5");
                Assert.Contains("PlayerAdviseText: No ad available. Check your connection.", KingdomHost.Host.Show());
                Assert.Equal(food, K.Food);
                Assert.False(Game.GC.uIC.PrayerRewardsGOBJ.activeSelf);
                // Makes the next ad end with ShowResult.Finished, which counts as a watched video.
                Advertisement.MakeReadyForTest(ShowResult.Finished);
                g.Do("call AdsManager.PrayGods_ShowRewardedVideo 1");
                g.Do("wait 1");
                // The blessing for prayer 1 is expected to be 100 food and 100 wood, saved at once
                // and shown in PrayRewardText2.
                Assert.Equal(new[] { food + 100, wood + 100 }, new[] { K.Food, K.Wood });
                Assert.Equal(food + 100, Saved.Food);
                string screen = KingdomHost.Host.Show();
                Assert.Contains("PrayRewardText2: 100", screen);
                Assert.Contains("PlayerAdviseText: Thanks for watching!", screen);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void AnEventAnswerThatWaitsForAnAdRewardsOnlyOnceTheAdFinished()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                OnlyEvents(2);
                int stone = K.Stone;
                NextEvent(g);
                // Row 2 is an ad event, so its answers are offered on the ads panel.
                Assert.True(Events.EventAdsPannel.activeSelf);
                // With no ad ready, answer 1 gives nothing, even after 20 of waiting.
                g.Do("call InGameEventManager.EventOption 1");
                g.Do("wait 20");
                Assert.Equal(stone, K.Stone);
                NextEvent(g);
                // Once an ad can finish, the same answer adds 50 stone.
                Advertisement.MakeReadyForTest(ShowResult.Finished);
                g.Do("call InGameEventManager.EventOption 1");
                g.Do("wait 20");
                Assert.Equal(stone + 50, K.Stone);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
