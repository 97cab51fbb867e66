/*
 * Prepares the user's collection when a scene starts. Awake initializes UserCollection, so later
 * Start methods can use it. Start optionally resets the collection, though only in debug builds or
 * the editor. It then moves any legacy "Money" PlayerPrefs value into the collection and unlocks
 * the configured items. The collection is saved once at the end, and the component can then remove
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionLoader : MonoBehaviour {

    [Header("Check to reset user Collection (isDebugBuild secured)")]
    public bool resetCollection;

    [Header("Check load only the firsts elements")]
    public bool partialLoad;

    [Header("if partialLoad nb elements to load")]
    public int nbToLoad;


    public bool destroyAfterLoading;

    [Header("Will be added to user collection if not already unlocked")]
    public List<Unlockable> addToUnlocked;
    public List<string> addToUnlockedByName;

    private void Awake()
    {
        UserCollection.Init();
    }
    // Use this for initialization
    void Start () {

        if(Debug.isDebugBuild || Application.isEditor)
        {
            if(resetCollection)
            {
                Debug.LogError("Resetting collection");
                UserCollection.Instance.Reset();
            }
        }

        // A single counter is shared by both lists, so nbToLoad caps the total across them. For
        // example, with nbToLoad 3, two instances and five names, both instances and only the
        // first name are added.
        int countElements = 0;

        //Migration money
        int oldStyleMoney = PlayerPrefs.GetInt("Money", 0);
        // The old amount is added and saved first, then copied to "backup_Money" before the old
        // key is removed. Because the key is deleted, the migration runs at most once per stored
        // value.
        if (oldStyleMoney != 0)
        {
            UserCollection.Instance.AddMoney(oldStyleMoney);
            UserCollection.Instance.Save();

            PlayerPrefs.SetInt("backup_Money", oldStyleMoney);
            PlayerPrefs.SetInt("Money", 0);
            PlayerPrefs.DeleteKey("Money");
        }

        //Load by instances
        if (addToUnlocked != null)
        {
            if(addToUnlocked.Count > 1)
            {
                Debug.LogError("A LOT OF UNLOCKABLES BY DEFAULT !!! MAKE SURE YOU'RE NOT BUILDING FOR RELEASE !!!!");
            }
            foreach (Unlockable u in addToUnlocked)
            {
                if (partialLoad && countElements >= nbToLoad)
                {
                    break;
                }
                // The true argument is passed on every default unlock, from both lists.
                UserCollection.Instance.AddItemToCollection(u.ItemRealId, true);
                countElements++;
            }
        }
        //Load by names
        if (addToUnlockedByName != null)
        {
            foreach (string s in addToUnlockedByName)
            {
                if (partialLoad && countElements >= nbToLoad)
                {
                    break;
                }
                UserCollection.Instance.AddItemToCollection(s, true);
                countElements++;
            }
        }

        UserCollection.Instance.Save();

        if (destroyAfterLoading)
        {
            // Only this component is destroyed; its GameObject remains.
            Destroy(this);
        }
    }

}
