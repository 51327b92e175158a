/*
 * Checks the options menu in a running game. Each option is applied at once, written to the
 * PlayerOptions row and restored after a restart. Difficulty sets the wave, eating and resource
 * intervals, and Pacific clears the enemies and stops the waves. Switching language redraws the
 * texts without resetting other options. Settings are read back from the row, the interface
 * controls and the controllers they drive.
 */
using System.Linq;
using KingdomHost;
using SQL.Tablas;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 18, 19 and 20: options, difficulty and language, changed in the options menu.</summary>
    public class OptionsTests
    {
        static PlayerOptions Row()
        {
            // Reads the first PlayerOptions row through the AccessDb found in the active scene.
            return Object.FindObjectOfType<AccessDb>().GetTable<PlayerOptions>("PlayerOptions")[0];
        }

        static string[] SearchOptions()
        {
            // Lists the texts of the first Dropdown under LocationInfo, used to see the search
            // options in the current language.
            return Game.GC.uIC.LocationInfo.GetComponentInChildren<Dropdown>().options.Select(o => o.text).ToArray();
        }

        [Fact]
        public void OptionsAreAppliedSavedAndShownAgainAfterARestart()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                // Shadows start on, with full shadow quality.
                Assert.True(Game.GC.uIC.Shadows.isOn);
                Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
                g.Do("press OptionsButton");
                g.Do("press DayNight");
                g.Do("press MuteSound");
                // Each press toggles its option: day and night and mute go on, and shadows go off.
                g.Do("press Shadows");
                g.Do("call GameOptions.UpdateCamSpeed 2");
                g.Do("call GameOptions.UpdateCamRotSpeed 1.5");
                g.Do("call GameOptions.UpdateCamZoom 40");
                // Turning the inversion on is saved as -1.
                g.Do("call GameOptions.UpdateCamRotInverted");
                Assert.True(Game.GC.Day.DayNightOn);
                Assert.False(Game.GC.audio1.enabled);
                Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
                // The zoom value 40 becomes the camera's minimum zoom.
                Assert.Equal(40, Game.GC.camControl.Cam.GetComponent<BitBenderGames.MobileTouchCamera>().CamZoomMin);
                g.Restart();
                // A new game after the restart does not reset the options row, so everything set
                // above must come back.
                g.NewGame();
                PlayerOptions row = Row();
                // The row stores a rotation speed of 1.5 and a camera speed of 2; the interface
                // shows these on CamTurnSpeed and CamSpeed.
                Assert.Equal((true, true, -1, 1.5f, 2f, 40f), (row.DayNight, row.MuteSound, row.CameraRotationInversion, row.CameraRotationSpeed, row.CameraSpeed, row.CameraZoom));
                UIController ui = Game.GC.uIC;
                Assert.Equal((true, true, false, 2f, 1.5f, 40f), (ui.DayNight.isOn, ui.MuteSound.isOn, ui.Shadows.isOn, ui.CamSpeed.value, ui.CamTurnSpeed.value, ui.CamZoom.value));
                Assert.Equal((true, false, 2f, 1.5f), (Game.GC.Day.DayNightOn, Game.GC.audio1.enabled, Game.GC.camControl.MoveSpeed, Game.GC.camControl.TurnSpeed));
                Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void HardShortensTheIntervalsAndPacificEndsTheWaveAndTheWaves()
        {
            using (Game g = new Game())
            {
                Game.PastTheTutorial();
                g.NewGame();
                GameController gc = Game.GC;
                g.Do("press OptionsButton");
                g.Do("press DIF_HARD");
                // A change between playable modes asks for confirmation without the Pacific
                // warning.
                Assert.True(gc.uIC.Change_Dificulty_Confirm_Pannel.activeSelf);
                Assert.False(gc.uIC.DifficultyPasiveChangeWarning.activeSelf);
                g.Do("press DifficultyYes");
                // Hard means waves every 3 minutes, eating every 30 and resources every 90, while
                // Normal gives 5, 60 and 60.
                Assert.Equal((3, 30f, 90f), (gc.enemyControl.autowaveInterval_minutes, gc.citizControl.EatInterval, gc.buildingControl.ResourcesAcumulationInterval));
                Assert.Equal("HARD", Row().Difficulty);
                g.Do("press DIF_NORMAL");
                g.Do("press DifficultyYes");
                Assert.Equal((5, 60f, 60f), (gc.enemyControl.autowaveInterval_minutes, gc.citizControl.EatInterval, gc.buildingControl.ResourcesAcumulationInterval));
                // Going back to Hard shows the values are set from the mode itself, not shifted
                // from the current ones.
                g.Do("press DIF_HARD");
                g.Do("press DifficultyYes");
                Assert.Equal((3, 30f, 90f), (gc.enemyControl.autowaveInterval_minutes, gc.citizControl.EatInterval, gc.buildingControl.ResourcesAcumulationInterval));
                // Two waves are loaded directly, so there are enemies for Pacific to remove.
                g.Do("call EnemyController.LoadEnemyWave");
                g.Do("call EnemyController.LoadEnemyWave");
                g.Do("wait 2");
                Assert.True(gc.enemyControl.EnemyList.Count >= 2);
                g.Do("press DIF_PACIFIC");
                // Choosing Pacific shows its own warning.
                Assert.True(gc.uIC.DifficultyPasiveChangeWarning.activeSelf);
                g.Do("press DifficultyYes");
                // Confirming Pacific removes every enemy and ends the attack.
                Assert.Empty(gc.enemyControl.EnemyList);
                Assert.False(gc.enemyControl.kingdomUnderAttack);
                Assert.Equal("PACIFIC", Row().Difficulty);
                g.Do("press DIF_NORMAL");
                // Pacific cannot be left: Normal opens no confirmation, and the player is told.
                Assert.False(gc.uIC.Change_Dificulty_Confirm_Pannel.activeSelf);
                Assert.Contains("Pacific mode cannot be changed", Host.Show());
                g.Do("press CloseOptions");
                // A long wait after closing the menu must bring no enemy and no attack alert.
                g.Do("wait 600");
                Assert.DoesNotContain(Host.Citizens(), c => c.isEnemy);
                Assert.False(gc.enemyControl.KingdomUnderAttackAlert.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TheLanguageSwitchesTheTextsBothWaysWithoutUndoingTheOptions()
        {
            using (Game g = new Game())
            {
                // The language is switched on the menu, before any game starts.
                g.Do("press SpanishToggle");
                Assert.Contains("Nueva partida", Host.Show());
                DataManager menu = Object.FindObjectOfType<DataManager>();
                Game.PastTheTutorial();
                // Seeds Unity's random generator so the loading tip drawn is repeatable; the
                // assert only needs it to be one of the 21 Spanish tips.
                Random.InitState(1);
                // SetNewGameWarning is called directly and goes on to load the main scene, as the
                // wait below expects.
                g.Do("call DataManager.SetNewGameWarning");
                Assert.Contains(GameObject.Find("LoadingTip").GetComponent<Text>().text, Enumerable.Range(1, 21).Select(i => menu.GetText("LOADING_TIPS_" + i).Spanish));
                Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 30));
                EngineLoop.Run(10);
                g.Do("press OptionsButton");
                // LocationInfo is activated because GetComponentInChildren skips inactive objects
                // by default and would not find the dropdown.
                Game.GC.uIC.LocationInfo.SetActive(true);
                g.Do("wait 1");
                Assert.Contains("OptionsTitle: Opciones", Host.Show());
                Assert.Equal(new[] { "Ciudadanos", "Militar" }, SearchOptions());
                // DayNight is set in Spanish and MuteSound in English, so the row must keep
                // options set both before and after the switch.
                g.Do("press DayNight");
                g.Do("press EnglishToogle");
                g.Do("wait 1");
                g.Do("press MuteSound");
                Assert.Contains("OptionsTitle: Options", Host.Show());
                Assert.Equal(new[] { "Citizens", "Military" }, SearchOptions());
                Assert.Equal((true, true, "English"), (Row().DayNight, Row().MuteSound, Row().Language));
                g.Do("press SpanishToogle");
                g.Do("wait 1");
                // Switching back to Spanish keeps both options and saves the language.
                Assert.Equal((true, true, "Spanish"), (Row().DayNight, Row().MuteSound, Row().Language));
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
