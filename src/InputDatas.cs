using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the live PlayerInputs: each adds itself on Awake and leaves on OnDestroy.
/// </summary>
public static class InputDatas
{
    static readonly List<PlayerInput> inputs = new List<PlayerInput>();

    public static void AddInputScript(PlayerInput input)
    {
        inputs.Add(input);
    }

    public static void DestroyInputScript(PlayerInput input)
    {
        inputs.Remove(input);
    }
}
