// Stand-in for UnityEngine.AI's NavMeshAgent and NavMeshPath (no Unity here, no nav mesh): the agent walks its object in a straight line to the destination at its speed, on the virtual clock.
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        /// <summary>Start and end (every straight path has just these two).</summary>
        public Vector3[] corners { get { return (Vector3[])points.Clone(); } }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float radius = 0.5f;
        public bool isStopped;

        Vector3 target;
        bool hasTarget;

        /// <summary>Straight-line distance left to the destination; exactly 0 with no path or once arrived.</summary>
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            this.target = target;
            hasTarget = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.points = new Vector3[] { transform.position, targetPosition };
            return true;
        }

        /// <summary>Moves the agent there at once, dropping its path.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasTarget = false;
            return true;
        }

        void Update()
        {
            if (!hasTarget || isStopped) return;
            Vector3 to = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            transform.position = to == target ? target : to;
        }

        void OnDisable() { hasTarget = false; }
    }
}
