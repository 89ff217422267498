/*
 * Drives the fox boss around a fire barrier. While the barrier has HP, hits drain it instead of
 * the fox. Once broken, after BarrierBrokenSecond the fox goes into TailAttack and turns
 * invincible until the CreateBarrier behavior calls SetUpBarrier. Update remembers the last real
 * attack and starts one timer per stay in Normal, which picks the next step. Each frame it also
 * refreshes the attack weights from barrier HP and the mean player distance. CalculateBehavior
 * then draws an attack from those weights. Collision callbacks route attack colliders to the
 * barrier or the body and track whether the fox touches the field.
 */
using UnityEngine;
using System;
using System.Linq;
using UniRx;
using Utility.Effects;
using Utility;

[RequireComponent(typeof(FoxBehavior))]
public class Fox : Enemy
{
	// What a finished attack returns: back to Normal (EnemyEnum.Normal), where Update picks the next one.
	public enum NextBehavior { Default = (int)EnemyEnum.Normal }
	/// <summary>
	/// Enabled by SetUpBarrier and disabled when the barrier breaks.
	/// </summary>
	public SphereCollider barrierCollider;
	[NonSerialized]
	AnimationClip rushClip;
	FoxBehavior behavScript;
	FoxParameters detailedParameters;
	FoxProbabilities proScript;
	FoxDisc disc;

	public int BarrierHp
	{
		get { return barrierHp; }
	}
	bool isBrokenBarrier;
	bool isInvincible;
	int barrierHp;
	public bool IsGrounded
	{
		get{ return isGrounded; }
	}
	EffectComponent fireBarrier;
	System.Random rand;
	GameObject[] players;
	/// <summary>
	/// Set true by each field contact in OnCollisionStay and cleared one Update frame later, so it
	/// stays true only while contacts keep coming.
	/// </summary>
	bool isGrounded;
	bool normalOnce;
	int beforeBehav;
	/// <summary>
	/// The last attack collider that entered; it is ignored until it leaves, so the same swing is
	/// not counted twice.
	/// </summary>
	GameObject damagingCollider;

	/// <summary>
	/// The pending Normal timer; a hit on the unshielded fox disposes it so the next step is
	/// scheduled afresh.
	/// </summary>
	IDisposable intervalDisposable;
	void Awake()
	{
		base.Awake();
		behavScript = GetComponent<FoxBehavior>();
		disc = GetComponent<FoxDisc>();
		detailedParameters = base.ParameterTable as FoxParameters;
		proScript = new FoxProbabilities(detailedParameters.ProbabilityTable);
		normalOnce = true;
		rand = new System.Random ();
	}

	protected override void Start ()
	{
		base.Start ();
		data.canChase = false;
		data.canFalter = true;
		players = new GameObject[]
		{
			GameObject.FindGameObjectWithTag("Player/Player1"),
			GameObject.FindGameObjectWithTag("Player/Player2")
		};

		//始めのターゲットはランダム
		data.target = players [Mathf.RoundToInt (UnityEngine.Random.value)];

		SwitchToDiscoverState();
	}

	protected override void Update ()
	{
		Debug.Log ("behav: " + behavCon.GetCurrentBehaviorName ());

		// Normal and ChangeForwardJump are not recorded, so beforeBehav keeps the last real attack for
		// the no-repeat rule in CalculateBehavior.
		if(behavCon.CurrentBehav_int != (int)EnemyEnum.Normal && behavCon.CurrentBehav_int != (int)FoxEnum.ChangeForwardJump)
		{
			beforeBehav = behavCon.CurrentBehav_int;
		}

		// normalOnce makes sure only one timer is pending per stay in Normal; the callback
		// sets it back to true.
		if(behavCon.CurrentBehav_int == (int)EnemyEnum.Normal && normalOnce)
		{
			intervalDisposable = Observable.Timer(TimeSpan.FromSeconds (detailedParameters.BehaviorInterval_sec))
				.Take (1)
				.Subscribe(_ => 
					{
						int next;
						// With the barrier up the next step is ChangeForwardJump, otherwise CreateBarrier,
						// which rebuilds the barrier through SetUpBarrier.
						if(BarrierHp > 0)
						{
							next = (int)FoxEnum.ChangeForwardJump;
						}
						else
						{
							next = (int)FoxEnum.CreateBarrier;
						}
						behavCon.SetBehavior(next);
						normalOnce = true;
						intervalDisposable = null;
					});
			normalOnce = false;
		}

		// Mean distance to the two players; for example, distances of 4 and 6 give 5.
		float distSum = 0f;
		foreach (var p in players)
		{
			distSum += (p.transform.position - this.transform.position).magnitude;
		}
		distSum /= players.Count ();
		proScript.SetProbabilities(barrierHp, distSum);
	}

