/*
 * An enemy that treats every grid case as compatible and otherwise keeps Enemy behaviour
 * unchanged.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyCrow : Enemy {
    
    /// <summary>
    /// Accepts any case type, with no restriction.
    /// </summary>
    public override bool IsCaseCompatible(CaseType _caseType)
    {
        return true;
    }
    
    private void UNetVersion()
    {

    }
    #region Network code

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    #endregion
}
