using UnityEngine;
using UnityEngine.UI;

public class StageSelectable : MonoBehaviour
{
    /// <summary>
    /// Copied onto the Button's interactable every frame, so changes show immediately.
    /// </summary>
    public bool selectable;

    // Use this for initialization
    void Start() {

	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<Button>().interactable = selectable;
	}

    public void OnPressed()
    {
        Debug.Log("Pressed");
    }

}
