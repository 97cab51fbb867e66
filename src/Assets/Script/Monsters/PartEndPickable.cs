/*
 * A pickable whose effect is exactly the base pickup: sound, tweens, score and money, destruction
 * and the pickup event. Serialization also defers to the base class.
 */
using UnityEngine;

public class PartEndPickable : Pickable
{
    public override void ApplyPickableEffect()
    {
        base.ApplyPickableEffect();

    }

    private void UNetVersion()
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
