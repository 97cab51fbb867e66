// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's social API): Social hands each call on to the active platform, the local platform until another is activated; sign-in succeeds, scores and progress are kept and logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;

        /// <summary>
        /// Falls back to Local everywhere, whereas Unity's default on iOS is its Game Center
        /// platform.
        /// </summary>
        public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement { }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        class Achievement : IAchievement { }
        class Score : IScore { public string leaderboardID { get; set; } public long value { get; set; } }
        class Leaderboard : ILeaderboard
        {
            public Local platform;
            public string id { get; set; }
            public IScore[] scores { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                bool ok = platform.authenticated;
                scores = ok ? platform.m_Scores.Where(s => s.leaderboardID == id).OrderByDescending(s => s.value).ToArray<IScore>() : new IScore[0];
                platform.Log("loaded " + scores.Length + " scores of " + id);
                callback(ok);
            }
        }

        readonly Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>();
        readonly List<Score> m_Scores = new List<Score>();

        public bool authenticated { get; protected set; }
        public ILocalUser localUser { get { return this; } }

        protected virtual void Log(string s) { Debug.Log("[Social] " + s); }

        public void Authenticate(Action<bool> callback) { authenticated = true; Log("signed in"); callback(true); }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) m_Scores.Add(new Score { leaderboardID = board, value = score });
            Log("score " + score + " on " + board + (authenticated ? "" : " refused: not signed in"));
            if (callback != null) callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) m_Achievements[achievementID] = new Achievement();
            Log("progress " + achievementID + " " + progress + "%" + (authenticated ? "" : " refused: not signed in"));
            if (callback != null) callback(authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) { callback(m_Achievements.Values.ToArray<IAchievement>()); }
        public ILeaderboard CreateLeaderboard() { return new Leaderboard { platform = this }; }
        public void ShowLeaderboardUI() { Log("leaderboard shown"); }
    }
}
