/*
 * Escape toggles the pause menu. Pausing sets timeScale to 0, which stops deltaTime-based movement
 * and WaitForSeconds waits. It also sets the static GameIsPaused flag, which PlayerAttack reads to
 * ignore clicks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    public void LoadMenu()
    {
        // This changes scenes without setting timeScale or GameIsPaused back. MainMenu.LoadGame
        // restores both before a new game starts.
        SceneManager.LoadScene("Menu");
       
    }
    public void QuitGame()
    {
        Debug.Log("Quit click");
        Application.Quit();
    }

}
