using UnityEngine;

/// <summary>
/// The partner braces in place while the jumper leaps off it; back to Normal once the jumper is no
/// longer in CoopJump (it has landed).
/// </summary>
public class CoopStance : PlayerBehavior
{
    PlayerBehavController jumper;

    public CoopStance(PlayerComponentData data) : base(data)
    {
    }

    public string Initiate(GameObject jumperCharacter = null)
    {
        jumper = jumperCharacter.GetComponent<PlayerBehavController>();
        Face(jumperCharacter.transform.position);
        animator.SetTrigger("CoopStance");
        return null;
    }

    public string Process(GameObject jumperCharacter = null)
    {
        return jumper.CurrentBehav_str == "CoopJump" ? null : "Normal";
    }
}
