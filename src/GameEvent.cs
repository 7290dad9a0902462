/*
 * A ScriptableObject event asset: listeners register themselves, and RaiseEvent calls each one's
 * OnEventRaised in registration order. Because the asset is shared, scripts that reference it can
 * signal each other without direct references.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OnGameEvent", menuName = "GameEvent", order = 1)]
public class GameEvent : ScriptableObject
{
    private List<GameEventListener> listeners =
        new List<GameEventListener>();

    public void RaiseEvent()
    {
        for (int i = 0; i < listeners.Count; i++)
        {
            listeners[i].OnEventRaised();
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        // A second registration is ignored, so each listener is called once per raise.
        if (!listeners.Contains(listener))
            listeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener listener)
    {
        if (listeners.Contains(listener))
            listeners.Remove(listener);
    }
}
