/*
 * Shares a texture through Android's share sheet: it encodes it to PNG, saves it under the app's
 * persistent data folder, and sends an ACTION_SEND intent carrying the file plus fixed caption and
 * subject. In the editor only the file is written.
 */
using UnityEngine;
using System;
using System.IO;

public class ShareImage : MonoBehaviour

{

    public static ShareImage Instance;
    bool isProcessing = false;
    Texture2D texToShare;
    int scoreToShare;
    string shareText = "Check out my #RogueNinja Highscore!";
    string gameLink = "Download the game at http://get.rogueninja.example/RogueNinja";
    string subject = "Rogue Ninja";
    string imageName = "your image name";

    void Awake()
    {
        Instance = this;
    }


    public void shareImage(Texture2D t, int score)
    {
        scoreToShare = score;
        texToShare = t;

        // A share already under way isn't restarted, but the new texture and score are still
        // stored.
        if (!isProcessing)
        {
            ShareScreenshotAndroid();
        }
    }

	void ShareScreenshotAndroid()
    {
        isProcessing = true;

        // Variables
        byte[] imageBytes = texToShare.EncodeToPNG();   // encode from Texture2D to PNG
        // The file name is the local time to the second, so two shares within the same second
        // write the same file.
        string path = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        Debug.Log(path);
        System.IO.File.WriteAllBytes(path, imageBytes); // write to file (.png image)

        if (!Application.isEditor)
        {

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass uriClass = new AndroidJavaClass("androidx.core.content.FileProvider");
            // The authority is the package name plus ".fileprovider" and must match a FileProvider
            // declared in the app manifest, or getUriForFile throws.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, currentActivity.Call<string>("getPackageName") + ".fileprovider", new AndroidJavaObject("java.io.File", path));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            // Lets the receiving app read the content URI without needing storage permission of
            // its own.
            intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + gameLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            currentActivity.Call("startActivity", intentObject);
        }

        // Reset right after startActivity returns, since the whole share runs synchronously in
        // this call.
        isProcessing = false;
    }
}
