/*
 * Watches the user's collection and calls TryUnlockReward once every id in m_UniqueIdsInSet is
 * owned with a positive quantity. It subscribes in Start and unsubscribes in OnDestroy, so the
 * static event stops referencing a destroyed object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetInCollectionDisplayer : MonoBehaviour {

    public List<string> m_UniqueIdsInSet = new List<string>();
    public Unlockable RewardForFirstCompletion;

    // Use this for initialization
    void Start () {
        UserCollection.OnCollectionUpdateLate += UserCollection_OnCollectionUpdateLate;
    }

    void OnDestroy () {
        UserCollection.OnCollectionUpdateLate -= UserCollection_OnCollectionUpdateLate;
    }

    void UserCollection_OnCollectionUpdateLate()
    {
        foreach (string uniqueId in m_UniqueIdsInSet)
        {
            ItemInCollection itemInCollection = UserCollection.Instance.GetItemInCollectionFromId(uniqueId);
            // One missing or zero-quantity item ends the check. An empty id list counts as a
            // complete set.
            if(itemInCollection == null || itemInCollection.Quantity <= 0)
            {
                return;
            }
        }
        TryUnlockReward();
    }

    void TryUnlockReward()
    {
        Debug.LogError("TODO : Unlock reward if needed");
    }
	
}
