/*
 * A special case that reports the obstacle case type. Network serialization simply defers to the
 * base class.
 */
using UnityEngine;

public class Obstacle : SpecialCase
{
    public override CaseType CaseType
    {
        get { return CaseType.OBSTACLE; }
    }


    void UNetVersion()
    {

    }

    public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
