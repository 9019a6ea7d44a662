/*
 * Starts an NPC battle through NPCManager as soon as this object starts.
 */
using UnityEngine;

public class StartFightForMainMenu : MonoBehaviour {
 
 void Start()
 {
  NPCManager.Instance.StartBattleForMainMenu();
 }
}
