/*
 * Spawns particles spread evenly around the Y axis and pushes each outward and upward with a
 * random tilt.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class EmitMagicParticle : MonoBehaviour
{
	public GameObject particle_prefab;

	public void Emit (int amount, float power)
	{
		// Spacing around the ring: with amount 4 this is 90 degrees, shifted by a random start.
		float unit_deg = 360f / amount;
		float start_deg = Random.value * 360f;
		for (int i = 0; i < amount; i++) {
			// Halving the random value and scaling it by π/2 makes a value of 1 give 45 degrees of
			// lift.
			float rad = (float)((Utility.Code.GetGaussianRandom (0d, 1d, true) / 2.0) * Mathf.PI / 2.0);
			Vector3 direction = new Vector3 (Mathf.Cos (rad), Mathf.Sin (rad), 0f);
			Quaternion rotation = Quaternion.Euler (new Vector3 (0f, unit_deg * i + start_deg, 0f));
			direction = rotation * direction;
			GameObject pfb = Instantiate (particle_prefab, transform.position, Quaternion.identity);
			Rigidbody rigid = pfb.GetComponent<Rigidbody> ();
			// The force is added once, on the next physics step.
			this.FixedUpdateAsObservable ().Take (1).Subscribe (_ => rigid.AddForce (direction * power));
		}
	}
}
