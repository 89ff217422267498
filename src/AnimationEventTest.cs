/*
 * Logs warnings for animation events: the object's name, a string argument, or an AnimEnum value
 * printed by its member name.
 */
using UnityEngine;

public class AnimationEventTest : MonoBehaviour
{
    public enum AnimEnum
    {
        Type1,
        Type2,
        Type3
    };

    public void DisplayName()
    {
        Debug.LogWarning("name: " + name);
    }

    public void DisplayArg_str(string arg)
    {
        Debug.LogWarning("Arg_str: " + arg);
    }

    public void DisplayEnum(AnimEnum type)
    {
        Debug.LogWarning("AnimEnum: " + type.ToString());
    }
}
