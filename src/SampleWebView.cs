/*
 * Creates a native web view at startup and shows messages from the page in a status text. It loads
 * Url only on iOS, Android and macOS. A Url starting with "http" is loaded directly. Any other
 * value is treated as a path under StreamingAssets, copied to the persistent data folder, and
 * loaded from there as a file URL. Start is a coroutine so it can wait on WWW where
 * StreamingAssets can only be read as a URL.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SampleWebView : MonoBehaviour
{
    public string Url;
    public string SameDomainUrl;
    public GUIText status;
    private WebViewObject webViewObject;

    IEnumerator Start()
    {
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        // Receives strings sent from the page. status must have an Animation component, or
        // GetComponent returns null and Play throws.
        webViewObject.Init((msg) =>
        {
            Debug.Log(string.Format("CallFromJS[{0}]", msg));
            status.text = msg;
            status.GetComponent<Animation>().Play();
        }, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53");

        // Margins are left, top, right and bottom in pixels. On a screen 1920 pixels high the top
        // is 240 and the bottom 274, because integer division drops the remainder of 1920/7.
        webViewObject.SetMargins(5, Screen.height / 8, 5, Screen.height / 7);
        webViewObject.SetVisibility(true);

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                if (Url.StartsWith("http"))
                {
                    webViewObject.LoadURL(Url.Replace(" ", "%20"));
                }
                else
                {
                    // NOTE: we assume Url is a file under subdir of either file://${STREAMING_ASSETS}
                    // or file://${PERSISTENT_DATA} for convenience.
                    var src = Path.Combine(Application.streamingAssetsPath, Url);
                    var dst = Path.Combine(Application.persistentDataPath, Url);
                    var result = string.Empty;
                    // A path containing "://" can't be read through File, so WWW fetches it.
                    // Writing the copy to persistent data gives the page a real file path to load.
                    if (src.Contains("://"))
                    {
                        var www = new WWW(src);
                        yield return www;
                        result = www.text;
                    }
                    else
                    {
                        result = File.ReadAllText(src);
                    }
                    File.WriteAllText(dst, result);
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                }
                // Except on Android, this defines window.Unity.call once the page fires its load
                // event. The call signals the host by briefly adding an iframe whose src is
                // "unity:" followed by the message.
                if (Application.platform != RuntimePlatform.Android)
                {
                    webViewObject.EvaluateJS(
                        @"window.addEventListener('load', function() {" +
                        @"	window.Unity = {" +
                        @"		call:function(msg) {" +
                        @"			var iframe = document.createElement('IFRAME');" +
                        @"			iframe.setAttribute('src', 'unity:' + msg);" +
                        @"			document.documentElement.appendChild(iframe);" +
                        @"			iframe.parentNode.removeChild(iframe);" +
                        @"			iframe = null;" +
                        @"		}" +
                        @"	}" +
                        @"}, false);");
                }
                break;
        }
    }
}
