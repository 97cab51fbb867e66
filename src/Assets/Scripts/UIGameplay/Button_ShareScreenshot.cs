/*
 * When a ScreenshotManager exists, shares the texture it returns together with the current score.
 * It then logs the share, with the costume id, money and score, to Google Analytics if present and
 * to Unity Analytics. Without a ScreenshotManager nothing happens, analytics included.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Button_ShareScreenshot : MonoBehaviour {
    public void Action(){
        if (ScreenshotManager.Instance != null){
            var s = ScreenshotManager.Instance.GetTextureFromScreenshot();
            
            ShareImage.Instance.shareImage (s, GameManager.Instance.CurrentScore);

            if (GoogleAnalyticsV3.instance != null){
                GoogleAnalyticsV3.instance.LogEvent("Social", "Share Screenshot", PlayerControl.Instance.m_Costume.ItemRealId, GameManager.Instance.CurrentScore);
            }
            Analytics.CustomEvent(
                "Share Screenshot", 
                new System.Collections.Generic.Dictionary<string, object>(){
                    {"CostumeID", PlayerControl.Instance.m_Costume.ItemRealId},
                    {"CurrentMoney", UserCollection.Instance.CurrentMoney},
                    {"CurrentScore", GameManager.Instance.CurrentScore}
                }
            );
        }
    }
}
