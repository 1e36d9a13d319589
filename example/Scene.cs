/*
 * Sets up a fresh game world and feeds it input, for the console program and for the tests. The
 * constructor first empties the engine's shared lists, then creates objects in a fixed order. The
 * engine runs Start and Update in that same order each frame. Later objects are handed references
 * to earlier ones, such as the single audio object shared by Ball, Sound, RateShare and
 * GooglePlayServices. Each input method either runs frames or sends the ball one message, carrying
 * either the tap zone's collider or a one-point collision.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds in code what the game's scene holds, wires every public field as the
/// scene does, and delivers frames, touches and contacts. Blank, named sprites and clips stand for
/// the art.
/// </summary>
public class Scene
{
    public readonly Sprite Rate = new Sprite("Rate"), Share = new Sprite("Share");
    public readonly Sprite SoundOn = new Sprite("SoundOn"), SoundOff = new Sprite("SoundOff");
    public readonly Camera MainCamera, ColourCamera;
    public readonly Background Background;
    public readonly Ball Ball;
    public readonly ExplosionForce2D ExplosionForce2D;
    public readonly Wall Wall;
    public readonly GameObject Board, TapZone;
    public readonly Score Score;
    public readonly ScoreBest ScoreBest;
    public readonly RateShare RateShare;
    public readonly Sound Sound;
    public readonly GooglePlayServices GooglePlayServices;

    public Scene()
    {
        // Without this, building a second scene, as several tests do, would leave the old objects
        // running and the old routines waiting alongside the new ones.
        Engine.Clear();

        MainCamera = Add<Camera>("Main Camera");
        // The tag lets Camera.main find this camera, which ScreenToWorldPoint centres on. The
        // second camera below is untagged, so it is never returned.
        MainCamera.gameObject.tag = "MainCamera";
        MainCamera.transform.position = new Vector3(0, 0, -10);
        MainCamera.backgroundColor = new Color(0.1f, 0.1f, 0.1f, 1);
        Background = MainCamera.gameObject.AddComponent<Background>();
        MainCamera.gameObject.AddComponent<Manager>();

        Text scoreText = Add<Text>("Score");
        scoreText.text = "0";
        Score = scoreText.gameObject.AddComponent<Score>();

        ColourCamera = Add<Camera>("Camera");
        ColourCamera.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 1);
        ColourCamera.gameObject.AddComponent<MainCameraScript>().TextScore = scoreText.gameObject;

        AudioSourceTotal audio = Add<AudioSourceTotal>("AudioSourceTotal");
        audio.AudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.audioButton = new AudioClip("Button");
        audio.ballAudio = new[] { new AudioClip("Ball1"), new AudioClip("Ball2"), new AudioClip("Ball3") };

        Sound = Add<Image>("Sound").gameObject.AddComponent<Sound>();
        Sound.AudioSourceTotal = audio;
        Sound.SoundOn = SoundOn;
        Sound.SoundOff = SoundOff;

        RateShare = Add<Image>("RateShare").gameObject.AddComponent<RateShare>();
        RateShare.gameObject.AddComponent<ShareImageCanvas>();
        RateShare.Rate = Rate;
        RateShare.Share = Share;
        RateShare.AudioSourceTotal = audio.gameObject;

        Wall = Add<Wall>("Wall");
        Wall.gameObject.tag = "Wall";
        Wall.transform.position = new Vector3(0, 4.5f, 0);
        Wall.gameObject.AddComponent<Rigidbody2D>().freezeRotation = true;
        Score.Wall = Wall;

        // The board is a bare object with no script; it only serves as the other side of a Hit.
        Board = new GameObject("Board");
        Board.transform.position = new Vector3(0, -4.5f, 0);
        TapZone = Add<Collider2D>("PlaceExplosion").gameObject;
        TapZone.AddComponent<PlaceExplosionButtonTrue>();

        Ball = Add<Ball>("Ball");
        Ball.transform.position = new Vector3(0, -1, 0);
        // The ball starts kinematic, so the engine does not move it until its own script makes it
        // dynamic.
        Ball.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        Ball.TrailRenderer = Ball.gameObject.AddComponent<TrailRenderer>();
        Ball.TrailRenderer.enabled = false;
        Ball.TrailBall = Ball.gameObject;
        Ball.PlaceExplosionTrue = TapZone;
        Ball.AdMob = Add<AdMob>("AdMob");
        Ball.Score = Score;
        Ball.Background = Background;
        Ball.AudioSourceTotal = audio;
        // Power and Radius are copied into ExplosionForce2D further down, so they must be set
        // first.
        Ball.Power = 5;
        Ball.Radius = 4;

        Ball.ContactEffect = new ContactEffect[3];
        for (int n = 0; n < 3; n++)
        {
            ContactEffect ring = Add<ContactEffect>("ContactEffect" + n);
            ring.transform.localScale = new Vector3(0, 0, 1);
            ring.SpriteRenderer = ring.gameObject.AddComponent<SpriteRenderer>();
            Ball.ContactEffect[n] = ring;
        }

        Ball.ExplosionEffect = new ExplosionEffect[2];
        Ball.RectTransform = new RectTransform[2];
        for (int n = 0; n < 2; n++)
        {
            ExplosionEffect ring = Add<ExplosionEffect>("ExplosionEffect" + n);
            // Adding a RectTransform replaces the object's Transform, so ring.transform,
            // ring.RectTransform and Ball.RectTransform[n] are all one object.
            ring.RectTransform = ring.gameObject.AddComponent<RectTransform>();
            ring.RectTransform.localScale = new Vector3(0, 0, 1);
            ring.Image = ring.gameObject.AddComponent<Image>();
            Ball.ExplosionEffect[n] = ring;
            Ball.RectTransform[n] = ring.RectTransform;
        }

        ExplosionForce2D = Ball.gameObject.AddComponent<ExplosionForce2D>();
        ExplosionForce2D.Power = Ball.Power;
        ExplosionForce2D.Radius = Ball.Radius;
        ExplosionForce2D.ExplosionEffect = Ball.ExplosionEffect[0].gameObject;

        GooglePlayServices = Add<GooglePlayServices>("GooglePlayServices");
        GooglePlayServices.Ball = Ball;
        GooglePlayServices.AudioSourceTotal = audio;
        GooglePlayServices.leaderboard = "best";
        GooglePlayServices.pointsAchievement = new[] { "points10", "points25", "points50", "points100", "points200" };
        GooglePlayServices.gamesAchievement = new[] { "games50", "games500", "games2500" };

        // ScoreBest is made last because it needs Score, RateShare and GooglePlayServices, and it
        // is then handed back to Ball and GooglePlayServices.
        ScoreBest = Add<Text>("ScoreBest").gameObject.AddComponent<ScoreBest>();
        ScoreBest.Score = Score;
        ScoreBest.RateShare = RateShare;
        ScoreBest.GooglePlayServices = GooglePlayServices;
        Ball.ScoreBest = ScoreBest;
        GooglePlayServices.ScoreBest = ScoreBest;
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int n = 0; n < count; n++) { Engine.Step(); }
    }

    /// <summary>
    /// Every component on the ball receives the message with the tap zone's collider; components
    /// without that method ignore it.
    /// </summary>
    public void Stay() => Ball.gameObject.SendMessage("OnTriggerStay2D", TapZone.GetComponent<Collider2D>());

    public void Exit() => Ball.gameObject.SendMessage("OnTriggerExit2D", TapZone.GetComponent<Collider2D>());

    /// <summary>A touch at screen x, y goes to the tap button's handler, then a frame runs.</summary>
    public void Tap(float x, float y)
    {
        // The touch exists only for the handler and the one frame after it. On the 720 × 1280
        // screen, (360, 384) maps to world x 0 and y (384 / 1280 - 0.5) × 10 = -2.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) } };
        Ball.ExplosionTapButton();
        Engine.Step();
        Input.touches = new Touch[0];
    }

    public void Hit(GameObject other, Vector2 point) => Ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other, point));
}
