// Stand-in for the Unity engine's animation, sound, particles, lights and render data: state holders, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An animation event: the method the clip calls when it reaches time.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
    }

    /// <summary>A clip's data as the host gives it: the parameter that starts it, its length and its events.</summary>
    public class AnimationClip : Object
    {
        public string parameter;
        public float length = 1f;
        public List<AnimationEvent> eventList = new List<AnimationEvent>();

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Records parameters; a parameter that starts a clip plays it and sends its events on time.</summary>
    public class Animator : Behaviour
    {
        class Playing
        {
            public AnimationClip Clip;
            public float Elapsed;
            public int NextEvent;
        }

        public List<AnimationClip> clips = new List<AnimationClip>();
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] List<Playing> playing = new List<Playing>();

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            parameters[name] = value;
            if (value && !old)
            {
                StartClips(name);
            }
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (StartClips(name))
            {
                parameters.Remove(name);
            }
        }

        public void ResetTrigger(string name)
        {
            parameters.Remove(name);
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public void Play(string stateName)
        {
            StartClips(stateName);
        }

        public void Rebind()
        {
            parameters.Clear();
            playing.Clear();
        }

        /// <summary>The clip this parameter starts, if any, is playing now.</summary>
        public bool IsPlaying(string parameter)
        {
            return playing.Any(p => p.Clip.parameter == parameter);
        }

        bool StartClips(string parameter)
        {
            bool any = false;
            foreach (AnimationClip clip in clips.Where(c => c != null && c.parameter == parameter))
            {
                playing.RemoveAll(p => p.Clip == clip);
                playing.Add(new Playing { Clip = clip });
                any = true;
            }
            return any;
        }

        internal override void EngineUpdate()
        {
            foreach (Playing p in playing.ToArray())
            {
                p.Elapsed += Time.deltaTime * speed;
                AnimationEvent[] events = p.Clip.eventList.OrderBy(e => e.time).ToArray();
                while (p.NextEvent < events.Length && events[p.NextEvent].time <= p.Elapsed && playing.Contains(p))
                {
                    AnimationEvent e = events[p.NextEvent++];
                    // One argument is picked by which parameter is set, with the string checked
                    // first. Unity picks the argument from the receiving method's signature, which
                    // can take a float, int, string, object or the whole AnimationEvent.
                    object arg = e.stringParameter != null ? (object)e.stringParameter : e.intParameter != 0 ? (object)e.intParameter : e.floatParameter != 0 ? (object)e.floatParameter : null;
                    if (!gameObject.activeInHierarchy)
                    {
                        break;
                    }
                    gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
                }
                if (p.Elapsed >= p.Clip.length)
                {
                    playing.Remove(p);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] float startedAt = -1f;

        public bool isPlaying
        {
            // A started source with no clip counts as playing here until it is stopped. In Unity,
            // Play with no clip plays nothing and isPlaying stays false.
            get { return startedAt >= 0 && (loop || clip == null || Time.time - startedAt < clip.length); }
        }

        public void Play()
        {
            startedAt = Time.time;
        }

        public void Stop()
        {
            startedAt = -1f;
        }

        public void Pause()
        {
            startedAt = -1f;
        }

        /// <summary>
        /// Empty here, so nothing plays and isPlaying does not change, unlike Unity, which plays
        /// the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playingValue;
        [NonSerialized] int emitted;

        public bool isPlaying
        {
            get { return playingValue; }
        }

        public int particleCount
        {
            get { return emitted; }
        }

        public void Play()
        {
            playingValue = true;
        }

        public void Stop()
        {
            playingValue = false;
        }

        public void Clear()
        {
            emitted = 0;
        }

        public void Emit(int count)
        {
            // The count only grows until Clear is called. In Unity particles die after their
            // lifetime and particleCount falls.
            emitted += count;
        }

        public MainModule main
        {
            // A new struct is returned on each get, so values set on it are not kept or read back.
            // Unity's module writes its setters through to the particle system.
            get { return new MainModule(); }
        }

        public struct MainModule
        {
            public Color startColor { get; set; }
            public float simulationSpeed { get; set; }
        }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
        public LightType type = LightType.Point;
        public LightShadows shadows;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        internal bool enabledValue = true;
        public Material material;
        public Material sharedMaterial;
        public Material[] materials = new Material[0];

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;

        public static Terrain activeTerrain
        {
            get { return Object.FindObjectOfType<Terrain>(); }
        }

        public float SampleHeight(Vector3 worldPosition)
        {
            // Always 0 in this stub. Unity samples the terrain's heightmap.
            return 0f;
        }
    }

    public struct Matrix4x4
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4 { position = pos, rotation = q, scale = s };
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(scale, p);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();

        /// <summary>The snapshot last transitioned to.</summary>
        public AudioMixerSnapshot current;

        public bool SetFloat(string name, float value)
        {
            // This stub accepts any name and returns true, and GetFloat is false until a name is
            // set. Unity returns false for a parameter that is not exposed, and GetFloat reads an
            // exposed parameter's current value.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return snapshots.FirstOrDefault(s => s.name == name);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach)
        {
            // The switch is immediate and timeToReach is ignored. Unity blends toward the snapshot
            // over that time.
            if (audioMixer != null)
            {
                audioMixer.current = this;
            }
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
