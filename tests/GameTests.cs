/*
 * Drives the whole game through its headless engine and checks it from the outside: each test
 * starts the program fresh, then advances time a fixed step at a time and types keys. Tests read
 * the console text that the game writes for sounds, panels, particles and scene loads. Said hands
 * back everything written since the last call and then clears it, so each assertion sees only what
 * the last steps produced. Scene objects are found by type or tag, and private Song fields are
 * read through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// Seconds per simulated frame, so one second of game time is 50 frames.
    /// </summary>
    const float Frame = 0.02f;
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Runs before every test, so each one starts at the main menu with all console output
    /// captured.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        // A test that pauses leaves the time scale at 0, so it is set back to 1 before starting.
        Time.timeScale = 1;
        Program.Start();
        Run(Frame);
    }

    /// <summary>
    /// Rounds to whole frames, so Run(4.9f) steps 245 frames and Run(0.2f) steps 10.
    /// </summary>
    static void Run(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / Frame); frame > 0; frame--)
            Engine.RunFrame(Frame);
    }

    /// <summary>
    /// Tests the condition before each frame and gives up after 3000 frames, which is 60 seconds of
    /// game time, so a condition that never holds cannot hang the test.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
            Engine.RunFrame(Frame);
    }

    /// <summary>
    /// Clearing the buffer after reading is what keeps later assertions free of earlier output.
    /// </summary>
    string Said()
    {
        var said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// Enter starts the game from the menu, and one frame lets the new scene's Song appear.
    /// </summary>
    static Song Play()
    {
        Program.Type('\n');
        Run(Frame);
        return Object.FindObjectOfType<Song>();
    }

    /// <summary>
    /// Only active children count, because pooled notes that are not in play stay under the song
    /// inactive.
    /// </summary>
    static List<Transform> ActiveNotes(Song song) => song.transform.Cast<Transform>().Where(note => note.gameObject.activeSelf).ToList();

    // The same box as NodeRiff's check.
    static bool HasNote(int lane) => Physics.OverlapBox(GameObject.FindGameObjectWithTag("CheckPositions").transform.GetChild(lane - 1).position,
        new Vector3(0.25f, 0.5f, 1), Quaternion.identity, 1 << 8).Length > 0;

    /// <summary>
    /// Lanes run from 1 to 4, and FirstOrDefault gives 0 when no lane has a note.
    /// </summary>
    static int LaneWithNote() => Enumerable.Range(1, 4).FirstOrDefault(HasNote);

    static void Hit(int lane)
    {
        // Lane 1 maps to q, lane 2 to w, lane 3 to e and lane 4 to r.
        Program.Type("qwer"[lane - 1]);
        Run(Frame);
    }

    /// <summary>
    /// Because of the short-circuit, hits only counts down when a note is present, so exactly that
    /// many notes are hit and the rest are left to be missed. The loop stops once the end screen
    /// has printed its share line.
    /// </summary>
    void PlayRound(int hits)
    {
        RunUntil(() =>
        {
            int lane = LaneWithNote();
            if (lane > 0 && hits-- > 0)
                Hit(lane);
            return output.ToString().Contains("\ntext ");
        });
    }

    /// <summary>
    /// The object stays inactive while both fields are set, so the component is only enabled once
    /// it already holds its event and response.
    /// </summary>
    static GameObject Listener<T>(object listened, object response) where T : Component
    {
        var listener = new GameObject("Listener");
        listener.SetActive(false);
        Program.Set(listener.AddComponent<T>(), ("listenedEvent", listened), ("eventResponse", response));
        listener.SetActive(true);
        return listener;
    }

    [Fact]
    public void GameEventCallsEachEnabledListenerOnce()
    {
        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        int calls = 0;
        var response = new UnityEvent();
        response.AddListener(() => calls++);
        var listener = Listener<GameEventListener>(gameEvent, response);
        // Registering again by hand checks that a listener already registered still runs only
        // once.
        gameEvent.RegisterListener(listener.GetComponent<GameEventListener>());
        gameEvent.RaiseEvent();
        Assert.Equal(1, calls);
        listener.SetActive(false);
        gameEvent.RaiseEvent();
        Assert.Equal(1, calls);
    }

    [Fact]
    public void IntGameEventHandsTheSameIntToEveryEnabledListener()
    {
        var intEvent = ScriptableObject.CreateInstance<IntGameEvent>();
        var got = new List<int>();
        var response = new IntUnityEvent();
        response.AddListener(got.Add);
        Listener<IntGameEventListener>(intEvent, response);
        // Both listeners share one response, so each raise adds the value once for every enabled
        // listener.
        var second = Listener<IntGameEventListener>(intEvent, response);
        intEvent.RaiseEvent(3);
        Assert.Equal(new[] { 3, 3 }, got);
        second.SetActive(false);
        intEvent.RaiseEvent(2);
        Assert.Equal(new[] { 3, 3, 2 }, got);
    }

    [Fact]
    public void ObjectPoolTakesBackOnlyWhatItHandedOutOnce()
    {
        var prefab = GameObject.Prefab("Note");
        prefab.AddComponent<Note>();
        var pool = new ObjectPool(2, prefab);
        // The pool holds two notes, so taking one by each method empties it.
        Note first = pool.CheckForUsableNote(), second = pool.GetRandomUsableNote();
        Assert.NotSame(first, second);
        Assert.Null(pool.CheckForUsableNote());
        Assert.Null(pool.GetRandomUsableNote());
        pool.UnuseNote(first);
        // Giving back the same note twice and a note from outside the pool must not add extra
        // entries.
        pool.UnuseNote(first);
        pool.UnuseNote(Object.Instantiate(prefab).GetComponent<Note>());
        Assert.Same(first, pool.CheckForUsableNote());
        Assert.Null(pool.CheckForUsableNote());
    }

    [Fact]
    public void MainMenuShowsEachSubmenuWithItsSoundAndGoesBack()
    {
        Assert.Contains("play titleSong looping", Said());
        foreach (var (key, panel) in new[] { ('l', "Level Select"), ('o', "Options"), ('c', "Credits") })
        {
            Program.Type(key);
            Assert.Equal($"sound menuNavigationSound\nMain Menu hidden\n{panel} shown at (0, 0, 0)\n", Said());
            Program.Type('b');
            Assert.Equal($"sound backSound\n{panel} hidden\nMain Menu shown at (0, 0, 0)\n", Said());
        }
        // An unknown sound name must print nothing.
        Object.FindObjectOfType<SoundManager>().PlaySound("steam");
        Assert.Equal("", Said());
    }

    [Fact]
    public void QuitEndsTheProgramAndPlayLoadsTheGame()
    {
        // Escape asks the application to quit, yet Play still loads the game scene afterwards.
        Program.Type('\x1b');
        Assert.True(Application.quitRequested);
        Assert.NotNull(Play());
        Assert.Contains("sound selectSound\nquit\nsound selectSound\nscene BPMGenerationTest loaded\n", Said());
    }

    [Fact]
    public void RoundStartPlacesThePoolAndStartsTheSongAfterTheDelay()
    {
        var song = Play();
        Assert.Contains("play fireCrackle looping at volume 0.1", Said());
        var spawns = GameObject.FindGameObjectWithTag("NoteSpawns").transform.Cast<Transform>().Select(spawn => spawn.position);
        // Pool notes start at the spawn points, one group per lane, sorted by x to match the spawn
        // order.
        Assert.Equal(spawns, song.transform.Cast<Transform>().GroupBy(note => note.position).Select(lane => lane.Key).OrderBy(p => p.x));
        Assert.Equal(20, song.transform.childCount);
        Assert.Equal(50, typeof(Song).GetField("totalNotes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(song));
        // The song must start somewhere between 4.9 and 5.1 seconds after the round begins.
        Run(4.9f);
        Assert.False(song.GetComponent<AudioSource>().isPlaying);
        Run(0.2f);
        Assert.True(song.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void NotesComeOnePerBeatAndMoveAtNoteSpeed()
    {
        var song = Play();
        Run(5.65f);
        var note = Assert.Single(ActiveNotes(song));
        var z = note.position.z;
        Assert.InRange(z, 19.5f, 20);
        Run(1);
        Assert.Equal(2, ActiveNotes(song).Count);
        // One second later a second note has appeared and the first has moved 5 units, so notes
        // come at one per second and move 5 units per second.
        Assert.Equal(z - 5, note.position.z, 0.05f);
        Run(10.7f);
        Assert.Equal(20, typeof(Song).GetField("currentNote", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(song));
    }

    [Fact]
    public void ALaneKeyHitsANoteInItsLaneAndFailsOnAnEmptyOne()
    {
        var song = Play();
        int lane = 0;
        RunUntil(() => (lane = LaneWithNote()) > 0);
        Said();
        Hit(lane);
        Assert.Equal(1, song.HittedNotes);
        Assert.Contains($"particles Lane {lane} Particles\nanimation HammerTime{lane}\nsound hammerHit", Said());
        // lane % 4 + 1 picks the next lane and wraps 4 to 1, which here has no note.
        Hit(lane % 4 + 1);
        Assert.Equal(1, song.HittedNotes);
        Assert.Contains("sound hammerMiss\nsound voxGrumble", Said());
    }

    [Fact]
    public void ANoteLeftAloneIsMissed()
    {
        var song = Play();
        Run(5.65f);
        var note = Assert.Single(ActiveNotes(song));
        Said();
        RunUntil(() => !note.gameObject.activeSelf);
        // A missed note goes back to z 20 as it is turned off.
        Assert.Equal(20, note.position.z);
        Assert.Contains("Note(Clone) hidden\nsound hammerMiss\nsound voxGrumble", Said());
    }

    [Fact]
    public void HitsMoveTheSwordTowardTheRepairedBlade()
    {
        var song = Play();
        var sword = Object.FindObjectOfType<SchwertMorphTarget>();
        var damaged = sword.damagedBlade.vertices;
        RunUntil(() => LaneWithNote() > 0);
        Hit(LaneWithNote());
        // The shown mesh must be the vertex-wise blend from damaged to repaired at the song's hit
        // share.
        var expected = damaged.Zip(sword.repairedMesh.vertices, (from, to) => Vector3.Lerp(from, to, song.hitPercentage));
        Assert.Equal(expected, sword.GetComponent<MeshFilter>().mesh.vertices);
        Assert.NotEqual(damaged, sword.GetComponent<MeshFilter>().mesh.vertices);
        // The damaged source mesh itself must stay unchanged.
        Assert.Equal(damaged, sword.damagedBlade.vertices);
    }

    [Fact]
    public void PauseHoldsNotesAndSongAndContinueReleasesThem()
    {
        var song = Play();
        Run(7);
        Said();
        Program.Type('p');
        Run(Frame);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Pause Menu shown at (0, 0, 0)\npause song\nplay pauseSong looping\n", Said());
        // With the time scale at 0, notes must not move during a second of frames.
        var held = ActiveNotes(song).Select(note => note.position).ToList();
        Run(1);
        Assert.Equal(held, ActiveNotes(song).Select(note => note.position));
        // Options, back, then continue, with one frame so the time scale change takes effect.
        Program.Type('o');
        Program.Type('b');
        Program.Type('c');
        Run(Frame);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Pause Menu hidden\nPause Options shown at (0, 0, 0)\nPause Options hidden\nPause Menu shown at (0, 0, 0)\n" +
            "Pause Menu hidden\nresume song\nstop pauseSong\n", Said());
        Assert.NotEqual(held, ActiveNotes(song).Select(note => note.position));
    }

    [Fact]
    public void EndGameFromThePauseMenuLetsTheNextRoundStart()
    {
        Play();
        Run(7);
        Program.Type('p');
        Run(Frame);
        Program.Type('m');
        Run(Frame);
        var song = Play();
        // The song starting on time again shows that leaving from pause lets a new round begin.
        Run(5.1f);
        Assert.True(song.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RoundEndShowsTheShareAndTheEndingAtTheThreshold()
    {
        // Of 50 notes, 35 hits give 70 percent and the good ending, while 34 give 68 percent and
        // the bad one.
        foreach (var (hits, ending) in new[] { (35, "text 70%\nsound stingerGood\nsound voxHappy"), (34, "text 68%\nsound stingerBad\nsound voxSad") })
        {
            Play();
            PlayRound(hits);
            Assert.Contains("This is the end\nEnd Screen shown at (0, 0, 0)\n" + ending, Said());
            // Going back to the menu lets the next pass call Play again.
            Program.Type('m');
            Run(Frame);
        }
    }

    [Fact]
    public void SoundManagerPlaysFromSoundAssetsMadeAgainAfterASceneChange()
    {
        var sound = Object.FindObjectOfType<SoundManager>();
        Said();
        sound.PlayMainSong();
        sound.PauseMainSong();
        sound.ContinueMainSong();
        sound.PlayPauseSong();
        sound.StopMenuSong();
        sound.PlayHammerMiss();
        Assert.Equal("play mainSong\npause mainSong\nresume mainSong\nplay pauseSong looping\nstop pauseSong\nsound hammerMiss\n", Said());
        var assets = SoundAssets.Instance;
        Assert.Same(assets, SoundAssets.Instance);
        // Instance keeps one object, different from a fresh load of the asset.
        Assert.NotSame(Resources.Load<SoundAssets>("SoundAssets"), assets);
        Play();
        // The == goes through the engine's object equality, which counts a destroyed object as
        // null, so the scene change must have destroyed the old assets.
        Assert.True(assets == null);
        Assert.NotSame(assets, SoundAssets.Instance);
    }
}
