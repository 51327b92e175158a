/*
 * Exercises enemy waves, loot chests and the cannon by combining Game commands, direct edits to
 * the AccessDb tables, and reads of the EnemyController through Enemies. SavedKingdom starts a
 * game and restarts it, lets a lambda edit the database, then loads MainScene and waits up to 60 s
 * for two citizens. SavedWaveNum makes a similar edit inside a running game through dM. Wave seeds
 * UnityEngine.Random just before LoadEnemyWave so that the faction and the spawns repeat from run
 * to run. Gate maps an enemy to the index of its nearest spawning point, and RunClosingEvents
 * advances time in 5 s steps while dismissing any event panel that opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 13 and 14: enemy waves, loot chests and the cannon.</summary>
    public class WaveTests
    {
        static EnemyController Enemies
        {
            get { return Game.GC.enemyControl; }
        }

        /// <summary>The King set to fight, as the player does from his panel.</summary>
        static CitizenStats KingFights(Game g)
        {
            // The tap selects the King first, so the attitude call acts on him; the same King
            // object is returned.
            g.Do("tap King");
            g.Do("call CitizenController.ChangeSingleCitizenCombatAttitude");
            return Game.Citizen("King");
        }

        /// <summary>The saved wave number, which sizes the next wave.</summary>
        static void SavedWaveNum(int waveNum)
        {
            // Reads the single wave record, changes WaveNum and writes it back. The tests here use
            // 3, 19 and 59.
            EnemyWaves ew = Game.GC.dM.GetEnemyWave();
            ew.WaveNum = waveNum;
            Game.GC.dM.UpdateRecord(ew);
        }

        /// <summary>A wave started as the tutorial starts one; the seed picks its faction.</summary>
        static void Wave(Game g, int seed)
        {
            // Seeding right before the load makes the wave the same each run: here seed 1 gives
            // undead and seed 86 gives orcs.
            UnityEngine.Random.InitState(seed);
            g.Do("call EnemyController.LoadEnemyWave");
            g.Do("wait 3");
        }

        /// <summary>A kingdom under way, saved as edit leaves it and continued from the menu.</summary>
        static void SavedKingdom(Game g, Action<AccessDb> edit)
        {
            // The edit runs between Restart and the scene load, so the game reads the changed rows
            // when it continues. If 60 s pass without two citizens, RunUntil returns false and the
            // assert fails.
            g.NewGame();
            g.Restart();
            edit(UnityEngine.Object.FindObjectOfType<AccessDb>());
            g.Do("call SceneController.LoadSceneInBackground MainScene");
            Assert.True(EngineLoop.RunUntil(() => GameController.Instance != null && Game.GC.citizControl.CitizenList.Count == 2, 60));
        }

        /// <summary>The King and the farmer both work in a farm, so a wave finds nobody to fight.</summary>
        static void EveryoneAtWork(AccessDb db)
        {
            // Adds building Id 2 of kind 4 at (20, -20) with workers 2 and 1, then points every
            // citizen row with Id above 0 at that building.
            db.dbManagerUser.Insert(new Playerbuildings { Id = 2, Buildingkind = 4, Xposition = 20, Zposition = -20, Worker1 = 2, Worker2 = 1 });
            foreach (Playercitizens c in db.GetTable<Playercitizens>("Playercitizens").Where(c => c.Id > 0))
            {
                c.Workbuilding = 2;
                db.dbManagerUser.UpdateTable(c);
            }
        }

        /// <summary>Runs the game until the condition holds, answering and closing the events that pop up meanwhile.</summary>
        static bool RunClosingEvents(Game g, Func<bool> condition, int seconds)
        {
            InGameEventManager events = Game.GC.EventManager;
            // Stops once the condition holds or the seconds run out; a budget of 400 allows at
            // most 80 passes. Each pass with the panel open picks option 2, hides the panel and
            // closes the menu. The condition is checked once more at the end, so a last wait that
            // met it still counts.
            for (int t = 0; t < seconds && !condition(); t += 5)
            {
                if (events.EventPannel.activeSelf)
                {
                    g.Do("call InGameEventManager.EventOption 2");
                    events.EventPannel.SetActive(false);
                    g.Do("call InputController.ActivateMenu false");
                }
                g.Do("wait 5");
            }
            return condition();
        }

        static int Gate(CitizenStats enemy)
        {
            Transform gates = Enemies.EnemySpawningPoint;
            // Ranks the gate indices by distance to the enemy and takes the nearest. OrderBy is
            // stable, so a tie goes to the lower index.
            return Enumerable.Range(0, gates.childCount).OrderBy(i => Vector3.Distance(gates.GetChild(i).position, enemy.transform.position)).First();
        }

        [Fact]
        public void ADueWaveSpawnsFightsTheKingAndIsSavedWhenItsLastEnemyDies()
        {
            using (Game g = new Game())
            {
                // One enemy already beaten, the King set to fight, and a wave time ten minutes in
                // the past, so a wave is due as soon as the kingdom loads.
                SavedKingdom(g, db =>
                {
                    Kingdom k = db.GetTable<Kingdom>("Kingdom")[0];
                    k.DefeatedEnemies = 1;
                    db.dbManagerUser.UpdateTable(k);
                    Playercitizens king = db.GetTable<Playercitizens>("Playercitizens").First(c => c.Id == 1);
                    king.CombatAttitude = true;
                    db.dbManagerUser.UpdateTable(king);
                    EnemyWaves ew = db.GetTable<EnemyWaves>("EnemyWaves")[0];
                    ew.WaveTime = DateTime.Now.AddMinutes(-10);
                    db.dbManagerUser.UpdateTable(ew);
                });
                Assert.True(RunClosingEvents(g, () => Enemies.kingdomUnderAttack, 400));
                g.Do("wait 2");
                Assert.True(Enemies.KingdomUnderAttackAlert.activeSelf);
                // The wave holds a single enemy, and it appears among the host's citizens.
                Assert.Contains("enemynumbers: 1", KingdomHost.Host.Show());
                Assert.Contains(KingdomHost.Host.Citizens(), c => c.isEnemy);

                // Once the attack ends, the saved record must show WaveNum 1 and a WaveTime less
                // than a minute old, and DefeatedEnemies must have gone from 1 to 2.
                Assert.True(EngineLoop.RunUntil(() => !Enemies.kingdomUnderAttack, 120));
                EnemyWaves saved = UnityEngine.Object.FindObjectOfType<AccessDb>().GetTable<EnemyWaves>("EnemyWaves")[0];
                Assert.Equal(1, saved.WaveNum);
                Assert.True((DateTime.Now - saved.WaveTime).TotalMinutes < 1);
                Assert.Equal(2, Game.GC.kingdomControl.DefeatedEnemies);
                // Four seconds later the victory message is shown and the alert is gone.
                g.Do("wait 4");
                string screen = KingdomHost.Host.Show();
                Assert.Contains("Enemy wave defeated!", screen);
                Assert.DoesNotContain("KingdomUnderAttackAlert", screen);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>Armour shields its wearer and adds nothing to his own blows.</summary>
        [Fact]
        public void HeavyArmourTurnsEveryBlowOfTheFightIntoAMiss()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                KingFights(g);
                Wave(g, 1);
                List<CitizenStats> all = Enemies.EnemyList.Concat(Game.GC.citizControl.CitizenList).ToList();
                // Every HP is recorded before each fighter, enemy or citizen, gets 1000 extra
                // armour. After 30 s of fighting, every HP must still match.
                Dictionary<CitizenStats, int> hp = all.ToDictionary(c => c, c => c.HP);
                all.ForEach(c => c.Armour_Bonus += 1000);
                g.Do("wait 30");
                Assert.All(all, c => Assert.Equal(hp[c], c.HP));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void AKilledEnemyMayLeaveAChestThatGivesGoldWhenTapped()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // With wave number 59, all enemies are killed at once, and after 7 s the first
                // object tagged Chest is used.
                SavedWaveNum(59);
                Wave(g, 1);
                foreach (CitizenStats enemy in Enemies.EnemyList.ToList())
                {
                    enemy.DieNow();
                }
                g.Do("wait 7");
                GameObject chest = GameObject.FindGameObjectsWithTag("Chest").First();
                // The player pans the camera over the chest.
                Game.GC.CameraContainer.transform.position = chest.transform.position + new Vector3(-30, 52, 0);
                int gold = Game.GC.kingdomControl.Gold;
                // The camera sits over the chest and the tap lands on its collider centre. The
                // gold gained must be between 1 and 9 inclusive, and 3 s later the chest is
                // inactive.
                g.Host.Tap(chest.GetComponent<Collider>().bounds.center);
                g.Do("wait 2");
                Assert.InRange(Game.GC.kingdomControl.Gold - gold, 1, 9);
                g.Do("wait 3");
                Assert.False(chest.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void EnemiesWithNobodyToFightStealGoldUntilTheCannonBlastsThem()
        {
            using (Game g = new Game())
            {
                SavedKingdom(g, db =>
                {
                    EveryoneAtWork(db);
                    EnemyWaves ew = db.GetTable<EnemyWaves>("EnemyWaves")[0];
                    ew.WaveNum = 65;
                    db.dbManagerUser.UpdateTable(ew);
                });
                // Waits up to 30 s until every citizen is Working, so the wave of number 65 finds
                // no defender.
                Assert.True(EngineLoop.RunUntil(() => Game.GC.citizControl.CitizenList.All(c => c.Working), 30));
                g.Do("call EnemyController.LoadEnemyWave");
                g.Do("wait 40");
                // After 40 s the gold is below 60 and the theft message is showing. Each thief's
                // HP is then recorded before the blast.
                Assert.True(Game.GC.kingdomControl.Gold < 60);
                Assert.Contains("Enemies are stealing your gold!", KingdomHost.Host.Show());
                Dictionary<CitizenStats, int> thieves = Enemies.EnemyList.ToDictionary(e => e, e => e.HP);

                // Hawk view, then the cannon is readied, aimed by a tap 1.5 units in z past the
                // first destination point, and fired. The run waits up to 10 s for the explosion
                // particles.
                g.Do("call SuperiorCamera.StartHawkView");
                g.Do("wait 6");
                g.Do("call Cannon.PrepareCannon true");
                g.Host.Tap(Game.GC.citizControl.DestinationArray.GetChild(0).position + new Vector3(0, 0, 1.5f));
                g.Do("call Cannon.FireCannon");
                Assert.True(EngineLoop.RunUntil(() => Camera.main.GetComponent<Cannon>().explosionParticles.activeSelf, 10));
                // The blast point is the particles' position lowered by 2 units, and enemies
                // within 4.1 units of it count as hit.
                Vector3 blast = Camera.main.GetComponent<Cannon>().explosionParticles.transform.position - Vector3.up * 2;
                g.Do("wait 1");
                List<CitizenStats> hit = thieves.Keys.Where(e => Vector3.Distance(e.transform.position, blast) <= 4.1f).ToList();
                Assert.True(hit.Count >= 60);
                // At least 60 must be hit. Each loses 30 HP, never going below 0: 45 becomes 15
                // and 20 becomes 0.
                Assert.All(hit, e => Assert.Equal(Math.Max(0, thieves[e] - 30), e.HP));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void UndeadComeThroughEveryGateAndOrcsThroughSeveralIncludingTheLast()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                SavedWaveNum(19);
                Wave(g, 1);
                Assert.Equal("UNDEAD", Enemies.enemyFaction.text);
                // Wave number 19 with seed 1 must be undead spread over four distinct gates.
                Assert.Equal(4, Enemies.EnemyList.Select(Gate).Distinct().Count());
                int undead = Enemies.EnemyList.Count;
                Wave(g, 86);
                Assert.Equal("ORCS", Enemies.enemyFaction.text);
                // The second wave's enemies follow the undead in the list, so skipping the undead
                // count leaves only the orcs. Their gates must number more than one and include
                // index 3.
                int[] orcGates = Enemies.EnemyList.Skip(undead).Select(Gate).Distinct().ToArray();
                Assert.True(orcGates.Length > 1);
                Assert.Contains(3, orcGates);
            }
        }

        [Fact]
        public void AnArrowThatHitsAnEnemyOfTheNextWaveOnItsWayCanKillIt()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // A Ranger joins, and a wave sized by number 3 loads. Every enemy takes 100
                // damage, and after 8 s a second wave loads with the same seed.
                g.Do("call CitizenController.AddSpecificCitizen Ranger");
                SavedWaveNum(3);
                Wave(g, 1);
                CitizenStats[] fallen = Enemies.EnemyList.ToArray();
                foreach (CitizenStats enemy in fallen)
                {
                    enemy.GetHit(100);
                }
                g.Do("wait 8");
                Wave(g, 1);
                CitizenStats ranger = Game.GC.citizControl.CitizenList.First(c => c.Kind == "Ranger");
                // The pool hands the fallen enemies' bodies to the next wave.
                CitizenStats bystander = Enemies.EnemyList.First(e => fallen.Contains(e));
                // At 1 HP, any arrow hit kills the bystander.
                bystander.HP = 1;
                // Up to 20 tries. Each spawns an arrow just above the bystander, owned by the
                // ranger and aimed at a different enemy. The loop ends early once the bystander
                // dies, and it must end at 0 HP and out of the enemy list.
                for (int i = 0; i < 20 && bystander.HP > 0; i++)
                {
                    ranger.combat_target = Enemies.EnemyList.First(e => e != bystander);
                    GameObject arrow = ranger.GetComponent<PoolingSystem>().InstantiateAPS("Arrow", bystander.transform.position + Vector3.up, Quaternion.identity);
                    arrow.GetComponent<Arrow>().Owner = ranger;
                    arrow.GetComponent<Arrow>().target = ranger.combat_target.gameObject;
                    g.Do("wait 0.1");
                }
                Assert.Equal(0, bystander.HP);
                Assert.DoesNotContain(bystander, Enemies.EnemyList);
            }
        }

        [Fact]
        public void AChaserThatReachedTheOldSpotGoesAfterItsTargetAgain()
        {
            // Runs twice in separate games: once with the King chasing an enemy, once with the
            // first enemy chasing.
            foreach (bool kingChases in new[] { true, false })
            {
                using (Game g = new Game())
                {
                    g.NewGame();
                    CitizenStats king = kingChases ? KingFights(g) : null;
                    Wave(g, 1);
                    CitizenStats chaser = kingChases ? king : Enemies.EnemyList[0];
                    // Waits up to 10 s for the chaser to be chasing with a target set.
                    Assert.True(EngineLoop.RunUntil(() => chaser.ChasingTarget && chaser.combat_target != null, 10));
                    // The target runs off elsewhere while the chaser reaches the spot it was sent to.
                    CitizenStats target = chaser.combat_target;
                    // The target's combat behaviour is switched off and its path cleared, so it
                    // stays 15 units in z away from the chaser's autoDestination. The chaser is
                    // placed on that spot and must be within 6 units of the target 8 s later.
                    target.combatBehavoiur.enabled = false;
                    target.GetComponent<NavMeshAgent>().ResetPath();
                    target.transform.position = chaser.autoDestination + new Vector3(0, 0, 15);
                    chaser.transform.position = chaser.autoDestination;
                    g.Do("wait 8");
                    Assert.True(Vector3.Distance(chaser.transform.position, target.transform.position) < 6, kingChases ? "the King" : "the enemy");
                }
            }
        }
    }
}
