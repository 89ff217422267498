/*
 * Gives the climb direction and pose by turning the start point toward the end point.
 */
using UnityEngine;

public class ClimbableObject : ViewUIObject
{
	[SerializeField]
	GameObject startPoint;

	[SerializeField]
	GameObject endPoint;

	Vector3 climbDirection;

	public Vector3 GetClimbDirection ()
	{
		// LookAt rotates startPoint itself, so it stays turned after either call.
		startPoint.transform.LookAt (endPoint.transform);
		climbDirection = startPoint.transform.forward;
		return climbDirection;
	}

	public Transform GetClimbTransform ()
	{
		startPoint.transform.LookAt (endPoint.transform);
		return startPoint.transform;
	}
}
