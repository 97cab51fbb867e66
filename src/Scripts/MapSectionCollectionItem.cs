/*
 * Plain data record: a section's difficulty, edge river counts and name.
 */
using UnityEngine;

public class MapSectionCollectionItem {
	public SectionType Difficulty;
	public int RiverCountOnStart;
	public int RiverCountOnEnd;
	public string SectionName = "UNDEFINED";

}
