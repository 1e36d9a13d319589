/*
 * Shifts the camera background color as the score climbs. Each time Score.point equals the next
 * random target, it draws small per-channel steps and applies them every frame for a random 0.5 to
 * 1 s. Channels are clamped to 0..1 before each frame's color is written.
 */
using UnityEngine;
using System.Collections;

public class MainCameraScript : MonoBehaviour
{
    public GameObject TextScore;

    public float r;
    public float g;
    public float b;
    public float rFactor;
    public float gFactor;
    public float bFactor;

    public int colorFactor;
    float time;
    int scoreFactor;

    void Awake()
    {
        // Integer Random.Range excludes its upper bound, so the first target is 5 to 9, and each
        // hit moves it up by 1 to 5.
        scoreFactor = Random.Range(5, 10);
        r = GetComponent<Camera>().backgroundColor.r;
        g = GetComponent<Camera>().backgroundColor.g;
        b = GetComponent<Camera>().backgroundColor.b;
    }

    IEnumerator WaitSomeSeconds()
    {
        time = Random.Range(0.5f, 1);
        yield return new WaitForSeconds(time);
        colorFactor = 0;
    }

    void Update()
    {
        r = Mathf.Clamp(r, 0f, 1f);
        g = Mathf.Clamp(g, 0f, 1f);
        b = Mathf.Clamp(b, 0f, 1f);

        GetComponent<Camera>().backgroundColor = new Color(r, g, b, 255);

        if (TextScore.GetComponent<Score>().point == scoreFactor)
        {
            colorFactor = 1;
            scoreFactor += Random.Range(1, 6);

            rFactor = Random.Range(-0.01f, 0.01f);
            gFactor = Random.Range(-0.01f, 0.01f);
            bFactor = Random.Range(-0.01f, 0.01f);
        }
        if (colorFactor == 1)
        {
            r += rFactor;
            g += gFactor;
            b += bFactor;
            StartCoroutine("WaitSomeSeconds");
        }
    }
}
