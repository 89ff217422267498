using UnityEngine;

public class MagicalCircle : MonoBehaviour
{
	[SerializeField]
	Vector3 rotatePerSecond;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Adds degrees per second scaled by frame time, e.g. (0, 90, 0) turns a quarter turn about
		// Y each second.
		transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles + rotatePerSecond * Time.deltaTime);
	}
}
