/*
 * Drives a fresh game with scripted commands passed to Game.Do ("call", "wait", "tap") and checks
 * citizens' skills through their stats, their NavMeshAgent speed and the screen text that
 * KingdomHost.Host.Show returns. Each test opens its own Game in a using block, starts a new game,
 * and acts on citizens taken by name through Game.Citizen or as the last entry of the citizen
 * list. In these tests every ActivateSkill call comes after Select has picked the citizen whose
 * skill bar it uses. Most tests end by requiring EngineLoop.Exceptions to be empty.
 */
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    /// <summary>Job 12: skills load with the citizens, passives give their bonuses, actives run from the skill bar.</summary>
    public class SkillTests
    {
        /// <summary>Picks the citizen from the finder, as the player does, and returns the screen.</summary>
        static string Select(Game g, CitizenStats c)
        {
            // The citizen's Id is the argument of the camera travel call, and Show is read right
            // after it with no wait in between.
            g.Do("call UIController.CameraTravelCitizenPosition " + c.Id);
            return KingdomHost.Host.Show();
        }

        [Fact]
        public void TheFarmersPassiveBonusIsInItsStatsAndItsLockedSkillsStayLocked()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                CitizenStats sancho = Game.Citizen("Sancho");
                string screen = Select(g, sancho);
                // 55 farming and 10 max HP are Sancho's figures at the start. The first slot shows
                // its farming icon full, and the locked third slot has no image at all.
                Assert.Equal(55, sancho.Farming);
                Assert.Equal(10, sancho.GetMaxHP());
                Assert.Contains("Sk1_image: FarmingProficiency_Icon 100%", screen);
                Assert.DoesNotContain("Sk3_image", screen);
                // Activating the locked third slot must do nothing: two seconds later its Used
                // flag is still false.
                g.Do("call CitizenController.ActivateSkill 3");
                g.Do("wait 2");
                Assert.False(sancho.Sk3.Used);
                // Enemies carry skills too. Five seconds after a wave loads, the first skill of
                // every enemy in the list must report Used.
                g.Do("call EnemyController.LoadEnemyWave");
                g.Do("wait 5");
                Assert.All(Game.GC.enemyControl.EnemyList, e => Assert.True(e.Sk1.Used));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void ASoldiersActiveSkillRunsItsEffectAndBonusAndTheBarRefillsAfterTheCooldown()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // The added Soldier3 is the last entry in the citizen list after the 5 s wait, and
                // its agent speed is recorded before any skill runs.
                g.Do("call CitizenController.AddSpecificCitizen Soldier3");
                g.Do("wait 5");
                CitizenStats veteran = Game.GC.citizControl.CitizenList.Last();
                NavMeshAgent agent = veteran.GetComponent<NavMeshAgent>();
                float speed = agent.speed;
                Assert.Contains("SK3_Activable_Image", Select(g, veteran));
                // Slots 3 and 4 are pressed together, but only slot 3 is expected to run; Sk4
                // stays unused.
                g.Do("call CitizenController.ActivateSkill 3");
                g.Do("call CitizenController.ActivateSkill 4");
                g.Do("wait 2");
                string screen = KingdomHost.Host.Show();
                Assert.Contains("effect TroubleAvoidanceEffect", screen);
                Assert.Equal(40, veteran.Speed_Bonus);
                // The bonus of 40 acts as a percentage on the agent: a recorded speed of 3.5 must
                // become 4.9, compared to three decimals.
                Assert.Equal(speed * 1.4f, agent.speed, 3);
                // While the skill is active, slot 3 shows neither its activable image nor its full
                // icon.
                Assert.DoesNotContain("SK3_Activable_Image", screen);
                Assert.DoesNotContain("Sk3_image: TroubleAvoidance_Icon 100%", screen);
                Assert.False(veteran.Sk4.Used);
                // After 60 s both images are back and the agent has returned to the speed recorded
                // before the skill.
                g.Do("wait 60");
                screen = KingdomHost.Host.Show();
                Assert.Contains("Sk3_image: TroubleAvoidance_Icon 100%", screen);
                Assert.Contains("SK3_Activable_Image", screen);
                Assert.Equal(speed, agent.speed, 3);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void EachActiveSkillRunsItsOwnEffect()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                Select(g, Game.Citizen("King"));
                // The King's slot 2 must show its own SplashEffect and not LionsArmourEffect, so
                // each slot runs the effect that belongs to it.
                g.Do("call CitizenController.ActivateSkill 2");
                g.Do("wait 1");
                string screen = KingdomHost.Host.Show();
                Assert.Contains("effect SplashEffect", screen);
                Assert.DoesNotContain("effect LionsArmourEffect", screen);
            }
        }

        [Fact]
        public void ASkillUnlockedByLevellingGivesItsBonusAndShowsOnTheBar()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                CitizenStats sancho = Game.Citizen("Sancho");
                Select(g, sancho);
                // Level is set directly, and the second Select gives a fresh screen. Max HP goes
                // from 10 to 30, the second skill appears full, and slot 3 becomes activable.
                sancho.Level = 10;
                string screen = Select(g, sancho);
                Assert.Equal(30, sancho.GetMaxHP());
                Assert.Contains("Sk2_image: TirelessWorker_Icon 100%", screen);
                Assert.Contains("SK3_Activable_Image", screen);
            }
        }

        /// <summary>The King's Command takes its bonus back only from those it gave it to.</summary>
        [Fact]
        public void TheKingsCommandTakesNothingFromACitizenWhoCameInWithoutItsBonus()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                CitizenStats sancho = Game.Citizen("Sancho");
                // Sancho is tapped, switched to order mode and sent to (2, -13). The 3 s wait lets
                // him walk there before the King's command is given.
                g.Do("tap Sancho");
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 2 -13");
                g.Do("wait 3");
                Select(g, Game.Citizen("King"));
                g.Do("call CitizenController.ActivateSkill 1");
                g.Do("wait 2");
                // A farmer keeps out of fights, so he gets no bonus; he turns to fight and walks off.
                Assert.Equal(0, sancho.Combat_Bonus);
                Select(g, sancho);
                // He turns to fight after the command was given and is sent to (16, -13). His
                // bonus must still read 0, so taking the command's bonus away leaves him
                // untouched.
                g.Do("call CitizenController.ChangeSingleCitizenCombatAttitude");
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 16 -13");
                g.Do("wait 6");
                Assert.Equal(0, sancho.Combat_Bonus);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void BonusesAreNotTakenOffTheStatsTheSaveKeeps()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                g.Do("call CitizenController.AddSpecificCitizen Soldier3");
                g.Do("wait 5");
                Select(g, Game.Citizen("King"));
                g.Do("call CitizenController.ActivateSkill 1");
                g.Do("wait 2");
                // The King's slot 1 gives the added soldier Combat_Bonus 10. After Restart, the
                // saved rows must hold base values: 0 farming for the King and 20 combat for the
                // row with Id 3.
                Assert.Equal(10, Game.GC.citizControl.CitizenList.Last().Combat_Bonus);
                g.Restart();
                Playercitizens[] rows = Object.FindObjectOfType<AccessDb>().GetTable<Playercitizens>("Playercitizens").ToArray();
                Assert.Equal(0, rows.First(c => c.Name == "King").Farming);
                Assert.Equal(20, rows.First(c => c.Id == 3).Combat);
            }
        }

        [Fact]
        public void ABodyBackFromThePoolCarriesNoneOfTheLastOnesSkillsOrBonusesAndEatsAgain()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                CitizenStats sancho = Game.Citizen("Sancho");
                // Past the 7 s after spawning in which Start switches the behaviour on.
                g.Do("wait 5");
                g.Do("tap Sancho");
                // Sancho is killed, and after 8 s adding a Farmer must hand back the very same
                // CitizenStats object, a body reused from the pool.
                g.Do("call CitizenController.KillSelectedCitizen");
                g.Do("wait 8");
                g.Do("call CitizenController.AddSpecificCitizen Farmer");
                CitizenStats farmer = Game.GC.citizControl.CitizenList.Last();
                Assert.Same(sancho, farmer);
                // Farming and food are read at the moment of reuse. After 61 s farming has risen
                // by exactly 25, all of it held in Farming_Bonus, and there are four SkillStats
                // children rather than extra copies.
                int farming = farmer.Farming, food = Game.GC.kingdomControl.Food;
                g.Do("wait 61");
                Assert.Equal((farming + 25, 25), (farmer.Farming, farmer.Farming_Bonus));
                Assert.Equal(4, farmer.GetComponentsInChildren<SkillStats>().Length);
                Assert.True(farmer.workBehavoiur.enabled);
                // The work behaviour is running again, and the kingdom's food has dropped by 2
                // over the wait.
                Assert.Equal(food - 2, Game.GC.kingdomControl.Food);

                // Two waves are loaded with the same seed, and both times every enemy must carry
                // an Armour_Bonus of exactly 20, so reused enemies do not pile up bonuses. After
                // each wave all its enemies are killed, and the 8 s wait lets them leave the
                // field.
                for (int wave = 0; wave < 2; wave++)
                {
                    Random.InitState(1);
                    g.Do("call EnemyController.LoadEnemyWave");
                    g.Do("wait 6");
                    Assert.All(Game.GC.enemyControl.EnemyList, e => Assert.Equal(20, e.Armour_Bonus));
                    Game.GC.enemyControl.EnemyList.ToList().ForEach(e => e.DieNow());
                    g.Do("wait 8");
                }
                g.Restart();
                // After Restart, the last saved citizen row must hold the farming value from
                // before the bonus of 25.
                Assert.Equal(farming, Object.FindObjectOfType<AccessDb>().GetTable<Playercitizens>("Playercitizens").Last().Farming);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
