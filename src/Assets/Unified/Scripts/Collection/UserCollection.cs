/*
 * Holds the player's money, unlocked items, best mission results, used codes and consumed daily
 * offers, and writes them all as one binary file. Init loads it once into the static Instance and
 * starts empty when no file exists or reading fails. Each change raises OnCollectionUpdate and
 * then OnCollectionUpdateLate, and money changes also fire MONEY. Some methods save at once, while
 * AddMoney, RemoveMoney without save, and Reset leave saving to a later Save call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// The player's saved wallet and collection: money, unlocked items, mission results, used codes and daily offers
[Serializable]
public class UserCollection
{
    const string saveFilename = "clctn.sec";

    public static UserCollection Instance;

    /// <summary>
    /// Static, so these events are not part of the saved file; the Late handlers always run after
    /// the plain ones.
    /// </summary>
    public static event Action OnCollectionUpdate;
    public static event Action OnCollectionUpdateLate;

    /// <summary>
    /// These fields are what BinaryFormatter writes; renaming one or changing its type can make an
    /// existing file fail to load, which Init then treats as an empty collection.
    /// </summary>
    int m_Money;
    List<string> m_UnlockedItems = new List<string>();
    Dictionary<string, MissionResult> m_MissionResults = new Dictionary<string, MissionResult>();
    List<string> m_UsedCodes = new List<string>();
    List<string> m_ConsumedDailyOffers = new List<string>();

    // Loads the saved collection once, or starts an empty one
    public static void Init()
    {
        // Repeated calls keep the collection already in memory and do not reload it.
        if (Instance != null)
            return;

        Instance = Load();
        if (Instance == null)
            Instance = new UserCollection();
    }

    #region Money
    public int CurrentMoney { get { return m_Money; } }

    public void AddMoney(int amount)
    {
        // Nothing is saved here; callers such as GameManager.AddMoney with save set, or
        // StoreManager, call Save afterwards.
        m_Money += amount;
        MoneyUpdated();
    }

    public bool RemoveMoney(int amount, string reason)
    {
        return RemoveMoney(amount, reason, false);
    }

    // save: writes the collection right away
    public bool RemoveMoney(int amount, string reason, bool save)
    {
        // A refused spend changes nothing and fires no event; spending exactly what is held is
        // allowed, so 50 from 50 leaves 0.
        if (amount > m_Money)
            return false;

        m_Money -= amount;
        // The spend is reported to analytics only when that instance exists.
        if (GoogleAnalyticsV3.instance != null)
            GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Spent Orbs", reason, (long)amount);

        if (save)
            Save();
        MoneyUpdated();
        return true;
    }
    #endregion

    #region Items
    public void AddItemToCollection(string id)
    {
        AddItemToCollection(id, true);
    }

    public void AddItemToCollection(UnlockableInCollection unlockable)
    {
        AddItemToCollection(unlockable.unlockableUniqueId, true);
    }

    // save: writes the collection right away
    public void AddItemToCollection(string id, bool save)
    {
        // A duplicate id returns here, with no save and no events.
        if (IsItemUnlocked(id))
            return;

        m_UnlockedItems.Add(id);
        if (save)
            Save();
        CollectionUpdated();
    }

    public bool IsItemUnlocked(string id)
    {
        return m_UnlockedItems.Contains(id);
    }

    public ItemInCollection GetItemInCollectionFromId(string id)
    {
        if (!IsItemUnlocked(id))
            return null;

        // A fresh object is built on every call, so changing its Quantity does not change the
        // collection.
        ItemInCollection item = new ItemInCollection();
        item.Quantity = 1;
        return item;
    }
    #endregion

    #region Missions
    public MissionResult GetMissionResult(string missionId)
    {
        MissionResult result;
        if (m_MissionResults.TryGetValue(missionId, out result))
            return result;
        // An unknown mission gets a default result, with no time and nothing completed, and that
        // result is not stored.
        return new MissionResult(missionId);
    }

    // Keeps the best result: medals once earned and the best completion time
    public void UpdateMissionResult(string missionId, MissionResult mr)
    {
        MissionResult best = GetMissionResult(missionId);
        MissionResult merged = new MissionResult(missionId);

        // Medal flags are ORed, so once earned they are never lost.
        merged.Completed = best.Completed || mr.Completed;
        merged.CompletedNoKill = best.CompletedNoKill || mr.CompletedNoKill;
        merged.CompletionTime = best.CompletionTime;
        // A best time of 42 and a new completed run of 38.5 give 38.5, while 50 keeps 42. A run
        // that was not completed, or that has no positive time, never replaces the best, and the
        // first completed time replaces -1.
        if (mr.Completed && mr.CompletionTime > 0 && (best.CompletionTime == -1 || mr.CompletionTime < best.CompletionTime))
            merged.CompletionTime = mr.CompletionTime;

        m_MissionResults[missionId] = merged;
        Save();
        CollectionUpdated();
    }

    // Keys earned in every mission pack: completed, perfect time, no kill (MissionPack.GetTotalKeysEarned)
    public int CurrentKeys
    {
        get { return MapManager.Instance != null ? MapManager.Instance.m_CollectionOfSections.GetTotalKeys() : 0; }
    }
    #endregion

    #region Codes and offers
    // Codes are validated upper-cased, so "abc" and "ABC" are one code
    public bool HasCodeBeenUsed(string code)
    {
        // The code must not be null, because ToUpper is called on it.
        return m_UsedCodes.Contains(code.ToUpper());
    }

    public void CodeHasBeenUsed(string code)
    {
        if (HasCodeBeenUsed(code))
            return;

        m_UsedCodes.Add(code.ToUpper());
        Save();
        CollectionUpdated();
    }

    public bool HasDailyOfferBeenConsumed(string offer)
    {
        return m_ConsumedDailyOffers.Contains(offer);
    }

    public void DailyOfferConsumed(string offer)
    {
        if (HasDailyOfferBeenConsumed(offer))
            return;

        // Offers are compared exactly as given, with no case folding, unlike codes.
        m_ConsumedDailyOffers.Add(offer);
        Save();
        CollectionUpdated();
    }
    #endregion

    public void Reset()
    {
        // Reset clears memory only and does not save; it raises the update events through
        // MoneyUpdated.
        m_Money = 0;
        m_UnlockedItems.Clear();
        m_MissionResults.Clear();
        m_UsedCodes.Clear();
        m_ConsumedDailyOffers.Clear();
        MoneyUpdated();
    }

    void MoneyUpdated()
    {
        // Collection listeners run first, then the MONEY event, and only if an EventManager
        // exists.
        CollectionUpdated();
        if (EventManager.Instance != null)
            EventManager.Instance.FireEvent(EventType.MONEY);
    }

    void CollectionUpdated()
    {
        if (OnCollectionUpdate != null)
            OnCollectionUpdate();
        if (OnCollectionUpdateLate != null)
            OnCollectionUpdateLate();
    }

    #region saveLoad
    public static string GetSaveFilePath()
    {
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    public void Save()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // File.Create replaces any existing file before Serialize runs.
        FileStream file = File.Create(GetSaveFilePath());

        try
        {
            formatter.Serialize(file, this);
        }
        catch (Exception e)
        {
            Debug.LogError("Unable to serialize UserCollection: " + e.ToString());
        }

        file.Close();
    }

    static UserCollection Load()
    {
        UserCollection collection = null;

        if (File.Exists(GetSaveFilePath()))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ChallengeLoader.ChallengeSaveBinder(); // the game's own types only
            FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);

            try
            {
                // A failed cast is caught as well, leaving collection null.
                collection = (UserCollection)formatter.Deserialize(file);
            }
            catch (Exception e)
            {
                Debug.Log("Unable to deserialize UserCollection: " + e.ToString());
            }

            file.Close();
        }
        else
        {
            Debug.LogWarning("No file to load at path : " + GetSaveFilePath());
        }

        // Null when there is no file or reading failed; Init then starts an empty collection.
        return collection;
    }
    #endregion
}
