/*
 * Runs the wolf's bite as two phases driven by the behavior controller. In Pre, the first call
 * fires the bite animation and records the starting yaw. Every frame after that, the wolf turns
 * toward the target, but never more than MaxBiteDegree away from that starting yaw. Once Pre
 * finishes, Main spawns an attack collider on the head, plays an attack effect and hands control
 * to root motion. When Main finishes, it restores velocity control and returns Chase.
 * Main_Finally, or the collider's own callback, destroys the collider and the effect.
 */
using UnityEngine;
using Utility.Effects;

public class Bite : EnemyMultipleBehavior
{
    EnemyBehaviors rigidScript;
	WolfParameters detailedParameters;
	GameObject head;
	GameObject attackCollider_prefab;
	GameObject attackCollider;
	EffectComponent attackEffect;
	/// <summary>
	/// Yaw at the start of the bite, the centre of the allowed turning range.
	/// </summary>
	float biteFirstDegree;

	public Bite(int _behavNum, EnemyComponentData _data, GameObject _attackCollider_prefab, GameObject _head) : base (_behavNum, _data)
	{
		rigidScript = _data.rigidScript;
		detailedParameters = (WolfParameters)aiScript.ParameterTable;
		head = _head;
		attackCollider_prefab = _attackCollider_prefab;
	}

	public int Pre(GameObject seenTarget)
	{
		if(isFirstCall)
		{
			methods.UpdateTarget ();
			animator.SetTrigger ("ToBite");
			biteFirstDegree = transform.rotation.eulerAngles.y;
		}
		else if(isFinish)
		{
			// Returning behavNum keeps this behavior current while the phase moves to Main.
			state = State.Main;
			return behavNum;
		}

		var lookAt = target.transform.position;
		var angle = Quaternion.LookRotation (lookAt - transform.position).eulerAngles.y;

		// Example with the yaw at 350 and the target at 10: diff is -340, which wraps by +360 to
		// 20. With MaxBiteDegree 15, angle becomes 365, the same heading as 5.
		float diff = angle - biteFirstDegree;
		if(Mathf.Abs (diff) > 180)	//大きすぎるなら
		{
			diff += Mathf.Sign (diff) * -1 * 360;
		}
		//最大値を超えた場合は最大値に抑える
		if (Mathf.Abs (diff) > detailedParameters.MaxBiteDegree) {
			angle = biteFirstDegree + detailedParameters.MaxBiteDegree * Mathf.Sign (diff);
		}

		methods.Slerp (angle);	//こっちに旋回はモーション上一応避けたい
		return behavNum;
	}

	public int Main(GameObject seenTarget)
	{
		if(isFirstCall)
		{
            rigidScript.SetVelocityZero (false);
            animator.applyRootMotion = true;
			attackCollider = GameObject.Instantiate (attackCollider_prefab, head.transform);
			// The collider gets DestroyAttackCollider as its callback, so a hit can remove both
			// the collider and the effect before Main ends.
			attackCollider.GetComponent<AttackCollider> ().Initial (statusOut.Attack, behavCon.gameObject, DestroyAttackCollider);
			attackEffect = EffectContainer.Instance ["EnemyAttacking"].Play (transform);
		}
		else if(isFinish)
		{
            rigidScript.SetVelocityZero (true);
            animator.applyRootMotion = false;
			// Lets the chase behavior that takes over next actually pursue.
			canChase = true;
			// After biting, control moves on to the chase.
			return (int)EnemyEnum.Chase;
		}

		return behavNum;
	}

	/// <summary>
	/// The null checks and resets make a second call, from the callback and then from Main_Finally,
	/// do nothing.
	/// </summary>
	void DestroyAttackCollider(GameObject a)
	{
		if(attackCollider != null)
		{
			GameObject.Destroy (attackCollider);
			attackCollider = null;
		}
		if(attackEffect != null)
		{
			GameObject.Destroy (attackEffect.gameObject);
			attackEffect = null;
		}
	}

	public void Pre_Finally(GameObject a)
	{
	}

	public void Main_Finally(GameObject a)
	{
		DestroyAttackCollider (a);
	}
}
