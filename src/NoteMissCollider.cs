/*
 * Any collider entering this trigger is handed back to the song's note pool and counted as a miss
 * through the fail event.
 */
using UnityEngine;

public class NoteMissCollider : MonoBehaviour
{
    [SerializeField] private Song song;
    [SerializeField] private GameEvent failEvent;
    private void OnTriggerEnter(Collider other)
    {
        song.NotePool.UnuseNote(other.GetComponent<Note>());
        failEvent.RaiseEvent();
    }
}
