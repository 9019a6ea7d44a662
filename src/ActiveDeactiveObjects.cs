/*
 * Swaps visibility between the panel carrying this component and another panel passed in from a UI
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActiveDeactiveObjects : MonoBehaviour {
	
	
	public void ShowPanel(GameObject NextPanel){
		gameObject.SetActive(false);
		NextPanel.SetActive(true);
	}
 public void HidePanel(GameObject NextPanel){
		gameObject.SetActive(true);
		NextPanel.SetActive(false);
	}
}
