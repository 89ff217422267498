/*
 * A debug aid that loads a line prefab from Resources as a child and redraws it each frame from
 * this object along its forward axis. The line is Length units long and drawn in the chosen color.
 */
using UnityEngine;

public class ShowForward : MonoBehaviour {
    public float Length;
    public Color color;
    private GameObject line;
    private LineRenderer renderer;
	// Use this for initialization
	void Start () {
		var res = Resources.Load("Prefabs/Debug/Line");
        // The loaded prefab must carry a LineRenderer, since the renderer is fetched from it and
        // used every frame.
        line = (GameObject)Instantiate(res, gameObject.transform);
        renderer = line.GetComponent<LineRenderer>();
        renderer.endColor = renderer.startColor = color;
	}

    // Update is called once per frame
    void Update () {
        renderer.SetPositions(new Vector3[]{ transform.position, transform.position + transform.forward * Length });

	}
}
