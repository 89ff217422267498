/*
 * Walks a NavMesh agent through the targets waypoints. Without an Enemy component it initializes
 * itself and runs Process every Update. With one, it only takes its turn speed from the enemy's
 * status here. On reaching a waypoint it advances the index, bouncing at the ends when IsReturn is
 * set and otherwise wrapping. It then turns toward the new waypoint; an enemy waits for the
 * look-around animation event before turning. Speed is re-enabled once the turn completes.
 */
using UnityEngine;
using System;
using UnityEngine.AI;
using UniRx;
using Utility;

[RequireComponent(typeof(NavMeshAgent))]
public class Patrol : NavController
{
	[NonSerialized]
	public float patrolSpeed;
	[NonSerialized]
	public float angularSpeed;
	public bool IsReturn;

	int targetIndex;
	int plusDirection;	//1 or -1
	/// <summary>
	/// While true, waypoint switching pauses and Work turns the agent; Rotate clears it.
	/// </summary>
	bool isReturning;
	bool isLookAroundFinish;
	bool isAttachedEnemy;   

	public bool IsReturning
	{
		get { return isReturning; }
	}

	protected override void Start ()
	{
		base.Start ();
		isAttachedEnemy = GetComponent<Enemy> () != null;
		if(!isAttachedEnemy)
		{
			Initial (patrolSpeed);
		}
		else
		{
			angularSpeed = GetComponent<Enemy> ().statusOut.Turnspeed;
		}
	}

	protected override void Update ()
	{
		base.Update ();
		if(!isAttachedEnemy)
		{
			Process ();
		}
	}

	public override void Initial (float _speed)
	{
		base.Initial (_speed);
		isReturning = false;
		plusDirection = 1;
		SetNearPoint ();
	}

	protected override void Work ()
	{
		if(!isReturning)
		{
			CheckChangeTarget ();
		}
		if(isReturning)
		{
			if(isLookAroundFinish || !isAttachedEnemy)
			{
				Rotate ();
			}
		}

		// The destination is reissued on every Work call, including during the turn.
		nav.SetDestination (targets [targetIndex].position);
	}

	//戻った時に呼ぶ
	void ReturnInitial()
	{
		isReturning = true;
		isLookAroundFinish = false;
	}

	void Rotate()
	{
		var lookAt = targets [targetIndex].position;
		var angle = Quaternion.LookRotation (lookAt - transform.position).eulerAngles.y;
		// A true result means the turn is done, which ends the return phase and restores movement
		// speed.
		if(transform.Slerp (angle, angularSpeed))
		{
			isReturning = false;
			SetSpeedEnabled (true);
		}
	}

	void CheckChangeTarget()
	{
		if(TargetIsNear())
		{
			if(IsReturn)
			{
				//往復時に折り返す場合
				if((targetIndex == 0 && plusDirection == -1) 
					|| (targetIndex == targets.Length - 1 && plusDirection == 1))
				{
					plusDirection *= -1;
				}
			}
			// With 3 waypoints, index 2 and direction 1: without IsReturn the index wraps to 0,
			// and with IsReturn the direction flips and the index becomes 1.
			targetIndex = (targetIndex + plusDirection) % targets.Length;
			SetTarget ();
			ReturnInitial ();
		}
	}

	void SetTarget()
	{
		SetTarget (targets [targetIndex].position);
	}

	/// <summary>
	/// Picks the waypoint with the shortest NavMesh path length, summed over path corners; a waypoint
	/// with no path is passed over.
	/// </summary>
	public void SetNearPoint()
	{
		NavMeshPath path = new NavMeshPath ();
		// The value -1 marks that no reachable waypoint has been found yet; if none is reachable,
		// targetIndex keeps its old value.
		float minDist = -1;
		for(int i = 0; i < targets.Length; i++)
		{
			var target = targets [i];
			if(!nav.CalculatePath (target.position, path))
			{
				continue;
			}
			float dist = 0;
			for(int j = 0; j < path.corners.Length - 1; j++)
			{
				// Corners at (0,0), (3,0) and (3,4) give a length of 3 + 4 = 7.
				dist += (path.corners [j] - path.corners [j + 1]).magnitude;
			}
			if(minDist == -1 || minDist > dist)
			{
				minDist = dist;
				targetIndex = i;
			}
		}
		SetTarget ();
        if(fixedLook != null)
        {
            fixedLook.Initial();
        }
    }

	//AnimationEventから呼ばれる
	public void SetLookAroundFinish()
	{
		isLookAroundFinish = true;
	}
}
