using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A signal whose callbacks run at the next Dispatch only.
/// </summary>
public class StationSignal
{
    private List<Action> singleCallbacks = new List<Action>();

    public void AddSingleCallback(Action callback)
    {
        singleCallbacks.Add(callback);
    }

    public void Dispatch()
    {
        // Taken before running, so a callback added while dispatching waits for the next Dispatch.
        var callbacks = singleCallbacks;
        singleCallbacks = new List<Action>();
        foreach (var callback in callbacks)
        {
            callback();
        }
    }
}

/// <summary>
/// A signal with a value, whose callbacks stay until removed.
/// </summary>
public class StationSignal<T>
{
    private List<Action<T>> callbacks = new List<Action<T>>();

    public void AddCallback(Action<T> callback)
    {
        callbacks.Add(callback);
    }

    /// <summary>
    /// warnIfMissing says whether a callback that is already gone is warned about.
    /// </summary>
    public void RemoveCallback(Action<T> callback, bool warnIfMissing)
    {
        if (!callbacks.Remove(callback) && warnIfMissing)
        {
            Debug.LogWarning("StationSignal: callback to remove not found");
        }
    }

    public void Dispatch(T data)
    {
        foreach (var callback in callbacks.ToArray())
        {
            callback(data);
        }
    }
}
