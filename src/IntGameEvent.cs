/*
 * Works like GameEvent but passes an int to every listener. InputController raises it with lane
 * numbers 1 to 4, and each IntGameEventListener receives the value unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OnIntGameEvent", menuName = "IntGameEvent", order = 1)]
public class IntGameEvent : ScriptableObject
{
    private List<IntGameEventListener> listeners =
        new List<IntGameEventListener>();

    public void RaiseEvent(int info)
    {
        for (int i = 0; i < listeners.Count; i++)
        {
            listeners[i].OnEventRaised(info);
        }
    }

    public void RegisterListener(IntGameEventListener listener)
    {
        // Duplicate registrations are skipped, so each listener sees a value once per raise.
        if (!listeners.Contains(listener))
            listeners.Add(listener);
    }

    public void UnregisterListener(IntGameEventListener listener)
    {
        if (listeners.Contains(listener))
            listeners.Remove(listener);
    }
}
