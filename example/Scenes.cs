// The two scenes of the game, built the way Unity loads them from the editor: the objects the scripts
// look up by name, the scripts where their code expects them, the values a designer sets in the
// Inspector, and a new child object for every other empty reference field of a script, named after
// the field. Missing art is a blank sprite. The tests load these same scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Standin;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Register hands both builders to Host, which calls them when a scene loads. Each builder
	/// makes the objects that scripts reference explicitly through Make, which records them in
	/// built. Fill then creates the remaining references, placing them by name through Find. The
	/// pop-ups are tagged, and Hide deactivates the listed objects and empties built. That order is
	/// required: Find only sees objects made since the last Hide, so Fill and the tagging must run
	/// before it. Because built is shared, a scene that is built again starts with an empty list.
	/// </summary>
	public static class Scenes
	{
		public const string Splash = "Splash", Game = "StopTheWheel";
		/// <summary>The invitation the share pop-up sends, as the designer sets it on WebViewInterface.</summary>
		public const string ShareMessage = "Come and play with me: stop the wheel on the right colour and win coins!";

		/// <summary>Registers both scenes; WebViewInterface talks to the server at this URL.</summary>
		public static void Register(string serverUrl)
		{
			// The lambda captures serverUrl, so every load of Splash builds a fresh scene with the
			// same address.
			Host.RegisterScene(Splash, () => BuildSplash(serverUrl));
			Host.RegisterScene(Game, BuildGame);
		}

		// ---- Splash ----

		static readonly string[] SplashHidden = { "LoginPage", "CountrySelection", "GeneralPopUp", "quitPopUp", "slideGameObject", "responsePopUp",
			"HelpScreen", "loginImage2", "slide1Text", "slide2Text", "slide3Text", "slide4Text", "slide5Text",
			"slide1Image", "slide2Image", "slide3Image", "slide4Image", "slide5Image" };

		static void BuildSplash(string serverUrl)
		{
			// This root is not under Canvas, so Fill never reaches its scripts; every field they
			// need is set by hand here.
			var kept = Make("WebViewInterface");
			var web = kept.AddComponent<WebViewInterface>();
			web.URL = serverUrl;
			web._shareMessage = ShareMessage;
			kept.AddComponent<AdtixInitializer>();
			kept.AddComponent<GoogleAnalyticsV4>();
			kept.AddComponent<OneSignalInitializer>();
			var webView = Make("SampleWebView");
			// New makes a child "status" under the web view object and adds an Animation before
			// the GUIText.
			webView.AddComponent<SampleWebView>().status = (GUIText)New(typeof(GUIText), "status", webView.transform);
			web._SampleWebView = Host.MakePrefab(webView);

			var music = Make("BackgroundMusic");
			var source = music.AddComponent<AudioSource>();
			// Both music scripts share one AudioSource.
			music.AddComponent<bgSou>().aud = source;
			music.AddComponent<bgMusic>().aud = source;

			var canvas = Make("Canvas");
			var splash = canvas.AddComponent<SplashScreenScript>();
			var screens = canvas.AddComponent<ScreenManager>();
			var login = Make("LoginPage", canvas.transform);
			var country = Make("CountrySelection", canvas.transform);
			var popUp = Make("GeneralPopUp", canvas.transform, "PopUp");
			screens._MainScreens = new[] { login, country };
			screens._PopUps = new[] { popUp };
			// Each pop-up button gets an Image and a Button under GeneralPopUp, and the screen
			// manager holds their GameObjects.
			screens._PopUpButtons = new[] { "RetryButton", "CloseButton", "UpdateButton" }.Select(n => Button(n, popUp.transform).gameObject).ToArray();
			splash.loginPage = login;
			splash.countrySelectionScreen = country;
			// One button serves as both fbButton and _LoginButton.
			splash.fbButton = splash._LoginButton = Button("FacebookButton", login.transform);
			splash.loginImage1 = Make("loginImage1", login.transform);
			splash.loginImage2 = Make("loginImage2", login.transform);
			splash.PopUpTitle = Make("PopUpTitle", popUp.transform).AddComponent<Text>();
			splash.PopUpMessage = Make("PopUpMessage", popUp.transform).AddComponent<Text>();
			splash.dropDown = Dropdown("CountryDropdown", country.transform);
			splash.inviteCodeInputfield = Make("InviteCodeInputField", country.transform).AddComponent<InputField>();
			splash.submitCountryButton = Button("SubmitCountryButton", country.transform);
			splash.responsePopUp = Make("responsePopUp", country.transform, "PopUp");
			splash.responseText = Make("responseText", splash.responsePopUp.transform).AddComponent<Text>();
			splash.slideGameObject = Make("slideGameObject", canvas.transform);
			// The five slide texts and images are set by reflection from their field names, e.g.
			// "slide3Text". A missing field gives null from GetField and throws.
			for (int i = 1; i <= 5; i++)
			{
				typeof(SplashScreenScript).GetField("slide" + i + "Text").SetValue(splash, Make("slide" + i + "Text", splash.slideGameObject.transform).AddComponent<Text>());
				typeof(SplashScreenScript).GetField("slide" + i + "Image").SetValue(splash, Make("slide" + i + "Image", splash.slideGameObject.transform).AddComponent<Image>());
			}
			splash.nextSlideButton = Button("NextSlideButton", splash.slideGameObject.transform);
			// The component is added after MakePrefab, on the object that MakePrefab returns.
			var fbInit = Host.MakePrefab(Make("FaceBookInitObj"));
			fbInit.AddComponent<FaceBookInitializer>();
			splash.FaceBookInitObj = fbInit;
			// The one placement rule puts the new previousUserInviteCode object under
			// CountrySelection; every other empty field goes under its script's own object.
			Fill(canvas, new Dictionary<string, string> { { "previousUserInviteCode", "CountrySelection" } });
			// Runs last: after Hide, built is empty and Find would fail.
			Hide(SplashHidden);
		}

		// ---- Game ----

		/// <summary>Where a field's new object goes, by the field that holds its parent; the rest go under the script's object.</summary>
		static readonly Dictionary<string, string> GameParents = new Dictionary<string, string>
		{
			{ "totalCoinsText", "MainMenuScreen" }, { "levelTopScreen", "MainMenuScreen" }, { "dealsButton", "MainMenuScreen" },
			{ "notificationButtonmain", "MainMenuScreen" }, { "settingsButton", "MainMenuScreen" }, { "mainBooster1", "MainMenuScreen" },
			{ "boosterPlay1", "MainMenuScreen" }, { "watchAndEarnButton", "MainMenuScreen" },
			{ "scoreDisplayed", "GameOverScreen" }, { "rankDisplayed", "GameOverScreen" }, { "bestSocre", "GameOverScreen" },
			{ "boosterScore", "GameOverScreen" }, { "slashNormalScore", "GameOverScreen" }, { "slashBoosterScore", "GameOverScreen" },
			{ "dealsButtonGameOver", "GameOverScreen" }, { "notificationButtonOver", "GameOverScreen" }, { "settingsButtonGameOver", "GameOverScreen" },
			{ "getNowBoosterButton", "GameOverScreen" }, { "boosterGameOver", "GameOverScreen" }, { "mainBooster2", "GameOverScreen" }, { "boosterPlay2", "GameOverScreen" },
			{ "getCoinsScreen1", "getCoinsScreen" }, { "getCoinsScreen2", "getCoinsScreen" }, { "nextButton", "getCoinsScreen" }, { "previousButton", "getCoinsScreen" },
			{ "dot1", "getCoinsScreen" }, { "dot2", "getCoinsScreen" }, { "uptoText", "getCoinsScreen" }, { "spinButtonTextAmount", "getCoinsScreen" },
			{ "watchAndEarnText", "getCoinsScreen" }, { "installAndEarnText", "getCoinsScreen" }, { "watchAndEarnTitleText", "getCoinsScreen" },
			{ "installAndEarnTitleText", "getCoinsScreen" }, { "watchAndEarnCopyText", "getCoinsScreen" }, { "watchAndEarnTextCopytext", "watchAndEarnCopyText" },
			{ "RevivalText", "RevivalPopUp" }, { "RevivalText3Popup", "RevivalPopup3Button" }, { "revival3PopupContinue", "RevivalPopup3Button" },
			{ "watchandEarn3Popup", "RevivalPopup3Button" }, { "buyNowRevivalButton", "RevivalPopup3Button" }, { "RevivalPracticeText", "revivalPracticePopUp" },
			{ "ratedStar", "ratePopUp" }, { "timerText", "TimerPanel" }, { "helpscreen1", "helpPanel" }, { "helpscreen2", "helpPanel" },
			{ "deductionPopUpText", "dailyDeductionPopUp" }, { "payNowText", "BanAdsPopUp" }, { "disableAdsTextFromServer", "showDisabledTextPopUp" },
			{ "thankYouText", "showDisabledTextPopUp" }, { "claimFlyingText", "FlyingClaimObject" },
			{ "displayNotificationText", "displayNotification" }, { "displayNotificationTitle", "displayNotification" },
			{ "downloadNotificationText", "downloadNotification" }, { "downloadNotificationTitle", "downloadNotification" },
			{ "walletNotificationText", "walletNotificationPopUp" }, { "walletNotificationTitle", "walletNotificationPopUp" },
			{ "walletNotificationButtonText", "walletNotificationPopUp" }, { "freeCoinsNotificationText", "freeCoinsNotificationPopUp" },
			{ "freeCoinsNotificationTitle", "freeCoinsNotificationPopUp" }, { "freeCoinsNotificationButtonText", "freeCoinsNotificationPopUp" },
			{ "interstitialNotificationText", "interstitialNotification" }, { "bgInterstitial", "interstitialNotification" },
			{ "bgInApp", "inAppNotification" }, { "inAppOfferCoinsText", "inAppNotification" }, { "inAppOriginalCoinsText", "inAppNotification" },
			{ "inAppAmountText", "inAppNotification" }, { "inAppTimeLeft", "inAppNotification" },
			{ "buyProduct1Title", "getCoinsScreen" }, { "buyProduct2Title", "getCoinsScreen" }, { "buyProduct3Title", "getCoinsScreen" }, { "buyProduct4Title", "getCoinsScreen" },
			{ "buyProduct1Coins", "getCoinsScreen" }, { "buyProduct2Coins", "getCoinsScreen" }, { "buyProduct3Coins", "getCoinsScreen" }, { "buyProduct4Coins", "getCoinsScreen" },
			{ "buyProduct1Value", "getCoinsScreen" }, { "buyProduct2Value", "getCoinsScreen" }, { "buyProduct3Value", "getCoinsScreen" }, { "buyProduct4Value", "getCoinsScreen" },
			{ "buyProduct1boosterText", "getCoinsScreen" }, { "buyProduct2boosterText", "getCoinsScreen" }, { "buyProduct3boosterText", "getCoinsScreen" },
			{ "buyProduct4boosterText", "getCoinsScreen" }, { "boosterInApp1", "getCoinsScreen" }, { "boosterInApp2", "getCoinsScreen" },
			{ "boosterInApp3", "getCoinsScreen" }, { "boosterInApp4", "getCoinsScreen" },
			{ "friendInviteText", "freeCoinScreen" }, { "appInstallText", "freeCoinScreen" }, { "watchVideoFullText", "freeCoinScreen" },
			{ "subTextForAppInstall", "freeCoinScreen" }, { "appDownloadText", "freeCoinScreen" }, { "watchVideoText", "freeCoinScreen" },
			{ "inviteCodeText", "freeCoinScreen" }, { "yourInviteCodeText", "freeCoinScreen" },
		};

		/// <summary>
		/// Adds 35 entries, five fields for each of seven days, e.g. "DailyBonusDay3ValueText"
		/// under dailyBonusPanel. Static field initializers have already created GameParents when
		/// this body runs.
		/// </summary>
		static Scenes()
		{
			for (int day = 1; day <= 7; day++)
				foreach (var field in new[] { "DailyBonusDay{0}Text", "DailyBonusDay{0}ValueText", "dailyBonusImage{0}", "dailyBonusImage{0}Bg", "dailyBonusImage{0}Tick" })
					GameParents[string.Format(field, day)] = "dailyBonusPanel";
		}

		/// <summary>
		/// Each of these is tagged "PopUp" in BuildGame and then hidden with the rest.
		/// </summary>
		static readonly string[] GamePopUps = { "RevivalPopUp", "RevivalPopup3Button", "revivalPracticePopUp", "ratePopUp", "quitPopUp", "insufficientPopup",
			"BanAdsPopUp", "showDisabledTextPopUp", "dailyDeductionPopUp", "internetCheckPopUpPlay", "internetCheckPopUpGameOver",
			"internetCheckPopUpPlayGameOverLater", "questionMarkPopup", "displayNotification", "downloadNotification", "walletNotificationPopUp",
			"freeCoinsNotificationPopUp", "interstitialNotification", "inAppNotification", "dailyBonusPanel", "spinWheelPanel" };

		/// <summary>
		/// Some names are array elements that Fill names field_index, like "settingsButton_2". The
		/// concatenation adds the Bg and Tick images of all seven days, fourteen names.
		/// </summary>
		static readonly string[] GameHidden = new[] { "MainMenuScreen", "GameOverScreen", "selectGameMode", "getCoinsScreen", "freeCoinScreen", "helpPanel", "TimerPanel",
			"pleaseWait", "pleaseWaitScreen", "submittingScoreScreen", "FlyingClaimObject", "watchAndEarnCopyText", "CloseTermsButton", "ShowHeaderClose",
			"ShowHeaderCloseforInstall", "helpscreen2", "previousButton", "getCoinsScreen1_0", "getCoinsScreen1_1", "settingsButton_0", "settingsButton_1",
			"settingsButton_2", "settingsButtonGameOver_0", "settingsButtonGameOver_1", "settingsButtonGameOver_2", "thankYouText",
			"LeaderBoard", "PlayerDetail", "SharePopUp", "WalletDownloadPopUp" }
			.Concat(Enumerable.Range(1, 7).SelectMany(day => new[] { "dailyBonusImage" + day + "Bg", "dailyBonusImage" + day + "Tick" })).ToArray();

		static void BuildGame()
		{
			var canvas = Make("Canvas");
			var game = canvas.AddComponent<GameManager>();
			var sound = canvas.AddComponent<SoundManager>();
			canvas.AddComponent<Purchaser>();
			canvas.AddComponent<WebCall>();
			// Fill only fills arrays that already exist, one object per null slot, so these sizes
			// set the counts: ratedStar gives ratedStar_0 to ratedStar_3 under ratePopUp.
			game.ratedStar = new GameObject[4];
			game.dotImage = new Sprite[2];
			game.notificationImage = new Sprite[2];
			game.getCoinsScreen1 = new GameObject[2];
			game.getCoinsScreen2 = new GameObject[2];
			game.settingsButton = new GameObject[3];
			game.settingsButtonGameOver = new GameObject[3];
			game.wheelParent = (RectTransform)Make("WheelParent", canvas.transform).transform;
			Make("Pointer", game.wheelParent);
			game.MainMenuScreen = Make("MainMenuScreen", canvas.transform);

			var menu = Make("Menu", canvas.transform);
			// The home button, the close button and the disabler all reference the same Menu
			// object.
			Make("HomeButton", game.MainMenuScreen.transform).AddComponent<homeBtnScript>().MenuGO = menu;
			Make("MenuCloseButton", menu.transform).AddComponent<disableAfterTrans>().MenuGO = menu;
			Make("MenuDisabler").AddComponent<menuDisableScript>().menuUI = menu;
			var mute = Make("MuteButton", game.MainMenuScreen.transform);
			mute.AddComponent<Image>();
			mute.AddComponent<muteFunScipt>().soundMan = sound;
			Make("Clock", game.MainMenuScreen.transform).AddComponent<ClockHome>();
			var camera = Make("Main Camera");
			// The Camera is added on the same object first so that hit can hold it.
			camera.AddComponent<hit>().Cameragame = camera.AddComponent<Camera>();
			var start = Make("StartGame", canvas.transform).AddComponent<startGameScript>();
			// Two children, anim_0 and anim_1, each with an Image and a disabled Animator.
			start.anims = new[] { "anim_0", "anim_1" }.Select(n => { var a = Make(n, start.transform); a.AddComponent<Image>(); var an = a.AddComponent<Animator>(); an.enabled = false; return an; }).ToArray();
			start.coll = new Color(1, 1, 1, 0.5f);

			var board = Make("LeaderBoard", canvas.transform);
			var leaderboard = board.AddComponent<Leaderboard>();
			leaderboard._Content = Make("Content", board.transform);
			// The row sits at Content/List/PlayerDetail and is held as _PlayerDetail;
			// "PlayerDetail" is in GameHidden, so it starts inactive.
			var row = Make("PlayerDetail", Make("List", leaderboard._Content.transform).transform);
			var detail = row.AddComponent<PlayerDetail>();
			detail._Rank = Make("Rank", row.transform).AddComponent<Text>();
			detail._PlayerName = Make("PlayerName", row.transform).AddComponent<Text>();
			detail._PlayerScore = Make("PlayerScore", row.transform).AddComponent<Text>();
			detail._PlayerCash = Make("PlayerCash", row.transform).AddComponent<Text>();
			leaderboard._PlayerDetail = row;
			leaderboard._Today = Button("Today", board.transform).gameObject;
			leaderboard._Yesterday = Button("Yesterday", board.transform).gameObject;
			// The back button and the opening button both hold the same board.
			Button("LeaderboardBackButton", board.transform).gameObject.AddComponent<disableGameObjectBack>().leadGO = board;
			Button("LeaderboardButton", game.MainMenuScreen.transform).gameObject.AddComponent<openLeaderBoard>().leadGO = board;

			var share = Make("SharePopUp", canvas.transform, "PopUp").AddComponent<SharePopUp>();
			game.walletNotificationPopUp = Make("walletNotificationPopUp", canvas.transform);
			var wallet = Button("WalletButton", game.MainMenuScreen.transform).gameObject.AddComponent<openwalletPopup>();
			wallet.walletPp = Make("WalletDownloadPopUp", canvas.transform, "PopUp");
			// The game manager and the wallet button share one notification pop-up object.
			wallet.walletNotificationPopUp = game.walletNotificationPopUp;
			wallet.DeepLinkObj = Host.MakePrefab(Make("DeepLinkObj"));
			wallet.DeepLinkObj.AddComponent<DeepLinkClass>();

			// The canvas subtree holds GameManager, SoundManager and the other scripts made above,
			// but not the camera, disabler or prefab objects.
			Fill(canvas, GameParents);
			// Must follow Fill, because most of these pop-ups are objects Fill makes; a name that
			// was never made makes Find throw.
			foreach (var name in GamePopUps) Find(name).tag = "PopUp";
			Hide(GameHidden.Concat(GamePopUps));
		}

		// ---- helpers ----

		static readonly List<GameObject> built = new List<GameObject>();

		/// <summary>
		/// Each new object is recorded in built so that Find can locate it later.
		/// </summary>
		static GameObject Make(string name, Transform parent = null, string tag = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent);
			if (tag != null) go.tag = tag;
			built.Add(go);
			return go;
		}

		static Button Button(string name, Transform parent)
		{
			var go = Make(name, parent);
			go.AddComponent<Image>();
			return go.AddComponent<Button>();
		}

		static Dropdown Dropdown(string name, Transform parent)
		{
			var go = Make(name, parent);
			go.AddComponent<Image>();
			var dropdown = go.AddComponent<Dropdown>();
			dropdown.captionText = Make("Label", go.transform).AddComponent<Text>();
			return dropdown;
		}

		/// <summary>
		/// Takes the latest object with the name when names repeat; Last throws when there is none.
		/// </summary>
		static GameObject Find(string name) { return built.Last(g => g.name == name); }

		/// <summary>
		/// Deactivates in the order given, then empties built for the next scene build.
		/// </summary>
		static void Hide(IEnumerable<string> names)
		{
			foreach (var name in names) Find(name).SetActive(false);
			built.Clear();
		}

		/// <summary>
		/// Every empty engine-typed reference field (GameObject, component, sprite, or an element of a
		/// sized array of them) of the game's scripts under root gets a new child named after the field;
		/// references to other scripts stay as the designer left them.
		/// </summary>
		static void Fill(GameObject root, Dictionary<string, string> parents)
		{
			// Collects the game's own scripts in root's subtree once, before anything is added.
			// New only adds engine components, so no new game scripts appear during the passes.
			var scripts = Subtree(root).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Assembly == typeof(GameManager).Assembly).ToList();
			// The first pass fills GameObject fields and arrays, the second every other engine
			// type, so the parents that the second pass finds by name already exist.
			foreach (bool containers in new[] { true, false })
				foreach (var script in scripts)
					foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						// Only the fields the Inspector would show count: public ones and private
						// ones marked SerializeField.
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
						// Fields of plain data types, and references to game scripts, are not
						// engine types and are skipped.
						if ((type == typeof(GameObject)) != containers || !IsEngineType(type)) continue;
						// A mapped name resolves to the latest object with that name; any other
						// field's object goes under the script's own object.
						var parent = parents.TryGetValue(f.Name, out var p) ? Find(p).transform : script.transform;
						if (f.FieldType.IsArray)
						{
							var array = (Array)f.GetValue(script);
							// An array left null is skipped and set elements are kept, so only
							// empty slots get objects such as settingsButton_1.
							for (int i = 0; array != null && i < array.Length; i++)
								if (array.GetValue(i) == null) array.SetValue(New(type, f.Name + "_" + i, parent), i);
						}
						else if ((f.GetValue(script) as UnityEngine.Object) == null) f.SetValue(script, New(type, f.Name, parent));
					}
		}

		static bool IsEngineType(Type type)
		{
			// Components from the game's own assembly are scripts, not engine types, so they stay
			// unset.
			return type == typeof(GameObject) || type == typeof(Sprite)
				|| typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(GameManager).Assembly;
		}

		static object New(Type type, string name, Transform parent)
		{
			// A sprite is only a named object and gets no GameObject.
			if (type == typeof(Sprite)) return new Sprite { name = name };
			if (type == typeof(Button)) return Button(name, parent);
			var go = Make(name, parent);
			if (type == typeof(GameObject)) return go;
			// Transform-typed fields get the new object's own transform rather than an added
			// component.
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			// A GUIText object also gets an Animation, and an Animator object also gets an Image.
			if (type == typeof(GUIText)) go.AddComponent<Animation>();
			if (type == typeof(Animator)) go.AddComponent<Image>();
			return go.AddComponent(type);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			// Depth-first and parent before children; inactive children are included.
			return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Subtree(go.transform.GetChild(i).gameObject)));
		}
	}
}
