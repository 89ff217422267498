using UnityEngine;

/// <summary>
/// A value that one caller can lock: while locked, only the holder reads it; everyone else gets
/// the default value. The writer keeps writing, so the holder reads the live value.
/// </summary>
public class LockableValue<T>
{
    T value;
    object holder;

    public LockableValue(T initialValue)
    {
        value = initialValue;
    }

    /// <summary>
    /// The value, or default(T) while another caller holds the lock.
    /// </summary>
    public T TryGetValue(object callerInstance)
    {
        return holder == null || holder == callerInstance ? value : default(T);
    }

    /// <summary>
    /// Writes the value whoever holds the lock.
    /// </summary>
    public void SetValue(object callerInstance, T newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Succeeds when the value is free or already the caller's; forced takes it from any holder.
    /// </summary>
    public bool Lock(object callerInstance, bool forced)
    {
        if (holder != null && holder != callerInstance && !forced)
        {
            return false;
        }
        holder = callerInstance;
        return true;
    }

    /// <summary>
    /// Succeeds when no other caller holds the lock; forced frees it from any holder.
    /// </summary>
    public bool UnLock(object callerInstance, bool forced)
    {
        if (holder != null && holder != callerInstance && !forced)
        {
            return false;
        }
        holder = null;
        return true;
    }
}
