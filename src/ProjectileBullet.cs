/*
 * Drives one projectile from the "Projectiles" pool. It plays its fire sound on enable and damages
 * a unit whose layer equals LayerIndex on trigger contact. Explosive shots also damage every
 * NPCBehaviour within ExplosionRadius on that layer. ProjectileWeapon sets the damage, mask and
 * layer before launch, each hit path hands the shot back to the pool, and OnDespawned clears
 * velocity, the Exploded flag and any explosion effect.
 */
using UnityEngine;

public class ProjectileBullet : MonoBehaviour
{
    public enum BulletType
    {
        Arrow_Rock,
        Caster
    }

    [Header("Bullet Properties")]
    public float BulletDamage = 10f;
    public string CollisionMask;
    public int LayerIndex;
    public float DestroyTime = 2f;
    public AudioClip FireSound;
    public BulletType type;

    [Header("Explosion Properties")]
    public bool isExplosive;
    public GameObject ExplosionEffect;
    public float ExplosionRadius;
    public AudioClip ExplosionSound;

    Transform Self;
    Rigidbody RB;
    AudioSource Audio;
    /// <summary>
    /// Blocks a second explosion from the same shot; OnDespawned clears it.
    /// </summary>
    bool Exploded;
    /// <summary>
    /// Explosion effect spawned on impact; OnDespawned returns it to the pool 0.5 seconds later.
    /// </summary>
    Transform particle;

    void Awake()
    {
        Self = GetComponent<Transform>();
        RB = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Runs on every activation, so a reused shot replays its fire sound; an AudioSource is
    /// required on the object.
    /// </summary>
    void OnEnable()
    {
        Audio.PlayOneShot(FireSound);
    }
    void OnSpawned() {
        // Runs on every pool spawn, so each caster shot has its timed despawn.
        if (type == BulletType.Caster) {
            DespawnObject(DestroyTime + 3f);
        }
    }
    void ActivateExplosion()
    {
        Vector3 explosionPos = Self.position;
        // LayerIndex is a layer number, as OnTriggerEnter compares it, so the mask is that layer's
        // bit.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, ExplosionRadius, 1 << LayerIndex);

        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<NPCBehaviour>())
            {
                colliders[i].GetComponent<NPCBehaviour>().ReceiveDamage(BulletDamage);
            }
                
        }
    }
    void OnTriggerEnter(Collider Col)
    {
        // Explosive shots explode on their first trigger contact with layer 6; any other contact,
        // or one after exploding, falls through to the single-target check on LayerIndex.
        if (isExplosive && !Exploded && Col.gameObject.layer == 6)
        {
            Exploded = true;
            ActivateExplosion();
        }
        else if(Col.gameObject.layer == LayerIndex)
        {
            if (isExplosive) {
                CameraMovement.Instance.CameraShake();
            }
            // The collider on LayerIndex must carry NPCBehaviour. A Dragon-era target despawns the
            // shot at once, while any other target leaves it for DestroyTime seconds.
            Col.GetComponent<NPCBehaviour>().ReceiveDamage(BulletDamage);

            if (Col.GetComponent<NPCBehaviour>().Era == NPCEra.Dragon) {
                DespawnObject(0f);
                CameraMovement.Instance.CameraShake();
            }
            else {
                DespawnObject(DestroyTime);
            }
            
        }
                
    }

    void OnCollisionEnter(Collision Col)
    {
      if(isExplosive && Exploded==false)
        {
            Audio.PlayOneShot(ExplosionSound);

            particle = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(ExplosionEffect,Col.contacts[0].point,Quaternion.identity);

            CameraMovement.Instance.CameraShake();
            ActivateExplosion();
            // Called directly to clear velocity and queue the effect's despawn in 0.5 seconds;
            // Exploded is set after it, so it holds until the pool despawns the shot.
            OnDespawned();
            Exploded = true;
            // After the explosion, LayerIndex is set again from the layer named by CollisionMask.
            LayerIndex = LayerMask.NameToLayer(CollisionMask);
        }
       DespawnObject(DestroyTime);

    }

    void DespawnObject(float Timer)
    {
        PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(transform, Timer);
    }

    void OnDespawned()
    {
        RB.velocity = Vector3.zero;
        RB.angularVelocity = Vector3.zero;
        Exploded = false;
        if (particle != null) {
            PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(particle, 0.5f);
            particle = null;
        }
    }
}
