/*
 * Checks the menu's upgrade shop: buying a level spends gems and saves, a purchase with too few
 * gems is refused, and the last level is shown as such. It also checks that a bought level sets
 * the coin price and stats of units placed in a level. The helpers read the meta stats for one
 * character and level, and the k-th Buy button and its label.
 */
using System.IO;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : Play
{
    static CharacterAttribute Stats(int id, int level)
    {
        return GameMeta.GetMetaList()[id].CharacterAttributes[level];
    }

    static Button Buy(int k)
    {
        return Get<Button>("Buy", k);
    }

    static string Price(int k)
    {
        return Buy(k).GetComponentInChildren<Text>().text;
    }

    [Fact]
    public void UpgradeIsBoughtShownAndUsed()
    {
        // A save holding only gems is topped up, so all 29 regular rows appear.
        File.WriteAllText(SaveFile, "{\"Gems\":1000}");
        Run("scene menu", "wait 0.1");
        Assert.Equal(29, Count("Row(Clone)"));
        UpgradeInfo row = Get<UpgradeInfo>("Row(Clone)", 1);
        Assert.Equal(new[] { "Swordsman", "100", "20", "30", "0" }, new[] { row.TroopName.text, row.Health.text, row.Damage.text, row.Speed.text, row.Icon.sprite.name });
        Assert.Equal(Stats(0, 1).GemsPrice.ToString(), Price(1));
        Assert.Equal("1000", Text("Gems"));

        // Buying moves character 0 to level 1, takes its gem price from 1000, writes the save and
        // shows the level-2 price.
        Run("press Buy 1");
        Assert.Equal(1, SaveData.Instance.CharacterIDs[0].UpgradeID);
        Assert.Equal(Stats(0, 1).Health.ToString(), row.Health.text);
        string gems = (1000 - Stats(0, 1).GemsPrice).ToString();
        Assert.Equal(gems, Text("Gems"));
        Assert.Contains("\"Gems\":" + gems, File.ReadAllText(SaveFile));
        Assert.Equal(Stats(0, 2).GemsPrice.ToString(), Price(1));

        Run("scene level 1", "wait 0.1");
        Assert.Equal(Stats(0, 1).CoinsPrice.ToString(), Get<ShowImageOnButtons>("Unit(Clone)", 1).PriceTextBox.text);
        Run("press Unit(Clone) 1", "click 20 0");
        // Level 1 already holds a Swordsman, so the newly placed one is the second found.
        Assert.Equal(Stats(0, 1).Health, Get<NPCBehaviour>("Swordsman", 2).Health);
    }

    [Fact]
    public void TooFewGemsChangeNothingButTheSaveIsWritten()
    {
        File.WriteAllText(SaveFile, "{\"Gems\":100}");
        Run("scene menu", "wait 0.1");
        // Deleting the file shows that a refused purchase still writes the save, while gems,
        // level, price and button stay as they were.
        File.Delete(SaveFile);
        Run("press Buy 1");
        Assert.Equal(0, SaveData.Instance.CharacterIDs[0].UpgradeID);
        Assert.Equal("100", Text("Gems"));
        Assert.Equal(Stats(0, 1).GemsPrice.ToString(), Price(1));
        Assert.True(Buy(1).interactable);
        Assert.True(File.Exists(SaveFile));
    }

    [Fact]
    public void LastLevelIsFull()
    {
        // Character 1 starts at level 2 and shows "MAX" with its button disabled.
        File.WriteAllText(SaveFile, "{\"CharacterIDs\":[{\"CharacterID\":0,\"UpgradeID\":1},{\"CharacterID\":1,\"UpgradeID\":2}],\"Gems\":1000}");
        Run("scene menu", "wait 0.1");
        Assert.Equal("MAX", Price(2));
        Assert.False(Buy(2).interactable);

        // Buying takes character 0 from 1 to 2, and its button then reads "full" and is disabled.
        Run("press Buy 1");
        Assert.Equal(2, SaveData.Instance.CharacterIDs[0].UpgradeID);
        Assert.Equal("full", Price(1));
        Assert.False(Buy(1).interactable);
        Assert.Equal((1000 - Stats(0, 2).GemsPrice).ToString(), Text("Gems"));
        Assert.Equal(Stats(0, 2).Damage.ToString(), Get<UpgradeInfo>("Row(Clone)", 1).Damage.text);
    }
}
