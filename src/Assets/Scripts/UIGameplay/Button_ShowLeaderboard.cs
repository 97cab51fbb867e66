/*
 * Opens the platform leaderboard UI only when SocialManager reports ready. The attempt is recorded
 * in both analytics services either way, with the session's money and score and the current
 * costume id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Button_ShowLeaderboard : MonoBehaviour {

    public void Action(){
        if (SocialManager.IsReady){
            Social.ShowLeaderboardUI();
        }
        if (GoogleAnalyticsV3.instance != null){
            GoogleAnalyticsV3.instance.LogEvent("Social", "Try Show Leaderboard", "Score", GameManager.Instance.CurrentScore);
        }
        Analytics.CustomEvent(
            "Try Show Leaderboard", 
            new System.Collections.Generic.Dictionary<string, object>(){
                {"SessionMoney", GameManager.Instance.CurrentSession.Money},
                {"SessionScore", GameManager.Instance.CurrentSession.Score},
                {"Costume", PlayerControl.Instance.m_Costume.ItemRealId}
            }
        );
    }
}
