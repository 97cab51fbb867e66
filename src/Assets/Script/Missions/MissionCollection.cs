/*
 * An editor-created asset listing mission packs. Its mission count sums the mission paths of every
 * pack, so three packs of five paths gives 15.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class MissionCollection : ScriptableObject
{

    public List<MissionPack> MissionPacks;

    const string MissionPath = "MISSIONS/";

    public int GetMissionCount
    {
        get
        {
            int result = 0;

            foreach(MissionPack mp in MissionPacks)
            {
                result += mp.MissionPaths.Count;
            }

            return result;
        }
    }
    
    public string GetMissionPrefabName(string Mission)
    {
        return "UNDEFINED";
    }
}
