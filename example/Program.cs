/*
 * Runs the game scene as a console loop. Each input line is echoed, split on spaces and sent by
 * its first word to one host call on the Scene. One status line then reports the score labels, the
 * ball's position, scale, life and body mode, both camera colours and the two button sprites.
 * Empty or unknown commands print the usage and skip the status line.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Reads one command a line, runs it on the scene and prints one line of what the screen shows.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    Console.WriteLine("> " + line);
    try
    {
        switch (w.Length == 0 ? "" : w[0])
        {
            case "frames": scene.Frames(int.Parse(w[1])); break;
            case "stay": scene.Stay(); break;
            case "exit": scene.Exit(); break;
            case "tap": scene.Tap(float.Parse(w[1]), float.Parse(w[2])); break;
            // Any other target falls through to the usage line. A bare "hit" throws on w[1] and is
            // printed as an error, followed by the status line.
            case "hit" when w[1] == "Wall" || w[1] == "Board":
                GameObject other = w[1] == "Wall" ? scene.Wall.gameObject : scene.Board;
                // Without X and Y, the contact point is the ball's own current position.
                scene.Hit(other, w.Length > 3 ? new Vector2(float.Parse(w[2]), float.Parse(w[3])) : scene.Ball.transform.position);
                break;
            case "sound": scene.Sound.SoundOnOff(); break;
            case "rate": scene.RateShare.RateOrShare(); break;
            case "leaderboard": scene.GooglePlayServices.LeaderboardShow(); break;
            case "achievements":
                scene.GooglePlayServices.AchievementCheck();
                scene.GooglePlayServices.AchievementShow();
                break;
            default:
                Console.WriteLine("commands: frames N | stay | exit | tap X Y | hit Wall|Board [X Y] | sound | rate | leaderboard | achievements");
                continue;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }

    Ball ball = scene.Ball;
    Console.WriteLine($"score \"{scene.Score.GetComponent<Text>().text}\" best \"{scene.ScoreBest.GetComponent<Text>().text}\""
        + $" | ball {(Vector2)ball.transform.position} scale {ball.transform.localScale.x:0.00} {(ball.live ? "live" : "dying")}"
        + $" {(ball.GetComponent<Rigidbody2D>().isKinematic ? "kinematic" : "dynamic")}"
        + $" | background {scene.MainCamera.backgroundColor} {scene.ColourCamera.backgroundColor}"
        + $" | sound {scene.Sound.GetComponent<Image>().sprite?.name} | button {scene.RateShare.GetComponent<Image>().sprite?.name}");
}
