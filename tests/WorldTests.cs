/*
 * Checks the camera, the tutorial steps, the minimap and citizen finder, and the day, night, music
 * and window handling, all through Game commands and the UIController. Seasoned gives a continued
 * game with one enemy beaten and the event manager's coroutines stopped. Near compares two vectors
 * within 0.01. Step names the first active tutorial child, or returns "none". Fingers builds one
 * input frame for Input.Queue with one touch per given phase.
 */
using System.Linq;
using KingdomHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 21 to 24: the camera, the tutorial, the minimap and finder, and the world's day, night, music and windows.</summary>
    public class WorldTests
    {
        /// <summary>A kingdom past its first days (an enemy already beaten), continued from the menu: no tutorial, and no event comes to cover the screen.</summary>
        static void Seasoned(Game g)
        {
            g.NewGame();
            // Set before Continue, so the continued kingdom starts with an enemy beaten.
            // StopAllCoroutines runs after continuing, so it halts whatever the event manager
            // started on load.
            Game.GC.kingdomControl.DefeatedEnemies = 1;
            g.Continue();
            Game.GC.EventManager.StopAllCoroutines();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        static string Step()
        {
            // The steps are the children of Tutorial_1's parent. While that parent is inactive,
            // the result is "none" whatever its children show.
            Transform tutorials = Game.GC.uIC.Tutorial_1.transform.parent;
            for (int i = 0; i < tutorials.childCount; i++)
            {
                if (tutorials.gameObject.activeSelf && tutorials.GetChild(i).gameObject.activeSelf)
                {
                    return tutorials.GetChild(i).name;
                }
            }
            return "none";
        }

        [Fact]
        public void TheCameraFollowsTravelsStaysInBoundsAndComesBackFromTheHawkView()
        {
            using (Game g = new Game())
            {
                Seasoned(g);
                Transform rig = Game.GC.CameraContainer.transform;
                CitizenStats sancho = Game.Citizen("Sancho"), king = Game.Citizen("King");
                g.Do("tap Sancho");
                g.Do("call CameraController.StartFollowCitizen");
                // The offset from the camera rig to Sancho is captured when following starts. He
                // must end within 2 units of (10, -20), with the same offset to within 0.01, so
                // the camera travelled with him.
                Vector3 offset = sancho.transform.position - rig.position;
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("tap 10 -20");
                g.Do("wait 5");
                Assert.True(Vector3.Distance(new Vector3(10, 0, -20), sancho.transform.position) < 2);
                Near(offset, sancho.transform.position - rig.position);
                g.Do("call CameraController.StartFollowCitizen");
                // GotoCitizenLocation 1 puts the rig 30 units behind the King in x, at height 52,
                // at his z, and also selects him.
                g.Do("call CameraController.GotoCitizenLocation 1");
                Near(new Vector3(king.transform.position.x - 30, 52, king.transform.position.z), rig.position);
                Assert.Same(king, Game.GC.citizControl.SelectedCitizen);
                // The rig is moved far out to (500, 52, -500), and one 0.1 s wait later it must be
                // back at (150, 52, -150).
                rig.position = new Vector3(500, 52, -500);
                g.Do("wait 0.1");
                Near(new Vector3(150, 52, -150), rig.position);

                g.Do("call CameraController.GotoCitizenLocation 1");
                // The position before the hawk view is saved. The hawk view hides the main canvas
                // and plays the Town music, and MoveNextPosition 1 shifts the rig by more than a
                // unit.
                Vector3 before = rig.position;
                g.Do("call SuperiorCamera.StartHawkView");
                g.Do("wait 5");
                Assert.False(Game.GC.MainCanvas.gameObject.activeSelf);
                Assert.Contains("music Town", Host.Show());
                Vector3 hawk = rig.position;
                g.Do("call SuperiorCamera.MoveNextPosition 1");
                g.Do("wait 2");
                Assert.True(Vector3.Distance(hawk, rig.position) > 1);
                // Back must return the rig to the saved position with a field of view of 40, the
                // HUD sections on and no menu open.
                g.Do("call SuperiorCamera.Back");
                g.Do("wait 5");
                Near(before, rig.position);
                Assert.Equal(40, Game.GC.camControl.Cam.fieldOfView);
                Assert.True(Game.GC.MainCanvas.gameObject.activeSelf && Game.GC.uIC.MainButtonSection.activeSelf && Game.GC.uIC.ResourcesSection.activeSelf);
                Assert.False(Game.GC.inputControl.GetMenusState());
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>The buttons moved the camera toward the world's origin (down to the ground) whatever the direction, ignored the saved speed, and after a move never let it turn again.</summary>
        [Fact]
        public void CameraButtonsMoveAlongTheViewAtTheSavedSpeedAndTurnOnceTheCameraStops()
        {
            using (Game g = new Game())
            {
                Seasoned(g);
                g.Do("press OptionsButton");
                // Camera speed 2, rotation speed 2 and inverted rotation are set through the
                // options panel.
                g.Do("call GameOptions.UpdateCamSpeed 2");
                g.Do("call GameOptions.UpdateCamRotSpeed 2");
                g.Do("call GameOptions.UpdateCamRotInverted");
                g.Do("press CloseOptions");
                Transform rig = Game.GC.CameraContainer.transform;
                Vector3 start = rig.position;
                g.Do("call CameraController.MoveRightLeft 1");
                g.Do("call CameraController.MoveFrontBack -1");
                // Moving right and back gives the direction right minus forward. The expected
                // distance is 0.2 × 2 × FrameStep × 4, which is 1.6 × FrameStep along each vector.
                Near(start + (rig.right - rig.forward) * 0.2f * 2 * EngineLoop.FrameStep * 4, rig.position);
                float yaw = rig.eulerAngles.y;
                g.Do("wait 1");
                // After a 1 s stop, turning by 10 at rotation speed 2 with inversion must lower
                // the yaw by 20, to two decimals.
                g.Do("call CameraController.TurnRightLeft 10");
                Assert.Equal(yaw - 20, rig.eulerAngles.y, 2);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void OneFingerPansTwoTurnAPinchZoomsDownToTheSavedZoomAndAMenuHoldsTheCamera()
        {
            using (Game g = new Game())
            {
                Seasoned(g);
                Transform rig = Game.GC.CameraContainer.transform;
                Camera cam = Game.GC.camControl.Cam;
                Vector3 start = rig.position;
                g.Do("swipe 300 0");
                // A one-finger swipe moves the rig more than 10 units and keeps its height. A
                // two-finger drag changes the yaw.
                Assert.True(Vector3.Distance(start, rig.position) > 10);
                Assert.Equal(start.y, rig.position.y, 2);
                float yaw = rig.eulerAngles.y;
                g.Do("drag 300 0");
                Assert.NotEqual(yaw, rig.eulerAngles.y, 1);
                // A pinch of 1.5 sets the field of view to 30, and a pinch of 0.5 returns it to
                // 40, the saved zoom.
                g.Do("pinch 1.5");
                Assert.Equal(30, cam.fieldOfView, 2);
                g.Do("pinch 0.5");
                Assert.Equal(40, cam.fieldOfView, 2);
                g.Do("press OptionsButton");
                Vector3 held = rig.position;
                // With the options window open, a swipe leaves the rig where it was.
                g.Do("swipe 300 0");
                Near(held, rig.position);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TheTutorialAdvancesOnGesturesAndOrdersAndItsEndGivesTheGameBack()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                UIController ui = Game.GC.uIC;
                // The first step shows with the button and resource sections hidden. A swipe leads
                // to step 2, a drag to step 3 and a pinch to step 4.
                Assert.Equal("Tutorial_1", Step());
                Assert.False(ui.MainButtonSection.activeSelf || ui.ResourcesSection.activeSelf);
                g.Do("swipe 400 0");
                g.Do("wait 2");
                Assert.Equal("Tutorial_2", Step());
                g.Do("drag 400 0");
                g.Do("wait 4");
                Assert.Equal("Tutorial_3", Step());
                g.Do("pinch 2");
                g.Do("wait 2");
                Assert.Equal("Tutorial_4", Step());
                // The gestures moved the camera; the same ones backwards bring the village into view again.
                g.Do("swipe -400 0");
                g.Do("drag -400 0");
                g.Do("pinch 0.5");
                // Buying and placing building 3 leads to step 5, and ordering Sancho to (5, -5)
                // leads to step 6.
                g.Do("call BuildingController.PurchaseNewBuilding 3");
                g.Do("wait 1");
                g.Do("call BuildingController.PlaceBuildingPrefab");
                g.Do("wait 3");
                Assert.Equal("Tutorial_5", Step());
                g.Do("tap Sancho");
                g.Do("wait 1");
                g.Do("call InputController.ChangeCitizenOrdersState");
                g.Do("wait 1");
                g.Do("tap 5 -5");
                g.Do("wait 3");
                Assert.Equal("Tutorial_6", Step());
                g.Do("tap King");
                g.Do("press ButtonOpenCitizen");
                g.Do("wait 1");
                // Setting the King to fight starts an attack at once. Step 7 must then appear
                // within 90 s, and TutorialDone ends the steps.
                g.Do("call CitizenController.ChangeSingleCitizenCombatAttitude");
                g.Do("wait 2");
                Assert.True(Game.GC.enemyControl.kingdomUnderAttack);
                Assert.True(EngineLoop.RunUntil(() => Step() == "Tutorial_7", 90));
                g.Do("press TutorialDone");
                g.Do("wait 2");
                Assert.Equal("none", Step());
                // The buttons the steps hid are back (an event may already hold the HUD as a menu).
                Assert.True(ui.MiniMapIconsBackground.activeSelf);
                foreach (Transform button in ui.MainButtonSection.transform)
                {
                    Assert.True(button.gameObject.activeSelf);
                }
                // Waves and events wait while the tutorial is active.
                Assert.False(ui.TutorialActive);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        static Input.FrameInput Fingers(float dx, params TouchPhase[] phases)
        {
            // Finger i lands at x = 600 + 100 × i + dx, y = 360: Fingers(20, Moved, Moved) places
            // them at (620, 360) and (720, 360).
            Input.FrameInput frame = new Input.FrameInput();
            for (int i = 0; i < phases.Length; i++)
            {
                frame.Touches.Add(new UnityEngine.Touch { fingerId = i, position = new Vector2(600 + 100 * i + dx, 360), phase = phases[i] });
            }
            return frame;
        }

        /// <summary>The turn step took a second finger's landing as a drag from the screen's corner.</summary>
        [Fact]
        public void TheTurnStepCountsFromWhereTheFirstFingerIsWhenTheSecondLands()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                g.Do("swipe 400 0");
                g.Do("wait 2");
                // Four frames: the first finger lands; the second lands while the first stays
                // still; both move 20 px; both lift. The step must stay at Tutorial_2.
                Input.Queue(Fingers(0, TouchPhase.Began), Fingers(0, TouchPhase.Stationary, TouchPhase.Began), Fingers(20, TouchPhase.Moved, TouchPhase.Moved), Fingers(20, TouchPhase.Ended, TouchPhase.Ended));
                g.Do("wait 4");
                Assert.Equal("Tutorial_2", Step());
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        /// <summary>A reused entry kept the listeners of its earlier citizens.</summary>
        [Fact]
        public void AReusedFinderEntryAnswersForItsOwnCitizen()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                g.Restart();
                Game.PastTheTutorial();
                // Four Soldier rows, Ids 3 to 6 and named Guard3 to Guard6, are inserted into the
                // save after the tutorial is passed, and the game is then continued.
                for (int id = 3; id < 7; id++)
                {
                    Object.FindObjectOfType<AccessDb>().InsertData(new SQL.Tablas.Playercitizens { Id = id, Name = "Guard" + id, Level = 1, Race = "Human", Kind = "Soldier", HP = 20, MaxHP = 20 });
                }
                g.Continue();
                Game.GC.EventManager.StopAllCoroutines();
                UIController ui = Game.GC.uIC;
                g.Do("press MapButton");
                g.Do("wait 1");
                g.Do("call UIController.FillCitizenLocationGrid 1");
                g.Do("wait 1");
                // Grid 1 lists the four guards in Id order, and its fourth entry finds Guard6, who
                // is then killed.
                Assert.Equal("Guard3 Guard4 Guard5 Guard6", string.Join(" ", ui.citizenLocationGrid.GetComponentsInChildren<Text>().Select(t => t.text)));
                Button[] entries = ui.citizenLocationGrid.GetComponentsInChildren<Button>();
                entries[3].Press();
                g.Do("press FindCitizenButtonObject");
                g.Do("wait 1");
                Assert.Equal("Guard6", Game.GC.citizControl.SelectedCitizen.Name);
                g.Do("call CitizenController.KillSelectedCitizen");
                g.Do("wait 6");
                g.Do("press MapButton");
                g.Do("wait 1");
                entries = ui.citizenLocationGrid.GetComponentsInChildren<Button>();
                // After the kill, the grid still has four entries. Pressing the fourth must now
                // show Guard5 on the find button, not the dead citizen.
                Assert.Equal(4, entries.Length);
                entries[3].Press();
                Assert.Equal("Guard5", ui.FindCitizenButtonObject.transform.GetChild(1).GetComponent<Text>().text);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TheMinimapOpensWithItsIconsAndTheFinderTakesTheCameraToACitizen()
        {
            using (Game g = new Game())
            {
                Seasoned(g);
                UIController ui = Game.GC.uIC;
                g.Do("press MinimapButton");
                // Icon visibility 1 and two scale steps, -0.3 then -1, must leave soldiers and
                // zoom-in showing and the host reporting scale 0.2.
                g.Do("call UIController.ChangeIconMinimapVisibility 1");
                g.Do("call UIController.ChangeMinimapScale -0.3");
                g.Do("call UIController.ChangeMinimapScale -1");
                Assert.True(ui.MinimapSoldiers.activeSelf && ui.MinimapZoomIn.activeSelf);
                Assert.Contains("minimap buildings citizens, scale 0.2", Host.Show());
                g.Do("press MapButton");
                g.Do("wait 1");
                // Grid 0 lists Sancho and grid 1 does not. Finding him from grid 0 puts the rig 30
                // units behind him in x at height 52.
                Assert.Contains("Name: Sancho", Host.Show());
                g.Do("call UIController.FillCitizenLocationGrid 1");
                g.Do("wait 1");
                Assert.DoesNotContain("Name: Sancho", Host.Show());
                g.Do("call UIController.FillCitizenLocationGrid 0");
                g.Do("wait 1");
                g.Do("press CitizenLocationPanel");
                g.Do("press FindCitizenButtonObject");
                Transform sancho = Game.Citizen("Sancho").transform;
                Near(new Vector3(sancho.position.x - 30, 52, sancho.position.z), Game.GC.CameraContainer.transform.position);
                g.Do("wait 1");
                // A second later the location info is closed, no menu is open and the minimap is
                // still shown.
                Assert.False(ui.LocationInfo.activeSelf || Game.GC.inputControl.GetMenusState());
                Assert.Contains("minimap", Host.Show());
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void NightLightsTheTavernTheSunRisesAgainMusicPlaysAndEscapeClosesAWindow()
        {
            using (Game g = new Game())
            {
                g.NewGame();
                // A new game plays the second clip of the music collection.
                Assert.Equal(Game.GC.DJ.musicColection[1], Game.GC.DJ.theSource.clip);
                Assert.Contains("music ", Host.Show());
                // 200 wood pays for building 20, which is placed. DayNight is then toggled in the
                // options.
                Game.GC.kingdomControl.Wood = 200;
                g.Do("call BuildingController.PurchaseNewBuilding 20");
                g.Do("wait 1");
                g.Do("call BuildingController.PlaceBuildingPrefab");
                g.Do("press OptionsButton");
                g.Do("press DayNight");
                g.Do("press CloseOptions");
                Transform sun = Game.GC.SunLight.transform;
                // The sun is set just above the horizon, and after 40 s the screen shows night,
                // lit lamps and a party.
                sun.rotation = Quaternion.Euler(1, -30, 0);
                g.Do("wait 40");
                string night = Host.Show();
                Assert.Contains("night, light", night);
                Assert.Contains("lamps lit, party", night);
                // Just before dawn: the sun rises on instead of stopping at the horizon.
                sun.rotation = Quaternion.Euler(-1, 150, 0);
                g.Do("wait 60");
                Assert.Contains("day, light", Host.Show());
                Assert.True(Game.GC.SunLight.intensity > 0.01f);

                // With the citizen window open, Escape must close it.
                g.Do("tap Sancho");
                g.Do("press ButtonOpenCitizen");
                Assert.True(Game.GC.uIC.CitizenInfo.activeSelf);
                g.Do("key Escape");
                Assert.False(Game.GC.uIC.CitizenInfo.activeSelf);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
    }
}
