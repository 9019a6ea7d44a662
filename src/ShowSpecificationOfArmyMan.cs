/*
 * Shows a character's stats in text fields and records that character as the current selection on
 * GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowSpecificationOfArmyMan : MonoBehaviour {

 public Text damage,speed,health,damageRate;
 public GameObject prefab_to_Instantiate;

	public void ShowSpecification(int characterid, int upgradeid)
	{
      CharacterMeta character = GameMeta.GetCharacterMeta(characterid, upgradeid);
     
      damage.text = character.CharacterAttributes.Damage.ToString();
      speed.text = character.CharacterAttributes.Speed.ToString();
      // damageRate shows HitAccuracy.
      damageRate.text = character.CharacterAttributes.HitAccuracy.ToString();
      health.text = character.CharacterAttributes.Health.ToString();
      
      // Loads "Army/{id}/{id}", e.g. "Army/5/5". The result is stored on GameManager with the
      // meta, coin price and upgrade id.
      prefab_to_Instantiate = Resources.Load("Army/"+characterid+"/"+characterid)as GameObject;
      GameManager.Instance.Prefab_to_Instantiate = prefab_to_Instantiate;
      GameManager.Instance.MetaOfPlayer = character;
      GameManager.Instance.PriceOfObjectToInstantiate = character.CharacterAttributes.CoinsPrice;
      GameManager.Instance.UpgradeId = upgradeid;
        
	}
	public void ShowSpecification()
	{
      Debug.Log("Unlock First");
	}
}
