// Stand-in for UnityEngine.AI: NavMesh paths and agents.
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

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination { get; set; }
        public float remainingDistance { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }
    }
}
