/*
 * Toggles game sound with an image button and keeps the choice in PlayerPrefs under SoundIndex (0
 * on, 1 off). Start restores the saved state, with 0 also covering a missing key. SoundOnOff reads
 * the current sprite to pick the direction and saves the new index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    public AudioSourceTotal AudioSourceTotal;
    public Sprite SoundOn;
    public Sprite SoundOff;

    int soundIndex;

    void Start()
    {
        soundIndex = PlayerPrefs.GetInt("SoundIndex");

        if (soundIndex == 0)
        {
            GetComponent<Image>().sprite = SoundOn;
            AudioSourceTotal.On = true;
        }
        else if (soundIndex == 1)
        {
            GetComponent<Image>().sprite = SoundOff;
            AudioSourceTotal.On = false;
        }
    }

    public void SoundOnOff()
    {
        if (GetComponent<Image>().sprite == SoundOn)
        {
            GetComponent<Image>().sprite = SoundOff;
            AudioSourceTotal.On = false;
            soundIndex = 1;
            PlayerPrefs.SetInt("SoundIndex", soundIndex);
        }
        else if (GetComponent<Image>().sprite == SoundOff)
        {
            GetComponent<Image>().sprite = SoundOn;
            AudioSourceTotal.On = true;
            soundIndex = 0;
            PlayerPrefs.SetInt("SoundIndex", soundIndex);

            // Plays only after On is set true, so the click is heard when turning sound on and
            // never when turning it off.
            AudioSourceTotal.AudioButton();
        }      
    }
}
