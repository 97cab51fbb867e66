/*
 * Fills the mission carousel from PackToDisplay. One element per mission path is enabled and given
 * its index, id and perfect time. Any remaining elements are disabled. The keys widget then shows
 * earned over total keys, and the scroll returns to the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMissionSelect : Panel
{
    #region Singleton

    public static PanelMissionSelect Instance;

    #endregion

    public Carousel MissionCarousel;
    public MissionPack PackToDisplay;
    public RectTransform ViewerToResize;
    public KeysWidget m_KeysWidget;
    public GridLayoutGroup m_Grid;

    void Awake()
    {
        Instance = this;
    }

    public void DisplayPackInformationsAndMissions()
    {
        if (PackToDisplay == null)
        {
            Debug.LogError("ERROR : Pack to display is null.");
            return;
        }

        int i;

        int KeysEarned = PackToDisplay.GetTotalKeysEarned();
        int KeysTotal = 0;

        // Mission ids and perfect times are read by the same index, so those lists and the
        // carousel must each hold at least MissionPaths.Count entries.
        for (i = 0; i < PackToDisplay.MissionPaths.Count; i++)
        {
            MissionCarousel.m_ElementsInCarousel[i].gameObject.SetActive(true);
            CI_Mission CI_Mission = MissionCarousel.m_ElementsInCarousel[i].GetComponent<CI_Mission>();

            CI_Mission.SetMissionAndDisplayissionInformations(i, PackToDisplay.MissionIds[i], PackToDisplay.MissionPerfectTimes[i]);
            // Each mission is worth 3 keys, so a pack of 5 missions shows a total of 15.
            KeysTotal += 3;
        }

        for (; i < MissionCarousel.m_ElementsInCarousel.Count; i++)
        {
            MissionCarousel.m_ElementsInCarousel[i].gameObject.SetActive(false);
        }

        m_KeysWidget.DisplayKeysCount(KeysEarned, KeysTotal);

        for (; i < MissionCarousel.m_ElementsInCarousel.Count; i++)
        {
            MissionCarousel.m_ElementsInCarousel[i].gameObject.SetActive(false);
        }

        MissionCarousel.m_ScrollRect.horizontalNormalizedPosition = 0;
    }
}
