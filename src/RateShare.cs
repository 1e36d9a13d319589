/*
 * Makes one button act as either rate or share, chosen by its sprite. Start picks at random,
 * ShareOnly forces share, and a press waits 0.1 s before opening the store page or calling
 * ShareImageCanvas, depending on the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RateShare : MonoBehaviour
{
    public Sprite Rate;
    public Sprite Share;
    public int a;

    public GameObject AudioSourceTotal;

    public void Start()
    {
        // Range(0, 3) yields 0, 1 or 2, so share gets a one-in-three chance.
        a = Random.Range(0, 3);

        if (a == 0)
        {
            GetComponent<Image>().sprite = Share;
        }
        else
        {
            GetComponent<Image>().sprite = Rate;
        }
    }

    public void ShareOnly()
    {
        GetComponent<Image>().sprite = Share;
    }

    public void RateOrShare()
    {
        StartCoroutine("WaitSomeSeconds");
        AudioSourceTotal.GetComponent<AudioSourceTotal>().AudioButton();
    }

    IEnumerator WaitSomeSeconds()
    {
        yield return new WaitForSeconds(0.1f);

        if(GetComponent<Image>().sprite == Rate)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.Landavio.WallPong");
        }
        else if(GetComponent<Image>().sprite == Share)
        {
            GetComponent<ShareImageCanvas>().ShareButton();
        }
    }
}
