/*
 * Drifts the camera background color in short bursts, with colorFactor as the state. Ball sets it
 * to 2 when the ball dies. Update then draws random channel steps and moves to 1. While at 1, each
 * frame clamps, steps and applies the channels until WaitSomeSeconds sets 0 after 1 to 1.2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Background : MonoBehaviour
{
    public float r;
    public float g;
    public float b;
    public float rFactor;
    public float gFactor;
    public float bFactor;

    public int colorFactor;
    float time;


    void Awake()
    {
        r = GetComponent<Camera>().backgroundColor.r;
        g = GetComponent<Camera>().backgroundColor.g;
        b = GetComponent<Camera>().backgroundColor.b;
    }

    IEnumerator WaitSomeSeconds()
    {
        time = Random.Range(1, 1.2f);
        yield return new WaitForSeconds(time);
        colorFactor = 0;
    }


    void Update()
    {
        if (colorFactor == 2)
        {

            rFactor = Random.Range(-0.01f, 0.015f);
            gFactor = Random.Range(-0.01f, 0.015f);

            // Blue steps at 1.4 times the larger of the red and green steps; when the two are
            // equal, bFactor keeps its previous value.
            if (rFactor > gFactor) { bFactor = rFactor * 1.4f; }
            else if (gFactor > rFactor) { bFactor = gFactor * 1.4f; }

            colorFactor = 1;
        }
        else if (colorFactor == 1)
        {
            r = Mathf.Clamp(r, 0.05f, 0.13f);
            g = Mathf.Clamp(g, 0.00f, 0.13f);
            b = Mathf.Clamp(b, 0.05f, 0.13f);

            r += rFactor;
            g += gFactor;
            b += bFactor;

            GetComponent<Camera>().backgroundColor = new Color(r, g, b, GetComponent<Camera>().backgroundColor.a);
            StartCoroutine("WaitSomeSeconds");
        }
    }
}
