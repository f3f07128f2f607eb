/*
 * Wraps Unity's Social API for Game Center sign-in, score reporting and showing the leaderboard.
 * Each public call does nothing unless running as an iPhone player, and outcomes are only logged.
 */
using UnityEngine;
using System;

public class GameCenter
{
    static Action<bool> OnSucceedCallback;
    static Action<bool> OnFailedCallback;

    public static void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("Authentication successed");
                }
                else
                {
                    Debug.Log("Authentication failed");
                }
            });
        }
    }

    public static void ReportScore(int score)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Reads BuildSetting.Instance, so on iOS a BuildSetting must have woken before any
            // score is reported.
            var leadID = BuildSetting.Instance.LeaderboardID;
            Debug.Log("Reported score: " + score + " to GameCenter Leaderboard ID: " + leadID);
            Social.ReportScore(score, leadID, success =>
            {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    public static void ShowLeaderboard()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("Show LeaderboardUI");
            Social.ShowLeaderboardUI();
        }
    }
}
