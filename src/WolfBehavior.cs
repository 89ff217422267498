/*
 * At start, fires the walk animation trigger only when the NavController's notFixedLook flag is
 * set.
 */
using UnityEngine;

public class WolfBehavior : EnemyAddons
{
	protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
		var fixedLook = !GetComponent<NavController>().notFixedLook;
        if (fixedLook == false)
        {
            animator.SetTrigger("ToWalk");
        }
    }
}
