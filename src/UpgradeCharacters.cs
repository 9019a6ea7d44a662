/*
 * Builds the upgrade screen with one row per saved character. Each row has an UpgradeInfo display
 * and an upgrade button labelled with the next level's gem price or "MAX". Clicks go to
 * UpgradeLogic, which reaches back through the static Instance to refresh the matching Info row.
 * List positions in ClassButtons, Info and CharacterIDs must therefore match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeCharacters : MonoBehaviour
{
      public static UpgradeCharacters Instance { get; set; }
	[Header("Class Buttons")] public List<Button> ClassButtons;
	[Header("Info Setting")] public List<UpgradeInfo> Info;
	[Header("")] public UpgradeLogic upgrade;
      public Transform parent;
      public GameObject Prefab;
      public float offset;
      public Text GemsText;

      private void Awake()
      {
            // The first instance wins; later ones leave Instance unchanged.
            if (Instance == null)
            {
                  Instance = this;
            }
      }

      private void Start()
      {
            for (int i = 0; i < SaveData.Instance.CharacterIDs.Count; i++)
            {
                  // Each row after the first spawns at the previous row's position; the first uses
                  // the prefab's own placement under parent.
                  if (i >= 1)
                  { 
                        GameObject row = Instantiate(Prefab, Info[i - 1].transform.position, Quaternion.identity, parent);
                        // Rows are appended, so row i matches CharacterIDs[i] only when
                        // ClassButtons and Info start empty.
                        ClassButtons.Add(row.GetComponentInChildren<Button>());
                        Info.Add(row.GetComponent<UpgradeInfo>());
                  }
                  else
                  {
                        GameObject row = Instantiate(Prefab, parent);
                        ClassButtons.Add(row.GetComponentInChildren<Button>());
                        Info.Add(row.GetComponent<UpgradeInfo>());
                  }
            }
            GemsText.text = SaveData.Instance.Gems.ToString();
            SetListener();
      }

      private void SetListener()
      {
            
            for (int i = 0; i < ClassButtons.Count; i++)
            {
                  int characterId = SaveData.Instance.CharacterIDs[i].CharacterID;
                  int upgradeId = SaveData.Instance.CharacterIDs[i].UpgradeID;
                  // The label shows the GemsPrice of level upgradeId+1; e.g. at level 2 it shows
                  // the price of level 3.
                  if (GameMeta.IsUpgradeAvailable(characterId))
                  {
                        Button button = ClassButtons[i];
                        ClassButtons[i].GetComponentInChildren<Text>().text = (GameMeta.GetCharacterMeta(characterId, upgradeId + 1).CharacterAttributes.GemsPrice).ToString();
                        // The button reference is captured so UpgradeLogic can disable it once the
                        // last level is reached.
                        ClassButtons[i].onClick.AddListener(() => upgrade.Upgrade(characterId, upgradeId, GemsText, button));
                  }
                  else
                  {
                        ClassButtons[i].interactable = false;
                        ClassButtons[i].GetComponentInChildren<Text>().text = "MAX";
                  }
                  // Set before the new rows' own Start runs, so UpgradeInfo reads these ids.
                  Info[i].characterId = characterId;
                  Info[i].upgradeid = upgradeId;
                  
            }
      }
}
