using System.IO;
using UnityEngine;

/// <summary>
/// Writes SaveData.Instance to a file in the persistent data folder and reads it back.
/// </summary>
public class GSF_SaveLoad
{
    private const string SaveFileName = "SaveData.json";

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    public static void SaveProgress()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(SaveData.Instance));
    }

    /// <summary>
    /// Without a save file the fresh SaveData stays as it is.
    /// </summary>
    public static void LoadProgress()
    {
        if (File.Exists(SavePath))
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), SaveData.Instance);
        }
    }
}
