// Stand-in for the Google Analytics V3 plugin: the component sets the static instance when it wakes; each hit is logged to the console.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake() { instance = this; }

    static void Log(string hit) { Debug.Log("[Google Analytics] " + hit); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Log("event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }

    public void LogScreen(string title) { Log("screen " + title); }
}
