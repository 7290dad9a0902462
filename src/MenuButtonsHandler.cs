/*
 * Drives the main menu UI. Each show method hides the main panel and reveals one submenu, and
 * ShowMainMenu reverses that. The remaining two methods load the game scene or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtonsHandler : MonoBehaviour
{
    [SerializeField] GameObject mainMenu;
    [SerializeField] GameObject levelSelect;
    [SerializeField] GameObject options;
    [SerializeField] GameObject credits;

    public void LoadGameScene()
    {
        // Loading by name works only if a scene with this exact name is in the build settings.
        SceneManager.LoadScene("BPMGenerationTest");
    }

    public void EndGame()
    {
        // Application.Quit does nothing in the editor; it closes only a built player.
        Application.Quit();
    }

    public void ShowCredits()
    {
        mainMenu.SetActive(false);
        credits.SetActive(true);
    }

    public void ShowOptions()
    {
        mainMenu.SetActive(false);
        options.SetActive(true);
    }
    public void ShowLevelSelection()
    {
        mainMenu.SetActive(false);
        levelSelect.SetActive(true);
    }

    /// <summary>
    /// submenu picks which submenu to close: 0 credits, 1 level select, 2 options. Any other value
    /// only shows the main menu again.
    /// </summary>
    public void ShowMainMenu(int submenu)
    {
        // Each back button must pass the index of the panel it sits on, or that panel stays
        // visible behind the main menu.
        switch(submenu)
        {
            case 0:
                credits.SetActive(false);
                break;
            case 1:
                levelSelect.SetActive(false);
                break;
            case 2:
                options.SetActive(false);
                break;

        }
        mainMenu.SetActive(true);
    }
   
}
