// Stand-in for the game's leaderboard service: keeps the best score reported and prints it.
using System;
using UnityEngine;

public class SocialPlatformManager : MonoBehaviour
{
    public static SocialPlatformManager Instance { get; private set; }

    public int reportedScore;

    void Awake()
    {
        Instance = this;
    }

    public void ScoreReport()
    {
        reportedScore = Math.Max(reportedScore, PlayerInfo.Instance.myData.bestScore);
    }

    public void ShowLeaderBoard()
    {
        Console.WriteLine("Leaderboard: best " + reportedScore);
    }
}
