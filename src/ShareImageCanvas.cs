using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Shares a screenshot: the screen is captured to a PNG under persistentDataPath and, once it is
/// written, handed to Android's share sheet.
/// </summary>
public class ShareImageCanvas : MonoBehaviour
{
    public string fileName = "Share.png";

    public void ShareButton()
    {
        StartCoroutine("ShareScreenshot");
    }

    IEnumerator ShareScreenshot()
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.Delete(path);
        // The screenshot is written at the end of the frame, under persistentDataPath.
        ScreenCapture.CaptureScreenshot(fileName);
        while (!File.Exists(path))
        {
            yield return null;
        }

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intent);
    }
}
