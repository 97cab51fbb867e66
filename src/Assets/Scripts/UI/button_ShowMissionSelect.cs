/*
 * Mission-select menu button that highlights itself with a special material while the stored
 * last-seen mission set is older than GameConstants.CurrentMissionSet. Pressing it records the
 * current set and restores the normal look. It then loads the all-missions pack into the mission
 * select panel, shows that screen and logs the visit to analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.Analytics;

public class button_ShowMissionSelect : MonoBehaviour
{
    public Material ImageMaterial;

    private Image m_Image;
    private Color DefaultColor;

    void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        if (MapManager.Instance.AllMissionsPack != null)
        {
            MapManager.Instance.AllMissionsPack.AttributeIds();
        }

        DefaultColor = m_Image.color;

        // The -1 default shows the highlight to a player who has never pressed the button,
        // whenever CurrentMissionSet is 0 or more.
        if (PlayerPrefs.GetInt("LastSeenMissionSet", -1) < GameConstants.CurrentMissionSet)
        {
            m_Image.color = Color.white;
            m_Image.material = ImageMaterial;
        }
    }

    void Update()
    {
        
    }

    public void Action()
    {
        PlayerPrefs.SetInt("LastSeenMissionSet", GameConstants.CurrentMissionSet);
        m_Image.material = null;
        m_Image.color = DefaultColor;

        PanelMissionSelect.Instance.PackToDisplay = MapManager.Instance.AllMissionsPack;
        PanelMissionSelect.Instance.DisplayPackInformationsAndMissions();

        UIGameplayController.Instance.ShowScreen(UIScreen.Mission_Select);

        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("Menu", "Show Missions", "", 1);
        }

        Analytics.CustomEvent("Show Missions", new Dictionary<string, object>
        {
            { "Screen", "BeforeGame"}
        });
    }
}
