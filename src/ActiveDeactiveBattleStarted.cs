/*
 * Switches between the placement view and the battle view. It sets alpha, interactivity and
 * raycast blocking on two canvas groups and toggles which camera script is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveDeactiveBattleStarted : MonoBehaviour {

public CanvasGroup BattlePanel;
public CanvasGroup OtherPanel;
public PlacementCamera cam;
public CameraMovement control;

 /// <summary>
 /// Hides both panels and hands camera control from PlacementCamera to CameraMovement.
 /// </summary>
 public void ShowBattlePanel()
 {
  BattlePanel.alpha = 0;
  BattlePanel.interactable = false;
  BattlePanel.blocksRaycasts = false;
  OtherPanel.alpha = 0;
  OtherPanel.interactable = false;
  OtherPanel.blocksRaycasts = false;
  cam.enabled =false;
  control.enabled=true;
 }
 public void HideBattlePanel(bool check)
 {
  // For either value of check: BattlePanel hidden, OtherPanel fully shown and clickable,
  // CameraMovement on, PlacementCamera off.
  if(check==true){
   BattlePanel.alpha =0;
   BattlePanel.interactable = false;
   BattlePanel.blocksRaycasts = false;
   OtherPanel.alpha = 1;
   OtherPanel.interactable = true;
   OtherPanel.blocksRaycasts = true;
   control.enabled=true;
   cam.enabled=false;
   }
  else if(check==false){
   BattlePanel.alpha =0;
   BattlePanel.interactable = false;
   BattlePanel.blocksRaycasts = false;
   OtherPanel.alpha = 1;
   OtherPanel.interactable = true;
   OtherPanel.blocksRaycasts = true;
   control.enabled=true;
   cam.enabled=false;
   }
 }

}
