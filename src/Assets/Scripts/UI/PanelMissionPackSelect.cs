/*
 * Refreshes each displayed mission pack card, sums earned and total keys over all packs into the
 * keys widget, then saves the user collection. With no packs, the widget reads "0/0".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelMissionPackSelect : MonoBehaviour
{
    #region Singleton

    public static PanelMissionPackSelect Instance;

    #endregion

    public KeysWidget m_KeysWidget;
    public Carousel MapPacksCarousel;
    public List<CI_MissionPack> PacksDisplayed = new List<CI_MissionPack>();

    void Awake()
    {
        Instance = this;
    }

    public void DisplayPackInformations()
    {
        int KeysEarned = 0;
        int KeysTotal = 0;

        foreach (CI_MissionPack pack in PacksDisplayed)
        {
            pack.DisplayPackInformations();

            KeysEarned += pack.MissionPack.GetTotalKeysEarned();
            KeysTotal += pack.MissionPack.GetTotalKeys();
        }

        m_KeysWidget.DisplayKeysCount(KeysEarned, KeysTotal);

        UserCollection.Instance.Save();
    }
}
