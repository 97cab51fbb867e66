/*
 * Snappable grid element with no behaviour of its own: Start and Update are empty, and the
 * serialization overrides only forward to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Cascade : Snappable
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #region UNetVersion
    private void UNetVersion() { }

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
