/*
 * Shop button that buys one power-up type for a fixed orb price. When the player has enough money,
 * it deducts the price and creates a new GameObject carrying the matching PowerUp component. It
 * hands that to PowerUpManager to store, returns to the previous screen and reports the purchase
 * to the event system and both analytics services. Otherwise it shakes the money widget.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Button_BuyPowerUp : MonoBehaviour {

    public Text m_PriceText;
    public PowerUpType puType;
    public int Price;

	// Use this for initialization
	void Start () {
        m_PriceText.text = Price.ToString();
	}
    
    public void TryBuyPowerUp(){
        // Equal money is enough: with 50 orbs and a Price of 50, the purchase goes through and
        // leaves 0.
        if (UserCollection.Instance.CurrentMoney >= Price){
            UserCollection.Instance.RemoveMoney(Price, "bought_power_up");
            var go = new GameObject();
            PowerUp p = null;
            // Camo, clone and speed get GameConstants.PowerUpDuration; orb rain and pow get no
            // Duration set here.
            switch (puType){
                case PowerUpType.PU_CAMO:
                    p = go.AddComponent<PU_Camo>();
                    p.Duration = GameConstants.PowerUpDuration;
                    break;
                case PowerUpType.PU_CLONE:
                    p = go.AddComponent<PU_Clone>();
                    p.Duration = GameConstants.PowerUpDuration;
                    break;
                case PowerUpType.PU_MAKE_IT_RAIN:
                    p = go.AddComponent<PU_OrbRain>();
                    break;
                case PowerUpType.PU_POW:
                    p = go.AddComponent<PU_Pow>();
                    break;
                case PowerUpType.PU_SPEED:
                    p = go.AddComponent<PU_Speed>();
                    p.Duration = GameConstants.PowerUpDuration;
                    break;
                default:
                    Debug.LogError("ERROR WITH TYPE OF POWER UP");
                    break;
            }
            // Only a created power-up is stored and reported; the default case leaves p null and
            // skips this block.
            if (p != null){
                SoundManager.Instance.Play(SoundManager.Instance.PowerUpSound);
                PowerUpManager.Instance.StorePowerUp(p);
                UIGameplayController.Instance.ShowPreviousScreen();

                EventManager.Instance.FireEvent(EventType.UI_BOUGHT_POWER_UP, 
                    new System.Collections.Hashtable(){
                        {"type", puType},
						{"price", Price}
                    });

                if (GoogleAnalyticsV3.instance != null){
                    GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Bought Power Up", puType.ToString(), Price);
                }
                UnityEngine.Analytics.Analytics.CustomEvent(
                    "Bought Power Up", 
                    new System.Collections.Generic.Dictionary<string, object>(){
                        {"Type", puType.ToString()},
                        {"Price", Price}
                    }
                );
            }
            // Closes the shop entrance the player last entered, once money has been taken.
            ShopEntrancePlaceHolder.LastEnteredShop.Close();
        } else {
            OverlayMoneyWidget.Instance.ShakeMoneyWidget();
        }
    }
}
