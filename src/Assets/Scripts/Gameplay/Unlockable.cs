/*
 * Asks UserCollection whether an item is unlocked, using a normalized, cached form of
 * ItemUniqueId.
 */
using UnityEngine;

public class Unlockable : MonoBehaviour
{
    string realid;
    public string ItemUniqueId;

    public bool IsUnlocked
    {
        get
        {
            return UserCollection.Instance.IsItemUnlocked(ItemRealId);
        }
    }

    public string ItemRealId
    {
        get
        {
            if(string.IsNullOrEmpty(realid))
            {
                // Example: "Red Hat-2" becomes "red_hat_2"; once cached, later changes to
                // ItemUniqueId are ignored.
                realid = ItemUniqueId.Replace(' ', '_').Replace('-', '_').ToLower();
            }

            return realid;
        }
    }
}
