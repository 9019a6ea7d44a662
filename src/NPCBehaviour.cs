/*
 * Drives one battlefield unit. Setup applies upgrade stats, keeps the matching level model,
 * registers with NPCManager and recolors meshes by team; then NPCStateManager's loop calls Idle,
 * Search, Chase, Attack or Dead once per tick, and these request the next state through
 * ChangeNPCState. The target is the shared pair TargetAI_T and TargetAI_B, filled by Search and
 * cleared on Idle or a new search. Ranges are compared with squared distances and attacks fire
 * from a counter advanced each tick. Units attacking this one register in NPCAttackers, which
 * changes the flag Search passes to FindNearestNPC.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class NPCBehaviour : MonoBehaviour
{
	
	#region Variables

	//Attributes
	[Header("Identity")]
	public int ID = 0;
	public NPCTeams Team;
	public NPCTypes NPCType;
	public NPCEra Era;
	public AudioClip Clip;

	[Header("Base Attributes")]
	public float Health = 100;
	public float Damage = 100;
	public int CurrentAttackers = 0;
	public List<NPCs> NPCAttackers;
	
	[Header("Attack Behaviour")]
	[Range(0,5000)]
	public float AttackRange = 50;
	public float MinAttackDelay = 2;
	public float MaxAttackDelay = 5;
	public int MaxAttackers = 3;
	private float BaseAttackRange;

    public int CharacterId = 0;
    public int UpgradeId = 0;
	
	[Header("Effect Attributes")]
	public GameObject BloodEffect;
	public GameObject EffectPoint;
	public GameObject DeadTower;
	public GameObject ExplosionParticle;
	public GameObject[] Levels;
	public GameObject Turret;

	private Transform Self;
	private NPCStateManager NPC_State;
	private NPCAnimator NPC_Anim;
    private AudioSource Source;

	[HideInInspector]
	public NPCMovement NPC_Mover;
	private NPCWeapon NPC_Weapon;

	//AI
	[Header("AI Variables")]
	public float IdleTime = 0.5f;
	
	[HideInInspector]
	public BoxCollider boxCol;	

	/// <summary>
	/// Counted in FSM ticks, since AttackTime grows 0.1 per tick: the initial 1 fires after about
	/// ten ticks, and later delays are rerolled between MinAttackDelay and MaxAttackDelay.
	/// </summary>
	private float AttackDelay = 1;
	public float AttackTime = 0;
	
	public Transform TargetAI_T;
	public NPCBehaviour TargetAI_B;

	//State Helpers
	public float distanceToTarget = 0;
	private Vector3 directionToTarget = new Vector3();
	public float angleToTarget = 0;

    //Effect
	private Transform particle = null;

	//Materials
	[Header("Materials")]
	public Material MaterialTeamA;
	public Material MaterialTeamB;

	private List<SkinnedMeshRenderer> skin_mesh;
	private List<MeshRenderer> mesh_renderer;

	#endregion

	#region Levelling
	
	/// <summary>
	/// Only TeamB units outside sandbox take Health, Damage and Speed from GameMeta; this runs
	/// before the weapon and mover Init, so the weapon's damage copy and the AIPath speed pick
	/// these values up.
	/// </summary>
	private void LevelInstantiate()
	{

		if (!GameManager.Instance.Sandbox && Team == NPCTeams.TeamB)
		{
			//Health and Damage
			Health = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Health;
			Damage = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Damage;
			//Movement Speed
					GetComponent<NPCMovement>().MoveSpeed = GameMeta.GetCharacterMeta(CharacterId, UpgradeId).CharacterAttributes.Speed;
		
			//Deactivate Levels that not player's GameObject
			for (int i = 0; i < Levels.Length; i++)
			{
				// Level children must be named as plain integers or int.Parse throws; levels not
				// matching this unit's UpgradeId are hidden, then those not matching the game's
				// UpgradeId are destroyed.
				if (Levels[i] != null && UpgradeId != int.Parse(Levels[i].name))
				{
					Levels[i].SetActive(false);
				}
			}
			

			for (int i = 0; i < Levels.Length; i++)
			{
				//Destroy Levels that not player's GameObject
				if (Levels[i] != null && GameManager.Instance.UpgradeId != int.Parse(Levels[i].name))
				{
					Destroy(Levels[i]);
				}
			}
		}	
	}

	#endregion

	#region Initialization
	
	public void InitializeNPCBehaviour()
	{
		LevelInstantiate();

		//Initiate list
		skin_mesh = new List<SkinnedMeshRenderer>();
		mesh_renderer = new List<MeshRenderer>();

		//Deactivate Levels that not player's GameObject
		for (int i = 0; i < Levels.Length; i++)
		{
			// This pass runs for every team and keys on the game-wide UpgradeId, so player units
			// also keep only that level model.
			if (Levels[i] != null && GameManager.Instance.UpgradeId != int.Parse(Levels[i].name))
			{
				Levels[i].SetActive(false);
			}
		}
		
		//Initialize Components of this AI
		if(Era == NPCEra.Tanks)
		{
			// Tanks aim and measure from the turret but register under the root transform.
			Self = Turret.GetComponent<Transform>();
			NPCManager.Instance.AddToNPCList(Team, this, transform);
		}
		else
		{
			Self = GetComponent<Transform>();
			NPCManager.Instance.AddToNPCList(Team, this, Self);
		}
		
        Source = GetComponent<AudioSource>();
		boxCol = GetComponent<BoxCollider>();
		NPC_State = GetComponent<NPCStateManager>();
		NPC_Anim = GetComponent<NPCAnimator>();
		NPC_Mover = GetComponent<NPCMovement>();
		NPC_Weapon = GetComponent<NPCWeapon>();
		NPC_Weapon.Init(this);

		//Initialize state AI
		NPC_Anim.Init();
		NPC_Mover.Init();
		
		//Identity
		ID = GetInstanceID();
		BaseAttackRange = AttackRange;

		//Destroy Levels that not player's GameObject
		for (int i = 0; i < Levels.Length; i++)
		{
			if (Levels[i] != null && GameManager.Instance.UpgradeId != int.Parse(Levels[i].name))
			{
				Destroy(Levels[i]);
			}			
		}

		//Changing Material
		GetComponentsInChildren<SkinnedMeshRenderer>(skin_mesh);
		GetComponentsInChildren<MeshRenderer>(mesh_renderer);
		ChangeMaterial(mesh_renderer, skin_mesh);
	}
	
	/// <summary>
	/// Only TeamA and TeamB get a material; setting .material gives each renderer its own material
	/// instance.
	/// </summary>
	private void ChangeMaterial(List<MeshRenderer> mesh_render, List<SkinnedMeshRenderer> skin_meshed)
	{
		//Find all Mesh Renderer that exist on this gameObject
		for (int i = 0; i < mesh_render.Count; i++)
		{
			if( Team == NPCTeams.TeamA)
			{
				mesh_render[i].material = MaterialTeamA;
			}
			else if( Team == NPCTeams.TeamB)
			{
				mesh_render[i].material = MaterialTeamB;
			}
		}
		
		//Find all Skinned Mesh Renderer that exist on this gameObject
		for (int i = 0; i < skin_meshed.Count; i++)
		{
			if( Team == NPCTeams.TeamA)
			{
				skin_meshed[i].material = MaterialTeamA;
			}
			else if( Team == NPCTeams.TeamB)
			{
				skin_meshed[i].material = MaterialTeamB;
			}
		}
	}
	
	#endregion
	
	#region AI State
	
	/// <summary>
	/// Clears the target each tick; IdleTime climbs 0.1 per tick to 2, so the first idle lasts
	/// about 15 ticks from its 0.5 start and later ones about 20, then Search runs.
	/// </summary>
	public void Idle()
	{
		TargetAI_T = null;
		TargetAI_B = null;

		NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);
		NPC_State.ChangeNPCState(NPCStates.Idle);
		
		IdleTime += 0.1f;
		if (IdleTime >= 2)
		{
			IdleTime = 0;
			NPC_State.ChangeNPCState(NPCStates.Search);
		}
	}
	
	public void Search()
	{	
		NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);

		if (TargetAI_B == null)
		{
            RefreshAttackersList();

			//Search for any target
			if(!LookForTarget())
			{
				//If no Target then Idle
				NPC_Mover.StopMovement();
				NPC_State.ChangeNPCState(NPCStates.Idle);		
			}
			else
			{
				NPC_Mover.StartMovement(TargetAI_T);
				EraFilter();
				//If found target then Chase
				NPC_State.ChangeNPCState(NPCStates.Chase);
			}
		}
	}
	
	/// <summary>
	/// Each new target starts from the unit's own AttackRange. Only tanks change anything here. A
	/// melee target shrinks AttackRange to 10, which is squared, so about 3.16 units.
	/// </summary>
	public void EraFilter()
	{
		AttackRange = BaseAttackRange;
		switch(TargetAI_B.Era)
		{
			case NPCEra.Backline	:
				break;
			case NPCEra.Kamikaze	:
				break;
			case NPCEra.MageTower	:
				break;
			case NPCEra.Tanks	:
				
				if(TargetAI_B.NPC_Weapon.Weapon == NPCWeapons.MELEE)
				{
					AttackRange = 10;
				}
				
				NPC_Mover.StartMovement(TargetAI_T);
					
				//If found target then Chase
				NPC_State.ChangeNPCState(NPCStates.Chase);

				break;
			case NPCEra.Dragon	:
				break;
			default 	:
				break;
		}
	}
	
	public void Chase()
	{
		if (TargetAI_B != null)
		{		
			NPC_Anim.UpdateAnimator(NPC_Anim.ChaseState);
		
			//Check for Distance (Kind of Hack, needed to squared distance to make performance fix)
			if (DistanceToTarget() > AttackRange && TargetAI_B != null)
			{
				NPC_State.ChangeNPCState(NPCStates.Chase);
			}
			else if (DistanceToTarget() <= AttackRange && TargetAI_B != null)
			{
				NPC_Mover.StopMovement();
				NPC_Anim.UpdateAnimator(NPC_Anim.IdleState);
				NPC_State.ChangeNPCState(NPCStates.Attack);
			}
			else if (TargetAI_B == null)
			{
				NPC_Mover.StopMovement();
				NPC_State.ChangeNPCState(NPCStates.Search);			
			}
		}
		else
		{
			NPC_Mover.StopMovement();
			NPC_State.ChangeNPCState(NPCStates.Search);	
		}
	}
	
	public void Attack()
	{
		if (TargetAI_T != null)
		{
			if (DistanceToTarget() <= AttackRange)
			{
				// A dot of 0.9 or less, roughly 26 degrees off, only turns the unit this tick and
				// the timer does not advance.
				if( LookAtTarget() > 0.9f )
				{
					if(TargetAI_T && TargetAI_B)
					{
						AttackTime += 0.1f;			
						
						//When the attack wind up then play animation.
						if (AttackTime  / AttackDelay > 0.85)
						{
							NPC_Anim.UpdateAnimator(NPC_Anim.AttackState);
						}
						
						if (AttackTime >= AttackDelay)
						{
							AttackTime = 0;
							AttackDelay = Random.Range(MinAttackDelay, MaxAttackDelay);        
							NPC_Weapon.FireWeapon();

                            if (Clip != null)
						    {
						    	Source.PlayOneShot(Clip);
						    }
							
							//IF the AI is kamikaze it should explode once it attack and then die.
							NPC_State.EnemyType();
						}						
					}
					else
					{
						NPC_Mover.StopMovement();
						NPC_State.ChangeNPCState(NPCStates.Search);	
					}
				}
			}
			else if (DistanceToTarget() > AttackRange)
			{
				NPC_Mover.StartMovement(TargetAI_T);
				NPC_State.ChangeNPCState(NPCStates.Chase);
			}
		}
		else
		{
			NPC_Mover.StopMovement();
			NPC_State.ChangeNPCState(NPCStates.Search);	
		}
	}
	
	/// <summary>
	/// Runs once, since NPCDead stops the FSM coroutine and destroys this component. The target
	/// drops this attacker first, and NPCManager is updated before the movement and other
	/// components are torn down.
	/// </summary>
	public void Dead()
	{
		NPC_Anim.UpdateAnimator(NPC_Anim.DeathState);

		if(Era == NPCEra.MageTower)
		{
			DeadTower.SetActive(true);
		}

		if (TargetAI_B)
		{
			TargetAI_B.RemoveAttacker(this);			
		}

		if(Era == NPCEra.Tanks)
		{
			// The turret is detached, its animator stopped, and it gets a rigidbody, a collider,
			// an impulse of 5 up and backward and a spin.
			Turret.transform.parent = null;
			Turret.GetComponent<Animator>().enabled = false;
			Turret.AddComponent<Rigidbody>();
			Turret.AddComponent<BoxCollider>();
			Turret.GetComponent<Rigidbody>().AddForce(new Vector3(0,1,-1) * 5, ForceMode.Impulse);
			Turret.GetComponent<Rigidbody>().AddTorque(new Vector3(1,0,1) * 5, ForceMode.Impulse);
		}

		if(Era == NPCEra.Dragon)
		{
			// Re-enables the box collider that StartBattle switched off; the new rigidbody falls
			// with gravity plus a downward impulse.
			boxCol.enabled = true;
			gameObject.AddComponent<Rigidbody>();
			gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,-1,0) * 5, ForceMode.Impulse);
		}

		// Any other body with a collider but no rigidbody gets a near-massless, gravity-free one
		// and a tiny constant downward force.
		if (GetComponent<Rigidbody>() == null && GetComponent<Collider>() != null)
		{
			gameObject.AddComponent<Rigidbody>();
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().mass = 0.00000001f;
			gameObject.AddComponent<ConstantForce>();
			GetComponent<ConstantForce>().force = new Vector3(0,-0.00000001f,0);
		}

		NPCManager.Instance.RemoveFromNPCList(Team, this, Self);
		NPCManager.Instance.EndBattle(this);
		NPC_Mover.MoverDead();
		NPC_State.NPCDead(NPC_State, this, NPC_Mover, NPC_Anim, NPC_Weapon);
	}

	#endregion
	
	#region Miscellaneous Methods
	
	/// <summary>
	/// A hit that would leave Health at zero or below sets it to 0 and requests Dead with no
	/// effects. At Health 100, 100 damage kills, while 30 leaves 70 and spawns blood.
	/// </summary>
	public void ReceiveDamage(float DamageAmount)
	{
		if (Health <= 0)
		{
			NPC_State.ChangeNPCState(NPCStates.Dead);
		}
		else
		{
			if (Health - DamageAmount > 0)
			{
				if (EffectPoint != null)
				{
					Transform blood = PoolManager.Pools["Projectiles"].Spawn(BloodEffect, EffectPoint.transform.position, BloodEffect.transform.rotation);
					if(Era == NPCEra.Dragon)
					{
						particle = PoolManager.Pools["Projectiles"].Spawn(ExplosionParticle, EffectPoint.transform.position, Quaternion.identity);
						PoolManager.Pools["Projectiles"].Despawn(particle, 1f);
					}
					PoolManager.Pools["Projectiles"].Despawn(blood, 0.5f);
				}
				
				Health -= DamageAmount;
				NPC_Anim.UpdateAnimator(NPC_Anim.DamageState);
			}
			else
			{
				Health = 0;
				NPC_State.ChangeNPCState(NPCStates.Dead);	
			}
		}
	}
	
	#endregion
	
	#region Attack Helpers

	/// <summary>
	/// The last argument to FindNearestNPC is true only while this unit has registered attackers.
	/// </summary>
	private bool LookForTarget()
	{
		TargetAI_T = null;
		TargetAI_B = null;

		if (NPCAttackers.Count == 0)
		{
			TargetAI_T = NPCManager.Instance.FindNearestNPC(Team, Self, this, false);
		}
		else 
		{
			TargetAI_T = NPCManager.Instance.FindNearestNPC(Team, Self, this, true);
		}

		return TargetAI_T != null;
	}
	
	public void AssignAttacker(Transform Attacker_Transform, NPCBehaviour Attacker_Behaviour)
	{
		NPCAttackers.Add(new NPCs(Attacker_Behaviour, Attacker_Transform));		
		CurrentAttackers++;
	}

    private void RefreshAttackersList()
    {
        TargetAI_T = null;
        TargetAI_B = null;

        for (int i = 0; i < NPCAttackers.Count; i++ )
        {
            // Destroyed attackers compare equal to null; the index steps back after RemoveAt so
            // the shifted next entry is still checked.
            if(NPCAttackers[i].AI == null)
            {
                NPCAttackers.RemoveAt(i);
                DecreaseAttacker();
                i--;
            }
        }
    }

	private void DecreaseAttacker()
	{
		if (CurrentAttackers <= 0)
		{
			CurrentAttackers = 0;
		}
		else
		{
			CurrentAttackers--;
		}

	}
	
	public void RemoveAttacker(NPCBehaviour Attacker)
	{
		for (int i = 0; i < NPCAttackers.Count; i++)
		{
			if(NPCAttackers[i].AI.Equals(Attacker))
			{
				NPCAttackers.RemoveAt(i);
				CurrentAttackers--;
				i--;
			}
		}
	}
	
	#endregion
	
	#region PUBLIC and HELPER methods
	
	public void RemoveNPC()
	{
		NPCManager.Instance.RemoveFromNPCList(Team, this, Self);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Returns the squared distance and caches it in distanceToTarget, which the weapon's
	/// TargetOffset reads; returns 0 when both target fields are null.
	/// </summary>
	private float DistanceToTarget()
	{
		if (TargetAI_T != null || TargetAI_B != null)
		{
		    directionToTarget = TargetAI_T.position - Self.position;
		    distanceToTarget = directionToTarget.sqrMagnitude;
		    return distanceToTarget;
		}
		else
		{
		    return 0;
		}
	}
	
	/// <summary>
	/// Turns Self only around the Y axis. Mathf.Lerp clamps its factor, so Time.deltaTime * 500
	/// snaps to the target yaw whenever a frame lasts 2 ms or more. Returns the dot of target
	/// direction and forward, 1 when facing it exactly.
	/// </summary>
	private float LookAtTarget()
	{
		Quaternion targetRotation = Quaternion.LookRotation(TargetAI_T.position - Self.position);
        float wantedYRotation;
        wantedYRotation = Mathf.Lerp(Self.rotation.eulerAngles.y, targetRotation.eulerAngles.y, Time.deltaTime * 500);
        Self.rotation = Quaternion.Euler(new Vector3(Self.rotation.eulerAngles.x, wantedYRotation, Self.rotation.eulerAngles.z));
		angleToTarget = Vector3.Dot((TargetAI_T.position - Self.position).normalized, Self.forward);
		return angleToTarget;
	}

	#endregion
}
