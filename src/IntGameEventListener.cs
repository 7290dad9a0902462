/*
 * Registers with an IntGameEvent while enabled and forwards each raised int to the response wired
 * in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public class IntGameEventListener : MonoBehaviour
{
    [SerializeField] IntGameEvent listenedEvent;
    [SerializeField] IntUnityEvent eventResponse;

    private void OnEnable()
    {
        listenedEvent.RegisterListener(this);
    }

    private void OnDisable()
    {
        listenedEvent.UnregisterListener(this);
    }

    public void OnEventRaised(int info)
    {
        eventResponse.Invoke(info);
    }
}

/// <summary>
/// This concrete, non-generic subclass is what lets Unity's inspector serialize and edit the int
/// event.
/// </summary>
[Serializable]
public class IntUnityEvent : UnityEvent<int>
{
}
