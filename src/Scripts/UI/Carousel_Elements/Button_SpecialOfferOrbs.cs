/*
 * Grants the free-orb special offer in exchange for an ad. TryUseOffer checks that a free-money ad
 * is available and hands UseOffer to the ad manager as its callback. UseOffer goes back to the
 * previous screen with GiveOrbs as that screen's callback, then logs analytics. GiveOrbs closes
 * the orb shop, shows the bonus effects, and credits the orbs one at a time through delayed OrbFX
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Button_SpecialOfferOrbs : MonoBehaviour {
	
	public void TryUseOffer()
	{
		// When no free-money ad is available, nothing happens and no feedback is shown.
		if(SEC_AdManager.Instance.AdAvailableFreeMoney)
		{
			SEC_AdManager.Instance.ShowAdForAction(UseOffer);
		}
	}
	
	public void UseOffer()
	{
		UIGameplayController.Instance.ShowPreviousScreen(GiveOrbs);
        if(GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Special Offer Orbs", "Amount", GameConstants.FreeOrbBonusAmount);
        }

        Analytics.CustomEvent("Used Special Offer Orbs", new Dictionary<string, object>{{ "RewardAmount", GameConstants.FreeOrbBonusAmount}});
	}

	public void GiveOrbs()
	{
		OrbBonusEntrancePlaceHolder.LastEnteredShop.Close();
		FXManager.Instance.ShowOrbBonus(GameConstants.FreeOrbBonusAmount);
		OrbRewardWidget.Instance.DisplayOrbReward(GameConstants.FreeOrbBonusAmount);

		// The delays are spread so the last orb always lands at 1.5 seconds. For example, with an
		// amount of 10 the delay is 0.15 seconds, and OrbFX fires at 0.15, 0.30 and so on up to
		// 1.5 seconds.
		float delay = 1.5f/GameConstants.FreeOrbBonusAmount;
		for(int i = 0; i < GameConstants.FreeOrbBonusAmount; i ++)
		{
			Invoke("OrbFX",(delay*(i+1)));
		}
	}

	void OrbFX()
	{
		// Each scheduled call adds exactly one orb, so the total credited equals
		// FreeOrbBonusAmount.
		GameManager.Instance.AddMoney(1);
	}
}
