/*
 * Initializes the OneSignal SDK and turns push payloads into PlayerPrefs entries for other code to
 * read. The handlers look for known keys in the payload's additional data and store the first one
 * that matches under "PushKey". Some branches also store extra fields such as image or download
 * URLs, or the message body and title. A received notification is recorded only while the app is
 * in focus, while an opened one is always checked. PlayerPrefs keys a notification doesn't write
 * keep whatever an earlier notification stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OneSignalInitializer : MonoBehaviour
{
    /// <summary>
    /// Both IDs are set in the Inspector and read once, in Start.
    /// </summary>
    public string OneSignalAppID = "YOUR_ONESIGNAL_APP_ID";

    [Tooltip("Only needed if you are targeting Android. " +
             "Project # from Google Developers Console.")]
    public string GCMNumber = "YOUR_GCM_SENDER_ID";

    // Use this for initialization
    void Start()
    {
        // Both handlers are attached to the builder before EndInit completes the setup.
        OneSignal.StartInit(OneSignalAppID, GCMNumber)
                  .HandleNotificationOpened(HandleNotificationOpened)
                  .HandleNotificationReceived(HandleNotificationReceived)
                  .EndInit();
    }

    /// <summary>
    /// Handles a notification as it arrives, recording only the interstitial and in-app kinds.
    /// </summary>
    static void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        Dictionary<string, object> additionalData = payload.additionalData;

        // A notification that arrives while the app is out of focus stores nothing here.
        if (notification.isAppInFocus)
        {
            if (additionalData != null)
            {
                // interstitial_type wins over inapp_type when both are present. Each optional
                // field is cast to string, so a non-string value throws InvalidCastException and
                // the fields after it are not stored.
                if (additionalData.ContainsKey("interstitial_type"))
                {
                    PlayerPrefs.SetString("PushKey", "interstitial_type");
                    if (additionalData.ContainsKey("image_url"))
                    {
                        PlayerPrefs.SetString("image_url", (string)additionalData["image_url"]);
                    }
                    if (additionalData.ContainsKey("download_url"))
                    {
                        PlayerPrefs.SetString("download_url", (string)additionalData["download_url"]);
                    }
                    if (additionalData.ContainsKey("extra_text"))
                    {
                        PlayerPrefs.SetString("extra_text", (string)additionalData["extra_text"]);
                    }
                }
                else if (additionalData.ContainsKey("inapp_type"))
                {
                    PlayerPrefs.SetString("PushKey", "inapp_type");
                    if (additionalData.ContainsKey("id"))
                    {
                        PlayerPrefs.SetString("id", (string)additionalData["id"]);
                    }
                }
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Checks the keys in a fixed order and stores only the first match as PushKey. For example, a
    /// payload holding both "play" and "wallet" stores just "play". A payload with none of these
    /// keys, or with no additional data, leaves PlayerPrefs untouched.
    /// </summary>
    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

        OSNotificationPayload payload = result.notification.payload;
        Dictionary<string, object> additionalData = payload.additionalData;
        // Body and title are stored only by the display, download, wallet_body and free_coins
        // branches.
        string message = payload.body;
        string headings = payload.title;

        if (additionalData != null)
        {
            if (additionalData.ContainsKey("earnpoints"))
            {
                PlayerPrefs.SetString("PushKey", "earnpoints");
            }
            else if (additionalData.ContainsKey("play"))
            {
                PlayerPrefs.SetString("PushKey", "play");
            }
            else if (additionalData.ContainsKey("wallet"))
            {
                PlayerPrefs.SetString("PushKey", "wallet");
            }
            else if (additionalData.ContainsKey("leaderboard"))
            {
                PlayerPrefs.SetString("PushKey", "leaderboard");
            }
            else if (additionalData.ContainsKey("earncash"))
            {
                PlayerPrefs.SetString("PushKey", "earncash");
            }
            else if (additionalData.ContainsKey("contest"))
            {
                PlayerPrefs.SetString("PushKey", "contest");
            }
            else if (additionalData.ContainsKey("dailypass"))
            {
                PlayerPrefs.SetString("PushKey", "dailypass");
            }
            else if (additionalData.ContainsKey("disable_ads"))
            {
                PlayerPrefs.SetString("PushKey", "disable_ads");
            }
            else if (additionalData.ContainsKey("install_app"))
            {
                PlayerPrefs.SetString("PushKey", "install_app");
            }
            else if (additionalData.ContainsKey("display_notification"))
            {
                // These branches also save the notification's visible text and title, so the
                // screen that acts on PushKey can show them.
                PlayerPrefs.SetString("PushKey", "display_notification");
                PlayerPrefs.SetString("PushOneText", message);
                PlayerPrefs.SetString("PushOneTitle", headings);

            }
            else if (additionalData.ContainsKey("download_notification"))
            {
                PlayerPrefs.SetString("PushOneText", message);
                PlayerPrefs.SetString("PushKey", "download_notification");
                PlayerPrefs.SetString("PushOneTitle", headings);
                // extra_message and title_message are optional; when either is absent, a value
                // stored by an earlier notification stays.
                if (additionalData.ContainsKey("extra_message"))
                {
                    PlayerPrefs.SetString("extra_message", (string)additionalData["extra_message"]);
                }
                if (additionalData.ContainsKey("title_message"))
                {
                    PlayerPrefs.SetString("title_message", (string)additionalData["title_message"]);
                }

            }
            else if (additionalData.ContainsKey("interstitial_type"))
            {
                PlayerPrefs.SetString("PushKey", "interstitial_type");
                if (additionalData.ContainsKey("image_url"))
                {
                    PlayerPrefs.SetString("image_url", (string)additionalData["image_url"]);
                }
                if (additionalData.ContainsKey("download_url"))
                {
                    PlayerPrefs.SetString("download_url", (string)additionalData["download_url"]);
                }
                if (additionalData.ContainsKey("extra_text"))
                {
                    PlayerPrefs.SetString("extra_text", (string)additionalData["extra_text"]);
                }
            }
            else if (additionalData.ContainsKey("inapp_type"))
            {
                PlayerPrefs.SetString("PushKey", "inapp_type");
                if (additionalData.ContainsKey("id"))
                {
                    PlayerPrefs.SetString("id", (string)additionalData["id"]);
                }
            }
            else if (additionalData.ContainsKey("wallet_body"))
            {
                // wallet_body and free_coins store the same set of fields; button_text is optional
                // in both.
                PlayerPrefs.SetString("PushKey", "wallet_body");
                if (additionalData.ContainsKey("button_text"))
                {
                    PlayerPrefs.SetString("button_text", (string)additionalData["button_text"]);
                }
                PlayerPrefs.SetString("PushOneText", message);
                PlayerPrefs.SetString("PushOneTitle", headings);
            }
            else if (additionalData.ContainsKey("free_coins"))
            {
                PlayerPrefs.SetString("PushKey", "free_coins");
                if (additionalData.ContainsKey("button_text"))
                {
                    PlayerPrefs.SetString("button_text", (string)additionalData["button_text"]);
                }
                PlayerPrefs.SetString("PushOneText", message);
                PlayerPrefs.SetString("PushOneTitle", headings);
            }
        }
    }

    /// <summary>
    /// When isActive is false, this runs the opened handler's chain up to download_notification and
    /// stores the body but no title. When isActive is true, only dailypass and disable_ads act:
    /// dailypass also sets DeviceData.IsAllowPlayerPopUp, and disable_ads sets
    /// WebViewInterface._Instance._disable_ads without writing PushKey.
    /// </summary>
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        if (!isActive)
        {
            if (additionalData != null)
            {
                if (additionalData.ContainsKey("earnpoints"))
                {
                    PlayerPrefs.SetString("PushKey", "earnpoints");
                }
                else if (additionalData.ContainsKey("play"))
                {
                    PlayerPrefs.SetString("PushKey", "play");
                }
                else if (additionalData.ContainsKey("wallet"))
                {
                    PlayerPrefs.SetString("PushKey", "wallet");
                }
                else if (additionalData.ContainsKey("leaderboard"))
                {
                    PlayerPrefs.SetString("PushKey", "leaderboard");
                }
                else if (additionalData.ContainsKey("earncash"))
                {
                    PlayerPrefs.SetString("PushKey", "earncash");
                }
                else if (additionalData.ContainsKey("contest"))
                {
                    PlayerPrefs.SetString("PushKey", "contest");
                }
                else if (additionalData.ContainsKey("dailypass"))
                {
                    PlayerPrefs.SetString("PushKey", "dailypass");
                }
                else if (additionalData.ContainsKey("disable_ads"))
                {
                    PlayerPrefs.SetString("PushKey", "disable_ads");
                }
                else if (additionalData.ContainsKey("install_app"))
                {
                    PlayerPrefs.SetString("PushKey", "install_app");
                }
                else if (additionalData.ContainsKey("display_notification"))
                {
                    PlayerPrefs.SetString("PushKey", "display_notification");
                    PlayerPrefs.SetString("PushOneText", message);

                }
                else if (additionalData.ContainsKey("download_notification"))
                {
                    PlayerPrefs.SetString("PushOneText", message);
                    PlayerPrefs.SetString("PushKey", "download_notification");
                    if (additionalData.ContainsKey("extra_message"))
                    {
                        PlayerPrefs.SetString("extra_message", (string)additionalData["extra_message"]);
                    }
                    if (additionalData.ContainsKey("title_message"))
                    {
                        PlayerPrefs.SetString("title_message", (string)additionalData["title_message"]);
                    }

                }
            }

        }
        else
        {
            if (additionalData != null)
            {
                if (additionalData.ContainsKey("dailypass"))
                {
                    PlayerPrefs.SetString("PushKey", "dailypass");
                    DeviceData.IsAllowPlayerPopUp = true;
                }
                else if (additionalData.ContainsKey("disable_ads"))
                {
                    WebViewInterface._Instance._disable_ads = true;
                }
            }
        }
    }

    /// <summary>
    /// A timeScale of 0 makes Time.deltaTime zero, which stops time-scaled motion while the game is
    /// hidden; Update still runs. A timeScale of 1 restores normal speed.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
