using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the one object registered under each type, so scripts find each other without scene
/// links.
/// </summary>
public class StationInjector
{
    public static readonly StationInjector the = new StationInjector();

    private Dictionary<System.Type, object> objects = new Dictionary<System.Type, object>();

    public void SetObject<T>(T obj)
    {
        objects[typeof(T)] = obj;
    }

    public T InjectInstance<T>()
    {
        object obj;
        objects.TryGetValue(typeof(T), out obj);
        return (T)obj;
    }

    /// <summary>
    /// warnIfMissing says whether an entry that is already gone is warned about.
    /// </summary>
    public void RemoveObject<T>(bool warnIfMissing)
    {
        if (!objects.Remove(typeof(T)) && warnIfMissing)
        {
            Debug.LogWarning("StationInjector: no " + typeof(T).Name + " to remove");
        }
    }
}
