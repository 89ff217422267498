/*
 * Drives a required ParticleSystem through the effect base class's play and stop hooks.
 */
using UnityEngine;
using Utility;

namespace Utility.Effects
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ShurikenComponent : EffectComponent
	{
		ParticleSystem effect;
		// Use this for initialization
		void Awake ()
		{
			// The ParticleSystem is cached once, and RequireComponent ensures it exists.
			effect = GetComponent<ParticleSystem> ();
		}

		protected override void Update ()
		{
			base.Update ();
		}

		protected override void PlayEffect ()
		{
			effect.Play ();
		}

		protected override void StopEffect ()
		{
			effect.Stop ();
		}

		public override bool isPlaying ()
		{
			// After the system stops, live particles still count as playing, so the base class
			// waits for the last one before calling Stop.
			return effect.isPlaying ? effect.isPlaying : !(effect.particleCount == 0);
		}
	}
}
