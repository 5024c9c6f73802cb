/*
 * A pop-up that either shares WebViewInterface._Instance._shareMessage through Android's share
 * chooser or simply closes. Both actions destroy the pop-up's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


public class SharePopUp : MonoBehaviour
{
    public Text _Title;
    public Text _Content;
    // Use this for initialization
    void Start()
    {
    }

    public void OnShare()
    {
        string theSubject = "Jump Ninja";
        string theBody = WebViewInterface._Instance._shareMessage;
        // Builds an ACTION_SEND intent of type text/plain with subject and body extras, wraps it
        // in a chooser titled "Share Via", and starts it from Unity's current activity. These Java
        // bridge calls work only on an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), theSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), theBody);
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject destIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", destIntent);
        // The pop-up is destroyed right after the chooser starts, without waiting for the share to
        // finish.
        Destroy(gameObject);
    }

    public void Ok()
    {
        Destroy(gameObject);
    }
}
