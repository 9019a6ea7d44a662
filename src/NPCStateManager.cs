/*
 * Runs one unit's state machine. At Start it puts the unit on layer 10 if it is on the player side
 * or 11 otherwise, then initializes NPCBehaviour. StartBattle launches a coroutine that, every
 * UpdateDelay seconds, calls the NPCBehaviour method for the current State. Those methods change
 * State only through ChangeNPCState, so a request takes effect on the next tick, and NPCDead ends
 * the loop and tears the unit down.
 */
using UnityEngine;
using System.Collections;

public class NPCStateManager : MonoBehaviour
{
    //State
	[Header("States")]
    public NPCStates State;
    public float UpdateDelay;
    private WaitForSeconds NPCUpdateDelay;

    private NPCBehaviour NPC_Main;

    public bool IsAlive = true;


    private void Start()
    {
        InitializeNPC();
    }

    private void InitializeNPC()
    {
        NPC_Main = GetComponent<NPCBehaviour>();
        // Cached once and yielded every tick, so changing UpdateDelay after Start has no effect.
        NPCUpdateDelay = new WaitForSeconds(UpdateDelay);

        NPCAttributes();

        NPC_Main.InitializeNPCBehaviour();

    }
	
	private void NPCAttributes()
	{
		if(NPCManager.Instance.IsPlayerNPC(NPC_Main.Team))
		{
			gameObject.layer = 10;

		}
		else
		{
			gameObject.layer = 11;
		}
	}

    public void StartBattle()
    {
        StartNPC();
		// The box collider is switched off for the fight; Dead turns it back on for dragons.
		if(NPC_Main.boxCol != null)
			NPC_Main.boxCol.enabled = false;
    }

    private void StartNPC()
    {
        StartCoroutine(FSM());
    }

	private IEnumerator FSM()
    {
        while (IsAlive)
        {
            switch (State)
            {
                case NPCStates.Idle	:
                    NPC_Main.Idle();
                    break;
                case NPCStates.Search	:
                    NPC_Main.Search();
                    break;
                case NPCStates.Chase	:
                    NPC_Main.Chase();
                    break;
                case NPCStates.Attack	:
                    NPC_Main.Attack();
                    break;
                case NPCStates.Dead	:
                    NPC_Main.Dead();
                    break;
            }

            yield return NPCUpdateDelay;
        }
    }


	public void EnemyType()
	{
		switch (NPC_Main.Era)
		{
            case NPCEra.Backline    :
				break;
			case NPCEra.Kamikaze	:
				//Suicide after attack kamikaze
				ChangeNPCState(NPCStates.Dead);
				break;
			case NPCEra.Tanks	:
				
				break;
			default		:
				break;

		}
	}


    public void ChangeNPCState(NPCStates CurrentState)
    {
		if (!State.Equals(CurrentState))
		{
			State = CurrentState;
		}
    }
	
	public void NPCDead(NPCStateManager StateManager, NPCBehaviour Behaviour, NPCMovement Mover, NPCAnimator Anim, NPCWeapon Weapon)
	{
		IsAlive = false;

		Destroy(Behaviour);
		Destroy(Mover);
		// The animator and this manager are destroyed 2 s later and the other components at once,
		// after the loop flag has been cleared.
		Destroy(Anim, 2);
		Destroy(Weapon);

		StopAllCoroutines();
		
		Destroy(StateManager, 2);
		
		gameObject.name = gameObject.name + "(DEAD)";
	}
}
