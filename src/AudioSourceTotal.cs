/*
 * Plays button and ball sounds through one AudioSource, only while On is set, cycling through the
 * ball clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSourceTotal : MonoBehaviour
{
    public int i;
    public bool On;
    public AudioSource AudioSource;
    public AudioClip audioButton;
    public AudioClip[] ballAudio;

    public void AudioButton()
    {
        if (On)
        {
            AudioSource.PlayOneShot(audioButton, 0.2f);
        }
    }

    public void BallAudio()
    {
        if (On)
        {
            // Wraps the index so ball clips play in the order 0, 1, 2, 0, and so on.
            if (i == 3)
                i = 0;
            AudioSource.PlayOneShot(ballAudio[i], 0.6f);
            i++;
        }
    }

}
