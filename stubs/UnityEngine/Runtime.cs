// Stand-in for the Unity engine's player loop: object registry, lifecycle messages, coroutines, Invoke, clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's entry to the engine: runs frames on the simulated clock.</summary>
    public static class EngineLoop
    {
        /// <summary>Seconds of game time one frame lasts.</summary>
        public static float FrameStep = 0.05f;

        /// <summary>Exceptions thrown by game code during frames; they are logged and the loop goes on, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Frame()
        {
            Runtime.Frame();
        }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - FrameStep * 0.5f;
            do
            {
                Runtime.Frame();
            }
            while (Time.realtimeSinceStartup < end);
        }

        /// <summary>Runs frames until the condition holds or the time runs out; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.realtimeSinceStartup + maxSeconds;
            while (!condition())
            {
                if (Time.realtimeSinceStartup >= end)
                {
                    return false;
                }
                Runtime.Frame();
            }
            return true;
        }

        /// <summary>Ends the application as Unity does: OnApplicationQuit on every live behaviour, then the scene is torn down.</summary>
        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit", null);
            Runtime.DestroyAll();
        }

        public static void Pause(bool paused)
        {
            Runtime.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Destroys every object and resets the clock, input and scenes' state: a fresh start of the application.</summary>
        public static void Reset()
        {
            Runtime.DestroyAll();
            Runtime.ResetState();
            Time.Reset();
            Input.Clear();
            SceneManager.ResetState();
            QuitRequested = false;
            Exceptions.Clear();
        }
    }

    internal static class Runtime
    {
        internal class PendingInvoke
        {
            public string Method;
            public float Due;
            public float Rate;
        }

        class PendingDestroy
        {
            public Object Target;
            public float Due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static int AssetDepth;
        internal static int LoadingDepth;
        static readonly List<GameObject> loadedDuringBuild = new List<GameObject>();

        internal static void ResetState()
        {
            objects.Clear();
            destroys.Clear();
            fixedAccumulator = 0;
            AssetDepth = 0;
            LoadingDepth = 0;
            loadedDuringBuild.Clear();
        }

        internal static void Register(GameObject go)
        {
            if (AssetDepth > 0)
            {
                go.isAsset = true;
                return;
            }
            go.sceneValue = SceneManager.GetActiveScene();
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed).ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                return SceneObjects().Where(g => g.activeInHierarchy).Cast<Object>();
            }
            return SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabledValue)))
                .Cast<Object>();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length)
                    .FirstOrDefault();
                if (m != null)
                {
                    break;
                }
            }
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a method by name, as messages, Invoke and StartCoroutine(string) do; exceptions are logged.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            if (Method(mb.GetType(), name) == null)
            {
                return false;
            }
            object result = Call(mb, name, arg);
            if (result is IEnumerator)
            {
                StartCoroutine(mb, (IEnumerator)result, null);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            EngineLoop.Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabledValue)
                    {
                        Send(mb, message, arg);
                    }
                }
            }
        }

        // Lifecycle

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.isAsset || LoadingDepth > 0 || !go.activeInHierarchy)
            {
                return;
            }
            Awaken(c);
        }

        /// <summary>Awake, then OnEnable when enabled: what a component gets when it first becomes active.</summary>
        static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabledValue && !mb.enableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Send(mb, "OnDisable", null);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset || LoadingDepth > 0)
            {
                return;
            }
            List<GameObject> tree = go.Walk(true).ToList();
            if (nowActive)
            {
                foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToArray())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Awaken(c);
                    }
                }
            }
            else
            {
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            Disable(mb);
                            foreach (Coroutine co in mb.coroutines.ToArray())
                            {
                                co.Stop();
                            }
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject == null || b.gameObject.isAsset || LoadingDepth > 0 || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabledValue)
            {
                Awaken(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        /// <summary>Scene building: objects made inside get Awake and OnEnable together when it ends, as a loaded scene does.</summary>
        internal static void BeginLoading()
        {
            LoadingDepth++;
        }

        internal static void EndLoading(IEnumerable<GameObject> built)
        {
            LoadingDepth--;
            if (LoadingDepth > 0)
            {
                return;
            }
            foreach (GameObject g in built.Where(x => !x.destroyed && x.activeInHierarchy).ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    Awaken(c);
                }
            }
        }

        internal static List<GameObject> ObjectsSince(int count)
        {
            return objects.Skip(count).ToList();
        }

        internal static int ObjectCount
        {
            get { return objects.Count; }
        }

        // Destruction

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { Target = obj, Due = Time.time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (GameObject g in go.Walk(true).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                }
                if (go.transform.parentValue != null)
                {
                    go.transform.parentValue.children.Remove(go.transform);
                }
                foreach (GameObject g in go.Walk(true).ToArray())
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform returns here without logging anything; Unity instead logs
                // an error and refuses to destroy a Transform.
                if (comp is Transform)
                {
                    return;
                }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                Disable(mb);
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    co.Stop();
                }
                mb.invokes.Clear();
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy", null);
                }
            }
            c.destroyed = true;
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parentValue == null).ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
        }

        /// <summary>A single scene load: every object not kept with DontDestroyOnLoad goes.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parentValue == null && !g.keepOnLoad).ToArray())
            {
                DestroyNow(go);
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            Coroutine co = new Coroutine(mb, routine, methodName);
            if (mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.Finished = true;
                return co;
            }
            mb.coroutines.Add(co);
            co.Step();
            return co;
        }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (GameObject go in SceneObjects().ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.coroutines.Count == 0)
                    {
                        continue;
                    }
                    foreach (Coroutine co in mb.coroutines.ToArray())
                    {
                        if (!co.Finished && co.Ready(phase))
                        {
                            co.Step();
                        }
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.invokes.Count == 0)
                    {
                        continue;
                    }
                    foreach (PendingInvoke inv in mb.invokes.ToArray())
                    {
                        if (inv.Due > Time.time || mb.destroyed)
                        {
                            continue;
                        }
                        if (inv.Rate > 0)
                        {
                            inv.Due += inv.Rate;
                        }
                        else
                        {
                            mb.invokes.Remove(inv);
                        }
                        Send(mb, inv.Method, null);
                    }
                }
            }
        }

        // The frame

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in SceneObjects().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabledValue && mb.awoken && go.activeInHierarchy)
                    {
                        yield return mb;
                    }
                }
            }
        }

        static void EngineComponents(bool fixedStep)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (c is MonoBehaviour || c.destroyed || (b != null && !b.enabledValue))
                    {
                        continue;
                    }
                    try
                    {
                        if (fixedStep)
                        {
                            c.EngineFixedUpdate();
                        }
                        else
                        {
                            c.EngineUpdate();
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
        }

        internal static void Frame()
        {
            ProcessDestroys();
            Time.Advance(EngineLoop.FrameStep);
            SceneManager.ProcessPending();
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => !m.started).ToArray())
            {
                if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start", null);
                }
            }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started).ToArray())
                {
                    if (mb.isActiveAndEnabled)
                    {
                        Send(mb, "FixedUpdate", null);
                    }
                }
                EngineComponents(true);
                Physics.Step(Time.fixedDeltaTime);
                StepCoroutines(Coroutine.Phase.FixedUpdate);
            }
            Input.BeginFrame();
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started).ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, "Update", null);
                }
            }
            RunInvokes();
            StepCoroutines(Coroutine.Phase.Update);
            EngineComponents(false);
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started).ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, "LateUpdate", null);
                }
            }
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
        }

        static void ProcessDestroys()
        {
            foreach (PendingDestroy d in destroys.Where(d => d.Due <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Target);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitTime;
        float until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.realtimeSinceStartup + waitTime;
                }
                if (Time.realtimeSinceStartup < until - 1e-4f)
                {
                    return true;
                }
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase
        {
            Update,
            FixedUpdate,
            EndOfFrame
        }

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal bool Finished;
        object waitingOn;
        float waitUntil;
        Phase phase = Phase.Update;
        int startedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            Root = routine;
            MethodName = methodName;
            stack.Push(routine);
            startedFrame = Time.frameCount;
        }

        internal void Stop()
        {
            Finished = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(Phase now)
        {
            if (now != phase)
            {
                return false;
            }
            if (waitingOn == null)
            {
                return Time.frameCount > startedFrame || phase != Phase.Update;
            }
            if (waitingOn is WaitForSeconds)
            {
                return Time.time >= waitUntil - 1e-4f;
            }
            if (waitingOn is Coroutine)
            {
                return ((Coroutine)waitingOn).Finished;
            }
            if (waitingOn is AsyncOperation)
            {
                return ((AsyncOperation)waitingOn).isDone;
            }
            if (waitingOn is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)waitingOn).keepWaiting;
            }
            return true;
        }

        internal void Step()
        {
            waitingOn = null;
            phase = Phase.Update;
            startedFrame = Time.frameCount;
            while (stack.Count > 0 && !Finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                    Stop();
                    return;
                }
                if (Finished)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is CustomYieldInstruction)
                {
                    if (!((CustomYieldInstruction)y).keepWaiting)
                    {
                        waitingOn = null;
                        return;
                    }
                    waitingOn = y;
                    return;
                }
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    waitingOn = y;
                    waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    phase = Phase.EndOfFrame;
                    startedFrame = -1;
                    return;
                }
                if (y is WaitForFixedUpdate)
                {
                    phase = Phase.FixedUpdate;
                    startedFrame = -1;
                    return;
                }
                if (y is Coroutine || y is AsyncOperation)
                {
                    waitingOn = y;
                    return;
                }
                return;
            }
            if (stack.Count == 0)
            {
                Stop();
            }
        }
    }

    public static class Time
    {
        static float timeValue;
        static float realtime;
        static float delta;
        static float unscaledDelta;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;

        public static float time
        {
            get { return timeValue; }
        }

        public static float timeSinceLevelLoad
        {
            get { return timeValue - SceneManager.LoadedAt; }
        }

        public static float deltaTime
        {
            get { return delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float unscaledTime
        {
            get { return realtime; }
        }

        /// <summary>
        /// This clock is simulated, unlike Unity's, which follows wall-clock time. It moves only
        /// when Advance runs, by exactly one FrameStep per frame, so it stays the same within a
        /// frame. It also matches unscaledTime, because both read the same value.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return realtime; }
        }

        /// <summary>
        /// In Unity, fixedTime is the start time of the latest fixed step, a multiple of
        /// fixedDeltaTime. In this stub it gives the same value as time, whatever fixed steps have
        /// run.
        /// </summary>
        public static float fixedTime
        {
            get { return timeValue; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDelta = step;
            realtime += step;
            // Unlike Unity, deltaTime is never clamped to maximumDeltaTime here. It is always the
            // frame step times timeScale; for example, a 0.05 step at timeScale 2 gives 0.1.
            delta = step * timeScale;
            timeValue += delta;
        }

        internal static void Reset()
        {
            timeValue = 0;
            realtime = 0;
            delta = 0;
            unscaledDelta = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
