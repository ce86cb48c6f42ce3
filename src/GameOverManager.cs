/*
 * Shows the days survived, read from the PlayerPrefs key that PlayerHealth writes on death, or 0
 * if the key has never been set. Its buttons load the Game or Menu scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverManager : MonoBehaviour
{
    public TextMeshProUGUI daysSurvivedText; 

    void Start()
    {
        int lastGameDaysSurvived = PlayerPrefs.GetInt("LastGameDaysSurvived", 0);

        daysSurvivedText.text = "Days Survived: " + lastGameDaysSurvived.ToString();
    }

    public void RestartGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
