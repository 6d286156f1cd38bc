/*
 * Sends integer scores to the platform's social leaderboard, signing in the local user first when
 * needed. Both public calls route through the login helper, which runs the report (and, for the
 * display call, the leaderboard UI) only once the user is authenticated.
 */
using UnityEngine;
using System;

public static class GameCenterHelper
{
    public static void SendGameCenterScore(int score)
    {
        GameCenterLogin(() =>
        {
            ReportScore(score);
        });
    }

    public static bool LeaderboardVisible
    {
        get
        {
            return false;
        }
    }

    public static void DisplayLeaderboard(int score)
    {
        GameCenterLogin(() =>
        {
            ReportScore(score);
        Social.ShowLeaderboardUI();
        });
    }

    static void GameCenterLogin(Action callback)
    {
        if (Social.localUser.authenticated)
        {
            if (callback != null)
                callback();
        }
        else
        {
            // A failed sign-in skips the callback, so the score is silently dropped.
            Social.localUser.Authenticate((success) =>
            {
                if (success && callback != null)
                    callback();
            });
        }
    }

    static void ReportScore(int score)
    {
        Social.ReportScore(score, "com.dallavo.casualrollersplat2.leaderboard1", null);
    }
}
