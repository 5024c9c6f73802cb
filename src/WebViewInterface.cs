using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.Networking;

public class WebViewInterface : MonoBehaviour 
{
    /// <summary>
    /// Holds the first instance that runs Awake; later instances do not replace it, so every other
    /// script reaches the same fields through this reference.
    /// </summary>
    public static WebViewInterface _Instance;

    [Space(10)]
    public bool _FOR_TESTING_API;

    [Space(10)]
    public string URL = "https://games.rewards.example";

    public Dictionary<int, string> idCountry = new Dictionary<int, string>();
    public List<string> countryList = new List<string>();
    /// <summary>
    /// Receives the whole-number elements of reply arrays from both the daily bonus parser and the
    /// spin parser; Get_Bonus_Amounts and GetSpinCoins each clear it before requesting, so it holds
    /// only the latest of those two replies.
    /// </summary>
    public List<int> bonusList = new List<int>();
	/// <summary>
	/// The BuyCoins lists are appended by AddBuyCoinTitle as matching keys appear anywhere in a
	/// coin or offer wall reply; they are not cleared in this class, so each fetch appends more,
	/// and an index lines up across the lists only when every entry carries every key.
	/// </summary>
	public List<float> BuyCoinsCoins = new List<float>();
	public List<float> BuyCoinsAmount = new List<float>();
	public List<float> BuyCoinsType = new List<float>();
	public List<string> BuyCoinsTitle = new List<string>();
	public List<string> BuyCoinsProductIds = new List<string>();

	/// <summary>
	/// Four slots for in-app coin sources; getInappDic treats a slot as free until it holds a title
	/// key, so each filled slot keeps its contents until something outside this class clears it.
	/// </summary>
	public Dictionary<string, string> inAppDic1 = new Dictionary<string, string>();
	public Dictionary<string, string> inAppDic2 = new Dictionary<string, string>();
	public Dictionary<string, string> inAppDic3 = new Dictionary<string, string>();
	public Dictionary<string, string> inAppDic4 = new Dictionary<string, string>();
	/// <summary>
	/// Fields of the coin source whose source_type prints as 6, stored as printed JSON text.
	/// </summary>
	public Dictionary<string, string> watchAdDic = new Dictionary<string, string>();
	/// <summary>
	/// Fields of the coin source whose source_type prints as 1, stored as printed JSON text.
	/// </summary>
	public Dictionary<string, string> installAdDic = new Dictionary<string, string>();
	/// <summary>
	/// Points at whichever dictionary the coin-source walker is filling. Assigning it makes it
	/// another reference to that dictionary, so writes through it land in installAdDic, watchAdDic
	/// or an in-app slot.
	/// </summary>
	public Dictionary<string, string> tempDic = new Dictionary<string, string>();
    public bool country_updated;
    public bool showDeals;
    /// <summary>
    /// Maps a country name to its numeric id from the country list reply; a repeated name keeps the
    /// last id seen.
    /// </summary>
    public Dictionary<string, float> CountryDic = new Dictionary<string, float>();
    public bool _new_user;
    /// <summary>
    /// Reference to the day dictionary that accessdayBonusArray is filling; until the first day
    /// entry is matched it refers to its own private dictionary, which nothing else reads.
    /// </summary>
    private Dictionary<string, string> tempDicDay = new Dictionary<string, string>();
    /// <summary>
    /// Each day dictionary holds one day's bonus fields as printed JSON text, filled from the
    /// day_bonus array of the login reply.
    /// </summary>
    public Dictionary<string, string> day1Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day2Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day3Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day4Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day5Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day6Dic = new Dictionary<string, string>();
    public Dictionary<string, string> day7Dic = new Dictionary<string, string>();

    /// <summary>
    /// Today's leaderboard rows, collected only until the current_user key is met; these three
    /// lists are appended to and never cleared in this class.
    /// </summary>
    public List<string> PlayerName = new List<string>();
	public List<float> Points = new List<float>();
	public List<float> Money = new List<float>();

	/// <summary>
	/// Previous leaderboard rows, filled only by a request that starts while IsFetched is still
	/// false.
	/// </summary>
	public List<string> PrevPlayerName = new List<string>();
	public List<float> PrevPoints = new List<float>();
	public List<float> PrevMoney = new List<float>();
	public string PrevDate = string.Empty;
    
    public List<float> Amount = new List<float>();
	public List<string> TransactionType = new List<string>();
	public List<string> Message = new List<string>();
	public List<string> UpdatedTime = new List<string>();

	public List<string> OperatorName = new List<string>();
	public List<string> OperatorID = new List<string>();
	public List<string> CircleName = new List<string>();
	public List<string> CircleID = new List<string>();

	public List<float> payTMAmount = new List<float>();
	public List<string> payTMTransactionType = new List<string>();
	public List<string> payTMMessage = new List<string>();
	public List<string> payTMStatus = new List<string>();
	public List<string> payTMUpdatedTime = new List<string>();

	/// <summary>
	/// Previous-session winners from the hourly contest reply. PrevSessionPoints only receives
	/// points values after the winners key has been seen; names and amounts are appended whenever
	/// those keys appear.
	/// </summary>
	public List<string> PrevSessionPlayerName = new List<string>();
	public List<string> PrevSessionPoints = new List<string>();
	public List<float> PrevSessionMoney = new List<float>();
	public string PrevSessionTime = string.Empty;

	/// <summary>
	/// Top winners of the previous session, appended from the topname, toppoints and topamount keys
	/// of the hourly contest reply.
	/// </summary>
	public List<string> PrevSessionTopPlayerName = new List<string>();
	public List<float> PrevSessionTopPoints = new List<float>();
	public List<float> PrevSessionTopMoney = new List<float>();
	public string PrevSessionTopTime = string.Empty;

	public string smartLink;
    public string sSessionTime;
    public string sSessionEndsIn;
    public string sContestMessage;
    public string sPreviosMessage;
    public float sTotalPointsEarned = 0.0f;
    /// <summary>
    /// Reset to false before each leaderboard walk and set when a current_user key is met; while it
    /// is set, later name, points and amount values are skipped.
    /// </summary>
    public bool IsCurrentUserFlag = false;
    public int OperatorCount = 0;
    public int CircleCount = 0;
    public float AvailableAmount = 0.0f;
    public float PlayerPoints = 0.0f;
    /// <summary>
    /// Set from game_id in the game-initialize reply and sent back with points updates, revive
    /// tokens and termination, so GameInitialize has to succeed before those calls.
    /// </summary>
    public float Game_ID = 0.0f;
    public float UserScoreInCurrSession = 0.0f;
    public float PlayerRank = 0.0f;
    public string fail_message;
    public string succ_message;
    public string help_1;
    public string help_2;
    public string help_3;
    public string help_4;
    public string lowest_inapp;
    public string game_start_txt;
    public string free_coins_txt_1;
    public string free_coins_txt_2;
    public string free_coins_txt_3;
    /// <summary>
    /// Login-style status of the last country update, truncated to int, e.g. 200.
    /// </summary>
    public int statusCountry;
    public string timer;
	public string _PayTmMsg = string.Empty;
	public string _PayTmRequestStatus = string.Empty;
	public string _YesterdayMsg = string.Empty;
	public string boosterMain;
	public string booster_inapp;
	public string _YesterdayTitle = string.Empty;
	public string _SubScriptionMsg = string.Empty;
	public string _subscriptionURL;
	public string _shareMessage;
	public string _MaxGameMessage;
	public string _ShareCode;
	public string _ShareURLDisplay;
	public string _ReferralMessage;
	public string _InstallMessage;
    public string _usedReferalCode;
    public string currency_text;

    public int _YesterdayStatus = 0;
	public int _SubscriptionStatus = 0;
	public int _YesterdaysWinningAmount = 0;
	public int _SubscriptionFlag = 0;
	public bool IsPayTmDataRecieved = false;
    public bool _IsRechargeHistoryRecieved;
    public bool _IsDailyBonusAvailable;
    public bool _CanRevive = false;
	public bool _can_getSpinWheel = false;
	public bool _isFromGetSpin;
	public bool _YesterdayDataRecieved = false;
	public bool _SubscriptionDataRecieved = false;
	public bool _AllowToPlayGame = false;
	public bool _IsDataRecieved = false;
	public bool _isUpdatePointsDataRecieved = false;
	public bool _IsValidReferral = false;
    public bool IsFromPush = false;
    public bool IsMaxGameReached = false;
    public bool IsAllowNotifiedPlayer = false;
    public bool IsUpdateAvailable = false;
    public bool _IsGameInitialized = false;
    public bool _IsGameTerminated = false;
    public bool _IsTodaysLBDataRecieved = false;
    public bool _IsYesterdaysLBDataRecieved = false;
    public bool _disable_ads = false;
    public int _day_bonus_claimed;
    public int top_prize;
    public int total_prize;

    /// <summary>
    /// Counts name keys seen by both leaderboard handlers; nothing in this class resets it.
    /// </summary>
    private int rank;
    /// <summary>
    /// Set when a previous leaderboard reply contains a winners key; once true, Get_PrevLeaderBoard
    /// no longer starts its request and its callback is never invoked.
    /// </summary>
    public bool IsFetched = false;
    public bool  _IsFeedbackRecieved = false;

    public int _country_id;

    public string invite_text;
    public string invite_code;

    public bool _bHistory = false;
	public float _fContestStatus = 0.0f;
	public float _fContestFlag = 0.0f;
	public float _fContestWinnersFlag = 0.0f;
	public float _fTopWinnersFlag = 0.0f;
	public float _fLuckyWinnersFlag = 0.0f;
	public float _fGamesPlayedInThisSession = 0.0f;
	public float _fGamesWonInThisSession = 0.0f;
	public string _strContestMessage = string.Empty;
	public string _strContestExtraMessage = string.Empty;
	public string _strTopWinnersHeaderMessage;
	public string _strLuckyWinnersHeaderMessage;
	public string _strLuckyWinnersPassiveMessage = string.Empty;
	public string _strTopWinnersPassiveMessage = string.Empty;
    /// <summary>
    /// Cleared before each hourly contest parse and set by the winners key, so later points values
    /// are treated as previous-session entries rather than the player's own total.
    /// </summary>
    bool IsWinners = false;
	
    /// <summary>
    /// Pieces of the screens string from the earn-credits reply, split on commas and periods.
    /// </summary>
    public string [] strArr;

	public string _VideoMsg;
	public string _InviteMsg;
	public string _InstallMsg;
	public string _InfoMsg;

	public int _CreditsAvailable = 0;
	public int _ExtraCredits = 0;
	public int _DailypassFlag = 0;
    public int _NotificationFlag = 0;
    public int _bonus_coins;
    public int _spend_coins;
    public int _disable_coins;
    public int _daily_bonus;
    public int min_inapp;

	/// <summary>
	/// Session token decrypted from the login reply by GetToken; every Encrypt helper and
	/// NonEncryptedToken embeds it in the text it builds.
	/// </summary>
	public string _Token;
    public string _oneSignalLink;
    public string _teaser;
    public string _disabled_msg;
    public string _isRoot;
	/// <summary>
	/// Set by the internet check coroutine: true for a non-empty successful reply, false for an
	/// empty reply or an error.
	/// </summary>
	public bool _IsInternetAvailable = false;

    public float _off_coins;
    public float _org_coins;
    public float offer_amount;

    /// <summary>
    /// Prefab instantiated by OfferWall; it has to carry a SampleWebView component.
    /// </summary>
    public GameObject _SampleWebView;
	private SampleWebView _SampleWebViewInstance;
	public GameObject _Status;
    /// <summary>
    /// Holds the most recent offer wall copy; each OfferWall call replaces this reference with a
    /// new instance.
    /// </summary>
    public GameObject _SampleWebViewObject;
    private GameObject tempAppListGO;
    public float nr_coins;
    public float r_coins;
    public string _NotificationText;
    public string _NotificationMessage;
    public string _InitiatingMessage;
    public string _InitiatingTitle;
    public string _ScreensToShow;
    public string _CreditsMessage;
    public string _CreditsTitle;
    public string _offer_id;
    public string _image_url;
    public string _offer_product_id;
    public string _GameURL;
    
    public float _InitiatingFlag = 0.0f;
    public float playerCoins;
    /// <summary>
    /// Coin cost of a revive as last reported by the game-initialize or revive reply; its text form
    /// is embedded in the revive token.
    /// </summary>
    public float _live_cost;

    // Init

