// Stand-in for the Simple Waypoint System (SWS): a path of waypoints, and a mover that walks them in
// order at its speed and raises onPathEnd at the last one.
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
        private int currentPoint;
        private bool moving;

        void Start()
        {
            if (onStart) StartMove();
        }

        public void StartMove()
        {
            if (pathContainer == null || pathContainer.waypoints.Length == 0) return;
            currentPoint = 0;
            transform.position = pathContainer.waypoints[0].position;
            moving = true;
        }

        public void Stop() { moving = false; }

        public void ChangeSpeed(float value) { speed = value; }

        void Update()
        {
            if (!moving) return;
            float step = speed * Time.deltaTime;
            Transform[] points = pathContainer.waypoints;
            // Walks straight segments from waypoint to waypoint and stops at the last one. The
            // real splineMove can follow curved paths and loop through its path and loop type
            // settings.
            while (step > 0 && currentPoint < points.Length - 1)
            {
                Vector3 next = points[currentPoint + 1].position;
                float left = Vector3.Distance(transform.position, next);
                transform.position = Vector3.MoveTowards(transform.position, next, step);
                if (step < left) return;
                step -= left;
                currentPoint++;
            }
            if (currentPoint >= points.Length - 1)
            {
                moving = false;
                onPathEnd.Invoke();
            }
        }
    }
}
