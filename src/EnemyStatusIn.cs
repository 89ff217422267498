using UnityEngine;
using System;
using UniRx;

/// <summary>
/// Mutable enemy stats; read through the EnemyStatusOut view it creates.
/// </summary>
public class EnemyStatusIn : IStatus
{
	public EnemyStatusOut statusOut;
    EnemyStatusTable statusTable;
	//シリアライズしない（inspectorで非表示、inspectorの値が反映されない）が永続する変数
	int attack;
	float hp;
	float baseSpeed;
	float dashMultiple;
	float turnMultiple;

	public EnemyStatusIn(EnemyStatusTable _statusTable)
	{
        statusTable = _statusTable;
        dashMultiple = statusTable.DashMultiple;
		turnMultiple = statusTable.GeneralParameters.TurnSpeedRate;
		attack = statusTable.BaseATK;
		hp = statusTable.MaxHp;
        baseSpeed = statusTable.BaseSpeed;
		statusOut = new EnemyStatusOut (this);
	}

	public int Attack
	{
		get { return attack; }
	}

	public int Hp
	{
		get { return (int)hp; }
	}

	public float WalkSpeed
	{
		get { return baseSpeed; }
	}

	public float DashSpeed
	{
		get { return baseSpeed * dashMultiple; }
	}

	public float TurnSpeed
	{
		get { return baseSpeed * turnMultiple; }
	}

	/// <summary>
	/// The raise is taken back after time seconds; overlapping buffs each take back only their own
	/// raise, so attack is back to its old value once all have ended.
	/// </summary>
	public void AttackBuff(float multiple, float time)
	{
		int raise = (int)(attack * multiple) - attack;
		Observable.Timer(TimeSpan.FromSeconds (time))
			.Take (1)
			.Subscribe (_ => 
			{
				attack -= raise;
			});
		attack += raise;
	} 

	public void Damage(float _attack)
	{
		// No lower limit on hp; Hp truncates it to an int.
		hp -= _attack;
	}
}
