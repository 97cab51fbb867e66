/*
 * Abstract Snappable subclass that adds a public ActorType field; its network serialize and
 * deserialize overrides only forward to the base class and add no data of their own.
 */
using UnityEngine;
using UnityEngine.Networking;

public abstract class Interactable : Snappable {
    public ActorType ActorType;

    private void UNetVersion(){}
        
    public override bool OnSerialize (NetworkWriter writer, bool forceAll){
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize (NetworkReader reader, bool initialState){
        base.OnDeserialize(reader, initialState);
    }
}
