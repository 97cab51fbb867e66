/*
 * An editor-created asset describing one pack of missions as parallel lists of ids, prefab paths
 * and perfect times, and counting keys from saved results. AttributeIds must run after
 * MissionPaths is filled so that each index gets an id. MissionPerfectTimes must cover every index
 * of MissionIds for GetTotalKeysEarned.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class MissionPack : ScriptableObject
{

    public string PackUniqueId;

    public string PackName;

    public int KeysToUnlock = 0;

    public Sprite PackArtwork;

    public List<string> MissionIds = new List<string>();

    public List<string> MissionPaths = new List<string>();

    public List<float> MissionPerfectTimes = new List<float>();

    public string PrefabPath = "MISSIONS/";



    public int GetTotalKeysEarned()
    {
        int keys = 0;

        foreach (string id in MissionIds)
        {
            MissionResult r = UserCollection.Instance.GetMissionResult(id);
            // Up to three keys per mission, matching Mission.KeysEarned. The time key needs a
            // recorded time below the perfect time at the same index.
            keys += (r.Completed ? 1 : 0) + (r.CompletedNoKill ? 1 : 0) + (r.CompletionTime != -1 && r.CompletionTime < MissionPerfectTimes[MissionIds.IndexOf(id)] ? 1 : 0);
        }

        return keys;

    }

    public int GetTotalKeys()
    {
        // Three keys are possible per mission, so 4 missions give 12.
        return MissionIds.Count * 3;
    }

    public bool IsUnlocked
    {
        get
        {
            // Compares against the key total of the map's section collection, not against this
            // pack's own keys.
            return MapManager.Instance.m_CollectionOfSections.GetTotalKeys() >= KeysToUnlock;
        }
    }



    public void AttributeIds()
    {
        if (string.IsNullOrEmpty(PackUniqueId))
        {
            Debug.LogError("Pack Unique Id must not be null. Aborting.");
            return;
        }


        MissionIds.Clear();

        for (int i = 0; i < MissionPaths.Count; i++)
        {
            // With PackUniqueId "a", the path at index 2 gets the id "pack_a_mission_2".
            string newId = "pack_" + PackUniqueId + "_mission_" + i;
            MissionIds.Add(newId);
        }

    }


    public int GetMissionIndex(string id)
    {


        for(int i = 0; i < MissionIds.Count; i++)
        {
            if (MissionIds[i].Equals(id))
                return i;
        }
        
        // An unknown id returns 0, the same as the first mission.
        return 0;
    }

}
