/*
 * Base class for special grid cells: by default a cell is FREE, occupies only its own grid
 * position, and logs a warning when its player enter or exit hooks run without an override;
 * serialization passes straight to the base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class SpecialCase : Snappable
{
    #region Overridable Functions
    public virtual CaseType CaseType { get { return CaseType.FREE; } }
    /// <summary>
    /// A fresh list on each call; subclasses spanning several cells override this to return each of
    /// them.
    /// </summary>
    public virtual List<Vector3> OccupiedCases { get { return new List<Vector3> { CurrentGridCase }; } }
    public virtual void PlayerEnteredCase()
    {
        Debug.LogWarning("This function should be overriden");
    }
    public virtual void PlayerExitedCase()
    {
        Debug.LogWarning("This function should be overriden");
    }
    #endregion




    #region O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O
    #region UNetVersion
    void UNetVersion()
    {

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
