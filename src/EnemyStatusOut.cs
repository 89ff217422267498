/*
 * Read-only view of an EnemyStatusIn whose getters forward live, so buffs and damage applied to
 * the input side show through at once.
 */
using UnityEngine;

public class EnemyStatusOut {
	EnemyStatusIn statusIn;

	public EnemyStatusOut(EnemyStatusIn _statusIn)
	{
		statusIn = _statusIn;
	}

	public int Attack 
	{
		get { return statusIn.Attack; }
		}
	public int Hp
	{
		get { return statusIn.Hp; }
	}
	public float WalkSpeed
	{
		get { return statusIn.WalkSpeed; }
	}
	public float DashSpeed 
	{
		get { return statusIn.DashSpeed; }
	}
	public float Turnspeed
	{
		get { return statusIn.TurnSpeed; }
	}
}
