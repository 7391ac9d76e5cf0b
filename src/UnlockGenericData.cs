using UnityEngine;

/// <summary>
/// One unlock shown by a popup; an entry of the unit popup tables lists its own unlocks in turn.
/// </summary>
public class UnlockGenericData : ScriptableObject
{
    public UnlockGenericData[] unlocks;
}
