// Stands in for the Unity engine (no Unity here): UnityEngine.AI — an open, flat navigation world where every
// point is walkable and every path is the straight line; agents walk it at their speed, one step a frame.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];
        public Vector3[] corners { get { return points; } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Every point counts as on the mesh, so this always returns true with the hit at the
            // source itself; Unity returns false when no NavMesh lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
            return false;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The path is always the two-point straight line and always complete; Unity routes
            // corners around obstacles and can report a partial or invalid path.
            path.points = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        Vector3 dest;
        bool hasDest;

        public NavMeshAgent() { agents.Add(this); }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float baseOffset { get; set; }
        public int areaMask { get; set; } = -1;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool isStopped { get; set; }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool hasPath { get { return hasDest && !Arrived; } }
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
        public Vector3 steeringTarget { get { return dest; } }
        public Vector3 destination { get { return hasDest ? dest : transform.position; } set { SetDestination(value); } }
        bool Arrived { get { return Vector3.Distance(transform.position, dest) <= Mathf.Max(stoppingDistance, 1e-3f); } }

        public bool SetDestination(Vector3 target) { dest = target; hasDest = true; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasDest = false; return true; }
        public void ResetPath() { hasDest = false; velocity = Vector3.zero; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask); }

        internal static void StepAll(float dt)
        {
            agents.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in agents.ToArray()) a.Step(dt);
        }
        void Step(float dt)
        {
            if (!hasDest || isStopped || !isActiveAndEnabled || !updatePosition) { velocity = Vector3.zero; return; }
            // The agent moves at full speed from the first frame and ignores acceleration,
            // angularSpeed and autoBraking, which Unity's agent uses.
            Vector3 pos = transform.position, next = Vector3.MoveTowards(pos, dest, speed * dt);
            velocity = dt > 0f ? (next - pos) / dt : Vector3.zero;
            transform.position = next;
            Vector3 dir = dest - pos; dir.y = 0f;
            if (updateRotation && dir.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(dir);
            if (Arrived) velocity = Vector3.zero;
        }
    }

}
