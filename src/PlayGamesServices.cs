/*
 * Keeps one Play Games helper alive across scene loads, activates the Play Games platform at
 * start, and wraps sign-in, score posting and the leaderboard and achievement screens. Sign-in is
 * asynchronous, so the leaderboard and achievement methods check authentication right after
 * requesting it and may log a message instead of opening their screen on a first attempt.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayGamesServices : MonoBehaviour
{
    public static PlayGamesServices instance;

    /// <summary>
    /// A later copy destroys its whole game object, so only the first instance survives;
    /// DontDestroyOnLoad keeps that one alive when the menu and game scenes swap.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();
    }

    public void login()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {

                Debug.Log("Play Games init: " + success);
                if (success)
                {
                    // Stores 2 under logged_in only on success; a failure leaves the saved value
                    // unchanged.
                    PlayerPrefs.SetInt("logged_in", 2);
                }
            });
        }
    }
        
    public void ShowLeaderboardsUI()
    {
        login();
        // Posts the locally saved best score, or 0 when none is stored, before opening the board;
        // the report callback ignores the result.
        AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", PlayerPrefs.GetInt("high_score", 0));
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Cannot show Leaderboard, not logged in");
        }
    }

    public void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => {
        });
    }

    public void ShowAchievements()
    {
        login();
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("Cannot show Achievements, not logged in");
        }
    }

    public void OpenAchievements(string achievementdId, int score, int value)
    {
        // A score of -1 means unlock outright. Any other value is an increment step, and once it
        // succeeds it adds 200 times value coins, counting from 900 when none are saved.
        if (score == -1)
        {
            PlayGamesPlatform.Instance.UnlockAchievement(achievementdId);
        }
        else
        {
            PlayGamesPlatform.Instance.IncrementAchievement(achievementdId, score, (bool success) => {

                if (success)
                    PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 900) + 200 * value);
            });
        }
    }


}
