// Stand-in for the Play Games leaderboard service (GooglePlayGames): sign-in succeeds for a local
// player, the highest score of each leaderboard and each achievement's progress are kept in
// memory, and showing a board prints what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public ILocalUser localUser { get; } = new LocalPlayer();

        public static void Activate() => Social.Active = new PlayGamesPlatform();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(true);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            progress[achievementID] = value;
            callback(true);
        }

        public void ShowLeaderboardUI(string board) => Console.WriteLine("leaderboard " + board + ": " + scores.GetValueOrDefault(board));

        public void ShowAchievementsUI() => Console.WriteLine("achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value)));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LocalPlayer : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
