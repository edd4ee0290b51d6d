/*
 * Shares a screenshot or a text through the Android share chooser, started from UI through
 * ShareBtnPress, ShareScreenshot or ShareText. Awake reads the Android API level from the OS
 * string, and that level picks one of two capture coroutines. Below 24 the screen is saved with
 * ScreenCapture and shared as a file URI. Otherwise the pixels are read into a texture, inserted
 * into the media store and shared by that URI. Both coroutines hide the listed UI groups for the
 * captured frame, restore them, open the chooser, then wait for the app to regain focus before
 * clearing isProcessing and raising OnShareFinish.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

public class ShareNative : MonoBehaviour
{
    /// <summary>
    /// Activated while a screenshot share runs, and deactivated in Awake and again when the share
    /// ends.
    /// </summary>
    public GameObject Cuting;

    /// <summary>
    /// Objects whose CanvasGroup alpha is set to 0 for the captured frame and back to 1 afterwards;
    /// null entries and objects without a CanvasGroup are skipped.
    /// </summary>
    public List<GameObject> cutObjects = new List<GameObject>();
    public delegate void ShareFinish();
    /// <summary>
    /// Raised when any share coroutine completes, also in the editor, where no intent is sent.
    /// </summary>
    public ShareFinish OnShareFinish;
    /// <summary>
    /// True for the length of a share coroutine; ShareScreenshot starts nothing while it is set,
    /// but ShareText does not check it.
    /// </summary>
    bool isProcessing = false;

    /// <summary>
    /// Fetches the running Unity activity from UnityPlayer anew on each access; it serves as the
    /// context that starts the chooser and supplies the content resolver.
    /// </summary>
    static AndroidJavaObject currentActivity
    {
        get
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private void Awake()
    {
        if (Cuting != null) Cuting.SetActive(false);

        // The default share text is the store listing address for this app's identifier; the field
        // is static, so every instance sees the value set by the latest Awake.
        default_sharetext = "https://play.google.com/store/apps/details?id=" + Application.identifier;

        string os = SystemInfo.operatingSystem.ToUpper();  //API-31
        // For an OS string containing "API-31", splitting on "API-" leaves the text after the
        // marker as the second part, and its first two characters give 31; with no marker the
        // level stays 0, which selects the pre-24 path.
        string[] apiParts = os.Split(new string[] { "API-" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (apiParts.Length < 2)
        {
            aos_api = 0;
        }
        else
        {
            string apiLevel = apiParts[1].Substring(0,2);
            aos_api = int.Parse(apiLevel);
        }
    }

    public void ShareBtnPress()
    {
        ShareScreenshot();
    }



    /// <summary>
    /// Mirrors OnApplicationFocus; the screenshot coroutines wait on it to know the user has come
    /// back from the chooser.
    /// </summary>
    bool isFocus = false;
    int aos_api = 0;

    public void ShareScreenshot(string text = null) // Share to other app
    {

        // Null, empty or whitespace-only text falls back to the default share text.
        if (text != null && text.Trim().Length > 0)
        {
            sharetext = text;
        }
        else
        {
            sharetext = default_sharetext;
        }

        // A call made while a share is running is ignored, not queued.
        if (!isProcessing)
        {
            if (aos_api < 24)
            {
                StartCoroutine(TakeScreenshotAndroid1());
            }
            else
            {
                StartCoroutine(TakeScreenshotAndroid2());
            }
        }
    }

    static string default_sharetext = "";
    string sharetext = "";
    public void ShareText(string text = null) // Share to other app
    {

        // Only null falls back to the default; an empty string is shared as given.
        if (text != null)
        {
            sharetext = text;
        }
        else
        {
            sharetext = default_sharetext;
        }

        StartCoroutine(IShareText());
    }

    /// <summary>
    /// Sends a plain-text ACTION_SEND intent wrapped in a chooser titled "Share To"; in the editor
    /// it skips straight to finishing.
    /// </summary>
    IEnumerator IShareText()
    {
        isProcessing = true;
 
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), sharetext);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share To");
            currentActivity.Call("startActivity", chooser);
 
            // Keeps isProcessing true for one real-time second after the chooser opens, unaffected
            // by Time.timeScale.
            yield return new WaitForSecondsRealtime(1.0f);
        }

        isProcessing = false;

        if (OnShareFinish != null) OnShareFinish();
    }

    IEnumerator TakeScreenshotAndroid1()
    {
        isProcessing = true;
        // hide
        if (Cuting != null) Cuting.SetActive(true);
        for (int i = 0; i < cutObjects.Count; i++)
        {
            if (cutObjects[i] != null)
            {
                CanvasGroup cg = cutObjects[i].GetComponent<CanvasGroup>();
                if (cg) cg.alpha = 0;
            }
        }
        // Waiting for the end of the frame lets the frame render with the groups at alpha 0 before
        // it is captured.
        yield return new WaitForEndOfFrame();

        // Super-size 2 writes the image at twice the screen resolution; destination is the path
        // the intent then points to through a file URI.
        ScreenCapture.CaptureScreenshot("screenshot.png", 2);
        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");

        // show
        for (int i = 0; i < cutObjects.Count; i++)
        {
            if (cutObjects[i] != null)
            {
                CanvasGroup cg = cutObjects[i].GetComponent<CanvasGroup>();
                if (cg) cg.alpha = 1;
            }
        }
        // Real-time pause before the intent is built, after the UI is visible again.
        yield return new WaitForSecondsRealtime(0.3f);
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("setType", "image/*");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), sharetext);
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share To");
            currentActivity.Call("startActivity", chooser);
            // The one-second pause gives the chooser time to take focus; without it isFocus would
            // likely still be true and the next wait would end at once.
            yield return new WaitForSecondsRealtime(1.0f);
            // Completes only when focus returns, so Cuting stays active and isProcessing stays
            // true until the user comes back from the chooser.
            yield return new WaitUntil(() => isFocus == true);
        }

        if (Cuting != null) Cuting.SetActive(false);

        isProcessing = false;

        if (OnShareFinish != null) OnShareFinish();
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    IEnumerator TakeScreenshotAndroid2()
    {
        isProcessing = true;
        // hide
        if (Cuting != null) Cuting.SetActive(true);
        for (int i = 0; i < cutObjects.Count; i++)
        {
            if (cutObjects[i] != null)
            {
                CanvasGroup cg = cutObjects[i].GetComponent<CanvasGroup>();
                if (cg) cg.alpha = 0;
            }
        }
        yield return new WaitForEndOfFrame();

        // ReadPixels copies the full screen from the current render target into the texture, and
        // Apply uploads it; RGB24 drops alpha, and no mipmaps are made.
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        string destination = Path.Combine(Application.persistentDataPath, "shareAndroid001.png");
        // Overwrites the same file each time, so only the latest capture is kept.
        File.WriteAllBytes(destination, tex.EncodeToPNG());

        // show
        for (int i = 0; i < cutObjects.Count; i++)
        {
            if (cutObjects[i] != null)
            {
                CanvasGroup cg = cutObjects[i].GetComponent<CanvasGroup>();
                if (cg) cg.alpha = 1;
            }
        }
        if (!Application.isEditor)
        {
            // Reads the saved PNG back as a texture, used here only for its name as the media
            // store title and destroyed afterwards.
            WWW www = new WWW("file://" + destination);
            while (!www.isDone)
                yield return null;
            
            var picture = www.texture;
            www.Dispose();
            // The texture is encoded to PNG again and passed through Base64 to Android's decoder
            // (flag 0 is the default), giving a byte array that BitmapFactory turns into a Bitmap.
            var pngBase64 = System.Convert.ToBase64String(tex.EncodeToPNG());
            AndroidJavaObject base64 = new AndroidJavaObject("android.util.Base64");
            var pngBytes = base64.CallStatic<byte[]>("decode", pngBase64, 0);

            AndroidJavaObject bitmapFactory = new AndroidJavaObject("android.graphics.BitmapFactory");
            AndroidJavaObject bitmap = bitmapFactory.CallStatic<AndroidJavaObject>("decodeByteArray", pngBytes, 0, pngBytes.Length);

            AndroidJavaClass compressFormat = new AndroidJavaClass("android.graphics.Bitmap$CompressFormat");
            var jpegFormat = compressFormat.GetStatic<AndroidJavaObject>("JPEG");
            AndroidJavaObject outputStream = new AndroidJavaObject("java.io.ByteArrayOutputStream");
            bitmap.Call<bool>("compress", jpegFormat, 50, outputStream);

            AndroidJavaClass image = new AndroidJavaClass("android.provider.MediaStore$Images$Media");
            // insertImage adds the bitmap to the device media store and returns its URI as a
            // string, which is parsed into the Uri attached as EXTRA_STREAM.
            var path = image.CallStatic<string>("insertImage", currentActivity.Call<AndroidJavaObject>("getContentResolver")
                                   , bitmap, picture.name, string.Empty);
            Destroy(picture);

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", path);

            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            intentObject.Call<AndroidJavaObject>("setType", "image/*");
            intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT" , sharetext);

            AndroidJavaObject createChooser = intentObject.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share to");
            currentActivity.Call("startActivity", createChooser);
            // Same focus handshake as the older path: a pause, then a wait until the app regains
            // focus.
            yield return new WaitForSecondsRealtime(1.0f);
            yield return new WaitUntil(() => isFocus == true);
        }
        // Frees the captured texture on every path, including the editor.
        Destroy(tex);

        if (Cuting != null) Cuting.SetActive(false);

        isProcessing = false;

        if (OnShareFinish != null) OnShareFinish();
    }
}
