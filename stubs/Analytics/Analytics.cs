// Stand-in for Unity Analytics (UnityEngine.Analytics): no service here, each event is logged to the console and kept in Events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        static void Log(string e) { Events.Add(e); Debug.Log("[Analytics] " + e); }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Log(customEventName + (eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}"));
        }

        public static void SetUserGender(Gender gender) { Log("gender=" + gender); }
    }
}
