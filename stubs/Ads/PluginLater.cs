// Stand-in helper for the plugin stand-ins (ads, VidCoin, store): runs an action on a later EngineLoop frame, after some unscaled frame time.
using System;

namespace UnityEngine
{
    internal static class PluginLater
    {
        public static void Run(float seconds, Action action)
        {
            int frames = 0;
            float waited = 0;
            Action tick = null;
            tick = () =>
            {
                if (++frames < 2 || (waited += Time.unscaledDeltaTime) < seconds) return;
                EngineLoop.OnFrame -= tick;
                try { action(); } catch (Exception e) { Debug.LogError(e.ToString()); }
            };
            EngineLoop.OnFrame += tick;
        }
    }
}
