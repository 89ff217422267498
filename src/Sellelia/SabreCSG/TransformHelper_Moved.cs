/*
 * Records a Transform's placement in the hierarchy so later calls can tell whether it has changed.
 * TransformData holds local position, rotation and scale, and WorldTransformData holds world
 * position, rotation and lossy scale; both also keep the parent and sibling index. Their
 * SetFromTransform copies every field that differs and reports whether any did. TransformHelper
 * adds an ancestry test and a filter that keeps only the top-most transforms of a selection.
 */
namespace Sellelia.SabreCSG
{
	using UnityEngine;
	using System.Collections.Generic;

	[System.Serializable]
	public class TransformData
	{
		/// <summary>
		/// These defaults are overwritten by the constructor.
		/// </summary>
		public Vector3 LocalPosition = Vector3.zero;
		public Quaternion LocalRotation = Quaternion.identity;
		public Vector3 LocalScale = Vector3.one;
		public Transform Parent;
		public int SiblingIndex;

		/// <summary>
		/// The constructor needs a non-null transform; every field is read from it.
		/// </summary>
		public TransformData( Transform sourceTransform )
		{
			this.LocalPosition = sourceTransform.localPosition;
			this.LocalRotation = sourceTransform.localRotation;
			this.LocalScale = sourceTransform.localScale;
			this.Parent = sourceTransform.parent;
			this.SiblingIndex = sourceTransform.GetSiblingIndex();
		}

        /// <summary>
        /// Sets the data from a transform
        /// </summary>
        /// <returns><c>true</c> if there are any changes caused by the new values</returns>
        /// <param name="sourceTransform">The transform to read from</param>
        /// <param name="ignoreSiblingChange">Optionally always return false if just the sibling index changed</param>
		public bool SetFromTransform( Transform sourceTransform, bool ignoreSiblingChange = false )
		{
			// Stays false only if every compared field matches the stored one.
			bool hasChanged = false;

			// Unity's Vector3 and Quaternion operators compare with a small tolerance, so a tiny
			// drift neither counts as a change nor is copied.
			if( this.LocalPosition != sourceTransform.localPosition )
			{
				this.LocalPosition = sourceTransform.localPosition;
				hasChanged = true;
			}
			if( this.LocalRotation != sourceTransform.localRotation )
			{
				this.LocalRotation = sourceTransform.localRotation;
				hasChanged = true;
			}
			if( this.LocalScale != sourceTransform.localScale )
			{
				this.LocalScale = sourceTransform.localScale;
				hasChanged = true;
			}
			if( this.Parent != sourceTransform.parent )
			{
				this.Parent = sourceTransform.parent;
				hasChanged = true;
			}
			// When ignoreSiblingChange is true, the stored SiblingIndex is also not updated, so it
			// may lag behind the transform.
			if( this.SiblingIndex != sourceTransform.GetSiblingIndex() && !ignoreSiblingChange)
			{
				this.SiblingIndex = sourceTransform.GetSiblingIndex();
				hasChanged = true;
			}

			return hasChanged;
		}
	}

    public static class TransformHelper
    {
        /// <summary>
        /// True when otherTransform is below sourceTransform in the hierarchy.
        /// </summary>
        public static bool IsParentOf( this Transform sourceTransform, Transform otherTransform )
        {
            // IsChildOf also returns true for the transform itself, so that case is excluded
            // first.
            return otherTransform != sourceTransform && otherTransform.IsChildOf( sourceTransform );
        }

        /// <summary>
        /// Get a list of transforms from the given array where only those transforms that are roots of the quried hierarchy are included
        /// </summary>
        /// <returns>The root selection only.</returns>
        /// <param name="sourceTransforms">Source transforms.</param>
        public static List<Transform> GetRootSelectionOnly( Transform[] sourceTransforms )
        {
            // Works on a copy, so the caller's array keeps its contents.
            List<Transform> filteredTransforms = new List<Transform>( sourceTransforms );

            for(int i = 0; i < filteredTransforms.Count; i++)
            {
                for(int j = 0; j < filteredTransforms.Count; j++)
                {
                    // A duplicated entry is equal to itself, so duplicates never remove one
                    // another and all copies of a root survive.
                    if(filteredTransforms[i] != filteredTransforms[j])
                    {
                        // Checks for any ancestor in the list, not only the direct parent.
                        // Example: for [A, B child of A, C], B is removed when j reaches A, giving
                        // [A, C].
                        if( filteredTransforms[j].IsParentOf( filteredTransforms[i] ) )
                        {
                            filteredTransforms.RemoveAt(i);
                            // Removal shifts later entries down one place; stepping i back means
                            // the entry that took its place is checked next.
                            i--;
                            break;
                        }
                    }
                }
            }

            return filteredTransforms;
        }
    }


	[System.Serializable]
	public class WorldTransformData
	{
		/// <summary>
		/// Unlike TransformData, these values are in world space, so moving a parent changes them.
		/// </summary>
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		public Vector3 LossyScale = Vector3.one;
		public Transform Parent;
		public int SiblingIndex;

		public WorldTransformData( Transform sourceTransform )
		{
			this.Position = sourceTransform.position;
			this.Rotation = sourceTransform.rotation;
			// lossyScale is Unity's approximate world scale and cannot be set back directly.
			this.LossyScale = sourceTransform.lossyScale;
			this.Parent = sourceTransform.parent;
			this.SiblingIndex = sourceTransform.GetSiblingIndex();
		}

		public bool SetFromTransform( Transform sourceTransform, bool ignoreSiblingChange = false )
		{
			bool hasChanged = false;

			if( this.Position != sourceTransform.position )
			{
				this.Position = sourceTransform.position;
				hasChanged = true;
			}
			if( this.Rotation != sourceTransform.rotation )
			{
				this.Rotation = sourceTransform.rotation;
				hasChanged = true;
			}
			if( this.LossyScale != sourceTransform.lossyScale )
			{
				this.LossyScale = sourceTransform.lossyScale;
				hasChanged = true;
			}
			if( this.Parent != sourceTransform.parent )
			{
				this.Parent = sourceTransform.parent;
				hasChanged = true;
			}
			// The ignoreSiblingChange flag works as in TransformData.SetFromTransform: the
			// comparison and the copy are both skipped.
			if( this.SiblingIndex != sourceTransform.GetSiblingIndex() && !ignoreSiblingChange)
			{
				this.SiblingIndex = sourceTransform.GetSiblingIndex();
				hasChanged = true;
			}

			return hasChanged;
		}
	}
}
