/*
 * Shows one character's name, health, damage, speed and icon for the level given by characterId
 * and upgradeid.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInfo : MonoBehaviour
{
    public int characterId;
    public int upgradeid;
      public bool tmp = false;
    public Text TroopName;
    public Text Health;
    public Text Damage;
    public Text Speed;
    public Image Icon;

    private void Start()
    {

        // Both ids must be set before this runs; UpgradeCharacters does so when creating the row.
        CharacterMeta meta = GameMeta.GetCharacterMeta(characterId, upgradeid);
		TroopName.text = meta.CharacterName;
		Health.text = meta.CharacterAttributes.Health.ToString();
		Damage.text = meta.CharacterAttributes.Damage.ToString();            
		Speed.text = meta.CharacterAttributes.Speed.ToString();   
		Icon.sprite = Resources.Load<Sprite>("Army/"+characterId+"/Icon/"+characterId);
    }
      /// <summary>
      /// Called after upgradeid changes; refreshes stats and icon but leaves the name.
      /// </summary>
      public void UpdateData()
      {
            CharacterMeta meta = GameMeta.GetCharacterMeta(characterId, upgradeid);
            Health.text = meta.CharacterAttributes.Health.ToString();
		Damage.text = meta.CharacterAttributes.Damage.ToString();            
		Speed.text = meta.CharacterAttributes.Speed.ToString(); 
            Icon.sprite = Resources.Load<Sprite>("Army/"+characterId+"/Icon/"+characterId);

      }

}
