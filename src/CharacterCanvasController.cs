/*
 * Shows a prompt on a canvas that faces the camera while a trigger is occupied. Pressing this
 * player's button hides the prompt until the trigger is left and entered again.
 */
using UnityEngine;

public class CharacterCanvasController : MonoBehaviour
{
	[SerializeField]
	CharacterCanvas canvas;

	[SerializeField]
	GameObject targetCamera;

	private bool isPushed;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		canvas.transform.LookAt (targetCamera.transform.position);
	}

	public void OnEnter (UITrigger trigger)
	{
		isPushed = false;
	}

	public void OnStay (UITrigger trigger, string text)
	{
		// The button name takes the player number from a parent PlayerInput, and each press
		// notifies the trigger.
		if (Input.GetButtonDown ("batu_" + GetComponentInParent<PlayerInput> ().PlayerNum)) {
			trigger.OnPushed ();
			isPushed = true;
		}
		// Text is redrawn on every stay call, so the latest string is shown.
		if (!isPushed) {
			canvas.DrawText (text);
		} else {
			canvas.FinishDraw ();
		}
	}

	public void OnExit (UITrigger trigger)
	{
		canvas.FinishDraw ();
		isPushed = false;
	}
}