	public override void DamageProcess (GameObject attacker, GameObject attackCollider, float attack)
	{
		if (isInvincible == true) {
			return;
		} else if (isBrokenBarrier == false) {
			// The hit is truncated to an int. Example: barrierHp 10 and attack 12.7 leave -2,
			// which breaks the barrier.
			barrierHp -= (int)attack;
			if (barrierHp <= 0) {
				isBrokenBarrier = true;
				// The broken state lasts BarrierBrokenSecond, then the fox goes into TailAttack and
				// turns invincible until SetUpBarrier clears the flag.
				Observable.Timer (TimeSpan.FromSeconds (detailedParameters.BarrierBrokenSecond))
					.Take (1)
					.Subscribe (_ => 
						{
							data.canFalter = true;
							behavCon.SetBehavior((int)FoxEnum.TailAttack);
							isInvincible = true;
						});
				barrierCollider.enabled = false;
				Destroy(fireBarrier.gameObject);
				EffectContainer.Instance ["BarrierBreak"].Play (transform);
				AudioManager.Instance.PlaySE ("BarrierBreak", 0f);
			}
			Debug.LogWarning ("barrierHp: " + barrierHp);
		}
		// Checked after the barrier branch, so the hit that breaks the barrier also damages the
		// fox itself.
		if (isBrokenBarrier == true) {
			base.DamageProcess (attacker, attackCollider, attack);
			if (intervalDisposable != null) {
				intervalDisposable.Dispose ();
				// Resetting normalOnce lets Update start a fresh interval timer on the next frame
				// in Normal.
				normalOnce = true;
				intervalDisposable = null;
			}
		}
	}

	//アニメーションイベントFoxRushBeforeから呼ばれる
	public void CreateBarrier()
	{
		Debug.LogWarning ("CreateBarrier!!");
		// This only makes the visual and sound; barrier HP and flags are restored separately by
		// SetUpBarrier.
		fireBarrier = EffectContainer.Instance["FireBarrier"].Play (transform);
		fireBarrier.transform.localScale = Vector3.one * 2;
		AudioManager.Instance.PlaySE ("BarrierCreate", 0f);
	}

	/// <summary>
	/// Passed to the CreateBarrier behavior in SetScripts; it refills barrier HP and clears the
	/// broken and invincible flags.
	/// </summary>
	void SetUpBarrier()
	{
		barrierHp = detailedParameters.BarrierHp;
		isBrokenBarrier = false;
		isInvincible = false;
		barrierCollider.enabled = true;
	}

	protected override void SetFirstBehav ()
	{
		behavCon.SetBehavior((int)FoxEnum.CreateBarrier);
	}

