/*
 * Opens the teleport shop with a free-with-ad flag and an offer type capped by the highest
 * difficulty the player has reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTeleportShop : Panel
{
    #region Singleton

    public static PanelTeleportShop Instance;

    #endregion

    void Awake()
    {
        Instance = this;
    }
	
    public void OpenPowerUpShopPanel(int n, int type)
    {
        if (n < GameConstants.TeleportFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney)
        {
            Button_SpecialOfferTeleport.FreeWithAd = true;
        }
        else
        {
            Button_SpecialOfferTeleport.FreeWithAd = false;
        }

        int maxPowerUpNumber = 2;

        // The cap is 2 by default, 1 without Reached_Extreme, and 0 without Reached_Hard. The hard
        // check runs last and wins, so type 2 with neither flag becomes 0.
        if (PlayerPrefs.GetInt("Reached_Extreme",0) == 0)
        {
            maxPowerUpNumber = 1;
        }
        if (PlayerPrefs.GetInt("Reached_Hard", 0) == 0)
        {
            maxPowerUpNumber = 0;
        }

        Button_SpecialOfferTeleport.OfferPowerUpType = Mathf.Min(type, maxPowerUpNumber);

        UIGameplayController.Instance.ShowScreen(UIScreen.Teleport_Shop);
    }
}
