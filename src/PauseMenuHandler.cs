using UnityEngine;
using UnityEngine.SceneManagement;
public class PauseMenuHandler : MonoBehaviour
{
    [SerializeField] GameObject pauseMenu;
    [SerializeField] GameObject pauseOptions;

    public void ShowPauseMenu()
    {
        pauseMenu.SetActive(true);
    }
    public void ShowPauseOptions()
    {
        pauseMenu.SetActive(false);
        pauseOptions.SetActive(true);
    }

    public void BtnBackPressed()
    {
        pauseOptions.SetActive(false);
        pauseMenu.SetActive(true);
    }
    public void ResumeGame()
    {
        // Only hides the menu; Time.timeScale is left unchanged here.
        pauseMenu.SetActive(false);

    }
    public void EndGame()
    {
        // The scene name must match a scene in the build. Time runs again, so the next round's
        // Invoke calls on scaled time come.
        Time.timeScale = 1;
        SceneManager.LoadScene("Main Menu");
    }
    
}