	/// <summary>
	/// Weighted roulette draw over proScript.probabilities; weights must sum to at least the drawn
	/// value or it throws.
	/// </summary>
	public int CalculateBehavior()
	{
		float distSum = 0f;
		foreach (var p in players)
		{
			distSum += (this.transform.position - p.transform.position).magnitude;
		}
		distSum /= players.Count ();
		proScript.SetProbabilities (barrierHp, distSum);

		// Random.value lies between 0 and 1, so rounding it gives index 0 or 1.
		data.nextTarget = players [Mathf.RoundToInt (UnityEngine.Random.value)];

		// The value -1 marks that no weight was chosen; if it is still -1 after the pass, the
		// method throws.
		int nextBehav = -1;
		do
		{
			double randVal = UnityEngine.Random.value;
			double accumulatedProbability = 0;
			foreach(var prob in proScript.probabilities)
			{
				accumulatedProbability += prob.Value;

				// Example with weights 0.2, 0.5, 0.3 and a draw of 0.6: the running totals are 0.2
				// and then 0.7, so the second entry wins. Non-positive weights are never picked.
				if(prob.Value > 0 && randVal <= accumulatedProbability)
				{
					nextBehav = (int)prob.Key;
					break;
				}
			}
			if(nextBehav == -1)
			{
				throw new InvalidOperationException();
			}
		}while(nextBehav == beforeBehav);

		return nextBehav;
	}

	/// <summary>
	/// Registers each fox attack under its FoxEnum id; CreateBarrier receives SetUpBarrier as its
	/// completion action.
	/// </summary>
	protected override void SetScripts ()
	{
		base.SetScripts();
		int d = (int)FoxEnum.SmallFire;
		behavCon.Add(d, new SmallFire(d, data, GetComponent<FoxDisc>()));
		d = (int)FoxEnum.BigFire;
		behavCon.Add(d, new BigFire(d, data));
		d = (int)FoxEnum.TailAttack;
		behavCon.Add(d, new TailAttack(d, data));
		d = (int)FoxEnum.ChangeForwardJump;
		behavCon.Add(d, new ChangeForwardJump(d, data));
		d = (int)FoxEnum.CreateBarrier;
		behavCon.Add(d, new CreateBarrier(d, data, SetUpBarrier));
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.tag != TagUtility.ChildName.Attack.ToString ()) {
			return;
		} else {
			//playerが2体いるときの対策
			if (damagingCollider == c.gameObject) {
				return;
			}
			damagingCollider = c.gameObject;
			OpponentObjectEnum op;
			// While the barrier is up the hit counts against the barrier; when invincible it is
			// dropped; otherwise it hits the body.
			if (isBrokenBarrier == false) {
				op = OpponentObjectEnum.Barrier;
			} else if (isInvincible == true) {
				return;
			} else {
				op = OpponentObjectEnum.Enemy;
			}

			c.GetComponent<AttackCollider>().OnTriggerEnter_notCallBack(gameObject, c, op);
		}
	}

	// The remembered collider may hit again in a later attack once it has left.
	void OnTriggerExit(Collider c)
	{
		if (damagingCollider == c.gameObject) {
			damagingCollider = null;
		}
	}

	/// <summary>
	/// Only collisions with player-tagged objects count. Each contact whose fox-side collider has
	/// an enabled AttackCollider reports the player to it as a Barrier hit.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{
		if(TagUtility.getParentTagName(c.gameObject.tag) != TagUtility.ParentName.Player.ToString())
		{
			return;
		}
		foreach (var point in c.contacts) 
		{
			var att =  point.thisCollider.GetComponent<AttackCollider>();
			if (att != null && att.enabled) {
				att.OnTriggerEnter_notCallBack(c.gameObject, null, OpponentObjectEnum.Barrier);
			}
		}
	}

	void OnCollisionStay(Collision c)
	{
		foreach (var point in c.contacts) {
			// Contacts through the barrier collider do not count as touching the ground.
			if (point.thisCollider.tag == TagUtility.ChildName.Barrier.ToString()) {
				return;
			}
		}
		if(c.gameObject.layer == LayerMask.NameToLayer("Field"))
		{
			Observable.TimerFrame (1, FrameCountType.Update)
				.Take (1)
				.Subscribe (_ => 
					{
						isGrounded = false;
					});
			isGrounded = true;
		}
	}
}
