using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void LoadGame()
    {
       
        // The pause menu sets timeScale to 0 and GameIsPaused; this puts both back so a new game
        // does not start frozen or paused.
        Time.timeScale = 1f; 
        PauseMenu.GameIsPaused = false;
        SceneManager.LoadScene("Game");
    }
    
    public void QuitGame()
    {
        Debug.Log("Quit click"); 
            Application.Quit();
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    public void LoadControls()
    {
        SceneManager.LoadScene("Controls");
    }

}
