// Stand-in for the Simple Waypoint System (SWS): a path of waypoints and a mover along it.
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        public bool onStart;
        public UnityEvent onPathEnd = new UnityEvent();
        public int currentPoint { get; private set; }
        public bool moving { get; private set; }

        public void StartMove()
        {
            currentPoint = 0;
            moving = pathContainer != null;
        }

        public void Stop() { moving = false; }

        public void ChangeSpeed(float value) { speed = value; }
    }
}
