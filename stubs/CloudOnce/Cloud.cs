// Stand-in for the CloudOnce plug-in (sign-in, leaderboards and cloud save). No sign-in service is
// reachable here: SignIn refuses unless the host sets acceptSignIn, and the leaderboard is a local
// board of the scores submitted while signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace CloudOnce
{
    public static class Cloud
    {
        public static bool acceptSignIn;
        public static bool IsSignedIn { get; private set; }
        public static string PlayerID { get { return IsSignedIn ? "local_player" : null; } }

        public static void SignIn(bool autoCloudLoad, Action<bool> callback)
        {
            IsSignedIn = acceptSignIn;
            callback?.Invoke(IsSignedIn);
        }

        public static class Storage
        {
            public static int saves;
            public static void Save() { saves++; }
        }

        internal static void Clear()
        {
            acceptSignIn = IsSignedIn = false;
            Storage.saves = 0;
            Leaderboards.HighScores.scores.Clear();
        }
    }

    public class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
    }

    public class Leaderboard
    {
        internal List<Score> scores = new List<Score>();

        public void SubmitScore(long score)
        {
            if (Cloud.IsSignedIn) scores.Add(new Score { userID = Cloud.PlayerID, value = score });
        }

        // Best first, answered on the next frame as the service would.
        public void LoadScores(Action<IScore[]> callback)
        {
            IScore[] loaded = scores.OrderByDescending(s => s.value).ToArray();
            UnityEngine.Engine.answers.Add(() => callback(loaded));
        }
    }

    public static class Leaderboards
    {
        public static readonly Leaderboard HighScores = new Leaderboard();
    }
}
