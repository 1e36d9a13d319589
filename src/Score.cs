/*
 * Keeps the round's points and the score label. ScorePlus adds the pending i set by Ball, clears
 * it, raises Wall.k by 0.01 and frees the Wall's rotation at exactly 50 points. ScoreString
 * toggles the LASTSCORE prefix on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Wall Wall;
    public int point;
    public int i;

    Text text;
    public string LastScore = "LASTSCORE ";

    void Awake()
    {
        text = GetComponent<Text>();
        point = 0;
    }

    public void ScorePlus()
    {
        point = point + i;
        text.text = LastScore + point;
        i = 0;

        Wall.k += 0.01f;
        if (point == 50)
        {
            Wall.GetComponent<Rigidbody2D>().freezeRotation = false;
        }
    }

    public void ScoreString()
    {
        if (LastScore == string.Empty)
        {
            LastScore = "LASTSCORE ";
            text.text = LastScore + point;
        }
        else
        {
            LastScore = string.Empty;
            text.text = LastScore + point;
        }
    }
}
