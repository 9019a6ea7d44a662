// Replacement of the A* Pathfinding plug-in: AIPath walks its Seeker's path, a straight line over the open battlefield.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        public List<Vector3> path = new List<Vector3>();

        public void StartPath(Vector3 start, Vector3 end)
        {
            path = new List<Vector3> { start, end };
        }

        public void ReleaseClaimedPath()
        {
            path.Clear();
        }

        public void CancelCurrentPathRequest(bool pool)
        {
            path.Clear();
        }
    }

    public class AIPath : MonoBehaviour
    {
        public Transform target;
        public bool canSearch = true;
        public bool canMove = true;
        public float speed = 3;
        public float rotationSpeed = 360;

        // The agent stops this far from the end of its path.
        private const float EndReachedDistance = 0.2f;

        private Seeker seeker;

        void Awake()
        {
            seeker = GetComponent<Seeker>();
        }

        /// <summary>Asks for the path again each frame while canSearch; moves along it on the ground plane while canMove.</summary>
        void Update()
        {
            if (canSearch && target != null) seeker.StartPath(transform.position, target.position);
            if (!canMove || seeker.path.Count == 0) return;
            Vector3 end = seeker.path[seeker.path.Count - 1];
            Vector3 direction = new Vector3(end.x - transform.position.x, 0, end.z - transform.position.z);
            if (direction.magnitude <= EndReachedDistance) return;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
            float step = Mathf.Clamp(speed * Time.deltaTime, 0, direction.magnitude - EndReachedDistance);
            transform.position += direction.normalized * step;
        }
    }
}

namespace Pathfinding.RVO
{
    public class RVOController : MonoBehaviour { }
}
