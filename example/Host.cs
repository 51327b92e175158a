// The host: does the engine's part of running the game (scenes, prefabs, the loop) and turns typed commands into the player's hand and eyes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace KingdomHost
{
    public class Host
    {
        readonly string saveFolder;

        public Host(string saveFolder)
        {
            this.saveFolder = Path.GetFullPath(saveFolder);
        }

        /// <summary>Registers the scenes and resources, loads the menu and runs its first frame.</summary>
        public void Start()
        {
            EngineLoop.Reset();
            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = saveFolder;
            Prefabs.Register();
            SceneManager.RegisterScene(0, "Menu", MenuScene.Build);
            SceneManager.RegisterScene(1, "MainScene", MainScene.Build);
            SceneManager.LoadNow(0);
            EngineLoop.Frame();
        }

        /// <summary>Ends as the app would: OnApplicationQuit, then everything is torn down.</summary>
        public void Quit()
        {
            EngineLoop.Quit();
        }

        /// <summary>Runs one command; false once the game has ended.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0])
                {
                    case "call":
                        Call(words[1], words.Skip(2).ToArray());
                        EngineLoop.Frame();
                        break;
                    case "tap":
                        if (words.Length == 3)
                        {
                            Tap(new Vector3(Number(words[1]), 0, Number(words[2])));
                        }
                        else
                        {
                            GameObject target = Find(string.Join(" ", words.Skip(1)));
                            if (target == null)
                            {
                                Console.WriteLine("nothing named " + string.Join(" ", words.Skip(1)) + " is in sight");
                                break;
                            }
                            Collider col = target.GetComponentInChildren<Collider>();
                            Tap(col != null ? col.bounds.center : target.transform.position);
                        }
                        break;
                    case "key":
                        Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "wait":
                        EngineLoop.Run(Number(words[1]));
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    case "quit":
                        Quit();
                        return false;
                    default:
                        Console.WriteLine("commands: call <Component>.<Method> [args], tap <name> | tap <x> <z>, key <KeyCode>, wait <seconds>, show, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            if (EngineLoop.QuitRequested)
            {
                Quit();
                return false;
            }
            return true;
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>What a button wired to that handler does: the method runs on the scene's component.</summary>
        public object Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            Component component = Live().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
            if (component == null)
            {
                throw new ArgumentException("no " + typeName + " in the scene");
            }
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new ArgumentException(typeName + " has no " + methodName + " taking " + args.Length + " argument(s)");
            }
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result = method.Invoke(component, values);
            if (result is IEnumerator && component is MonoBehaviour)
            {
                ((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
            }
            return result;
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(string))
            {
                return value;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static IEnumerable<GameObject> Live()
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>();
        }

        /// <summary>The active object with that name, or whose name starts with it (clones end in "(Clone)").</summary>
        public static GameObject Find(string name)
        {
            GameObject[] all = Live().ToArray();
            CitizenStats citizen = Citizens().FirstOrDefault(c => c.Name == name);
            return all.FirstOrDefault(g => g.name == name) ?? (citizen != null ? citizen.gameObject : null)
                ?? all.FirstOrDefault(g => g.name.StartsWith(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A one-finger tap at the screen point where the main camera sees that world point.</summary>
        public void Tap(Vector3 world)
        {
            Camera cam = Camera.main;
            Vector3 screen = cam.WorldToScreenPoint(world);
            if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height)
            {
                Console.WriteLine("that point is off screen");
                return;
            }
            TapScreen(new Vector2(screen.x, screen.y));
        }

        public void TapScreen(Vector2 screen)
        {
            Input.FrameInput down = new Input.FrameInput { MousePosition = screen, MouseDown = true };
            down.Touches.Add(new UnityEngine.Touch { position = screen, phase = TouchPhase.Began, tapCount = 1 });
            Input.FrameInput up = new Input.FrameInput { MousePosition = screen, MouseUp = true };
            up.Touches.Add(new UnityEngine.Touch { position = screen, phase = TouchPhase.Ended, tapCount = 1 });
            Input.Queue(down, up);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        public void Key(KeyCode key)
        {
            Input.FrameInput down = new Input.FrameInput();
            down.KeysDown.Add(key);
            Input.FrameInput up = new Input.FrameInput();
            up.KeysUp.Add(key);
            Input.Queue(down, up);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        /// <summary>The screen: every shown text of the UI, under the panel that holds it.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                foreach (Transform panel in canvas.transform)
                {
                    List<string> lines = new List<string>();
                    foreach (Text t in panel.GetComponentsInChildren<Text>())
                    {
                        if (t.enabled && !string.IsNullOrEmpty(t.text))
                        {
                            lines.Add("  " + t.name + ": " + t.text.Replace("\n", " "));
                        }
                    }
                    if (panel.gameObject.activeInHierarchy && (lines.Count > 0 || Panels.Announced(panel.name)))
                    {
                        sb.AppendLine("[" + panel.name + "]");
                        foreach (string l in lines)
                        {
                            sb.AppendLine(l);
                        }
                    }
                }
            }
            foreach (CitizenStats c in Citizens())
            {
                sb.AppendLine((c.isEnemy ? "enemy " : "citizen ") + c.Name + " (" + c.gameObject.name.Replace("(Clone)", "") + ", HP " + c.HP + ") at " + Place(c.transform));
            }
            foreach (BuildingStats b in UnityEngine.Object.FindObjectsOfType<BuildingStats>().Where(b => b.CompareTag("Building")))
            {
                sb.AppendLine("building " + b.gameObject.name.Replace("(Clone)", "") + " " + b.Id + " at " + Place(b.transform));
            }
            foreach (GameObject chest in GameObject.FindGameObjectsWithTag("Chest"))
            {
                sb.AppendLine("chest " + chest.name.Replace("(Clone)", "") + " at " + Place(chest.transform));
            }
            return sb.ToString();
        }

        /// <summary>The people walking in the world, as the player sees them: not the controllers' recruit records.</summary>
        public static IEnumerable<CitizenStats> Citizens()
        {
            return UnityEngine.Object.FindObjectsOfType<CitizenStats>().Where(c => c.CompareTag("Citizen"));
        }

        static string Place(Transform t)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", t.position.x, t.position.z);
        }
    }
}
