/*
 * Shows the saved best score on the menu screen, reporting 0 when none is stored, logs the screen
 * to analytics, and loads the game scene on play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Firebase.Analytics;

public class Menu : MonoBehaviour
{
    public TextMeshProUGUI score_text;

    private void Start()
    {
        FirebaseAnalytics.SetCurrentScreen("Menu", "Menu");

        score_text.text = PlayerPrefs.GetInt("high_score",0).ToString();

    }

    public void play()
    {
        FirebaseAnalytics.LogEvent("Menu", "New Game", 1);
        SceneManager.LoadScene("game");
    }
}
