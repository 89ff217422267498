/*
 * Applies an attack's damage to objects of the opposing side when they enter this trigger, and
 * reports each hit back to whoever set the attack up. Initial (or Initial_vector) must run before
 * any trigger: it stores the damage and attacker and picks the opposing tags from the attacker's
 * parent tag. OnTriggerEnter sorts the collider into Crystal or Enemy and passes it to
 * OnTriggerEnter_notCallBack, which other code can also call directly. The alreadyAttackedObjects
 * list is shared state; Initial replaces it, so each new attack can hit the same targets again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit zone that damages each opposing object at most once per attack (each Initial starts one).
/// </summary>
public class AttackCollider : MonoBehaviour {
	public Vector3 PositionOffset;
	public Vector3 RotationOffset;
	public bool isObject;

	private int attack;
	private string[] opponentTags;
	private GameObject parent;
	private Action<GameObject> finishCallMethod;
	private System.Action<Vector3, OpponentObjectEnum> finishCallMethod_vector;
	private List<GameObject> alreadyAttackedObjects;

	void Start () {
		// Free-standing object hit zones keep their placement; other hit zones are moved by the
		// offsets relative to their parent.
		if (!isObject) {
			transform.localPosition = PositionOffset;
			transform.localRotation = Quaternion.Euler (RotationOffset);
		}
		alreadyAttackedObjects = new List<GameObject> ();
	}
		
	public void Initial(int _attack, GameObject _parent, Action<GameObject> _finishCallMethod) {
		attack = _attack;
		alreadyAttackedObjects = new List<GameObject> ();
		finishCallMethod = _finishCallMethod;
		parent = _parent;
		switch (TagUtility.getParentTagName (parent.gameObject)) {
			// An attacker whose parent tag is neither "Enemy" nor "Player" leaves opponentTags
			// unchanged.
			case "Enemy" : // 敵側の攻撃なら味方のタグを設定
				opponentTags = new string[] {"Player"};
				break;
			case "Player" :
				opponentTags = new string[] {"Enemy", "Gimmick"}; // 味方側の攻撃なら敵のタグを設定
				break;
		}
	}

	public void Initial_vector(int _attack, GameObject _parent, Action<Vector3, OpponentObjectEnum> _finishCallMethod_vector) {
		// Passing null leaves only the vector callback to fire, so a hit reports a contact point
		// and kind rather than the object.
		Initial (_attack, _parent, null);
		finishCallMethod_vector = _finishCallMethod_vector;
	}

	void OnTriggerEnter(Collider collider) {
		OpponentObjectEnum ooEnum;
		// Only the exact "Gimmick/Crystal" tag counts as a crystal; every other collider,
		// including players, is reported as Enemy.
		if (collider.tag == "Gimmick/Crystal") {
			ooEnum = OpponentObjectEnum.Crystal;
		} else {
			ooEnum = OpponentObjectEnum.Enemy;
		}
		OnTriggerEnter_notCallBack (collider.gameObject, collider, ooEnum);
	}

	public void OnTriggerEnter_notCallBack(GameObject opponentObj, Collider collider, OpponentObjectEnum ooEnum)
	{
		var opponent = opponentObj;
		// Checked before the tag loop, so a later trigger on an object already hit in this attack
		// does nothing, not even a callback.
		if (alreadyAttackedObjects.Contains (opponent)) {
			return;
		}

		foreach (var opponentTag in opponentTags) {
			if (TagUtility.getParentTagName (opponent) == (opponentTag ?? String.Empty)) {
				IDamageable iDamageable = opponent.GetComponent<IDamageable> ();
				// Only a hit zone tagged "Enemy/Fox" falls back to the nearest IDamageable on the
				// target's parents.
				if (iDamageable == null && this.tag == "Enemy/Fox") {
					iDamageable = opponent.GetComponentInParent<IDamageable> ();
				}
				if (iDamageable != null) {
					iDamageable.DamageProcess (parent, gameObject, attack);
				}

				// The callbacks still run when the target has no IDamageable.
				if (finishCallMethod != null) {
					finishCallMethod (opponent);
				}

				// A direct call with a null collider skips the vector callback, since the contact
				// point comes from that collider's bounds.
				if (finishCallMethod_vector != null && collider != null) {
					finishCallMethod_vector (collider.ClosestPointOnBounds (transform.position), ooEnum);
				}
					
				alreadyAttackedObjects.Add (opponent);
			}
		}
	}
}
