// Stand-in for the Unity engine's navigation: agents walk straight to their destination; every point is on the mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public class NavMeshPath
    {
        internal Vector3[] cornerList = new Vector3[0];
        internal NavMeshPathStatus statusValue = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners
        {
            get { return cornerList; }
        }

        public NavMeshPathStatus status
        {
            get { return statusValue; }
        }

        public void ClearCorners()
        {
            cornerList = new Vector3[0];
            statusValue = NavMeshPathStatus.PathInvalid;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
        public int mask;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // This stub always succeeds and returns the source position itself, ignoring
            // maxDistance and areaMask. Unity returns false when no mesh point lies within
            // maxDistance, and otherwise returns the nearest point on the mesh.
            hit = new NavMeshHit { position = sourcePosition, hit = true, mask = 1 };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The path is always the two points joined straight and marked complete, whatever lies
            // between them. Unity searches the baked mesh, so its corners follow the mesh and the
            // result can be partial or invalid.
            path.cornerList = new[] { sourcePosition, targetPosition };
            path.statusValue = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public int avoidancePriority = 50;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        [NonSerialized] bool hasDestination;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool stopped;
        [NonSerialized] Vector3 lastVelocity;
        [NonSerialized] NavMeshPath currentPath = new NavMeshPath();

        public Vector3 destination
        {
            get { return hasDestination ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 point)
        {
            if (!isOnNavMesh)
            {
                return false;
            }
            target = point;
            hasDestination = true;
            NavMesh.CalculatePath(transform.position, point, NavMesh.AllAreas, currentPath);
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.corners.Length == 0)
            {
                return false;
            }
            currentPath = path;
            target = path.corners[path.corners.Length - 1];
            hasDestination = true;
            return true;
        }

        public NavMeshPath path
        {
            get { return currentPath; }
            set { SetPath(value); }
        }

        public void ResetPath()
        {
            hasDestination = false;
            currentPath = new NavMeshPath();
        }

        public bool hasPath
        {
            get { return hasDestination; }
        }

        public bool pathPending
        {
            // Always false here, since SetDestination fills the path at once. In Unity the path is
            // computed over later frames, so this can stay true for a while after SetDestination.
            get { return false; }
        }

        public bool isStopped
        {
            get { return stopped; }
            set { stopped = value; }
        }

        public bool isOnNavMesh
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        public float remainingDistance
        {
            get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; }
        }

        public Vector3 velocity
        {
            get { return lastVelocity; }
            set { lastVelocity = value; }
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }

        internal override void EngineUpdate()
        {
            lastVelocity = Vector3.zero;
            if (!hasDestination || stopped || !updatePosition)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = target;
            float remaining = Vector3.Distance(pos, to);
            if (remaining <= Math.Max(stoppingDistance, 0.01f))
            {
                return;
            }
            // The agent moves in a straight line at full speed from the first frame, ignoring
            // acceleration, angularSpeed, autoBraking and avoidance, all of which Unity's agent
            // applies.
            float step = Math.Min(speed * Time.deltaTime, remaining);
            Vector3 dir = (to - pos).normalized;
            transform.position = pos + dir * step;
            lastVelocity = Time.deltaTime > 0 ? dir * step / Time.deltaTime : Vector3.zero;
            Vector3 heading = new Vector3(dir.x, 0, dir.z);
            if (updateRotation && heading != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(heading);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }

    public enum NavMeshBuildSourceShape
    {
        Mesh,
        Terrain,
        Box,
        Sphere,
        Capsule,
        ModifierBox
    }

    public struct NavMeshBuildSource
    {
        public NavMeshBuildSourceShape shape;
        public Object sourceObject;
        public Matrix4x4 transform;
        public int area;
        public Vector3 size;
    }
}
