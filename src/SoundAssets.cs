/*
 * Holds every audio clip as a lazily created singleton. If no instance exists, the first read of
 * Instance instantiates a copy of the SoundAssets prefab from a Resources folder, and any copy's
 * Awake makes itself the instance. Clips are assigned in the inspector and exposed read-only, so
 * SoundManager reaches them without holding a reference.
 */
using UnityEngine;

public class SoundAssets : MonoBehaviour
{
    private static SoundAssets instance;
    [SerializeField] private AudioClip backSound;
    [SerializeField] private AudioClip menuNavigationSound;
    [SerializeField] private AudioClip selectSound;
    [SerializeField] private AudioClip hammerHit1;
    [SerializeField] private AudioClip hammerHit2;
    [SerializeField] private AudioClip hammerHit3;
    [SerializeField] private AudioClip hammerHit4;
    [SerializeField] private AudioClip hammerMiss;
    [SerializeField] private AudioClip grunt1;
    [SerializeField] private AudioClip grunt2;
    [SerializeField] private AudioClip grunt3;
    [SerializeField] private AudioClip grunt4;
    [SerializeField] private AudioClip grunt5;
    [SerializeField] private AudioClip stingerBad;
    [SerializeField] private AudioClip stingerGood;
    [SerializeField] private AudioClip voxHappy;
    [SerializeField] private AudioClip voxSad;
    [SerializeField] private AudioClip voxGrumble1;
    [SerializeField] private AudioClip voxGrumble2;
    [SerializeField] private AudioClip steamSound;  
    [SerializeField] private AudioClip fireCrackle;
    [SerializeField] private AudioClip mainSong;
    [SerializeField] private AudioClip pauseSong;
    [SerializeField] private AudioClip titleSong;


    public AudioClip BackSound { get => backSound; }
    public AudioClip MenuNavigationSound { get => menuNavigationSound; }
    public AudioClip SelectSound { get => selectSound; }
    public AudioClip HammerHit1 { get => hammerHit1; }
    public AudioClip HammerHit2 { get => hammerHit2; }
    public AudioClip HammerHit3 { get => hammerHit3; }
    public AudioClip HammerHit4 { get => hammerHit4; }
    public AudioClip HammerMiss { get => hammerMiss; }
    public AudioClip Grunt1 { get => grunt1; }
    public AudioClip Grunt2 { get => grunt2; }
    public AudioClip Grunt3 { get => grunt3;}
    public AudioClip Grunt4 { get => grunt4; }
    public AudioClip Grunt5 { get => grunt5; }
    public AudioClip StingerBad { get => stingerBad;}
    public AudioClip StingerGood { get => stingerGood; }
    public AudioClip VoxHappy { get => voxHappy;}
    public AudioClip VoxSad { get => voxSad; }
    public AudioClip VoxGrumble1 { get => voxGrumble1; }
    public AudioClip VoxGrumble2 { get => voxGrumble2; }
    public AudioClip SteamSound { get => steamSound; }
    public AudioClip FireCrackle { get => fireCrackle; }
    public AudioClip MainSong { get => mainSong; }
    public AudioClip PauseSong { get => pauseSong; }
    public AudioClip TitleSong { get => titleSong; }

    public static SoundAssets Instance {get {

            // Unity's overloaded null check also treats a destroyed instance as null, so a new
            // copy is loaded once the old one is gone.
            if(instance == null)
            {
                // The prefab must be at Resources/SoundAssets. For an active prefab, Instantiate
                // already runs the copy's Awake, which sets instance before this assignment sets
                // it again.
                instance = Instantiate(Resources.Load<SoundAssets>("SoundAssets"));
            }
            return instance;
                } }

    private void Awake()
    {
        // The most recent Awake wins, so a SoundAssets placed in a scene replaces any earlier
        // instance instead of being discarded.
        instance = this;
    }
}
