/*
 * Shows one army class panel at a time and moves a highlight image onto whichever UI element the
 * event system has selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArmySelection : MonoBehaviour {

public GameObject[] armyClass;
public GameObject HighlightedImage;
Vector3 newPos;

	public void ShowClass(GameObject showingClass)
	{
	// Everything in armyClass is hidden first, so passing one of its members leaves exactly that
	// one visible.
	for(int i=0;i<armyClass.Length;i++)
	{
	   armyClass[i].SetActive (false);
	}
		showingClass.SetActive (true);
	}
	
	public void SwitchHighlighted()
	{
	 // Needs a selected object, so call this from a UI click; zero offsets make the highlight fill
	 // its new parent's anchor area.
	 HighlightedImage.transform.parent = EventSystem.current.currentSelectedGameObject.transform;
     HighlightedImage.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
     HighlightedImage.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
	}
	
}
