using UnityEngine;
using UnityEngine.UI;

public class CharacterCanvas : MonoBehaviour
{
	[SerializeField]
	GameObject showText;

	private bool isTextActive;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Visibility is applied every frame from the flag, so DrawText and FinishDraw only set
		// state and the last call in a frame wins.
		showText.SetActive (isTextActive);
	}

	public void DrawText (string text)
	{
		showText.GetComponent<Text> ().text = text;
		isTextActive = true;
	}

	public void FinishDraw ()
	{
		isTextActive = false;
	}
}
