using UnityEngine;

/// <summary>
/// An enemy that walks its Patrol route while nothing is going on (its Normal behaviour drives the
/// Patrol on the same object).
/// </summary>
[RequireComponent(typeof(Patrol))]
public abstract class PatrolEnemy : Enemy
{
}
