using UnityEngine;

/// <summary>
/// The editor's part shared by the scene builders: placing plain objects, collider boxes and the field.
/// </summary>
public static class Objects
{
    /// <summary>A new object at localPosition under parent (a root object where parent is null).</summary>
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        if (parent != null) child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    public static GameObject Box(string name, GameObject parent, Vector3 localPosition, Vector3 size, bool trigger)
    {
        var box = Child(parent, name, localPosition);
        var collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return box;
    }

    /// <summary>Static ground or wall: a solid box tagged and layered "Field".</summary>
    public static GameObject Field(string name, Vector3 position, Vector3 size)
    {
        var field = Box(name, null, position, size, false);
        field.tag = "Field";
        field.layer = LayerMask.NameToLayer("Field");
        return field;
    }
}
