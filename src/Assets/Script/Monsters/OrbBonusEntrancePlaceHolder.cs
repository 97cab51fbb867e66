/*
 * A shop entrance trigger. When the player enters an open shop, it shows the shop help screen and
 * becomes LastEnteredShop. Close marks the shop closed, plays smoke at the shopkeeper and hides
 * the whole shop object.
 */
using UnityEngine;

public class OrbBonusEntrancePlaceHolder : MonoBehaviour {

    public MapSection ParentSection;
    bool ShopIsClosed;
    public static OrbBonusEntrancePlaceHolder LastEnteredShop = null;

    int N_Seed = -1;
    int Type = -1;
    Transform ShopKeeper;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !ShopIsClosed)
        {
            UIGameplayController.Instance.ShowScreen(ScreenName.Shop_Help);
            LastEnteredShop = this;
        }
    }

    public void Close()
    {
        ShopIsClosed = true;
        ShopKeeper = transform.parent.Find("SHOPKEEPER");

        FXManager.Instance.PlaySmoleParticles(ShopKeeper.position);

        transform.parent.gameObject.SetActive(false);

        if (ParentSection != null)
        {
            // The offset is saved around the reinitialization and written back afterwards, so the
            // section keeps the value it had before.
            int offset = ParentSection.GlobalMapOffset;
            ParentSection.InitializeHeightMapAndStaticMapAndActiveMovables();
            ParentSection.GlobalMapOffset = offset;
        }
    }
}
