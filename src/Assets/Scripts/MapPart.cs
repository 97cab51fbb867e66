/*
 * Holds a themed run of sections laid end to end along z and answers height, case type and movable
 * lookups by turning z into the owning section and its local z. AddSectionToPart accepts only
 * sections matching PartTheme and keeps EntirePart and MapSectionLengths parallel. The networking
 * overrides only defer to the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MapPart : Snappable {

    public MapThemes PartTheme;
    [HideInInspector]
    public List<MapSection> EntirePart = new List<MapSection>();
    public List<int> MapSectionLengths = new List<int>();

    public List<Interactable> CurrentActiveMovingObjects = new List<Interactable>();

    public event AlertInPart OnAlertTriggered;

    public delegate void AlertInPart();


#region UNET

void UNetVersion(){

}
public override bool OnSerialize (NetworkWriter writer, bool forceAll)

{
        return base.OnSerialize (writer, forceAll);
}



public override void OnDeserialize(NetworkReader reader, bool initialState)
{

           base.OnDeserialize(reader, initialState);

}



    #endregion

    public int CurrentPartLength
	{

		get
		{
			int length = 0;
			for(int i = 0; i < MapSectionLengths.Count; i++) {
				length += MapSectionLengths[i];
			}

			return length;
		}
	}

    /// <summary>
    /// Sums lengths until z falls below the running total; z at or past the part's end gives null.
    /// </summary>
    public MapSection GetMapSectionForZ(int z)
    {
        int length = 0;
        for(int i = 0; i < MapSectionLengths.Count; i++) {
            length += MapSectionLengths[i];
            if(z < length) {
                return EntirePart[i];
            }


        }

        return null;
    }



    public float GetCaseHeight(Vector3 t)
    {
        return GetCaseHeight((int)t.x,(int)t.y,(int)t.z);
    }

    public float GetCaseHeight(int x, int y, int z)
    {
        MapSection s = GetMapSectionForZ(z);

        if(s != null) {
            return s.GetCaseHeight(x, y,z - s.GlobalMapOffset);

        }else {
			// No section for z: height 500, the same fallback MapManager uses.
			return 500.0f;
		}

    }

    public CaseType GetCaseType(Vector3 t)
    {
        return GetCaseType((int)t.x, (int)t.y, (int)t.z);
    }

    public CaseType GetCaseType(int x, int y, int z)
    {
        MapSection s = GetMapSectionForZ(z);

        if(s != null) {
            return s.GetCaseType(x, y, z - s.GlobalMapOffset);

        }else {
			// Out-of-range z counts as an obstacle.
			return CaseType.OBSTACLE;
		}
    }

	public MovableObject GetMovableOnCase(Vector3 t)
	{
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z);
	}

	/// <summary>
	/// Matches on x and z only and returns the first hit; foreach casts each Interactable entry to
	/// MovableObject.
	/// </summary>
	public MovableObject GetMovableOnCase(int x, int y, int z)
	{

		foreach(MovableObject m in CurrentActiveMovingObjects) {
            if (m.CurrentGridCase.x == x)
            {
                if(m.CurrentGridCase.z == z)
                {
                    return m;
                }
               
            }
		}

		return null;
	}




   

    public int AddSectionToPart(MapSection section)
    {
        // A theme mismatch logs an error, adds nothing and returns -1 instead of the new end.
        if(section.m_SectionTheme != PartTheme) {
            Debug.LogError(name + " Can't add a section with a different Theme than the part.");
            return -1;
        }

        // Offset is the part length so far, e.g. lengths 8 and 12 give 20; the return, 20 plus the
        // new length, is the part's new end.
        int offset = CurrentPartLength;
        section.GlobalMapOffset = offset;

        EntirePart.Add(section);
        MapSectionLengths.Add(section.SectionLength);

        CurrentActiveMovingObjects.AddRange(section.ActiveMovingObjects);

        return offset + section.SectionLength;
    }

}