    void Awake ()
	{
        // Only the first instance becomes the shared one and survives scene loads; the device
        // lookups below still run on every instance.
        if(_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Must run before login because, besides returning the hashed id, it stores the raw
        // telephony id in DeviceData.DeviceIMEI, which is sent in every IMEI header and in login
        // keys 2 and 7.
        DeviceData.DeviceID = generateDeviceUniqueIdentifier(false);
        // Besides returning the Unity device identifier, this fills DeviceData.AppBundleNum and
        // DeviceData.AppVersion; login sends the version as key5.
        DeviceData.UnityUniqueNum = GetUnityUniqueNum();
        DeviceData.AndroidID = GetAndroidID();
        // A single space, sent as key4 of the login form unless something else replaces it before
        // login.
        DeviceData.Country = " ";
        // Advertising id for login key8; this and the other lookups go through the Android Java
        // bridge, so Awake assumes an Android device.
        DeviceData.GoogleAdId = GetGoogleAdID();
        DeviceData.DeviceModel = GetDeviceModel();
        DeviceData.DeviceOS = GetDeviceOS();
	 }

	void Start()
	{
        // Recomputes the hashed id after Awake, which also writes DeviceData.DeviceIMEI again.
        DeviceData.DeviceID = generateDeviceUniqueIdentifier(false);
        
        // Runs at startup, before any login in this class, so _Token may still be unset when the
        // wallet check builds its APP-KEY header.
        checkForWalletApp();
	}

    void checkForWalletApp()
    {
        // IsAppInstalled returns false both for a missing package and for any lookup failure;
        // either way the wallet check request is started, with a callback that does nothing.
        if(IsAppInstalled("com.mivivel.wallet"))
        {
        }
        else
        {
            Wallet_Check(walletCheckResponce);
        }
    }

    /// <summary>
    /// Chooses the dictionary that the following coin-source fields go into, keyed by the printed
    /// source_type: 1 selects installAdDic, 6 watchAdDic and 7 the next free in-app slot. Any other
    /// value leaves tempDic where it was, so that entry's fields join whichever dictionary the
    /// previous entry used.
    /// </summary>
    void getDictionary(string typeStr)
    {
        switch(typeStr)
        {
            case "1":
                tempDic = installAdDic;
                break;
            case "6":
                tempDic = watchAdDic;
                break;
            case "7":
                tempDic = getInappDic();
                break;
        }       
    }

    /// <summary>
    /// Returns the first in-app slot lacking a title key. Example: with inAppDic1 already holding a
    /// title and inAppDic2 empty, it returns inAppDic2. When all four slots hold titles it returns
    /// the current tempDic, so a fifth type-7 source writes into whatever dictionary was filled
    /// last.
    /// </summary>
    Dictionary<string, string> getInappDic()
    {
        Dictionary<string, string> tempDicReturn;
        if(!(inAppDic1.ContainsKey("title")))
        {
            tempDicReturn = inAppDic1;
        }
        else
        {
            if(!(inAppDic2.ContainsKey("title")))
            {
                tempDicReturn = inAppDic2;
            }
            else
            {
                if(!(inAppDic3.ContainsKey("title")))
                {
                    tempDicReturn = inAppDic3;
                }
                else
                {
                    if(!(inAppDic4.ContainsKey("title")))
                    {
                        tempDicReturn = inAppDic4;
                    }
                    else
                    {
                        tempDicReturn = tempDic;
                    }
                }
            }
        }
        return tempDicReturn;
    }

    void walletCheckResponce()
    {

    }

    /// <summary>
    /// Asks the Android package manager for a launch intent; a package with no launchable activity
    /// counts as not installed, and any exception from the lookup is caught and also yields false.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {    
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch(Exception)
        {
        }
         
        if (launchIntent == null)
        {           
            return false; 
        }
        else
        {           
            return true;
        }  
    }

    void offerwallcalllback()
    {
    }

