// Stand-in for the Unity engine: the social platform (Game Center sign-in and leaderboards); sign-in always succeeds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public sealed class LocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        /// <summary>Board id to the scores reported to it, in order.</summary>
        public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.TryGetValue(board, out List<long> scores))
            {
                scores = new List<long>();
                Scores[board] = scores;
            }
            scores.Add(score);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, List<long>> board in Scores)
            {
                Debug.Log($"Leaderboard {board.Key}: {string.Join(", ", board.Value)}");
            }
        }
    }
}
