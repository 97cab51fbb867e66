/*
 * Opens the power-up shop when the player enters this trigger, and can close itself afterwards.
 * The seed and shop type are rolled once, on the first trigger by any collider, and reused on
 * later entries, so the shop offers the same contents each time.
 */
using UnityEngine;

public class ShopEntrancePlaceHolder : MonoBehaviour
{
    private int N_Seed = -1;
    private int Type = -1;
    private bool ShopIsClosed;

    private Transform ShopKeeper;

    public static ShopEntrancePlaceHolder LastEnteredShop = null;

    private void OnTriggerEnter(Collider other)
    {
        if (N_Seed == -1)
        {
            N_Seed = UnityEngine.Random.Range(0, 100);
        }

        if (Type == -1)
        {
            // Integer Random.Range excludes its maximum, so Type is 0–3 and N_Seed is 0–99.
            Type = UnityEngine.Random.Range(0, 4);
        }

        if (other.CompareTag("Player") && ShopIsClosed == false)
        {
            PanelPowerUpShop.Instance.OpenPowerUpShopPanel(N_Seed, Type);
            LastEnteredShop = this;
        }
    }

    public void Close()
    {
        ShopIsClosed = true;
        // Close expects a sibling named "SHOPKEEPER" under the same parent.
        ShopKeeper = this.transform.parent.Find("SHOPKEEPER");

        FXManager.Instance.PlaySmoleParticles(ShopKeeper.position);
        ShopKeeper.gameObject.SetActive(false);
    }
}
