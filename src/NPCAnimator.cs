using UnityEngine;

/// <summary>
/// Plays the unit's animator state for each AI state.
/// </summary>
public class NPCAnimator : MonoBehaviour
{
    [Header("States")]
    public string IdleState = "Idle";
    public string ChaseState = "Chase";
    public string AttackState = "Attack";
    public string DamageState = "Damage";
    public string DeathState = "Death";

    private Animator Anim;

    public void Init()
    {
        Anim = GetComponentInChildren<Animator>();
    }

    public void UpdateAnimator(string State)
    {
        Anim.Play(State);
    }
}
