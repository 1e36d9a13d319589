/*
 * Plays a tap explosion ring while boolEE is set: it fades the image at 1.5 alpha per second and
 * scales it up. It stops when alpha reaches zero (about 0.31 s from 0.47) and resets for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplosionEffect : MonoBehaviour
{
    public RectTransform RectTransform;
    public Image Image;
    public bool boolEE;

    void Awake()
    {
        Image.color = new Color(1, 1, 1, 0.5f);
    }

    void Update()
    {
        if (boolEE)
        {
            Image.color -= new Color(0, 0, 0, 1.5f) * Time.deltaTime;
            RectTransform.localScale += new Vector3(17f, 17f, 1f) * Time.deltaTime;

            if (Image.color.a <= 0f)
            {
                boolEE = false;
                Image.color = new Color(1, 1, 1, 0.47f);
                RectTransform.localScale = new Vector3(0f, 0f, 1f);
            }
        }
    }
}
