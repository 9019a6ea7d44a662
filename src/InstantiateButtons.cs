/*
 * Spawns one prefab child per game meta entry of this panel's character type and returns the new
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class InstantiateButtons : MonoBehaviour {

private List<GameMetaData> GameMetaList;
public CharacterTypes type;
public GameObject Prefab;
public List<int> index;

public List<GameObject> InitiateObjects()
{
		GameMetaList = GameMeta.GetMetaList();
            List<GameObject> Objs = new List<GameObject>();

		for (int i = 0; i < GameMetaList.Count; i++)
		{
			if (GameMetaList[i].CharacterType == type)
			{
				// The meta index is appended to index in step with Objs, letting callers map each
				// button back to its meta entry.
				GameObject obj = Instantiate(Prefab,this.transform);
				Objs.Add(obj);
                index.Add(i);
			}
		}
  return Objs;
}

}
