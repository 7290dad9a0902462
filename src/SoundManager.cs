/*
 * Plays every game sound through four AudioSources created at Awake on a new object named Sound.
 * One source handles overlapping one-shot effects, one the looping fire ambience, one the main
 * song, and one is shared by the title and pause music. Each call fetches its clip from
 * SoundAssets.Instance, so the first call may load that asset. Every method takes either no
 * argument or one string, which responses wired in the inspector can pass.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private GameObject soundObject;
    private AudioSource audio;
    private AudioSource backgroundAudio;
    private AudioSource mainSong;
    private AudioSource menuSong;
    void Awake()
    {
        // The Sound object is created at the scene root, not under this manager, and holds all
        // four sources.
        soundObject = new GameObject("Sound");
        audio = soundObject.AddComponent<AudioSource>();
        backgroundAudio = soundObject.AddComponent<AudioSource>();
        mainSong = soundObject.AddComponent<AudioSource>();
        menuSong = soundObject.AddComponent<AudioSource>();
    }


    /// <summary>
    /// The string must match one case exactly; any other value plays nothing.
    /// </summary>
    public void PlaySound(string sound)
    {
        switch (sound)
        {
            case "back":
                // PlayOneShot lets several effects overlap on this one source without cutting each
                // other off.
                audio.PlayOneShot(SoundAssets.Instance.BackSound);
                break;
            case "menuNavigation":
                audio.PlayOneShot(SoundAssets.Instance.MenuNavigationSound);
                break;
            case "select":
                audio.PlayOneShot(SoundAssets.Instance.SelectSound);
                break;
        }
    }

    public void PlayHammerHit()
    {
        // Integer Random.Range excludes 4, so each of the four hammer hits has a one-in-four
        // chance.
        switch (Random.Range(0, 4))
        {
            case 0:
                audio.PlayOneShot(SoundAssets.Instance.HammerHit1);
                break;
            case 1:
                audio.PlayOneShot(SoundAssets.Instance.HammerHit2);
                break;
            case 2:
                audio.PlayOneShot(SoundAssets.Instance.HammerHit3);
                break;
            case 3:
                audio.PlayOneShot(SoundAssets.Instance.HammerHit4);
                break;
        }
    }
    public void PlayHammerMiss()
    {
        audio.PlayOneShot(SoundAssets.Instance.HammerMiss);

    }

    public void PlayGrunt()
    {
        // Yields 0 to 4, so each of the five grunts is picked one time in five.
        switch (Random.Range(0, 5))
        {
            case 0:
                audio.PlayOneShot(SoundAssets.Instance.Grunt1);
                break;
            case 1:
                audio.PlayOneShot(SoundAssets.Instance.Grunt2);
                break;
            case 2:
                audio.PlayOneShot(SoundAssets.Instance.Grunt3);
                break;
            case 3:
                audio.PlayOneShot(SoundAssets.Instance.Grunt4);
                break;
            case 4:
                audio.PlayOneShot(SoundAssets.Instance.Grunt5);
                break;
        }
    }

    public void PlayStingerGood()
    {
        audio.PlayOneShot(SoundAssets.Instance.StingerGood);
    }

    public void PlayStingerBad()
    {
        audio.PlayOneShot(SoundAssets.Instance.StingerBad);
    }
    public void PlayVoxHappy()
    {
        audio.PlayOneShot(SoundAssets.Instance.VoxHappy);
    }
    public void PlayVoxSad()
    {
        audio.PlayOneShot(SoundAssets.Instance.VoxSad);
    }
    public void PlayVoxGrumble()
    {
        // Yields 0 or 1, an even choice between the two grumbles.
        switch (Random.Range(0, 2)){
            case 0:
                audio.PlayOneShot(SoundAssets.Instance.VoxGrumble1);
                break;
            case 1:
                audio.PlayOneShot(SoundAssets.Instance.VoxGrumble2);
                break;
        }
        
    }

    public void PlaySteamSound()
    {
        audio.PlayOneShot(SoundAssets.Instance.SteamSound);
    }

    public void PlayFireCrackle()
    {
        // Its own source lets the ambience loop quietly at 10% volume without touching the effects
        // or the music.
        backgroundAudio.clip = SoundAssets.Instance.FireCrackle;
        backgroundAudio.loop = true;
        backgroundAudio.volume = .1f;
        backgroundAudio.Play();
    }

    public void PlayMainSong()
    {
        
        // Loop is not set here, so the main song stops at its end; calling Play while it is
        // playing restarts it from the beginning.
        mainSong.clip = SoundAssets.Instance.MainSong;
        mainSong.Play();
    }
    public void PauseMainSong()
    {
        // Pause keeps the playback position, so ContinueMainSong resumes where the song stopped.
        mainSong.Pause();
    }
    public void ContinueMainSong()
    {
        mainSong.UnPause();
    }

    public void PlayTitleSong()
    {
        // Title and pause music share menuSong, so starting one cuts off the other, and
        // StopMenuSong stops whichever is playing.
        menuSong.clip = SoundAssets.Instance.TitleSong;
        menuSong.loop = true;
        menuSong.Play();
    }

    public void PlayPauseSong()
    {
        menuSong.clip = SoundAssets.Instance.PauseSong;
        menuSong.loop = true;
        menuSong.Play();
    }
    public void StopMenuSong()
    {
        menuSong.Stop();
    }
}
