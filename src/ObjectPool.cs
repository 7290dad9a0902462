/*
 * Creates a fixed number of note objects up front and moves them between an unused and a used
 * list, so notes are recycled during play instead of created. Callers take a note with one of two
 * getters, which return null when none is free, and give it back with UnuseNote.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    private List<Note> usedNotes;
    private List<Note> unusedNotes;

    public ObjectPool(int amountOfNotes, GameObject noteGO, Transform parent = null)
    {
        usedNotes = new List<Note>();
        unusedNotes = new List<Note>();
        for (int i = 0; i < amountOfNotes; i++)
        {
            GameObject newNoteGO = MonoBehaviour.Instantiate(noteGO);
            // Notes are parked far away and inactive. Taking a note does not activate it, so the
            // caller must.
            newNoteGO.transform.position = new Vector3(100, 100, 100);
            unusedNotes.Add(newNoteGO.GetComponent<Note>());
            newNoteGO.SetActive(false);
            if (parent != null)
                newNoteGO.transform.SetParent(parent);
        }
    }

    public Note CheckForUsableNote()
    {
        Note noteToReturn = null;
        if (unusedNotes.Count > 0)
        {
            noteToReturn = unusedNotes[0];
            // Returned notes are appended at the end, so this hands out the longest-idle note
            // first.
            unusedNotes.RemoveAt(0);
            usedNotes.Add(noteToReturn);
        }
        return noteToReturn;
    }
    public Note GetRandomUsableNote()
    {
        Note noteToReturn = null;
        if (unusedNotes.Count == 0)
            return noteToReturn;
        // Integer Random.Range excludes the maximum, so every index from 0 to Count-1 can be
        // picked.
        var random = Random.Range(0, unusedNotes.Count);
        noteToReturn = unusedNotes[random];
        unusedNotes.RemoveAt(random);
        usedNotes.Add(noteToReturn);
        return noteToReturn;
    }

    public void UnuseNote(Note note)
    {
        // Notes this pool never handed out, or has already taken back, are ignored, so returning a
        // note twice changes nothing.
        if (usedNotes.Contains(note))
        {
            int index = usedNotes.IndexOf(note);
            unusedNotes.Add(usedNotes[index]);
            usedNotes.RemoveAt(index);
            note.gameObject.SetActive(false);
            var position = note.gameObject.transform.position;
            note.gameObject.transform.position = new Vector3(position.x, position.y, 20);
        }
    }
}
