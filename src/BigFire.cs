using UnityEngine;

/// <summary>
/// Charges a big fire over the fox, then throws it at the floor under the target; BossFloor turns
/// it into a burning zone where it lands.
/// </summary>
public class BigFire : EnemyMultipleBehavior {
    private FoxParameters detailedParameters;

    /// <summary>The fire being charged; null once thrown.</summary>
    private GameObject fire;

    private float chargeStartTime;

    public BigFire(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) {
        detailedParameters = (FoxParameters)aiScript.ParameterTable;
    }

    public int Pre() {
        if (isFirstCall) {
            // Aims at the player drawn with this attack (Fox.CalculateBehavior's nextTarget).
            methods.UpdateTarget();
            animator.SetTrigger("ToBigFire");
            chargeStartTime = Time.time;
            // The prefab's position is its place relative to the fox while charging.
            fire = Object.Instantiate(detailedParameters.BigFire_prefab, transform);
            fire.GetComponent<AttackCollider>().Initial((int)(statusOut.Attack * detailedParameters.BigFireATKMultiple), aiScript.gameObject, null);
        } else if (Time.time - chargeStartTime >= detailedParameters.BigFireChargeSecond) {
            state = State.Main;
        }
        return behavNum;
    }

    public int Main() {
        // Flies straight at the target's feet on the floor (y = 0, as BossFloor assumes).
        var floorPoint = Vector3.Scale(target.transform.position, new Vector3(1f, 0f, 1f));
        fire.transform.parent = null;
        fire.GetComponent<Rigidbody>().velocity = (floorPoint - fire.transform.position).normalized * detailedParameters.BigFireSpeed;
        fire = null;
        return (int)Fox.NextBehavior.Default;
    }

    /// <summary>
    /// A charge cut short (falter, barrier break) drops the fire that was never thrown.
    /// </summary>
    public void Pre_Finally() {
        if (state == State.Pre && fire != null) {
            Object.Destroy(fire);
            fire = null;
        }
    }

    public void Main_Finally() { }
}
