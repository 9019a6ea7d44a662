/*
 * Builds the character shop buttons at start. Each InstantiateButtons panel spawns one button per
 * matching meta entry. This fills each button's ShowImageOnButtons with icon, character and
 * upgrade ids, and the shared specification view. Regular buttons read saved data through their
 * entry's meta index; epic buttons read EpicCharacters by their position in the panel. Class
 * button listeners are wired once all panels are filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonsInstantiateManager : MonoBehaviour {

public InstantiateButtons[] AllPanels;
private List<GameObject> Objs;
private List<int> indices;
private ClassContainer Container;
public ShowSpecificationOfArmyMan specification;
public GameObject Locked;
private int characterId;
private int upgradeId;

	// Use this for initialization
	void Start () {
            Container = GetComponent<ClassContainer>();
		for (int j = 0; j < AllPanels.Length; j++)
		{
           
			// InitiateObjects appends to the panel's index list, so Objs[i] lines up with
			// indices[i] only while that list starts empty.
			Objs = AllPanels[j].InitiateObjects(); 
			indices = AllPanels[j].index; 
			for (int i = 0; i < Objs.Count; i++)
			{
             if(AllPanels[j].type!= CharacterTypes.Epic)
             {
              // Uses the meta-list position as an index into CharacterIDs, which assumes saved
              // entries are ordered like the meta list.
              characterId = SaveData.Instance.CharacterIDs[indices[i]].CharacterID;
              upgradeId = SaveData.Instance.CharacterIDs[indices[i]].UpgradeID;
              // Icon path is "Army/{id}/Icon/{id}", e.g. id 5 loads "Army/5/Icon/5".
              Objs[i].GetComponent<ShowImageOnButtons>().picture = Resources.Load<Sprite>("Army/"+ characterId+"/Icon/"+characterId);
              Objs[i].GetComponent<ShowImageOnButtons>().characterId = characterId;
              Objs[i].GetComponent<ShowImageOnButtons>().UpgradeId = upgradeId;
              Objs[i].GetComponent<ShowImageOnButtons>().specification = specification;
             }
             else
             {
              characterId = SaveData.Instance.EpicCharacters[i].CharacterID;
              Objs[i].GetComponent<ShowImageOnButtons>().picture = Resources.Load<Sprite>("Army/"+ characterId+"/Icon/"+characterId);
              Objs[i].GetComponent<ShowImageOnButtons>().characterId = characterId;
              Objs[i].GetComponent<ShowImageOnButtons>().UpgradeId = 0;
              // x records the button's position so ShowImageOnButtons can look up its unlock state
              // in EpicCharacters.
              Objs[i].GetComponent<ShowImageOnButtons>().x = i;
              Objs[i].GetComponent<ShowImageOnButtons>().specification = specification;
              Objs[i].GetComponent<ShowImageOnButtons>().Locked = Locked;
             }
            }
		}
		// Requires a ClassContainer on this same object.
		Container.SetListener();
	}
  
}
