/*
 * A scene component that identifies one mission by its unique id, fetches that mission's saved
 * result from the user collection on demand, and derives the keys earned from it. Result loads on
 * first access or after ForceResultUpdate clears the cache. Completed, PerfectTime,
 * CompletedNoKill and KeysEarned all read through Result, and SaveScore writes a new result back
 * under the same id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour
{
    public string m_MissionUniqueID;

    [NonSerialized]
    public MissionResult m_MissionResult;
    
    [NonSerialized]
    public bool loaded = false;

    public float TimeForPerfect;

    protected int m_MissionNumber = 1;

    public int MissionNumber
    {
        get { return MapManager.Instance.AllMissionsPack.GetMissionIndex(m_MissionUniqueID); }
    }

    public string MissionUniqueID { get { return m_MissionUniqueID; } }


    public List<MapSection> SectionsInMission = new List<MapSection>();

    public void SetUniqueId(string id)
    {
        m_MissionUniqueID = id;
    }

    public MissionResult Result
    {
        get
        {
            // Reloads when nothing has been loaded yet or when the cached result is null, so a
            // failed lookup is retried on the next access.
            if (!loaded || m_MissionResult == null)
            {
                if (String.IsNullOrEmpty(m_MissionUniqueID))
                {
                    Debug.LogError("ERROR NO MissionUniqueId set");
                }
                // An empty id is still looked up after the error is logged.
                m_MissionResult = UserCollection.Instance.GetMissionResult(m_MissionUniqueID);
                loaded = true;

                if (m_MissionResult == null)
                {
                    Debug.LogError("ERROR WHILE LOADING MISSION RESULT GOD DAMN IT TO FUCKIN HELL");
                }
            }
            return m_MissionResult;
        }
    }

    /// <summary>
    /// Clears the cache so the next Result read fetches from the user collection again, for example
    /// after SaveScore.
    /// </summary>
    public void ForceResultUpdate()
    {
        m_MissionResult = null;
        loaded = false;
    }


    void Awake()
    {
        loaded = false;
    }

    public bool Completed { get { return Result.Completed; } }
    public bool PerfectTime {
        get {
            // A completion time of -1 marks a mission with no recorded time, and it never counts
            // as perfect.
            if (Result.CompletionTime == -1)
                return false;

            return Result.CompletionTime < TimeForPerfect;
        }
    }

    public bool SpecialObjectiveCompleted { get { return false; } }
    public bool CompletedNoKill { get { return Result.CompletedNoKill; } }

    /// <summary>
    /// One key each for completion, perfect time and completion without kills, giving 0 to 3. A
    /// completed mission finished under TimeForPerfect but with kills gives 2.
    /// </summary>
    public int KeysEarned
    {
        get
        {
            int keys=0;

            if (Completed)
                keys += 1;

            if (PerfectTime)
                keys += 1;

            if (CompletedNoKill)
                keys += 1;

            return keys;
        }
    }


	public void SaveScore (MissionResult mr)
	{
		UserCollection.Instance.UpdateMissionResult (m_MissionUniqueID,mr);
	}

}
