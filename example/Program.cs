// The host's part: builds the two scenes in code as the engine would load them, registers the
// SoundAssets resource, runs the frames and turns typed keys into input and button presses.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each loop turn advances the engine by this step and then sleeps the same time, so real time
    /// per frame runs longer by the work the frame does.
    /// </summary>
    const float FrameTime = 1 / 60f;
    const string Keys = "Main menu: L level select, O options, C credits, B back, Enter play, Esc quit.\n" +
        "Game: Q W E R hit lanes 1 to 4 (x -3, -1, 1, 3), P pause. Pause menu: C continue, O options, B back, M end game.\n" +
        "End screen: M main menu.";
    /// <summary>
    /// Each scene builder replaces this map, so only the keys of the scene last built do anything;
    /// keys are stored lower-case, with '\n' for Enter and '\x1b' for Esc.
    /// </summary>
    static Dictionary<char, Action> buttons = new Dictionary<char, Action>();

    static void Main()
    {
        // Start only queues the main menu, so it is built by the first RunFrame below.
        Start();
        Console.WriteLine(Keys);
        var typed = new ConcurrentQueue<char>();
        // Reading runs on a background thread because ReadKey and Read block; the queue hands keys
        // to the main thread, which alone touches the engine, and IsBackground keeps this thread
        // from holding the process open.
        new Thread(() =>
        {
            // With redirected input, Console.Read gives -1 at the end and stops the thread; an
            // interactive KeyChar is never negative, so that loop reads until the process ends.
            for (int key; (key = Console.IsInputRedirected ? Console.Read() : Console.ReadKey(true).KeyChar) >= 0;)
                typed.Enqueue((char)key);
        }) { IsBackground = true }.Start();
        // The loop only ends after Application.Quit has set quitRequested.
        while (!Application.quitRequested)
        {
            // Keys are handed over before the frame runs, so a key given to Input.Press becomes
            // down in this frame's Input.NextFrame and GetKeyDown sees it during this frame's
            // Update.
            while (typed.TryDequeue(out var key))
                Type(key);
            Engine.RunFrame(FrameTime);
            Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
        }
    }

    /// <summary>
    /// Registers the scenes and the SoundAssets resource and loads the main menu at the next frame.
    /// </summary>
    public static void Start()
    {
        // The names are what LoadScene is called with; the builders run inside the frame's scene
        // load, after the old scene's objects are destroyed.
        SceneManager.AddScene("Main Menu", MainMenu);
        SceneManager.AddScene("BPMGenerationTest", GameScene);
        // As a prefab, the SoundAssets object stays out of the scene list, so scene loads never
        // destroy it and it is only reachable through Resources.
        var soundAssets = GameObject.Prefab("SoundAssets").AddComponent<SoundAssets>();
        // Every private AudioClip field gets a blank one-second clip named after the field, so a
        // played sound prints as that field's name.
        foreach (var field in typeof(SoundAssets).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(soundAssets, Clip(field.Name, 1));
        Resources.Add("SoundAssets", soundAssets);
        SceneManager.LoadScene("Main Menu");
    }

    /// <summary>
    /// Q W E R P go to Input; other keys press the button they stand for, if it shows.
    /// </summary>
    public static void Type(char key)
    {
        // Lower-casing lets Shift or Caps Lock give the same keys, and '\r' becomes '\n' so that
        // Enter reaches the '\n' button however the console reports it.
        key = char.ToLower(key) == '\r' ? '\n' : char.ToLower(key);
        // Only the five game keys go through Input, using the KeyCode of the same upper-case
        // letter; e.g. 'w' becomes KeyCode.W.
        if ("qwerp".Contains(key))
            Input.Press(Enum.Parse<KeyCode>(key.ToString().ToUpper()));
        else if (buttons.TryGetValue(key, out var press))
            press();
    }

    static void MainMenu()
    {
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        Set(new GameObject("Main Menu Music").AddComponent<StartMainMenuMusic>(), ("soundManager", sound));
        GameObject main = Panel("Main Menu", true), levelSelect = Panel("Level Select"), options = Panel("Options"), credits = Panel("Credits");
        var menu = Set(new GameObject("Menu Buttons").AddComponent<MenuButtonsHandler>(),
            ("mainMenu", main), ("levelSelect", levelSelect), ("options", options), ("credits", credits));
        // The sound plays before the menu call, and only while the main panel is shown.
        Action Button(string soundName, Action press) => On(() => { sound.PlaySound(soundName); press(); }, main);
        buttons = new Dictionary<char, Action>
        {
            ['l'] = Button("menuNavigation", menu.ShowLevelSelection),
            ['o'] = Button("menuNavigation", menu.ShowOptions),
            ['c'] = Button("menuNavigation", menu.ShowCredits),
            ['\n'] = Button("select", menu.LoadGameScene),
            ['\x1b'] = Button("select", menu.EndGame),
            ['b'] = On(() =>
            {
                sound.PlaySound("back");
                // The argument is taken before ShowMainMenu changes the panels: 0 while credits
                // show, 1 while level select shows, otherwise 2, e.g. 'b' after 'o' passes 2.
                menu.ShowMainMenu(credits.activeSelf ? 0 : levelSelect.activeSelf ? 1 : 2);
            }, levelSelect, options, credits),
        };
    }

    static void GameScene()
    {
        GameEvent pauseKeyPressed = Event("PauseKeyPressed"), unPause = Event("UnPause"), gameEnd = Event("GameEnd"),
            roundStart = Event("RoundStart"), songEnded = Event("SongEnded"), noteFail = Event("NoteFail"),
            playGrunt = Event("PlayGrunt"), goodEnding = Event("GoodEnding"), badEnding = Event("BadEnding");
        IntGameEvent notePressed = ScriptableObject.CreateInstance<IntGameEvent>(), noteHit = ScriptableObject.CreateInstance<IntGameEvent>();
        var noteSpeed = ScriptableObject.CreateInstance<FloatVariable>();
        noteSpeed.Value = 5;
        var songBPM = ScriptableObject.CreateInstance<IntVariable>();
        songBPM.Value = 100;

        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Check positions sit at z 0 and spawns at z 20, one per lane.
        Lanes("CheckPositions", 0);
        Lanes("NoteSpawns", 20);
        // The mask 1 << 8 is 256, the bit of layer 8 given to the note prefab below, so a check
        // can find notes.
        var riff = Set(new GameObject("NodeRiff").AddComponent<NodeRiff>(),
            ("noteHitEvent", noteHit), ("failEvent", noteFail), ("playGruntEvent", playGrunt), ("noteLayer", (LayerMask)(1 << 8)));
        var onPress = new IntUnityEvent();
        onPress.AddListener(riff.OnNodePress);
        // Key presses reach riff.OnNodePress through the IntGameEventListener found on the
        // NodeRiff object.
        Set(riff.GetComponent<IntGameEventListener>(), ("listenedEvent", notePressed), ("eventResponse", onPress));
        var notePrefab = GameObject.Prefab("Note");
        // The prefab is kept inactive, and copies take over its active flag.
        notePrefab.SetActive(false);
        notePrefab.layer = 8;
        notePrefab.AddComponent<Note>();
        // The Rigidbody is what lets a note's collider set off the miss trigger.
        notePrefab.AddComponent<Rigidbody>();
        notePrefab.AddComponent<BoxCollider>();
        var songObject = new GameObject("Song");
        songObject.transform.SetParent(riff.transform);
        var song = Set(songObject.AddComponent<Song>(),
            ("noteGO", notePrefab), ("riff", riff), ("songBPM", songBPM), ("songAudio", Clip("song", 30)), ("songEndedEvent", songEnded));
        var missTrigger = new GameObject("Miss Trigger");
        // The 20 by 10 by 1 box at z -3 spans all four lanes (x -3 to 3), behind the check
        // positions at z 0.
        missTrigger.transform.position = new Vector3(0, 0, -3);
        var missBox = missTrigger.AddComponent<BoxCollider>();
        missBox.isTrigger = true;
        missBox.size = new Vector3(20, 10, 1);
        Set(missTrigger.AddComponent<NoteMissCollider>(), ("song", song), ("failEvent", noteFail));
        Set(new GameObject("Input").AddComponent<InputController>(), ("notePressedEvent", notePressed), ("pauseKeyPressedEvent", pauseKeyPressed));
        var manager = Set(new GameObject("GameManager").AddComponent<GameManager>(),
            ("pauseKeyPressedEvent", pauseKeyPressed), ("unPauseEvent", unPause), ("OnGameEnd", gameEnd),
            ("roundStartEvent", roundStart), ("roundEndEvent", songEnded), ("noteSpeed", noteSpeed));

        var smith = new GameObject("BlackSmith");
        smith.AddComponent<Animator>();
        var smithAnimation = smith.AddComponent<BlackSmithAnimation>();
        var particles = Set(new GameObject("Particles").AddComponent<ParticleHandler>(),
            ("particles", Enumerable.Range(1, 4).Select(lane => new GameObject($"Lane {lane} Particles").AddComponent<ParticleSystem>()).ToArray()));
        var sword = new GameObject("Sword");
        sword.AddComponent<MeshFilter>();
        var morph = sword.AddComponent<SchwertMorphTarget>();
        morph.damagedBlade = Blade(0.5f);
        morph.repairedMesh = Blade(0);
        morph.s = song;

        GameObject pauseMenu = Panel("Pause Menu"), pauseOptions = Panel("Pause Options"), endScreen = Panel("End Screen");
        var pauseHandler = Set(new GameObject("Pause Menu Buttons").AddComponent<PauseMenuHandler>(), ("pauseMenu", pauseMenu), ("pauseOptions", pauseOptions));
        endScreen.AddComponent<Image>();
        var ending = new GameObject("Ending");
        var endScene = Set(ending.AddComponent<GameEndScene>(), ("go", endScreen), ("image", endScreen), ("tmp", endScreen.AddComponent<TextMeshProUGUI>()), ("song", song));
        var endSound = Set(ending.AddComponent<EndgameSound>(), ("s", song), ("goodEnding", goodEnding), ("badEnding", badEnding));

        // Each Listen call runs its responses in the order given, e.g. on a pause: game manager,
        // pause menu, song, then sound.
        Listen(roundStart, song.Init, sound.PlayFireCrackle);
        var onHit = new IntUnityEvent();
        // Every hit runs these five responses in this order; the lambdas drop the lane number.
        onHit.AddListener(lane => song.IncreaseNoteHitCounter());
        onHit.AddListener(particles.OnNoteHit);
        onHit.AddListener(smithAnimation.TriggerHammeringAnimation);
        onHit.AddListener(lane => sound.PlayHammerHit());
        onHit.AddListener(lane => morph.UpdateSword());
        Set(new GameObject("NoteHit Listener").AddComponent<IntGameEventListener>(), ("listenedEvent", noteHit), ("eventResponse", onHit));
        Listen(noteFail, sound.PlayHammerMiss, sound.PlayVoxGrumble);
        Listen(playGrunt, sound.PlayGrunt);
        Listen(pauseKeyPressed, manager.ChangePauseState, pauseHandler.ShowPauseMenu, song.ChangeSongPlaying, sound.PlayPauseSong);
        Listen(unPause, manager.ChangePauseState, song.ChangeSongPlaying, sound.StopMenuSong);
        Listen(songEnded, manager.HandleEndOfRound);
        Listen(gameEnd, endScene.EndGame, endSound.DecideEnding);
        Listen(goodEnding, sound.PlayStingerGood, sound.PlayVoxHappy);
        Listen(badEnding, sound.PlayStingerBad, sound.PlayVoxSad);

        buttons = new Dictionary<char, Action>
        {
            ['c'] = On(() =>
            {
                // The pause menu is hidden before the unpause event is raised.
                pauseHandler.ResumeGame();
                manager.RaiseUnPause();
            }, pauseMenu),
            ['o'] = On(pauseHandler.ShowPauseOptions, pauseMenu),
            ['b'] = On(pauseHandler.BtnBackPressed, pauseOptions),
            ['m'] = On(pauseHandler.EndGame, pauseMenu, endScreen),
        };
    }

    /// <summary>
    /// Sets the serialized fields, as the engine does from a scene.
    /// </summary>
    public static T Set<T>(T target, params (string name, object value)[] fields)
    {
        // Fields are looked up on the runtime type, public or not; a name that is not found gives
        // null, and the SetValue call then throws.
        foreach (var (name, value) in fields)
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    /// <summary>
    /// The panels are checked when the key is pressed, not when the map is built, so a key does
    /// nothing while all its panels are hidden.
    /// </summary>
    static Action On(Action press, params GameObject[] panels) => () =>
    {
        if (panels.Any(panel => panel.activeSelf))
            press();
    };

    /// <summary>
    /// Panels start hidden unless asked otherwise; during a scene build SetActive prints nothing.
    /// </summary>
    static GameObject Panel(string name, bool shown = false)
    {
        var panel = new GameObject(name);
        panel.SetActive(shown);
        return panel;
    }

    static GameEvent Event(string name)
    {
        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        gameEvent.name = name;
        return gameEvent;
    }

    /// <summary>
    /// One listener object per event, named after the event, with one UnityEvent holding all
    /// responses.
    /// </summary>
    static void Listen(GameEvent listened, params Action[] responses)
    {
        var response = new UnityEvent();
        foreach (var call in responses)
            response.AddListener(call);
        Set(new GameObject(listened.name + " Listener").AddComponent<GameEventListener>(), ("listenedEvent", listened), ("eventResponse", response));
    }

    /// <summary>
    /// Children are numbered from 1 and placed at x = 2 * lane - 3, giving -3, -1, 1 and 3; only
    /// the parent carries the tag.
    /// </summary>
    static void Lanes(string tag, float z)
    {
        var parent = new GameObject(tag) { tag = tag };
        for (int lane = 0; lane < 4; lane++)
        {
            var child = new GameObject($"{tag} {lane + 1}");
            child.transform.position = new Vector3(2 * lane - 3, 0, z);
            child.transform.SetParent(parent.transform);
        }
    }

    // Blank placeholders for the missing art.
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);

    /// <summary>
    /// A single triangle with a base 0.2 wide at y 0 and its tip at (bend, 1, 0); a bend of 0.5
    /// moves the tip half a unit aside.
    /// </summary>
    static Mesh Blade(float bend) => new Mesh
    {
        vertices = new[] { new Vector3(0, 0, 0), new Vector3(0.2f, 0, 0), new Vector3(bend, 1, 0) },
        triangles = new[] { 0, 1, 2 },
    };
}
