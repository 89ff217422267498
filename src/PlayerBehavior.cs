using UnityEngine;

/// <summary>
/// Base of the player's behaviours. PlayerBehaviors calls each by name: Initiate on the first
/// frame, then Process, then Finish once one of them returned "Finish", and Finally when the state
/// is left. Initiate/Process/Finish return the next state name, or null to stay.
/// </summary>
public abstract class PlayerBehavior : Behavior
{
    /// <summary>
    /// The combo subscription made by the animation event CreateComboEvent while this behaviour
    /// runs; disposed when the behaviour is left.
    /// </summary>
    public System.IDisposable ComboEventDispose;

    protected PlayerComponentData data;

    bool stateEntered;

    protected PlayerBehavior(PlayerComponentData data)
    {
        this.data = data;
        rigidDatas = data.rigidDatas;
        animator = data.anim;
        transform = data.trans;
        rigid = data.rigid;
    }

    protected PlayerStatusOut statusOut
    {
        get { return data.statusOut; }
    }

    public virtual void Finally()
    {
        if (ComboEventDispose != null)
        {
            ComboEventDispose.Dispose();
            ComboEventDispose = null;
        }
    }

    /// <summary>
    /// Starts the animator state of that name; StatePlayed tells when it has played out.
    /// </summary>
    protected void PlayState(string stateName)
    {
        animator.SetTrigger(stateName);
        stateEntered = false;
    }

    /// <summary>
    /// True once the state started by PlayState has been entered and then left.
    /// </summary>
    protected bool StatePlayed(string stateName)
    {
        bool inState = animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
        if (inState)
        {
            stateEntered = true;
        }
        return stateEntered && !inState;
    }

    /// <summary>
    /// Turns the character to face a point on its own height.
    /// </summary>
    protected void Face(Vector3 point)
    {
        Vector3 direction = point - transform.position;
        direction.y = 0f;
        if (direction != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
