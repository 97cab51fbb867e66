// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): a social platform whose sign-in succeeds and can be signed out.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform s_Instance;
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// The configuration is ignored here, while the real plugin builds its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { if (s_Instance == null) s_Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        protected override void Log(string s) { if (DebugLogEnabled) Debug.Log("[Play Games] " + s); }

        public bool IsAuthenticated() { return authenticated; }

        public void SignOut() { authenticated = false; Log("signed out"); }
    }
}
