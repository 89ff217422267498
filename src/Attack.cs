using UnityEngine;

/// <summary>
/// Plays the combo step it is given (Attack1..3, Attack4_1..3, DashAttack, JumpAttack,
/// RollAttack) and ends it after the step's stiff time. The step's animation events make the hit
/// collider (CreateAttackCollider) and open the next step (CreateComboEvent); Finally removes the
/// collider and the combo subscription.
/// </summary>
public class Attack : PlayerBehavior
{
    GameObject swordTip;
    PlayerStatusIn statusIn;
    PlayerAnimationTimes animationTimes;
    PlayerColliderTable colliderTable;
    string comboStep;
    float startTime;
    GameObject attackCollider;

    public Attack(PlayerComponentData data, GameObject rightHand, GameObject swordTip, PlayerStatusIn statusIn) : base(data)
    {
        this.swordTip = swordTip;
        this.statusIn = statusIn;
        animationTimes = data.scriptableObjects.animationTimes;
        colliderTable = data.scriptableObjects.colliderTable;
        colliderTable.InitiateAttackCollider();
    }

    public string Initiate(string comboStep = null)
    {
        this.comboStep = comboStep;
        startTime = Time.time;
        animator.SetTrigger(comboStep);
        return null;
    }

    public string Process(string comboStep = null)
    {
        // A chained step arrives here once before the controller restarts the behaviour with it.
        if (comboStep != this.comboStep)
        {
            return null;
        }
        return Time.time - startTime >= StiffTime(comboStep) ? "Normal" : null;
    }

    public override void Finally()
    {
        base.Finally();
        RemoveCollider();
    }

    /// <summary>
    /// Puts the step's hit collider on the sword; it damages what it reaches with the current
    /// attack power.
    /// </summary>
    public void InstantiateCollider()
    {
        RemoveCollider();
        BoxCollider box = Object.Instantiate(colliderTable.AttackColliders[ColliderIndex(comboStep)], swordTip.transform);
        var hit = box.GetComponent<AttackCollider>();
        hit.RotationOffset = colliderTable.AttackColliderRotationOffset;
        hit.Initial(statusIn.Attack, transform.gameObject, null);
        attackCollider = box.gameObject;
    }

    void RemoveCollider()
    {
        if (attackCollider != null)
        {
            Object.Destroy(attackCollider);
            attackCollider = null;
        }
    }

    /// <summary>
    /// Opening steps swing collider 1, second steps collider 2, third steps and finishers collider 3.
    /// </summary>
    static int ColliderIndex(string step)
    {
        switch (step)
        {
            case "Attack2":
                return 1;
            case "Attack3":
            case "Attack4_1":
            case "Attack4_2":
            case "Attack4_3":
                return 2;
            default:
                return 0;
        }
    }

    float StiffTime(string step)
    {
        switch (step)
        {
            case "Attack1":
                return animationTimes.Attack1_stiff;
            case "Attack2":
                return animationTimes.Attack2_stiff;
            case "Attack3":
                return animationTimes.Attack3_stiff;
            case "Attack4_1":
                return animationTimes.Attack4_1_stiff;
            case "Attack4_2":
                return animationTimes.Attack4_2_stiff;
            case "Attack4_3":
                return animationTimes.Attack4_3_stiff;
            case "DashAttack":
                return animationTimes.DashAttack_stiff;
            case "JumpAttack":
                return animationTimes.JumpAttack_stiff;
            case "RollAttack":
                return animationTimes.RollAttack_stiff;
            default:
                throw new System.ArgumentException("unknown combo step: " + step);
        }
    }
}
