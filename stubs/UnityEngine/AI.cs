// Stand-in for UnityEngine.AI (Unity can't run here): there is no NavMesh, so a NavMeshAgent moves its transform
// straight toward the destination at its speed each frame, turning toward it, and stops within stoppingDistance.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        internal Vector3[] cornersField = new Vector3[0];
        public Vector3[] corners => cornersField;
        public NavMeshPathStatus status { get; internal set; }
        public void ClearCorners() => cornersField = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool isOnNavMesh => true;
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => velocity;
        Vector3 dest;

        public Vector3 destination { get => dest; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, dest) : 0f;
        public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
        public NavMeshPath path
        {
            get { var p = new NavMeshPath(); if (hasPath) CalculatePath(dest, p); return p; }
        }

        public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.cornersField = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void Move(Vector3 offset) => transform.position += offset;
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        void Update()
        {
            if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, d = dest - pos;
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) { velocity = Vector3.zero; return; }
            Vector3 dir = d / dist;
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            velocity = dir * speed;
            if (updatePosition) transform.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
        }
    }
}
