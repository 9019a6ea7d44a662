/*
 * Delivers a unit's attacks. Init picks the opposing team's mask from the owner, and FireWeapon,
 * called by the owner's attack timer, either damages the current target directly (melee) or spawns
 * a pooled projectile. Ray-type projectiles draw from the turret to the target and damage at once;
 * other projectiles get damage, mask and layer and are pushed by physics. After a projectile shot,
 * TargetOffset re-aims the origin for the next one.
 */
using UnityEngine;
using PathologicalGames;

public class NPCWeapon : MonoBehaviour
{

	//Weapon
	[Header("Weapon Properties")]
	public NPCWeapons Weapon;
	public string TargetMask;
	public float DamageAmount;
	public AudioClip AttackSound;
    public GameObject spark;
    public Transform sparkOrigin;
	public Transform sparkOrigin1;

	//Projectile
	[Header("Projectile Properties")]
	public GameObject BulletPrefab;
	public Transform ProjectileOrigin;
	public float AttackDelay = 1;
	public float Force = 10;
	public float OriginOffset = 0;
	private ProjectileWeapon projectileWeapon;

	private NPCBehaviour	NPC_Main;
	private ProjectileBullet TempBullet;
	private int TargetLayerMask;
    private AudioSource Audio;

    private Quaternion rotation;
	
	public void Init(NPCBehaviour Behaviour)
	{	
		NPC_Main = Behaviour;
        Audio = GetComponent<AudioSource>();

		if (NPCManager.Instance.IsPlayerNPC(NPC_Main.Team))
		{
			TargetMask = "TeamB";
		}
		else
		{
			TargetMask = "TeamA";
		}
		
		switch (Weapon)
		{
			case NPCWeapons.MELEE	:	
				break;
			case NPCWeapons.PROJECTILE	:
				// Physics bullets use this copy taken at Init, while melee and ray hits read
				// NPC_Main.Damage when they land.
				DamageAmount = NPC_Main.Damage;
				TargetLayerMask = 1 << LayerMask.NameToLayer(TargetMask);
				break;
		}

	}

	public void FireWeapon()
	{
		switch (Weapon)
		{
			case NPCWeapons.MELEE	:
				FireMeleeWeapon();		
				break;
			case NPCWeapons.PROJECTILE	:
				FireProjectileWeapon();
				TargetOffset();
				break;
		}
		Audio.PlayOneShot(AttackSound);
	}
		
	public void FireMeleeWeapon()
	{
        if (spark != null && sparkOrigin != null && NPC_Main.Era == NPCEra.Dragon)
        {
            Transform sparks = PoolManager.Pools["Projectiles"].Spawn(spark, sparkOrigin.position, sparkOrigin.rotation);
            sparks.parent = sparkOrigin.transform;
			PoolManager.Pools["Projectiles"].Despawn(sparks, 3.0f);
        }

		// Only an object named exactly Giant shakes the camera, 0.5 s after the hit; Invoke finds
		// ShakeCamera by its name string.
		if(gameObject.name == "Giant")
		{
			Invoke("ShakeCamera", 0.5f);
		}

		NPC_Main.TargetAI_B.ReceiveDamage(NPC_Main.Damage);
	}

	private void ShakeCamera()
	{
		CameraMovement.Instance.CameraShake();
	}


	public void FireProjectileWeapon()
	{

		if (spark != null && sparkOrigin != null)
		{
			Transform sparks = PoolManager.Pools["Projectiles"].Spawn(spark, sparkOrigin.position, sparkOrigin.rotation);
			PoolManager.Pools["Projectiles"].Despawn(sparks, 0.05f);
		}
		
		if (spark != null && sparkOrigin1 != null)
		{
			Transform sparks = PoolManager.Pools["Projectiles"].Spawn(spark, sparkOrigin1.position, sparkOrigin1.rotation);
			PoolManager.Pools["Projectiles"].Despawn(sparks, 0.05f);
		}

		Transform projectile = PoolManager.Pools["Projectiles"].Spawn(BulletPrefab, ProjectileOrigin.position, ProjectileOrigin.rotation);
		// Ray-style projectiles deal damage as soon as they fire and return to the pool after 0.5
		// s; they are not bullets.
		if(projectile.GetComponent<rayshoot>() != null)
		{
			projectile.GetComponent<rayshoot>().AimPoint = NPC_Main.TargetAI_T.position;
			projectile.GetComponent<rayshoot>().StartPoint = NPC_Main.Turret.transform.position;
			projectile.GetComponent<rayshoot>().DrawRay();
			NPC_Main.TargetAI_B.ReceiveDamage(NPC_Main.Damage);
        	PoolManager.Pools["Projectiles"].Despawn(projectile, 0.5f);
			return;
		}

		TempBullet = projectile.gameObject.GetComponent<ProjectileBullet>();
		TempBullet.BulletDamage = DamageAmount;
		TempBullet.CollisionMask = TargetMask;
		
		if (TempBullet.isExplosive == false)
		{
			// Both bullet kinds use the same mapping: a TeamA target gives layer index 10, and any
			// other gives 11.
			if (TargetMask.Equals("TeamA"))
			{
				TempBullet.LayerIndex = 10;
			}
			else
			{
				TempBullet.LayerIndex = 11;
			}
		}
		else
		{
			if (TargetMask.Equals("TeamA"))
			{
				TempBullet.LayerIndex = 10;
			}
			else
			{
				TempBullet.LayerIndex = 11;
			}
		}
		
		// The force is applied once with the default ForceMode.Force, along the origin's forward
		// as TargetOffset set it after the previous shot.
		projectile.gameObject.GetComponent<Rigidbody>().AddForce(projectile.transform.forward * Force);
		TempBullet = null;
	}

	private void TargetOffset()
	{
		Vector3 targetDirection = NPC_Main.TargetAI_T.position - ProjectileOrigin.position;
		
		// The aim is lifted by OriginOffset times distanceToTarget / 15, and that distance is
		// squared: OriginOffset 1 at 15 units (225 squared) lifts it 15 units. Slerp clamps its
		// factor, so at normal frame times the origin snaps to the new aim.
		rotation = Quaternion.LookRotation(targetDirection + new Vector3(0, (OriginOffset * (NPC_Main.distanceToTarget / 15)), 0));
		ProjectileOrigin.rotation = Quaternion.Slerp(ProjectileOrigin.rotation, rotation, Time.deltaTime * 250);
	}
}
