/*
 * Drives the splash-to-game flow as a chain of callbacks on the WebViewInterface singleton, whose
 * fields carry each server result back. Start runs an internet check. InternetResponse then shows
 * a blocking popup, the login screen for a first-timer, or starts the login object directly.
 * SubscriptionCall leads through SubscriptionResponse, NotificationResponse and bonusCallback to
 * either the game scene or country selection. Country selection fills a dropdown, posts the
 * choice, and on status 200 starts five tutorial slides. Each slide types its text character by
 * character, and the last slide loads the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.Purchasing;
public class SplashScreenScript : MonoBehaviour {
	/// <summary>
	/// Every server request goes through this instance, and each callback reads its outcome from
	/// fields on it, not from parameters.
	/// </summary>
	private WebViewInterface _WVinterfaceInstance;
	private ScreenManager _ScreenManager;
    private Vector2 currentPosition, lastPosition;
	public GameObject loginPage;
	public Button _LoginButton;
	public Text PopUpTitle;
	public Text PopUpMessage;
	public GameObject quitPopUp;
	public GameObject FaceBookInitObj;
	public GameObject slideGameObject;
	/// <summary>
	/// These five strings are overwritten from WebViewInterface fields by OkButtonClicked and
	/// ShowSlides before animation starts, so values set in the inspector are replaced.
	/// </summary>
	public string slide1TextString;
	public string slide2TextString;
	public string slide3TextString;
	public string slide4TextString;
	public string slide5TextString;
	/// <summary>
	/// Which slide text is active is the only record of the current slide. NextSlideButtonClicked
	/// and TextAnimator both test them in order 1 to 5 and act on the first active one.
	/// </summary>
	public Text slide1Text;
	public Text slide2Text;
	public Text slide3Text;
	public Text slide4Text;
	public Text slide5Text;
	public Image slide1Image;
	public Image slide2Image;
	public Image slide3Image;
	public Image slide4Image;
	public Image slide5Image;

    string CountryNames = "Choose Country,India,United states of America,Canada,United Kingdom,France,Germany,Italy,Denmark,Brazil,Japan,Korea,China,Spain,Russia,Australia,Afghanistan,Albania,Algeria,Andorra,Angola,Antigua and Barbuda,Argentina,Armenia,Australia,Austria,Azerbaijan,Bahamas,Bahrain,Bangladesh,Barbados,Belarus,Belgium,Belize,Benin,Bhutan,Bolivia,Bosnia and Herzegovina,Botswana,Brunei,Bulgaria,Burkina Faso,Burundi,Cabo Verde,Cambodia,Cameroon,Canada,Central African Republic (CAR),Chad,Chile,Colombia,Comoros,Congo,Costa Rica,Cote de Ivoire,Croatia,Cuba,Cyprus,Czech Republic,Djibouti,Dominica,Dominican Republic,Ecuador,Egypt,El Salvador,Equatorial Guinea,Eritrea,Estonia,Ethiopia,Fiji,Finland,Gabon,Gambia,Georgia,Ghana,Greece,Grenada,Guatemala,Guinea,Guinea-Bissau,Guyana,Haiti,Honduras,Hungary,Iceland,Indonesia,Iran,Iraq,Ireland,Israel,Jamaica,Jordan,Kazakhstan,Kenya,Kiribati,Kosovo,Kuwait,Kyrgyzstan,Laos,Latvia,Lebanon,Lesotho,Liberia,Libya,Liechtenstein,Lithuania,Luxembourg,Macedonia,Madagascar,Malawi,Malaysia,Maldives,Mali,Malta,Marshall Islands,Mauritania,Mauritius,Mexico,Micronesia,Moldova,Monaco,Mongolia,Montenegro,Morocco,Mozambique,Myanmar (Burma),Namibia,Nauu,Nepal,Netherlands,New Zealand,Nicaragua,Niger,Nigeria,North Korea,Norway,Oman,Pakistan,Palau,Palestie,Panama,Papua New Guinea,Paraguay,Peru,Philippines,Poland,Portugal,Qatar,Romania,Rwanda,Saint Kitts and Nevis,Saint Lucia,Saint Vincent and the Grenadines,Samoa,San Marino,Sao Tome and Principe,Saudi Arabia,Senegal,Serbia,Seychelles,Sierra Leone,Singapore,Slovakia,Slovenia,Solomon Islands,Somala,South Africa,South Korea,South Sudan,Sri Lanka,Sudan,Suriname,Swaziland,Sweden,Switzerland,Syria,Taiwan,Tajikistan,Tanzania,Thailand,Timor-Leste,Togo,Tonga,Trinidad and Tobago,Tunisia,Turkey,Turkmenistan,Tuvalu,Uganda,Ukraine,United Arab Emirates (UAE),Uruguay,Uzbekistan,Vanuatu,Vatican City (Holy See),Venezuela,Vietnam,Yemen,Zambia,Zimbabwe,Others";
      
	public GameObject countrySelectionScreen;
	public Button nextSlideButton;

	public Button fbButton;// to disable the button while login
	public Button submitCountryButton;
	public InputField inviteCodeInputfield;
	public Text previousUserInviteCode;
	public string inviteCode;
	public Dropdown dropDown;
	public GameObject loginImage1;
	public GameObject loginImage2;
	public GameObject responsePopUp;
	public Text responseText;
	public GameObject HelpScreen;
	 private AdtixInitializer _Adtix;

	public void NextButtonClicked()
	{
		loginImage2.SetActive (true);
		loginImage1.SetActive (false);
	}

	public void BackButtonClicked()
	{
		loginImage2.SetActive (false);
		loginImage1.SetActive (true);
	}

	/// <summary>
	/// Instances are fetched only when not already set. Each time this starts, two PlayerPrefs keys
	/// are removed and CURRENT_LEVEL is reset to 1, and Save writes them at once.
	/// </summary>
	void Start()
	{
		if (_WVinterfaceInstance == null) {
			_WVinterfaceInstance = WebViewInterface._Instance;
		}
		if (_ScreenManager == null) {
			_ScreenManager = ScreenManager.instance;
		}
		InternetCall ();
		PlayerPrefs.DeleteKey ("OneTimeOnly");
		PlayerPrefs.DeleteKey ("PracticeSession");
		PlayerPrefs.SetInt ("CURRENT_LEVEL", 1);
		PlayerPrefs.Save ();
	}

	public void YesButtonClicked()
	{
		Application.Quit ();
	}

	public void NoButtonClicked()
	{
		quitPopUp.SetActive (false);
	}
	/// <summary>
	/// GetKey is true on every frame the key is held, so the quit popup is reactivated repeatedly
	/// until release. NoButtonClicked hides it.
	/// </summary>
	void Update()
	{
		if (Input.GetKey (KeyCode.Escape)) {
			quitPopUp.SetActive (true);
		}
	}

	/// <summary>
	/// Started by name through StartCoroutine("StartGame"), so StopAllCoroutines can cancel it. It
	/// waits half a second, then loads the scene named StopTheWheel.
	/// </summary>
	public IEnumerator StartGame ()
	{
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("StopTheWheel");
	}

    private void AssignPopUpText(string pTitle, string pMessage)
    {
        PopUpTitle.text = pTitle;
        PopUpMessage.text = pMessage;
    }

    void OnApplicationPause()
    {
    }

    void ShowGeneralPopUp()
    {
        _ScreenManager.LoadPopUp("GeneralPopUp");
        _ScreenManager.ShowButtons("RetryButton");
    }

    /// <summary>
    /// Re-enables fbButton, which FbLogin disabled, so the player can try again from the popup.
    /// </summary>
    public void FbLoginRetry()
    {
		fbButton.interactable = true;
		ShowGeneralPopUp ();
        AssignPopUpText("FACEBOOK LOGIN", "Error in Login... \n Retry Again");
    }

    /// <summary>
    /// Reloading the scene named Splash restarts the flow from a fresh scene load.
    /// </summary>
    public void RetryButton()
    {
       SceneManager.LoadScene("Splash");
    }

	/// <summary>
	/// Offered through the UpdateButton popup when the notification flag is 2, and opens the URL
	/// held in _GameURL.
	/// </summary>
	public void UpdateButton(){
		Application.OpenURL(_WVinterfaceInstance._GameURL);
	}

    public void CloseButton()
    {
        _ScreenManager.ClosePopUp("GeneralPopUp");
    }

    public void OnReferralHelpButton()
    {
        ShowGeneralPopUp();
        _ScreenManager.ShowButtons("CloseButton");
        AssignPopUpText("REFERRAL", "Enter your friends referral number to earn free points");
    }

	public void SetDropDownValue()
	{
	}

	#region Login

    /// <summary>
    /// The pass or fail result is read from _IsInternetAvailable inside InternetResponse, not from
    /// the message string.
    /// </summary>
    void InternetCall()
    {
        _WVinterfaceInstance.CheckInternet(InternetResponse);
    }

	/// <summary>
	/// _isRoot is set to the text "True" or "False" before the request goes out. The empty second
	/// argument is passed as is, and SubscriptionResponse receives the outcome.
	/// </summary>
	public void SubscriptionCall(string pName,string FacebookId,string email,string gender,string birthday)
    {
		_WVinterfaceInstance._isRoot = "" + checkRootMethod2();
		_WVinterfaceInstance.mySubscription(pName,"",FacebookId,email,gender,birthday,SubscriptionResponse);
		OneSignal.SyncHashedEmail (email);
		OneSignal.SendTag ("name", pName);
    }

	/// <summary>
	/// The default text is used only when the server message is empty, and it is written back into
	/// _SubScriptionMsg.
	/// </summary>
	void RootedResponse()
	{
		_ScreenManager.LoadPopUp("GeneralPopUp");
		if(_WVinterfaceInstance._SubScriptionMsg == string.Empty)
		{
			_WVinterfaceInstance._SubScriptionMsg = "Looks like your device is rooted, you will not be able to play our game on rooted device";
		}
		AssignPopUpText("SORRY!",_WVinterfaceInstance._SubScriptionMsg);
		_ScreenManager.ShowButtons("CloseButton");
	}

	/// <summary>
	/// Returns true at the first of the ten paths that exists, and false when none exists.
	/// </summary>
	static bool checkRootMethod2(){
		string[] paths = { "/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su", "/data/local/bin/su", "/system/sd/xbin/su",
			"/system/bin/failsafe/su", "/data/local/su", "/su/bin/su"};

		foreach (string path in paths) {
			if (System.IO.File.Exists (path)) 
				return true;
		}

		return false;
	}

	void NotificationCall()
	{
		_WVinterfaceInstance.Notification(NotificationResponse);
	}

	#endregion

	#region Callback_Response

	/// <summary>
	/// Checks run in order: offline, then an empty DeviceIMEI, then the FirstTimerFB1 key. Only an
	/// online device with an IMEI gets past the popups, to the login screen when the key is absent
	/// or straight to FbLogin when it is present.
	/// </summary>
	void InternetResponse(string pMessage)
    {
        if (_WVinterfaceInstance._IsInternetAvailable)
        {

			if(DeviceData.DeviceIMEI == string.Empty)
			{
				_ScreenManager.LoadPopUp("GeneralPopUp");
				_ScreenManager.ShowButtons("RetryButton");
				AssignPopUpText("REQUIRED INFORMATION","Please allow permissions to safe guard your play and continue playing...");
			}else{

				if (!PlayerPrefs.HasKey ("FirstTimerFB1"))
				{
							_ScreenManager.LoadScreen("LoginPage");
							// The component is found lazily on the object named WebViewInterface
							// and cached. If that object is missing, the screen name is not sent
							// to it, but the analytics log below still runs.
							if (_Adtix == null)
							{

								GameObject obj = GameObject.Find("WebViewInterface");
								if (obj != null)
								{
									_Adtix = obj.GetComponent<AdtixInitializer>();
									_Adtix.SendScreenName("NAME_REGISTERATION");
								}
							}
							else
							{
								_Adtix.SendScreenName("NAME_REGISTERATION");
							}
							GoogleAnalyticsV4.instance.LogScreen("NAME_REGISTERATION");
				}
				else
				{
						FbLogin();
				}
			}

        }
        else
        {
            _ScreenManager.LoadPopUp("GeneralPopUp");
            _ScreenManager.ShowButtons("RetryButton");
            AssignPopUpText("YOU ARE OFFLINE", "You must be online to play the game, Please reconnect and try again.");
        }
    }

	/// <summary>
	/// The "----" placeholder is added first so the top option is not a country, and SetCountry
	/// treats that caption as no choice. Prefixing "" turns a null input text into an empty string.
	/// </summary>
	void CountryCallback()
	{
		dropDown.ClearOptions ();
		List<string> tempList = new List<string>();
		tempList.Add("----");
		dropDown.AddOptions (tempList);
		dropDown.AddOptions (WebViewInterface._Instance.countryList);

		previousUserInviteCode.gameObject.SetActive(false);
		inviteCodeInputfield.interactable = true;
		inviteCode = ""+inviteCodeInputfield.text;
	}

	/// <summary>
	/// Types one character every 0.025 seconds into the first active slide text, so 40 characters
	/// take about one second. When the typed length reaches the full length, the next button is
	/// enabled. If no slide text is active, nothing is typed.
	/// </summary>
	IEnumerator TextAnimator(string text )
	{
		int count = 0;
		// For an empty text the loops never run, so the next button is enabled here.
		if(text.Length == 0)
			nextSlideButton.interactable = true;

		if(slide1Text.gameObject.activeSelf)
		{
			slide1Text.text = string.Empty;
			while(count < text.Length)
			{
				yield return new WaitForSeconds(0.025f);
				slide1Text.text+=text.Substring(count,1);
				count++;
				if(text.Length == slide1Text.text.Length)
				{
					nextSlideButton.interactable = true;
				}
			}
			yield return new WaitForEndOfFrame();
		}

		else if(slide2Text.gameObject.activeSelf)
		{
			slide2Text.text = string.Empty;
			while(count < text.Length)
			{
				yield return new WaitForSeconds(0.025f);
				slide2Text.text+=text.Substring(count,1);
				count++;
				if(text.Length == slide2Text.text.Length)
				{
					nextSlideButton.interactable = true;
				}
			}
			yield return new WaitForEndOfFrame();
		}

		else if(slide3Text.gameObject.activeSelf)
		{
			slide3Text.text = string.Empty;
			while(count < text.Length)
			{
				yield return new WaitForSeconds(0.025f);
				slide3Text.text+=text.Substring(count,1);
				count++;
				if(text.Length == slide3Text.text.Length)
				{
					nextSlideButton.interactable = true;
				}
			}
			yield return new WaitForEndOfFrame();
		}

		else if(slide4Text.gameObject.activeSelf)
		{
			slide4Text.text = string.Empty;
			while(count < text.Length)
			{
				yield return new WaitForSeconds(0.025f);
				slide4Text.text+=text.Substring(count,1);
				count++;
				if(text.Length == slide4Text.text.Length)
				{
					nextSlideButton.interactable = true;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		else if(slide5Text.gameObject.activeSelf)
		{
			slide5Text.text = string.Empty;
			while(count < text.Length)
			{
				yield return new WaitForSeconds(0.025f);
				slide5Text.text+=text.Substring(count,1);
				count++;
				if(text.Length == slide5Text.text.Length)
				{
					nextSlideButton.interactable = true;
				}
			}
			yield return new WaitForEndOfFrame();
		}

	}

	/// <summary>
	/// With the placeholder selected, the dropdown is reopened and no request is sent. Otherwise
	/// the caption text is the key into CountryDic, and the referral code is stored on the
	/// interface before SetCountry sends both.
	/// </summary>
	public void SetCountry(){
		if(dropDown.captionText.text == "----"){
			dropDown.Show();
			return;
		}
		string _countryName = dropDown.captionText.text;
		_WVinterfaceInstance._usedReferalCode = inviteCodeInputfield.text;
		_WVinterfaceInstance._country_id = (int)_WVinterfaceInstance.CountryDic[_countryName];

		_WVinterfaceInstance.SetCountry(SetCountryCallback, (int)_WVinterfaceInstance.CountryDic[_countryName],_WVinterfaceInstance._usedReferalCode);
	}

	/// <summary>
	/// Each branch hides slide N, shows slide N+1 and disables the button until typing finishes.
	/// StopAllCoroutines runs first so the previous slide's still-running animation cannot
	/// re-enable the button partway through the new text.
	/// </summary>
	public void NextSlideButtonClicked()
	{
		if(slide1Text.gameObject.activeSelf)
		{
			nextSlideButton.interactable = false;
			slide1Text.gameObject.SetActive(false);
			slide1Image.gameObject.SetActive(false);
			slide2Text.gameObject.SetActive (true);
			slide2Image.gameObject.SetActive (true);
			StopAllCoroutines();
			StartCoroutine (TextAnimator (slide2TextString));
		}else if(slide2Text.gameObject.activeSelf)
		{
			nextSlideButton.interactable = false;
			slide2Text.gameObject.SetActive(false);
			slide2Image.gameObject.SetActive(false);
			slide3Text.gameObject.SetActive (true);
			slide3Image.gameObject.SetActive (true);
			StopAllCoroutines();
			StartCoroutine (TextAnimator (slide3TextString));
		}
		else if(slide3Text.gameObject.activeSelf)
		{
			nextSlideButton.interactable = false;
			slide3Text.gameObject.SetActive(false);
			slide3Image.gameObject.SetActive(false);
			slide4Text.gameObject.SetActive (true);
			slide4Image.gameObject.SetActive (true);
			StopAllCoroutines();
			StartCoroutine (TextAnimator (slide4TextString));
		}

		else if(slide4Text.gameObject.activeSelf)
		{
			nextSlideButton.interactable = false;
			slide4Text.gameObject.SetActive(false);
			slide4Image.gameObject.SetActive(false);
			slide5Text.gameObject.SetActive (true);
			slide5Image.gameObject.SetActive (true);
			StopAllCoroutines();
			StartCoroutine (TextAnimator (slide5TextString));
		}

		else if(slide5Text.gameObject.activeSelf)
		{
			// The button stays disabled because TextAnimator is not restarted, so StartGame cannot
			// be started twice from here.
			nextSlideButton.interactable = false;
			StartCoroutine ("StartGame");
		}
	}

	/// <summary>
	/// statusCountry was set by the SetCountry request. On 200 the popups close and slide 1 starts
	/// typing. On 401 only the popup closes so another country can be chosen. Any other status
	/// leaves everything as it is.
	/// </summary>
	public void OkButtonClicked()
	{
	
		if(_WVinterfaceInstance.statusCountry == 200)
		{
			nextSlideButton.interactable = false;
			responsePopUp.SetActive (false);
			countrySelectionScreen.SetActive (false);
			slideGameObject.SetActive (true);
			slide1Text.gameObject.SetActive (true);
			slide1Image.gameObject.SetActive (true);

			slide1TextString =""+ _WVinterfaceInstance.help_1;
			slide2TextString = ""+_WVinterfaceInstance.invite_text;
			slide3TextString = ""+_WVinterfaceInstance.help_2;
			slide4TextString = ""+_WVinterfaceInstance.help_3;
			slide5TextString = "Click on Free Coins button on home screen to know how to get free Adof coins and click on Daily Deals button to see awesome deals everyday.";

			StartCoroutine (TextAnimator(slide1TextString));

		}else if(_WVinterfaceInstance.statusCountry == 401)
		{
			responsePopUp.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the success or failure message for 200 or 401. Any other status shows no popup.
	/// </summary>
	void SetCountryCallback()
	{

		if(_WVinterfaceInstance.statusCountry == 200)
		{
			responsePopUp.SetActive (true);
			responseText.text =""+ _WVinterfaceInstance.succ_message;

		}else if(_WVinterfaceInstance.statusCountry == 401)
		{
			responsePopUp.SetActive (true);
			responseText.text =""+ _WVinterfaceInstance.fail_message;
		}
	}

	void ShowSlides()
	{
			slideGameObject.SetActive (true);
			slide1Text.gameObject.SetActive (true);
			slide1Image.gameObject.SetActive (true);
			nextSlideButton.interactable = false;
			slide1TextString =""+ _WVinterfaceInstance.help_1;
			slide2TextString = ""+_WVinterfaceInstance.invite_text;
			slide3TextString = ""+_WVinterfaceInstance.help_2;
			slide4TextString = ""+_WVinterfaceInstance.help_3;
			slide5TextString = "Click on Free coins icon on home screen to know how to get free Adof coins and click on in-app purchases deal icon to see awesome deals everyday.";

			StartCoroutine (TextAnimator(slide1TextString));
	}

	IEnumerator LoginFB()
	{
		yield return new WaitForSeconds (1);
	}

	void ShowHelpScreen ()
	{
		HelpScreen.SetActive(true);
	}

	/// <summary>
	/// The button stays disabled until FbLoginRetry re-enables it. The clone is renamed FBinitObj
	/// so FbLogOut can find it by name.
	/// </summary>
	public void FbLogin()
    {
		fbButton.interactable = false;
        GameObject initObj = Instantiate(FaceBookInitObj);
        initObj.name = "FBinitObj";
    }

	/// <summary>
	/// If no FBinitObj exists, a new one is created instead and LogOut is not called.
	/// </summary>
	public void FbLogOut()
	{
		GameObject fbObj = GameObject.Find ("FBinitObj");

		if (fbObj != null) {
			FaceBookInitializer _FaceBookInitializer = fbObj.GetComponent<FaceBookInitializer> ();
			_FaceBookInitializer.LogOut ();
		} else {
			GameObject initObj = Instantiate(FaceBookInitObj);
			initObj.name = "FBinitObj";
		}
	}

    /// <summary>
    /// On failure the login button is re-enabled; status 402 means a rooted device and shows the
    /// blocking popup, any other status the login retry popup.
    /// </summary>
    void SubscriptionResponse()
    {
        if (_WVinterfaceInstance._SubscriptionDataRecieved)
        {
            // Success moves the chain on to the notification check.
            NotificationCall();
        }
        else
        {
			_LoginButton.interactable = true;
			if (_WVinterfaceInstance._SubscriptionStatus == 402) {
				RootedResponse ();
			} else {
				FbLoginRetry ();
			}
        }
    }

    /// <summary>
    /// Flag 0 shows a closable message and flag 2 an update prompt, and both stop the chain. Any
    /// other flag requests bonus amounts, and bonusCallback switches on the same field again after
    /// that request returns.
    /// </summary>
    void NotificationResponse()
    {
		switch(_WVinterfaceInstance._NotificationFlag)
		{
		case 0:
			_ScreenManager.LoadPopUp("GeneralPopUp");
			AssignPopUpText(_WVinterfaceInstance._NotificationText, _WVinterfaceInstance._NotificationMessage);
			_ScreenManager.ShowButtons("CloseButton");
			break;
		case 2:
			_ScreenManager.LoadPopUp("GeneralPopUp");
			_ScreenManager.ShowButtons("UpdateButton");
			AssignPopUpText(_WVinterfaceInstance._NotificationText, _WVinterfaceInstance._NotificationMessage);
			break;
		default:
			_WVinterfaceInstance.Get_Bonus_Amounts(bonusCallback);
			break;
		}
    }

	/// <summary>
	/// Flag 1 sends a first-timer (no FirstTimerFB1 key) to country selection. Flag 3 and any other
	/// flag also check country_updated. For example, flag 3 with the key absent and country_updated
	/// false calls GetCountry, whose CountryCallback fills the dropdown, then loads the
	/// CountrySelection screen.
	/// </summary>
	void bonusCallback()
	{
		switch (_WVinterfaceInstance._NotificationFlag) {
		case 0:
			_ScreenManager.LoadPopUp ("GeneralPopUp");
			AssignPopUpText (_WVinterfaceInstance._NotificationText, _WVinterfaceInstance._NotificationMessage);
			_ScreenManager.ShowButtons ("CloseButton");
			break;
		case 1:
			if (!PlayerPrefs.HasKey ("FirstTimerFB1")) {
				_WVinterfaceInstance.GetCountry(CountryCallback);
				_ScreenManager.LoadScreen("CountrySelection");
			}
			else {
				StartCoroutine ("StartGame");
			}
			break;
		case 2:
			_ScreenManager.LoadPopUp ("GeneralPopUp");
			_ScreenManager.ShowButtons ("UpdateButton");
			AssignPopUpText (_WVinterfaceInstance._NotificationText, _WVinterfaceInstance._NotificationMessage);
			break;
		case 3:
			if (!PlayerPrefs.HasKey ("FirstTimerFB1")) {

				if (_WVinterfaceInstance.country_updated) {
					StartCoroutine ("StartGame");
				} else {
					_WVinterfaceInstance.GetCountry (CountryCallback);
					_ScreenManager.LoadScreen ("CountrySelection");
				}
			}
			else {
				StartCoroutine ("StartGame");
			}
			break;
		default:
			if (!PlayerPrefs.HasKey ("FirstTimerFB1")) {

				if (_WVinterfaceInstance.country_updated) {
					StartCoroutine ("StartGame");
				} else {
					_WVinterfaceInstance.GetCountry (CountryCallback);
					_ScreenManager.LoadScreen ("CountrySelection");
				}
			}
			else {
				StartCoroutine ("StartGame");
			}
			break;
		}

	}

	/// <summary>
	/// A valid referral does nothing here. An invalid one shows the server message and re-enables
	/// the login button.
	/// </summary>
	void Referralresponse()
	{
		if(_WVinterfaceInstance._IsValidReferral)
		{
		}else
		{
			ShowGeneralPopUp ();
			AssignPopUpText ("INVALID REFERRAL", _WVinterfaceInstance._ReferralMessage);
			_ScreenManager.ShowButtons("CloseButton");
			_LoginButton.interactable = true;
		}

	}
}
#endregion
