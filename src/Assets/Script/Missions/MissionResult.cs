using System;

// The best result kept for one mission
[Serializable]
public class MissionResult
{
    public string MissionUniqueID;
    public float CompletionTime = -1; // -1: no time yet
    public bool Completed;
    public bool CompletedNoKill;

    public MissionResult(string missionId)
    {
        MissionUniqueID = missionId;
    }
}
