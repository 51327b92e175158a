/*
 * Drives citizens' and enemies' behaviour through the Game harness and checks the resulting state:
 * shifts, spare-time moves, choice of spot, enemy chasing and levelling. Each test opens a Game in
 * a using block and starts a new game, sometimes with a saved building. It then issues text
 * commands through Do and polls with EngineLoop.RunUntil where the timing varies. Several tests
 * end by requiring EngineLoop.Exceptions to be empty, so an error thrown during an update fails
 * the test even when the asserted state looks right.
 */
using System.Collections.Generic;
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 10 and 11: the citizens' trees ticked through BehaviorManager, and levelling. Shifts and
    /// spare times run on the wall clock (DateTime.Now), so a test moves a clock's start back a
    /// minute where a real minute would pass.
    /// </summary>
    public class BehaviourTests
    {
        static Game WithBuilding(int kind)
        {
            // A Playerbuildings row with Id 2 at (10, -20) is written before NewGame so the new
            // game has that building, which callers reach as BStatsList[0]. Gold is set after
            // NewGame so the recruits the tests buy are not refused for lack of gold.
            Game g = new Game();
            Object.FindObjectOfType<AccessDb>().InsertData(new Playerbuildings { Id = 2, Buildingkind = kind, Xposition = 10, Zposition = -20 });
            g.NewGame();
            Game.GC.kingdomControl.Gold = 100000;
            return g;
        }

        [Fact]
        public void EveryCitizensTreesAreTickedAndAWorkerCyclesThroughItsShift()
        {
            using (Game g = WithBuilding(4))
            {
                CitizenStats sancho = Game.Citizen("Sancho");
                Game.GC.citizControl.CitizenGoToWork(Game.GC.buildingControl.BStatsList[0].gameObject, sancho);
                // Five recruits on top of the two citizens a new game starts with give the seven
                // counted below.
                for (int i = 0; i < 5; i++)
                {
                    g.Do("call UIController.BuyNewCitizen 1");
                }
                g.Do("wait 25");
                Assert.Equal(7, Game.GC.citizControl.CitizenList.Count);
                // A startSpareTime still in year 1 is the unset DateTime default, so this shows
                // every citizen's tree has run at least once.
                Assert.All(Game.GC.citizControl.CitizenList, c => Assert.NotEqual(1, c.startSpareTime.Year));
                Assert.True(sancho.Working);

                // Backdating the shift's start by a minute makes it look a minute old, so the
                // short wait that follows is enough to end it and send him off on his own.
                sancho.startWorkingTime = sancho.startWorkingTime.AddMinutes(-1);
                g.Do("wait 12");
                Assert.False(sancho.Working);
                Assert.True(sancho.autoMoving);
                // Backdating the spare time the same way lets it run out, and RunUntil then polls
                // for up to 40 until he is back at work.
                sancho.startSpareTime = sancho.startSpareTime.AddMinutes(-1);
                Assert.True(EngineLoop.RunUntil(() => sancho.Working, 40));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>Left to himself 30 s after the player's order, a worker takes up his spare time or, some of the times, his work.</summary>
        [Fact]
        public void AWorkerSentOffByThePlayerGoesBackToWorkSomeOfTheTimes()
        {
            using (Game g = WithBuilding(4))
            {
                CitizenStats sancho = Game.Citizen("Sancho");
                // Seeding Unity's Random makes the six rounds draw the same values on every run,
                // so the count of returns is repeatable.
                Random.InitState(1);
                int back = 0;
                for (int i = 0; i < 6; i++)
                {
                    Game.GC.citizControl.CitizenGoToWork(Game.GC.buildingControl.BStatsList[0].gameObject, sancho);
                    Assert.True(EngineLoop.RunUntil(() => sancho.Working, 30));
                    Game.GC.citizControl.SelectedCitizen = sancho;
                    // Leaving the building, taking player control and walking him to (0, 0, -10)
                    // make up the player's order. The 35 s wait then passes the 30 s after which
                    // he decides for himself.
                    g.Do("call CitizenController.ExitBuilding");
                    Game.GC.citizControl.PlayerControlCitizen();
                    Game.GC.citizControl.MoveCitizentoDestination(new Vector3(0, 0, -10));
                    g.Do("wait 35");
                    // A round counts when he is on his way to work or already working. At least
                    // one of the six must count, so a worker who never goes back fails the test.
                    back += sancho.GoingToWork || sancho.Working ? 1 : 0;
                }
                Assert.True(back > 0);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void AnIdleCitizenStaysAtASpotThenMovesToAnother()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                CitizenStats king = Game.Citizen("King");
                Game.GC.citizControl.SelectedCitizen = king;
                Game.GC.citizControl.PlayerControlCitizen();
                Game.GC.citizControl.MoveCitizentoDestination(new Vector3(5, 0, 5));
                g.Do("wait 15");
                // Backdating startSpareTime lets the King's spare time begin without a real minute
                // passing.
                king.startSpareTime = king.startSpareTime.AddMinutes(-1);
                List<Vector3> stays = new List<Vector3>();
                for (int i = 0; i < 4; i++)
                {
                    Assert.True(EngineLoop.RunUntil(() => king.myanimator.GetBool("SpareTime"), 90));
                    stays.Add(king.transform.position);
                    // Backdating the time he reached his spot ends his stay there, so during the
                    // 10 s wait he sets off and the next round records where he stops next.
                    king.startSpareDestinationTime = king.startSpareDestinationTime.AddMinutes(-1);
                    g.Do("wait 10");
                }
                // Spots are 15 units or more apart; a new place beside the same spot is within 7.
                Assert.Contains(stays.Zip(stays.Skip(1), Vector3.Distance), d => d > 10);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void APlaceBesideASpotOnRaisedGroundKeepsTheSpotsHeight()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                foreach (Transform spot in Game.GC.citizControl.DestinationArray)
                {
                    // Raising every spot one unit puts the spots above the ground, so the expected
                    // y of 1 shows the chosen place took its spot's height.
                    spot.position += Vector3.up;
                }
                CitizenStats king = Game.Citizen("King");
                Game.GC.citizControl.SelectedCitizen = king;
                Game.GC.citizControl.PlayerControlCitizen();
                Game.GC.citizControl.MoveCitizentoDestination(new Vector3(5, 0, 5));
                Assert.True(EngineLoop.RunUntil(() => king.goingToSpareDestination, 120));
                Assert.Equal(1f, king.autoDestination.y);
            }
        }

        [Fact]
        public void EverySpareSpotCanBeChosen()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // A hundred draws for the King must between them give as many distinct results as
                // DestinationArray has children, so no spot is left out of the random choice.
                int chosen = Enumerable.Range(0, 100).Select(i => Game.GC.citizControl.SelectRandomSpareDestination(Game.Citizen("King"))).Distinct().Count();
                Assert.Equal(Game.GC.citizControl.DestinationArray.childCount, chosen);
            }
        }

        [Fact]
        public void EveryEnemysTreeIsTicked()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                for (int i = 0; i < 7; i++)
                {
                    g.Do("call EnemyController.LoadEnemyWave");
                }
                // Seven waves are loaded before BehaviourUpdates is called once. After 5 s every
                // enemy must be chasing a target or have reached one, so no enemy's tree is
                // skipped.
                g.Do("call EnemyController.BehaviourUpdates");
                g.Do("wait 5");
                Assert.True(Game.GC.enemyControl.EnemyList.Count > 5);
                Assert.All(Game.GC.enemyControl.EnemyList, e => Assert.True(e.ChasingTarget || e.TargetReached));
            }
        }

        [Fact]
        public void ARecruitWorkingAtTheDockLevelsUpAndIsSaved()
        {
            using (Game g = WithBuilding(8))
            {
                // Kind 8 is the dock, where Fishing counts. The recruit's saved row is read before
                // work starts so the gains can be measured against it.
                g.Do("call UIController.BuyNewCitizen 1");
                CitizenStats recruit = Game.GC.citizControl.CitizenList.Last();
                AccessDb db = Object.FindObjectOfType<AccessDb>();
                Playercitizens before = db.GetTable<Playercitizens>("Playercitizens").First(c => c.Id == recruit.Id);
                Game.GC.citizControl.CitizenGoToWork(Game.GC.buildingControl.BStatsList[0].gameObject, recruit);
                // After 125 s of work the recruit must be one level higher both in memory and in
                // his saved row, with his saved Fishing one point higher.
                g.Do("wait 125");
                Playercitizens after = db.GetTable<Playercitizens>("Playercitizens").First(c => c.Id == recruit.Id);
                Assert.Equal(before.Level + 1, recruit.Level);
                Assert.Equal(before.Level + 1, after.Level);
                Assert.Equal(before.Fishing + 1, after.Fishing);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
