/*
 * At Start, sets this skinned mesh's material to the one NPCManager gives for the parent unit's
 * team and type.
 */
using UnityEngine;

public class NPCMaterial : MonoBehaviour
{
    private NPCBehaviour NPC_Main;

    private void Start()
    {
        Init();
    }
    
    public void Init()
    {
        NPC_Main = GetComponentInParent<NPCBehaviour>();

        SkinnedMeshRenderer Skin = GetComponent<SkinnedMeshRenderer>();
        Skin.material = NPCManager.Instance.ChangeTeamColor(NPC_Main.Team, NPC_Main.NPCType);
    }
}
