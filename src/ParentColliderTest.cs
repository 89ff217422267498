using UnityEngine;

public class ParentColliderTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both handlers log the other collider's name for each contact or trigger entry.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        Debug.LogWarning("OnCollisionEnter\tcollider: " + c.collider.name);
    }

    void OnTriggerEnter(Collider c)
    {
        Debug.LogWarning("OnTriggerEnter\tcollider: " + c.name);
    }
}
