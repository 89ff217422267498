/*
 * Looks up named effect settings in a singleton list and spawns prefabs from them. Each spawn
 * copies the element's settings into the new EffectComponent. It then points the follow target at
 * a given Transform, or at a temporary object holding a fixed pose. Play starts the effect at
 * once, while GetEffectComponent returns it unstarted and leaves Play to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;

namespace Utility.Effects
{
	public class EffectContainer : SingletonMonoBehaviour<EffectContainer>
	{
		[SerializeField]
		List<EffectComponentElement> effectList;

		public LayerMask groundLayerMask;

		/// <summary>
		/// A linear search returns the first element with the name. If that element has no prefab,
		/// it throws even when a later duplicate has one. An unknown name also throws.
		/// </summary>
		public EffectComponentElement this[string name] {
			get {
				foreach (EffectComponentElement eff in effectList) {
					if (eff.name == name) {
						if (eff.prefab != null) {
							return eff;
						} else {
							throw new Exception ("エフェクトのPrefabがセットされていません");
						}
					}
				}
				throw new Exception ("その名前のエフェクトは存在しません");
			}
		}
	}

	[System.Serializable]
	public class EffectComponentElement
	{
		[Tooltip ("エフェクトの名前")]
		public string name;

		[Tooltip ("エフェクトのPrefab")]
		public GameObject prefab;

		[Tooltip ("エフェクトの位置を地面に固定")]
		public bool playAtGround;

		[Tooltip ("エフェクトをStopした時にGameObjectを保持するか")]
		public bool preserve;

		[Tooltip ("指定したTransformで再生")]
		[SerializeField]
		PlayAtTransform playAtTransform;

		[Tooltip ("指定した方向に向かせる")]
		public LookAtTransform lookAtTransform;

		public EffectComponent Play (Vector3 position, Quaternion rotation)
		{
			// The temporary object holds the fixed pose as a follow target and is destroyed with the
			// effect; it is not parented to it, or it would move with the effect it places.
			var dummyTrans = new GameObject ();
			dummyTrans.transform.position = position;
			dummyTrans.transform.rotation = rotation;

			var pfb = GameObject.Instantiate (prefab, dummyTrans.transform.position, dummyTrans.transform.rotation);

			var comp = pfb.GetComponent<EffectComponent> ();
			Initialize (comp);
			comp.OnDestroyAsObservable ().Subscribe (_ => GameObject.Destroy (dummyTrans));
			// This overwrites the copied follow target, so only the follow flags and offsets from
			// the settings apply.
			comp.playAtTransform.transform = dummyTrans.transform;
			comp.Play ();
			return pfb.GetComponent<EffectComponent> ();
		}

		public EffectComponent Play (Transform root)
		{
			var pfb = GameObject.Instantiate (prefab, root.position, root.rotation);
			var comp = pfb.GetComponent<EffectComponent> ();
			Initialize (comp);
			comp.playAtTransform.transform = root;
			comp.Play ();
			return pfb.GetComponent<EffectComponent> ();
		}

		/// <summary>
		/// Works like Play(Transform) but does not start the effect. Until Play is called, Update
		/// never calls Stop, so the object is not destroyed by itself.
		/// </summary>
		public EffectComponent GetEffectComponent (Transform root)
		{
			var pfb = GameObject.Instantiate (prefab, root.position, root.rotation);
			var comp = pfb.GetComponent<EffectComponent> ();
			Initialize (comp);
			comp.playAtTransform.transform = root;
			return pfb.GetComponent<EffectComponent> ();
		}

		public EffectComponent GetEffectComponent (Vector3 position, Quaternion rotation)
		{
			var dummyTrans = new GameObject ();
			dummyTrans.transform.position = position;
			dummyTrans.transform.rotation = rotation;

			var pfb = GameObject.Instantiate (prefab, dummyTrans.transform.position, dummyTrans.transform.rotation);

			var comp = pfb.GetComponent<EffectComponent> ();
			Initialize (comp);
			// The temporary pose object is destroyed along with the effect, as in Play.
			comp.OnDestroyAsObservable ().Subscribe (_ => GameObject.Destroy (dummyTrans));
			comp.playAtTransform.transform = dummyTrans.transform;
			return pfb.GetComponent<EffectComponent> ();
		}

		public void Initialize (EffectComponent component)
		{
			component.preserve = preserve;
			// The follow settings are cloned per spawn, so setting the follow target leaves the
			// shared element unchanged. The copy is shallow: its BoolVector3 flags stay shared.
			// lookAtTransform is shared by reference across all spawns.
			component.playAtTransform = playAtTransform == null ? null : new PlayAtTransform (playAtTransform);
			component.lookAtTransform = lookAtTransform;
			component.playAtGround = playAtGround;
		}

	}

}
