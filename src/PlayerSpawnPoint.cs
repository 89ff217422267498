using UnityEngine;

public class PlayerSpawnPoint : MonoBehaviour
{
    [SerializeField]
    private GameObject playerPrefab;
    [SerializeField]
    private string name;
    // Use this for initialization
    void Start()
    {
        // Spawns the prefab at this point with no rotation, then renames the clone to the
        // serialized name.
        var g = Instantiate(playerPrefab, transform.position, Quaternion.identity);

        g.gameObject.name = name;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
