// Stand-in for the Unity engine's scenes, resources, saved preferences, application settings and log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Imitates Unity's scene manager, resources, saved preferences, application settings and log
    /// with a single active scene: loads asked for by LoadScene or LoadSceneAsync wait until
    /// ProcessPending runs, and LoadNow replaces the active scene and calls the builder registered
    /// for it.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int handle;

        public int buildIndex
        {
            get { return handle - 1; }
        }

        public string name
        {
            get { return SceneManager.NameOf(buildIndex); }
        }

        public bool isLoaded
        {
            // True only for the active scene, since this stub holds one scene at a time; Unity
            // reports it for every loaded scene.
            get { return handle > 0 && SceneManager.GetActiveScene().handle == handle; }
        }

        public bool IsValid()
        {
            return handle > 0;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.handle == b.handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.handle != b.handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).handle == handle;
        }

        public override int GetHashCode()
        {
            return handle;
        }

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.scene.handle == h).Select(t => t.gameObject).ToArray();
        }
    }

    public static class SceneManager
    {
        class Registered
        {
            public string Name;
            public Action Builder;
        }

        static readonly Dictionary<int, Registered> scenes = new Dictionary<int, Registered>();
        static Scene active;
        static int pendingIndex = -1;
        static AsyncOperation pendingOperation;
        internal static float LoadedAt;

        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings
        {
            get { return scenes.Count; }
        }

        /// <summary>The host's registration of a scene: its build index, its name and the builder that makes its objects.</summary>
        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            scenes[buildIndex] = new Registered { Name = name, Builder = builder };
        }

        internal static string NameOf(int index)
        {
            Registered r;
            return scenes.TryGetValue(index, out r) ? r.Name : string.Empty;
        }

        internal static void ResetState()
        {
            active = default(Scene);
            pendingIndex = -1;
            pendingOperation = null;
            activeSceneChanged = null;
            sceneLoaded = null;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return active.buildIndex == buildIndex && active.handle > 0 ? active : default(Scene);
        }

        public static Scene GetSceneByName(string name)
        {
            return active.name == name && active.handle > 0 ? active : default(Scene);
        }

        static int IndexOf(string sceneName)
        {
            foreach (KeyValuePair<int, Registered> p in scenes)
            {
                if (p.Value.Name == sceneName || Path.GetFileNameWithoutExtension(p.Value.Name) == sceneName)
                {
                    return p.Key;
                }
            }
            // An unknown name throws here; Unity logs an error instead.
            throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pendingIndex = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pendingIndex = IndexOf(sceneName);
        }

        /// <summary>
        /// The mode is ignored, so Additive replaces the active scene just like Single, unlike
        /// Unity, which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadScene(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pendingOperation = new AsyncOperation(sceneBuildIndex);
            return pendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(IndexOf(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return LoadSceneAsync(sceneName);
        }

        /// <summary>Loads a scene at once: the host's start and the pending loads at the start of a frame.</summary>
        public static void LoadNow(int buildIndex)
        {
            Registered r;
            if (!scenes.TryGetValue(buildIndex, out r))
            {
                throw new ArgumentException("Scene with build index " + buildIndex + " is not registered");
            }
            Scene previous = active;
            Runtime.UnloadScene();
            active = new Scene { handle = buildIndex + 1 };
            LoadedAt = Time.time;
            int before = Runtime.ObjectCount;
            Runtime.BeginLoading();
            try
            {
                r.Builder();
            }
            finally
            {
                Runtime.EndLoading(Runtime.ObjectsSince(before));
            }
            if (activeSceneChanged != null)
            {
                activeSceneChanged(previous, active);
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(active, LoadSceneMode.Single);
            }
        }

        internal static void ProcessPending()
        {
            if (pendingOperation != null)
            {
                AsyncOperation op = pendingOperation;
                // Progress climbs 0.3 per call and stops at 0.9, so an async load activates on the
                // third call (0.3, 0.6, 0.9) if allowed and holds at 0.9 while
                // allowSceneActivation is false; Unity's progress follows the real loading work.
                op.progressValue = Mathf.Min(0.9f, op.progressValue + 0.3f);
                if (op.progressValue >= 0.9f && op.allowSceneActivation)
                {
                    pendingOperation = null;
                    LoadNow(op.buildIndex);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingIndex >= 0)
            {
                int index = pendingIndex;
                pendingIndex = -1;
                LoadNow(index);
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int buildIndex;
        internal float progressValue;
        internal bool done;

        public bool allowSceneActivation = true;

        internal AsyncOperation(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public float progress
        {
            get { return progressValue; }
        }

        public bool isDone
        {
            get { return done; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The host's registration of an asset: built once, on first load, outside any scene.</summary>
        public static void Register(string path, Func<Object> builder)
        {
            builders[path] = builder;
            loaded.Remove(path);
        }

        /// <summary>Makes a prefab's objects outside the scene: they get no lifecycle until instantiated.</summary>
        public static T BuildAsset<T>(Func<T> builder)
        {
            Runtime.AssetDepth++;
            try
            {
                return builder();
            }
            finally
            {
                Runtime.AssetDepth--;
            }
        }

        public static Object Load(string path)
        {
            Object o;
            if (loaded.TryGetValue(path, out o) && o != null)
            {
                return o;
            }
            Func<Object> b;
            if (!builders.TryGetValue(path, out b))
            {
                return null;
            }
            o = BuildAsset(b);
            loaded[path] = o;
            return o;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return builders.Keys.Where(k => k.StartsWith(prefix)).Select(k => Load(k) as T).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Does nothing here; Unity frees assets that nothing references and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = FilePath;
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0)
                            {
                                values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once; Unity keeps changes in memory until
            // Save is called or the player quits.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        Spanish = 34,
        Unknown = 42
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        LinuxPlayer = 13,
        Android = 11,
        IPhonePlayer = 8
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static string dataPath = Directory.GetCurrentDirectory();

        /// <summary>Set by the host: the save folder.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; }
        }

        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool runInBackground;

        /// <summary>
        /// This and platform, internetReachability and version below return fixed values here,
        /// where Unity reads them from the running player.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the link; Unity opens it with the system's handler.
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        /// <summary>
        /// The context object is dropped here; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// DrawLine and DrawRay draw nothing here; Unity shows them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
        public static float dpi = 160f;
    }

    public enum ShadowQuality
    {
        Disable,
        HardOnly,
        All
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows = ShadowQuality.All;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
        public static Material skybox;
        public static bool fog;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        /// <summary>
        /// The order is dropped, so it changes nothing here, unlike Unity, which runs scripts in
        /// that order.
        /// </summary>
        public DefaultExecutionOrder(int order)
        {
        }
    }
}
