using UnityEngine;

/// <summary>
/// Draws a debug line between two inspector-set points.
/// </summary>
public class ShowLine : MonoBehaviour {
    public Vector3 startPosition;
    public Vector3 endPosition;
    private LineRenderer renderer;
    // Use this for initialization
    void Start () {
        var res = Resources.Load("Prefabs/Debug/Line");
        var obj = (GameObject)Instantiate(res, gameObject.transform);
        renderer = obj.GetComponent<LineRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // Points are refreshed every frame, so edits made at run time show at once.
        renderer.SetPositions(new Vector3[] { startPosition, endPosition});
	}
}
