/*
 * Checks unit placement on the grid in a budgeted level and in the sandbox. It covers refusals for
 * no selection, wrong side, an occupied cell, cost and a full team, removal with a refund, and how
 * price and member labels change. Labels reads a team's price and member texts, and Price reads a
 * character's level-0 coin price from the meta list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlacementTests : Play
{
    static string[] Labels(string team)
    {
        return new[] { Text(team + "_Price"), Text(team + "_Members") };
    }

    static int Price(int id)
    {
        return GameMeta.GetMetaList()[id].CharacterAttributes[0].CoinsPrice;
    }

    [Fact]
    public void LevelPlacementRefusalsAndRemoval()
    {
        // A click with no unit selected places nothing: 1000 coins left, 0 of 3 members.
        Run("scene level 1", "wait 0.1", "click 20 0");
        Assert.Equal(new[] { "1000", "0/3" }, Labels("TeamA"));
        Assert.Equal(0, Host.Find("TeamA").transform.childCount);

        // Unit button 5 is meta ID 4. Of the three clicks only the first lands: (20,0) is then
        // taken and (-20,0) is on team B's side.
        Run("press Unit(Clone) 5", "click 20 0", "click 20 0", "click -20 0");
        GameObject knight = Find("Knight");
        Assert.Equal(new Vector3(20, 0, 0), knight.transform.position);
        Assert.Equal(270, knight.transform.eulerAngles.y, 1);
        Assert.Equal(Host.Find("TeamA").transform, knight.transform.parent);
        CharacterAttribute stats = GameMeta.GetMetaList()[4].CharacterAttributes[0];
        Assert.Equal(new[] { stats.Health, stats.Damage, stats.Speed }, new[] { knight.GetComponent<NPCBehaviour>().Health, knight.GetComponent<NPCBehaviour>().Damage, knight.GetComponent<NPCMovement>().MoveSpeed });
        Assert.Equal(new[] { (1000 - Price(4)).ToString(), "1/3" }, Labels("TeamA"));

        // Heavy unit 1 (ID 20) is bought; unit 4 (ID 23) is refused because the remaining coins
        // are less than its price.
        Run("press Heavy", "wait 0.1", "press Unit(Clone) 1", "click 15 5", "press Unit(Clone) 4", "click 25 5");
        int left = 1000 - Price(4) - Price(20);
        Assert.True(left < Price(23));
        Assert.Equal(new[] { left.ToString(), "2/3" }, Labels("TeamA"));

        // The first Swordsman fills the team to 3/3, so the click at (25,-5) is refused.
        Run("press Melee", "wait 0.1", "press Unit(Clone) 1", "click 15 -5", "click 25 -5");
        Assert.Equal(new[] { (left - Price(0)).ToString(), "3/3" }, Labels("TeamA"));
        Assert.Equal(3, Host.Find("TeamA").transform.childCount);

        // In remove mode the button shows the "Place" sprite. Clicking the Knight deletes it,
        // refunds Price(4) and takes it out of TeamA_NPC.
        Run("press AddRemove");
        Assert.Equal("Place", Get<Image>("AddRemove").sprite.name);
        Run("click 20 0", "wait 0.1");
        Assert.Equal(new[] { (left - Price(0) + Price(4)).ToString(), "2/3" }, Labels("TeamA"));
        Assert.Equal(0, Count("Knight"));
        Assert.DoesNotContain(NPCManager.Instance.TeamA_NPC, n => n.AI.name == "Knight");
        Assert.Equal(2, NPCManager.Instance.TeamACount);
        // Back in place mode the freed cell takes a unit again.
        Run("press AddRemove", "click 20 0");
        Assert.Equal("Remove", Get<Image>("AddRemove").sprite.name);
        Assert.Equal("3/3", Text("TeamA_Members"));
    }

    [Fact]
    public void SandboxPlacesAndRemovesOnBothGrids()
    {
        SaveData.Instance.EpicCharacters[0].Unlock = true;
        Run("scene sandbox", "wait 0.1");
        Assert.Equal("SandBox", Text("Instruction"));
        // In the sandbox the price labels count coins spent from 0, and each team has 5 slots.
        Assert.Equal(new[] { "0", "0/5", "0", "0/5" }, Labels("TeamA").Concat(Labels("TeamB")));

        // Team B gets two Swordsmen; the third found is team B's, facing y 90.
        Run("press Unit(Clone) 1", "click 20 0", "click -20 0", "click -20 5");
        Assert.Equal(new[] { Price(0).ToString(), "1/5", (2 * Price(0)).ToString(), "2/5" }, Labels("TeamA").Concat(Labels("TeamB")));
        Assert.Equal(NPCTeams.TeamB, Find("Swordsman", 3).GetComponent<NPCBehaviour>().Team);
        Assert.Equal(90, Find("Swordsman", 3).transform.eulerAngles.y, 1);

        // The Epic tab, unlocked in the save, gives the Dragon (ID 29) at height 2. Team B already
        // holds 2, so only 3 of the 4 team B clicks succeed.
        Run("press Epic", "wait 0.1", "press Unit(Clone) 1", "click 25 -5", "click -20 -5", "click -25 0", "click -25 5", "click -25 -5");
        Assert.Equal(2, Find("Dragon").transform.position.y, 3);
        Assert.Equal("2/5", Text("TeamA_Members"));
        Assert.Equal("5/5", Text("TeamB_Members"));
        Assert.Equal(5, Host.Find("TeamB").transform.childCount);

        // Removing one Swordsman from each side leaves team A one dragon and team B one Swordsman
        // plus three dragons.
        Run("press AddRemove", "click -20 0", "click 20 0", "wait 0.1");
        int dragon = Price(29);
        Assert.Equal(new[] { dragon.ToString(), "1/5", (Price(0) + 3 * dragon).ToString(), "4/5" }, Labels("TeamA").Concat(Labels("TeamB")));
        Assert.Equal(4, NPCManager.Instance.TeamBCount);
        Assert.Equal(1, NPCManager.Instance.TeamACount);
    }
}
