/*
 * Pairs one input key name, or an array of them, with a LockableValue<T> behind a non-generic
 * base.
 */
using UnityEngine;
using UniRx;

public class KeyAndDataSuper
{
    public string keyName;
    public string[] keyNames;
}

public class InputKeyAndData<T> : KeyAndDataSuper
{
    public LockableValue<T> data;


    public InputKeyAndData(string _keyName, LockableValue<T> _data)
    {
        keyName = _keyName;
        data = _data;
    }

    public InputKeyAndData(string[] _keyNames, LockableValue<T> _data)
    {
        // keyName stays null here, which marks the multi-key form.
        keyName = null;
        keyNames = _keyNames;
        data = _data;
    }
}
