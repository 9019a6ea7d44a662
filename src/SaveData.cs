using System.Collections.Generic;

/// <summary>
/// The player's progress as the save file holds it. The first read of Instance, whatever screen
/// makes it, loads the file and brings it in line with the meta data.
/// </summary>
[System.Serializable]
public class SaveData
{
    private static SaveData instance;

    public static SaveData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveData();
                GSF_SaveLoad.LoadProgress();
                GameMeta.InitializeMetaList();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public List<CharacterIdentification> CharacterIDs = new List<CharacterIdentification>();
    public List<EpicCharacterInfo> EpicCharacters = new List<EpicCharacterInfo>();
    public int Gems = 0;
}

[System.Serializable]
public class CharacterIdentification
{
    public int CharacterID;
    public int UpgradeID;

    public CharacterIdentification(int characterID, int upgradeID)
    {
        CharacterID = characterID;
        UpgradeID = upgradeID;
    }
}

[System.Serializable]
public class EpicCharacterInfo
{
    public int CharacterID;
    public bool Unlock;

    public EpicCharacterInfo(int characterID, bool unlock)
    {
        CharacterID = characterID;
        Unlock = unlock;
    }
}
