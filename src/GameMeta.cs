/*
 * Keeps a list of per-character metadata in a ScriptableObject that is loaded lazily. It seeds
 * SaveData's regular and epic character lists from that metadata, matching entries by list index,
 * and then saves progress. It also answers whether a saved character can still upgrade, and builds
 * a CharacterMeta for one character and upgrade index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMeta : ScriptableObject 
{
	private static GameMeta instance;
	
	private const string DatabaseAssetName = "GameMeta";

	/// <summary>
	/// Lets store all metadata in this list.
	/// </summary>
	[SerializeField]
	private List<GameMetaData> MetaData = new List<GameMetaData>();
	
	/// <summary>
	/// Loads the Resources asset named GameMeta once. If no such asset exists, it falls back to a
	/// new instance with an empty MetaData list, and every loop below then runs zero times.
	/// </summary>
	private static GameMeta Instance 
	{
		get 
		{
			if(instance == null) 
			{
				instance = Resources.Load(DatabaseAssetName) as GameMeta;
				if(instance == null) 
				{
	                instance = ScriptableObject.CreateInstance<GameMeta>();
	            }
	        }
	        return instance;
	    }
	}

	#region GET

	public static List<GameMetaData> GetMetaList()
	{
		return Instance.MetaData;
	}

	/// <summary>
	/// Non-epic entries go to CharacterIDs at upgrade 0, and epic entries go to EpicCharacters
	/// flagged false. The metadata index is the stored ID.
	/// </summary>
	public static void InitializeMetaList()
	{
		// IF NO SAVE DATA IS AVAILABLE, THEN LETS ADD ALL NON-EPIC CHARACTERS ==================================================== //
		if(SaveData.Instance.CharacterIDs.Count == 0)
		{
			for(int a = 0; a < Instance.MetaData.Count; a++)
			{
				if(Instance.MetaData[a].CharacterType != CharacterTypes.Epic)
				{
					AddCharacterToSaveData(a);
				}
			}
		}
		else 
		{
			if(SaveData.Instance.CharacterIDs.Count != Instance.MetaData.Count)
			{
				for(int a = 0; a < Instance.MetaData.Count; a++)
				{
					if(Instance.MetaData[a].CharacterType != CharacterTypes.Epic)
					{
						// Only indices past the saved count are added. With 3 saved characters and
						// 5 entries, a = 3 and 4 are added if they are non-epic.
						if(a > SaveData.Instance.CharacterIDs.Count - 1)
						{
							AddCharacterToSaveData(a);
						}
					}
				}
			}
		}

		if(SaveData.Instance.EpicCharacters.Count == 0)
		{
			for(int a = 0; a < Instance.MetaData.Count; a++)
			{
				if(Instance.MetaData[a].CharacterType == CharacterTypes.Epic)
				{
					AddEpicCharacterToSaveData(a);
				}
			}
		}
		else 
		{
			if(SaveData.Instance.EpicCharacters.Count != Instance.MetaData.Count - SaveData.Instance.CharacterIDs.Count)
			{

				// Walks the metadata that lies past the saved character count, so a +
				// CharacterIDs.Count is the metadata index stored for each epic entry.
				for(int a = 0; a < Instance.MetaData.Count - SaveData.Instance.CharacterIDs.Count; a++)
				{					
					if(Instance.MetaData[a + SaveData.Instance.CharacterIDs.Count].CharacterType == CharacterTypes.Epic)
					{
						if(a > SaveData.Instance.EpicCharacters.Count - 1)
						{
							AddEpicCharacterToSaveData(a + SaveData.Instance.CharacterIDs.Count);
						}
					} 
				}
			}
		}

		GSF_SaveLoad.SaveProgress();
	}

	public static void AddCharacterToSaveData(int charID)
	{
		SaveData.Instance.CharacterIDs.Add(new CharacterIdentification(charID, 0));
	}

	public static void AddEpicCharacterToSaveData(int charID)
	{
		SaveData.Instance.EpicCharacters.Add(new EpicCharacterInfo(charID, false));
	}

	#endregion


	#region SEARCH

	/// <summary>
	/// True when the saved UpgradeID is below the last attribute index. With 3 attributes,
	/// UpgradeID 1 gives true and 2 gives false. An unsaved charID, or one outside MetaData, gives
	/// false.
	/// </summary>
	public static bool IsUpgradeAvailable(int charID)
	{
		int LastUpgradeID = 0;
		bool LastUpgradeStatus = false;
		for(int a = 0; a < SaveData.Instance.CharacterIDs.Count; a ++)
		{
			if(SaveData.Instance.CharacterIDs[a].CharacterID == charID)
			{
				LastUpgradeID = SaveData.Instance.CharacterIDs[a].UpgradeID;
				for(int b = 0; b < Instance.MetaData.Count; b++)
				{
					if(b == charID)
					{
						if(LastUpgradeID >= Instance.MetaData[b].CharacterAttributes.Length - 1)
						{
							LastUpgradeStatus = false;
						}else if(LastUpgradeID < Instance.MetaData[b].CharacterAttributes.Length - 1)
						{
							LastUpgradeStatus = true;
						}
					}
				}
			}
		}
		return LastUpgradeStatus;
	}

	#endregion

	#region GET

	/// <summary>
	/// Gets the character meta. Created for maintaining old code base. Used to replace indexing references.
	/// </summary>
	/// <returns>The character meta.</returns>
	/// <param name="charID">Char I.</param>
	/// <param name="upgradeID">Upgrade I.</param>
	public static CharacterMeta GetCharacterMeta(int charID, int upgradeID)
	{
		// Stays null unless both indices exist. The new CharacterMeta shares the stored
		// CharacterAttribute object rather than a copy.
		CharacterMeta MyMeta = null;
		for(int a = 0; a < Instance.MetaData.Count; a++)
		{
			if(a == charID)
			{
				for(int b = 0; b < Instance.MetaData[a].CharacterAttributes.Length; b++)
				{
					if(b == upgradeID)
					{
						MyMeta = new CharacterMeta(Instance.MetaData[a].CharacterName, 
						                           Instance.MetaData[a].CharacterType, 
						                           Instance.MetaData[a].PurchaseType, 
						                           Instance.MetaData[a].RequiredRank, 
						                           Instance.MetaData[a].CharacterAttributes[b]);
					}
				}
			}
		}
		return MyMeta;
	}



	#endregion
}
