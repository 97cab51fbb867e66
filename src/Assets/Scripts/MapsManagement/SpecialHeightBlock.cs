using UnityEngine;
using UnityEngine.Networking;

public class SpecialHeightBlock : GridElement
{
    #region Member Variables
    public float AdditionalHeight;
    #endregion

    #region O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O
    #region UNetVersion
    void UNetVersion()
    {

    }
    #endregion
    #region SERIALIZE/DESERIALIZE
    /// <summary>
    /// Writes nothing beyond the base state, so AdditionalHeight is not part of this class's
    /// network payload.
    /// </summary>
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
