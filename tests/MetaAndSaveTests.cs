/*
 * Checks the meta scene's log of all 31 characters and the answers GameMetaDemo prints to console
 * commands. It also checks that a save file is created, topped up when entries are missing and
 * read back after saving. Setting SaveData.Instance to null before a scene loads forces the next
 * scene to load the save again from disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MetaAndSaveTests : Play
{
    [Fact]
    public void MetaSceneListsEveryCharacterAndAnswersQueries()
    {
        Run("scene meta");
        string log = Text("Log");
        var meta = GameMeta.GetMetaList();
        Assert.Equal(31, meta.Count);
        // Each character's block ends in "}\n\n", so the split yields one piece more than the
        // count.
        Assert.Equal(31, log.Split("}\n\n").Length - 1);
        Assert.Contains("(<color=black>20</color>) Name : <color=black>Giant</color>, Character Type : <color=black>Heavy</color>, Purchase Type : <color=black>Coins</color>", log);
        CharacterAttribute top = meta[29].CharacterAttributes[2];
        Assert.Contains("Upgrade Level (<color=black>2</color>)Health : <color=black>" + top.Health + "</color>, Damage : <color=black>" + top.Damage + "</color>, Speed : <color=black>" + top.Speed
            + "</color>, Hit Accuracy : <color=black>" + top.HitAccuracy + "</color>, Coins Price : <color=black>" + top.CoinsPrice + "</color>, Gems Price : <color=black>" + top.GemsPrice + "</color>", log);

        // Raising character 4 to level 2 makes it answer False, as does 29; character 3 still
        // answers True.
        SaveData.Instance.CharacterIDs[4].UpgradeID = 2;
        Assert.Equal("True\nFalse\nFalse\n", Run("send GameMetaDemo IsUpgradeAvailable 3", "send GameMetaDemo IsUpgradeAvailable 4", "send GameMetaDemo IsUpgradeAvailable 29").Replace("\r", ""));
        Assert.Equal("Berserker", Run("send GameMetaDemo GetSpecificCharacterMeta 5").Trim());
        // The two commands print a single name between them, so 40 adds nothing beside the
        // Swordsman at 0.
        Assert.Equal("Swordsman", Run("send GameMetaDemo GetSpecificCharacterMeta 40", "send GameMetaDemo GetSpecificCharacterMeta 0").Trim());
    }

    [Fact]
    public void SaveIsMadeToppedUpAndReadBack()
    {
        Run("scene level 1");
        // A new save lists regular IDs 0–28 at level 0 and epic IDs 29 and 30 locked, and writes
        // the file.
        Assert.Equal(Enumerable.Range(0, 29), SaveData.Instance.CharacterIDs.Select(c => c.CharacterID));
        Assert.All(SaveData.Instance.CharacterIDs, c => Assert.Equal(0, c.UpgradeID));
        Assert.Equal(new[] { 29, 30 }, SaveData.Instance.EpicCharacters.Select(e => e.CharacterID));
        Assert.All(SaveData.Instance.EpicCharacters, e => Assert.False(e.Unlock));
        Assert.True(File.Exists(SaveFile));

        // A partial save with two characters, no epics and 640 gems.
        File.WriteAllText(SaveFile, "{\"CharacterIDs\":[{\"CharacterID\":0,\"UpgradeID\":2},{\"CharacterID\":1,\"UpgradeID\":1}],\"EpicCharacters\":[],\"Gems\":640}");
        SaveData.Instance = null;
        Run("scene menu");
        // Loading keeps the upgrade levels given and tops the lists back up to 29 characters and 2
        // epics.
        Assert.Equal(29, SaveData.Instance.CharacterIDs.Count);
        Assert.Equal(new[] { 2, 1, 0 }, SaveData.Instance.CharacterIDs.Take(3).Select(c => c.UpgradeID));
        Assert.Equal(2, SaveData.Instance.EpicCharacters.Count);
        Assert.Equal(640, SaveData.Instance.Gems);
        Assert.Equal("640", Text("Gems"));

        SaveData.Instance.Gems = 75;
        SaveData.Instance.CharacterIDs[7].UpgradeID = 1;
        SaveData.Instance.EpicCharacters[1].Unlock = true;
        // Saved and reloaded: gems, one upgrade and one unlock survive, and the total stays 31.
        GSF_SaveLoad.SaveProgress();
        SaveData.Instance = null;
        Run("scene sandbox");
        Assert.Equal(75, SaveData.Instance.Gems);
        Assert.Equal(1, SaveData.Instance.CharacterIDs[7].UpgradeID);
        Assert.True(SaveData.Instance.EpicCharacters[1].Unlock);
        Assert.Equal(31, SaveData.Instance.CharacterIDs.Count + SaveData.Instance.EpicCharacters.Count);
    }
}
