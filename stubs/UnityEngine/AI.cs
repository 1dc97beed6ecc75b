// Stand-in for UnityEngine.AI, plain: a path is the straight line to the target, and an agent
// walks it.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    // Walks straight toward its destination each frame at its speed and stops once within
    // stoppingDistance.
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private bool hasPath;
        public Vector3 destination { get; set; }
        public float remainingDistance { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        void Update()
        {
            if (!hasPath) return;
            float left = Vector3.Distance(transform.position, destination);
            if (left > stoppingDistance)
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            remainingDistance = Vector3.Distance(transform.position, destination);
        }
    }
}
