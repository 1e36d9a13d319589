/*
 * Plays a hit flash while boolCE is set: it fades and grows the sprite, then at scale 0.5 (about
 * 0.22 s from zero) stops and resets color and size for the next use.
 */
using UnityEngine;

public class ContactEffect : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;
    public SpriteRenderer[] ContactEffectSR;

    public bool boolCE;

    void Update()
    {
        if (boolCE)
        {
            SpriteRenderer.color -= new Color(0, 0, 0, 2.2f) * Time.deltaTime;
            transform.localScale += new Vector3(2.25f, 2.25f, 0) * Time.deltaTime;

            if (transform.localScale.x >= 0.5f)
            {
                boolCE = false;
                SpriteRenderer.color = new Color(1, 1, 1, 0.85f);
                transform.localScale = new Vector3(0f, 0f, 1f);
            }
        }
    }
}
