/*
 * Checks each weapon path in sandbox battles: arrows hitting and returning to the pool, a rock's
 * area blast and camera shake, an instant tank ray and its dead turret, a bomber dying from its
 * own attack, targeting that passes over a dragon, and a delayed, pooled projectile that hurts
 * only the masked team. Place selects a tab's k-th unit, clicks it at (x, z) and returns the
 * newest object that has an NPCBehaviour.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponTests : Play
{
    /// <summary>Selects the K-th unit of the tab's panel and clicks it onto the grid at (x, z); returns it.</summary>
    static NPCBehaviour Place(string tab, int k, int x, int z = 0)
    {
        Run("press " + tab, "wait 0.1", "press Unit(Clone) " + k, "click " + x + " " + z);
        // Assumes Engine.Objects lists objects in creation order, so the last NPCBehaviour is the
        // unit just placed.
        return Engine.Objects.Last(o => o.GetComponent<NPCBehaviour>() != null).GetComponent<NPCBehaviour>();
    }

    [Fact]
    public void ArcherArrowHurtsEnemyOnItsLayerThenGoesBackToPool()
    {
        Run("scene sandbox");
        NPCBehaviour archer = Place("Ranged", 1, 20), giant = Place("Heavy", 1, -20);
        Run("wait 0.1", "press StartBattle");
        // The Giant starts at 300, so a single arrow leaves 300 minus the archer's damage.
        Assert.True(Until(() => giant.Health < 300, 10));
        Assert.Equal(300 - archer.Damage, giant.Health);
        // The active arrow nearest the Giant is taken as the one that hit.
        ProjectileBullet arrow = Engine.Objects.Where(o => o.name == "Arrow(Clone)" && o.activeSelf).Select(o => o.GetComponent<ProjectileBullet>())
            .OrderBy(b => (b.transform.position - giant.transform.position).sqrMagnitude).First();
        Assert.Equal(11, arrow.LayerIndex);
        Assert.Equal(50, arrow.GetComponent<Rigidbody>().velocity.magnitude, 1);
        float hit = Time.time;
        Assert.True(Until(() => !arrow.gameObject.activeSelf, 3));
        // After the hit the pooled arrow deactivates DestroyTime later, within ±0.05 s.
        Assert.InRange(Time.time - hit, arrow.DestroyTime - 0.05f, arrow.DestroyTime + 0.05f);
    }

    [Fact]
    public void RockExplodesOnceOnGroundShakesCameraAndHurtsEnemiesWithinRadiusOnly()
    {
        Run("scene sandbox");
        NPCBehaviour friend = Place("Melee", 1, 12), near = Place("Melee", 1, -15), side = Place("Melee", 1, -17, 3), far = Place("Melee", 1, -22);
        // The team A friend is moved 3 from the blast point, just like side.
        friend.transform.position = new Vector3(-17, 0, -3);
        Run("wait 0.1", "press StartBattle", "wait 0.1");
        CameraMovement.Instance.shakeDuration = 1;
        Transform rock = PoolManager.Pools["Projectiles"].Spawn(Scenes.Rock, new Vector3(-17, 1, 0), Quaternion.identity);
        ProjectileBullet shot = rock.GetComponent<ProjectileBullet>();
        shot.LayerIndex = 11;
        shot.BulletDamage = 47;
        shot.CollisionMask = "TeamB";
        // Near is 2 away, side 3 and far 5 from the rock's landing point; the rock falls at 10 per
        // second.
        rock.GetComponent<Rigidbody>().velocity = Vector3.down * 10;
        Assert.False(CameraMovement.Instance.shaketrue);
        Assert.True(Until(() => Count("Explosion(Clone)") == 1, 1));
        Assert.True(CameraMovement.Instance.shaketrue);
        // 47 damage takes near and side from 100 to 53. Far is outside the radius and the friend
        // is not TeamB, so both keep 100.
        Assert.Equal(new float[] { 100, 53, 53, 100 }, new[] { friend, near, side, far }.Select(n => n.Health));
        PoolManager.Pools["Projectiles"].Spawn(Scenes.Arrow, rock.position, Quaternion.identity);
        // Health stays at 53 for a further 0.1 s, so the rock's blast hurts only once.
        Run("wait 0.1");
        Assert.Equal(new float[] { 53, 53 }, new[] { near, side }.Select(n => n.Health));
    }

    [Fact]
    public void TankRayHurtsAtOnceAndDeadTankTurretIsBuried()
    {
        Run("scene sandbox");
        NPCBehaviour tank = Place("Heavy", 4, 20), giant = Place("Heavy", 1, -20);
        GameObject turret = tank.Turret;
        Run("wait 0.1", "press StartBattle");
        Assert.True(Until(() => giant.Health < 300, 10));
        Assert.Equal(300 - tank.Damage, giant.Health);
        // The ray is a LineRenderer from the turret to the Giant, and the damage applies without
        // any projectile travelling.
        Assert.Equal(new[] { turret.transform.position, giant.transform.position }, Get<LineRenderer>("Ray(Clone)").positions);

        tank.ReceiveDamage(tank.Health);
        // After death the turret is detached, its collider and gravity are turned off, and a
        // ConstantForce moves it.
        Assert.True(Until(() => turret.GetComponent<ConstantForce>() != null, 6));
        Assert.Null(turret.transform.parent);
        Assert.False(turret.GetComponent<Collider>().enabled);
        Assert.False(turret.GetComponent<Rigidbody>().useGravity);
        float landed = turret.transform.position.y;
        Run("wait 2");
        // It sinks about 2 units in 2 s.
        Assert.InRange(turret.transform.position.y, landed - 2.2f, landed - 1.8f);
    }

    [Fact]
    public void KamikazeDiesAfterItsAttack()
    {
        Run("scene sandbox");
        NPCBehaviour bomber = Place("Melee", 10, 20), giant = Place("Heavy", 1, -20);
        // With the Giant unable to deal damage, the bomber can only die from its own attack, which
        // costs the Giant 80.
        giant.Damage = 0;
        GameObject unit = bomber.gameObject;
        Run("wait 0.1", "press StartBattle");
        Assert.True(Until(() => unit.name.EndsWith("(DEAD)"), 10));
        Assert.Equal("Bomber(DEAD)", unit.name);
        Assert.Equal(300 - 80, giant.Health);
    }

    [Fact]
    public void MeleeUnitSkipsNearerDragonForNearestOtherEnemy()
    {
        Run("scene sandbox");
        NPCBehaviour sword = Place("Melee", 1, 10), far = Place("Melee", 1, -30), near = Place("Melee", 1, -20, 5);
        // The dragon at (-5,2,0) is 15 from the sword at (10,0,0), against about 30.4 for near and
        // 40 for far, yet near is chosen.
        NPCBehaviour dragon = Object.Instantiate(Resources.Load<GameObject>("Army/29/29"), new Vector3(-5, 2, 0), Quaternion.Euler(0, 90, 0)).GetComponent<NPCBehaviour>();
        dragon.Team = NPCTeams.TeamB;
        dragon.CharacterId = 29;
        Run("wait 0.1", "press StartBattle");
        Assert.True(Until(() => sword.TargetAI_B != null, 10));
        Assert.Same(near, sword.TargetAI_B);
        Assert.Same(near.transform, sword.TargetAI_T);
    }

    [Fact]
    public void ProjectileWeaponFiresPooledBulletAfterDelayThatHurtsMaskedTeamOnly()
    {
        Run("scene sandbox");
        NPCBehaviour friend = Place("Melee", 1, 20), foe = Place("Melee", 1, -20);
        Run("wait 0.1");
        GameObject launcher = new GameObject("Launcher");
        launcher.transform.position = new Vector3(35, 1, 0);
        // A yaw of -90 faces -x, so the shot passes the friend at x=20 on its way to the foe at
        // x=-20.
        launcher.transform.rotation = Quaternion.Euler(0, -90, 0);
        ProjectileWeapon weapon = launcher.AddComponent<ProjectileWeapon>();
        weapon.bulletPrefab = Scenes.Arrow;
        weapon.WeaponOrigin = launcher.transform;
        weapon.CollisionMask = "TeamB";
        weapon.WeaponDamage = 30;
        weapon.BulletForce = 3000;
        // The 0.5 delay means no arrow exists after 0.4 s and one exists by 1.9 s. Only the TeamB
        // foe loses 30 health.
        weapon.WeaponAttack(0.5f);
        Run("wait 0.4");
        Assert.Equal(0, Count("Arrow(Clone)"));
        Run("wait 1.5");
        Assert.Equal(1, Count("Arrow(Clone)"));
        Assert.Equal(100, friend.Health);
        Assert.Equal(70, foe.Health);
    }
}
