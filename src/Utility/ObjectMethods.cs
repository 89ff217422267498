using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Small helpers on transforms.
    /// </summary>
    public static class ObjectMethods
    {
        /// <summary>
        /// Turns the yaw toward angleY at speed degrees per second; true once it is reached.
        /// </summary>
        public static bool Slerp(this Transform transform, float angleY, float speed)
        {
            var euler = transform.eulerAngles;
            var y = Mathf.MoveTowardsAngle(euler.y, angleY, speed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(euler.x, y, euler.z);
            return Mathf.DeltaAngle(y, angleY) == 0f;
        }

        /// <summary>
        /// True when a sphere of the given radius, cast down from the transform, meets the Field within distance.
        /// </summary>
        public static bool checkGrounded(Transform transform, float distance, float radius)
        {
            var origin = transform.position + Vector3.up * radius;
            RaycastHit hit;
            return Physics.SphereCast(origin, radius, Vector3.down, out hit, distance, LayerMask.GetMask("Field"));
        }
    }
}
