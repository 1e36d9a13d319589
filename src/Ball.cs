/*
 * Runs the ball's life cycle: it grows in after each respawn, is pushed by tap explosions, and
 * shrinks out once a life ends. A life ends after two board touches since the last tap, or when
 * the ball goes beyond ±8 in x or below -8 in y. The shrink-out then resets position and score,
 * updates the best score, starts a Background color drift and counts deaths for interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Ball : MonoBehaviour
{
    public AdMob AdMob;
    public Score Score;
    public Background Background;
    public AudioSourceTotal AudioSourceTotal;
    public TrailRenderer TrailRenderer;
    public Vector3 contactPoint;
    public ContactEffect[] ContactEffect;
    public GameObject TrailBall;
    public GameObject PlaceExplosionTrue;
    /// <summary>
    /// i and u are ring indexes into ContactEffect and ExplosionEffect; starting at -1 makes the
    /// first use index 0.
    /// </summary>
    public int i = -1;
    public int u = -1;

    public int touchMeter;
    public int deadMeter;
    public int deadCollect;

    float scale = 1f;
    float startWidth;
    float posX;
    float posY;

    public bool live = true;
    public bool startTap;
    public bool ceBool = true;

    public RectTransform[] RectTransform;
    public float Power;
    public float Radius;
    public ExplosionEffect[] ExplosionEffect;
    public bool expBool;

    public ScoreBest ScoreBest;

    Rigidbody2D Rigidbody2D;
    Transform Transform;

    /// <summary>
    /// Re-arms ceBool after a very short pause, so collisions arriving in the next frames don't
    /// spawn more contact effects.
    /// </summary>
    IEnumerator WaitSomeSeconds()
    {
        yield return new WaitForSeconds(0.0001f);
        ceBool = true;
    }

    void Awake()
    {
        Transform = GetComponent<Transform>();
        Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        // Starting at 0 makes the ball grow in on its first frames; posX and posY keep the spawn
        // point for respawn.
        scale = 0f;
        posX = Transform.position.x;
        posY = Transform.position.y;

        deadCollect = PlayerPrefs.GetInt("deadCollect");
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        expBool = false;
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        expBool = true;
        // Score.i is what ScorePlus adds on the next wall hit and then clears, so a wall hit
        // scores only if the ball has been inside the trigger since the last scored hit.
        Score.i = 1;
    }

    void OnCollisionEnter2D(Collision2D coll) 
    {
        if (ceBool)
        {
            foreach (ContactPoint2D hit in coll.contacts)
            {
                ceBool = false;
                StartCoroutine("WaitSomeSeconds");

                i += 1;

                contactPoint = hit.point;

                if (i == 3) { i = 0; }
                ContactEffect[i].boolCE = true;
                ContactEffect[i].transform.position = new Vector3(contactPoint.x, contactPoint.y, 0);

                AudioSourceTotal.BallAudio();
            }
        }

        // Score 1
        if (coll.gameObject.tag == "Wall")
        {
            Score.ScorePlus();
        }

        if (startTap)
        {
            if (coll.gameObject.name == "Board")
            {
                // Board touches count only after the first tap; the second one ends the life in
                // Update.
                touchMeter += 1;
            }
        }
    }

    void Update()
    {
        scale = Mathf.Clamp(scale, 0f, 1f);

        if (live)
        {
            if (scale != 1f)
            {
                TrailRenderer.startWidth = Mathf.Clamp(TrailRenderer.startWidth, 0f, scale / 2);
                TrailRenderer.startWidth += 0.05f;

                transform.localScale = new Vector3(scale, scale, 0);
                // Grows 0.07 per frame, so full size takes about 15 frames, after which physics is
                // switched back on.
                scale += 0.07f;
                scale = Mathf.Clamp(scale, 0f, 1f);

                if (scale >= 1f)
                {
                    TrailRenderer.enabled = true;
                    Rigidbody2D.isKinematic = false;
                }
            }
        }
        else if (!live)
        {        
            // Only starts a color drift when Background is idle, so a drift already in progress is
            // not restarted.
            if (Background.colorFactor == 0) { Background.colorFactor = 2; }

            Rigidbody2D.isKinematic = true;

            scale = Mathf.Clamp(scale, 0f, 1f);
            transform.localScale = new Vector3(scale, scale, 0);
            scale -= 0.07f;

            // Respawn runs once the shrink passes below zero; ScoreBestCheck runs before point is
            // zeroed so it still sees the finished round's points.
            if (scale < 0)
            {
                touchMeter = 0;

                PlaceExplosionTrue.SetActive(false);

                Transform.position = new Vector2(posX, posY); // Начальная позиция
                Score.ScoreString();
                live = true;
                startTap = false;
                ScoreBest.ScoreBestCheck();
                Score.point = 0;

                deadMeter += 1;
                deadCollect += 1;
                PlayerPrefs.SetInt("deadCollect", deadCollect);

                // Death 2 loads an interstitial, and death 5 shows it and restarts the count, so
                // one ad plays every five deaths.
                if (deadMeter == 2)
                {
                    AdMob.RequestInterstitial();
                }
                else if (deadMeter >= 5)
                {
                    deadMeter = 0;
                    AdMob.ShowInterstitial();
                }
            }
        }

        if (touchMeter == 2)
        {
            TrailRenderer.enabled = false;
            expBool = false;
            live = false;
        }
        else if (transform.position.x > 8 || transform.position.x < -8 || transform.position.y < -8)
        {
            live = false;
            expBool = false;
            TrailRenderer.enabled = false;
        }
    }

    public void ExplosionTapButton()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && expBool)
            {
                if (!startTap) { Score.ScoreString(); }

                u += 1;
                if (u == 2) { u = 0; }

                ExplosionEffect[u].boolEE = true;
                Rigidbody2D.isKinematic = true;
                Rigidbody2D.isKinematic = false;
                touchMeter = 0;
                startTap = true;

                Vector3 p = Input.GetTouch(0).position;
                // Depth 10 makes ScreenToWorldPoint return the point 10 units in front of the
                // camera.
                p.z = 10f;
                Vector3 f = Camera.main.ScreenToWorldPoint(p);

                AddExplosionForce(Rigidbody2D, Power * 100, f, Radius);

                RectTransform[u].position = f;
            }
        }
    }

    /// <summary>
    /// Pushes the body away from expPosition with force falling linearly to zero at expRadius; e.g.
    /// radius 4 and distance 1 give 0.75 of expForce, and distance 4 or more gives none.
    /// </summary>
    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
    {
        // calculate direction
        Vector3 dir = body.transform.position - expPosition;
        // calculate distance
        float calc = 1 - (dir.magnitude / expRadius);
        // avoid negative value
        if (calc <= 0) { calc = 0; }

        body.AddForce(dir.normalized * expForce * calc);
    }

}
