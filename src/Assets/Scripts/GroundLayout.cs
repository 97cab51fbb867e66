/*
 * Serializable grid layout: rows of GroundType cells, 30 rows by default, with amplitude and
 * length settings for the inspector.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class GroundLayout {
    [System.Serializable]
    public struct rowData{
        public GroundType[] cells;
    };
    public rowData[] rows = new rowData[30];
    public int amplitude = 9;
    public int length = 10;


}
