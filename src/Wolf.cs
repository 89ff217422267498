using UnityEngine;

/// <summary>
/// Patrolling enemy that howls first, chases and bites.
/// </summary>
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
		// Read before the base call, which changes currentState.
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
		int w = 101;
		behavCon.Add(w, new Chase(5f, 300, w, data));
		w = 105;
		// After damage the wolf goes to howl (301), then chase (101).
		afterDamageBehavs = new int[] { 301, 101 };
		behavCon.Add(w, new LookPlayerTransform(w, data, afterDamageBehavs));
		w = 300;
		behavCon.Add(w, new Bite(w, data, AttackCollider, Head));
		WolfParameters detailedParameters = ParameterTable as WolfParameters;
		w = 301;
		behavCon.Add(w, new Howl(w, data, new[] { gameObject.tag }, detailedParameters.HowlRange));
    }
}
