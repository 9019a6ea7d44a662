using UnityEngine;

/// <summary>
/// One unit as the manager and the attackers lists hold it: its behaviour and the transform it is
/// registered with.
/// </summary>
[System.Serializable]
public class NPCs
{
    public NPCBehaviour AI;
    public Transform AITransform;

    public NPCs(NPCBehaviour ai, Transform transform)
    {
        AI = ai;
        AITransform = transform;
    }
}
