/*
 * Sets a two-point line renderer from StartPoint to AimPoint; the renderer needs at least two
 * positions.
 */
using UnityEngine;

public class rayshoot : MonoBehaviour {

    public LineRenderer Trail;
    public Vector3 StartPoint;
    public Vector3 AimPoint;

    public void DrawRay()
    {
        Trail.SetPosition(0, StartPoint);
        Trail.SetPosition(1, AimPoint);
    }
}
