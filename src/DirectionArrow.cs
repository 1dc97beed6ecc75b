/*
 * On each physics step, turns this object toward the next corner of a NavMesh path to the target,
 * rotating only around the vertical axis.
 */
using UnityEngine;
using UnityEngine.AI;

public class DirectionArrow : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance; later instances do not replace it.
    /// </summary>
    public static DirectionArrow arrow;
    public Transform target;
    public NavMeshPath curPath;
    void Awake()
    {
        if(arrow==null)
        {
            arrow = this;
        }
    }
    void Start()
    {
        curPath = new NavMeshPath();
    }

    void FixedUpdate()
    {
        NavMesh.CalculatePath(transform.position, target.position, NavMesh.AllAreas, curPath);
        // Fewer than two corners means no path or no next corner, and the arrow keeps its last
        // facing.
        if (curPath.corners.Length < 2)
        {
            return;
        }


        // Uses the arrow's own height so it stays level rather than tilting.
        Vector3 targetLook = new Vector3(curPath.corners[1].x, transform.position.y, curPath.corners[1].z);
        transform.LookAt(targetLook);


    }
}
