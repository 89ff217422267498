using UnityEngine;

public class ObjExport : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        MeshFilter filter = GetComponent<MeshFilter>();

        // A fixed path relative to the project folder, shared by every instance.
        string path = "Assets/file.obj";
        ObjExporter.MeshToFile(filter, path);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
