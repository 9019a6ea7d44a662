/*
 * Wraps the pathfinding AIPath and Seeker: Init leaves them stopped, StartMovement follows a
 * target transform, StopMovement clears it and cancels pending path requests, and MoverDead
 * removes the pathing, capsule collider and avoidance components.
 */
using Pathfinding;
using UnityEngine;

public class NPCMovement : MonoBehaviour
{
    private AIPath Path;
	private Seeker AISeeker;

    [Header("Movement Attributes")]
    public float MoveSpeed = 100;
    public float RotateSpeed = 100;

    public void Init()
    {
		Path = GetComponent<AIPath>();
		AISeeker = GetComponent<Seeker>();

        Path.canSearch = false;
        Path.canMove = false;        
        // Speed is a third of MoveSpeed, so 90 gives 30; LevelInstantiate sets MoveSpeed before
        // this runs.
        Path.speed = MoveSpeed / 3;
        Path.rotationSpeed = RotateSpeed;
    }

    public void StartMovement(Transform Target)
    {
        Path.target = Target;
        Path.canSearch = true;
        Path.canMove = true;
    }

    public void StopMovement()
    {
        Path.target = null;
        Path.canSearch = false;
        Path.canMove = false;
		AISeeker.ReleaseClaimedPath();
		AISeeker.CancelCurrentPathRequest(true);
    }
	
	public void MoverDead()
	{		
		AISeeker.CancelCurrentPathRequest(true);

		Destroy(Path);
		Destroy(AISeeker);
		Destroy(GetComponent<CapsuleCollider>());
		Destroy(GetComponent<Pathfinding.RVO.RVOController>());
	}
	
}
