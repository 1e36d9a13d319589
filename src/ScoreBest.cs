/*
 * Holds the saved best score: Awake loads it and checks it once. ScoreBestCheck saves and reports
 * a new record, refreshes the HIGHSCORE label and, when the round matched or beat the best,
 * switches RateShare to share.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreBest : MonoBehaviour
{
    public GooglePlayServices GooglePlayServices;
    public Score Score;
    public RateShare RateShare;

    public int pointBest;

    void Awake()
    {
        pointBest = PlayerPrefs.GetInt("ScoreBest"); 
        ScoreBestCheck();
    }

    public void ScoreBestCheck() 
    {
        if (Score.point > pointBest) 
        {
            PlayerPrefs.SetInt("ScoreBest", Score.point);
            pointBest = PlayerPrefs.GetInt("ScoreBest");

            GooglePlayServices.ScoreBestTooLeaderboard();
        }

        GetComponent<Text>().text = "HIGHSCORE " + pointBest;

        if (Score.point >= pointBest)
        {
            RateShare.ShareOnly();
        }
    }
}
