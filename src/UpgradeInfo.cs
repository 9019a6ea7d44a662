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

        // characterId and upgradeid are read only here at Start, so they must be set before then.
        CharacterMeta prev = GameMeta.GetCharacterMeta(characterId, upgradeid);
		TroopName.text = prev.CharacterName;
		Health.text = prev.CharacterAttributes.Health.ToString();
		Damage.text = prev.CharacterAttributes.Damage.ToString();            
		Speed.text = prev.CharacterAttributes.Speed.ToString();   
		Icon.sprite = Resources.Load<Sprite>("Army/"+characterId+"/Icon/"+characterId);
    }
      /// <summary>
      /// Called after an upgrade. Only the stats and icon are refreshed, not the name.
      /// </summary>
      public void UpdateData()
      {
            CharacterMeta prev = GameMeta.GetCharacterMeta(characterId, upgradeid);
            Health.text = prev.CharacterAttributes.Health.ToString();
		Damage.text = prev.CharacterAttributes.Damage.ToString();            
		Speed.text = prev.CharacterAttributes.Speed.ToString(); 
            Icon.sprite = Resources.Load<Sprite>("Army/"+characterId+"/Icon/"+characterId);

      }

}
