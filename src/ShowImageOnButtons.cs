/*
 * Drives one shop button. At start it sets the icon and price label. On click it fills the shared
 * specification panel and moves it under the clicked button; for a locked epic it moves the Locked
 * panel there instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowImageOnButtons : MonoBehaviour {
 public Sprite picture;
 public Image img;
 public int characterId;
 public int UpgradeId;
 public int x;
 public ShowSpecificationOfArmyMan specification;
 public GameObject Locked;
 public Text PriceTextBox;
 // Use this for initialization
 void Start () {
  img.sprite = picture;
  // Ids of 29 and up are read as epic and check unlock state through x; locked ones show "Locked"
  // instead of a price.
  if(characterId>=29){
   if( SaveData.Instance.EpicCharacters[x].Unlock==true){
    PriceTextBox.text = GameMeta.GetCharacterMeta(characterId,UpgradeId).CharacterAttributes.CoinsPrice.ToString();
   }
   else
    PriceTextBox.text="Locked";
   }
  else{
   PriceTextBox.text = GameMeta.GetCharacterMeta(characterId,UpgradeId).CharacterAttributes.CoinsPrice.ToString();
   }
 }
 public void Onclick()
 {
  // Epic handling on click is chosen by the parent panel's type, not by the id threshold used in
  // Start.
  if(gameObject.GetComponentInParent<InstantiateButtons>().type == CharacterTypes.Epic){
   if(SaveData.Instance.EpicCharacters[x].Unlock==true)
   {
    // Hiding both the specification and Locked first leaves only one of them shown under the
    // button.
    specification.gameObject.SetActive(false);
    Locked.SetActive(false);
    specification.gameObject.SetActive(true);
    specification.ShowSpecification(characterId,UpgradeId);
    specification.transform.parent = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
    // Both panels sit 270 units below the clicked button's pivot.
    specification.GetComponent<RectTransform>().localPosition = new Vector3(0, -270, 0);
   }
   else{
    specification.gameObject.SetActive(false);
    Locked.SetActive(false);
    Locked.SetActive(true);
    Locked.transform.parent = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
    Locked.GetComponent<RectTransform>().localPosition = new Vector3(0, -270, 0);
    // The parameterless overload only logs, so GameManager keeps the previous selection.
    specification.ShowSpecification();
   }
  }else
  {
   // Regular buttons leave Locked's visibility as it is.
   specification.ShowSpecification(characterId,UpgradeId);
   specification.transform.parent =UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
  
   specification.GetComponent<RectTransform>().localPosition = new Vector3(0, -270, 0);
  }
 }
}
