/*
 * Jump behaviour run in three stages. Pre plays the back-step animation and moves to Main once the
 * base marks it finished. Main gives one upward velocity change sized to JumpHeight and turns the
 * body toward the target during flight. Main ends when the Fox is grounded while falling. End
 * plays the landing animation and then asks the Fox for its next behaviour.
 */
using UnityEngine;

public class ChangeForwardJump : EnemyMultipleBehavior {

    private float distToBottom;

    private FoxParameters detailedParameters;

    private float jumpTime;
    private float slerpSpeed_sec;

    private Rigidbody rigid;

    public ChangeForwardJump(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) {
        detailedParameters = (FoxParameters)((Fox)aiScript).ParameterTable;
        rigid = aiScript.GetComponent<Rigidbody>();
    }

    public virtual int Pre() {
        if (isFirstCall) {
            animator.SetTrigger("ToBackStep");
        } else if (isFinish) {
            state = State.Main;
            return behavNum;
        }
        return behavNum;
    }

    public virtual int Main() {
        if (isFirstCall) {
            RaycastHit _hit;
            Physics.Raycast(transform.position, Vector3.down, out _hit);
            distToBottom = _hit.distance;
            forceMode = ForceMode.VelocityChange;
            // GetAccel must run before the turn-rate line below, because it sets jumpTime.
            force = GetAccel();

            var angleY = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;
            // Remaining yaw divided by flight time, so the turn is spread over the jump; a 90° gap
            // over 1.28 s gives about 70° per second.
            slerpSpeed_sec = Mathf.Abs(Mathf.DeltaAngle(angleY, transform.rotation.eulerAngles.y)) / jumpTime;

        } else if (isFinish) {
            state = State.End;
            return behavNum;
        } else {
            if (((Fox)aiScript).IsGrounded) {
                // Grounded is also true at takeoff, so finishing waits until the body is moving
                // downward.
                if (rigid.velocity.y < 0) {
                    isFinish = true;
                }
            }
        }

        var angleToRotate = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;
        Utility.ObjectMethods.Slerp(transform, angleToRotate, slerpSpeed_sec);

        return behavNum;
    }

    public virtual int End() {
        if (isFirstCall) {
            animator.SetTrigger("ToEnd_BackStep");
        } else if (isFinish) {
            return ((Fox)aiScript).CalculateBehavior();
        }
        return behavNum;
    }

    public virtual void Pre_Finally() { }
    public virtual void Main_Finally() { }
    public virtual void End_Finally() { }

    protected virtual Vector3 GetAccel() {
        // v = sqrt(2gh), where gravity's y is negative so the root is real; h = 2 and g = -9.81
        // give v ≈ 6.26, and jumpTime = -6.26 / -9.81 × 2 ≈ 1.28 s up and down.
        var velocityUp = Mathf.Sqrt(-2 * detailedParameters.JumpHeight * Physics.gravity.y);
        jumpTime = -velocityUp / Physics.gravity.y * 2f;
        return Vector3.up * velocityUp;
    }
}
