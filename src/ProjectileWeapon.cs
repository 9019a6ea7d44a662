/*
 * Fires one pooled projectile after a delay: WeaponAttack schedules FireWeapon through Invoke,
 * which spawns bulletPrefab at WeaponOrigin, copies this weapon's damage and target settings onto
 * its ProjectileBullet and pushes it along its forward axis with BulletForce.
 */
using UnityEngine;

public class ProjectileWeapon : MonoBehaviour
{
    public float WeaponDamage;
    public float BulletForce;
    public string CollisionMask;
    public int LayerIndex;
    public Transform WeaponOrigin;
    public GameObject bulletPrefab;
    
    private ProjectileBullet TempBullet;

    void FireWeapon()
    {
        Transform Spawn = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(bulletPrefab, WeaponOrigin.position, WeaponOrigin.rotation);
        TempBullet = Spawn.gameObject.GetComponent<ProjectileBullet>();
        TempBullet.BulletDamage = WeaponDamage;
        TempBullet.CollisionMask = CollisionMask;

        // Non-explosive bullets get a fixed layer per team name (10 for TeamA, 11 for TeamB); other
        // names leave the bullet's previous LayerIndex in place.
        if (!TempBullet.isExplosive) {
            if (CollisionMask == "TeamA") {
                TempBullet.LayerIndex = 10;
            }
            else if(CollisionMask == "TeamB") {
                TempBullet.LayerIndex = 11;
            }
        }
        else {
            // Explosive bullets take this weapon's LayerIndex, which their explosion uses as its
            // overlap layer.
            TempBullet.LayerIndex = LayerIndex;
        }
        Spawn.GetComponent<Rigidbody>().AddForce(Spawn.transform.forward * BulletForce);
        TempBullet = null;
    }
    public void WeaponAttack(float attackDelay)
    {
        // Invoke looks FireWeapon up by name, so renaming that method stops it from firing.
        Invoke("FireWeapon", attackDelay);
    }
}
