/*
 * Sets up Google Play Games as Unity's Social backend, signs the player in, and after a successful
 * sign-in loads achievements and the leaderboard. The object survives scene loads. A PlayerPrefs
 * flag, defaulting to 1, decides whether Awake signs in automatically, and ShowLeaderboard sets it
 * back to 1 when it has to sign in.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class SocialManager : MonoBehaviour 
{
    public static SocialManager Instance;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        // Initiate must run before Authenticate so Social.localUser belongs to Play Games.
        Initiate();

        // A missing key reads as 1, so a first launch attempts sign-in.
        if (PlayerPrefs.GetInt("GooglePlayGames_Connection", 1) == 1)
        {
            Authenticate();
        }


        
    }

    public void Initiate()
    {
        // Saved games are enabled in the client configuration before it is installed.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
                .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();
    }

    public void Authenticate()
    {
        // authenticate user:
        Social.localUser.Authenticate(ProcessAuthentication);
    }
    
    public void ProcessAuthentication(bool success) 
    {
        // Achievements and the leaderboard load only after a successful sign-in; their callbacks
        // just log the results.
        if (success) 
        {
            Debug.Log("Authenticated, checking leaderboards");
            // Request loaded achievements, and register a callback.
            Social.LoadAchievements(ProcessLoadedAchievements);

            Debug.Log("About to load leadeboard : " + GameConstants.LeaderboardIdAndroid);
            ILeaderboard leaderboard = Social.Active.CreateLeaderboard();
            // Only the Android leaderboard id is used.
            leaderboard.id = GameConstants.LeaderboardIdAndroid;
            leaderboard.LoadScores(ProcessLeaderboardsBool);
        }
        else 
        {
            Debug.Log("Failed to authenticate");
        }
    }
    
    void ProcessLoadedAchievements (IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log ("Got " + achievements.Length + " achievements");
    }

    void ProcessLeaderboards (IScore[] scores)
    {
        if (scores.Length == 0)
            Debug.LogError ("Error : no scores found");
        else
            Debug.Log ("Got " + scores.Length + " scores");
    }

    void ProcessLeaderboardsBool(bool _success)
    {
        Debug.LogError("Leaderboard load success : " + _success);
    }

    public void ShowLeaderboard()
    {
        // When signed in, opens the leaderboard UI and reports the attempt to Google Analytics, if
        // present, and to Unity Analytics with session money, score and costume id.
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {

            Social.ShowLeaderboardUI();

            if (GoogleAnalyticsV3.instance != null)
            {
                GoogleAnalyticsV3.instance.LogEvent("Social", "Try Show Achievements", "Score", GameManager.Instance.CurrentScore);
            }

            string key = "Try Show Leaderboard";
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            parameters.Add("SessionMoney", GameManager.Instance.CurrentSession.Money);
            parameters.Add("SessionScore", GameManager.Instance.CurrentSession.Score);
            parameters.Add("Costume", PlayerControl.Instance.m_Costume.ItemRealId);

            Analytics.CustomEvent(key, parameters);
        }
        else
        {
            // Not signed in: reruns setup and sign-in; this call doesn't open the leaderboard even
            // if sign-in succeeds.
            Instance.Initiate();
            Instance.Authenticate();
            PlayerPrefs.SetInt("GooglePlayGames_Connection", 1);
        }
    }

    public static bool IsReady
    {
        get
        {
            // Checks Unity's Social local user rather than the Play Games instance used by
            // ShowLeaderboard.
            return Social.localUser != null && Social.localUser.authenticated;
        }
    }

}
