/*
 * Formats a duration in seconds as two-digit minutes:seconds, e.g. 125.4 gives "02:05".
 */
using System;
using UnityEngine;

public class Toolbox : MonoBehaviour {

    public static string GetStringFromTime(float time)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
        // Hours drop out: 3700 s gives "01:40".
        return string.Format("{1:D2}:{2:D2}", new object[] { span.Minutes, span.Seconds, span.Milliseconds/10 });
    }
}
