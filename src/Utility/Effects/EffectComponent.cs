/*
 * Base behaviour for effects that place themselves each frame from configured follow and look-at
 * targets. Play detaches the object, applies the pose once and starts the subclass effect. Update
 * keeps reapplying the pose while the subclass reports playing. When playing ends after Play,
 * Update calls Stop, which halts the effect and destroys the object a second later unless preserve
 * is set.
 */
using UnityEngine;

namespace Utility.Effects
{
	public abstract class EffectComponent : MonoBehaviour
	{
		public bool preserve;

		public bool playAtGround;

		public PlayAtTransform playAtTransform;

		public LookAtTransform lookAtTransform;

		[HideInInspector]
		public bool isPlayed;

		abstract protected void PlayEffect ();

		abstract protected void StopEffect ();

		abstract public bool isPlaying ();

		public void Play ()
		{
			// Detaching keeps a parent's movement from adding to the computed pose.
			transform.parent = null;
			isPlayed = true;
			Playing ();
			PlayEffect ();
		}

		public void Stop ()
		{
			isPlayed = false;
			StopEffect ();
			if (!preserve) {
				Destroy (this.gameObject, 1.0f);
			}
		}

		protected virtual void Update ()
		{
			if (isPlaying ()) {
				Playing ();
			} else if (isPlayed) {
				Stop ();
			}
		}

		/// <summary>
		/// Position starts from the current one and takes only the selected axes from the target.
		/// Unselected rotation axes reset to zero, not to the current angle. Offsets are added
		/// afterward. Both settings objects are dereferenced here, so they must be assigned.
		/// </summary>
		void Playing ()
		{
			Vector3 position = transform.position;
			Vector3 rotation = transform.rotation.eulerAngles;

			if (playAtTransform.transform != null) {
				BoolVector3 followPosition = playAtTransform.followPosition;
				BoolVector3 followRotation = playAtTransform.followRotation;
				Transform from = playAtTransform.transform;
				position = new Vector3 (
					followPosition.x ? from.position.x : position.x,
					followPosition.y ? from.position.y : position.y,
					followPosition.z ? from.position.z : position.z
				);
				rotation = new Vector3 (
					followRotation.x ? from.rotation.eulerAngles.x : 0.0f,
					followRotation.y ? from.rotation.eulerAngles.y : 0.0f,
					followRotation.z ? from.rotation.eulerAngles.z : 0.0f
				);
				position += playAtTransform.playAtPositionOffset;
				rotation += playAtTransform.playAtRotationOffset;
			}

			// Unselected axes of the look target are replaced with this object's own position, so
			// with only x and z selected the effect turns horizontally. The result replaces the
			// rotation worked out above.
			if (lookAtTransform.transform != null) {
				BoolVector3 lookAtRotation = lookAtTransform.lookAtRotation;
				Vector3 to = lookAtTransform.transform.position;
				to = new Vector3 (
					lookAtRotation.x ? to.x : transform.position.x,
					lookAtRotation.y ? to.y : transform.position.y,
					lookAtRotation.z ? to.z : transform.position.z
				);
				transform.LookAt (to);
				rotation = transform.rotation.eulerAngles;
			}

			if (playAtGround) {
				
				RaycastHit hit;
				// This needs an EffectContainer instance. If nothing is hit within 10 units below,
				// the computed height is kept.
				int layermask = EffectContainer.Instance.groundLayerMask.value;
				if (Physics.Raycast (position, Vector3.down, out hit, 10.0f, layermask)) {
					position.y = hit.point.y;
				}
			}

			transform.position = position;
			transform.rotation = Quaternion.Euler (rotation);
		}
	}

	[System.Serializable]
	public class PlayAtTransform
	{
		[Tooltip ("再生する位置のTransformを指定")]
		public Transform transform;

		[Tooltip ("指定したTransformのPositionに追従するかどうか")]
		public BoolVector3 followPosition;

		[Tooltip ("指定したTransformのRotationに追従するかどうか")]
		public BoolVector3 followRotation;

		[Tooltip ("Positionのオフセット")]
		public Vector3 playAtPositionOffset;

		[Tooltip ("Rotationのオフセット")]
		public Vector3 playAtRotationOffset;

		public PlayAtTransform (PlayAtTransform _base)
		{
			this.transform = _base.transform;
			this.followPosition = _base.followPosition;
			this.followRotation = _base.followRotation;
			this.playAtPositionOffset = _base.playAtPositionOffset;
			this.playAtRotationOffset = _base.playAtRotationOffset;
		}
	}

	[System.Serializable]
	public class LookAtTransform
	{
		[Tooltip ("向く方向のTransformを指定")]
		public Transform transform;

		[Tooltip ("Rotationのオフセット")]
		public Vector3 lookAtRotationOffset;

		[Tooltip ("指定したTransformに向くかどうか")]
		public BoolVector3 lookAtRotation;
	}
}
