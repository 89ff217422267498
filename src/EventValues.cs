/*
 * Holds an event's id, UI label, disposable and unlock callback.
 */
using System;

public class EventValues {
  public EventId id;
  public string expressNameToUI;
  public IDisposable dispose;
  public Action<long> UnLockMethodAtDispose;
}
