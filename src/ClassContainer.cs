/*
 * Wires each class button to show stats for the saved character at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassContainer : MonoBehaviour {

[Header("Class Buttons")]
public List<Button> ClassButtons;
[Header("")]
public ShowSpecificationOfArmyMan specification;

 public void SetListener(){
  for (int i = 0; i < ClassButtons.Count; i++){
            // Copies into locals inside the loop so each lambda keeps its own ids. Values are
            // fixed when SetListener runs, and calling it again adds duplicate listeners.
            int characterId = SaveData.Instance.CharacterIDs[i].CharacterID;
            int upgradeId = SaveData.Instance.CharacterIDs[i].UpgradeID;
   ClassButtons[i].onClick.AddListener(()=> specification.ShowSpecification(characterId,upgradeId));
            
  }
 }
}
