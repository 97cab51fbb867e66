/*
 * Defines a special scenery case that reports itself as a water hiding spot. Its network
 * serialization adds nothing of its own and leaves all the work to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HidingPlaceWater : SpecialCase {

	override public CaseType CaseType
	{
		get{
			return CaseType.WATER_HIDING_SPOT;
		}
	}

	private void UNetVersion()
	{
		
	}
	
	override public bool OnSerialize(NetworkWriter writer,bool forceAll)
	{
		bool dirty = false;
		dirty |= base.OnSerialize(writer, forceAll);
		
		return dirty;
	}
	
	override public void OnDeserialize(NetworkReader reader,bool initialState){
		
		base.OnDeserialize(reader, initialState);
		
	}
}
