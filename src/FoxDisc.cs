/*
 * Runs the fox's ring of small fireballs. Initiate clears any old balls, resets the angle and sets
 * the count. Update then advances currentDegree by one turn per ChargeClip length and places each
 * ball on a circle of DiscRadius in the fox's right/up plane. Charge spawns a ball each time the
 * angle reaches the next slot, then switches to Wait. Nothing here leaves Wait. Once Mode is set
 * to Fire, balls are released as they pass the firing angle until none remain, which sets Stop.
 */
using UnityEngine;
using System;
using UniRx;
using System.Linq;

public class FoxDisc : MonoBehaviour {
	public AnimationClip ChargeClip;
	public GameObject FireBall_prefab;

	[NonSerialized]
	public Modes Mode;
	[NonSerialized]
	public GameObject target;

	//フィールドの外側を向いているとき
	const float CHARGE_ANGLE_OFFSET_DEG = 0f;
	//フィールドの中心側を向いているとき
	const float FIRE_ANGLE_OFFSET_DEG = 160f;

	FoxParameters detailedParameters;
	EnemyStatusOut statusOut;
	GameObject[] fireBalls;
	int beforeNextFireBallIndex;
	int currentFireBallAmount;
	float currentDegree;
	float angleMargin;
	int maxAmount;
	float discRotate_degPsec;

	void Start()
	{
		var enemy = GetComponent<Enemy>();
		detailedParameters = enemy.ParameterTable as FoxParameters;
		statusOut = enemy.statusOut;

		// A 2-second clip gives 180 degrees per second.
		discRotate_degPsec = 360 / ChargeClip.length;
		Mode = Modes.Stop;
		// Balls are stored by slot index, so the amount passed to Initiate must not exceed this
		// length.
		fireBalls = new GameObject[detailedParameters.SmallFireAmount_Danger];
	}

	void Update()
	{
		switch(Mode)
		{
		case Modes.Charge:
			Charge ();
			break;

		case Modes.Fire:
			Fire ();
			break;
		}

		if(Mode != Modes.Stop)
		{
			currentDegree += discRotate_degPsec * Time.deltaTime;
			currentDegree %= 360;
			for(int i = 0; i < fireBalls.Length; i++)
			{
				var fireBall = fireBalls [i];
				if(fireBall == null)
				{
					continue;
				}
				// Ball i trails the current angle by i slots; with 4 balls (90 degrees apart) at
				// 30 degrees, ball 1 sits at -60.
				var rad = (currentDegree - i * angleMargin) * Mathf.Deg2Rad;
				fireBall.transform.position = transform.position 
					+ (transform.right * Mathf.Cos (rad) + transform.up * Mathf.Sin (rad)) * detailedParameters.DiscRadius;
			}
		}
	}

	public void Initiate(int amount)
	{
		// Balls left from an earlier volley would be overwritten in their slots and stay on the fox.
		DestroyAllFireBall();
		Mode = Modes.Charge;
		currentFireBallAmount = 0;
		currentDegree = 0;
		SetAmount(amount);
	}

	void Charge()
	{
		//currentFireBallAmount * angleMarginの位置は前回火の玉を生成した位置
		var diff = Mathf.DeltaAngle(currentDegree, currentFireBallAmount * angleMargin - CHARGE_ANGLE_OFFSET_DEG);
		//currentFireBallAmount * angleMarginの位置に火の玉を生成
		if(diff <= 0)
		{
			Instant();
		}
		//最大数生成したらリセットしてWaitモードに移行
		if(currentFireBallAmount >= maxAmount)
		{
			// The value -1 makes Fire's first frame only record an index.
			beforeNextFireBallIndex = -1;
			Mode = Modes.Wait;
		}
	}

	void Fire()
	{
		var diff = Mathf.DeltaAngle (0f, currentDegree - FIRE_ANGLE_OFFSET_DEG);
		if (diff < 0) {
			diff += 360;
		}
		//発射可能火の玉探索
		int nextFireBallIndex = Mathf.CeilToInt (diff / angleMargin);
		nextFireBallIndex %= maxAmount;
		GameObject nextFireBall = fireBalls [nextFireBallIndex];
		//2つ連続で発射可能ではないことを利用して直前の1個だけ発射可能かどうかの判定がfalseの時に発射
		if (beforeNextFireBallIndex != -1 && fireBalls [beforeNextFireBallIndex] != nextFireBall) {
			var f = fireBalls [beforeNextFireBallIndex];
			fireBalls [beforeNextFireBallIndex] = null;
			currentFireBallAmount--;
			// Detached so the ball stops moving with the fox; its slot is already cleared, so
			// Update no longer places it.
			f.transform.parent = null;
			f.GetComponent<FireBall>().Initial(target, detailedParameters.SmallFireSpeed);
			if(currentFireBallAmount <= 0)
			{
				Mode = Modes.Stop;
			}
		}
		beforeNextFireBallIndex = nextFireBallIndex;
	}

	void Instant()
	{
		GameObject f = Instantiate (FireBall_prefab, transform);
		// Uses the fox's attack at spawn time, so an attack buff active then carries into the
		// ball.
		int attack = (int)(statusOut.Attack * detailedParameters.SmallFireATKMultiple);
		f.GetComponent<AttackCollider>().Initial (attack, gameObject, null);
		fireBalls [currentFireBallAmount] = f;
		currentFireBallAmount++;
		AudioManager.Instance.PlaySE ("Fire1", 0f);
	}

	void SetAmount(int amount)
	{
		//既に火の玉がある場合は止める
		if(IsExistsFireBall())
		{
			return;
		}
		maxAmount = amount; 
		// Six balls give 60 degrees between slots.
		angleMargin = 360f / maxAmount;
	}

	public void DestroyAllFireBall()
	{
		if(!IsExistsFireBall())
		{
			return;
		}
		Mode = Modes.Stop;
		for(int i = 0; i < fireBalls.Length; i++)
		{
			var fireBall = fireBalls [i];
			if(fireBall != null)
			{
				Destroy (fireBall);
				fireBalls [i] = null;
			}
		}
	}

	bool IsExistsFireBall()
	{
		return fireBalls.Any (p => p != null);
	}

	public enum Modes
	{
		Stop,
		Charge,
		Wait,
		Fire
	}
}
