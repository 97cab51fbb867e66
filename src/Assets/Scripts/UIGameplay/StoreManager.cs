/*
 * Registers the game's products with Unity IAP on Awake and credits purchases to the user
 * collection. The store is usable only once OnInitialized has kept the controller. Until then
 * IsReady is false, prices come back as empty strings and purchases are only logged.
 * ProcessPurchase treats a product as an orb pack when its id is in the consumable list and adds
 * that pack's orbs; any other product is unlocked as an item. It then saves and reports the
 * purchase complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// The game's door to the app store (Unity IAP): orb packs (consumables) and costumes (non-consumables).
public class StoreManager : MonoBehaviour, IStoreListener
{
    private static StoreManager m_Instance;
    public static StoreManager Instance
    {
        get
        {
            // AddComponent runs Awake at once, which sets m_Instance again and starts store
            // initialization.
            if (m_Instance == null)
            {
                GameObject singleton = new GameObject("(singleton) StoreManager");
                m_Instance = singleton.AddComponent<StoreManager>();
                DontDestroyOnLoad(singleton);
            }
            return m_Instance;
        }
    }

    private IStoreController m_StoreController;

    public bool IsReady
    {
        get { return m_StoreController != null; }
    }

    void Awake()
    {
        m_Instance = this;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // A product can be bought only if its id appears in one of the two lists registered here.
        foreach (string id in GameConstants.IAP_ConsumableIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        foreach (string id in GameConstants.IAP_NonConsumableIds)
        {
            builder.AddProduct(id, ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public string GetProductLocalizedPrice(string productId)
    {
        Product product = IsReady ? m_StoreController.products.WithID(productId) : null;
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public void BuyConsumable(string productId)
    {
        Buy(productId);
    }

    public void BuyNonConsumable(string productId)
    {
        Buy(productId);
    }

    private void Buy(string productId)
    {
        if (!IsReady)
        {
            Debug.Log("Store not ready, can't buy " + productId);
            return;
        }
        // The outcome comes back later through ProcessPurchase or OnPurchaseFailed, not from this
        // call.
        m_StoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        if (EventManager.Instance != null)
        {
            // The event fires only if an EventManager exists at that moment; otherwise nobody is
            // told the store is ready.
            EventManager.Instance.FireEvent(EventType.STORE_READY);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        // IAP_OrbPackContent runs parallel to IAP_ConsumableIds: the consumable at index 2 gives
        // IAP_OrbPackContent[2] orbs.
        int pack = Array.IndexOf(GameConstants.IAP_ConsumableIds, id);
        if (pack >= 0)
        {
            UserCollection.Instance.AddMoney(GameConstants.IAP_OrbPackContent[pack]);
        }
        else
        {
            UserCollection.Instance.AddItemToCollection(id);
        }
        UserCollection.Instance.Save();
        Debug.Log("Purchase complete : " + id);
        // Complete is returned only after the reward is added and saved.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed : " + (product != null ? product.definition.id : "?") + " " + reason);
    }
}
