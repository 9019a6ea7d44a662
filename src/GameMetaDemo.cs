/*
 * On start, replaces SaveData with a fresh object and loads progress. It then appends every
 * metadata entry and all of its upgrade levels to a UI text with rich-text color tags, and seeds
 * the save lists. Two public methods log upgrade availability and one character's name for a given
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMetaDemo : MonoBehaviour 
{
	public Text LogText;

	void Start ()
	{
		InitializeGame();
		GetCompleteMeta();
		// Runs after the load step, so seeding compares metadata against the loaded lists rather
		// than the empty new SaveData.
		GameMeta.InitializeMetaList();
	}

	void InitializeGame()
	{
		SaveData.Instance = new SaveData();
		GSF_SaveLoad.LoadProgress();
	}

	void GetCompleteMeta()
	{
		for(int a = 0; a < GameMeta.GetMetaList().Count; a++)
		{
			// Appends to any existing text. Each character is wrapped in braces and followed by a
			// blank line.
			LogText.text += "{";
			LogText.text += "(<color=black>" + a + "</color>) Name : " +
							"<color=black>" + GameMeta.GetMetaList()[a].CharacterName + "</color>, ";
			LogText.text += "Character Type : <color=black>" + GameMeta.GetMetaList()[a].CharacterType + "</color>, " + 
							"Purchase Type : <color=black>" + GameMeta.GetMetaList()[a].PurchaseType + "</color>, " +
							"Required Rank : <color=black>" + GameMeta.GetMetaList()[a].RequiredRank + "</color>, ";

			// Adds one segment per upgrade level, labelled by its array index b.
			for(int b = 0; b < GameMeta.GetMetaList()[a].CharacterAttributes.Length; b++)
			{
				LogText.text += "Upgrade Level (<color=black>" + b + "</color>)" +
							    "Health : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].Health + "</color>, " +
					            "Damage : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].Damage + "</color>, " +
					            "Speed : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].Speed  + "</color>, " +
					            "Hit Accuracy : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].HitAccuracy + "</color>, " +
					            "Coins Price : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].CoinsPrice + "</color>, " +
					            "Gems Price : <color=black>" + GameMeta.GetMetaList()[a].CharacterAttributes[b].GemsPrice + "</color>, ";
			}
			LogText.text += "}\n\n";
		}
	}

	public void IsUpgradeAvailable(int CharID)
	{
		// Logs True or False. An unknown index logs False.
		Debug.Log(GameMeta.IsUpgradeAvailable(CharID));
	}

	public void GetSpecificCharacterMeta(int CharID)
	{
		// This always asks for upgrade level 1, the second entry. GetCharacterMeta returns null
		// when charID is out of range or the character has fewer than two levels, and then nothing
		// is logged.
		CharacterMeta MyMeta = GameMeta.GetCharacterMeta(CharID, 1);
		if (MyMeta != null) Debug.Log(MyMeta.CharacterName);
	}
}
