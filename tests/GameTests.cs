/*
 * Drives the game through the Scene host and checks what the scripts leave behind: labels,
 * sprites, velocities, ring flags, stored PlayerPrefs, and the lines printed for sounds, ads,
 * Android calls and Play Games calls. Each test starts from frame 0 of a fresh scene, so frame
 * counts are absolute. The ball turns dynamic at frame 15 and sign-in happens at frame 25, which
 * is why many tests first run 15 or 24 frames. The helpers bundle the common input sequences:
 * arming the tap zone, a tap below the ball, an armed wall hit, and a whole round ending in two
 * board hits.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, then the rules they rest on. The engine stand-in's state is shared, so all run
/// in one collection, each on a new scene with PlayerPrefs cleared.
/// </summary>
[Collection("Scene")]
public class GameTests : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    Scene scene;

    public GameTests()
    {
        // The prefs file lives in the working directory and survives between tests, so it is
        // removed before the scene reads it. The console is redirected before the scene is built,
        // so nothing printed from then on is missed.
        PlayerPrefs.DeleteAll();
        Console.SetOut(printed);
        scene = new Scene();
    }

    /// <summary>
    /// Restores the real console; the prefs file is left for the next constructor to delete.
    /// </summary>
    public void Dispose() => Console.SetOut(console);

    Ball Ball => scene.Ball;
    Rigidbody2D Body => Ball.GetComponent<Rigidbody2D>();
    string ScoreLabel => scene.Score.GetComponent<Text>().text;
    string Printed => printed.ToString();

    // The ball at its start (0, -1); the touch at world (0, -2), 1 below it.
    void TapBelow()
    {
        scene.Stay();
        // Stay first puts the ball in the tap zone, without which a tap gives no push (job 2). The
        // world y comes from (384 / 1280 - 0.5) × 10 = -2, and x from 360 at mid-screen, 0.
        scene.Tap(360, 384);
    }

    void ArmedWallHit()
    {
        scene.Stay();
        // Each wall hit gets its own Stay, because in job 4 a second hit without one adds no
        // point.
        scene.Hit(scene.Wall.gameObject, new Vector2(0, 4));
    }

    void Round(int points)
    {
        TapBelow();
        for (int n = 0; n < points; n++)
        {
            ArmedWallHit();
            scene.Frames(1);
        }
        // Two board hits end the round. The ball dies on the next frame and is live again 15
        // frames later, so 16 frames bring it back (job 5).
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Frames(16);
    }

    // A new run from the stored best and deaths, signed in; then the achievements button.
    string AchievementsShown(int best, int deaths)
    {
        PlayerPrefs.SetInt("ScoreBest", best);
        PlayerPrefs.SetInt("deadCollect", deaths);
        // A new scene, so the stored values are read at its start; 25 frames reach the sign-in
        // frame.
        scene = new Scene();
        scene.Frames(25);
        scene.GooglePlayServices.AchievementCheck();
        scene.GooglePlayServices.AchievementShow();
        // Printed holds everything since the constructor, so only the newest achievements line
        // counts.
        return Printed.Split('\n').Last(l => l.StartsWith("achievements:"));
    }

    // Job 1
    [Fact]
    public void BallGrowsInThenTurnsDynamic()
    {
        scene.Frames(1);
        Assert.Equal(0f, Ball.transform.localScale.x);
        scene.Frames(4);
        // A scale of 0.28 after five frames, with the first frame at 0, fits a growth of 0.07 a
        // frame.
        Assert.Equal(0.28f, Ball.transform.localScale.x, 3);
        scene.Frames(9);
        Assert.True(Body.isKinematic);
        Assert.False(Ball.TrailRenderer.enabled);
        scene.Frames(1);
        // Frame 15 is the first with a dynamic body and a visible trail.
        Assert.False(Body.isKinematic);
        Assert.True(Ball.TrailRenderer.enabled);
    }

    // Job 2
    [Fact]
    public void TapInZonePushesBallAwayAndPlacesRings()
    {
        scene.Frames(15);
        TapBelow();
        // 7.5 upward matches a push of 500 at distance 1 under the falloff checked in the force
        // test: 500 × (1 - 1/4) × 0.02.
        Assert.Equal(7.5f, Body.velocity.y, 3);
        Assert.Equal(0f, Body.velocity.x, 3);
        Assert.Equal("", scene.Score.LastScore);
        Assert.True(Ball.ExplosionEffect[0].boolEE);
        Assert.Equal(-2f, Ball.RectTransform[0].position.y, 3);

        // The old motion is cancelled: the ball is now nearer the touch, so the push is smaller.
        scene.Tap(360, 384);
        Assert.InRange(Body.velocity.y, 7f, 7.4f);
        Assert.True(Ball.ExplosionEffect[1].boolEE);

        // After 30 more frames the first explosion ring is off and back at zero scale.
        scene.Frames(30);
        Assert.False(Ball.ExplosionEffect[0].boolEE);
        Assert.Equal(0f, Ball.RectTransform[0].localScale.x);

        // Once the ball has left the zone, a tap leaves its velocity unchanged.
        scene.Exit();
        Vector2 before = Body.velocity;
        scene.Tap(360, 900);
        Assert.Equal(before.y, Body.velocity.y);
    }

    // Job 3
    [Fact]
    public void CollisionPlacesRingsAndPlaysBallSoundsInTurn()
    {
        scene.Frames(1);
        scene.Hit(scene.Board, new Vector2(1, 2));
        Assert.True(Ball.ContactEffect[0].boolCE);
        Assert.Equal(1f, Ball.ContactEffect[0].transform.position.x);
        // A second contact in the same frame shows nothing.
        scene.Hit(scene.Board, new Vector2(3, 2));
        Assert.False(Ball.ContactEffect[1].boolCE);
        scene.Frames(1);
        scene.Hit(scene.Board, new Vector2(3, 2));
        Assert.Equal(3f, Ball.ContactEffect[1].transform.position.x);
        // Clips play in turn, Ball1 then Ball2, at volume 0.6; the second contact in the same
        // frame played nothing.
        Assert.Contains("sound: Ball1 0.6\nsound: Ball2 0.6\n", Printed);

        scene.Frames(14);
        Assert.False(Ball.ContactEffect[0].boolCE);
        Assert.Equal(0f, Ball.ContactEffect[0].transform.localScale.x);
    }

    // Job 4
    [Fact]
    public void ArmedWallHitScoresAndSpeedsTheWall()
    {
        scene.Frames(15);
        TapBelow();
        scene.Hit(scene.Wall.gameObject, new Vector2(0, 4));
        Assert.Equal("1", ScoreLabel);
        scene.Hit(scene.Wall.gameObject, new Vector2(0, 4));
        Assert.Equal("1", ScoreLabel);
        // One point sets the wall's step k to 0.02 a frame.
        Assert.Equal(0.02f, scene.Wall.k, 4);

        scene.Frames(10);
        // 10 frames × 0.02 = 0.2 from the start x of 0.
        Assert.Equal(0.2f, scene.Wall.transform.position.x, 3);
        scene.Frames(100);
        // After 110 frames the wall has travelled 2.2: out to 1.5 in 75 frames, where it turns,
        // then 0.7 back to about 0.8. Float error in the sum is why a range is checked.
        Assert.InRange(scene.Wall.transform.position.x, 0.75f, 0.9f);

        // These 48 hits bring the score to 49; rotation stays frozen until the 50th hit.
        for (int n = 1; n < 49; n++)
        {
            ArmedWallHit();
        }
        Assert.True(scene.Wall.GetComponent<Rigidbody2D>().freezeRotation);
        ArmedWallHit();
        Assert.Equal("50", ScoreLabel);
        Assert.False(scene.Wall.GetComponent<Rigidbody2D>().freezeRotation);
    }

    // Job 5
    [Fact]
    public void TwoBoardHitsEndTheRoundAndTheBallRespawns()
    {
        scene.Frames(15);
        TapBelow();
        ArmedWallHit();
        scene.Frames(10);
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Frames(1);
        Assert.True(Ball.live);
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Frames(1);
        // The second board hit ends the round only on the following frame.
        Assert.False(Ball.live);

        scene.Frames(14);
        Assert.False(Ball.live);
        Assert.True(Body.isKinematic);
        scene.Frames(1);
        Assert.True(Ball.live);
        // After 15 frames dead, the ball returns to its start, still kinematic for another 15
        // frames. The last round's score is shown and the death is counted in prefs.
        Assert.Equal(-1f, Ball.transform.position.y);
        Assert.Equal("LASTSCORE 1", ScoreLabel);
        Assert.Equal(1, PlayerPrefs.GetInt("deadCollect"));

        scene.Frames(15);
        Assert.False(Body.isKinematic);
    }

    // Job 6
    [Fact]
    public void BeatingTheBestStoresAndPostsItAndTheNextRunReadsIt()
    {
        // Running 24 frames first means sign-in has happened by the time the round posts its
        // score.
        scene.Frames(24);
        Round(2);
        Assert.Equal("HIGHSCORE 2", scene.ScoreBest.GetComponent<Text>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("ScoreBest"));
        Assert.Same(scene.Share, scene.RateShare.GetComponent<Image>().sprite);
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("best");
        // The platform is cast because Social offers no leaderboard call here; its kept high score
        // is the one the round posted.
        Assert.Contains("leaderboard best: 2", Printed);

        // The new scene reads the best score back from the prefs file.
        scene = new Scene();
        scene.Frames(1);
        Assert.Equal("HIGHSCORE 2", scene.ScoreBest.GetComponent<Text>().text);
    }

    // Job 7
    [Fact]
    public void BackgroundDriftsAfterDeathAndSecondCameraShiftsAtScoreTarget()
    {
        scene.Frames(15);
        Color grey = scene.ColourCamera.backgroundColor;
        TapBelow();
        for (int n = 0; n < 9; n++)
        {
            ArmedWallHit();
            scene.Frames(1);
        }
        // The shift is applied from the frame after the target is reached.
        scene.Frames(1);
        Assert.NotEqual(grey, scene.ColourCamera.backgroundColor);

        Color start = scene.MainCamera.backgroundColor;
        // Moving the ball far to the side ends the round and starts the background drift:
        // colorFactor is 1 three frames later and 0 after 72 more, and from then on the colour
        // holds.
        Ball.transform.position = new Vector3(9, 0, 0);
        scene.Frames(3);
        Assert.Equal(1, scene.Background.colorFactor);
        scene.Frames(72);
        Assert.Equal(0, scene.Background.colorFactor);
        Color drifted = scene.MainCamera.backgroundColor;
        Assert.NotEqual(start, drifted);
        scene.Frames(10);
        Assert.Equal(drifted, scene.MainCamera.backgroundColor);
    }

    // Job 8
    [Fact]
    public void SoundButtonSilencesAndRestoresAndIsStored()
    {
        scene.Frames(1);
        scene.Sound.SoundOnOff();
        Assert.Same(scene.SoundOff, scene.Sound.GetComponent<Image>().sprite);
        // SoundIndex 1 means off, and while sound is off a contact prints no sound.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundIndex"));
        scene.Hit(scene.Board, new Vector2(0, -4));
        Assert.DoesNotContain("sound:", Printed);

        // The next scene reads SoundIndex at its start and shows the off sprite; switching sound
        // on plays the button click at volume 0.2.
        scene = new Scene();
        scene.Frames(1);
        Assert.Same(scene.SoundOff, scene.Sound.GetComponent<Image>().sprite);
        scene.Sound.SoundOnOff();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundIndex"));
        Assert.Contains("sound: Button 0.2", Printed);
        scene.Hit(scene.Board, new Vector2(0, -4));
        Assert.Contains("sound: Ball1", Printed);
    }

    // Job 9
    [Fact]
    public void RateOpensTheStoreAndShareSharesACapturedImage()
    {
        scene.Frames(1);
        Image button = scene.RateShare.GetComponent<Image>();
        // The button may start on either sprite, so the test sets Rate itself.
        Assert.True(button.sprite == scene.Rate || button.sprite == scene.Share);

        button.sprite = scene.Rate;
        scene.RateShare.RateOrShare();
        Assert.Contains("sound: Button 0.2", Printed);
        // The store opens on the sixth frame after the press, and not before.
        scene.Frames(5);
        Assert.DoesNotContain("open:", Printed);
        scene.Frames(1);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=", Printed);

        string image = Path.Combine(Application.persistentDataPath, "Share.png");
        // The file is deleted so the check sees only the file this share writes.
        File.Delete(image);
        scene.RateShare.ShareOnly();
        scene.RateShare.RateOrShare();
        // The capture is written at the end of the next frame. The waiting share routine then
        // finds the file and makes its Android calls, printed under the names the Java bridge
        // builds.
        scene.Frames(8);
        Assert.True(File.Exists(image));
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", Printed);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + image + "))", Printed);
        Assert.Contains("setType(image/png)", Printed);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", Printed);
    }

    // Job 10
    [Fact]
    public void SignInPostsTheStoredBestAndButtonsShowBoards()
    {
        scene.Frames(24);
        // Sign-in has not happened by frame 24 and has happened by frame 25.
        Assert.Null(Social.Active);
        scene.Frames(1);
        Assert.True(Social.localUser.authenticated);

        // A best of 30 reaches the 10 and 25 point tiers, and 50 deaths reach the first games
        // tier.
        Assert.Equal("achievements: points10 100, points25 100, games50 100", AchievementsShown(30, 50));
        scene.GooglePlayServices.LeaderboardShow();
        Assert.Contains("leaderboard best: 30\nleaderboard best: 30\n", Printed);
    }

    // Job 11
    [Fact]
    public void InterstitialIsRequestedAtTheSecondDeathAndShownAtTheFifthEveryFive()
    {
        scene.Frames(1);
        string[] ads = new string[10];
        for (int death = 0; death < 10; death++)
        {
            int before = Printed.Length;
            Round(0);
            // Keeps only the ad lines printed during this round.
            ads[death] = string.Concat(Printed.Substring(before).Split('\n').Where(l => l.StartsWith("ad:")));
        }
        Assert.Equal(new[] { "", "ad: interstitial loaded", "", "", "ad: interstitial shown",
            "", "ad: interstitial loaded", "", "", "ad: interstitial shown" }, ads);
    }

    // Job 12
    [Fact]
    public void FramesStepAtOneFiftyNinthOfASecond()
    {
        scene.Frames(15);
        TapBelow();
        // From here on, a frame lasts 1/59 s, and during the tap's frame the ball moved one such
        // frame at 7.5 upward.
        Assert.Equal(1f / 59, Time.deltaTime);
        Assert.Equal(-1f + 7.5f / 59, Ball.transform.position.y, 4);
    }

    [Fact]
    public void ForceFallsOffLinearlyToNoneAtRadius()
    {
        Rigidbody2D body = new GameObject("Body").AddComponent<Rigidbody2D>();
        // The body is at the origin and the explosion 1 below it, within radius 4: 100 × (1 - 1/4)
        // × 0.02 = 1.5 upward.
        Ball.AddExplosionForce(body, 100, new Vector3(0, -1, 0), 4);
        Assert.Equal(1.5f, body.velocity.y, 4);
        // At distance 4, equal to the radius, and at distance 5, beyond it, the pushes add
        // nothing.
        Ball.AddExplosionForce(body, 100, new Vector3(0, -4, 0), 4);
        Ball.AddExplosionForce(body, 100, new Vector3(5, 0, 0), 4);
        Assert.Equal(1.5f, body.velocity.y, 4);
        Assert.Equal(0f, body.velocity.x);
    }

    [Fact]
    public void ExplosionForce2DPushesItsOwnBallOnlyWhenSet()
    {
        scene.Frames(15);
        // The touch is set directly with no frame run, so only the handler's own push shows.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(360, 384) } };
        scene.ExplosionForce2D.ExplosionTapButton();
        Assert.Equal(0f, Body.velocity.y);
        // Only with expBool set does the handler push the ball and mark startTap.
        scene.ExplosionForce2D.expBool = true;
        scene.ExplosionForce2D.ExplosionTapButton();
        Assert.Equal(7.5f, Body.velocity.y, 3);
        Assert.True(Ball.startTap);
    }

    [Fact]
    public void LeavingTheBoundsEndsTheRoundButBoardHitsBeforeATapDoNot()
    {
        scene.Frames(15);
        // Board hits before any tap leave the ball live.
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Frames(1);
        scene.Hit(scene.Board, new Vector2(0, -4));
        scene.Frames(1);
        Assert.True(Ball.live);

        // A y of -8.5 lies outside the bounds, so the next frame ends the round.
        Ball.transform.position = new Vector3(0, -8.5f, 0);
        scene.Frames(1);
        Assert.False(Ball.live);
    }

    [Fact]
    public void OnlyARoundThatSetsOrTiesTheBestTurnsTheButtonToShare()
    {
        PlayerPrefs.SetInt("ScoreBest", 1);
        scene = new Scene();
        scene.Frames(1);
        // A one-point round ties the stored best of 1 and turns the button to Share.
        Round(1);
        Image button = scene.RateShare.GetComponent<Image>();
        Assert.Same(scene.Share, button.sprite);
        button.sprite = scene.Rate;
        // The next round starts again from 0 points.
        Round(0);
        Assert.Same(scene.Rate, button.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreBest"));
    }

    [Fact]
    public void AchievementTiersAreReportedOnlyWhenReached()
    {
        Assert.Equal("achievements: points10 100, points25 100, points50 100, points100 100, points200 100, games50 100, games500 100, games2500 100",
            AchievementsShown(200, 2500));
        // The new scene's sign-in starts without the first run's reports, so 9 points and 49
        // deaths, below every tier, show an empty list.
        Assert.Equal("achievements: ", AchievementsShown(9, 49));
    }
}
