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
    /// <summary>
    /// Holds the save folder and turns each text command into either a reflected method call on a
    /// live component or queued synthetic input frames. It then steps EngineLoop so the effect is
    /// processed before the next command runs.
    /// </summary>
    public class Host
    {
        readonly string saveFolder;

        public Host(string saveFolder)
        {
            // The path is resolved against the current directory once, at construction, so a later
            // change of working directory does not move the saves.
            this.saveFolder = Path.GetFullPath(saveFolder);
        }

        /// <summary>Registers the scenes and resources, loads the menu and runs its first frame.</summary>
        public void Start()
        {
            // The loop is reset and persistentDataPath is pointed at the save folder before
            // prefabs and scenes are registered and the menu is loaded. Anything that reads the
            // path while loading therefore already sees the folder. The final Frame lets the menu
            // scene run its first frame before any command arrives.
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
            // Splitting on spaces drops repeated blanks, so "  tap   Castle " gives ["tap",
            // "Castle"]. A blank line or a word starting with # counts as a script comment and
            // returns true with no echo and no frame.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line.Trim());
            // An exception from any command, such as a missing argument, an unparsable number or
            // an unknown KeyCode, is printed instead of ending the run, so a script keeps going.
            try
            {
                switch (words[0])
                {
                    case "call":
                        // words[1] is "Component.Method" and the remaining words are its
                        // arguments. One frame follows so that whatever the call started gets
                        // processed.
                        Call(words[1], words.Skip(2).ToArray());
                        EngineLoop.Frame();
                        break;
                    case "tap":
                        // Exactly two arguments are read as world x and z at height 0; anything
                        // else is joined into a name. A name of exactly two words is therefore
                        // parsed as numbers.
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
                            // The collider is tapped rather than the transform, because a
                            // building's origin sits on the ground at its base. Unhidden picks a
                            // point on the collider that the camera can actually see.
                            Collider col = target.GetComponentInChildren<Collider>();
                            Tap(col != null ? Unhidden(col) : target.transform.position);
                        }
                        break;
                    case "key":
                        // The KeyCode name is matched ignoring case, so "key escape" gives
                        // KeyCode.Escape.
                        Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "press":
                        Press(string.Join(" ", words.Skip(1)));
                        break;
                    case "swipe":
                        // A swipe moves one finger. A drag moves two fingers with spread 1, which
                        // keeps their gap unchanged. A pinch keeps two fingers in place and scales
                        // their gap by the factor.
                        Gesture(1, new Vector2(Number(words[1]), Number(words[2])), 1);
                        break;
                    case "drag":
                        Gesture(2, new Vector2(Number(words[1]), Number(words[2])), 1);
                        break;
                    case "pinch":
                        Gesture(2, Vector2.zero, Number(words[1]));
                        break;
                    case "wait":
                        EngineLoop.Run(Number(words[1]));
                        break;
                    // The game sees a pause and then a resume, each followed by its own frame so
                    // that both states are handled.
                    case "pause":
                        EngineLoop.Pause(true);
                        EngineLoop.Frame();
                        EngineLoop.Pause(false);
                        EngineLoop.Frame();
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    case "quit":
                        Quit();
                        return false;
                    default:
                        Console.WriteLine("commands: call <Component>.<Method> [args], tap <name> | tap <x> <z>, key <KeyCode>, press <button or toggle>, swipe|drag <dx> <dy>, pinch <factor>, wait <seconds>, pause, show, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                // A method invoked through reflection throws TargetInvocationException around its
                // own exception, so the inner one is unwrapped to show the game's message.
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            // This check runs after every command, even one that failed, so a quit requested by
            // the game ends the host through Quit.
            if (EngineLoop.QuitRequested)
            {
                Quit();
                return false;
            }
            return true;
        }

        static float Number(string s)
        {
            // Invariant culture makes "0.5" read as one half whatever the machine's locale is.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>What a button wired to that handler does: the method runs on the scene's component.</summary>
        public object Call(string target, params string[] args)
        {
            // The split is at the last dot, so "KingdomController.Save" gives the type
            // KingdomController and the method Save. A target with no dot makes Substring throw,
            // which is reported as an error.
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // Only the short class name is compared. With several matching components, the first
            // in FindObjectsOfType order is used.
            Component component = Live().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
            if (component == null)
            {
                throw new ArgumentException("no " + typeName + " in the scene");
            }
            // Overloads are told apart only by parameter count, and the first method with the
            // right name and count wins. Non-public methods are included, so private handlers can
            // be called too.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new ArgumentException(typeName + " has no " + methodName + " taking " + args.Length + " argument(s)");
            }
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result = method.Invoke(component, values);
            // Invoking an iterator method only creates the enumerator. It has to be started as a
            // coroutine on its component for its body to run.
            if (result is IEnumerator && component is MonoBehaviour)
            {
                ((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
            }
            return result;
        }

        static object Convert(string value, Type type)
        {
            // Enums parse by name or number ignoring case, strings pass through unchanged, and
            // other types use ChangeType, so "3" becomes an int 3 and "true" becomes a bool.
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
            // FindObjectsOfType returns only active objects, so every lookup in this class ignores
            // anything switched off.
            return UnityEngine.Object.FindObjectsOfType<GameObject>();
        }

        /// <summary>The active object with that name, or its clone (one with a collider first), or whose name starts with it.</summary>
        public static GameObject Find(string name)
        {
            // The lookup tries four things in order: an exact object name, then a citizen's
            // displayed Name, then a "(Clone)" of the name, then any object whose name starts with
            // it, ignoring case.
            GameObject[] all = Live().ToArray();
            CitizenStats citizen = Citizens().FirstOrDefault(c => c.Name == name);
            // Among clones, OrderBy puts false before true, so a clone with a collider somewhere
            // in it is preferred over one without.
            return all.FirstOrDefault(g => g.name == name) ?? (citizen != null ? citizen.gameObject : null)
                ?? all.Where(g => g.name == name + "(Clone)").OrderBy(g => g.GetComponentInChildren<Collider>() == null).FirstOrDefault()
                ?? all.FirstOrDefault(g => g.name.StartsWith(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Where a finger taps the collider: its centre, or else the first of its top and sides that nothing hides from the camera.</summary>
        static Vector3 Unhidden(Collider col)
        {
            Bounds b = col.bounds;
            // Candidate points are moved to 80% of the extents so they stay inside the bounds
            // rather than on the edges, where a ray could graze past this collider. The sideways
            // offset follows the camera's right axis.
            Vector3 right = Camera.main.transform.right * b.extents.x * 0.8f;
            foreach (Vector3 p in new[] { b.center, b.center + Vector3.up * b.extents.y * 0.8f, b.center + right, b.center - right })
            {
                RaycastHit hit;
                // A point is accepted only when the ray through its screen position hits this
                // collider first, meaning nothing stands in front of it.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(p)), out hit) && hit.collider == col)
                {
                    return p;
                }
            }
            // If every candidate is hidden, the centre is used anyway, and the tap then lands on
            // whatever covers it.
            return b.center;
        }

        /// <summary>A one-finger tap at the screen point where the main camera sees that world point.</summary>
        public void Tap(Vector3 world)
        {
            Camera cam = Camera.main;
            Vector3 screen = cam.WorldToScreenPoint(world);
            // A screen z of zero or less means the point is behind the camera. The x and y values
            // must fall within the screen.
            if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height)
            {
                Console.WriteLine("that point is off screen");
                return;
            }
            TapScreen(new Vector2(screen.x, screen.y));
        }

        public void TapScreen(Vector2 screen)
        {
            // Each input is filled as both mouse and touch, so code that reads either one sees the
            // tap. The down input and the up input each get one frame.
            Input.FrameInput down = new Input.FrameInput { MousePosition = screen, MouseDown = true };
            down.Touches.Add(new UnityEngine.Touch { position = screen, phase = TouchPhase.Began, tapCount = 1 });
            Input.FrameInput up = new Input.FrameInput { MousePosition = screen, MouseUp = true };
            up.Touches.Add(new UnityEngine.Touch { position = screen, phase = TouchPhase.Ended, tapCount = 1 });
            Input.Queue(down, up);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        /// <summary>A finger on a shown button (pressed) or toggle (switched).</summary>
        public void Press(string name)
        {
            GameObject target = Find(name);
            // A Button is checked before a Toggle. A frame runs even when nothing matched.
            if (target != null && target.GetComponent<Button>() != null)
            {
                target.GetComponent<Button>().Press();
            }
            else if (target != null && target.GetComponent<Toggle>() != null)
            {
                target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
            }
            else
            {
                Console.WriteLine("no button or toggle named " + name + " is shown");
            }
            EngineLoop.Frame();
        }

        /// <summary>Fingers laid on the middle of the screen, moved together by move pixels while their gap grows by spread, then lifted.</summary>
        public void Gesture(int fingers, Vector2 move, float spread)
        {
            // The fingers start at the centre of the screen, a tenth of the screen width to either
            // side. On a 1920-wide screen that puts them at centre ±192 px.
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f), gap = new Vector2(Screen.width / 10f, 0);
            const int steps = 5;
            // There are steps+2 inputs. At s=0 the fingers begin, at s=1 to 5 they move with k
            // from 0.2 to 1, and at s=6 they end with k clamped to 1. For "pinch 2" the gap scales
            // 1.2, 1.4 … 2, so the fingers end ±384 px apart on a 1920 screen.
            for (int s = 0; s <= steps + 1; s++)
            {
                float k = Mathf.Min(s, steps) / (float)steps;
                Input.FrameInput frame = new Input.FrameInput { MousePosition = centre + move * k, MouseDown = s == 0, MouseHeld = s > 0 && s <= steps, MouseUp = s > steps };
                for (int f = 0; f < fingers; f++)
                {
                    // A single finger gets no offset. With two fingers, finger 0 goes left and
                    // finger 1 goes right.
                    Vector2 offset = fingers == 1 ? Vector2.zero : (f == 0 ? -gap : gap) * Mathf.Lerp(1, spread, k);
                    TouchPhase phase = s == 0 ? TouchPhase.Began : s > steps ? TouchPhase.Ended : TouchPhase.Moved;
                    frame.Touches.Add(new UnityEngine.Touch { fingerId = f, position = centre + move * k + offset, phase = phase, tapCount = 1 });
                }
                Input.Queue(frame);
            }
            // Every input is queued first, and then one frame runs per queued input.
            for (int s = 0; s <= steps + 1; s++)
            {
                EngineLoop.Frame();
            }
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

        /// <summary>The screen: every shown text, bar amount and filled icon of the UI, under the panel that holds it.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                // Only the canvas's direct children count as panels. Each one collects the texts,
                // bars and icons found anywhere beneath it.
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
                    foreach (InfoBar bar in panel.GetComponentsInChildren<InfoBar>())
                    {
                        // A bar is shown as CurrentAmount times Maxbar, rounded: 0.755 and 200
                        // give 151.
                        lines.Add("  " + bar.name + ": " + Mathf.RoundToInt(bar.CurrentAmount * bar.Maxbar));
                    }
                    // Only filled images that are enabled and not fully transparent are listed,
                    // and their fill is shown as a percentage: 0.333 gives 33%.
                    foreach (Image icon in panel.GetComponentsInChildren<Image>().Where(i => i.type == Image.Type.Filled && i.enabled && i.color.a > 0))
                    {
                        lines.Add("  " + icon.name + ": " + (icon.sprite != null ? icon.sprite.name + " " : "") + Mathf.RoundToInt(icon.fillAmount * 100) + "%");
                    }
                    // An inactive panel is never printed. An active panel with nothing to list
                    // appears only if Panels.Announced names it.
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
            KingdomController kingdom = UnityEngine.Object.FindObjectOfType<KingdomController>();
            // The resource line is printed only when the controller exists and its k is set.
            if (kingdom != null && kingdom.k != null)
            {
                sb.AppendLine(string.Format("kingdom: Housing {0}, Food {1}, Wood {2}, Stone {3}, Iron {4}, Gold {5}, citizens {6}", kingdom.Housing, kingdom.Food, kingdom.Wood, kingdom.Stone, kingdom.Iron, kingdom.Gold, kingdom.NCitizens));
            }
            foreach (CitizenStats c in Citizens())
            {
                sb.AppendLine((c.isEnemy ? "enemy " : "citizen ") + c.Name + " (" + c.gameObject.name.Replace("(Clone)", "") + ", HP " + c.HP + ") at " + Place(c.transform));
            }
            foreach (BuildingStats b in UnityEngine.Object.FindObjectsOfType<BuildingStats>().Where(b => b.CompareTag("Building")))
            {
                TavernLights tavern = b.GetComponent<TavernLights>();
                // Lamps are reported only when they are lit, and a party only alongside lit lamps.
                string lit = tavern != null && tavern.Lamps.activeSelf ? ", lamps lit" + (tavern.PartyPeople.activeSelf ? ", party" : "") : "";
                sb.AppendLine("building " + b.gameObject.name.Replace("(Clone)", "") + " " + b.Id + " at " + Place(b.transform) + lit);
            }
            foreach (string tag in new[] { "Chest", "Mount", "Effect" })
            {
                foreach (GameObject thing in GameObject.FindGameObjectsWithTag(tag))
                {
                    sb.AppendLine(tag.ToLower() + " " + thing.name.Replace("(Clone)", "") + " at " + Place(thing.transform));
                }
            }
            foreach (SunMoon sun in UnityEngine.Object.FindObjectsOfType<SunMoon>())
            {
                Light light = sun.GetComponent<Light>();
                // Night is reported when the light points upward, meaning its forward y is zero or
                // above. Otherwise it is day.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}, light {1:F2}", light.transform.forward.y < 0 ? "day" : "night", light.intensity));
            }
            // Only sources that are playing right now are listed.
            foreach (SoundController dj in UnityEngine.Object.FindObjectsOfType<SoundController>().Where(d => d.theSource.isPlaying))
            {
                sb.AppendLine("music " + dj.theSource.clip.name);
            }
            foreach (MinimapDisplay map in UnityEngine.Object.FindObjectsOfType<MinimapDisplay>())
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "minimap{0}{1}{2}, scale {3:F1}", map.ShowBuildings ? " buildings" : "", map.ShowCitizenCombat ? " soldiers" : "", map.ShowCitizenPasive ? " citizens" : "", map.Distance_Scale));
            }
            Camera cam = Camera.main;
            if (cam != null)
            {
                // The height is the camera's y, the facing is its yaw in degrees, and the view is
                // its field of view.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera at {0}, height {1:F0}, facing {2:F0}, view {3:F0}", Place(cam.transform), cam.transform.position.y, cam.transform.eulerAngles.y, cam.fieldOfView));
            }
            return sb.ToString();
        }

        /// <summary>The people walking in the world, as the player sees them: not the controllers' recruit records.</summary>
        public static IEnumerable<CitizenStats> Citizens()
        {
            // The tag filter leaves out CitizenStats on objects not tagged "Citizen".
            return UnityEngine.Object.FindObjectsOfType<CitizenStats>().Where(c => c.CompareTag("Citizen"));
        }

        static string Place(Transform t)
        {
            // Only ground x and z are shown, rounded to whole units: (12.6, -3.2) prints as "(13,
            // -3)".
            return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", t.position.x, t.position.z);
        }
    }
}
