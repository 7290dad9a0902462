/*
 * Drives one song: Init pools note objects, moves each child lane onto the riff's spawn points,
 * derives the note count and spacing from the clip length and BPM, then starts the audio after a
 * delay. Once started, Update activates a random pooled note on every beat while playing, and
 * raises the song-ended event once the spawn count reaches the total. Hits are counted through
 * IncreaseNoteHitCounter.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Song : MonoBehaviour
{
    [SerializeField]
    float songStartDelay = 5;

    [SerializeField] const int notesPerLane = 5;
    [SerializeField] GameObject noteGO;

    ObjectPool notePool;
    public ObjectPool NotePool { get => notePool; 
    }

    [SerializeField] NodeRiff riff;
    [SerializeField] IntVariable songBPM;
    int totalNotes;
    int currentNote;

    float timeBetweenNotes;
    float timer;
    [SerializeField] AudioClip songAudio;
    AudioSource aSource;

    bool songStarted = false;
    bool songPlaying;
    public bool SongPlaying { get => songPlaying; set 
        { 
            songPlaying = value;
            if (songPlaying)
                aSource.UnPause();            
            else
                aSource.Pause();
            
        } 
    }

    [SerializeField] int subtractedNotes;
    [SerializeField] GameEvent songEndedEvent;
    bool endNotRaised = true;

    private void Start()
    {
    }

    int hittedNotes;
    public int HittedNotes { get => hittedNotes; }

    public void Init()
    {
        notePool = new ObjectPool(20, noteGO, transform);

        if (riff == null)
            riff = FindObjectOfType<NodeRiff>();

        int j = 0; 
        foreach (Transform lane in transform)
        {
            // Lanes past the fourth wrap around, so the fifth child shares spawn point 0 with the
            // first.
            lane.position = riff.NoteSpawns[j % 4].position;
            j++;            
        }

        aSource = GetComponent<AudioSource>();
        aSource.clip = songAudio;

        // Number of beats in the clip: a 180 second clip at 120 BPM gives 180 / 60 * 120 = 360
        // notes, spaced 0.5 seconds apart.
        totalNotes = Mathf.RoundToInt(songAudio.length / 60 * songBPM.Value);
        timeBetweenNotes = songAudio.length / totalNotes;

        // Subtracted after the spacing is set, so notes keep the beat spacing and spawning simply
        // stops earlier.
        totalNotes -= subtractedNotes;

        Invoke("StartSong", songStartDelay);
    }
    
    private void StartSong()
    {
        timer = 0;
        hittedNotes = 0;
        aSource.Play();
        songStarted = true;
        // The backing field is set directly because Play has already started the audio.
        songPlaying = true;
        //means it can start spawning notes 
    }

    private void Update()
    {
        if (songStarted && songPlaying)
        {
            timer += Time.deltaTime;

            if (timer >= timeBetweenNotes && currentNote < totalNotes)
            {
                Note note = notePool.GetRandomUsableNote(); 

                if (note)
                {
                    note.gameObject.SetActive(true);
                    currentNote++;
                }

                // One beat is taken off even when the pool returns no note, so that beat spawns
                // nothing; the overshoot is kept, so the notes stay on the beat.
                timer -= timeBetweenNotes;
            }
        }
 
        if (currentNote >= totalNotes && endNotRaised)
        {
            songEndedEvent.RaiseEvent();
            endNotRaised = false;
        }
    }

    public void IncreaseNoteHitCounter()
    {
        hittedNotes++;
        Debug.Log($"You hit {hittedNotes} out of {totalNotes}, that is {hitPercentage} of all notes");
    }

    /// <summary>
    /// The cast avoids integer division; with zero total notes the result is infinity or NaN.
    /// </summary>
    public float hitPercentage => (float)hittedNotes / totalNotes;

    public void ChangeSongPlaying()
    {
        SongPlaying = !SongPlaying;
    }
}
