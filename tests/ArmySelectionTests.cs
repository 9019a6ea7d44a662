using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArmySelectionTests : Play
{
    static CharacterAttribute Stats(int id, int level)
    {
        return GameMeta.GetMetaList()[id].CharacterAttributes[level];
    }

    [Fact]
    public void PanelsAreFilledAndAPressSelectsTheUnit()
    {
        SaveData.Instance.CharacterIDs[4].UpgradeID = 1;
        Run("scene level 1", "wait 0.1");
        InstantiateButtons[] panels = Engine.Objects.Select(o => o.GetComponent<InstantiateButtons>()).Where(p => p != null).ToArray();
        Assert.Equal(new[] { 10, 10, 9, 2 }, panels.Select(p => p.transform.childCount));
        Assert.Equal(10, Count("Unit(Clone)"));
        for (int id = 0; id < 10; id++)
        {
            ShowImageOnButtons button = Get<ShowImageOnButtons>("Unit(Clone)", id + 1);
            Assert.Equal(Stats(id, id == 4 ? 1 : 0).CoinsPrice.ToString(), button.PriceTextBox.text);
            Assert.Equal(id.ToString(), button.img.sprite.name);
        }

        Run("press Unit(Clone) 5");
        CharacterAttribute knight = Stats(4, 1);
        Assert.Equal(new[] { knight.Damage, knight.Speed, knight.Health, knight.HitAccuracy }.Select(v => v.ToString()), new[] { "Damage", "Speed", "Health", "DamageRate" }.Select(Text));
        Assert.Equal(Find("Unit(Clone)", 5).transform, Find("Specification").transform.parent);
        Assert.Same(Resources.Load<GameObject>("Army/4/4"), GameManager.Instance.Prefab_to_Instantiate);
        Assert.Equal("Knight", GameManager.Instance.MetaOfPlayer.CharacterName);
        Assert.Equal(knight.CoinsPrice, GameManager.Instance.PriceOfObjectToInstantiate);
        Assert.Equal(1, GameManager.Instance.UpgradeId);
    }

    [Fact]
    public void ClassButtonsTabsAndLockedEpics()
    {
        SaveData.Instance.EpicCharacters[1].Unlock = true;
        Run("scene sandbox", "press ClassButton 2");
        Assert.Equal(Stats(1, 0).Damage.ToString(), Text("Damage"));
        Assert.Equal("Spearman", GameManager.Instance.MetaOfPlayer.CharacterName);

        Run("press Epic", "wait 0.1");
        Assert.Equal(new[] { "EpicPanel" }, new[] { "MeleePanel", "RangedPanel", "HeavyPanel", "EpicPanel" }.Where(p => Host.Find(p).activeSelf));
        Assert.Equal(Find("Epic").transform, Find("Highlight").transform.parent);
        Assert.Equal(new[] { "Locked", Stats(30, 0).CoinsPrice.ToString() }, new[] { 1, 2 }.Select(k => Get<ShowImageOnButtons>("Unit(Clone)", k).PriceTextBox.text));

        Run("press Unit(Clone) 1");
        Assert.False(Host.Find("Specification").activeInHierarchy);
        Assert.Equal(Find("Unit(Clone)", 1).transform, Find("Locked").transform.parent);
        Assert.Equal("Spearman", GameManager.Instance.MetaOfPlayer.CharacterName);

        Run("press Unit(Clone) 2");
        Assert.False(Host.Find("Locked").activeSelf);
        Assert.Equal(Find("Unit(Clone)", 2).transform, Find("Specification").transform.parent);
        Assert.Equal("Titan", GameManager.Instance.MetaOfPlayer.CharacterName);

        Run("press Ranged", "wait 0.1");
        Assert.True(Host.Find("RangedPanel").activeSelf && !Host.Find("EpicPanel").activeSelf);
        Assert.Equal(Find("Ranged").transform, Find("Highlight").transform.parent);
    }
}
