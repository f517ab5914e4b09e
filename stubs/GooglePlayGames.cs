// Stand-in for Google Play Games, a sign-in and game service: signing in always succeeds, and the
// scores and achievements of the signed-in player are kept while the program runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        readonly HashSet<string> unlocked = new HashSet<string>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser { get; } = new LocalUser();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // Keeps the best score of each leaderboard while signed in.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool signedIn = localUser.authenticated;
            if (signedIn && !(scores.TryGetValue(board, out long best) && best >= score)) scores[board] = score;
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var s in scores) Console.WriteLine($"play games: leaderboard {s.Key} best {s.Value}");
        }

        public void ShowAchievementsUI()
        {
            foreach (string id in unlocked) Console.WriteLine($"play games: achievement {id} unlocked");
            foreach (var s in steps) Console.WriteLine($"play games: achievement {s.Key} {s.Value} steps");
        }

        public void UnlockAchievement(string id)
        {
            if (localUser.authenticated) unlocked.Add(id);
        }

        /// <summary>
        /// Steps only add up in this stub, with no total, so no increment unlocks the achievement,
        /// unlike Play Games, where reaching the achievement's step count unlocks it.
        /// </summary>
        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            bool signedIn = localUser.authenticated;
            if (signedIn) this.steps[id] = this.steps.GetValueOrDefault(id) + steps;
            callback(signedIn);
        }
    }
}
