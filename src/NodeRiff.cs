/*
 * Judges note presses. Given a lane number from 1 to 4, it looks for a note inside that lane's hit
 * box. A found note goes back to the song's pool and the hit event is raised; otherwise the fail
 * event is raised. Lane positions come from the inspector or, when left empty, from the children
 * of tagged scene objects.
 */
using UnityEngine;

[RequireComponent(typeof(IntGameEventListener))]
public class NodeRiff : MonoBehaviour
{
    //this script handles the resources, active notes and hitting notes (computation)
    [SerializeField] IntGameEvent noteHitEvent;
    [SerializeField] GameEvent failEvent;
    [SerializeField] Transform[] noteHitCheckPositions = new Transform[4];
    [SerializeField] Transform[] noteSpawns = new Transform[4];
    [SerializeField] float noteHitCheckDistance = 2;
    [SerializeField] GameEvent playGruntEvent;

    [SerializeField] private LayerMask noteLayer;

    private Song playedSong;

    public Transform[] NoteSpawns { get => noteSpawns; }
    // Start is called before the first frame update
    void Start()
    {
        FillArrayWithChilds(noteHitCheckPositions, "CheckPositions");
        FillArrayWithChilds(noteSpawns, "NoteSpawns");

        // The song is looked up among this object's own children.
        playedSong = GetComponentInChildren<Song>();
    }

    private void FillArrayWithChilds(Transform[] arr, string searchTag)
    {
        // Only an array whose first slot is empty gets refilled. Children are copied in hierarchy
        // order, so child 0 becomes lane 1.
        if (arr == null || arr[0] == null)
        {
            GameObject newSpawns = GameObject.FindGameObjectWithTag(searchTag);
            for (int i = 0; i < newSpawns.transform.childCount; i++)
            {
                arr[i] = newSpawns.transform.GetChild(i);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnNodePress(int pressedNote)
    {
        if (CheckForNoteHit(pressedNote))
        {
            noteHitEvent.RaiseEvent(pressedNote);
            // Integer Random.Range excludes the maximum, so this draws from 401 values, 0 to 400.
            // Of those, 101 are 300 or more, which plays a grunt on about 25% of hits.
            if (Random.Range(0, 401) >= 300)
                playGruntEvent.RaiseEvent();
            return;
        }
        failEvent.RaiseEvent();
    }

    private bool CheckForNoteHit(int checkedNoteString)
    {
        // Lanes are numbered from 1 and array slots from 0, so lane 3 checks slot 2.
        checkedNoteString -= 1;
        // The sizes are half extents, so the box is 0.5 wide, 1 high and noteHitCheckDistance deep
        // (2 by default). It is unrotated and sees only colliders on noteLayer.
        Collider[] collider = Physics.OverlapBox(noteHitCheckPositions[checkedNoteString].position, new Vector3(0.25f, 0.5f, noteHitCheckDistance / 2), Quaternion.identity, noteLayer);
        if (collider.Length == 0)
            return false;
        if (collider[0] != null)
        {
            // Only the first overlapping note is consumed, so two overlapping notes need two
            // presses.
            playedSong.NotePool.UnuseNote(collider[0].GetComponent<Note>());
            return true;
        }
        return false;
    }
}
