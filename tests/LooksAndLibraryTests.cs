/*
 * Checks team colours on a unit's child renderers, the timed removal of a fallen tower's smoke,
 * the explosion copying its gradient into the particle system each frame, and
 * ColliderToRendererBoundsCache's rules for hits, misses and clearing. Part looks only at a unit's
 * direct children and throws when no child has the name.
 */
using System.Linq;
using LostPolygon.SwiftShadows;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class LooksAndLibraryTests : Play
{
    static T Part<T>(GameObject unit, string name)
    {
        return Enumerable.Range(0, unit.transform.childCount).Select(unit.transform.GetChild).First(c => c.name == name).GetComponent<T>();
    }

    [Fact]
    public void EachTeamWearsItsOwnColours()
    {
        // Each Shield is held hidden while its unit sets up, so only ChangeTexture colours it when shown.
        Run("scene sandbox", "press Unit(Clone) 1", "click 20 0");
        // Find skips inactive objects, so once shield A is hidden the next Find("Shield") returns
        // team B's shield.
        GameObject shieldA = Find("Shield");
        shieldA.SetActive(false);
        Run("click -20 0");
        GameObject shieldB = Find("Shield");
        shieldB.SetActive(false);
        Run("wait 0.1");
        shieldA.SetActive(true);
        shieldB.SetActive(true);
        Run("wait 0.1");
        for (int k = 1; k <= 2; k++)
        {
            GameObject unit = Find("Swordsman", k);
            string team = unit.GetComponent<NPCBehaviour>().Team.ToString();
            Assert.Equal(k == 1 ? "TeamA" : "TeamB", team);
            // The body material is named after the team plus " Infantry"; the shield and the child
            // "0" are named after the team alone.
            Assert.Equal(team + " Infantry", Part<SkinnedMeshRenderer>(unit, "Body").material.name);
            Assert.Equal(team, Part<MeshRenderer>(unit, "Shield").material.name);
            Assert.Equal(team, Part<MeshRenderer>(unit, "0").material.name);
        }
    }

    [Fact]
    public void SmokeOfAFallenTowerClearsAndExplosionTakesItsGradient()
    {
        // Heavy tab, unit 3 on team B's side gives the Mage Tower; Melee unit 1 gives a team A
        // Swordsman so the battle can start.
        Run("scene sandbox", "press Heavy", "wait 0.1", "press Unit(Clone) 3", "click -20 0", "press Melee", "wait 0.1", "press Unit(Clone) 1", "click 20 0", "press StartBattle");
        NPCBehaviour tower = Get<NPCBehaviour>("Mage Tower");
        // The smoke is the first child of the tower's DeadTower object.
        GameObject smoke = tower.DeadTower.transform.GetChild(0).gameObject;
        tower.ReceiveDamage(1e6f);
        float killed = Time.time;
        Run("wait 0.2");
        Assert.True(smoke.activeInHierarchy);
        while (smoke && Time.time - killed < 6) Engine.Frame();
        Assert.False(smoke);
        // The smoke must be gone between 5 and 5.2 s after the kill.
        Assert.InRange(Time.time - killed, 5, 5.2f);

        Transform fx = PoolManager.Pools["Projectiles"].Spawn(Scenes.Explosion, Vector3.zero, Quaternion.identity);
        particleColorChanger changer = fx.GetComponent<particleColorChanger>();
        // The gradient is replaced twice, and the same instance must reach colorOverLifetime after
        // one frame each time, not just on spawn.
        for (int i = 0; i < 2; i++)
        {
            changer.colorChangeList[0].customer_Gradient = new Gradient();
            Engine.Frame();
            Assert.Same(changer.colorChangeList[0].customer_Gradient, fx.GetComponent<ParticleSystem>().colorOverLifetime.color);
        }
    }

    [Fact]
    public void BoundsCacheKeepsFirstAnswersButNoMissesUntilCleared()
    {
        ColliderToRendererBoundsCache cache = new ColliderToRendererBoundsCache();
        GameObject shown = new GameObject("Shown", typeof(BoxCollider), typeof(MeshRenderer)), bare = new GameObject("Bare", typeof(BoxCollider));
        BoxCollider a = shown.GetComponent<BoxCollider>(), b = bare.GetComponent<BoxCollider>();
        shown.transform.position = new Vector3(1, 2, 3);
        bare.transform.position = new Vector3(7, 0, 0);

        // With a renderer present the lookup succeeds: a unit box at (1,2,3).
        Assert.True(cache.GetRendererBoundsFromCollider(a, out Bounds first));
        Assert.Equal(new Bounds(new Vector3(1, 2, 3), Vector3.one), first);
        // After the move the cached bounds are returned unchanged.
        shown.transform.position = new Vector3(5, 0, 0);
        Assert.True(cache.GetRendererBoundsFromCollider(a, out Bounds kept));
        Assert.Equal(first, kept);

        // A collider without a renderer fails, and that failure is not stored: once a renderer is
        // added the same collider succeeds at (7,0,0).
        Assert.False(cache.GetRendererBoundsFromCollider(b, out _));
        bare.AddComponent<MeshRenderer>();
        Assert.True(cache.GetRendererBoundsFromCollider(b, out Bounds late));
        Assert.Equal(new Vector3(7, 0, 0), late.center);

        // Clear drops stored entries, so the moved object is now read at (5,0,0).
        cache.Clear();
        Assert.True(cache.GetRendererBoundsFromCollider(a, out Bounds fresh));
        Assert.Equal(new Vector3(5, 0, 0), fresh.center);
    }
}
