// Stand-in for the Play Games sign-in and achievements service: a local player signs in at once;
// reported achievements and scores are recorded here and answered with success.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance;
        public static bool DebugLogEnabled;

        public bool authenticated;
        public readonly List<string> achievements = new List<string>();
        public readonly Dictionary<string, List<long>> leaderboards = new Dictionary<string, List<long>>();

        /// <summary>
        /// This stub ignores the configuration, and a second call keeps the first instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Log("Signed in as the local player");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements.Add(achievementID);
            Log("Achievement " + achievementID + ": " + progress + "%");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!leaderboards.ContainsKey(board))
            {
                leaderboards[board] = new List<long>();
            }
            leaderboards[board].Add(score);
            Log("Score " + score + " posted to " + board);
            callback(true);
        }

        /// <summary>
        /// This stub prints the recorded scores instead of showing a screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (KeyValuePair<string, List<long>> board in leaderboards)
            {
                Debug.Log("  " + board.Key + ": " + string.Join(", ", board.Value));
            }
        }

        static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log(message);
            }
        }
    }
}
