/*
 * Each frame, collects every GameObject whose child tag name (the text after the first slash, or
 * the whole tag) is Wolf, then those whose child tag name is Boar, merges both through
 * Code.SumEnumerableToList, and logs each name.
 */
using Utility;
using System.Linq;
using UnityEngine;

public class SumEnumerableTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        var enumerable1 = from p in FindObjectsOfType<GameObject>()
                          where TagUtility.getChildTagName(p) == "Wolf"
                          select p;
        var enumerable2 = from p in FindObjectsOfType<GameObject>()
                          where TagUtility.getChildTagName(p) == "Boar"
                          select p;

        var list =
            Code.SumEnumerableToList(enumerable1, enumerable2);
          

        foreach(GameObject g in list)
        {
            Debug.LogWarning(g.name);
        }
    }
}
