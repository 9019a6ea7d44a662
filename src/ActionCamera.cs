/*
 * Runs a brief slow-motion cutaway: SetTarget hides the main camera and player controls, and this
 * camera aims at the target every frame. After a timer it restores everything and hides ActionObj.
 */
using UnityEngine;
using System.Collections;

public class ActionCamera : MonoBehaviour {

 public Transform Target;
 public GameObject MainCameraObj;
 public CanvasGroup PlayerControls;
 public GameObject ActionObj;

	
	// Update is called once per frame
	void Update () {
 if(Target){
  transform.LookAt(Target);
 }
	}
 
 public void SetTarget(Transform target){
  Target = target;
  MainCameraObj.SetActive(false);
  ToggleControls(false);
  Time.timeScale = 0.2f;
  // WaitForSeconds counts scaled time, so at timeScale 0.2 the 0.8-second wait lasts about 4 real
  // seconds.
  StartCoroutine(ResetTimer());
 }
 
 IEnumerator ResetTimer(){
  yield return new WaitForSeconds(0.8f);
  MainCameraObj.SetActive(true);
  ToggleControls(true);
  Time.timeScale = 1f;
  ActionObj.SetActive(false);
 }
 
 public void ToggleControls(bool State){
  // Alpha is only raised here; disabling leaves the group's alpha as it was while still blocking
  // input.
  if(State){
   PlayerControls.alpha = 1;
  }
  PlayerControls.interactable = State;
  PlayerControls.blocksRaycasts = State;
 }
	
}
