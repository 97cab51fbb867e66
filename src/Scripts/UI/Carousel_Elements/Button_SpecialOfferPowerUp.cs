/*
 * Shows and redeems a single power-up special offer. The offer is either free after an ad or sold
 * at half price. The static FreeWithAd and OfferPowerUpType fields choose the offer. UpdateOffer
 * draws the icon and price and caches rebatedPrice, which TryUseOffer then charges. UseOffer
 * creates the matching power-up on a new GameObject, stores it, closes the offer screen and the
 * shop, and logs analytics.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Button_SpecialOfferPowerUp : MonoBehaviour 
{
	public List<Sprite> PowerUpIcons = new List<Sprite>();
	public List<Button_BuyPowerUp> PowerUpsToBuy = new List<Button_BuyPowerUp>();
	public Image m_PowerUpIcon;
	
	public static Button_SpecialOfferPowerUp Instance;
	/// <summary>
	/// These are shared static state, read by UpdateOffer, TryUseOffer and UseOffer.
	/// OfferPowerUpType indexes both PowerUpIcons and PowerUpsToBuy, so the two lists must be in
	/// the same order and must both be long enough.
	/// </summary>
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

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void UpdateOffer()
	{
		// The icon is chosen by the same index as the price source, so a list mismatch shows one
		// icon but charges for another power-up.
		m_PowerUpIcon.sprite = PowerUpIcons[OfferPowerUpType];
		
		if(Button_SpecialOfferPowerUp.FreeWithAd)
		{
			AdGO.SetActive(true);
			RebateGO.SetActive(false);
			PriceText.gameObject.SetActive(false);
		}
		else
		{
			AdGO.SetActive(false);
			RebateGO.SetActive(true);
			// Integer division rounds down, so a price of 25 becomes 12.
			rebatedPrice = PowerUpsToBuy[OfferPowerUpType].Price / 2;
			PriceText.gameObject.SetActive(true);
			PriceText.text = rebatedPrice.ToString();
		}
	}

	public void TryUseOffer()
	{
		if(Button_SpecialOfferPowerUp.FreeWithAd)
		{
			// Ad path: the power-up is granted only through the UseOffer callback given to the ad
			// manager. No money is taken.
			SEC_AdManager.Instance.ShowAdForAction(UseOffer);
		}
		else
		{
			// This uses the rebatedPrice cached by UpdateOffer, so UpdateOffer must already have
			// run for the current OfferPowerUpType.
			if(UserCollection.Instance.CurrentMoney >= rebatedPrice)
			{
				UserCollection.Instance.RemoveMoney(rebatedPrice, "bought_power_up_offer");
				UseOffer();
			}
			else
			{
				// The parameterless overload shakes the money widget and then opens the buy-orbs
				// screen.
				OverlayMoneyWidget.Instance.ShakeMoneyWidget();
			}
		}
	}

	public void UseOffer()
	{
		// The new GameObject hosts the power-up component. Only the camo, clone and speed types
		// get GameConstants.PowerUpDuration; orb rain and pow keep their own defaults.
		GameObject powerUpGO = new GameObject();
		PowerUp newPowerUp = null;
		switch(PowerUpsToBuy[OfferPowerUpType].puType)
		{
		case PowerUpType.PU_CAMO:
			newPowerUp = powerUpGO.AddComponent<PU_Camo>();
			newPowerUp.Duration = GameConstants.PowerUpDuration;
			break;
		case PowerUpType.PU_CLONE:
			newPowerUp = powerUpGO.AddComponent<PU_Clone>(); 
			newPowerUp.Duration = GameConstants.PowerUpDuration;
			break;
		case PowerUpType.PU_MAKE_IT_RAIN:
			newPowerUp = powerUpGO.AddComponent<PU_OrbRain>(); 
			break;
		case PowerUpType.PU_POW:
			newPowerUp = powerUpGO.AddComponent<PU_Pow>(); 
			break;
		case PowerUpType.PU_SPEED:
			newPowerUp = powerUpGO.AddComponent<PU_Speed>(); 
			newPowerUp.Duration = GameConstants.PowerUpDuration;
			break;
		default:
			Debug.LogError("ERROR WITH TYPE OF POWER UP");
			break;
		}

		PowerUpManager.Instance.StorePowerUp(newPowerUp);
		SoundManager.Instance.Play(SoundManager.Instance.PowerUpSound);

		// The screen is only popped when this offer panel is the one displayed, so other screens
		// stay put.
		if(UIGameplayController.Instance.CurrentlyDisplayedScreen == (int)PanelName.SpecialOfferPowerUp)
			UIGameplayController.Instance.ShowPreviousScreen();
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Special Offer Power Up", OfferPowerUpType.ToString(), 1);
		}
		
		Analytics.CustomEvent("Used Special Offer Power Up", new Dictionary<string, object>{{ "Type", OfferPowerUpType},{ "FreeWithAd", FreeWithAd}});
		// The shop entered most recently is closed last, after the power-up is stored and logged.
		ShopEntrancePlaceHolder.LastEnteredShop.Close();
	}
}
