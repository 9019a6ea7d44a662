/*
 * Spends gems to raise a character's saved upgrade level, then updates its display row and button
 * and saves progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UpgradeLogic : MonoBehaviour
{
  

	public void Upgrade(int characterId, int upgradeid,Text Gems_Text,Button btn){
   
      if(GameMeta.IsUpgradeAvailable(characterId)) 
      {
        // Compares against the price of the target level upgradeid+1; with too few gems nothing
        // changes.
        if (SaveData.Instance.Gems >= (GameMeta.GetCharacterMeta(characterId, upgradeid+1).CharacterAttributes.GemsPrice))
        {
              for (int i = 0; i < SaveData.Instance.CharacterIDs.Count; i++)
              {
			if (SaveData.Instance.CharacterIDs[i].CharacterID == characterId)
			{
                   SaveData.Instance.CharacterIDs[i].UpgradeID = upgradeid + 1;

                          // Info[i] is taken to be the row for CharacterIDs[i].
                          UpgradeCharacters.Instance.Info[i].upgradeid = upgradeid + 1;
                          UpgradeCharacters.Instance.Info[i].UpdateData();
                  Button clickedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
                          // The label moves to the price of the level after the new one; if no
                          // such level exists, the old label stays until the check below.
                          if (GameMeta.GetCharacterMeta(characterId, upgradeid + 2) != null)
                          {
                                clickedButton.GetComponentInChildren<Text>().text = (GameMeta.GetCharacterMeta(characterId, upgradeid + 2).CharacterAttributes.GemsPrice).ToString();
                          }
				// The old listener captured the old level, so it is replaced with one for
				// upgradeid+1. Example: at level 0 with 80 gems and a level-1 price of 50, the
				// character moves to level 1, gems drop to 30, and the next click calls Upgrade
				// with 1.
				clickedButton.onClick.RemoveAllListeners();
				AddListener(clickedButton, characterId, upgradeid + 1,Gems_Text,btn);
			}
              }
             SaveData.Instance.Gems -= (GameMeta.GetCharacterMeta(characterId, upgradeid + 1).CharacterAttributes.GemsPrice);
             Gems_Text.text = SaveData.Instance.Gems.ToString();
        }
        if (!GameMeta.IsUpgradeAvailable(characterId))
        {
            btn.interactable = false;
            btn.GetComponentInChildren<Text>().text = "full";
        }
      }
     // Runs on every call, including when nothing was bought.
     GSF_SaveLoad.SaveProgress();
	}
      void AddListener(Button clickedButton, int characterId, int upgradeid,Text Gems_Text,Button btn)
      {
            clickedButton.onClick.AddListener(() => Upgrade(characterId, upgradeid,Gems_Text,btn));
            
      }
}
