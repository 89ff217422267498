// Stand-in for UnityEngine.AI (Unity can't run here): there is no NavMesh, so a NavMeshAgent moves its transform
// straight toward the destination at its speed each frame, turning toward it, and stops within stoppingDistance.
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        internal Vector3[] cornersField = new Vector3[0];
        public Vector3[] corners => cornersField;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        Vector3 dest;

        public Vector3 destination { get => dest; set => SetDestination(value); }

        /// <summary>
        /// Always returns true here, even for an unreachable point; Unity returns false when the
        /// destination cannot be set.
        /// </summary>
        public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.cornersField = new[] { transform.position, targetPosition };
            return true;
        }

        void Update()
        {
            if (!hasPath || isStopped) return;
            Vector3 pos = transform.position, d = dest - pos;
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            Vector3 dir = d / dist;
            // Moves at full speed at once, unlike Unity's agent, which speeds up by its
            // acceleration.
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            transform.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
        }
    }
}
