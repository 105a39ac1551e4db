// Stand-in for Google Play Games sign-in and leaderboards, and Unity's Social API that it serves: no
// network; signing in always succeeds, scores are kept in memory and the leaderboards print.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active is null here until PlayGamesPlatform.Activate, so Social calls made before it
        /// throw NullReferenceException; in Unity it defaults to a built-in local platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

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
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, List<long>> leaderboards = new Dictionary<string, List<long>>();
        bool signedIn;

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public ILocalUser localUser => this;

        public static void Activate() => Social.Active = Instance;
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public bool IsAuthenticated() => signedIn;
        public void SignOut() => signedIn = false;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!leaderboards.ContainsKey(board))
                leaderboards[board] = new List<long>();
            leaderboards[board].Add(score);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards");
            foreach (var board in leaderboards)
                Console.WriteLine($"Leaderboard {board.Key}: {string.Join(", ", board.Value)}");
        }
    }
}
