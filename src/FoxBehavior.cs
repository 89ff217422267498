/*
 * Holds the tail attack collider reference and otherwise defers entirely to EnemyBehaviors.
 */
using UnityEngine;
using UnityEngine.AI;
using UniRx;

[RequireComponent(typeof(FoxDisc))]
public class FoxBehavior : EnemyBehaviors
{
	public GameObject TailAttackCollider;

	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
	}
}
