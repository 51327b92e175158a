// Stand-in for the Unity engine's physics, camera and input: colliders as boxes, rays against them, a perspective camera, input set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool enabledValue = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 LocalSize
        {
            get { return Vector3.one; }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
                Vector3 r = transform.rotation * new Vector3(s.x, 0, 0), u = transform.rotation * new Vector3(0, s.y, 0), f = transform.rotation * new Vector3(0, 0, s.z);
                Vector3 size = new Vector3(Math.Abs(r.x) + Math.Abs(u.x) + Math.Abs(f.x), Math.Abs(r.y) + Math.Abs(u.y) + Math.Abs(f.y), Math.Abs(r.z) + Math.Abs(u.z) + Math.Abs(f.z));
                return new Bounds(transform.TransformPoint(LocalCenter), size);
            }
        }

        internal bool Live
        {
            get { return !IsDestroyed && enabledValue && gameObject.activeInHierarchy; }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalSize
        {
            get { return size; }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalSize
        {
            get { return Vector3.one * radius * 2f; }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2f;
                s[direction] = Math.Max(height, radius * 2f);
                return s;
            }
        }

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }
    }

    public class MeshCollider : Collider
    {
        public Vector3 meshSize = Vector3.one;
        public bool convex;

        internal override Vector3 LocalSize
        {
            get { return meshSize; }
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here. Unity accumulates added forces and applies them in
            // the next physics step, so velocity read right after this call differs from Unity.
            switch (mode)
            {
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                default:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - explosionPosition;
            if (d.magnitude > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius <= 0 ? 1f : 1f - d.magnitude / explosionRadius;
            AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * explosionForce * falloff, mode);
        }

        public void MovePosition(Vector3 position)
        {
            // The transform moves at once; Unity applies MovePosition during the next physics
            // step.
            transform.position = position;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
        }

        /// <summary>
        /// Only gravity, drag and position are integrated. Rotation, angular velocity, constraints
        /// and collisions with other colliders have no effect here, unlike Unity.
        /// </summary>
        internal override void EngineFixedUpdate()
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * Time.fixedDeltaTime;
            }
            if (drag > 0)
            {
                velocity *= Math.Max(0f, 1f - drag * Time.fixedDeltaTime);
            }
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.attachedRigidbody; }
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider box the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (queryTriggerInteraction == QueryTriggerInteraction.Ignore && c.isTrigger)
                {
                    continue;
                }
                float d;
                // Every collider is hit as its world axis-aligned bounds box, whatever its shape,
                // and the normal is the reversed ray direction. Unity tests the collider's real
                // shape and returns the surface normal.
                if (c.bounds.IntersectRay(ray, out d) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    found = true;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                    hitInfo.collider = c;
                    hitInfo.normal = -ray.direction;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float d;
                if (c.bounds.IntersectRay(ray, out d) && d <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            // The sphere is tested against each collider's bounds box, not its shape. A corner of
            // a sphere collider's box can therefore count as overlapping where Unity would not.
            return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = AllLayers)
        {
            // The orientation argument is ignored, so the query box is always axis-aligned; Unity
            // rotates the box by it.
            Bounds b = new Bounds(center, halfExtents * 2f);
            return Colliders(layerMask).Where(c => c.bounds.Intersects(b)).ToArray();
        }

        /// <summary>Trigger messages for colliders that overlap one with a Rigidbody, as Unity sends them.</summary>
        internal static void Step(float dt)
        {
            Collider[] all = Colliders(AllLayers).ToArray();
            if (all.Length == 0 && touching.Count == 0)
            {
                return;
            }
            Collider[] moving = all.Where(c => c.attachedRigidbody != null).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in moving)
            {
                Bounds ba = a.bounds;
                foreach (Collider b in all)
                {
                    // Pairs where neither collider is a trigger are skipped, and no OnCollision
                    // messages are ever sent. Unity reports contacts between solid colliders.
                    if (a == b || a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger))
                    {
                        continue;
                    }
                    if (b.attachedRigidbody != null && b.GetInstanceID() < a.GetInstanceID())
                    {
                        continue;
                    }
                    if (ba.Intersects(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(a, b, message);
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (a != null && b != null)
                {
                    Notify(a, b, "OnTriggerExit");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify(Collider a, Collider b, string message)
        {
            if (a.Live && b.Live)
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            }
            if (a.Live && b.Live)
            {
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public float depth;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        float TanHalf
        {
            get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }
        }

        /// <summary>
        /// This is always a perspective ray starting at the camera's position, even when
        /// orthographic is set. Unity's ray starts on the near clip plane and follows the
        /// orthographic projection when that is on.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
            {
                local.z = 1e-6f;
            }
            float nx = local.x / (local.z * TanHalf * aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ScreenPointToRay(position).GetPoint(position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x * 2f - 1f) * TanHalf * aspect, (position.y * 2f - 1f) * TanHalf, 1f) * position.z;
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    /// <summary>Input for the current frame; the host queues frames of touches, mouse and keys.</summary>
    public static class Input
    {
        /// <summary>What the player does during one frame.</summary>
        public class FrameInput
        {
            public List<Touch> Touches = new List<Touch>();
            public Vector3? MousePosition;
            public bool MouseDown;
            public bool MouseHeld;
            public bool MouseUp;
            public List<KeyCode> KeysDown = new List<KeyCode>();
            public List<KeyCode> KeysUp = new List<KeyCode>();
            public Dictionary<string, float> Axes = new Dictionary<string, float>();
        }

        static readonly Queue<FrameInput> queued = new Queue<FrameInput>();
        static FrameInput current = new FrameInput();
        static Vector3 mouse;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool multiTouchEnabled = true;

        /// <summary>Queues what the player does in the next frames, one entry a frame.</summary>
        public static void Queue(params FrameInput[] frames)
        {
            foreach (FrameInput f in frames)
            {
                queued.Enqueue(f);
            }
        }

        public static bool Pending
        {
            get { return queued.Count > 0; }
        }

        internal static void BeginFrame()
        {
            current = queued.Count > 0 ? queued.Dequeue() : new FrameInput();
            if (current.MousePosition.HasValue)
            {
                mouse = current.MousePosition.Value;
            }
            foreach (KeyCode k in current.KeysDown)
            {
                held.Add(k);
            }
            foreach (KeyCode k in current.KeysUp)
            {
                held.Remove(k);
            }
        }

        internal static void EndFrame()
        {
        }

        internal static void Clear()
        {
            queued.Clear();
            current = new FrameInput();
            held.Clear();
            mouse = Vector3.zero;
        }

        public static int touchCount
        {
            get { return current.Touches.Count; }
        }

        public static Touch[] touches
        {
            get { return current.Touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return current.Touches[index];
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever reported; Unity also reports the right and middle buttons (1
            // and 2).
            return button == 0 && (current.MouseHeld || current.MouseDown);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && current.MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && current.MouseUp;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || current.KeysDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return current.KeysUp.Contains(key);
        }

        public static bool anyKey
        {
            get { return held.Count > 0 || current.KeysDown.Count > 0 || current.MouseHeld || current.MouseDown; }
        }

        public static bool anyKeyDown
        {
            get { return current.KeysDown.Count > 0 || current.MouseDown; }
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return current.Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // This returns the same value as GetAxis. In Unity, GetAxis smooths keyboard and
            // joystick axes and GetAxisRaw does not.
            return GetAxis(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            // This always returns false. Unity reads the named button from its input manager and
            // throws for a name that is not set up.
            return false;
        }
    }
}
