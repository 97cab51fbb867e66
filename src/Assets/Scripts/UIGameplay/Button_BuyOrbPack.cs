/*
 * Button for one consumable in-app orb pack. PackId is clamped into the range of
 * GameConstants.IAP_ConsumableIds and picks the product whose orb count and localized price are
 * shown and which Action asks StoreManager to buy. If the store is not ready at Start, the price
 * fills in on the STORE_READY event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_BuyOrbPack : MonoBehaviour {
    public int PackId;
    public Text OrbCount;
    public Text BuyText;

    string itemId;
    
	// Use this for initialization
	void Start () {
        PackId = Mathf.Clamp(PackId, 0, GameConstants.IAP_ConsumableIds.Length - 1);
        UpdateInfos();
        if (StoreManager.Instance.IsReady){
            UpdatePrice(null);
        } else {
            EventManager.Instance.Listen(EventType.STORE_READY, new EventAction(UpdatePrice));
        }
	}
    public void UpdateInfos(){
        OrbCount.text = "+" + GameConstants.IAP_OrbPackContent[PackId];
    }
    public void UpdatePrice(TrackingEvent t){
        var newp = StoreManager.Instance.GetProductLocalizedPrice(GameConstants.IAP_ConsumableIds[PackId]);
        if (string.IsNullOrEmpty(newp)) newp = "BUY";
        BuyText.text = newp;
    }
    public void Action(){
        StoreManager.Instance.BuyConsumable(GameConstants.IAP_ConsumableIds[PackId]);
    }
}
