/*
 * Shows how many of one collection item the user owns and whether its sell button appears. It
 * refreshes whenever UserCollection raises its update event. The handler looks the item up by
 * UniqueItemIdToDisplay. A missing item hides the counter and the sell button. A found item shows
 * its quantity and enables selling only when that quantity is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInCollectionDisplayer : MonoBehaviour
{
    public string UniqueItemIdToDisplay;

    private ItemInCollection m_ToDisplay;
    [SerializeField]
    private GameObject m_ItemCountDisplayer;
    [SerializeField]
    private Text m_ItemCount;
    [SerializeField]
    private GameObject m_SellButtonGO;

    void Start()
    {
        // The handler is added in Start and removed in OnDestroy, so the static event does not
        // call a destroyed displayer.
        UserCollection.OnCollectionUpdate += HandleOnCollectionUpdate;
    }

    void OnDestroy()
    {
        UserCollection.OnCollectionUpdate -= HandleOnCollectionUpdate;
    }

    void HandleOnCollectionUpdate()
    {
        m_ToDisplay = UserCollection.Instance.GetItemInCollectionFromId(UniqueItemIdToDisplay);

        if (m_ToDisplay != null)
        {
            m_ItemCountDisplayer.SetActive(true);
            m_ItemCount.text = m_ToDisplay.Quantity.ToString();

            if (m_ToDisplay.Quantity > 0)
            {
                m_SellButtonGO.SetActive(true);
            }
            else
            {
                m_SellButtonGO.SetActive(false);
            }
        }
        else
        {
            m_ItemCountDisplayer.SetActive(false);
            m_ItemCount.text = string.Empty;
            m_SellButtonGO.SetActive(false);
        }
    }
}
