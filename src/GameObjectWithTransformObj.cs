using UnityEngine;

/// <summary>
/// An object to spawn and the marker whose position and rotation it spawns at (EnemyDoor).
/// </summary>
[System.Serializable]
public class GameObjectWithTransformObj
{
    public GameObject obj;
    public GameObject transformObj;
}
