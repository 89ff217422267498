/*
 * Splits tags such as "Player/Attack" at the first slash into a parent part and a child part; each
 * split has a string overload and a GameObject overload that reads the object's tag.
 */
using UnityEngine;

public static class TagUtility
{
    // Tag parts compared by name (ToString), so each member spells the tag it stands for.
    public enum ParentName { Player }
    public enum ChildName { Attack, Barrier }

    public static string getParentTagName(string name)
    {
        int index = name.IndexOf("/");
        // With no slash IndexOf gives -1, and a slash at index 0 also fails the test, so the whole
        // name is returned.
        if (0 < index)
        {
            return name.Substring(0, index);
        }
        return name;
    }

    public static string getParentTagName(GameObject gameObject)
    {
        var name = gameObject.tag;
        int index = name.IndexOf("/");
        if (0 < index)
        {
            return name.Substring(0, index);
        }
        return name;
    }

    public static string getChildTagName(string name)
    {
        int index = name.IndexOf("/");
        // Only the first slash splits: "A/B/C" gives child "B/C".
        if (0 < index)
        {
            return name.Substring(index + 1);
        }
        return name;
    }

    public static string getChildTagName(GameObject gameObject)
    {
        var name = gameObject.tag;
        int index = name.IndexOf("/");
        if (0 < index)
        {
            return name.Substring(index + 1);
        }
        return name;
    }
}
