/*
 * Runs one Unity game scene, which holds a level-based wheel game and the menus, coin screens,
 * daily bonus, deals and push-notification popups around it. Most server work goes through the
 * WebViewInterface._Instance singleton: a method calls it with a callback, and the callback reads
 * the singleton's fields to fill Text, Image and Button state here. Shared state lives in these
 * fields and in PlayerPrefs keys such as PracticeSession, CURRENT_LEVEL, SettingButtonPressed,
 * PushKey and the rate-popup counters, so the order of calls matters. A round runs Start →
 * SetNewGame, then MoveDone once per move, and ends in LevelCleared or in one of the game-over
 * paths, which submit the score and then show the game-over screen. Ads are shown through Appodeal
 * with this object registered as listener, and several ad callbacks credit coins depending on
 * which screen is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Implements the Appodeal banner, interstitial, rewarded and skippable listener interfaces, so
/// each ad event arrives here and is reported to the server through Ads_Shown. Of this class's own
/// state, only the static mainMenuPressed and the PlayerPrefs keys outlive an instance; every other
/// field belongs to the instance.
/// </summary>
public class GameManager : MonoBehaviourHelper, IBannerAdListener, IInterstitialAdListener, IRewardedVideoAdListener, ISkippableVideoAdListener
{
    /// <summary>
    /// Set in the Inspector: in the editor only, Start wipes all PlayerPrefs after its own setup
    /// and then clears this flag. Keys written earlier in that same Start, such as OneTimeOnly and
    /// CURRENT_LEVEL, are erased too.
    /// </summary>
    public bool RESET_PLAYER_PREF;

    /// <summary>
    /// Set false by SetNewGame and true by every game-over path; this class only writes it.
    /// </summary>
    public bool isGameOver;

    public Text levelCenterScreen;
    public Text levelTopScreen;


    public RectTransform wheelParent;
    /// <summary>
    /// Star rating picked in the rate popup, kept in 1..4 by ShowStars; ShowGameOverScreen resets
    /// it to 4 whenever the popup opens, and RateButtonClicked branches on it.
    /// </summary>
    public int RatedStar = 4;
    /// <summary>
    /// Moves left in the current level. SetNewGame starts it at the level number, so level 3 needs
    /// three moves, and MoveDone counts it down to zero.
    /// </summary>
    public int numTotalOfMove;

    public GameObject pleaseWaitScreen;

    public GameObject internetCheckPopUpPlay, internetCheckPopUpGameOver, internetCheckPopUpPlayGameOverLater;

    public GameObject pleaseWait;
    /// <summary>
    /// Start opens the main menu only while this is true, and Update sets it false on any frame
    /// where the main menu is hidden. This class never sets it back to true, and because it is
    /// static the value carries over to later instances.
    /// </summary>
    public static bool mainMenuPressed = true;

    public Text scoreDisplayed;
    public Text rankDisplayed;
    public Text bestSocre;
    public Text thankYouText;

    public Text RevivalPracticeText;
    public GameObject revivalPracticePopUp;

    public GameObject dailyBonusPanel;
    public Button getNowBoosterButton;

    public string inAppKeyid;
    /// <summary>
    /// Levels completed in the round just ended, always the current level minus one when a round
    /// ends; it is sent to GameTermination and Update_Points, and the game-over screen shows it
    /// along with a booster score of twice its value.
    /// </summary>
    public int score;

    /// <summary>
    /// Found lazily on the object named "WebViewInterface" by each analytics call. If that object
    /// is missing the screen name is dropped and the next call searches again.
    /// </summary>
    private AdtixInitializer _Adtix;
    public GameObject RevivalPopUp;
    public GameObject quitPopUp;
    public GameObject ratePopUp;
    public Text RevivalText;
    public Text boosterScore;
    public GameObject CloseTermsButton;
    public Text watchAndEarnTextCopytext;

    public GameObject BanAdsPopUp;
    public GameObject ShowHeaderClose;
    public GameObject MainMenuScreen;
    public GameObject GameOverScreen;

    public Button revival3PopupContinue, watchandEarn3Popup;
    public GameObject spinWheelPanel;
    public GameObject helpPanel;
    public GameObject TimerPanel;
    public Text timerText;
    public GameObject showDisabledTextPopUp;
    public GameObject getCoinsScreen;
    public GameObject insufficientPopup;
    public GameObject watchAndEarnCopyText;
    public GameObject touchAreaButton;
    public Text uptoText;

    private int playerRank;
    public GameObject wheelParent_Timer;
    public GameObject menu_top_Timer;
    public Button dealsButton, dealsButtonGameOver;
    public GameObject[] ratedStar;

    public string oneSignalUserId;

    public GameObject partParent;

    public Text redeemableText;
    public Text nonRedeemableText;

    public GameObject RevivalPopup3Button;
    public GameObject submittingScoreScreen;

    public GameObject slashNormalScore, slashBoosterScore;

    public Text totalCoinsText;


    public Text spinButtonTextAmount;
    public GameObject dailyDeductionPopUp;
    public Button buyNowRevivalButton;
    /// <summary>
    /// Copy of the persisted DailyDeductionCount, the number of real-game starts; the deduction
    /// notice shows only while it is 3 or less.
    /// </summary>
    public int dailyDeductionPopUpCount;

    public Text deductionPopUpText;
    public int watchAndEarnValue;
    public int installAndEarnValue;

    public Text watchAndEarnText;
    public Text installAndEarnText;
    public string watchAndEarnTitle;
    public string installAndEarnTitle;
    public Text watchAndEarnTitleText;
    public Text installAndEarnTitleText;
    public Text payNowText;
    public Text RevivalText3Popup;
    public Text disableAdsTextFromServer;

    /// <summary>
    /// Written by Update when Escape is pressed: the active object tagged "PopUp" and the
    /// "WebViewObject" web view, each possibly null.
    /// </summary>
    GameObject tempPopUp;
    GameObject webViewObject;

    public GameObject[] getCoinsScreen1;
    public GameObject[] getCoinsScreen2;

    public Button nextButton;
    public Button previousButton;
    public Image dot1, dot2;

    public Sprite[] dotImage;

    public Button watchAndEarnButton;
    public GameObject[] settingsButton, settingsButtonGameOver;
    public Sprite[] notificationImage;
    public Button notificationButtonmain, notificationButtonOver;
    public GameObject helpscreen1, helpscreen2;

    /// <summary>
    /// Touch positions for the help-panel swipe in Update; both equal the touch-start point until
    /// the finger lifts, so a swipe is measured only on release.
    /// </summary>
    private Vector2 currentPosition, lastPosition;

    public GameObject questionMarkPopup;
    public GameObject ShowHeaderCloseforInstall;
    public GameObject displayNotification, downloadNotification;
    public Text displayNotificationText;
    public Text downloadNotificationText;
    public Text downloadNotificationTitle;
    public Text displayNotificationTitle;
    public Text titleNotificationDisplayText;
    public Text titleNotificationDownloadText;
    public GameObject walletNotificationPopUp;
    public Text walletNotificationText;
    public Text walletNotificationTitle;
    public Text walletNotificationButtonText;
    public GameObject freeCoinsNotificationPopUp;
    public Text freeCoinsNotificationText;
    public Text freeCoinsNotificationTitle;
    public Text freeCoinsNotificationButtonText;
    public GameObject interstitialNotification;
    public Text interstitialNotificationText;

    public string interstitialImageURL;
    public string interstitialDownloadURL;
    public Image bgInterstitial;

    public GameObject inAppNotification;
    public string inAppImageURL;
    public string inAppProductId;

    public Image bgInApp;
    public Text inAppOfferCoinsText;
    public Text inAppOriginalCoinsText;
    public Text inAppAmountText;
    public Text inAppTimeLeft;
    public string mainBooster;
    public Text mainBooster1;
    public Text mainBooster2;
    public Image boosterInApp1, boosterInApp2, boosterInApp3, boosterInApp4;
    public Image boosterPlay1, boosterPlay2, boosterGameOver;

    public Text buyProduct1Title;
    public Text buyProduct2Title;
    public Text buyProduct3Title;
    public Text buyProduct4Title;

    public Text buyProduct1Coins;
    public Text buyProduct2Coins;
    public Text buyProduct3Coins;
    public Text buyProduct4Coins;

    public Text buyProduct1Value;
    public Text buyProduct2Value;
    public Text buyProduct3Value;
    public Text buyProduct4Value;

    public string buyProduct1Id;
    public string buyProduct2Id;
    public string buyProduct3Id;
    public string buyProduct4Id;

    //booster
    public string buyProduct1booster;
    public string buyProduct2booster;
    public string buyProduct3booster;
    public string buyProduct4booster;

    public Text buyProduct1boosterText;
    public Text buyProduct2boosterText;
    public Text buyProduct3boosterText;
    public Text buyProduct4boosterText;

    public Text claimFlyingText;
    public GameObject FlyingClaimObject;

    public string claimString;

    public Text DailyBonusDay1Text;
    public Text DailyBonusDay2Text;
    public Text DailyBonusDay3Text;
    public Text DailyBonusDay4Text;
    public Text DailyBonusDay5Text;
    public Text DailyBonusDay6Text;
    public Text DailyBonusDay7Text;

    public Text DailyBonusDay1ValueText;
    public Text DailyBonusDay2ValueText;
    public Text DailyBonusDay3ValueText;
    public Text DailyBonusDay4ValueText;
    public Text DailyBonusDay5ValueText;
    public Text DailyBonusDay6ValueText;
    public Text DailyBonusDay7ValueText;

    public Sprite dailyBonusClaimedImageBg;
    public Sprite dailyBonusClaimedTickImage;

    public Image dailyBonusImage1;
    public Image dailyBonusImage2;
    public Image dailyBonusImage3;
    public Image dailyBonusImage4;
    public Image dailyBonusImage5;
    public Image dailyBonusImage6;
    public Image dailyBonusImage7;

    public Image dailyBonusImage1Bg;
    public Image dailyBonusImage2Bg;
    public Image dailyBonusImage3Bg;
    public Image dailyBonusImage4Bg;
    public Image dailyBonusImage5Bg;
    public Image dailyBonusImage6Bg;
    public Image dailyBonusImage7Bg;

    public Image dailyBonusImage1Tick;
    public Image dailyBonusImage2Tick;
    public Image dailyBonusImage3Tick;
    public Image dailyBonusImage4Tick;
    public Image dailyBonusImage5Tick;
    public Image dailyBonusImage6Tick;
    public Image dailyBonusImage7Tick;

    /// <summary>
    /// One flag per bonus day. DailyBonusCheck sets them from the server's current day, and
    /// ClaimButtonClicked claims the first day whose flag is still false.
    /// </summary>
    public bool day1Claimed;
    public bool day2Claimed;
    public bool day3Claimed;
    public bool day4Claimed;
    public bool day5Claimed;
    public bool day6Claimed;
    public bool day7Claimed;

    public Sprite dailyBonusUpcomingImage;
    public Sprite dailyBonusActiveImage;

    public string notificationURL;
    /// <summary>
    /// Set true on every game-over path and false when a real game starts or the game-over screen
    /// appears; this class never reads it.
    /// </summary>
    public bool noIncrement;

    public GameObject selectGameMode;

    // Free Coins
    public GameObject freeCoinScreen;
    public Text friendInviteText;
    public Text appInstallText;
    public Text watchVideoFullText;
    public Text subTextForAppInstall;
    public Text appDownloadText;
    public Text watchVideoText;
    public Text inviteCodeText;
    public Text yourInviteCodeText;

    /// <summary>
    /// Turns on the first pStar star objects and turns off the rest, and stores pStar in RatedStar.
    /// For example pStar = 2 turns on stars 0 and 1 and turns off 2 and 3. ratedStar needs at least
    /// four entries.
    /// </summary>
    public void ShowStars(int pStar)
    {
        for (int i = 1; i <= 4; i++)
        {
            RatedStar = pStar;
            if (i <= pStar)
            {
                ratedStar[i - 1].SetActive(true);
            }
            else
            {
                ratedStar[i - 1].SetActive(false);
            }
        }
    }

    public void LaterButtonClicked()
    {
        ratePopUp.SetActive(false);
    }

    public void RateButtonClicked()
    {
        // Storing RateButtonClicked = 1 keeps ShowGameOverScreen from opening the popup again,
        // until Start's first-run block resets it to 0 on the next launch.
        PlayerPrefs.SetInt("RateButtonClicked", 1);
        PlayerPrefs.Save();

        // Ratings of 1 or 2 stars open a feedback e-mail. Anything higher opens the store page.
        if (RatedStar <= 2)
        {
            string email = "support@mivivel.com";
            string subject = MyEscapeURL("Feedback: Match The Color");
            string body = MyEscapeURL("");
            // Subject and body go through MyEscapeURL, so spaces reach the mail client as %20 and
            // not as '+'.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
            ratePopUp.SetActive(false);
        }
        else if (RatedStar > 2)
        {
            // Any rating of 3 or 4 ends up here; each branch also closes the popup.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.colormatch");
            ratePopUp.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the practice flag before the internet check, so the flag is already on when the round
    /// reloads. Unlike the real-game path, practice does no coin check, no GameInitialize call and
    /// no deduction notice.
    /// </summary>
    public void PracticeButtonClicked()
    {
        selectGameMode.SetActive(false);
        GameOverScreen.SetActive(false);
        MainMenuScreen.SetActive(false);

        SetPracticeSessionValueTrue();
        WebViewInterface._Instance.CheckInternet(InternetResponseForPracticePlayButton);

    }

    public bool GetPracticeSessionValue()
    {
        // True only when the stored value is exactly 1; a missing key reads as 0, so practice is
        // off by default.
        return PlayerPrefs.GetInt("PracticeSession") == 1;
    }

    private void SetPracticeSessionValueFalse()
    {
        PlayerPrefs.SetInt("PracticeSession", 0);
        PlayerPrefs.Save();

    }

    private void SetPracticeSessionValueTrue()
    {
        PlayerPrefs.SetInt("PracticeSession", 1);
        PlayerPrefs.Save();

    }


    /// <summary>
    /// Called back by CheckInternet. The decision rests on the singleton's _IsInternetAvailable
    /// flag, not on pmessage. When online it hides the menus and play widgets and runs the
    /// three-second countdown, which reloads the level.
    /// </summary>
    private void InternetResponseForPracticePlayButton(string pmessage)
    {
        if (!WebViewInterface._Instance._IsInternetAvailable)
        {
            pmessage = "FALSE";
            internetCheckPopUpPlay.SetActive(true);
        }
        else
        {
            MainMenuScreen.SetActive(false);
            GameOverScreen.SetActive(false);
            touchAreaButton.SetActive(false);
            menu_top_Timer.SetActive(false);
            wheelParent_Timer.SetActive(false);
            TimerPanel.SetActive(true);
            StartCoroutine(ShowTimer());
        }
    }

    public void FreeCoinsButtonPressed()
    {
        // Each value is prefixed with "", so a null string from the server shows as empty text
        // instead of failing the assignment.
        freeCoinScreen.SetActive(true);
        yourInviteCodeText.text = "Your invite code is: ";
        inviteCodeText.text = "" + WebViewInterface._Instance.invite_code;
        friendInviteText.text = "" + WebViewInterface._Instance.invite_text;
        appInstallText.text = "" + WebViewInterface._Instance.free_coins_txt_1;
        subTextForAppInstall.text = "" + WebViewInterface._Instance.free_coins_txt_3;
        watchVideoFullText.text = "" + WebViewInterface._Instance.free_coins_txt_2;
    }

    public void FreeCoinsClosed()
    {
        freeCoinScreen.SetActive(false);
    }

    private void Awake()
    {
        // Unless the scene is restarting from a game over, parks the wheel 576 units to the right,
        // where DOMoveLevelIn in SetNewGame starts its slide. Start repeats the same placement.
        Util.CleanMemory();
        if (!Util.RestartFromGameOver())
        {
            float diffx = 576f;
            wheelParent.anchoredPosition = new Vector3(diffx, 0, 0);
        }
    }

    /// <summary>
    /// Shows every object of getCoinsScreen1, hides every object of getCoinsScreen2, swaps the two
    /// dot sprites and shows only the previous button. PreviousButtonClicked is its exact mirror,
    /// so the two pages stay mutually exclusive.
    /// </summary>
    public void NextButtonClicked()
    {
        dot1.sprite = dotImage[1];
        dot2.sprite = dotImage[0];
        for (int i = 0; i < getCoinsScreen1.Length; i++)
        {
            getCoinsScreen1[i].SetActive(true);
        }
        for (int i = 0; i < getCoinsScreen2.Length; i++)
        {
            getCoinsScreen2[i].SetActive(false);
        }
        nextButton.gameObject.SetActive(false);
        previousButton.gameObject.SetActive(true);
    }

    public void PreviousButtonClicked()
    {
        dot1.sprite = dotImage[0];
        dot2.sprite = dotImage[1];
        for (int i = 0; i < getCoinsScreen2.Length; i++)
        {
            getCoinsScreen2[i].SetActive(true);
        }
        for (int i = 0; i < getCoinsScreen1.Length; i++)
        {
            getCoinsScreen1[i].SetActive(false);
        }
        nextButton.gameObject.SetActive(true);
        previousButton.gameObject.SetActive(false);
    }

    private void OnApplicationPause()
    {
        // Asks for fresh points, so that PointsRecieved can redraw the score, best score, rank and
        // coin texts.
        WebViewInterface._Instance.Get_Points(PointsRecieved);
    }

    /// <summary>
    /// Called back by CheckInternet for the real-game play button. When online, a balance below 75
    /// coins opens the insufficient popup (74 is blocked, 75 passes). Otherwise the counter of real
    /// starts is bumped and GameInitialize is requested. The first three starts show the deduction
    /// notice, whose button then starts the countdown; from the fourth start on, the countdown
    /// begins at once.
    /// </summary>
    private void InternetResponseForPlayButton(string pmessage)
    {
        if (!WebViewInterface._Instance._IsInternetAvailable)
        {
            pmessage = "FALSE";
            internetCheckPopUpPlay.SetActive(true);
        }
        else
        {
            pmessage = "TRUE";
            internetCheckPopUpPlay.SetActive(false);
            if (WebViewInterface._Instance.playerCoins < 75)
            {
                // Show Insufficient Popup
                insufficientPopup.SetActive(true);
            }
            else
            {
                MainMenuScreen.SetActive(false);
                GameOverScreen.SetActive(false);

                // The counter is persisted and this class never resets it, so once three real
                // games have started the notice stops appearing for good.
                dailyDeductionPopUpCount = 1 + PlayerPrefs.GetInt("DailyDeductionCount");
                PlayerPrefs.SetInt("DailyDeductionCount", dailyDeductionPopUpCount);
                PlayerPrefs.Save();
                // GameInitializeResponse refreshes the booster badges when the server answers; the
                // countdown below does not wait for it.
                WebViewInterface._Instance.GameInitialize(GameInitializeResponse);
                touchAreaButton.SetActive(false);
                menu_top_Timer.SetActive(false);
                wheelParent_Timer.SetActive(false);

                // Reads back the value just saved; dailyDeductionPopUpCount holds the same number.
                if (PlayerPrefs.GetInt("DailyDeductionCount") <= 3)
                {
                    dailyDeductionPopUp.SetActive(true);
                    deductionPopUpText.text = "" + WebViewInterface._Instance.game_start_txt;
                }
                else
                {
                    TimerPanel.SetActive(true);
                    StartCoroutine(ShowTimer());
                }
            }

        }
    }

    public void RetryInternetForPlayButton()
    {
        // Each Retry method hides its popup and reruns CheckInternet with the same callback, so a
        // second failure reopens the same popup.
        internetCheckPopUpPlay.SetActive(false);
        WebViewInterface._Instance.CheckInternet(InternetResponseForPlayButton);
    }

    public void RetryInternetForGameOver()
    {
        internetCheckPopUpGameOver.SetActive(false);
        WebViewInterface._Instance.CheckInternet(InternetResponseForGameOver);
    }

    public void RetryInternetForGameOverLater()
    {
        internetCheckPopUpPlayGameOverLater.SetActive(false);
        WebViewInterface._Instance.CheckInternet(InternetResponseForGameOverLaterButton);
    }

    //Notification Close and Retain

    public void CloseDisplayNotification()
    {
        // Deleting PushKey and the payload keys stops Start and MainMenuClicked from showing this
        // notification again; the other close handlers below do the same for their own keys.
        displayNotification.SetActive(false);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
    }

    public void CloseDownloadNotification()
    {
        downloadNotification.SetActive(false);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
    }

    public void NotificationDownloadButtonClicked()
    {
        // GetLink opens the link once the server replies. The keys are deleted right after the
        // request, before that reply.
        WebViewInterface._Instance.GetPushLink(GetLink);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
        downloadNotification.SetActive(false);
    }

    public void CloseInterstitialBanner()
    {
        interstitialNotification.SetActive(false);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("image_url");
        PlayerPrefs.DeleteKey("download_url");
        PlayerPrefs.DeleteKey("extra_text");
    }

    public void InterstitialDownloadClicked()
    {

        // Replaces the "#inv" placeholder in the stored download URL with the player's invite code
        // before the URL is opened.
        Application.OpenURL(interstitialDownloadURL.Replace("#inv", WebViewInterface._Instance.invite_code));
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("image_url");
        PlayerPrefs.DeleteKey("download_url");
        PlayerPrefs.DeleteKey("extra_text");
        interstitialNotification.SetActive(false);
    }

    public void WalletNotificationClosed()
    {
        walletNotificationPopUp.SetActive(false);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
        PlayerPrefs.DeleteKey("button_text");
    }

    public void FreeCoinsNotificationClosed()
    {
        freeCoinsNotificationPopUp.SetActive(false);
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
        PlayerPrefs.DeleteKey("button_text");

    }

    public void CloseInAppBanner()
    {
        inAppNotification.SetActive(false);
    }

    public void FreeCoinsNotificationButtonClicked()
    {
        freeCoinsNotificationPopUp.SetActive(false);
        FreeCoinsButtonPressed();
        PlayerPrefs.DeleteKey("PushKey");
        PlayerPrefs.DeleteKey("PushOneTitle");
        PlayerPrefs.DeleteKey("PushOneText");
        PlayerPrefs.DeleteKey("button_text");
    }

    public void InAppBuyClicked()
    {
        // Buys the offer's product id, which GetDealsCallback stored before opening this panel.
        GetComponent<Purchaser>().BuyConsumableByString(inAppProductId);
        inAppNotification.SetActive(false);
    }

    private void GetLink()
    {
        notificationURL = WebViewInterface._Instance._oneSignalLink;
        Application.OpenURL(notificationURL);
    }

    IEnumerator LoadImage()
    {
        // Reads the image URL from PlayerPrefs, not from interstitialImageURL; both hold the same
        // value when the callers start this coroutine.
        var www = new WWW(PlayerPrefs.GetString("image_url"));
        yield return www;
        if (www.texture != null)
        {
            // The sprite covers the whole downloaded texture with a bottom-left pivot; only a
            // texture that loaded hides pleaseWaitScreen.
            Sprite sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), Vector2.zero);
            bgInterstitial.sprite = sprite;
            pleaseWaitScreen.SetActive(false);
        }
        www.Dispose();
    }

    IEnumerator LoadImageInApp()
    {
        var www = new WWW(inAppImageURL);
        yield return www;
        if (www.texture != null)
        {
            Sprite sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), Vector2.zero);
            bgInApp.sprite = sprite;
            pleaseWaitScreen.SetActive(false);
        }
        www.Dispose();
    }


    public void DealsButtonClicked()
    {
        // Uses the offer id that a push notification stored under "id"; if none is stored the
        // request carries an empty id.
        inAppKeyid = PlayerPrefs.GetString("id");
        WebViewInterface._Instance.Get_Deals(GetDealsCallback, inAppKeyid);
    }

    /// <summary>
    /// Called back by Get_Deals. When the server has a deal, both deals buttons are enabled and the
    /// offer panel is filled and opened. For example, currency_text "X" with offer_amount "49"
    /// shows "X.49". With no deal, both buttons are disabled and the push keys are deleted, so
    /// Start and MainMenuClicked stop asking for this offer.
    /// </summary>
    void GetDealsCallback()
    {

        if (WebViewInterface._Instance.showDeals)
        {
            dealsButton.interactable = true;
            dealsButtonGameOver.interactable = true;

            inAppNotification.SetActive(true);
            inAppImageURL = WebViewInterface._Instance._image_url;
            inAppProductId = WebViewInterface._Instance._offer_product_id;
            inAppAmountText.text = "" + WebViewInterface._Instance.currency_text + "." + WebViewInterface._Instance.offer_amount;
            inAppOfferCoinsText.text = "" + WebViewInterface._Instance._off_coins;
            inAppOriginalCoinsText.text = "" + WebViewInterface._Instance._org_coins;
            inAppTimeLeft.text = "" + WebViewInterface._Instance.timer;
            StartCoroutine(LoadImageInApp());
            // StartCoroutine runs LoadImageInApp only up to its download yield, so this line
            // always shows the wait screen before the coroutine can hide it.
            pleaseWaitScreen.SetActive(true);
        }
        else
        {
            dealsButton.interactable = false;
            dealsButtonGameOver.interactable = false;
            PlayerPrefs.DeleteKey("PushKey");
            PlayerPrefs.DeleteKey("extra_text");
            PlayerPrefs.DeleteKey("id");
        }
    }
    void GetOneSignalUserId()
    {
        // OneSignal reports the device ids to IdsAvailable, which sends the user id to the server;
        // the push token is not used.
        OneSignal.IdsAvailable(IdsAvailable);
    }

    void IdSentCallback()
    {

    }

    void IdsAvailable(string userID, string pushToken)
    {
        oneSignalUserId = userID;

        WebViewInterface._Instance.SendOneSignalID(oneSignalUserId, IdSentCallback);
    }


    void Start()
    {
        // Shows the bottom banner only when ads are not disabled and a banner is already loaded;
        // when ads are enabled the banner listener is registered either way, so onBannerShown and
        // the other banner callbacks reach the server.
        if (!WebViewInterface._Instance._disable_ads)
        {
            if (!Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
            {
                Appodeal.setBannerCallbacks(this);
            }

            else
            {
                Appodeal.show(Appodeal.BANNER_BOTTOM);

                Appodeal.setBannerCallbacks(this);
            }

        }
        else
        {


            Appodeal.hide(Appodeal.BANNER);
        }

        // The notification preference defaults to on (1) the first time, so the settings icons and
        // OneSignal subscription start as subscribed.
        if (!PlayerPrefs.HasKey("Notification"))
        {
            PlayerPrefs.SetInt("Notification", 1);
            PlayerPrefs.Save();
        }

        payNowText.text = "Disable Ads for a day with just " + WebViewInterface._Instance._disable_coins + " coins";
        PlayerPrefs.SetInt("FirstTimerFB1", 12);
        PlayerPrefs.Save();

        // On later instances this is skipped once Update has cleared mainMenuPressed, so a reload
        // enters play without the menu.
        if (mainMenuPressed)
        {
            MainMenuScreen.SetActive(true);
        }

        // Runs once per app launch: the OneTimeOnly key is written at the end of the block and
        // deleted in OnApplicationQuit. Reloads within a launch skip it. Because the block resets
        // RatePopUpCount and RateButtonClicked to 0, the rate popup can come back in each new
        // launch.
        if (!PlayerPrefs.HasKey("OneTimeOnly"))
        {
            PlayerPrefs.SetInt("RatePopUpCount", 0);
            PlayerPrefs.SetInt("RateButtonClicked", 0);
            PlayerPrefs.Save();

            WebViewInterface._Instance.Get_Points(PointsRecieved);
            RatedStar = 4;

            GetOneSignalUserId();


            // An empty booster hides both play-screen badges but still shows boosterGameOver;
            // GameInitializeResponse applies the same rule.
            mainBooster = WebViewInterface._Instance.boosterMain;
            if (mainBooster != string.Empty)
            {
                mainBooster1.text = mainBooster;
                mainBooster2.text = mainBooster;
                boosterPlay1.gameObject.SetActive(true);
                boosterPlay2.gameObject.SetActive(true);
                boosterGameOver.gameObject.SetActive(true);
            }
            else
            {
                boosterPlay1.gameObject.SetActive(false);
                boosterPlay2.gameObject.SetActive(false);
                boosterGameOver.gameObject.SetActive(true);
            }


            GoogleAnalyticsV4.instance.StartSession();


            // PushKey selects the popup for a pending notification; the values compared are
            // distinct, so at most one branch runs. Each popup's close handler deletes the keys.
            if (PlayerPrefs.GetString("PushKey") == "display_notification")
            {
                displayNotification.SetActive(true);
                displayNotificationText.text = "" + PlayerPrefs.GetString("PushOneText");
                displayNotificationTitle.text = "" + PlayerPrefs.GetString("PushOneTitle");
            }

            if (PlayerPrefs.GetString("PushKey") == "wallet_body")
            {
                walletNotificationPopUp.SetActive(true);
                walletNotificationText.text = "" + PlayerPrefs.GetString("PushOneText");
                walletNotificationTitle.text = "" + PlayerPrefs.GetString("PushOneTitle");
                walletNotificationButtonText.text = "" + PlayerPrefs.GetString("button_text");
            }

            if (PlayerPrefs.GetString("PushKey") == "free_coins")
            {
                freeCoinsNotificationPopUp.SetActive(true);
                freeCoinsNotificationText.text = "" + PlayerPrefs.GetString("PushOneText");
                freeCoinsNotificationTitle.text = "" + PlayerPrefs.GetString("PushOneTitle");
                freeCoinsNotificationButtonText.text = "" + PlayerPrefs.GetString("button_text");
            }

            if (PlayerPrefs.GetString("PushKey") == "download_notification")
            {
                downloadNotification.SetActive(true);
                downloadNotificationText.text = "" + PlayerPrefs.GetString("PushOneText");
                downloadNotificationTitle.text = "" + PlayerPrefs.GetString("PushOneTitle");
            }

            if (PlayerPrefs.GetString("PushKey") == "interstitial_type")
            {
                interstitialNotification.SetActive(true);
                interstitialNotificationText.text = "" + PlayerPrefs.GetString("extra_text");
                interstitialImageURL = PlayerPrefs.GetString("image_url");
                interstitialDownloadURL = PlayerPrefs.GetString("download_url");
                // The wait screen stays up until LoadImage gets a texture.
                StartCoroutine(LoadImage());
                pleaseWaitScreen.SetActive(true);
            }

            if (PlayerPrefs.GetString("PushKey") == "inapp_type")
            {
                inAppKeyid = PlayerPrefs.GetString("id");
                WebViewInterface._Instance.Get_Deals(GetDealsCallback, inAppKeyid);

            }
            // Each launch restarts the stored current level at 1.
            PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt("OneTimeOnly", 1);
            PlayerPrefs.Save();

            // DailyBonusCheck runs right away and reads the day dictionaries the singleton already
            // holds; it does not wait for the Get_Coins reply.
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
            DailyBonusCheck();
            if (_Adtix == null)
            {
                GameObject adtixInitializer = GameObject.Find("WebViewInterface");

                if (adtixInitializer != null)
                {
                    _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                    _Adtix.SendScreenName("GAME_SCENE");
                }
            }
            else
            {
                _Adtix.SendScreenName("GAME_SCENE");
            }

            GoogleAnalyticsV4.instance.LogScreen("GAME_SCENE");
            if (!WebViewInterface._Instance._disable_ads)
            {
                if (!Appodeal.isLoaded(Appodeal.BANNER_BOTTOM))
                {
                    Appodeal.setBannerCallbacks(this);
                }

                else
                {
                    Appodeal.show(Appodeal.BANNER_BOTTOM);

                    Appodeal.setBannerCallbacks(this);
                }

            }
            else
            {


                Appodeal.hide(Appodeal.BANNER);
            }
        }

        // Runs on every Start, not only on the first run of a launch.
        if (Application.isEditor && RESET_PLAYER_PREF)
        {
            PlayerPrefs.DeleteAll();
        }
        RESET_PLAYER_PREF = false;


        // Same parking as in Awake; it has to stay before SetNewGame, whose slide-in tween starts
        // from 576.
        if (!Util.RestartFromGameOver())
        {
            float diffx = 576f;
            wheelParent.anchoredPosition = new Vector3(diffx, 0, 0);
        }

        SetNewGame();
    }

    /// <summary>
    /// Each BuyProductN button buys the id that GetCoinsCallBack last stored for slot N; the
    /// Purchaser component must sit on this GameObject.
    /// </summary>
    public void BuyProduct1Clicked()
    {
        GetComponent<Purchaser>().BuyConsumableByString(buyProduct1Id);

    }

    public void BuyProduct2Clicked()
    {
        GetComponent<Purchaser>().BuyConsumableByString(buyProduct2Id);

    }

    public void BuyProduct3Clicked()
    {
        GetComponent<Purchaser>().BuyConsumableByString(buyProduct3Id);

    }

    public void BuyProduct4Clicked()
    {
        GetComponent<Purchaser>().BuyConsumableByString(buyProduct4Id);

    }

    /// <summary>
    /// Called back by Get_Coins. Each value in BuyCoinsType selects a block to fill: 7 fills the
    /// four in-app product slots (title, coins, price, id, booster), 1 fills the install offer, and
    /// 6 fills the watch-ad offer; other values are ignored. Double quotes are stripped from server
    /// strings before display.
    /// </summary>
    void GetCoinsCallBack()
    {
        string watchAdCoins = WebViewInterface._Instance.watchAdDic["coins"];


        foreach (var inDataCoins in WebViewInterface._Instance.BuyCoinsType)
        {
            if (inDataCoins == 7)
            {
                buyProduct1Coins.text = "" + WebViewInterface._Instance.inAppDic1["coins"];
                buyProduct1Title.text = "" + WebViewInterface._Instance.inAppDic1["title"].Replace("\"", "");

                // Price text is the currency text, a dot and the amount, the same format as
                // GetDealsCallback.
                buyProduct1Value.text = "" + WebViewInterface._Instance.currency_text + "." + WebViewInterface._Instance.inAppDic1["amount"];
                buyProduct1Id = WebViewInterface._Instance.inAppDic1["product_id"].Replace("\"", "");

                buyProduct1booster = WebViewInterface._Instance.inAppDic1["booster"].Replace("\"", "");

                buyProduct2Coins.text = "" + WebViewInterface._Instance.inAppDic2["coins"];
                buyProduct2Title.text = "" + WebViewInterface._Instance.inAppDic2["title"].Replace("\"", "");

                buyProduct2Value.text = "" + WebViewInterface._Instance.currency_text + "." + WebViewInterface._Instance.inAppDic2["amount"];
                buyProduct2Id = WebViewInterface._Instance.inAppDic2["product_id"].Replace("\"", "");

                buyProduct2booster = WebViewInterface._Instance.inAppDic2["booster"].Replace("\"", "");

                buyProduct3Coins.text = "" + WebViewInterface._Instance.inAppDic3["coins"];
                buyProduct3Title.text = "" + WebViewInterface._Instance.inAppDic3["title"].Replace("\"", "");

                buyProduct3Value.text = "" + WebViewInterface._Instance.currency_text + "." + WebViewInterface._Instance.inAppDic3["amount"];
                buyProduct3Id = WebViewInterface._Instance.inAppDic3["product_id"].Replace("\"", "");

                buyProduct3booster = WebViewInterface._Instance.inAppDic3["booster"].Replace("\"", "");
                buyProduct3boosterText.text = buyProduct3booster;

                buyProduct4Coins.text = "" + WebViewInterface._Instance.inAppDic4["coins"];
                buyProduct4Title.text = "" + WebViewInterface._Instance.inAppDic4["title"].Replace("\"", "");

                buyProduct4Value.text = "" + WebViewInterface._Instance.currency_text + "." + WebViewInterface._Instance.inAppDic4["amount"];
                buyProduct4Id = WebViewInterface._Instance.inAppDic4["product_id"].Replace("\"", "");

                buyProduct4booster = WebViewInterface._Instance.inAppDic4["booster"].Replace("\"", "");
                buyProduct4boosterText.text = buyProduct4booster;

                // An empty booster string hides that product's booster badge; otherwise its text
                // is set and the badge is shown. Slots 2 to 4 follow the same rule.
                if (buyProduct1booster == string.Empty)
                {
                    boosterInApp1.gameObject.SetActive(false);
                }

                else
                {
                    buyProduct1boosterText.text = buyProduct1booster;
                    boosterInApp1.gameObject.SetActive(true);
                }

                if (buyProduct2booster == string.Empty)
                {
                    boosterInApp2.gameObject.SetActive(false);
                }

                else
                {
                    buyProduct2boosterText.text = buyProduct2booster;
                    boosterInApp2.gameObject.SetActive(true);
                }

                if (buyProduct3booster == string.Empty)
                {
                    boosterInApp3.gameObject.SetActive(false);
                }

                else
                {
                    buyProduct3boosterText.text = buyProduct3booster;
                    boosterInApp3.gameObject.SetActive(true);
                }

                if (buyProduct4booster == string.Empty)
                {
                    boosterInApp4.gameObject.SetActive(false);
                }

                else
                {
                    buyProduct4boosterText.text = buyProduct4booster;
                    boosterInApp4.gameObject.SetActive(true);
                }

            }

            if (inDataCoins == 1)
            {
                installAndEarnTitleText.text = "" + WebViewInterface._Instance.installAdDic["title"].Replace("\"", "");
                installAndEarnText.text = "" + WebViewInterface._Instance.installAdDic["coins"];

            }

            if (inDataCoins == 6)
            {
                watchAndEarnText.text = "" + WebViewInterface._Instance.watchAdDic["coins"];
                watchAndEarnTextCopytext.text = "" + WebViewInterface._Instance.watchAdDic["coins"];
                watchAndEarnTitleText.text = "" + WebViewInterface._Instance.watchAdDic["title"].Replace("\"", "");
                uptoText.text = "" + WebViewInterface._Instance.watchAdDic["teaser"].Replace("\"", "");
            }
        }
    }

    /// <summary>
    /// Shows the main menu behind the get-coins screen so Back returns there. _isFromGetSpin makes
    /// Update keep writing the spin cost into the spin button text.
    /// </summary>
    public void GetCoinsButtonClickedFromGameOver()
    {
        WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        touchAreaButton.SetActive(false);
        wheelParent_Timer.SetActive(false);
        MainMenuScreen.SetActive(true);

        GameOverScreen.SetActive(false);
        getCoinsScreen.SetActive(true);

        WebViewInterface._Instance._isFromGetSpin = true;
    }

    public void GetCoinsButtonClicked()
    {
        WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        touchAreaButton.SetActive(false);
        wheelParent_Timer.SetActive(false);
        MainMenuScreen.SetActive(false);

        getCoinsScreen.SetActive(true);
        WebViewInterface._Instance._isFromGetSpin = true;
    }

    public void BackButtonFromGetCoinScreenClicked()
    {
        // Clearing _isFromGetSpin stops Update from rewriting the spin button amount.
        MainMenuScreen.SetActive(true);

        getCoinsScreen.SetActive(false);
        WebViewInterface._Instance._isFromGetSpin = false;
    }

    /// <summary>
    /// Chain of GetSpinCoins → getspinscoins → Get_Coins → getCoinsOnSpinWheel, so the server
    /// decides on spin eligibility only after the coin state is fetched again.
    /// </summary>
    public void GetSpinCoinsIn()
    {
        WebViewInterface._Instance.GetSpinCoins(getspinscoins);
    }

    void getspinscoins()
    {
        WebViewInterface._Instance.Get_Coins(getCoinsOnSpinWheel);
    }

    void getCoinsOnSpinWheel()
    {
        // _can_getSpinWheel is read only after that refresh: true opens the wheel, false opens the
        // insufficient popup.
        if (WebViewInterface._Instance._can_getSpinWheel)
        {
            spinWheelPanel.SetActive(true);
        }

        else
        {
            insufficientPopup.SetActive(true);
        }
    }

    IEnumerator ShowFlyingDailyBonus(string claimValue)
    {
        claimFlyingText.text = "" + claimValue;
        FlyingClaimObject.SetActive(true);
        // Lasts 1.5 seconds, the same delay ClaimButtonClicked gives CloseDailyBonus, so the text
        // and the panel go away together.
        yield return new WaitForSeconds(1.5f);
        FlyingClaimObject.SetActive(false);
    }

    /// <summary>
    /// Claims the earliest unclaimed day in order 1 to 7. It sends that day's id, marks the flag
    /// and tick at once without waiting for the server, shows the day's value as flying text (day 7
    /// shows none) and closes the panel after 1.5 seconds. Coins are fetched again in the branch
    /// and again at the end. If all seven flags are already set, only the final fetch runs.
    /// </summary>
    public void ClaimButtonClicked()
    {

        if (!day1Claimed)
        {
            // Convert.ToInt32 throws a FormatException if the day id is not a whole number, so the
            // claim would stop before anything is marked.
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day1Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day1Claimed = true;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage1Bg.gameObject.SetActive(true);



            claimString = WebViewInterface._Instance.day1Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day2Claimed)
        {

            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day2Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day2Claimed = true;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2Bg.gameObject.SetActive(true);

            claimString = WebViewInterface._Instance.day2Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day3Claimed)
        {
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day3Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day3Claimed = true;
            dailyBonusImage3Tick.gameObject.SetActive(true);
            dailyBonusImage3Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3Bg.gameObject.SetActive(true);

            claimString = WebViewInterface._Instance.day3Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day4Claimed)
        {
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day4Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day4Claimed = true;
            dailyBonusImage4Tick.gameObject.SetActive(true);
            dailyBonusImage4Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage4Bg.gameObject.SetActive(true);

            claimString = WebViewInterface._Instance.day4Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day5Claimed)
        {
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day5Dic["id"]);
            Debug.Log("Day Id is: " + pID);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day5Claimed = true;
            dailyBonusImage5Tick.gameObject.SetActive(true);
            dailyBonusImage5Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage5Bg.gameObject.SetActive(true);

            claimString = WebViewInterface._Instance.day5Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day6Claimed)
        {
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day6Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day6Claimed = true;
            dailyBonusImage6Tick.gameObject.SetActive(true);
            dailyBonusImage6Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage6Bg.gameObject.SetActive(true);

            claimString = WebViewInterface._Instance.day6Dic["val"].Replace("\"", "");
            StartCoroutine(ShowFlyingDailyBonus(claimString));
            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        else if (!day7Claimed)
        {
            int pID = System.Convert.ToInt32(WebViewInterface._Instance.day7Dic["id"]);
            WebViewInterface._Instance.UpdateDailyBonus(pID, DailyBonusUpdated);

            day7Claimed = true;
            dailyBonusImage7Tick.gameObject.SetActive(true);
            dailyBonusImage7Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage7Bg.gameObject.SetActive(true);

            Invoke("CloseDailyBonus", 1.5f);
            WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        }

        WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);

    }

    void DailyBonusUpdated()
    {

    }

    /// <summary>
    /// Called by Invoke after 1.5 seconds; the extra coin fetch lets the new balance appear once
    /// the panel closes.
    /// </summary>
    void CloseDailyBonus()
    {
        dailyBonusPanel.SetActive(false);
        WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
    }

    /// <summary>
    /// Opens the panel only when the server reports _day_bonus_claimed as 0, but always fills all
    /// seven labels and values. It then picks the first day whose "current" is "1": earlier days
    /// are marked claimed with tick and background, that day gets the active sprite, and later days
    /// get the upcoming sprite. For example, current day 3 marks days 1 and 2 claimed, so the next
    /// claim takes day 3. If no day is current, no flags or sprites change.
    /// </summary>
    void DailyBonusCheck()
    {
        if (WebViewInterface._Instance._day_bonus_claimed == 0)
        {
            dailyBonusPanel.SetActive(true);
        }

        DailyBonusDay1Text.text = WebViewInterface._Instance.day1Dic["day"].Replace("\"", "");
        DailyBonusDay2Text.text = WebViewInterface._Instance.day2Dic["day"].Replace("\"", "");
        DailyBonusDay3Text.text = WebViewInterface._Instance.day3Dic["day"].Replace("\"", "");
        DailyBonusDay4Text.text = WebViewInterface._Instance.day4Dic["day"].Replace("\"", "");
        DailyBonusDay5Text.text = WebViewInterface._Instance.day5Dic["day"].Replace("\"", "");
        DailyBonusDay6Text.text = WebViewInterface._Instance.day6Dic["day"].Replace("\"", "");
        DailyBonusDay7Text.text = WebViewInterface._Instance.day7Dic["day"].Replace("\"", "");

        DailyBonusDay1ValueText.text = WebViewInterface._Instance.day1Dic["val"].Replace("\"", "");
        DailyBonusDay2ValueText.text = WebViewInterface._Instance.day2Dic["val"].Replace("\"", "");
        DailyBonusDay3ValueText.text = WebViewInterface._Instance.day3Dic["val"].Replace("\"", "");
        DailyBonusDay4ValueText.text = WebViewInterface._Instance.day4Dic["val"].Replace("\"", "");
        DailyBonusDay5ValueText.text = WebViewInterface._Instance.day5Dic["val"].Replace("\"", "");
        DailyBonusDay6ValueText.text = WebViewInterface._Instance.day6Dic["val"].Replace("\"", "");
        DailyBonusDay7ValueText.text = WebViewInterface._Instance.day7Dic["val"].Replace("\"", "");

        if (WebViewInterface._Instance.day1Dic["current"] == "1")
        {
            day1Claimed = false;
            dailyBonusImage1.sprite = dailyBonusActiveImage;

            dailyBonusImage2.sprite = dailyBonusUpcomingImage;
            dailyBonusImage3.sprite = dailyBonusUpcomingImage;
            dailyBonusImage4.sprite = dailyBonusUpcomingImage;
            dailyBonusImage5.sprite = dailyBonusUpcomingImage;
            dailyBonusImage6.sprite = dailyBonusUpcomingImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;
        }
        else if (WebViewInterface._Instance.day2Dic["current"] == "1")
        {
            day1Claimed = true;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusActiveImage;

            dailyBonusImage3.sprite = dailyBonusUpcomingImage;
            dailyBonusImage4.sprite = dailyBonusUpcomingImage;
            dailyBonusImage5.sprite = dailyBonusUpcomingImage;
            dailyBonusImage6.sprite = dailyBonusUpcomingImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;
        }
        else if (WebViewInterface._Instance.day3Dic["current"] == "1")
        {
            day1Claimed = true;
            day2Claimed = true;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Bg.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3.sprite = dailyBonusActiveImage;

            dailyBonusImage4.sprite = dailyBonusUpcomingImage;
            dailyBonusImage5.sprite = dailyBonusUpcomingImage;
            dailyBonusImage6.sprite = dailyBonusUpcomingImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;


        }
        else if (WebViewInterface._Instance.day4Dic["current"] == "1")
        {
            day1Claimed = true;
            day2Claimed = true;
            day3Claimed = true;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Bg.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage3Tick.gameObject.SetActive(true);
            dailyBonusImage3Bg.gameObject.SetActive(true);
            dailyBonusImage3Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage4.sprite = dailyBonusActiveImage;

            dailyBonusImage5.sprite = dailyBonusUpcomingImage;
            dailyBonusImage6.sprite = dailyBonusUpcomingImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;


        }
        else if (WebViewInterface._Instance.day5Dic["current"] == "1")
        {
            day1Claimed = true;
            day2Claimed = true;
            day3Claimed = true;
            day4Claimed = true;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Bg.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage3Tick.gameObject.SetActive(true);
            dailyBonusImage3Bg.gameObject.SetActive(true);
            dailyBonusImage3Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage4.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage4Tick.gameObject.SetActive(true);
            dailyBonusImage4Bg.gameObject.SetActive(true);
            dailyBonusImage4Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage5.sprite = dailyBonusActiveImage;


            dailyBonusImage6.sprite = dailyBonusUpcomingImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;

        }
        else if (WebViewInterface._Instance.day6Dic["current"] == "1")
        {
            day1Claimed = true;
            day2Claimed = true;
            day3Claimed = true;
            day4Claimed = true;
            day5Claimed = true;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Bg.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage3Tick.gameObject.SetActive(true);
            dailyBonusImage3Bg.gameObject.SetActive(true);
            dailyBonusImage3Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage4.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage4Tick.gameObject.SetActive(true);
            dailyBonusImage4Bg.gameObject.SetActive(true);
            dailyBonusImage4Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage5.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage5Tick.gameObject.SetActive(true);
            dailyBonusImage5Bg.gameObject.SetActive(true);
            dailyBonusImage5Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage6.sprite = dailyBonusActiveImage;
            dailyBonusImage7.sprite = dailyBonusUpcomingImage;

        }
        else if (WebViewInterface._Instance.day7Dic["current"] == "1")
        {
            day1Claimed = true;
            day2Claimed = true;
            day3Claimed = true;
            day4Claimed = true;
            day5Claimed = true;
            day6Claimed = true;
            // Day 7 also clears its own flag and hides its tick and background, unlike the other
            // branches, which leave the current day's widgets untouched.
            day7Claimed = false;
            dailyBonusImage1.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage1Tick.gameObject.SetActive(true);
            dailyBonusImage1Bg.gameObject.SetActive(true);
            dailyBonusImage1Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage2.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage2Tick.gameObject.SetActive(true);
            dailyBonusImage2Bg.gameObject.SetActive(true);
            dailyBonusImage2Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage3.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage3Tick.gameObject.SetActive(true);
            dailyBonusImage3Bg.gameObject.SetActive(true);
            dailyBonusImage3Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage4.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage4Tick.gameObject.SetActive(true);
            dailyBonusImage4Bg.gameObject.SetActive(true);
            dailyBonusImage4Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage5.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage5Tick.gameObject.SetActive(true);
            dailyBonusImage5Bg.gameObject.SetActive(true);
            dailyBonusImage5Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage6.sprite = dailyBonusClaimedImageBg;
            dailyBonusImage6Tick.gameObject.SetActive(true);
            dailyBonusImage6Bg.gameObject.SetActive(true);
            dailyBonusImage6Tick.sprite = dailyBonusClaimedTickImage;
            dailyBonusImage7.sprite = dailyBonusActiveImage;
            dailyBonusImage7Tick.gameObject.SetActive(false);
            dailyBonusImage7Bg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called back by GameInitialize to refresh the booster badges; an empty booster still leaves
    /// boosterGameOver shown.
    /// </summary>
    void GameInitializeResponse()
    {
        mainBooster = WebViewInterface._Instance.boosterMain;
        if (mainBooster != string.Empty)
        {
            mainBooster1.text = mainBooster;
            mainBooster2.text = mainBooster;
            boosterPlay1.gameObject.SetActive(true);
            boosterPlay2.gameObject.SetActive(true);
            boosterGameOver.gameObject.SetActive(true);
        }
        else
        {
            boosterPlay1.gameObject.SetActive(false);
            boosterPlay2.gameObject.SetActive(false);
            boosterGameOver.gameObject.SetActive(true);
        }
    }

    private void OnClickedPreviousLevel()
    {
        OnClick(false);
    }

    private void OnClickedNextLevel()
    {
        OnClick(true);
    }

    /// <summary>
    /// Moves the stored level up or down by one, slides the wheel out and reloads; for example,
    /// next from level 4 stores 5 before the slide.
    /// </summary>
    private void OnClick(bool isNext)
    {
        int level = Util.GetCurrentLevel();
        if (isNext)
        {
            level++;
        }
        else
        {
            level--;
        }
        Util.SetCurrentLevel(level);

        DOMoveLevelOut(() =>
        {
            Util.ReloadLevel();
        });
    }

    /// <summary>
    /// Enables the play widgets and loads the level number into both labels and into the move
    /// count. It slides the wheel in unless the scene is restarting from a game over, and then
    /// clears that flag, so only the first setup after a game over skips the slide.
    /// </summary>
    void SetNewGame()
    {
        touchAreaButton.SetActive(true);
        menu_top_Timer.SetActive(true);
        wheelParent_Timer.SetActive(true);
        isGameOver = false;

        levelCenterScreen.text = Util.GetCurrentLevel().ToString();
        levelTopScreen.text = "LEVEL: " + Util.GetCurrentLevel().ToString();

        numTotalOfMove = Util.GetCurrentLevel();


        if (!Util.RestartFromGameOver())
        {
            DOMoveLevelIn(null);
        }

        Util.SetNotRestartFromGameOver();
    }

    /// <summary>
    /// Called per move. Level 3 counts 3 → 2 → 1 → 0, and the third move clears the level; until
    /// then the center label shows moves left in place of the level number.
    /// </summary>
    public void MoveDone()
    {
        numTotalOfMove--;
        levelCenterScreen.text = numTotalOfMove.ToString();

        if (numTotalOfMove <= 0)
        {
            LevelCleared();
        }
        else
        {
            soundManager.PlayTouch();
        }
    }

    /// <summary>
    /// Called back by CheckInternet after a lost round. Practice rounds and real rounds above level
    /// 2 shake the wheel and then offer a revival through GetRevivalPopUp. Real rounds at level 1
    /// or 2 end at once: score is level − 1 (0 or 1), the stored level resets to 1, an ad may show,
    /// and GameTermination submits the score.
    /// </summary>
    void InternetResponseForGameOver(string pMessage)
    {
        if (!WebViewInterface._Instance._IsInternetAvailable)
        {
            pMessage = "FALSE";
            internetCheckPopUpGameOver.SetActive(true);
        }
        else
        {
            pMessage = "TRUE";
            internetCheckPopUpGameOver.SetActive(false);
            // The revival cost appears in both the two-button and three-button revival popups.
            string liveCost = "" + WebViewInterface._Instance._live_cost;
            RevivalText.text = "" + liveCost;
            RevivalText3Popup.text = "" + liveCost;

            if (GetPracticeSessionValue())
            {
                boosterGameOver.gameObject.SetActive(false);
                wheelParent.DOShakePosition(duration: 0.3f, strength: 10, vibrato: 100).OnComplete(() =>
                {
                    menu_top_Timer.SetActive(false);
                    touchAreaButton.SetActive(false);
                    wheelParent_Timer.SetActive(false);
                    GetRevivalPopUp();


                });
            }

            else
            {
                if (Util.GetCurrentLevel() > 2)
                {
                    wheelParent.DOShakePosition(duration: 0.3f, strength: 10, vibrato: 100).OnComplete(() =>
                    {
                        menu_top_Timer.SetActive(false);
                        touchAreaButton.SetActive(false);
                        wheelParent_Timer.SetActive(false);
                        GetRevivalPopUp();


                    });
                }
                else
                {
                    score = Util.GetCurrentLevel() - 1;
                    noIncrement = true;
                    soundManager.PlayFail();
                    isGameOver = true;
                    // Stops any coroutine on this component, such as the countdown or flying text,
                    // before the end-of-game sequence.
                    StopAllCoroutines();
                    wheelParent.DOShakePosition(duration: 0.3f, strength: 10, vibrato: 100).OnComplete(() =>
                    {
                        Util.SetRestartFromGameOver();
                        PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
                        PlayerPrefs.Save();

                        // Ad waterfall: rewarded video if loaded, else skippable, else
                        // interstitial; nothing shows when none is loaded. Since no coins screen
                        // is open at this point, the finished callbacks credit no coins.
                        if (!WebViewInterface._Instance._disable_ads)
                        {
                            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
                            {
                                Appodeal.show(Appodeal.REWARDED_VIDEO);
                                Appodeal.setRewardedVideoCallbacks(this);
                            }

                            else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
                            {
                                Appodeal.setRewardedVideoCallbacks(this);
                                Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
                                Appodeal.setSkippableVideoCallbacks(this);

                            }
                            else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
                            {
                                Appodeal.setSkippableVideoCallbacks(this);
                                Appodeal.show(Appodeal.INTERSTITIAL);
                                Appodeal.setInterstitialCallbacks(this);
                            }

                            else
                            {
                                Appodeal.setInterstitialCallbacks(this);
                            }
                        }



                        // GameTerminationResponse runs when the server accepts the score and
                        // schedules the submitting and game-over screens.
                        WebViewInterface._Instance.GameTermination(score, GameTerminationResponse);
                    });
                }
            }
        }
    }

    public void GameOverPractice()
    {
        // Practice counterpart of GameOver: after the internet check it shakes the wheel and opens
        // the practice revival popup.
        WebViewInterface._Instance.CheckInternet(InternetResponseForGameOverPractice);
    }

    void InternetResponseForGameOverPractice(string pMessage)
    {
        if (!WebViewInterface._Instance._IsInternetAvailable)
        {
            pMessage = "FALSE";
            internetCheckPopUpGameOver.SetActive(true);
        }
        else
        {
            pMessage = "TRUE";
            internetCheckPopUpGameOver.SetActive(false);

            wheelParent.DOShakePosition(duration: 0.3f, strength: 10, vibrato: 100).OnComplete(() =>
            {
                menu_top_Timer.SetActive(false);
                touchAreaButton.SetActive(false);
                wheelParent_Timer.SetActive(false);
                revivalPracticePopUp.SetActive(true);
            });
        }

    }

    /// <summary>
    /// Ends a practice round with score level − 1 and resets the stored level. It does not call
    /// GameTermination, so no points are submitted, and it opens the submitting screen itself after
    /// 0.5 seconds. The practice flag is still on, so ShowGameOverScreen shows dashes.
    /// </summary>
    public void FinishPractice()
    {
        score = Util.GetCurrentLevel() - 1;
        boosterGameOver.gameObject.SetActive(false);
        noIncrement = true;
        soundManager.PlayFail();
        isGameOver = true;
        revivalPracticePopUp.SetActive(false);
        StopAllCoroutines();


        Util.SetRestartFromGameOver();
        PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
        PlayerPrefs.Save();

        if (!WebViewInterface._Instance._disable_ads)
        {
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                Appodeal.show(Appodeal.REWARDED_VIDEO);
                Appodeal.setRewardedVideoCallbacks(this);
            }

            else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
            {
                Appodeal.setRewardedVideoCallbacks(this);
                Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
                Appodeal.setSkippableVideoCallbacks(this);

            }
            else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                Appodeal.setSkippableVideoCallbacks(this);
                Appodeal.show(Appodeal.INTERSTITIAL);
                Appodeal.setInterstitialCallbacks(this);
            }

            else
            {
                Appodeal.setInterstitialCallbacks(this);
            }
        }

        Invoke("ShowSubmittingScoreScreen", 0.5f);
    }



    public void GameOver()
    {
        // Entry point for a lost round; all the work happens in InternetResponseForGameOver.
        WebViewInterface._Instance.CheckInternet(InternetResponseForGameOver);

    }

    /// <summary>
    /// Practice gets the practice popup. A real player with fewer coins than the revival cost gets
    /// the three-button popup with Continue disabled; for example cost 50 and coins 40. Continue is
    /// enabled later by FlyingText, FlyingTextForPurchase or Update once coins reach the cost.
    /// Otherwise the normal revival popup opens.
    /// </summary>
    public void GetRevivalPopUp()
    {
        if (GetPracticeSessionValue())
        {
            revivalPracticePopUp.SetActive(true);
            boosterGameOver.gameObject.SetActive(false);
        }

        else if (WebViewInterface._Instance.playerCoins < WebViewInterface._Instance._live_cost)
        {
            RevivalPopup3Button.SetActive(true);

            revival3PopupContinue.interactable = false;
        }

        else
        {
            RevivalPopUp.SetActive(true);
        }
    }

    public void BuyNowRevivalPopUp()
    {
        // Buys the product id the server names as lowest_inapp; Update enables Continue once the
        // purchase lifts the balance to the cost.
        GetComponent<Purchaser>().BuyConsumableByString(WebViewInterface._Instance.lowest_inapp);
    }

    public void DeepLinkGetCoins()
    {
        insufficientPopup.SetActive(false);
        GetCoinsButtonClicked();
    }

    public void DeepLinkReedeemCoins()
    {
        // Opens the companion wallet app by its deep link if its package is installed, otherwise
        // its store page.
        if (WebViewInterface._Instance.IsAppInstalled("com.mivivel.wallet"))
        {
            Application.OpenURL("wallet://transfer_coins");
        }

        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.mivivel.wallet");
        }
    }

    public void OpenSmartLink()
    {
        if (getCoinsScreen.activeSelf)
        {
            ShowHeaderCloseforInstall.SetActive(true);
            // Opens the offers page in the in-app web view with the session token and app id 4;
            // ShowHeaderCloseforInstall shows the close header that CloseInstallApps later hides.
            WebViewInterface._Instance.OfferWall(WebViewInterface._Instance.URL + "/p_offers?key1=" + WebViewInterface._Instance._Token
                + "&appid=4");
        }

        else
        {
            ShowHeaderCloseforInstall.SetActive(true);
            WebViewInterface._Instance.OfferWall(WebViewInterface._Instance.URL + "/p_offers?key1=" + WebViewInterface._Instance._Token
                + "&appid=4");
        }



        GoogleAnalyticsV4.instance.LogScreen("OFFER_WALL_CLICKED");

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("OFFER WALL CLICKED");
            }
        }
        else
        {
            _Adtix.SendScreenName("OFFER WALL CLICKED");
        }
    }

    /// <summary>
    /// Like ShowAd but without the interstitial fallback. pleaseWait stays up while the video
    /// plays, and coins are credited in onRewardedVideoFinished or onSkippableVideoFinished, which
    /// check which screen is open.
    /// </summary>
    public void ShowAdFreeCoins()
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            pleaseWait.SetActive(true);
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            Appodeal.setRewardedVideoCallbacks(this);
        }

        else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
        {
            Appodeal.setRewardedVideoCallbacks(this);
            pleaseWait.SetActive(true);
            Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
            Appodeal.setSkippableVideoCallbacks(this);
        }

        else
        {
            Appodeal.setSkippableVideoCallbacks(this);
        }

    }

    /// <summary>
    /// Waterfall of rewarded, then skippable, then interstitial. For an interstitial, coins are
    /// credited by onInterstitialClosed when a coins screen is open.
    /// </summary>
    public void ShowAd()
    {

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            pleaseWait.SetActive(true);
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            Appodeal.setRewardedVideoCallbacks(this);
        }

        else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
        {
            Appodeal.setRewardedVideoCallbacks(this);
            pleaseWait.SetActive(true);
            Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
            Appodeal.setSkippableVideoCallbacks(this);
        }

        else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.setSkippableVideoCallbacks(this);
            pleaseWait.SetActive(true);
            Appodeal.show(Appodeal.INTERSTITIAL);
            Appodeal.setInterstitialCallbacks(this);
        }

        else
        {
            Appodeal.setInterstitialCallbacks(this);
        }
    }

    public void ClosePLeaseButtonClicked()
    {
        pleaseWait.SetActive(false);
    }

    /// <summary>
    /// Called back by Watched_Ad_For_Coins: fetches the new balance and plays the watch-and-earn
    /// flying text.
    /// </summary>
    void AdWatchedCallback()
    {
        WebViewInterface._Instance.Get_Coins(GetCoinsCallBack);
        StartCoroutine(FlyingText());

        pleaseWait.SetActive(false);
    }

    /// <summary>
    /// Credits coins only while the get-coins screen, the free-coins screen or the three-button
    /// revival popup is open. Videos shown at the end of a round run with none of these open, so
    /// they credit nothing.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        pleaseWait.SetActive(false);
        if (getCoinsScreen.activeSelf || freeCoinScreen.activeSelf)

        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }

        else if (RevivalPopup3Button.activeSelf || freeCoinScreen.activeSelf)
        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }
    }

    public void onSkippableVideoFinished()
    {
        // Same crediting rule as onRewardedVideoFinished. Hiding pleaseWait here is what
        // onSkippableVideoClosed checks to avoid crediting again.
        pleaseWait.SetActive(false);

        if (getCoinsScreen.activeSelf || freeCoinScreen.activeSelf)
        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }

        else if (RevivalPopup3Button.activeSelf || freeCoinScreen.activeSelf)
        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }
    }

    public void CloseInsufficientPopUp()
    {
        insufficientPopup.SetActive(false);
    }

    public void onInterstitialShown()
    {
        // Only reports the event; interstitial coins are credited in onInterstitialClosed.
        WebViewInterface._Instance.Ads_Shown("INTERSTITIAL", "SHOWN", InterstitialShown);
    }

    void InterstitialShown()
    {

    }

    /// <summary>
    /// Feedback after a purchase: the wait overlay shows for one second while the revival buttons
    /// are rechecked.
    /// </summary>
    public void CallFlyingText()
    {
        pleaseWait.SetActive(true);
        StartCoroutine(FlyingTextForPurchase());
    }

    IEnumerator FlyingTextForPurchase()
    {

        // Once the balance covers the revival cost, Continue is enabled and the two ways to earn
        // coins are disabled.
        if (RevivalPopup3Button.activeSelf && WebViewInterface._Instance.playerCoins >= WebViewInterface._Instance._live_cost)
        {
            revival3PopupContinue.interactable = true;
            watchandEarn3Popup.interactable = false;
            buyNowRevivalButton.interactable = false;
        }

        yield return new WaitForSeconds(1.0f);
        pleaseWait.SetActive(false);
    }

    /// <summary>
    /// Shows the earned-coins text for 1.5 seconds, then applies the same revival-button check as
    /// FlyingTextForPurchase; the check reads playerCoins after the wait, giving the Get_Coins
    /// reply time to arrive.
    /// </summary>
    IEnumerator FlyingText()
    {
        pleaseWait.SetActive(false);
        watchAndEarnCopyText.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        watchAndEarnCopyText.SetActive(false);


        if (RevivalPopup3Button.activeSelf && WebViewInterface._Instance.playerCoins >= WebViewInterface._Instance._live_cost)
        {
            revival3PopupContinue.interactable = true;
            watchandEarn3Popup.interactable = false;
            buyNowRevivalButton.interactable = false;
        }
    }

    /// <summary>
    /// Keeps the practice flag on and reloads without changing the stored level, so practice
    /// resumes at the same level.
    /// </summary>
    public void ContinuePracticeClicked()
    {
        SetPracticeSessionValueTrue();
        ReviveGamerFromPractice();
        revivalPracticePopUp.SetActive(false);
    }

    void ReviveGamerFromPractice()
    {
        Util.ReloadLevel();
    }

    public void ContinueClicked()
    {
        ReviveGamer();
        RevivalPopUp.SetActive(false);
    }

    /// <summary>
    /// The server charges the revival cost and ReviveCallback reads the result.
    /// </summary>
    public void ReviveGamer()
    {
        string liveCost = "" + WebViewInterface._Instance._live_cost;
        WebViewInterface._Instance.ReviveGame(ReviveCallback, liveCost);

    }

    void ReviveCallback()
    {
        // On success the revive count goes up and the same level reloads; if the server refuses,
        // the round ends through the Later path.
        if (WebViewInterface._Instance._CanRevive)
        {
            DeviceData.ReviveCount++;
            Util.ReloadLevel();
        }

        else
        {
            GameOverFromLaterButton();
        }
    }

    /// <summary>
    /// Called back by CheckInternet when a revival is declined or refused. The score is level − 1,
    /// so failing at level 7 submits 6. Then the wheel shakes, the stored level resets to 1, the
    /// same ad waterfall runs, and the score goes to GameTermination.
    /// </summary>
    void InternetResponseForGameOverLaterButton(string pMessage)
    {
        if (!WebViewInterface._Instance._IsInternetAvailable)
        {
            pMessage = "FALSE";
            internetCheckPopUpPlayGameOverLater.SetActive(true);
        }

        else
        {
            pMessage = "TRUE";
            internetCheckPopUpPlayGameOverLater.SetActive(false);

            noIncrement = true;
            // FindGameObjectWithTag returns only active objects. No "PopUp" is open when a refused
            // revival ends the game here (ContinueClicked has closed it), so pGo may be null.
            GameObject pGo = GameObject.FindGameObjectWithTag("PopUp");
            if (pGo != null)
            {
                pGo.SetActive(false);
            }
            score = Util.GetCurrentLevel() - 1;
            soundManager.PlayFail();
            isGameOver = true;
            StopAllCoroutines();
            // Everything that changes the screen or the stored level waits until the 0.3-second
            // shake ends.
            wheelParent.DOShakePosition(duration: 0.3f, strength: 10, vibrato: 100).OnComplete(() =>
            {
                touchAreaButton.SetActive(false);
                menu_top_Timer.SetActive(false);
                wheelParent_Timer.SetActive(false);
                Util.SetRestartFromGameOver();
                PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
                PlayerPrefs.Save();
                if (!WebViewInterface._Instance._disable_ads)
                {
                    if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
                    {
                        Appodeal.show(Appodeal.REWARDED_VIDEO);
                        Appodeal.setRewardedVideoCallbacks(this);
                    }

                    else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
                    {
                        Appodeal.setRewardedVideoCallbacks(this);
                        Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
                        Appodeal.setSkippableVideoCallbacks(this);

                    }
                    else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
                    {
                        Appodeal.setSkippableVideoCallbacks(this);
                        Appodeal.setInterstitialCallbacks(this);
                        Appodeal.show(Appodeal.INTERSTITIAL);

                    }

                    else
                    {
                        Appodeal.setInterstitialCallbacks(this);
                    }

                }
                WebViewInterface._Instance.GameTermination(score, GameTerminationResponse);
            });
        }
    }

    public void GameOverFromLaterButton()
    {
        WebViewInterface._Instance.CheckInternet(InternetResponseForGameOverLaterButton);
    }

    /// <summary>
    /// The balance must be strictly above the cost; with a cost of 100, 100 coins opens the
    /// insufficient popup and 101 proceeds.
    /// </summary>
    public void DisAbleAdforCoins()
    {
        if (WebViewInterface._Instance.playerCoins > WebViewInterface._Instance._disable_coins)
        {
            WebViewInterface._Instance.DisableAds_By_Coins(DisAdResponse);
        }
        else
        {
            BanAdsPopUp.SetActive(false);
            insufficientPopup.SetActive(true);
        }
    }

    void DisAdResponse()
    {
        // Called back by DisableAds_By_Coins: hides the banner at once and shows the server's
        // confirmation text.
        Appodeal.hide(Appodeal.BANNER);
        BanAdsPopUp.SetActive(false);
        showDisabledTextPopUp.SetActive(true);
        disableAdsTextFromServer.text = WebViewInterface._Instance._disabled_msg;
        thankYouText.gameObject.SetActive(true);
    }

    public void CloseButttonDisabledTextPopup()
    {
        showDisabledTextPopUp.SetActive(false);
        thankYouText.gameObject.SetActive(true);
    }

    public void MoreGamesButtonClicked()
    {
        Application.OpenURL("https://play.google.com/store/search?q=mivivel");

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("MG_ICON_CLICKED");
            }
        }

        else
        {
            _Adtix.SendScreenName("MG_ICON_CLICKED");
        }
    }

    /// <summary>
    /// First brings the OneSignal subscription and the icon in line with the stored preference,
    /// then toggles the settings buttons. The toggle state is the persisted SettingButtonPressed,
    /// which the game-over version shares, and MainMenuClicked and ShowGameOverScreen collapse the
    /// buttons and reset it to 0.
    /// </summary>
    public void SettingsButtonClicked()
    {
        if (PlayerPrefs.GetInt("Notification") == 1)
        {
            OneSignal.SetSubscription(true);
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[1];
        }

        else if (PlayerPrefs.GetInt("Notification") == 0)
        {
            OneSignal.SetSubscription(false);
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[0];
        }

        if (PlayerPrefs.GetInt("SettingButtonPressed") == 0)
        {
            for (int i = 0; i < settingsButton.Length; i++)
            {
                settingsButton[i].SetActive(true);

            }

            PlayerPrefs.SetInt("SettingButtonPressed", 1);
            PlayerPrefs.Save();

        }

        else if (PlayerPrefs.GetInt("SettingButtonPressed") == 1)
        {
            for (int i = 0; i < settingsButton.Length; i++)
            {
                settingsButton[i].SetActive(false);

            }

            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Game-over copy of SettingsButtonClicked: same preference sync and same shared
    /// SettingButtonPressed toggle, applied to settingsButtonGameOver.
    /// </summary>
    public void SettingsButtonGameOverClicked()
    {
        if (PlayerPrefs.GetInt("Notification") == 1)
        {
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[1];
            OneSignal.SetSubscription(true);
        }

        else if (PlayerPrefs.GetInt("Notification") == 0)
        {
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[0];
            OneSignal.SetSubscription(false);
        }

        if (PlayerPrefs.GetInt("SettingButtonPressed") == 0)
        {
            for (int i = 0; i < settingsButtonGameOver.Length; i++)
            {
                settingsButtonGameOver[i].SetActive(true);

            }

            PlayerPrefs.SetInt("SettingButtonPressed", 1);
            PlayerPrefs.Save();


        }

        else if (PlayerPrefs.GetInt("SettingButtonPressed") == 1)
        {
            for (int i = 0; i < settingsButtonGameOver.Length; i++)
            {
                settingsButtonGameOver[i].SetActive(false);

            }

            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Reached by Invoke from FinishPractice and GameTerminationResponse. It hides the play
    /// widgets, shows the submitting screen and starts ShowGameOverScreen, which hides it after 0.4
    /// seconds.
    /// </summary>
    public void ShowSubmittingScoreScreen()
    {

        PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
        PlayerPrefs.Save();

        submittingScoreScreen.SetActive(true);
        touchAreaButton.SetActive(false);
        menu_top_Timer.SetActive(false);
        wheelParent_Timer.SetActive(false);
        StartCoroutine("ShowGameOverScreen");
    }

    void AnimatingText()
    {
    }

    IEnumerator ShowGameOverPracticeScreen()
    {
        SetPracticeSessionValueFalse();
        noIncrement = false;
        yield return new WaitForSeconds(0.4f);
        submittingScoreScreen.SetActive(false);
        if (PlayerPrefs.GetInt("SettingButtonPressed") == 1)
        {
            for (int i = 0; i < settingsButtonGameOver.Length; i++)
            {
                settingsButtonGameOver[i].SetActive(false);
            }
            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();
        }

        GameOverScreen.SetActive(true);
    }


    /// <summary>
    /// Opens the rate popup only if the player has not rated and RatePopUpCount is a multiple of
    /// 10. PlayButtonClicked bumps that counter and Start resets it to 0 each launch, so with no
    /// rating yet the tenth press of Play in a launch brings the popup at that round's end.
    /// </summary>
    IEnumerator ShowGameOverScreen()
    {
        if (PlayerPrefs.GetInt("RateButtonClicked") == 0)
        {
            if (PlayerPrefs.GetInt("RatePopUpCount") % 10 == 0)
            {
                ratePopUp.SetActive(true);
                RatedStar = 4;
            }

            else
            {
                ratePopUp.SetActive(false);
            }
        }

        else
        {
            ratePopUp.SetActive(false);
        }


        PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
        PlayerPrefs.Save();

        noIncrement = false;
        yield return new WaitForSeconds(0.4f);
        submittingScoreScreen.SetActive(false);
        if (PlayerPrefs.GetInt("SettingButtonPressed") == 1)
        {
            for (int i = 0; i < settingsButtonGameOver.Length; i++)
            {
                settingsButtonGameOver[i].SetActive(false);
            }
            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();
        }

        GameOverScreen.SetActive(true);

        // The get-booster button appears only when the player has no booster.
        if (mainBooster == string.Empty)
        {
            getNowBoosterButton.gameObject.SetActive(true);
        }

        else
        {
            getNowBoosterButton.gameObject.SetActive(false);
        }

        // Practice rounds show dashes for best score, rank and booster score and hide every
        // booster widget, overriding the choices above.
        if (GetPracticeSessionValue())
        {
            bestSocre.text = "-";
            rankDisplayed.text = "-";
            boosterScore.text = "-";
            boosterGameOver.gameObject.SetActive(false);
            slashBoosterScore.gameObject.SetActive(false);
            getNowBoosterButton.gameObject.SetActive(false);
        }
    }

    public void TermsButtonClicked()
    {
        CloseTermsButton.gameObject.SetActive(true);
        // Opens the terms page in the same web view used by the offer wall; CloseTerms destroys
        // it.
        WebViewInterface._Instance.OfferWall(WebViewInterface._Instance.URL + "/terms");
    }

    public void CloseTerms()
    {
        CloseTermsButton.gameObject.SetActive(false);
        GameObject pGo = GameObject.Find("WebViewObject");
        // Both the singleton's web view object and any object named "WebViewObject" are destroyed.
        Destroy(WebViewInterface._Instance._SampleWebViewObject);
        if (pGo != null)
        {
            Destroy(pGo);
        }
    }

    /// <summary>
    /// Reloads the level and re-enables the play widgets after 0.3 seconds; this bypasses the
    /// internet check, the coin check and GameInitialize.
    /// </summary>
    public void RetryButtonClicked()
    {
        touchAreaButton.SetActive(true);
        wheelParent_Timer.SetActive(true);
        MainMenuScreen.SetActive(false);
        GameOverScreen.SetActive(false);
        StartCoroutine(ShowWheelFromRetry());
    }

    IEnumerator ShowWheelFromRetry()
    {
        Util.ReloadLevel();
        yield return new WaitForSeconds(0.3f);
        menu_top_Timer.SetActive(true);
        touchAreaButton.SetActive(true);
        wheelParent_Timer.SetActive(true);
    }

    public void ReloadLevel()
    {
        Util.ReloadLevel();
    }

    /// <summary>
    /// Collapses the settings buttons and returns to the menu. A deal or interstitial notification
    /// whose keys are still stored is then shown again.
    /// </summary>
    public void MainMenuClicked()
    {
        if (PlayerPrefs.GetInt("SettingButtonPressed") == 1)
        {
            for (int i = 0; i < settingsButton.Length; i++)
            {
                settingsButton[i].SetActive(false);

            }

            PlayerPrefs.SetInt("SettingButtonPressed", 0);
            PlayerPrefs.Save();
        }

        GameOverScreen.SetActive(false);
        MainMenuScreen.SetActive(true);

        if (PlayerPrefs.HasKey("PushKey") && PlayerPrefs.GetString("PushKey") == "inapp_type")
        {
            inAppKeyid = PlayerPrefs.GetString("id");
            WebViewInterface._Instance.Get_Deals(GetDealsCallback, inAppKeyid);
        }

        if (PlayerPrefs.HasKey("PushKey") && PlayerPrefs.GetString("PushKey") == "interstitial_type")
        {
            interstitialNotification.SetActive(true);
            interstitialNotificationText.text = "" + PlayerPrefs.GetString("extra_text");
            interstitialImageURL = PlayerPrefs.GetString("image_url");
            interstitialDownloadURL = PlayerPrefs.GetString("download_url");
            StartCoroutine(LoadImage());
            pleaseWaitScreen.SetActive(true);
        }
    }

    public void CloseInstallApps()
    {

        if (getCoinsScreen.activeSelf)
        {
            ShowHeaderCloseforInstall.SetActive(false);
        }

        else
        {
            ShowHeaderCloseforInstall.SetActive(false);
        }

        GameObject pGo = GameObject.Find("WebViewObject");
        Destroy(WebViewInterface._Instance._SampleWebViewObject);
        if (pGo != null)
        {
            Destroy(pGo);
        }
    }

    public void MailButtonClicked()
    {
        string email = "support@mivivel.com";
        string subject = MyEscapeURL("Match The Color - Support");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void WalletButtonClicked()
    {

    }

    public void ShowTimerPanel()
    {

    }

    /// <summary>
    /// Confirming the deduction notice starts the three-second countdown that loads the round.
    /// </summary>
    public void DailyDeductionPopUpButtonClicked()
    {
        dailyDeductionPopUp.SetActive(false);
        TimerPanel.SetActive(true);
        StartCoroutine(ShowTimer());
    }

    /// <summary>
    /// Opens the mode choice with the practice flag cleared, so a round is real unless
    /// PracticeButtonClicked sets the flag again; each press also counts toward the rate popup.
    /// </summary>
    public void PlayButtonClicked()
    {
        selectGameMode.SetActive(true);
        SetPracticeSessionValueFalse();
        PlayerPrefs.SetInt("RatePopUpCount", PlayerPrefs.GetInt("RatePopUpCount") + 1);
        PlayerPrefs.Save();

    }

    public void RealGamePlayButtonClicked()
    {
        selectGameMode.SetActive(false);
        noIncrement = false;
        WebViewInterface._Instance.CheckInternet(InternetResponseForPlayButton);
    }

    public void QuestionButtonClicked()
    {
        questionMarkPopup.SetActive(true);
    }

    public void QuestionMarkCloseClicked()
    {
        questionMarkPopup.SetActive(false);
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each with a DOScale tween on the label, then hides the panel
    /// and reloads the level, about three seconds in all.
    /// </summary>
    IEnumerator ShowTimer()
    {
        int timer = 3;
        while (timer > 0)
        {
            timerText.text = "" + timer;
            timerText.transform.DOScale(0.1f, 1.0f);
            timerText.transform.localScale = new Vector3(1, 1, 0);
            yield return new WaitForSeconds(1);
            timer -= 1;
        }
        TimerPanel.SetActive(false);
        Util.ReloadLevel();
        yield return new WaitForSeconds(0.3f);
    }

    public void DisableAds()
    {

    }

    public void DisableAdsButtonPressed()
    {
        // With ads already disabled it only shows the server's message; otherwise it opens the
        // purchase popup.
        if (WebViewInterface._Instance._disable_ads)
        {
            showDisabledTextPopUp.SetActive(true);
            thankYouText.text = "ADS DISABLED";
            disableAdsTextFromServer.text = WebViewInterface._Instance._disabled_msg;
        }

        else
        {
            BanAdsPopUp.SetActive(true);
        }
    }

    public void CloseButtonClicked()
    {
        BanAdsPopUp.SetActive(false);
    }

    public void InstallButtonClicked()
    {

        ShowHeaderClose.SetActive(true);
        // The offer wall URL carries the session token, the device IMEI and app id 4.
        WebViewInterface._Instance.OfferWall(
        WebViewInterface._Instance.URL + "/offerwall?key1=" + WebViewInterface._Instance._Token + "&imei=" + DeviceData.DeviceIMEI + "&appid=" + 4);

        GoogleAnalyticsV4.instance.LogScreen("OFFER_WALL_CLICKED");

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("OFFER WALL CLICKED");
            }
        }
        else
        {
            _Adtix.SendScreenName("OFFER WALL CLICKED");
        }

        BanAdsPopUp.SetActive(false);
    }

    /// <summary>
    /// Called back by GameTermination. The submitting screen opens after one second either way.
    /// Real rounds also send the score through Update_Points and fetch points; PointsUpdated
    /// fetches them again, so PointsRecieved can run twice. Unlike Start and
    /// GameInitializeResponse, an empty booster here hides boosterGameOver too.
    /// </summary>
    void GameTerminationResponse()
    {
        Invoke("ShowSubmittingScoreScreen", 1.0f);

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("GAME_TERMINATED");
            }
        }
        else
        {
            _Adtix.SendScreenName("GAME_TERMINATED");
        }
        GoogleAnalyticsV4.instance.LogScreen("GAME_TERMINATED");

        if (GetPracticeSessionValue())
        {

        }

        else
        {
            WebViewInterface._Instance.Update_Points(score, PointsUpdated);
            WebViewInterface._Instance.Get_Points(PointsRecieved);

            mainBooster = WebViewInterface._Instance.boosterMain;
            if (mainBooster != string.Empty)
            {
                mainBooster1.text = mainBooster;
                mainBooster2.text = mainBooster;
                boosterPlay1.gameObject.SetActive(true);
                boosterPlay2.gameObject.SetActive(true);
                boosterGameOver.gameObject.SetActive(true);
            }
            else
            {
                boosterPlay1.gameObject.SetActive(false);
                boosterPlay2.gameObject.SetActive(false);
                boosterGameOver.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Fills the game-over stats from the last points reply. The booster score is twice the round
    /// score, so score 6 shows 12. With a booster, the normal-score slash shows only outside
    /// practice; without one, the booster slash is shown.
    /// </summary>
    void PointsRecieved()
    {
        mainBooster = WebViewInterface._Instance.boosterMain;
        if (mainBooster != string.Empty)
        {
            mainBooster1.text = mainBooster;
            mainBooster2.text = mainBooster;
            boosterPlay1.gameObject.SetActive(true);
            boosterPlay2.gameObject.SetActive(true);

            if (GetPracticeSessionValue())
            {
                slashNormalScore.SetActive(false);
                boosterGameOver.gameObject.SetActive(false);
            }

            else
            {
                slashNormalScore.SetActive(true);
                boosterGameOver.gameObject.SetActive(true);
            }

            scoreDisplayed.text = "" + score;
            boosterScore.text = "" + (score * 2);
            bestSocre.text = "" + (int)WebViewInterface._Instance.PlayerPoints;
            scoreDisplayed.text = "" + score;
            totalCoinsText.text = "" + WebViewInterface._Instance.playerCoins;
            playerRank = (int)WebViewInterface._Instance.PlayerRank;
            rankDisplayed.text = "" + playerRank;
        }

        else
        {
            slashNormalScore.SetActive(false);
            slashBoosterScore.SetActive(true);
            boosterPlay1.gameObject.SetActive(false);
            boosterPlay2.gameObject.SetActive(false);
            boosterGameOver.gameObject.SetActive(true);
            bestSocre.text = "" + (int)WebViewInterface._Instance.PlayerPoints;
            scoreDisplayed.text = "" + score;
            boosterScore.text = "" + (score * 2);
            totalCoinsText.text = "" + WebViewInterface._Instance.playerCoins;
            playerRank = (int)WebViewInterface._Instance.PlayerRank;
            rankDisplayed.text = "" + playerRank;
        }




    }

    /// <summary>
    /// Flips the persisted preference between 1 and 0, sets both screens' icons and changes the
    /// OneSignal subscription; NotificationButtonGameOverClicked does the same without the log
    /// lines.
    /// </summary>
    public void NotificationButtonClicked()
    {
        if (PlayerPrefs.GetInt("Notification") == 1)
        {
            PlayerPrefs.SetInt("Notification", 0);
            PlayerPrefs.Save();
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[0];
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[0];
            OneSignal.SetSubscription(false);
            Debug.Log("Subscription Set to false");
        }

        else if (PlayerPrefs.GetInt("Notification") == 0)
        {
            PlayerPrefs.SetInt("Notification", 1);
            PlayerPrefs.Save();
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[1];
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[1];
            OneSignal.SetSubscription(true);
            Debug.Log("Subscription Set to true");
        }
    }

    public void NotificationButtonGameOverClicked()
    {
        if (PlayerPrefs.GetInt("Notification") == 1)
        {
            PlayerPrefs.SetInt("Notification", 0);
            PlayerPrefs.Save();
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[0];
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[0];
            OneSignal.SetSubscription(false);
        }

        else if (PlayerPrefs.GetInt("Notification") == 0)
        {
            PlayerPrefs.SetInt("Notification", 1);
            PlayerPrefs.Save();
            notificationButtonmain.GetComponent<Image>().sprite = notificationImage[1];
            notificationButtonOver.GetComponent<Image>().sprite = notificationImage[1];
            OneSignal.SetSubscription(true);
        }
    }

    void PointsUpdated()
    {
        // Fetches points again after the update so the game-over stats show the new best score and
        // rank.
        WebViewInterface._Instance.Get_Points(PointsRecieved);
        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("SCORE_UPDATED");
            }
        }
        else
        {
            _Adtix.SendScreenName("SCORE_UPDATED");
        }
        GoogleAnalyticsV4.instance.LogScreen("SCORE_UPDATED");
    }

    public void LevelCleared()
    {

        //Play success SFX
        soundManager.PlaySuccess();

        // Stores both the new current level and the new max level before any animation, so the
        // reload at the end loads the next level.
        int current = Util.GetCurrentLevel();
        current += 1;
        Util.SetCurrentLevel(current);
        Util.SetMaxLevel(current);

        // Tweens the "Pointer" object up by 50 units over 0.3 seconds, looking it up by name on
        // each step, then slides the wheel out.
        DOVirtual.Float(0, 50, 0.3f, f =>
        {
            GameObject.Find("Pointer").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, f, 0);
        }).SetEase(Ease.InQuad).OnComplete(() =>
        {
            DOMoveLevelOut(() =>
            {
                DOVirtual.DelayedCall(0.1f, () =>
                {


                    // current is already the next level, so current − 1 is the level just cleared:
                    // clearing level 3 gives (4 − 1) % 3 = 0 and may show an ad, while clearing
                    // level 4 gives 1 and shows none. Ads follow levels 3, 6, 9 and so on,
                    // interstitial first in this waterfall.
                    if ((current - 1) % 3 == 0 && !WebViewInterface._Instance._disable_ads)
                    {
                        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
                        {
                            Appodeal.show(Appodeal.INTERSTITIAL);
                            Appodeal.setInterstitialCallbacks(this);
                        }

                        else if (Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO))
                        {
                            Appodeal.setInterstitialCallbacks(this);
                            Appodeal.show(Appodeal.SKIPPABLE_VIDEO);
                            Appodeal.setSkippableVideoCallbacks(this);
                        }

                        else if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
                        {
                            Appodeal.setSkippableVideoCallbacks(this);
                            Appodeal.show(Appodeal.REWARDED_VIDEO);
                            Appodeal.setRewardedVideoCallbacks(this);

                        }
                    }

                    // Runs whether or not an ad was shown, 0.1 seconds after the slide-out ends.
                    Util.ReloadLevel();
                });
            });
        });
    }

    /// <summary>
    /// Slides the wheel from x = 0 to −576 in 0.3 seconds, then runs the callback; DOMoveLevelIn
    /// slides from 576 back to 0 after a 0.1-second delay, so levels leave to the left and enter
    /// from the right.
    /// </summary>
    private void DOMoveLevelOut(System.Action callback)
    {
        float diffx = 576f;
        DOVirtual.Float(0, -diffx, 0.3f, f =>
        {
            wheelParent.anchoredPosition = new Vector3(f, 0, 0);
        }).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    private void DOMoveLevelIn(System.Action callback)
    {
        float diffx = 576f;
        DOVirtual.Float(diffx, 0, 0.3f, f =>
        {
            wheelParent.anchoredPosition = new Vector3(f, 0, 0);
        }).SetDelay(0.1f).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    //Appodeal CallBacks
    public void onRewardedVideoShown()
    {
        // Reports the video to the server, then logs VIDEO_AD_STARTED to both analytics channels;
        // the skippable handler below does the same.
        WebViewInterface._Instance.Ads_Shown("REWARDED_VIDEO", "VIDEO_FINISHED", RewardedShown);

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("VIDEO_AD_STARTED");
            }
        }
        else
        {
            _Adtix.SendScreenName("VIDEO_AD_STARTED");
        }
        GoogleAnalyticsV4.instance.LogScreen("VIDEO_AD_STARTED");
    }
    void RewardedShown()
    {

    }
    public void onSkippableVideoShown()
    {

        WebViewInterface._Instance.Ads_Shown("SKIPPABLE_VIDEO", "SHOWN", SkipShown);

        if (_Adtix == null)
        {
            GameObject adtixInitializer = GameObject.Find("WebViewInterface");

            if (adtixInitializer != null)
            {
                _Adtix = adtixInitializer.GetComponent<AdtixInitializer>();
                _Adtix.SendScreenName("VIDEO_AD_STARTED");
            }
        }

        else
        {
            _Adtix.SendScreenName("VIDEO_AD_STARTED");
        }

        GoogleAnalyticsV4.instance.LogScreen("VIDEO_AD_STARTED");
    }

    void SkipShown()
    {

    }

    public void onBannerShown()
    {
        WebViewInterface._Instance.Ads_Shown("BANNER", "SHOWN", BannerAdShown);
    }

    void BannerAdShown()
    {

    }

    public void onBannerFailedToLoad()
    {
        WebViewInterface._Instance.Ads_Shown("BANNER", "FAILED_TO_LOAD", BannerFailed);
    }

    void BannerFailed()
    {

    }

    public void onSkippableVideoFailedToLoad()
    {
        WebViewInterface._Instance.Ads_Shown("SKIPPABLE_VIDEO", "FAILED_TO_LOAD", SkipFailed);
    }

    void SkipFailed()
    {

    }

    public void onRewardedVideoFailedToLoad()
    {
        WebViewInterface._Instance.Ads_Shown("REWARDED_VIDEO", "FAILED_TO_LOAD", RewardedFailed);
    }

    void RewardedFailed()
    {

    }

    public void onBannerClicked()
    {
        WebViewInterface._Instance.Ads_Shown("BANNER", "CLICKED", BannerClicked);
    }

    void BannerClicked()
    {

    }

    public void onInterstitialClicked()
    {
        WebViewInterface._Instance.Ads_Shown("INTERSTITIAL", "CLICKED", InterstitialClicked);
    }

    void InterstitialClicked()
    {

    }

    public void onSkippableVideoClosed()
    {

        // Only a skipped video pays here: a finished one was paid by onSkippableVideoFinished,
        // which hid pleaseWait.
        if (pleaseWait.activeSelf && (getCoinsScreen.activeSelf || freeCoinScreen.activeSelf))

        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }
    }

    public void onInterstitialClosed()
    {
        // Credits coins for an interstitial closed while a coins screen is open, since
        // interstitials have no finished callback.
        if (getCoinsScreen.activeSelf || freeCoinScreen.activeSelf)
        {
            WebViewInterface._Instance.Watched_Ad_For_Coins(AdWatchedCallback, true);
        }
    }

    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onSkippableVideoLoaded()
    {
        print("Video loaded");
    }

    public void onRewardedVideoLoaded()
    {
        print("Video loaded");
    }

    public void onRewardedVideoClosed()
    {
        print("Video closed");
    }

    public void onBannerLoaded()
    {
        print("banner loaded");
    }

    //Appodeal callback ends

    void OnApplicationQuit()
    {
        // Deleting OneTimeOnly makes the next launch's Start run its first-run block again.
        PlayerPrefs.DeleteKey("OneTimeOnly");
    }

    public void NextHelpScreenButtonClicked()
    {
        helpscreen1.SetActive(false);
        helpscreen2.SetActive(true);
    }

    public void PrevHelpScreenButtonClicked()
    {
        helpscreen1.SetActive(true);
        helpscreen2.SetActive(false);
    }



    public void HelpButtonClicked()
    {
    }

    public void YesButtonClicked()
    {
        Application.Quit();
    }

    public void NoButtonClicked()
    {
        quitPopUp.SetActive(false);
    }

    /// <summary>
    /// Per-frame work: it consumes the Purchaser's static completion flag once to recheck the
    /// revival buttons, pins two objects' scale to 1, reads help-panel swipes, mirrors the coin
    /// balance and spin cost, keeps the watch-and-earn button usable only while some ad is loaded,
    /// and handles the Escape key.
    /// </summary>
    void Update()
    {
        if (Purchaser.transactionComplete)
        {
            if (WebViewInterface._Instance.playerCoins >= WebViewInterface._Instance._live_cost)
            {

                revival3PopupContinue.interactable = true;
                watchandEarn3Popup.interactable = false;
                buyNowRevivalButton.interactable = false;
            }

            Debug.Log("set to false transaction value");
            // Resetting the static flag makes the post-purchase check run once per completed
            // transaction.
            Purchaser.transactionComplete = false;
        }

        Debug.Log("DayBonusClaimed " + WebViewInterface._Instance._day_bonus_claimed);
        partParent.transform.localScale = new Vector3(1, 1, 1);
        wheelParent_Timer.transform.localScale = new Vector3(1, 1, 1);
        if (helpPanel.activeSelf)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    currentPosition = lastPosition = touch.position;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    currentPosition = touch.position;
                }
            }
            // A drag counts on release when the start x minus the end x passes 100 pixels:
            // starting at 500 and lifting at 350 gives 150 and moves to the next page. Setting
            // lastPosition to currentPosition zeroes the difference, so each swipe turns only one
            // page.
            if ((lastPosition.x - currentPosition.x) > 100)
            {
                //move to next helpScreen
                NextHelpScreenButtonClicked();
                lastPosition = currentPosition;
            }

            if ((lastPosition.x - currentPosition.x) < -100)
            {
                //Move to previous helpScreen
                PrevHelpScreenButtonClicked();
                lastPosition = currentPosition;
            }
        }

        totalCoinsText.text = WebViewInterface._Instance.playerCoins.ToString();

        if (WebViewInterface._Instance._isFromGetSpin)
        {
            spinButtonTextAmount.text = "" + WebViewInterface._Instance._spend_coins;
        }

        // The button is enabled while any of the three ad types is loaded and disabled once none
        // is.
        if (!watchAndEarnButton.interactable)
        {
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) || Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO) || Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                watchAndEarnButton.interactable = true;
            }
        }

        else if (watchAndEarnButton.interactable && !Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && !Appodeal.isLoaded(Appodeal.SKIPPABLE_VIDEO) && !Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            watchAndEarnButton.interactable = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // FindGameObjectWithTag returns only an active object tagged "PopUp", so tempPopUp is
            // null when no popup is open.
            tempPopUp = GameObject.FindGameObjectWithTag("PopUp");
            webViewObject = GameObject.Find("WebViewObject");
            // With no popup and no web view, Escape steps back: game over → main menu, get coins →
            // back, main menu → close mode choice or ask to quit, play → ask to quit.
            if (tempPopUp == null && webViewObject == null)
            {
                if (GameOverScreen.activeSelf)
                {
                    MainMenuClicked();
                }

                else if (getCoinsScreen.activeSelf)
                {
                    BackButtonFromGetCoinScreenClicked();
                }

                else if (MainMenuScreen.activeSelf)
                {
                    if (selectGameMode.activeSelf)
                    {
                        selectGameMode.SetActive(false);
                    }

                    else
                    {
                        quitPopUp.SetActive(true);
                    }
                }


                else if (wheelParent_Timer.activeSelf)
                {
                    quitPopUp.SetActive(true);
                }
            }

            else
            {
                // With a popup or web view open, Escape closes the popup on the current screen and
                // destroys any web view, or closes the mode choice; during play it asks to quit.
                if (GameOverScreen.activeSelf)
                {
                    if (tempPopUp != null && tempPopUp.activeSelf)
                    {
                        tempPopUp.SetActive(false);
                        if (webViewObject != null)
                        {
                            Destroy(WebViewInterface._Instance._SampleWebViewObject);
                            Destroy(webViewObject);
                        }
                    }
                }

                else if (getCoinsScreen.activeSelf)
                {
                    if (tempPopUp != null && tempPopUp.activeSelf)
                    {
                        tempPopUp.SetActive(false);
                        if (webViewObject != null)
                        {
                            CloseInstallApps();
                        }
                    }
                }

                else if (freeCoinScreen.activeSelf)
                {
                    if (tempPopUp != null && tempPopUp.activeSelf)
                    {
                        tempPopUp.SetActive(false);
                        if (webViewObject != null)
                        {
                            CloseInstallApps();
                        }
                    }
                }


                else if (selectGameMode.activeSelf)
                {
                    selectGameMode.SetActive(false);
                }

                else if (MainMenuScreen.activeSelf)
                {
                    if (tempPopUp != null && tempPopUp.activeSelf)
                    {
                        tempPopUp.SetActive(false);
                        if (webViewObject != null)
                        {
                            Destroy(WebViewInterface._Instance._SampleWebViewObject);
                            Destroy(webViewObject);
                        }
                    }
                    else if (selectGameMode.activeSelf)
                    {
                        selectGameMode.SetActive(false);
                    }
                }

                else if (wheelParent_Timer.activeSelf)
                {
                    quitPopUp.SetActive(true);
                }
            }
        }

        if (!MainMenuScreen.activeSelf)
        {
            // Once the main menu is hidden, later instances skip opening it in Start.
            mainMenuPressed = false;
        }
    }
}
