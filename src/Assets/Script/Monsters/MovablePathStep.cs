/*
 * A snappable marker for one step of a movable's path. It holds whether the step is removed on
 * arrival, an action duration and the directions to act on when reached, and serialization defers
 * to the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovablePathStep : Snappable
{

    public bool RemoveStepOnArrivel;
    public float ActionDuration;
    public List<MovementDirection> m_ActionsOnStepReached = new List<MovementDirection>();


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
