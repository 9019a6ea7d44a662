/*
 * Picks this mesh's material from the parent NPCBehaviour's team, MaterialTeamA or MaterialTeamB;
 * any other team keeps the current material.
 */
using UnityEngine;

public class ChangeTexture : MonoBehaviour {

	void Start () {
		if(GetComponentInParent<NPCBehaviour>().Team == NPCTeams.TeamA){
			GetComponent<MeshRenderer>().material = GetComponentInParent<NPCBehaviour>().MaterialTeamA;
		}
		else if(GetComponentInParent<NPCBehaviour>().Team == NPCTeams.TeamB){
			GetComponent<MeshRenderer>().material = GetComponentInParent<NPCBehaviour>().MaterialTeamB;
		}
	}
}
