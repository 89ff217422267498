/*
 * On Start, it builds a name-keyed map of the scene's root objects, each paired with a false flag.
 * It also passes messages to Unity's log and warning output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pairs a scene object with a flag; the map below starts every flag false.
/// </summary>
public class GameObjectAndBool
{
    public GameObject obj;
    public bool value;

    public GameObjectAndBool(GameObject _obj, bool _value)
    {
        obj = _obj;
        value = _value;
    }
}

public class LogManager : MonoBehaviour {
    /// <summary>
    /// Null until Start runs; keyed by object name, which is why duplicate names keep only one
    /// entry.
    /// </summary>
    public Dictionary<string, GameObjectAndBool> checkBoxs;
	// Use this for initialization
	void Start () {
        checkBoxs = new Dictionary<string, GameObjectAndBool>();
        // Only root objects are listed; of two roots with the same name, the first is kept.
        var gameObjs = FindObjectsOfType<GameObject>().Where(p => p.transform.parent == null);
        foreach(var obj in gameObjs)
        {
            if (!checkBoxs.ContainsKey(obj.name))
            {
                checkBoxs.Add(obj.name, new GameObjectAndBool(obj, false));
            }
        }
	}
	
    public void Log(string message)
    {
        Debug.Log(message);
    }

    public void Warning(string message)
    {
        Debug.LogWarning(message);
    }

    public void Assertion(string message)
    {

    }
}
