/*
 * Registers each teleport end point in a static slot matching its difficulty when it wakes, so
 * other code can reach the MEDIUM, HARD or EXTREME destination directly; serialization adds
 * nothing to the base.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TeleportEndPoint : Snappable
{
    #region Member Variables
    /// <summary>
    /// Stays null until an end point of that difficulty has run Awake.
    /// </summary>
    public static TeleportEndPoint InstanceMEDIUM;
    public static TeleportEndPoint InstanceHARD;
    public static TeleportEndPoint InstanceEXTREME;
    public SectionType DifficultyEndPoint;
    #endregion


    #region O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O
    #region UNETVERSION
    void UNetVersion()
    {
        
    }
    #endregion
    #region EVENTS AND MONOBEHAVIOUR
    private void Awake()
    {
        // Other difficulty values register nowhere, and a later end point of the same difficulty
        // replaces the earlier one in its slot.
        if(DifficultyEndPoint== SectionType.MEDIUM)
        {
            InstanceMEDIUM = this;
        }
        else if (DifficultyEndPoint == SectionType.HARD)
        {
            InstanceHARD = this;
        }
        else if (DifficultyEndPoint == SectionType.EXTREME)
        {
            InstanceEXTREME = this;
        }
    }
    #endregion
    #region SERIALIZE/DESERIALIZE
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }
    // Called when a new entity enters scope (or when it configures for the first time)
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
    #endregion
}
