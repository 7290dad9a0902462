using UnityEngine;

public class StartMainMenuMusic : MonoBehaviour
{

    [SerializeField] SoundManager soundManager;
    // Start is called before the first frame update
    void Start()
    {
        // Called in Start, after SoundManager's Awake has created its sources.
        soundManager.PlayTitleSong();
    }

}
