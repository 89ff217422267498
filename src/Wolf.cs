/*
 * Configures the patrolling wolf. It registers Chase leading into Bite, a LookPlayerTransform that
 * leads to Howl and then Chase, Bite on the head, and a Howl aimed at its own tag within
 * HowlRange. The wolf starts by howling unless it is already running ListenHowl. When it falls
 * back from Discover to Normal, the walk animation is triggered again.
 */
using UnityEngine;

[RequireComponent(typeof(WolfBehavior))]
public class Wolf : PatrolEnemy
{
    public GameObject Head;
	public GameObject AttackCollider;

	WolfBehavior behavScript;
	Animator animator;
	int[] afterDamageBehavs;

	protected override void Awake()
    {
		base.Awake ();
		animator = GetComponent<Animator> ();
        behavScript = GetComponent<WolfBehavior>();
    }

	protected override void Update ()
	{
		base.Update ();
	}

    protected override void SetFirstBehav()
    {
		// No initial howl while ListenHowl is running.
		if(behavCon.CurrentBehav_int != (int)EnemyEnum.ListenHowl)
		{
			behavCon.CallBehavAsFirst((int)WolfEnum.Howl, viewScript.SeenTarget);
		}
    }

	protected override void SwitchToNormalState ()
	{
		// Captured before the base call, so it reflects the state being left.
		var isReverted = currentState == EnemyStates.Discover;
		base.SwitchToNormalState ();
		if(isReverted)
		{
			animator.SetTrigger ("ToWalk");
		}
	}

    //ビヘイビア一覧
    protected override void SetScripts()
    {
        base.SetScripts();
		int w = (int)EnemyEnum.Chase;
		behavCon.Add(w, new Chase(5f, (int)WolfEnum.Bite, w, data));
		w = (int)EnemyEnum.LookPlayerTransform;
		// After damage the wolf goes to howl, then chase.
		afterDamageBehavs = new int[] { (int)WolfEnum.Howl, (int)EnemyEnum.Chase };
		behavCon.Add(w, new LookPlayerTransform(w, data, afterDamageBehavs));
		w = (int)WolfEnum.Bite;
		behavCon.Add(w, new Bite(w, data, AttackCollider, Head));
		WolfParameters detailedParameters = ParameterTable as WolfParameters;
		w = (int)WolfEnum.Howl;
		// Only objects carrying the wolf's own tag are passed to Howl, within HowlRange.
		behavCon.Add(w, new Howl(w, data, new[] { gameObject.tag }, detailedParameters.HowlRange));
    }
}
