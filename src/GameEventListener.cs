/*
 * Connects a GameEvent asset to responses wired in the inspector: it is registered only while
 * enabled, and each raise invokes eventResponse.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    [SerializeField] GameEvent listenedEvent;
    [SerializeField] UnityEvent eventResponse;

    private void OnEnable()
    {
        // listenedEvent must be assigned, because enabling registers on it.
        listenedEvent.RegisterListener(this);
    }

    private void OnDisable()
    {
        listenedEvent.UnregisterListener(this);
    }

    public void OnEventRaised ()
    {
        eventResponse.Invoke();
    }
}
