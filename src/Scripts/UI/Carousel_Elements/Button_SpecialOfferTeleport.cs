/*
 * Shows and redeems a teleport special offer, mirroring the power-up offer. The offer is either
 * free after an ad or sold at half the Button_BuyTeleport price. UpdateOffer picks the icon and
 * caches rebatedPrice, and TryUseOffer charges it or plays the ad. UseOffer hands the actual
 * teleport to the selected Button_BuyTeleport and then logs analytics.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Button_SpecialOfferTeleport : MonoBehaviour {

	public List<Sprite> PowerUpIcons = new List<Sprite>();
	public List<Button_BuyTeleport> PowerUpsToBuy = new List<Button_BuyTeleport>();
	public Image m_PowerUpIcon;
	
	public static Button_SpecialOfferTeleport Instance;
	public static bool FreeWithAd;
	public static int OfferPowerUpType;
	private bool Collected;
	private GameObject CollectedGO;

	public GameObject AdGO;
	public GameObject RebateGO;
	
	public Text PriceText;
	private int rebatedPrice;

	void Awake()
	{
		Instance = this;
	}
	
	public void UpdateOffer()
	{
		// OfferPowerUpType indexes both PowerUpIcons and PowerUpsToBuy, so the two lists must line
		// up.
		m_PowerUpIcon.sprite = PowerUpIcons[OfferPowerUpType];
		
		if(Button_SpecialOfferTeleport.FreeWithAd)
		{
			AdGO.SetActive(true);
			RebateGO.SetActive(false);
			PriceText.gameObject.SetActive(false);
			// In ad mode the price text is hidden and also reset to "0".
			PriceText.text = "0";
		}
		else
		{
			AdGO.SetActive(false);
			RebateGO.SetActive(true);
			// Integer halving, so a price of 15 becomes 7.
			rebatedPrice = PowerUpsToBuy[OfferPowerUpType].Price / 2;
			PriceText.gameObject.SetActive(true);
			PriceText.text = rebatedPrice.ToString();
		}
	}
	
	public void TryUseOffer()
	{
		if(Button_SpecialOfferTeleport.FreeWithAd)
		{
			SEC_AdManager.Instance.ShowAdForAction(UseOffer);
		}
		else
		{
			// Depends on rebatedPrice from a previous UpdateOffer call for the same offer.
			if(UserCollection.Instance.CurrentMoney >= rebatedPrice)
			{
				UserCollection.Instance.RemoveMoney(rebatedPrice, "bought_power_up_offer");
				UseOffer();
			}
			else
			{
				OverlayMoneyWidget.Instance.ShakeMoneyWidget();
			}
		}
	}
	
	public void UseOffer()
	{
		// The teleport itself is carried out by the chosen Button_BuyTeleport. This class only
		// decides how it is paid for.
		PowerUpsToBuy[OfferPowerUpType].TriggerTeleport();

		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Special Offer Power Up", OfferPowerUpType.ToString(), 1);
		}

		// Type is sent as a string here, while the power-up offer sends the int.
		Analytics.CustomEvent("Used Special Offer Power Up", new Dictionary<string, object>{{ "Type", OfferPowerUpType.ToString()},{ "FreeWithAd", FreeWithAd}});
	}
}
