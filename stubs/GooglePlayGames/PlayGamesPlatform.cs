// Stand-in for the Play Games plug-in, a sign-in and leaderboard service that can't be had here:
// its local user signs in at once, with no account and no network, and stays signed in; reported
// scores are kept by leaderboard id, and the leaderboard "UI" prints them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> score in scores)
                Debug.Log("Leaderboard " + score.Key + ": " + score.Value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (PlayGamesPlatform.DebugLogEnabled)
                Debug.Log("Play Games: signed in");
            callback(true);
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    // The Play Services result status; nothing calls a member of it.
    public class Status
    {
    }
}
