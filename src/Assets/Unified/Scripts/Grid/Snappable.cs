/*
 * Grid element that can snap its position to grid cells, and passes network serialization straight
 * through to GridElement.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Snappable : GridElement
{

    public void SnapToGrid()
    {
        currentPos = transform.position;
        // Each axis is multiplied by CaseScaleInv, truncated toward zero, then multiplied by
        // CaseScale cast to int. Example: x=3.7 with scale 2 and inverse 0.5 gives (int)1.85=1,
        // times 2, so x becomes 2.
        transform.position = new Vector3(((int)(currentPos.x * CaseScaleInv.x) * (int)CaseScale.x), ((int)(currentPos.y * CaseScaleInv.y) * (int)CaseScale.y), ((int)(currentPos.z * CaseScaleInv.z) * (int)CaseScale.z));
    }

    void UNetVersion()
    {

    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
