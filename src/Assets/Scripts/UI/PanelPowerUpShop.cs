/*
 * Opens the power-up shop screen after setting the static offer: the requested power-up type and a
 * free-with-ad flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPowerUpShop : Panel
{
    #region Singleton

    public static PanelPowerUpShop Instance;

    #endregion
	
    void Awake()
    {
        Instance = this;
    }

    public void OpenPowerUpShopPanel(int n, int type)
    {
        // The offer is free only when n is below GameConstants.PowerUpFreeWithAdPercentage and a
        // free-money ad is available.
        if (n < GameConstants.PowerUpFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney)
        {
            Button_SpecialOfferPowerUp.FreeWithAd = true;
        }
        else
        {
            Button_SpecialOfferPowerUp.FreeWithAd = false;
        }

        Button_SpecialOfferPowerUp.OfferPowerUpType = type;

        UIGameplayController.Instance.ShowScreen(UIScreen.PowerUp_Shop);
    }
}