    /// <summary>
    /// Parses a coin-list reply from Get_Coins; accessData hands its keys to AddBuyCoinTitle, not
    /// to the leaderboard handlers.
    /// </summary>
    private void ProcessLeaderBoardData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessData(j, pCallback);
    }

    /// <summary>
    /// Feeds previous leaderboard replies to accessDataInPrev, whose handler fills the Prev lists
    /// and may set IsFetched.
    /// </summary>
    private void ProcessPrevLeaderBoard(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessDataInPrev(j, pCallback);
    }
    /// <summary>
    /// The Proces wrappers below each parse the text once and hand the tree to one walker; any
    /// parse result, including an empty object, is walked without further checks.
    /// </summary>
    private void ProcesGetPoints(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessPoints(j, pCallback);
    }
    private void ProcesUpdatePoints(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessUpdatePoints(j, pCallback);
    }
    private void ProcesGetBonusAmounts(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGetBonusAmounts(j, pCallback);
    }
    private void ProcesGameInitialized(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGameInitialized(j, pCallback);
    }
    private void ProcesGameTerminated(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGameTerminated(j, pCallback);
    }
    private void ProcesNotification(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessNotification(j, pCallback);
    }
    private void ProcesFeedback(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessFeedback(j, pCallback);
    }
    private void ProcessPurchaseCoinsData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessPurchaseCoinsData(j, pCallback);
    }
    private void ProcessPayTMHistoryData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accesspayTMHistory(j, pCallback);
    }
    private void ProcessPayTmData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessPayTMRequest(j, pCallback);
    }
    private void ProcessmyYesterdayData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        AccessmyYesterdayData(j, pCallback);
    }
    private void ProcessmySubscriptionData(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        AccessmySubscriptionData(j, pCallback);
    }
    private void ProcesHourlySession(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessHourlySession(j, pCallback);
    }
    private void ProcesReferralSession(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessReferral(j, pCallback);
    }
    private void ProcesTemporaryBan(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessTemporaryBan(j, pCallback);
    }
    private void ProcesEarnCredits(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessEarnCredits(j, pCallback);
    }
    /// <summary>
    /// Shares accessData with ProcessLeaderBoardData, so offer wall replies fill the same buy-coin
    /// lists and the smart link, teaser and coin-source fields.
    /// </summary>
    private void ProcesOfferWall(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessData(j, pCallback);
    }
    private void ProcesExtraCredits(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessExtraCredits(j, pCallback);
    }
    private void ProcesDailyPass(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessDailyPass(j, pCallback);
    }
    private void ProcesUpdateCredits(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessUpdateCredits(j, pCallback);
    }

    /// <summary>
    /// Posts the country choice with an empty form body. COUNTRY-ID comes from the _country_id
    /// field and INVITE from _usedReferalCode, so both fields have to be set before calling.
    /// </summary>
    public void Update_Country(Callback pCallback, float id, string referalCode)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-ID"] = "4";
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["COUNTRY-ID"] = _country_id.ToString();
        headers["INVITE"] = _usedReferalCode;
        string pURL = URL + "/v1/update_country";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(WaitForCountryUpdate(www, pCallback));
    }

    /// <summary>
    /// Same request as Update_Country, except that the INVITE header is added only when referalCode
    /// is non-null, and its value still comes from _usedReferalCode.
    /// </summary>
    public void SetCountry(Callback pCallback, float id, string referalCode)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-ID"] = "4";
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["COUNTRY-ID"] = _country_id.ToString();
        if(referalCode != null)
        {
            headers["INVITE"] = _usedReferalCode;
        }
        string pURL = URL + "/v1/update_country";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(WaitForCountryUpdate(www, pCallback));
    }

    /// <summary>
    /// Walks the day_bonus value. For an array, each entry's day text picks which day dictionary to
    /// fill, Day 1 to Day 6 or Day 7+, and then the entry's fields are written into it. Example: an
    /// entry with day Day 2 and coins 20 leaves day2Dic holding day and coins. An entry whose day
    /// matches none of these is written into whichever dictionary the previous entry used.
    /// </summary>
    private void accessdayBonusArray(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                // Values are stored as printed JSON text, and nested objects are walked too, so
                // their inner keys land in the same day dictionary as the outer ones.
                tempDicDay[key] = j.Print(false);
                accessdayBonusArray(j);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                if(j.GetField("day").str == "Day 1")
                {
                    tempDicDay = day1Dic;
                }
                else if(j.GetField("day").str == "Day 2")
                {
                    tempDicDay = day2Dic;
                }
                else if(j.GetField("day").str == "Day 3")
                {
                    tempDicDay = day3Dic;
                }
                else if(j.GetField("day").str == "Day 4")
                {
                    tempDicDay = day4Dic;
                }
                else if(j.GetField("day").str == "Day 5")
                {
                    tempDicDay = day5Dic;
                }
                else if(j.GetField("day").str == "Day 6")
                {
                    tempDicDay = day6Dic;
                }
                else if(j.GetField("day").str == "Day 7+")
                {
                    tempDicDay = day7Dic;
                }
                accessdayBonusArray(j);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Calls back only after a successful, non-empty reply has been parsed; an empty body or a
    /// request error leaves the callback uncalled, the error being only logged.
    /// </summary>
    IEnumerator WaitForCountryUpdate(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    // Parsing happens before the callback so the country fields are current when
                    // the caller reads them.
                    UpdateCountryData(www.text, pCallback);
                    pCallback();
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    public void UpdateCountryData(string json, Callback pCallback)
    {
        JSONObject j = new JSONObject(json);
        accessUpdateCountryData(j, pCallback);
    }

    /// <summary>
    /// Children are walked before their own key is handled, so for nested objects the inner keys
    /// update fields first and the outer key last.
    /// </summary>
    private void accessUpdateCountryData(JSONObject j, Callback pCallback)
    {
        switch (j.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < j.list.Count; i++)
            {
                string key = j.keys[i];
                JSONObject jj = j.list[i];
                accessUpdateCountryData(jj, pCallback);
                AddUpdateCountryData(key, jj, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject jj in j.list)
            {
                accessUpdateCountryData(jj, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    private void AddUpdateCountryData(string key, JSONObject obj, Callback pCallback)
    {
        switch (key)
        {
            case "msg":
            fail_message = obj.str;
            Debug.Log(obj.str);
            break;
            case "status":
            // The status number is truncated by the int cast, e.g. 200.0 becomes 200.
            statusCountry = (int)obj.n;
            Debug.Log(obj.str);
            break;
            case "currency_text":
            Debug.Log(obj.str);
            currency_text = obj.str;
            break;
            case "total_prize":
            total_prize = (int)obj.n;
            break;
            case "top_prize":
            top_prize = (int)obj.n;
            break;
            case "succ_message":
            succ_message = obj.str;
            break;
        }
    }

    /// <summary>
    /// Posts the chosen bonus_id to the daily bonus endpoint; the reply is only logged, so the
    /// callback is the caller's only signal that the request finished.
    /// </summary>
    public void UpdateDailyBonus(int bonusID, Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        form.AddField("bonus_id", bonusID);
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        string pURL = URL + "/v1/method46";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(WaitForUpdateDailyBonus(www, pCallback));
    }

    /// <summary>
    /// Calls back once on any successful reply, empty or not, but never on a request error.
    /// </summary>
    IEnumerator WaitForUpdateDailyBonus(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    ProcessUpdateBonusData(www.text, pCallback);
                    pCallback();
                }
                else
                {
                    pCallback();
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    private void ProcessUpdateBonusData(string jsonData, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonData);
        accessUpdateBonusData(j, pCallback);
    }

    private void accessUpdateBonusData(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddUpdateBonusData(key, j, pCallback);
                accessUpdateBonusData(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessUpdateBonusData(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    private void AddUpdateBonusData(string key, JSONObject obj, Callback pCallback)
    {
        switch (key)
        {
            case "msg":
            Debug.Log(obj.str);
            break;
            case "status":
            Debug.Log(obj.str);
            break;
        }
    }

    /// <summary>
    /// Requests the country list with no body and the auth headers; the reply fills countryList and
    /// CountryDic.
    /// </summary>
    public void GetCountry(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/country_list";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitForCountryData(www, pCallback));
    }

    /// <summary>
    /// Calls back after parsing a non-empty reply or directly on an empty one; a request error is
    /// only logged and produces no callback.
    /// </summary>
    IEnumerator WaitForCountryData(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    ProcessCountryData(www.text, pCallback);
                    pCallback();
                }
                else
                {
                    pCallback();
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    private void ProcessCountryData(string jsonData, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonData);
        accessCountryData(j, pCallback);
    }

    /// <summary>
    /// Applied to the value under the country key. Each array entry is expected to carry name and
    /// id; the name maps to the id in CountryDic, so an entry named A with id 3 sets CountryDic of
    /// A to 3.
    /// </summary>
    private void accessDataForCountryData(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                accessDataForCountryData(j);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                CountryDic[j.GetField("name").str] = j.GetField("id").f;
                accessDataForCountryData(j);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Walks the whole reply post-order. Because it also descends into the country array, each name
    /// key inside it reaches AddCountryData and is appended to countryList, in addition to the
    /// CountryDic entry made from the country key.
    /// </summary>
    private void accessCountryData(JSONObject j, Callback pCallback)
    {
        switch (j.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < j.list.Count; i++)
            {
                string key = j.keys[i];
                JSONObject jj = j.list[i];
                accessCountryData(jj, pCallback);
                AddCountryData(key, jj, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject jj in j.list)
            {
                accessCountryData(jj, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    private void AddCountryData(string key, JSONObject obj, Callback pCallback)
    {
        switch (key)
        {
            case "status":
            break;
            case "message":
            break;
            case "success":
                Debug.Log("Success");
            break;
            case "country":
                // Fills CountryDic from the array under this key; the recursion that already ran
                // has appended the same entries' names to countryList.
                accessDataForCountryData(obj);
            break;
            case "id":
                Debug.Log("id");
            break;
            case "name":
                // countryList is not cleared, so calling GetCountry again appends every name a
                // second time.
                countryList.Add(obj.str);
            break;
            case "symbol":
                Debug.Log("Symmbol");
            break;
        }
    }

    /// <summary>
    /// Reports an ad display, with adType as key1 and the user interaction as key2.
    /// </summary>
    public void Ads_Shown(string adType, string userInteraction, Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        form.AddField("key1", adType);
        form.AddField("key2", userInteraction);
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method50";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(WaitforAdsShown(www, pCallback));
    }

    /// <summary>
    /// On a non-empty reply the callback runs only from the status handler, once for each status
    /// key found; a reply without status never calls back, and neither does a request error.
    /// </summary>
    IEnumerator WaitforAdsShown(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesAdsShown(www.text, pCallback);
            }
            else
            {
                pCallback();
            }
        }
    }

    private void ProcesAdsShown(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessAdsShown(j, pCallback);
    }

    private void accessAdsShown(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddAdsShownData(key, j, pCallback);
                accessAdsShown(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessAdsShown(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// The callback fires when status is reached, whatever its value.
    /// </summary>
    private void AddAdsShownData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "status":
            {
                pCallback();
            }
            break;
        }
    }

    /// <summary>
    /// Fetches the push link with a body-less request; the reply's link key fills _oneSignalLink.
    /// </summary>
    public void GetPushLink(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/disurl";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforGetPushLinkRequest(www, pCallback));
    }

    /// <summary>
    /// Calls back after parsing or directly on an empty body; a request error produces no callback.
    /// </summary>
    IEnumerator WaitforGetPushLinkRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesGetPushLink(www.text, pCallback);
                pCallback();
            }
            else
            {
                pCallback();
            }
        }
    }

    private void ProcesGetPushLink(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGetPushLink(j, pCallback);
    }

    private void accessGetPushLink(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGetPushLinkData(key, j, pCallback);
                accessGetPushLink(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessGetPushLink(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    private void AddGetPushLinkData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "link":
                _oneSignalLink = jObj.str;
            break;
        }
    }   
    
    /// <summary>
    /// Sends the coin price from _disable_coins, which the login reply sets through disable_coins,
    /// so login should have run first.
    /// </summary>
    public void DisableAds_By_Coins(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        headers["COINS"] = _disable_coins.ToString();
        string pURL = URL + "/v1/disable_ad";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(WaitforDisableAdsByCoinsRequest(www, pCallback));
    }

    /// <summary>
    /// A non-empty reply calls back only through the status handler; an empty reply calls back
    /// here; an error never does.
    /// </summary>
    IEnumerator WaitforDisableAdsByCoinsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesDisableAdsByCoins(www.text, pCallback);
            }
            else
            {
                pCallback();
            }
        }
    }
    private void ProcesDisableAdsByCoins(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessDisableAdsByCoins(j, pCallback);
    }

    private void accessDisableAdsByCoins(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddDisableAdsByCoinsData(key, j, pCallback);
                accessDisableAdsByCoins(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessDisableAdsByCoins(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
	}
	    
	/// <summary>
	/// Pre-order walk for the points reply: each key is handled before its children, in the order
	/// the keys appear.
	/// </summary>
	private void accessPoints(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddPointsData(key, j, pCallback);
		        accessPoints(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessPoints(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	/// <summary>
	/// Pre-order walk for purchase, watch-ad and disable-ads replies; only total_coins and
	/// disable_ads change state.
	/// </summary>
	private void accessPurchaseCoinsData(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddPurchaseCoinsData(key, j, pCallback);
		        accessPurchaseCoinsData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessPurchaseCoinsData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}   

    /// <summary>
    /// Sends a JSON body whose payload holds a category: earned_coins when adType is true,
    /// interstitial_coins when false.
    /// </summary>
    public void Watched_Ad_For_Coins(Callback pCallback, bool adType)
    {
        string categoryWatchAd = string.Empty;
        if (adType == true)
        {
            categoryWatchAd = "earned_coins";
        }
        else
        { 
            categoryWatchAd = "interstitial_coins";
        }

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        // Replaces the form's default content type so the server reads the bytes as JSON.
        headers["Content-Type"] = "application/json";
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method30";
        JSONObject postData = new JSONObject(JSONObject.Type.OBJECT);
        postData.AddField("category", categoryWatchAd);       
        JSONObject postDataM = new JSONObject(JSONObject.Type.OBJECT);
        postDataM.AddField("payload", postData);
        string postDataM_Json = postDataM.Print(false);
        // The UTF-8 bytes of the compact JSON text form the body; the form itself only contributes
        // its header dictionary.
        byte[] postDataM_JsonToSend = new System.Text.UTF8Encoding().GetBytes(postDataM_Json);
        WWW www = new WWW(pURL, postDataM_JsonToSend, headers);
        
        // Reuses the purchase coroutine, so total_coins and disable_ads in the reply update
        // playerCoins and _disable_ads before the callback.
        StartCoroutine(PurchaseCoinsRequest(www, pCallback));
    }

    /// <summary>
    /// coinsToDeduct is appended as key1 in the query string of a body-less request.
    /// </summary>
    public void ReviveGame(Callback pCallback, string coinsToDeduct)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        // Overwrites the token set just above; the revive token also embeds Game_ID,
        // DeviceData.ReviveCount and the current _live_cost, so those have to be current when this
        // runs.
        headers["APP-KEY"] = EncryptTokeninRevive(_Token, Game_ID, DeviceData.ReviveCount, _live_cost.ToString(), 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method44?key1="+ coinsToDeduct;
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforReviveGameRequest(www, pCallback));
    }

    /// <summary>
    /// The callback comes from the status handler on a non-empty reply, directly on an empty one,
    /// and not at all on error.
    /// </summary>
    IEnumerator WaitforReviveGameRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesReviveGame(www.text, pCallback);
            }
            else
            {
                pCallback();
            }
        }
    }
    private void ProcesReviveGame(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessReviveGame(j, pCallback);
    }

    private void accessReviveGame(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddReviveGameData(key, j, pCallback);
                accessReviveGame(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessReviveGame(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Builds comma-joined plain text of time, token, random number, game id, revive count, cost
    /// and placement, then encrypts it. Example: at 00:00:02 with token t, random 123456, game 7,
    /// count 1, cost 50 and placement 1, the text is 2000000,t,123456,7,1,50,1 before encryption.
    /// </summary>
    private string EncryptTokeninRevive(string pToken,float GameID,int revCount,string replayCoins, int Placement)
    {
        // Time of day restarts at local midnight, so the leading number only grows within one day;
        // the factor 1000 turns milliseconds into microsecond units, e.g. 2000 ms becomes 2000000.
        TimeSpan ts = System.DateTime.Now.TimeOfDay;
        double milliSeconds = ts.TotalMilliseconds * 1000;
        
        // Six-digit random value from 100000 to 999998; see SecureRandomRange for why the upper
        // bound is excluded.
        int rand = SecureRandomRange(100000, 999999);
        string gameTempString = milliSeconds + "," + pToken + "," + rand + "," + GameID + "," + revCount + "," + replayCoins + "," + Placement;

        return EncryptData(gameTempString); 
    }

    private void AddPurchaseCoinsData(string pKey, JSONObject jObj, Callback pCallback)
    {
        Debug.Log(pKey);
        switch (pKey)
        {
            case "total_coins":
            // Coin balance shared by many handlers; the last reply parsed wins.
            playerCoins = jObj.n;
            Debug.Log(playerCoins);
            break;
            case "disable_ads":
            _disable_ads = jObj.b;
            // Requires an active object named Canvas that carries a GameManager; this call runs
            // whenever the key is present, whether its value is true or false.
            GameObject.Find("Canvas").GetComponent<GameManager>().DisableAds();
            break;
        }
    }  

	/// <summary>
	/// Pre-order walk for the points-update reply; the handler calls back at status.
	/// </summary>
	private void accessUpdatePoints(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddUpdatePointsData(key, j, pCallback);
                accessUpdatePoints(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessUpdatePoints(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Pre-order walk: each key is handled before its children, in the order the keys appear, which
    /// decides whether status or title triggers the callback first.
    /// </summary>
    private void accessGameInitialized(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGameInitializedData(key, j, pCallback);
                accessGameInitialized(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessGameInitialized(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Pre-order walk for the termination reply; the handler calls back at status.
    /// </summary>
    private void accessGameTerminated(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGameTerminatedData(key, j, pCallback);
                accessGameTerminated(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessGameTerminated(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }
    /// <summary>
    /// Pre-order walk for the notification reply; title and failed status both call back.
    /// </summary>
    private void accessNotification(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddNotificationData(key, j, pCallback);
                accessNotification(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessNotification(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Pre-order walk for the feedback reply; the handler calls back at status.
    /// </summary>
    private void accessFeedback(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddFeedbackData(key, j, pCallback);
                accessFeedback(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessFeedback(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// Pre-order walk for the earn-credits reply; the callback fires at the message key.
    /// </summary>
    private void accessEarnCredits(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        EarnCreditsData(key, j, pCallback);
		        accessEarnCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessEarnCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	/// <summary>
	/// Pre-order walk for the extra-credits reply; message and credits keys each call back.
	/// </summary>
	private void accessExtraCredits(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        ExtraCreditsData(key, j, pCallback);
		        accessExtraCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessExtraCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	/// <summary>
	/// Pre-order walk for the daily pass reply; the handler calls back at status.
	/// </summary>
	private void accessDailyPass(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        DailyPassData(key, j, pCallback);
		        accessDailyPass(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessDailyPass(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	/// <summary>
	/// Pre-order walk for the update-credits reply; the handler calls back at status.
	/// </summary>
	private void accessUpdateCredits(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        UpdateCreditsData(key, j, pCallback);
		        accessUpdateCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessUpdateCredits(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}    

	/// <summary>
	/// Pre-order walk shared by the coin list and offer wall replies; each key goes to
	/// AddBuyCoinTitle before its value is descended into.
	/// </summary>
	private void accessData(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddBuyCoinTitle(key, j, pCallback);
		        accessData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}

    /// <summary>
    /// Walks the daily bonus reply; besides the keyed handler, bare array elements are collected
    /// into bonusList.
    /// </summary>
    private void accessGetBonusAmounts(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGetBonusAmounts(key, j, pCallback);
                accessGetBonusAmounts(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                // Each array element's number, cast to int, is appended; Get_Bonus_Amounts clears
                // the list first, so an array of 10, 20 and 50 leaves exactly those three entries.
                bonusList.Add((int)j.n);
                accessGetBonusAmounts(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }   

     /// <summary>
     /// Same shape as the daily bonus walker and appends into the same bonusList, which
     /// GetSpinCoins clears first.
     /// </summary>
     private void accessGetSpinCoins(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGetSpinCoins(key, j, pCallback);
                accessGetSpinCoins(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                bonusList.Add((int)j.n);
                accessGetSpinCoins(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

	/// <summary>
	/// Unlike the switch-based walkers, this loops over the children of any node that has them and
	/// passes keys only for objects; array elements are descended into without a key. The null
	/// check on list skips leaf values.
	/// </summary>
	private void accessDataInToday(JSONObject obj, Callback pCallback)
	{
		for (int i = 0; obj.list != null && i < obj.list.Count; i++)
		{
		    if (obj.type == JSONObject.Type.OBJECT)
		    {
		        // Keys are passed before the child is walked, so a current_user key sets the flag
		        // before its own name, points and amount are seen.
		        AddPlayerName(obj.keys[i], obj.list[i], pCallback);
		    }
		    accessDataInToday(obj.list[i], pCallback);
		}
	}

	private void accessDataInPrev(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddPrevPlayerName(key, j, pCallback);
		        accessDataInPrev(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessDataInPrev(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}

	}
  	
  	private void accesspayTMHistory(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        payTMTransferHistoryData(key, j, pCallback);
		        accesspayTMHistory(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accesspayTMHistory(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	
	private void accessPayTMRequest(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddPayTmCallBack(key, j, pCallback);
                accessPayTMRequest(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessPayTMRequest(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }
	
	private void AccessmyYesterdayData(JSONObject obj, Callback pCallback)
	{
    		switch (obj.type)
    		{
    		    case JSONObject.Type.OBJECT:
    		    for (int i = 0; i < obj.list.Count; i++)
    		    {
    		        string key = obj.keys[i];
    		        JSONObject j = obj.list[i];
    		        AddYesterdayData(key, j, pCallback);
    		        AccessmyYesterdayData(j, pCallback);
    		    }
    		    break;
    		    case JSONObject.Type.ARRAY:
    		    foreach (JSONObject j in obj.list)
    		    {
    		        AccessmyYesterdayData(j, pCallback);
    		    }
    		    break;
    		    case JSONObject.Type.STRING:
    		    break;
    		    case JSONObject.Type.NUMBER:
    		    break;
    		    case JSONObject.Type.BOOL:
    		    break;
    		    case JSONObject.Type.NULL:
    		    break;
    		}
	}
	
	private void AccessmySubscriptionData(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddSubscriptionData(key, j, pCallback);
		        AccessmySubscriptionData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        AccessmySubscriptionData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	
	private void accessHourlySession(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddHourlySessionData(key, j, pCallback);
		        accessHourlySession(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessHourlySession(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
	
	private void accessReferral(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddRefferralData(key, j, pCallback);
		        accessReferral(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessReferral(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}    
	}
	
	private void accessTemporaryBan(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddTemporaryBanData(key, j, pCallback);
		        accessTemporaryBan(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessTemporaryBan(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}

	/// <summary>
	/// Collects rows until current_user appears; after that, remaining name, points and amount
	/// values are ignored. Example: rows A and B, then a current_user block, then row C leave only
	/// A and B. A status of 200 marks today's board as received.
	/// </summary>
	private void AddPlayerName(string pKey, JSONObject jObj, Callback pCallback)
	{
		switch (pKey)
		{
		    case "name":
                if (IsCurrentUserFlag)
                {
                    return;
                }

		        PlayerName.Add(jObj.str);
		        // Counted for every collected name.
		        rank++;
		    break;
		    case "points":
                if (IsCurrentUserFlag)
                {
                    return;
                }
		        Points.Add(jObj.n);
		    break;
		    case "current_user":
                IsCurrentUserFlag = true; 
		    break;
		    case "amount":
                if (IsCurrentUserFlag)
                {
                    return;
                }
		        Money.Add(jObj.n);
		    break;
		    case "status":
		      if(jObj.n == 200)
		      {
		        _IsTodaysLBDataRecieved = true;
		      }
		      else
		      {
		        _IsTodaysLBDataRecieved = false;
		      }
			break;
		}
	}
	
	/// <summary>
	/// Fills the previous-board lists. Unlike today's board, every name, points and reward_amount
	/// value is kept, with no current-user cut-off.
	/// </summary>
	private void AddPrevPlayerName(string pKey, JSONObject jObj, Callback pCallback)
	{
	    switch (pKey)
		{
		    case "name":
		        PrevPlayerName.Add(jObj.str);
		        rank++;
		    break;
		    case "points":
		        PrevPoints.Add(jObj.n);
		    break;
		    case "winners":
		        // Marks the previous board as fetched; from then on Get_PrevLeaderBoard skips its
		        // request.
		        IsFetched = true;
		         
		    break;
		    case "reward_amount":
		        PrevMoney.Add(jObj.n);
		    break;
		    case "rank":
		    break;
		    case "track_date":
		    // Only the last track_date seen is kept.
		    PrevDate = jObj.str;
		    break;
            case "status":
              if(jObj.n == 200)
              {
                _IsYesterdaysLBDataRecieved = true;
              }
              else
              {
                _IsYesterdaysLBDataRecieved = false;
              }
            break;
            default:
            break;
		}
	}
	
	/// <summary>
	/// The callback runs for a non-200 status and again for a title key, so a 200 reply without
	/// title never calls back, and a failed reply that also has a title calls back twice.
	/// </summary>
	private void AddGameInitializedData(string pKey, JSONObject jObj, Callback pCallback)
	{
		switch (pKey)
		{
		    case "msg":
            break;
            case "status":
                if(jObj.n == 200)
                {
                    _IsGameInitialized = true;
                }
                else
                {
                    _IsGameInitialized = false;
                    pCallback();
                }
            break;
            case "game_id":
                // Stored for later points updates, revives and termination in this session.
                Game_ID = jObj.n;
            break;
            case "flag":
                _InitiatingFlag = jObj.n;
            break;
            case "title":
                _InitiatingTitle = jObj.str;
	            pCallback();
            break;
            case "total_coins":
            playerCoins = jObj.n;
            break;
            case "live_cost":
            // Used in the text of the revive token, so it has to be set before ReviveGame.
            _live_cost = jObj.n;
            break;
            case "message":
                _InitiatingMessage = jObj.str;
            break;
            case "booster":
            boosterMain = jObj.str;
            
            break;
        }
	}

    /// <summary>
    /// Sets _CanRevive from status and calls back; total_coins and live_cost only count as current
    /// at callback time if they precede status in the reply.
    /// </summary>
    private void AddReviveGameData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "total_coins":
            playerCoins = jObj.n;
            break;
            case "live_cost":
            _live_cost = jObj.n;
            break;
            case "msg":
            break;
            case "status":
            if(jObj.n == 200)
                {
                    _CanRevive = true;
                }
                else
                {
                    _CanRevive = false;
                }
                pCallback();
            break;
        }
    }

    /// <summary>
    /// Sets _IsGameTerminated from status and calls back whatever its value; a booster key after
    /// status is applied only after the callback returns.
    /// </summary>
    private void AddGameTerminatedData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "msg":
            
            break;
            case "status":
                if(jObj.n == 200)
                {
                    _IsGameTerminated = true;

                }
                else
                {
                    _IsGameTerminated = false;
                }
		        pCallback();
            break;
            case "booster":
            boosterMain = jObj.str;
            
            break;
        }
    }
    /// <summary>
    /// Sets _IsFeedbackRecieved from status and calls back whatever its value.
    /// </summary>
    private void AddFeedbackData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
		{
		    case "msg":
            
            break;
            case "status":
                if(jObj.n == 200)
                {
                    _IsFeedbackRecieved = true;

                }
                else
                {
                    _IsFeedbackRecieved = false;
                }
		        pCallback();
            break;
        }
    }

    /// <summary>
    /// The daily bonus reply drives the same _CanRevive flag that the revive handler uses, so the
    /// flag reflects whichever of the two replies was parsed last.
    /// </summary>
    private void AddGetBonusAmounts(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "msg":
            {
                
            }
            break;
            case "status":
            {
                if(jObj.n == 200)
                {
                    _CanRevive = true;
                }
                else
                {
                    _CanRevive = false;
                }
		        pCallback();
            }
            break;
            case "bonus_coins":
            {
                // _bonus_coins is shared with the spin handler and is the value
                // SpinCoinsCollectedAPI sends.
                _bonus_coins = (int)jObj.n;
            }
            break;
            case "spinner_coins":
            {
                
            }
            break;
        }
    }
    private void AddWatchAdData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "total_coins":
            playerCoins = jObj.n;
            break;
        }
    }
    private void AddInAppData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "Store":
            {
                
            }
            break;
            case "TransactionID":
            {
                
            }
            break;
            case "Payload":
            {
                
            }
            break;
        }
    }

    private void accessInAppData(JSONObject obj, Callback pCallback)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
		    for (int i = 0; i < obj.list.Count; i++)
		    {
		        string key = obj.keys[i];
		        JSONObject j = obj.list[i];
		        AddInAppData(key, j, pCallback);
		        accessInAppData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
		        accessInAppData(j, pCallback);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
    }

    /// <summary>
    /// Walks the value of coins_sources. Array entries select their target dictionary first; object
    /// fields are then written into it.
    /// </summary>
    private void accessDataForCoinSource(JSONObject obj)
	{
		switch (obj.type)
		{
		    case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                // Every field of a source entry, source_type included, is written as printed JSON
                // text into whichever dictionary getDictionary selected.
                tempDic[key] = j.Print(false);
                accessDataForCoinSource(j);
            }
            break;
		    case JSONObject.Type.ARRAY:
		    foreach (JSONObject j in obj.list)
		    {
                // The source type is read before the entry's fields are walked, so the target
                // dictionary is chosen before any of its fields are written.
                getDictionary(j.GetField("source_type").Print(false));
		        accessDataForCoinSource(j);
		    }
		    break;
		    case JSONObject.Type.STRING:
		    break;
		    case JSONObject.Type.NUMBER:
		    break;
		    case JSONObject.Type.BOOL:
		    break;
		    case JSONObject.Type.NULL:
		    break;
		}
	}
		
	/// <summary>
	/// Appends to the buy-coin lists by key. Because accessData also descends into coins_sources
	/// after this handler, fields inside those entries such as title, coins or source_type are
	/// appended here as well as written into the source dictionaries.
	/// </summary>
	private void AddBuyCoinTitle(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
            case "coins":
            BuyCoinsCoins.Add(jObj.n);
            break;
            case "amount":
            BuyCoinsAmount.Add(jObj.n);
            break;
            case "source_type":
            BuyCoinsType.Add(jObj.n);
            break;
            case "status":
            break;
            case "title":
            BuyCoinsTitle.Add(jObj.str);
            break;
            case "coins_sources":
                accessDataForCoinSource(jObj);
            break;
            case "product_id":
                BuyCoinsProductIds.Add(jObj.str);
            break;
            case "urlApp":
            break;
            case "smart_link":
            smartLink = jObj.str;
            break;
            case "total_coins":
            playerCoins =  jObj.n;
            break;
            case "teaser":
                _teaser = jObj.str;
            break;
            case "lowest_inapp":
                lowest_inapp = jObj.str;
            break;
        }
    }
    private void AddStartTourData(string pKey, JSONObject jObj, Callback pCallback)
    {
    }

    public float bonusCoins;

    /// <summary>
    /// A positive bonus_coins sets the availability flag; zero or negative leaves the flag as it
    /// was.
    /// </summary>
    private void AddClaimBonusData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "bonus_coins":
            {
                bonusCoins = jObj.n;
                if(bonusCoins > 0)
                {
                    _IsDailyBonusAvailable = true;
                }

            }
            break;
            case "total_coins":
            {
                playerCoins = jObj.n;
            }
            break;
        }
    }

     /// <summary>
     /// status sets _can_getSpinWheel and calls back at once, so spend_coins, whirl_coins and
     /// total_coins that come after it in the reply are not yet set when the callback runs.
     /// </summary>
     private void AddGetSpinCoins(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "msg":
            {
                
            }
            break;
            case "status":
            {
                if(jObj.n == 200)
                {
                    _can_getSpinWheel = true;
                }
                else
                {
                    _can_getSpinWheel = false;
                }
		        pCallback();
            }
            break;
            case "spend_coins":
            {
                _spend_coins = (int)jObj.n;
            }
            break;
            case "whirl_coins":
            {
                _bonus_coins = (int)jObj.n;
            }
            break;
            case "total_coins":
            {
                playerCoins = jObj.n;
            }
            break;
        }
    }
    
    /// <summary>
    /// title always calls back, and a non-200 status also calls back; a 200 reply with a title
    /// calls back once, a failed reply with a title twice, and a 200 reply without a title never.
    /// </summary>
    private void AddNotificationData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "title":
            _NotificationText = jObj.str;
            pCallback();
            break;
            case "msg":
            _NotificationMessage = jObj.str;
            break;
            case "status":
            if(jObj.n == 200)
            {
            }
            else
            {
                pCallback();
            }
            break;
            case "flag":
            _NotificationFlag = (int)jObj.n;
            break;
            case "store_url":
            _GameURL = jObj.str;
            break;
        }
    }
    /// <summary>
    /// Copies the points reply into the player fields; WaitforGetPointsRequest calls back after the
    /// whole walk, so key order does not matter here.
    /// </summary>
    private void AddPointsData(string pKey, JSONObject jObj, Callback pCallback)
    {
        Debug.Log("Add Points DatA Method");
        switch (pKey)
        {
            case "points":
            {
                PlayerPoints = jObj.n;
            }
            break;
            case "msg":
            {
            }
            break;
            case "wallet":
            {
                AvailableAmount = jObj.n;
            }
            break;
            case "status":
            {
                if(jObj.n == 200)
                {
                    // Only a status of exactly 200 counts as received.
                    _IsDataRecieved = true;
                }
                else
                {
                    _IsDataRecieved = false;
                }
            }
            break;
            case "flag":
            {            
                float n = jObj.n;
            }
            break;
            case "rank":
            {
                PlayerRank = jObj.n;                
            }
            break;
            case "total_coins":
            playerCoins = jObj.n;
            break;
            case "nr_coins":
            nr_coins = jObj.n;
            break;
            case "r_coins":
            r_coins = jObj.n;
            break;
            case "booster":
            boosterMain = jObj.str;
            break;
        }

    }

    /// <summary>
    /// Sets _disable_ads only for status 200; the callback runs for any status.
    /// </summary>
    private void AddDisableAdsByCoinsData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "total_coins":
            playerCoins = jObj.n;
            break;
            case "msg":
            {
            }
            break;
            case "status":
            if(jObj.n == 200)
            {
                _disable_ads = true;
            }
            else
            {
            }
            pCallback();
            break;
        }
    }

    /// <summary>
    /// Sets _isUpdatePointsDataRecieved from status and calls back whatever its value.
    /// </summary>
    private void AddUpdatePointsData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "msg":
            {                
            }
            break;
            case "status":
            {
                if(jObj.n == 200)
                {
                    _isUpdatePointsDataRecieved = true;
                }
                else
                {
                    _isUpdatePointsDataRecieved = false;
                }
		        pCallback();
            }
            break;
        }
    }

    /// <summary>
    /// Each history record's fields are appended to the payTM lists. status is appended only when
    /// its value carries string text, so payTMStatus can hold fewer entries than the others; a
    /// message value of exactly Success sets _bHistory.
    /// </summary>
    void payTMTransferHistoryData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "history":
            {
                
            }
            break;
            case "status":
            {
                if(jObj.str != null)
                {
                    payTMStatus.Add(jObj.str);
                }
                else
                {
                }
            }
            break;
            case "transaction_type":
            {
                payTMTransactionType.Add(jObj.str);
            }
            break;
            case "msg":
            {
                payTMMessage.Add(jObj.str);
            }
            break;
            case "amount":
            {
                payTMAmount.Add(jObj.n);
            }
            break;
            case "created_at":
            {
                payTMUpdatedTime.Add(jObj.str);
            }
            break;
            case "message":
            {
                if(jObj.str == "Success")
                {
                    _bHistory = true;
                }
            }
            break;
        }
    }

    /// <summary>
    /// message and msg both feed _PayTmMsg, the later key winning. status is kept as text, e.g. 200
    /// becomes "200", and then the callback runs.
    /// </summary>
    private void AddPayTmCallBack(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
            case "message":
            {
                _PayTmMsg = jObj.str;
            }
            break;
            case "msg":
            {
                _PayTmMsg = jObj.str;
            }
            break;
            case "status":
            {
                _PayTmRequestStatus = jObj.n + string.Empty;
                if(jObj.n == 200)
                {
                    IsPayTmDataRecieved = true;
                }
                else
                {
                    IsPayTmDataRecieved = false;
                }
		        pCallback();
            }
            break;
        }
    }

    /// <summary>
    /// Calls back on each message or msg key, so a reply with both calls back twice; status has to
    /// come before them for _IsValidReferral to be current at callback time.
    /// </summary>
    private void AddRefferralData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "message":
            {
                _ReferralMessage = jObj.str;
                pCallback();
            }
            break;
            case "msg":
            {
                _ReferralMessage = jObj.str;
                pCallback();
            }
            break;
            case "status":
            {
                if(jObj.n == 200)
                {
                    _IsValidReferral = true;
                }
                else
                {
                    _IsValidReferral = false;
                }
            }
		    break;
		}
    }

    /// <summary>
    /// Only the status key matters; it calls back whatever its value.
    /// </summary>
    private void AddTemporaryBanData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
            case "message":
            {

            }
            break;
            case "msg":
            {

            }
            break;
            case "status":
		    pCallback();
            break;
        }
    }

    /// <summary>
    /// The reward_amount text is stored in _PayTmMsg, the field the recharge handlers also write.
    /// The callback fires at the flag key, so status and other keys are visible to it only if they
    /// come before flag.
    /// </summary>
    private void AddYesterdayData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
	        case "reward_amount":
	        {
	            _PayTmMsg = jObj.str;
	        }
		    break;
		    case "title":
		    {
		        _YesterdayTitle = jObj.str;
		    }
		    break;
		    case "message":
		    {
		        _YesterdayMsg = jObj.str;
		    }
		    break;
		    case "msg":
		    break;
		    case "status":
		    {
                if(jObj.n == 200)
                {
                    _YesterdayDataRecieved = true;
                }
                else
                {
                   _YesterdayDataRecieved = false;
                    }
		    }
		    break;
		    case "flag":
		    {
		        _YesterdayStatus = (int)jObj.n;
		        pCallback();
		    }
		    break;
		    case "reward":
		    {
		        _YesterdaysWinningAmount = (int)jObj.n;
		    }
		    break;
        }
    }

    /// <summary>
    /// Login reply handler. The callback runs at the status key whatever its value, so keys that
    /// follow status, including token, are applied only after the callback returns.
    /// </summary>
    private void AddSubscriptionData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "disabled_msg":
            _disabled_msg = jObj.str;
            break;
            case "token":
            // Decrypts and stores the session token that every later authenticated call embeds.
            GetToken(jObj.str);
            break;
            case "msg":
            {
                _SubScriptionMsg = jObj.str;
            }
            break;
		    case "status":
		    {
		        _SubscriptionStatus = (int)jObj.n;
                if(_SubscriptionStatus == 200)
                {
                    _SubscriptionDataRecieved = true;
                    pCallback();
                }
                else
                {
                    _SubscriptionDataRecieved = false;
                    pCallback();
                }
		    }
		    break;
		    case "install_msg":
		    {
		        _InstallMessage = jObj.str;
		    }
		    break;
            case "daily_bonus":
            _daily_bonus = (int)jObj.n;
            break;
            case "disable_ads":
            _disable_ads = jObj.b;
            break;
		    case "flag":
		    {
		        _SubscriptionFlag = (int)jObj.n;
		    }
		    break;
            case "new_user":
            _new_user = jObj.b;
            break;
            case "disable_coins":
            _disable_coins = (int)jObj.n;
            break;
            case "spend_wcoins":
            _spend_coins = (int)jObj.n;
            break;
            case "invite_code":
            invite_code = jObj.str;
            break;
            case "invite_text":
            invite_text = jObj.str;
            break;
            case "top_prize":
            top_prize = (int)jObj.n;
            break;
            case "total_prize":
            total_prize = (int)jObj.n;
            break;
            case "day_bonus":
            // Fills the seven day dictionaries from the day_bonus value.
            accessdayBonusArray(jObj);
            break;
            case "day_bonus_claimed":
            _day_bonus_claimed = (int)jObj.n;
            break;
            case "min_inapp":
            min_inapp = (int)jObj.n;
            break;
            case "booster":
            boosterMain = jObj.str;            
            break;
            case "country_updated":
            country_updated = jObj.b;
            break;
            case "currency_text":
            Debug.Log(jObj.str);
            currency_text = jObj.str;
            break;
            case "help_1":
            help_1 = jObj.str;
            break;
            case "help_2":
            help_2 = jObj.str;
            break;
            case "help_3":
            help_3 = jObj.str;
            break;
            case "help_4":
            help_4 = jObj.str;
            break;
            case "free_coins_txt_1":
            free_coins_txt_1 = jObj.str;
            break;
            case "free_coins_txt_2":
            free_coins_txt_2 = jObj.str;
            break;
            case "free_coins_txt_3":
            free_coins_txt_3 = jObj.str;
            break;
            case "game_start_txt":
            game_start_txt = jObj.str;
            break;
        }
    }

    /// <summary>
    /// status and flag are stored as floats. points go to sTotalPointsEarned until the winners key
    /// has been seen, then each later points value is appended as text to PrevSessionPoints. The
    /// callback fires only at the winners key, so a reply without it never calls back.
    /// </summary>
    private void AddHourlySessionData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "status":
		    {		  
		        _fContestStatus = jObj.n;
		        if (_fContestFlag == 200)
		        {
		        }
		    }
		    break;
            case "flag":
	        {
	            _fContestFlag = jObj.n;
	        }
		    break;
		    case "msg":
		    {
		        _strContestMessage = jObj.str;
		    }
		    break;
		    case "play_msg":
		    {
		        _strContestExtraMessage = jObj.str;
		    }
		    break;
		    case "previos_msg":
		    {
		        sPreviosMessage = jObj.str;
		    }
		    break;	    
		    case "winners_flag":
		    {
		        _fContestWinnersFlag = jObj.n;
		    }
		    break;
            case "top_winners_flag":
            {
                _fTopWinnersFlag = jObj.n;
            }
            break;
            case "lucky_winners_flag":
            {
                _fLuckyWinnersFlag = jObj.n;
            }
            break;
		    case "top_winners_msg":
            _strTopWinnersPassiveMessage = jObj.str;
            break;
		    case "lucky_winners_msg":
            _strLuckyWinnersPassiveMessage = jObj.str;
            break;
            case "usr_rcd":
            {           
           		 
            }
            break;
		    case "end_stmt":
            sSessionEndsIn = jObj.str;
            break;
		    case "session":	    
            sSessionTime = jObj.str;
            break;
            case "luck_msg":
            _strLuckyWinnersHeaderMessage = jObj.str;
            break;
            case "top_msg":
            _strTopWinnersHeaderMessage = jObj.str;
            break;
		    case "points":
		    {
                if(IsWinners == true)
                {
                    PrevSessionPoints.Add(jObj.str);
                }
                else
                {
		        sTotalPointsEarned =  jObj.n;
                }
		    }
		    break;
		    case "games_played":
		    {
		        _fGamesPlayedInThisSession =  jObj.n; 
		    }
		    break;
		    case "games_won":
		    {
		        _fGamesWonInThisSession =  jObj.n;
		    }
		    break;
		    case "message":
            sContestMessage = jObj.str;
            break;
//Prev session data handling
		    case "top_winners":
		    break;
		    case "topname":
		    PrevSessionTopPlayerName.Add(jObj.str);
		    break;
		    case "toppoints":
		    PrevSessionTopPoints.Add(jObj.n);
		    break;
		    case "toptime_track":
		    PrevSessionTopTime = jObj.str;
		    break;
		    case "topamount":
		    PrevSessionTopMoney.Add(jObj.n);
		    break;
		    case "winners":
		    {
                IsWinners = true;
		        // Runs before the winners value itself is walked, so the winners' names, points
		        // and amounts are appended only after the callback returns.
		        pCallback();
		    }
		    break;
		    case "name":
		    PrevSessionPlayerName.Add(jObj.str);
		    break;
		    case "time_track":
		    PrevSessionTime = jObj.str;
		    break;
		    case "amount":
		    PrevSessionMoney.Add(jObj.n);
		    break;		    
		}
	}
	private void AddInternetData(string pKey, JSONObject jObj)
    {
		switch (pKey)
		{
		    case "status":
            _IsInternetAvailable = true;
		    break;
		    default:
		    break;
		}
    }
	/// <summary>
	/// Stores the earn-credits texts; only the message key calls back, so texts after it are set
	/// only after the callback returns.
	/// </summary>
	private void EarnCreditsData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "status":
            {
                
            }
            break;
		    case "msg_type":
            {
                
            }
            break;
		    case "msg":
            {
                
            }
            break;
		    case "install_msg":
            _InstallMsg = jObj.str;
            break;
		    case "video_msg":
            _VideoMsg = jObj.str;
            break;
		    case "invite_msg":
            _InviteMsg = jObj.str;
            break;
		    case "message":
            {
                _InfoMsg = jObj.str;
		        pCallback();
            }
            break;
          case "screens":
          char[] delimeters = new char [] { ',', '.' };
          // Example: home,shop.bonus gives three entries, home, shop and bonus.
          strArr = jObj.str.Split(delimeters);
          break;
          default:
            break;
        }
    }    

    /// <summary>
    /// Only status calls back, whatever its value.
    /// </summary>
    private void UpdateCreditsData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "status":
            {
		        pCallback();
            }
            break;
            case "msg_type":
            {
                
            }
            break;
            case "msg":
            {
                
            }
            break;
            default:
            break;
        }
    }
    
    // Get Bonus

    public void BonusCollectedAPI(string bonus_coins, Callback pCallback)
    {
        // Sends a PUT whose body is a fixed placeholder; the amount travels in the BONUS-COINS
        // header.
        string pURL = URL + "/v1/update_dbonus";     
        UnityWebRequest www = UnityWebRequest.Put(pURL, "This is some test data");

        www.SetRequestHeader("BONUS-COINS", bonus_coins);
        www.SetRequestHeader("APP-KEY", EncryptToken(_Token, 1));
        www.SetRequestHeader("APP-ID", "4");
        www.SetRequestHeader("IMEI",DeviceData.DeviceIMEI);
        // On success the coroutine chains Get_Points, so the caller's callback runs only after the
        // points refresh.
        StartCoroutine(WaitforBonusCollectedRequest(www, pCallback));
    }

    /// <summary>
    /// Reuses the bonus coroutine, so a successful registration also triggers a points refresh
    /// before the callback.
    /// </summary>
    public void SendOneSignalID(string oneID, Callback pCallback)
    {
        string pURL = URL + "/v1/u_onesignal";     
        UnityWebRequest www = UnityWebRequest.Put(pURL, "This is some  data");

        www.SetRequestHeader("ONESIGNAL-ID", oneID);
        www.SetRequestHeader("APP-KEY", EncryptToken(_Token, 1));
        www.SetRequestHeader("APP-ID", "4");
        www.SetRequestHeader("IMEI",DeviceData.DeviceIMEI);
        StartCoroutine(WaitforBonusCollectedRequest(www, pCallback));
    }

    

    /// <summary>
    /// BONUS-COINS comes from _bonus_coins, set by the last spin reply through whirl_coins or the
    /// last daily bonus reply through bonus_coins.
    /// </summary>
    public void SpinCoinsCollectedAPI(Callback pCallback)
    {
        string pURL = URL + "/v1/update_sbonus";     
        UnityWebRequest www = UnityWebRequest.Put(pURL, "This is some test data");

        www.SetRequestHeader("BONUS-COINS", _bonus_coins.ToString());
        www.SetRequestHeader("APP-KEY", EncryptToken(_Token, 1));
        www.SetRequestHeader("APP-ID", "4");
        www.SetRequestHeader("IMEI",DeviceData.DeviceIMEI);
        StartCoroutine(WaitforSpinCoinsCollectedRequest(www, pCallback));
    }

    /// <summary>
    /// The deal id is appended as key1 in the query string of a body-less request.
    /// </summary>
    public void Get_Deals(Callback pCallback, string id)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method51?key1="+ id;
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforGet_DealsRequest(www, pCallback));
    }


    /// <summary>
    /// Calls back after parsing a non-empty reply or directly on an empty one; a request error is
    /// only logged.
    /// </summary>
    IEnumerator WaitforGet_DealsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    ProcesGetDeals(www.text, pCallback);
                    pCallback();
                }
                else
                {
                    pCallback();
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    private void ProcesGetDeals(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGetDeals(j, pCallback);
    }

    private void accessGetDeals(JSONObject obj, Callback pCallback)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
            for (int i = 0; i < obj.list.Count; i++)
            {
                string key = obj.keys[i];
                JSONObject j = obj.list[i];
                AddGetDealsData(key, j, pCallback);
                accessGetDeals(j, pCallback);
            }
            break;
            case JSONObject.Type.ARRAY:
            foreach (JSONObject j in obj.list)
            {
                accessGetDeals(j, pCallback);
            }
            break;
            case JSONObject.Type.STRING:
            break;
            case JSONObject.Type.NUMBER:
            break;
            case JSONObject.Type.BOOL:
            break;
            case JSONObject.Type.NULL:
            break;
        }
    }

    /// <summary>
    /// status sets showDeals; the other offer fields overwrite each other, so a reply holding
    /// several offers leaves the last one's values.
    /// </summary>
    private void AddGetDealsData(string pKey, JSONObject jObj, Callback pCallback)
    {
        switch (pKey)
        {
            case "status":
            {
                if(jObj.n == 200)
                {
                   showDeals = true;
                }
                else
                {
                    showDeals = false;
                }
            }
            break;
            case "product_id":
            {
                _offer_product_id = jObj.str;
            }
            break;

            case "image":
            {
                _image_url = jObj.str;
            }
            break;  
            case "amount":
            {
                offer_amount = jObj.n;
            }
            break; 
            case "org_coins":
            {
                _org_coins = jObj.n;
            }
            break;          
            case "off_coins":
            {
                _off_coins = jObj.n;
            }
            break;       
            case "ofr_id":
            {
                // ofr_id arrives as a number and is kept as its text form, e.g. 15 becomes "15".
                _offer_id = jObj.n.ToString();
            }
            break;    
            case "timer":
            {
                timer = jObj.str;
            }
            break;                                                     
        }
    }

	/// <summary>
	/// Calls back on message and on credits, so a reply with both keys calls back twice.
	/// </summary>
	private void ExtraCreditsData(string pKey, JSONObject jObj, Callback pCallback)
	{
		switch (pKey)
		{

		    case "status":
            break;
            case "title":
            _CreditsTitle = jObj.str;
            break;
            case "message":
            _CreditsMessage = jObj.str;
		    pCallback();
            break;
		    case "msg":
            _CreditsMessage = jObj.str;
            break;
		    case "credits":
            _ExtraCredits = (int)jObj.n;
		    pCallback();
            break;
            default:
            break;
        }
    }
    /// <summary>
    /// Calls back at status; a flag key after status is applied only after the callback returns.
    /// </summary>
    private void DailyPassData(string pKey, JSONObject jObj, Callback pCallback)
    {
		switch (pKey)
		{
		    case "status":
            pCallback();
            break;
		    case "flag":
            _DailypassFlag = (int)jObj.n;
            break;
        }
    }

    /// <summary>
    /// Clears bonusList so the spin reply's array values are not added to older ones.
    /// </summary>
    public void GetSpinCoins(Callback pCallback)
    {
        bonusList.Clear();
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/spin_coins";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforGetSpinCoins(www, pCallback));
    }

    /// <summary>
    /// The callback comes from the status handler on a non-empty reply or directly on an empty one;
    /// errors produce none.
    /// </summary>
    IEnumerator WaitforGetSpinCoins(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesGetSpinCoins(www.text, pCallback);
            }
            else
            {
                pCallback();
            }
        }
    }

    private void ProcesGetSpinCoins(string jsonString, Callback pCallback)
    {
        JSONObject j = new JSONObject(jsonString);
        accessGetSpinCoins(j, pCallback);
    }

    /// <summary>
    /// Sends a JSON body whose payload category is loadTest; the reply is parsed into the buy-coin
    /// lists.
    /// </summary>
    public void Get_Coins(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method29";
        JSONObject postData = new JSONObject(JSONObject.Type.OBJECT);
        postData.AddField("category", "loadTest");      
        JSONObject postDataM = new JSONObject(JSONObject.Type.OBJECT);
        postDataM.AddField("payload", postData);
        string postDataM_Json = postDataM.Print(false);
        byte[] postDataM_JsonToSend = new System.Text.UTF8Encoding().GetBytes(postDataM_Json);
        WWW www = new WWW(pURL, postDataM_JsonToSend, headers);
        StartCoroutine(Get_CoinsRequest(www, pCallback));
    }

    /// <summary>
    /// Calls back after the coin list has been parsed, or directly on an empty body; errors produce
    /// none.
    /// </summary>
    IEnumerator Get_CoinsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcessLeaderBoardData(www.text, pCallback);
                pCallback();
            }
            else
            {
                pCallback();
            }
        }
    }
	
	public void Get_Points(Callback pCallback)
	{
		GameGetPoints(pCallback);
	}
    
    public void Wallet_Check(Callback pCallback)
    {
        WalletCheckCall(pCallback);
    }

	/// <summary>
	/// Requests the player's points, wallet, rank and coins with a body-less request.
	/// </summary>
	public void GameGetPoints(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
		headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
		string pURL = URL + "/v1/method3";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(WaitforGetPointsRequest(www, pCallback));
	}

    /// <summary>
    /// Calls the wallet-check endpoint; the reply body is never read.
    /// </summary>
    public void WalletCheckCall(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method9";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforWalletCheckRequest(www, pCallback));
    }

	public void Update_Points(int points,Callback pCallback)
	{
		GameUpdatePoints(points,pCallback);
	}

	/// <summary>
	/// key3 holds Game_ID as text, e.g. 42 gives "42"; the APP-KEY embeds the same game id and
	/// points as the form.
	/// </summary>
	public void GameUpdatePoints(int points,Callback pCallback)
	{	
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		form.AddField("key2", points);
		form.AddField("key3", Game_ID+string.Empty);

		headers["APP-KEY"] = EncryptTokeninUpdatePoints(_Token, Game_ID, points, 1);
		headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
		string pURL = URL + "/v1/method4";
		WWW www = new WWW(pURL, form.data, headers);
		StartCoroutine(WaitforUpdatePointsRequest(www, pCallback));

	}
	
	/// <summary>
	/// Sends no APP-ID or IMEI headers; authentication comes only from the token header chosen by
	/// the test flag.
	/// </summary>
	public void Get_LeaderBoard(Callback pCallback)
	{	
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}
		string pURL = URL+"/v1/method5";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(LeaderBoardRequest(www, pCallback));
	}

	/// <summary>
	/// Builds the request every time but starts it only while IsFetched is false.
	/// </summary>
	public void Get_PrevLeaderBoard(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}
		string pURL = URL+"/v1/method12";
		WWW www = new WWW(pURL, null, headers);
        // Once IsFetched is set, no request starts and pCallback is never called, so callers must
        // not wait on it.
        if(IsFetched == false)
        {
		    StartCoroutine(PrevLeaderBoardRequest(www, pCallback));
        }
	}
	
	/// <summary>
	/// Fetches the recharge history; each record's fields are appended to the payTM lists without
	/// clearing them first.
	/// </summary>
	public void Get_payTMHistory(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        if(_FOR_TESTING_API)
        {
            headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
        }
        else
        {
            headers["BOD-KEY"] = EncryptToken(_Token, 1);
        }
        string pURL = URL+"/v1/method6";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(payTMHistoryRequest(www, pCallback));
    }
	
	/// <summary>
	/// Posts mobile_no and amount; the reply is handled by AddPayTmCallBack.
	/// </summary>
	public void PayTm_Recharge(string pMobileNumber,string pAmount,Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		form.AddField("mobile_no",pMobileNumber);
		form.AddField("amount",pAmount);
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}
		string pURL = URL + "/v1/method11";
		WWW www = new WWW(pURL, form.data, headers);
		StartCoroutine(RechargepaytmRequest(www, pCallback));
	}
	
    /// <summary>
    /// The first argument is sent as email; both recharge calls share RechargepaytmRequest and
    /// AddPayTmCallBack.
    /// </summary>
    public void PayPal_Recharge(string pMobileNumber,string pAmount,Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        form.AddField("email",pMobileNumber);
        form.AddField("amount",pAmount);
        if(_FOR_TESTING_API)
        {
            headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
        }
        else
        {
            headers["BOD-KEY"] = EncryptToken(_Token, 1);
        }
        string pURL = URL + "/v1/method11v1";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(RechargepaytmRequest(www, pCallback));
    }

	/// <summary>
	/// Fetches yesterday's result; the callback fires at the reply's flag key.
	/// </summary>
	public void myYesterdayStatus(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}

		string pURL = URL + "/v1/method13";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(myYesterdayData(www, pCallback));
	}
    
    /// <summary>
    /// Sends a JSON payload with category disable_ads; the reply goes through the purchase handler.
    /// </summary>
    public void Disabled_Ads(Callback pCallback)
    {

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        LocationInfo loc = new LocationInfo();
        string lati = loc.latitude.ToString ();
        string longi = loc.longitude.ToString ();
        headers["Content-Type"] = "application/json";
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method30";
        JSONObject postData = new JSONObject(JSONObject.Type.OBJECT);
        postData.AddField("category", "disable_ads");       
        JSONObject postDataM = new JSONObject(JSONObject.Type.OBJECT);
        postDataM.AddField("payload", postData);
        string postDataM_Json = postDataM.Print(false);
        byte[] postDataM_JsonToSend = new System.Text.UTF8Encoding().GetBytes(postDataM_Json);
        WWW www = new WWW(pURL, postDataM_JsonToSend, headers);
        
        StartCoroutine(PurchaseCoinsRequest(www, pCallback));
    }

	 
	/// <summary>
	/// Delegates to GamesLogin with the same arguments.
	/// </summary>
	public void mySubscription(string pUserName,string ReferalID,string facebookID, string email, string gender, string birthday, Callback pCallback)

	{
		GamesLogin(pUserName,ReferalID,facebookID,email,gender,birthday,pCallback);
	}  
	
	/// <summary>
	/// Sends the login form without token headers; the reply's token key is what sets _Token. The
	/// DeviceData values prepared in Awake fill the numbered keys, with the raw device id in both
	/// key2 and key7.
	/// </summary>
	public void GamesLogin(string pUserName,string ReferalID,string facebookID, string email, string gender, string birthday, Callback pCallback)

	{
        // Stored before the request is sent, so it holds the entered name even if login fails.
        DeviceData._PlayerEnteredName = pUserName;
		WWWForm form = new WWWForm();
		form.AddField("key1",facebookID);
		form.AddField("key2",DeviceData.DeviceIMEI);
		form.AddField("key3",pUserName);
		form.AddField("key4",DeviceData.Country);
        form.AddField("key5",DeviceData.AppVersion);
        form.AddField("key6",ReferalID);
        form.AddField("key7",DeviceData.DeviceIMEI);
        form.AddField("key8",DeviceData.GoogleAdId);
        form.AddField("key9",DeviceData.DeviceModel);
        form.AddField("key10",DeviceData.DeviceOS);
        form.AddField("key11", email);
        form.AddField("key12", gender);
        form.AddField("key13", birthday);
        form.AddField("key14", "4");
        form.AddField("key20", _isRoot);
        string pURL = URL + "/v1/login";
        // Passing the form itself makes the request use the form's own headers.
        WWW www = new WWW(pURL, form);
        StartCoroutine(mySubscriptionData(www, pCallback));
	}    
	
	public void CheckInternet(Callback_str pCallback)
	{	
		GameInternetCheck(pCallback);
	}

	/// <summary>
	/// Plain GET with no headers; the reply text or the error text is passed to the callback.
	/// </summary>
	public void GameInternetCheck(Callback_str pCallback)
	{
        string pURL = URL + "/v1/method25";
        WWW www = new WWW(pURL);
		StartCoroutine(InternetData(www, pCallback));
	}

	/// <summary>
	/// Posts email and feedback as key1 and key2 with the test-flag token header.
	/// </summary>
	public void Update_Feedback(string email,string feedback,Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		form.AddField("key1",email);
		form.AddField("key2",feedback);
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}

		string pURL = URL + "/v1/method16";
		WWW www = new WWW(pURL, form.data, headers);
		StartCoroutine(WaitforUpdateFeedbackRequest(www, pCallback));
	}

	public void GameInitialize(Callback pCallback)
	{
		GameApiGameInitialize(pCallback);
	}
	
	/// <summary>
	/// Starts a game session; the reply sets Game_ID, live cost and coins used by later calls.
	/// </summary>
	public void GameApiGameInitialize(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		headers["APP-KEY"] = EncryptToken(_Token, 1);
		headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;

		string pURL = URL + "/v1/method17";
		WWW www = new WWW(pURL,null, headers);
		StartCoroutine(GameInitializeRequest(www, pCallback));
	}

	public void GameTermination(int points,Callback pCallback)
	{
		GameApiGameTermination(points,pCallback);
	}
	
	/// <summary>
	/// key1 carries Game_ID as text and key2 the final points.
	/// </summary>
	public void GameApiGameTermination(int points, Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		form.AddField("key1",Game_ID+string.Empty);
		form.AddField("key2",points);
		headers["APP-KEY"] = EncryptToken(_Token, 1);
		headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;

		string pURL = URL + "/v1/method18";
		WWW www = new WWW(pURL, form.data, headers);
		StartCoroutine(GameTerminationRequest(www, pCallback));

	}

    public void Notification(Callback pCallback)
	{
		GameNotification(pCallback);
	}	
	
    /// <summary>
    /// Fetches the notification; the reply may set the title, message, flag and store link.
    /// </summary>
    public void GameNotification(Callback pCallback)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/notification";
        WWW www = new WWW(pURL, form.data, headers);
        StartCoroutine(NotificationRequest(www, pCallback));
    }

	/// <summary>
	/// Fetches the hourly contest data; HourlySessionRequest clears IsWinners before parsing.
	/// </summary>
	public void HourlyContest(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}

		string pURL = URL + "/v1/method19";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(HourlySessionRequest(www, pCallback));
	}

	/// <summary>
	/// Sends the referral code as key1 with no auth headers.
	/// </summary>
	public void ReferralCheck(string ReferValue, Callback pCallback)
	{

		WWWForm form = new WWWForm();
		form.AddField("key1",ReferValue);
		string pURL = URL + "/v1/method20";
		WWW www = new WWW(pURL, form);
		StartCoroutine(ReferralCheckRequest(www, pCallback));
	}
	
	public void TemporaryBan(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		form.AddField("key1","REFER1");
		Dictionary<string, string> headers = form.headers;
		if(_FOR_TESTING_API)
		{
			headers["TEST-1Q"] = NonEncryptedToken(_Token, 1);
		}
		else
		{
			headers["BOD-KEY"] = EncryptToken(_Token, 1);
		}

		string pURL = URL + "/v1/method21";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(TemporaryBanRequest(www, pCallback));
	}
	
	
	 /// <summary>
	 /// The raw _Token and device id are also placed in the query string, next to the encrypted
	 /// header.
	 /// </summary>
	 public void OfferWallNew(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;		
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
		string pURL = URL + "/json_offerwall?key1=" + _Token + "&imei=" + DeviceData.DeviceIMEI + "&appid=4";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(OfferWallRequest(www, pCallback));
	}
	
	/// <summary>
	/// Sends only the encrypted BOD-KEY header, with no APP-ID or IMEI.
	/// </summary>
	public void Earn_Credits(Callback pCallback)
	{
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = form.headers;
		headers["BOD-KEY"] = EncryptToken(_Token, 1);
		string pURL = URL + "/v1/method22";
		WWW www = new WWW(pURL, null, headers);
		StartCoroutine(EarnCreditsRequest(www, pCallback));
	}

    public void Update_Credits(Callback pCallback)
	{
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["BOD-KEY"] = EncryptToken(_Token, 1);
        string pURL = URL + "/v1/method24";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(UpdateCreditsRequest(www, pCallback));
    }

    public void Extra_Credits(Callback pCallback)
	{
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["BOD-KEY"] = EncryptToken(_Token, 1);
        string pURL = URL + "/v1/method27";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(ExtraCreditsRequest(www, pCallback));
    }

    /// <summary>
    /// Same path as Earn_Credits, but with APP-KEY headers and the daily pass parser.
    /// </summary>
    public void DailyPass(Callback pCallback)
	{
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;
        string pURL = URL + "/v1/method22";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(DailyPassRequest(www, pCallback));
    }

    /// <summary>
    /// Parses even an empty body; the callback comes only from the status handler, and an error
    /// produces none.
    /// </summary>
    IEnumerator DailyPassRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
                ProcesDailyPass(www.text, pCallback);

        }
    }

    /// <summary>
    /// Parses even an empty body; the callback comes only from the message or credits handlers.
    /// </summary>
    IEnumerator ExtraCreditsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
                ProcesExtraCredits(www.text, pCallback);

        }
    }

    /// <summary>
    /// Parses even an empty body; the callback comes only from the status handler.
    /// </summary>
    IEnumerator UpdateCreditsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
                ProcesUpdateCredits(www.text, pCallback);

        }
    }

    /// <summary>
    /// Parses even an empty body; the callback comes only from the message handler.
    /// </summary>
    IEnumerator EarnCreditsRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
                ProcesEarnCredits(www.text, pCallback);

        }
    }

    /// <summary>
    /// Calls back after parsing on any successful reply, empty or not.
    /// </summary>
    IEnumerator OfferWallRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
                ProcesOfferWall(www.text, pCallback);
                pCallback();

        }
    }

        /// <summary>
        /// The request is disposed whether or not it succeeded; a failure produces no callback,
        /// while success hands the callback on to Get_Points.
        /// </summary>
        IEnumerator WaitforBonusCollectedRequest(UnityWebRequest www, Callback pCallback)
    {
        yield return www.Send();
        if (www.isDone && !www.isError)
        {
                Get_Points(pCallback);
        }
        www.Dispose();
    }

    /// <summary>
    /// Same flow as the bonus coroutine: success chains a points refresh that carries the callback,
    /// and failure calls nothing.
    /// </summary>
    IEnumerator WaitforSpinCoinsCollectedRequest(UnityWebRequest www, Callback pCallback)
    {
       yield return www.Send();
       if (www.isDone && !www.isError)
       {
         Get_Points(pCallback);
       }
       www.Dispose();
    }

	IEnumerator HourlySessionRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
            // Cleared before parsing so a points value is only treated as a winner entry once this
            // reply's winners key has been seen.
            IsWinners = false;
			ProcesHourlySession(www.text, pCallback);
		}
	}
	
	IEnumerator ReferralCheckRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
			ProcesReferralSession(www.text, pCallback);
		}
	}
	
	IEnumerator TemporaryBanRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
			ProcesTemporaryBan(www.text, pCallback);
		}
	}

	/// <summary>
	/// An empty reply clears the update and notify flags and calls back; a non-empty reply calls
	/// back only from title or failed status.
	/// </summary>
	IEnumerator NotificationRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
            if (www.text.Length > 0)
            {
                ProcesNotification(www.text, pCallback);
            }
            else
            {
                IsAllowNotifiedPlayer = false;
                IsUpdateAvailable = false;
                pCallback();
            }
        }
        
	}	
    
	/// <summary>
	/// An empty reply marks the game as not initialized and calls back; otherwise only the
	/// handler's status and title keys call back.
	/// </summary>
	IEnumerator GameInitializeRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
            if (www.text.Length > 0)
            {
                ProcesGameInitialized(www.text, pCallback);
            }
            else
            {
                _IsGameInitialized = false;
                pCallback();
            }
		}
	}

    /// <summary>
    /// An empty reply marks feedback as not received and calls back; otherwise the status handler
    /// calls back.
    /// </summary>
    IEnumerator WaitforUpdateFeedbackRequest(WWW www, Callback pCallback)
    {
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                ProcesFeedback(www.text, pCallback);
            }
            else
            {
                _IsFeedbackRecieved = false;
                pCallback();
            }
        }
    }

	/// <summary>
	/// An empty reply marks the game as not terminated and calls back; otherwise the status handler
	/// calls back.
	/// </summary>
	IEnumerator GameTerminationRequest(WWW www, Callback pCallback)
	{
	    yield return www;
	    if (www.isDone && www.error == null)
	    {
            if (www.text.Length > 0)
            {
                ProcesGameTerminated(www.text, pCallback);
            }
            else
            {
                _IsGameTerminated = false;
                pCallback();
            }
		}
	}

	/// <summary>
	/// An empty reply calls back directly; otherwise the status handler calls back, after setting
	/// _CanRevive.
	/// </summary>
	IEnumerator WaitforGetBonusAmounts(WWW www, Callback pCallback)
    {
		yield return www;
		if (www.isDone && www.error == null)
		{
            if (www.text.Length > 0)
            {
                ProcesGetBonusAmounts(www.text, pCallback);
            }
            else
            {
                pCallback();
            }
        }
    }

     /// <summary>
     /// Forwards the store receipt fields inside payload, along with an encrypted data field that
     /// combines token, order id, item type, package and product.
     /// </summary>
     public void Purchased_Coins(Callback pCallback, string productID, string itemType, string orderId, string packageName, string purchaseState, string purchaseTime, string signature, string src, string token)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;

        headers["Content-Type"] = "application/json";
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;

        string pURL = URL + "/v1/method30";
        JSONObject postData = new JSONObject(JSONObject.Type.OBJECT);
        postData.AddField("category", "purchased_coins");    
        postData.AddField("product_id",productID);
        postData.AddField("itemType",itemType);
        postData.AddField("orderId",orderId);
        postData.AddField("packageName",packageName);
        postData.AddField("purchaseState",purchaseState);
        postData.AddField("purchaseTime",purchaseTime);
        postData.AddField("signature",signature);
        postData.AddField("src",src);
        postData.AddField("token",token);
        postData.AddField("data", EncryptTokeninPurchaseCoins(_Token, orderId, itemType, packageName, productID, 1));

        JSONObject postDataM = new JSONObject(JSONObject.Type.OBJECT);
        postDataM.AddField("payload", postData);
        string postDataM_Json = postDataM.Print(false);
        byte[] postDataM_JsonToSend = new System.Text.UTF8Encoding().GetBytes(postDataM_Json);
        WWW www = new WWW(pURL, postDataM_JsonToSend, headers);
        
        StartCoroutine(PurchaseCoinsRequest(www, pCallback));
    }

    /// <summary>
    /// Builds time, token, random number, order id, item type, package, product and placement as
    /// comma-joined text, then encrypts it. Example: at 00:00:01 with token t, random 200000 and
    /// placement 1, the text begins 1000000,t,200000 and ends with the product id and 1.
    /// </summary>
    private string EncryptTokeninPurchaseCoins(string pToken, string orderId, string itemType, string packageName, string productid, int Placement)
    {
        TimeSpan ts = System.DateTime.Now.TimeOfDay;
        double milliSeconds = ts.TotalMilliseconds * 1000;
        
        int rand = SecureRandomRange(100000, 999999);
        string gameTempString = milliSeconds + "," + pToken + "," + rand + "," + orderId + "," + itemType + "," + packageName + "," + productid +  "," + Placement;

        return EncryptData(gameTempString); 
    }

    /// <summary>
    /// Calls back once after a non-empty reply has been parsed; an empty reply or a request error
    /// produces no callback.
    /// </summary>
    IEnumerator PurchaseCoinsRequest(WWW www, Callback pCallback)
    {
        Debug.Log("Inside purchase coin request");
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    ProcessPurchaseCoinsData(www.text, pCallback);
                    pCallback();
                }
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

	/// <summary>
	/// Does not check isDone. An empty successful body counts as offline but still passes the empty
	/// text to the callback; an error passes the error text.
	/// </summary>
	IEnumerator InternetData(WWW www, Callback_str pCallback)
    {
 		yield return www;
			
		if (www.error == null)
		{
            if (www.text.Length > 0)
            { 
                _IsInternetAvailable = true;				
            }
            else
            {
                _IsInternetAvailable = false;
            }
            pCallback (www.text);            
		} 
		else 
		{
			_IsInternetAvailable = false;
			pCallback (www.error);			
		}
    }

	/// <summary>
	/// Calls back after parsing or on an empty reply; a request error clears _IsDataRecieved but
	/// produces no callback.
	/// </summary>
	IEnumerator WaitforGetPointsRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone)
		{
			if (www.error == null)
			{
				Debug.Log(" WWW Ok!: " + www.text);
                if (www.text.Length > 0)
                {
                    Debug.Log("Process Get Points Called");
                    ProcesGetPoints(www.text, pCallback);
                    pCallback();
                }
                else
                {
                    _IsDataRecieved = false;
                    pCallback();
                }
			} 
			else 
			{
                _IsDataRecieved = false;
				Debug.Log("WWW Error: " + www.error);
			}
		} 
	}

    /// <summary>
    /// Calls back on any successful reply without reading its body; an error produces no callback.
    /// </summary>
    IEnumerator WaitforWalletCheckRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{		
            pCallback();
            
		} 
	}

	/// <summary>
	/// An empty reply clears the update flag and calls back; otherwise the status handler calls
	/// back.
	/// </summary>
	IEnumerator WaitforUpdatePointsRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{

            if (www.text.Length > 0)
            { 
                ProcesUpdatePoints(www.text, pCallback);
            }
            else
            {
                _isUpdatePointsDataRecieved = false;
                pCallback();
            }
		} 
	}

	IEnumerator LeaderBoardRequest(WWW www, Callback pCallback)
	{
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (www.text.Length > 0)
            {
                // Cleared before each walk so rows of this reply are collected until its own
                // current_user key.
                IsCurrentUserFlag = false;
                // Parsed inline with the today walker rather than a Proces wrapper; the callback
                // below runs after the whole walk.
                accessDataInToday(new JSONObject(www.text), pCallback);
                pCallback();
            }
            else
            {
                _IsTodaysLBDataRecieved = false;
                pCallback();

            }
        } 
    }

	/// <summary>
	/// Calls back after parsing or on an empty reply; a request error produces no callback.
	/// </summary>
	IEnumerator PrevLeaderBoardRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
            if (www.text.Length > 0)
            {
               ProcessPrevLeaderBoard(www.text, pCallback);
               pCallback();
            }
            else
            {
               _IsYesterdaysLBDataRecieved = false;
               pCallback();
            }
		} 
	}

	IEnumerator payTMHistoryRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
            
            if (www.text.Length > 0)
            {
                // Set before parsing, so any non-empty successful reply counts as a received
                // history.
                _IsRechargeHistoryRecieved = true;
                ProcessPayTMHistoryData(www.text, pCallback);
                pCallback();
            }
            else
            {
                _IsRechargeHistoryRecieved = false;
                pCallback();
            }
		} 
	}
	
	/// <summary>
	/// An empty reply clears IsPayTmDataRecieved and calls back; otherwise the status handler calls
	/// back.
	/// </summary>
	IEnumerator RechargepaytmRequest(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
		   if (www.text.Length > 0)
          {
            ProcessPayTmData(www.text, pCallback);
          }
          else
          {
            IsPayTmDataRecieved = false;
            pCallback();
          }
		}
		
	}
	
	/// <summary>
	/// An empty reply clears the received flag and calls back; otherwise the flag key calls back.
	/// </summary>
	IEnumerator myYesterdayData(WWW www, Callback pCallback)
	{
		yield return www;
		if (www.isDone && www.error == null)
		{
          if (www.text.Length > 0)
          {
            ProcessmyYesterdayData(www.text, pCallback);
          }
          else
          {
            _YesterdayDataRecieved = false;
            pCallback();
          }
		}
	}

	IEnumerator mySubscriptionData(WWW www, Callback pCallback)
	{
		yield return www;
	    // The text is read before the error check; each backslash followed by n is turned into a
	    // real newline before parsing, so a two-line message arrives as two lines.
	    string rawText = www.text;
	    string unescapedText = rawText.Replace("\\n","\n");
		if (www.isDone && www.error == null)
		{
            if(www.text.Length > 0)
            {
                ProcessmySubscriptionData(unescapedText, pCallback);
            }
            else
            {
                _SubscriptionDataRecieved = false;
                pCallback();
            }
		} 
	}

    /// <summary>
    /// Reads the Android id from the secure settings through the activity's content resolver.
    /// </summary>
    private string GetAndroidID()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");		
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"); 
		AndroidJavaClass secureString = new AndroidJavaClass("android.provider.Settings$Secure");
		return secureString.CallStatic<string>("getString", contentResolver, "android_id");
	}

    /// <summary>
    /// Fills the bundle version code and app version in DeviceData as a side effect before
    /// returning the Unity device identifier.
    /// </summary>
    private string GetUnityUniqueNum()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string package = currentActivity.Call<string>("getPackageName");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", package, 0);
        int version = packageInfo.Get<int>("versionCode");
         DeviceData.AppBundleNum = version;
        DeviceData.AppVersion = Application.version + string.Empty;
        return SystemInfo.deviceUniqueIdentifier;
    }

	
	private string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    private string GetDeviceOS()
    {
        return SystemInfo.operatingSystem;
    }
	
	private string GetIMEInum()
	{
        AndroidJavaObject jo = new AndroidJavaObject ("android.telephony.TelephonyManager");
        return jo.Call<string>("getDeviceId");
	}

	/// <summary>
	/// Called with oldBehavior false, the Android id is used only when getDeviceId throws; a null
	/// or empty id without an exception skips straight to the network address file. The resulting
	/// id is MD5-hashed into 32 lowercase hex characters, while DeviceData.DeviceIMEI keeps the raw
	/// telephony value, or empty text when the lookup threw.
	/// </summary>
	private static string generateDeviceUniqueIdentifier(bool oldBehavior)
	{
        string deviceUniqueId = string.Empty;
 		
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
        var Context_TELEPHONY_SERVICE = contextClass.GetStatic<string>("TELEPHONY_SERVICE");
        AndroidJavaObject systemService = currentActivity.Call<AndroidJavaObject>("getSystemService", Context_TELEPHONY_SERVICE);
        bool failFirstCase = false;
        try
        {     
            deviceUniqueId = systemService.Call<string>("getDeviceId");
            DeviceData.DeviceIMEI = deviceUniqueId;
        }
        catch (Exception)
        {
            // Intentionally discarding the original exception: In some cases the READ_PHONE_STATE
            // permission isn't granted and a security exception is thrown. We don't need to know that,
            // we're falling back to alternative method
            failFirstCase = true;
             DeviceData.DeviceIMEI = string.Empty;
        }
        
        if (deviceUniqueId == null)
        {
            deviceUniqueId = string.Empty;
        }
 		
        // Xperia X10 running android 2.3.3 (API Level 10) have a bug that makes the 
        // TELEPHONY_SERVICE getDeviceId() method fail, falling back to the ANDROID_ID
        if ((failFirstCase&&!oldBehavior)
        	|| (!failFirstCase && deviceUniqueId == string.Empty && oldBehavior)) {        	
            AndroidJavaClass secureClass = new AndroidJavaClass("android.provider.Settings$Secure");
            var Secure_ANDROID_ID = secureClass.GetStatic<string>("ANDROID_ID");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
 
            deviceUniqueId = secureClass.CallStatic<string>("getString", contentResolver, Secure_ANDROID_ID);            
            if (deviceUniqueId == null) {
                deviceUniqueId = string.Empty;
            }
        }

        if(deviceUniqueId == string.Empty)
        {
           // Default used when the address file cannot be read.
           string macAddress = "00000000000000000000000000000000";      
          try
           {            
             StreamReader sr = new System.IO.StreamReader("/sys/class/net/wlan0/address");
             macAddress = sr.ReadLine(); sr.Close();
           }                                                                                                                                                                                                                                    
           catch(Exception)
           {            
           }

           // Colons are removed before the value is hashed.
           deviceUniqueId = macAddress.Replace(":", System.String.Empty);

        }

        return getMd5Hash(deviceUniqueId);
 	}

    /// <summary>
    /// Empty input gives empty output rather than a digest. Otherwise each of the 16 digest bytes
    /// becomes two lowercase hex digits, e.g. byte 10 becomes 0a, giving 32 characters;
    /// Encoding.Default means non-ASCII input hashes according to the platform's default encoding.
    /// </summary>
    private static string getMd5Hash(string input)
    {
        if(input == string.Empty)
        {
            return string.Empty;
        }
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < data.Length; i++) {
            sBuilder.Append (data [i].ToString ("x2"));
        }
        return sBuilder.ToString (); 
    }

    /// <summary>
    /// Reads the advertising id through the Play services ad identifier client and returns its
    /// text.
    /// </summary>
    private string GetGoogleAdID()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass adIdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
        
        AndroidJavaObject adIdInfo = adIdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
        return adIdInfo.Call<string>("getId").ToString();
    }
    
	/// <summary>
	/// Clears bonusList first so the reply's array values replace, rather than extend, the previous
	/// list.
	/// </summary>
	public void Get_Bonus_Amounts(Callback pCallback)
    {
        bonusList.Clear();
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["APP-KEY"] = EncryptToken(_Token, 1);
        headers["APP-ID"] = "4";
        headers["IMEI"] = DeviceData.DeviceIMEI;

        string pURL = URL + "/v1/daily_bonus";
        WWW www = new WWW(pURL, null, headers);
        StartCoroutine(WaitforGetBonusAmounts(www, pCallback));
    }
	
	/// <summary>
	/// Turns each backslash-n pair into a newline, decrypts, splits on commas and keeps the second
	/// part as the token, then tags the push profile with it. Example: decrypted text x,abc,y gives
	/// _Token abc. Text without a comma has no second part, and the indexing throws.
	/// </summary>
	private void GetToken(string pStr)
	{
        string _str = pStr.Replace("\\n","\n");
        string _tempStr = DecryptData(_str);
        string[] _CryptString = _tempStr.Split(new string[]{","}, StringSplitOptions.None);
		_Token = _CryptString[1];
		OneSignal.SendTag("uid", _Token);
	}

	/// <summary>
	/// max is exclusive: the value modulo (max - min) lies from 0 to max - min - 1, so the range
	/// 100000 to 999999 yields 100000 to 999998. Example: a drawn value of 5 gives 100005.
	/// </summary>
	private static int SecureRandomRange(int min, int max)
	{
		byte[] bytes = new byte[4];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
		{
			rng.GetBytes(bytes);
		}
		uint value = BitConverter.ToUInt32(bytes, 0);
		return min + (int)(value % (uint)(max - min));
	}

	/// <summary>
	/// Builds time, token, random number and placement as comma-joined text and encrypts it.
	/// Example: at 00:00:01.5 with token tok, random 123456 and placement 1, the text is
	/// 1500000,tok,123456,1 before encryption.
	/// </summary>
	private string EncryptToken(string pToken, int Placement)
	{
		TimeSpan ts = System.DateTime.Now.TimeOfDay;
		double milliSeconds = ts.TotalMilliseconds * 1000;
		
		int rand = SecureRandomRange(100000, 999999);
		string gameTempString = milliSeconds + "," + pToken + "," + rand + "," +  Placement;

		return EncryptData(gameTempString);		
	}
	/// <summary>
	/// Same format as EncryptToken, with the game id and points inserted before the placement, e.g.
	/// 1500000,tok,123456,42,300,1 for game 42 and 300 points.
	/// </summary>
	private string EncryptTokeninUpdatePoints(string pToken, float GameID, int points, int Placement)
	{
		TimeSpan ts = System.DateTime.Now.TimeOfDay;
		double milliSeconds = ts.TotalMilliseconds * 1000;
		
		int rand = SecureRandomRange(100000, 999999);
		string gameTempString = milliSeconds + "," + pToken + "," + rand + "," + GameID + "," + points + "," + Placement;

		return EncryptData(gameTempString);		
	}
	
	/// <summary>
	/// Builds the same comma-joined text as EncryptToken but returns it unencrypted; it is only
	/// used for the TEST-1Q header.
	/// </summary>
	private string NonEncryptedToken(string pToken, int Placement)
	{
		TimeSpan ts = System.DateTime.Now.TimeOfDay;
		double milliSeconds = ts.TotalMilliseconds * 1000;
		
		int rand = SecureRandomRange(100000, 999999);
		string gameTempString = milliSeconds + "," + pToken + "," + rand + "," +  Placement;
		return gameTempString;		
	}
    

    /// <summary>
    /// Does nothing when pValue is false; id 0 opens one page and any other id opens the other.
    /// </summary>
    public void LoadOfferWall(bool pValue, int id)
    {
        if (pValue == true)
        {
            if(id == 0)
            {
                OfferWall("http://offers.gallery.example/offers/v1/dailyhunt.html");
            }
            else
            {
                OfferWall("http://offers.gallery.example/offers/v1/partner_offers.html");
            }
        }
    }
	
	/// <summary>
	/// Each call instantiates a new copy of the prefab and replaces the stored reference; the page
	/// loads through the Url set on its SampleWebView component.
	/// </summary>
	public void OfferWall(string url)
	{   
        _SampleWebViewObject = UnityEngine.Object.Instantiate(_SampleWebView);
        _SampleWebViewInstance = _SampleWebViewObject.GetComponent<SampleWebView>();    
        _SampleWebViewInstance.Url = url;
    }

    /// <summary>
    /// Both directions go through SampleScript, so the server and this client have to agree on its
    /// scheme.
    /// </summary>
    public string EncryptData(string PlainText)
    {
        return SampleScript.Encrypt(PlainText);
    }

    public string DecryptData(string Code)
    {
        return SampleScript.Decrypt(Code);
    }

	/// <summary>
	/// The callbacks carry no result; callers read the public fields and flags after one fires.
	/// </summary>
	public delegate void Callback();
	public delegate void Callback_str(string pStr);
}
