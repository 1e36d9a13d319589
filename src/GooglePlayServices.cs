/*
 * Connects to Google Play Games and reports to it. After a 0.4 s delay it activates the platform
 * and signs in, posting the stored best score on success. Leaderboard and achievement reports each
 * check authentication first and do nothing when signed out. AchievementCheck unlocks points
 * achievements by best score and games achievements by total deaths, passing the index through the
 * fields i and u to the unlock methods.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayServices : MonoBehaviour
{
    public Ball Ball;

    public ScoreBest ScoreBest;
    public AudioSourceTotal AudioSourceTotal;
    public string leaderboard = "YOUR_LEADERBOARD_ID";
    public string[] pointsAchievement;
    public string[] gamesAchievement;
    public int i;
    int u;

    IEnumerator WaitSomeSeconds()
    {
        yield return new WaitForSeconds(0.4f);
        // Activating the Play Games platform before Authenticate routes the Social calls to it.
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                ScoreBestTooLeaderboard();
                Debug.Log("You've successfully logged in");
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });
    }

    void Start()
    {
        StartCoroutine("WaitSomeSeconds");
    }

    public void AchievementCheck()
    {
        // Thresholds nest, so every lower tier is reported again too; e.g. a best of 60 reports
        // indices 0, 1 and 2. pointsAchievement needs at least five entries for a best of 200.
        if (ScoreBest.pointBest >= 10)
        {
            i = 0;
            AchievementPointsGet();

            if (ScoreBest.pointBest >= 25)
            {
                i = 1;
                AchievementPointsGet();

                if (ScoreBest.pointBest >= 50)
                {
                    i = 2;
                    AchievementPointsGet();

                    if (ScoreBest.pointBest >= 100)
                    {
                        i = 3;
                        AchievementPointsGet();

                        if (ScoreBest.pointBest >= 200)
                        {
                            i = 4;
                            AchievementPointsGet();
                        }
                    }
                }
            }
        }

        // Games tiers are separate checks at 50, 500 and 2500 total deaths, each re-reporting the
        // lower tiers; gamesAchievement needs three entries.
        if (Ball.deadCollect >= 50)
        {
            u = 0;
            AchievementGamesGet();
        }
        if (Ball.deadCollect >= 500)
        {
            u = 1;
            AchievementGamesGet();
        }
        if (Ball.deadCollect >= 2500)
        {
            u = 2;
            AchievementGamesGet();
        }
    }

    public void ScoreBestTooLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            // Reports the saved best from PlayerPrefs, the same key ScoreBest writes.
            Social.ReportScore(PlayerPrefs.GetInt("ScoreBest"), leaderboard, success =>
            {
                if (success)
                {
                }
            });
        }
    }

    public void LeaderboardShow()
    {
        AudioSourceTotal.AudioButton();

        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        // With the leaderboard already opened, this reports the saved best when signed in and
        // opens the leaderboard again after a successful report.
        if (Social.localUser.authenticated)
        {      
            Social.ReportScore(PlayerPrefs.GetInt("ScoreBest"), leaderboard, success =>
            {
                if (success)
                {
                    ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
                }
                else { }
            });
        }       
    }

    public void AchievementShow()
    {
        Social.ShowAchievementsUI();

        AudioSourceTotal.AudioButton();
    }

    public void AchievementPointsGet()
    {
        if (Social.localUser.authenticated)
        {
            // Progress 100 unlocks the achievement outright.
            Social.ReportProgress(pointsAchievement[i], 100f, success =>
            {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });
        }
    }

    public void AchievementGamesGet()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(gamesAchievement[u], 100, success =>
            {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });
        }
    }
}
