/*
 * Holds scene-wide game state as a singleton. At Start it finds the played song and raises the
 * round-start event. Pausing is turned into Time.timeScale, and the game-end event is raised a
 * fixed delay after the round ends.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    [SerializeField] GameEvent pauseKeyPressedEvent;
    [SerializeField] GameEvent unPauseEvent;
    [SerializeField] GameEvent OnGameEnd;
    [SerializeField] GameEvent roundStartEvent;
    [SerializeField] GameEvent roundEndEvent;
    [SerializeField] private float endDelay = 3;
    private bool paused;
    [SerializeField] private FloatVariable noteSpeed;
    private Song playedSong;


    public static GameManager Instance { get => instance; }
    /// <summary>
    /// Pausing sets timeScale to 0, which freezes physics, scaled time and Invoke timers; unpausing
    /// sets it back to 1.
    /// </summary>
    public bool PauseState { get => paused; set { paused = value;
            if (paused) { Time.timeScale = 0; return; }Time.timeScale = 1;
        } }
    public float NoteSpeed { get => noteSpeed.Value; }
    public Song PlayedSong { get => playedSong; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        // A second copy destroys only this component, not its GameObject, so Instance keeps
        // pointing at the first.
        Destroy(this);
    }
    private void Start()
    {
        playedSong = FindObjectOfType<Song>();
        roundStartEvent.RaiseEvent();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ChangePauseState()
    {
        PauseState = !PauseState;
    }

    public void RaiseUnPause()
    {
        unPauseEvent.RaiseEvent();
    }

    public void HandleEndOfRound()
    {
        // The string must match DoTheEndGame exactly. The delay counts in scaled seconds, so with
        // the default of 3 it waits three unpaused seconds.
        Invoke("DoTheEndGame", endDelay);
    }

    private void DoTheEndGame()
    {
        Debug.Log("This is the end");
        OnGameEnd.RaiseEvent();
    }
}
