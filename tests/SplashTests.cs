/*
 * Drives the splash scene through a GameSession and checks what shows on screen, which popups and
 * buttons appear, which requests reach the server and what is saved for the player. The small
 * helpers read the splash script and the active popup buttons. SignInFirstTimer and ToSlides
 * replay the shared opening steps, from sign-in up to the country screen or the slides. Some tests
 * use GameSession.Click, where only the settled result is checked. Others use Host.Click followed
 * by Host.Settle or Host.Run, where the state while work is still pending matters, such as a
 * disabled button or a half-typed slide.
 */
using System.IO;
using System.Linq;
using Example;
using Standin;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The splash scene: start-up check, sign-in and login, country and invite code, slides.</summary>
	public class SplashTests
	{
		/// <summary>
		/// Expected full text of the first slide, shared by the country test and the slide test.
		/// </summary>
		const string Help1 = "Level N takes N moves: make them all to clear the level.";

		static SplashScreenScript Splash { get { return GameSession.Get<SplashScreenScript>("Canvas"); } }
		/// <summary>
		/// Title and message are joined with " | " so one string comparison, or a StartsWith on the
		/// title, checks both.
		/// </summary>
		static string PopUp { get { return Splash.PopUpTitle.text + " | " + Splash.PopUpMessage.text; } }
		/// <summary>
		/// Only buttons whose objects are active are listed, so comparing with a one-name array
		/// also proves that every other popup button is hidden.
		/// </summary>
		static string[] PopUpButtons() { return ScreenManager.instance._PopUpButtons.Where(b => b.activeSelf).Select(b => b.name).ToArray(); }

		/// <summary>A first-time player signs in and reaches the country screen.</summary>
		static SplashScreenScript SignInFirstTimer(GameSession g)
		{
			FacebookAccount.Set("Riya Sen", "riya@example.com");
			g.Launch();
			GameSession.Click("Canvas", "FbLogin");
			return Splash;
		}

		[Fact]
		public void FirstLaunchShowsLoginPageAndRecordsRegistration()
		{
			using var g = new GameSession();
			g.Launch();
			Assert.True(Splash.loginPage.activeSelf);
			Assert.False(Splash.countrySelectionScreen.activeSelf);
			Assert.Equal(new[] { "NAME_REGISTERATION" }, GoogleAnalyticsV4.instance.screens);
			Assert.Equal(new[] { "NAME_REGISTERATION" }, GameSession.Get<AdtixInitializer>("WebViewInterface").screens);
			// The login request is only sent once the sign-in button is clicked, never on launch.
			Assert.DoesNotContain("POST /v1/login", g.Server.Requests);
		}

		[Fact]
		public void OfflineOffersOnlyRetryWhichReloadsSplash()
		{
			using var g = new GameSession();
			// Stopping the server before launch makes the start-up check fail; it is started again
			// before Retry so the reload can reach the login page.
			g.Server.Stop();
			g.Launch();
			Assert.StartsWith("YOU ARE OFFLINE | You must be online", PopUp);
			Assert.Equal(new[] { "RetryButton" }, PopUpButtons());
			Assert.False(Splash.loginPage.activeSelf);
			g.Server.Start();
			GameSession.Click("Canvas", "RetryButton");
			Assert.True(Splash.loginPage.activeSelf);
			Assert.Null(GameObject.FindGameObjectWithTag("PopUp"));
		}

		[Fact]
		public void RefusedPhonePermissionAsksForIt()
		{
			using var g = new GameSession();
			Device.PhonePermission = false;
			g.Launch();
			Assert.StartsWith("REQUIRED INFORMATION | Please allow permissions", PopUp);
			Assert.Equal(new[] { "RetryButton" }, PopUpButtons());
			Assert.False(Splash.loginPage.activeSelf);
		}

		[Fact]
		public void LoginSendsProfileAndDeviceThenFirstTimerChoosesCountry()
		{
			using var g = new GameSession();
			FacebookAccount.Set("Riya Sen", "riya@example.com", "fb-77", "female", "01/31/1990");
			g.Launch();
			Host.Click("Canvas", "FbLogin");
			// Host.Click does not settle, so the button can be seen disabled while the login is
			// still pending.
			Assert.False(Splash.fbButton.interactable);
			Host.Settle();
			var form = g.Server.GetPlayer("fb-77").LoginForm;
			// Each form key is paired by position with the value expected for it, so the two
			// arrays must stay in the same order.
			Assert.Equal(new[] { "fb-77", "Riya Sen", "riya@example.com", "female", "01/31/1990", Device.Imei, Device.Model, Device.AdvertisingId, "False" },
				new[] { "key1", "key3", "key11", "key12", "key13", "key2", "key9", "key8", "key20" }.Select(k => form[k]));
			Assert.Equal(g.Server.GetPlayer("fb-77").Token, WebViewInterface._Instance._Token);
			Assert.Equal("riya@example.com", Push.SyncedEmail);
			Assert.Equal("Riya Sen", Push.Tags["name"]);
			Assert.True(Splash.countrySelectionScreen.activeSelf);
			// Index 0 of the list is the "----" placeholder, so dropdown value 1 picks the first
			// country and the value becomes the saved country id, as the later tests show.
			Assert.Equal(new[] { "----", "India", "Canada", "France", "Brazil" }, Splash.dropDown.options.Select(o => o.text));
		}

		[Fact]
		public void ReturningPlayerGoesStraightToGame()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			Assert.DoesNotContain("NAME_REGISTERATION", GoogleAnalyticsV4.instance.screens);
		}

		[Fact]
		public void NoFacebookUserEndsInLoginRetry()
		{
			using var g = new GameSession();
			g.Launch();
			GameSession.Click("Canvas", "FbLogin");
			Assert.StartsWith("FACEBOOK LOGIN | Error in Login", PopUp);
			Assert.Equal(new[] { "RetryButton" }, PopUpButtons());
			Assert.True(Splash.fbButton.interactable);
			Assert.DoesNotContain("POST /v1/login", g.Server.Requests);
		}

		[Fact]
		public void FailedProfileRequestEndsInLoginRetry()
		{
			using var g = new GameSession();
			SignInFirstTimer(g);
			// After one successful sign-in, clearing the account makes the second attempt fail, so
			// the single login request counted is the one from the first attempt.
			FacebookAccount.User = null;
			GameSession.Click("Canvas", "FbLogin");
			Assert.StartsWith("FACEBOOK LOGIN | Error in Login", PopUp);
			Assert.True(Splash.fbButton.interactable);
			Assert.Single(g.Server.Requests, "POST /v1/login");
		}

		[Fact]
		public void RootedDeviceIsRefusedWithServerMessage()
		{
			const string su = "/su/bin/su";
			// Records whether /su was already there, so the cleanup removes only what this test
			// created: the whole directory if it made it, otherwise just the file.
			bool made = !Directory.Exists("/su");
			Directory.CreateDirectory("/su/bin");
			File.WriteAllText(su, "");
			try
			{
				using var g = new GameSession();
				SignInFirstTimer(g);
				Assert.Equal("SORRY! | Looks like your device is rooted, you will not be able to play our game on a rooted device.", PopUp);
				Assert.Equal(new[] { "CloseButton" }, PopUpButtons());
				Assert.True(Splash.fbButton.interactable);
				// A refused rooted device leaves no player created on the server.
				Assert.Null(g.Player);
			}
			finally { if (made) Directory.Delete("/su", true); else File.Delete(su); }
		}

		[Fact]
		public void NotificationFlagsShowNoticeUpdatePromptOrSkipCountry()
		{
			using var g = new GameSession();
			g.Server.NotificationFlag = 0;
			var s = SignInFirstTimer(g);
			Assert.Equal(g.Server.NotificationTitle + " | " + g.Server.NotificationMsg, PopUp);
			Assert.Equal(new[] { "CloseButton" }, PopUpButtons());
			GameSession.Click("Canvas", "CloseButton");
			Assert.Null(GameObject.FindGameObjectWithTag("PopUp"));

			// The player already exists from the first sign-in, so each later FbLogin click
			// replays the login with the new flag.
			g.Server.NotificationFlag = 2;
			GameSession.Click("Canvas", "FbLogin");
			Assert.Equal(new[] { "UpdateButton" }, PopUpButtons());
			GameSession.Click("Canvas", "UpdateButton");
			Assert.Equal(new[] { g.Server.StoreUrl }, Host.OpenedUrls);
			Assert.False(s.countrySelectionScreen.activeSelf);

			g.Server.NotificationFlag = 3;
			// With flag 3 and a country already saved, the country screen is skipped, so the
			// country list is never requested.
			g.Player.CountryId = 2;
			GameSession.Click("Canvas", "FbLogin");
			Assert.Equal(Scenes.Game, Host.ActiveScene);
			Assert.DoesNotContain("GET /v1/country_list", g.Server.Requests);
		}

		[Fact]
		public void CountryWithoutCodeIsSavedAndOkStartsSlides()
		{
			using var g = new GameSession();
			var s = SignInFirstTimer(g);
			// Value 2 selects the second country after the placeholder, and that index is what the
			// server saves as the country id.
			s.dropDown.value = 2;
			GameSession.Click("Canvas", "SetCountry");
			Assert.Equal(2, g.Player.CountryId);
			Assert.True(s.responsePopUp.activeSelf);
			Assert.Equal("Your country is saved. Welcome aboard!", s.responseText.text);
			GameSession.Click("Canvas", "OkButtonClicked");
			Assert.False(s.countrySelectionScreen.activeSelf);
			Assert.True(s.slide1Text.gameObject.activeSelf);
			Assert.Equal(Help1, s.slide1Text.text);
		}

		[Fact]
		public void PlaceholderReopensListAndUnknownCodeIsRefused()
		{
			using var g = new GameSession();
			var s = SignInFirstTimer(g);
			// Dropdown value is still 0, the placeholder, so the list is opened again (its Blocker
			// appears) and nothing is sent.
			GameSession.Click("Canvas", "SetCountry");
			Assert.NotNull(GameObject.Find("Blocker"));
			Assert.DoesNotContain("POST /v1/update_country", g.Server.Requests);

			s.dropDown.value = 1;
			s.inviteCodeInputfield.text = "NOPE99";
			GameSession.Click("Canvas", "SetCountry");
			Assert.Equal("Please choose a valid country and a valid invite code.", s.responseText.text);
			// The refused request saves no country either, even though the country itself was
			// valid.
			Assert.Equal(0, g.Player.CountryId);
			GameSession.Click("Canvas", "OkButtonClicked");
			Assert.False(s.responsePopUp.activeSelf);
			Assert.True(s.countrySelectionScreen.activeSelf);
			Assert.False(s.slideGameObject.activeSelf);

			s.inviteCodeInputfield.text = "LUCAS02";
			GameSession.Click("Canvas", "SetCountry");
			Assert.Equal("LUCAS02", g.Player.UsedInvite);
			Assert.Equal(1, g.Player.CountryId);
		}

		static SplashScreenScript ToSlides(GameSession g)
		{
			var s = SignInFirstTimer(g);
			s.dropDown.value = 1;
			GameSession.Click("Canvas", "SetCountry");
			// Host.Click leaves the first slide's typing unfinished, so callers can watch it from
			// the start.
			Host.Click("Canvas", "OkButtonClicked");
			return s;
		}

		[Fact]
		public void SlidesTypeTheirTextsThenNextLoadsGame()
		{
			using var g = new GameSession();
			var s = ToSlides(g);
			var w = WebViewInterface._Instance;
			var texts = new[] { s.slide1Text, s.slide2Text, s.slide3Text, s.slide4Text, s.slide5Text };
			var expected = new[] { Help1, w.invite_text, w.help_2, w.help_3, "Click on Free Coins button on home screen to know how to get free Adof coins and click on Daily Deals button to see awesome deals everyday." };
			for (int i = 0; i < 5; i++)
			{
				// The first slide is already showing after ToSlides; each later slide is reached
				// with Next.
				if (i > 0) Host.Click("Canvas", "NextSlideButtonClicked");
				// After 0.2 seconds the text is still being typed, and Next stays disabled until
				// typing ends.
				Host.Run(0.2f);
				Assert.True(texts[i].gameObject.activeSelf);
				Assert.False(s.nextSlideButton.interactable);
				Host.Settle();
				Assert.True(s.nextSlideButton.interactable);
				Assert.Equal(expected[i], texts[i].text);
			}
			Host.Click("Canvas", "NextSlideButtonClicked");
			// After the last slide, Next loads the game scene after a delay between 0.44 and 0.54
			// seconds.
			Host.Run(0.44f);
			Assert.Equal(Scenes.Splash, Host.ActiveScene);
			Host.Run(0.1f);
			Assert.Equal(Scenes.Game, Host.ActiveScene);
		}

		[Fact]
		public void NextStopsTheTypingOfTheSlideBefore()
		{
			using var g = new GameSession();
			var s = ToSlides(g);
			// 0.4 seconds types only part of the first slide before Next is pressed.
			Host.Run(0.4f);
			Host.Click("Canvas", "NextSlideButtonClicked");
			string partial = s.slide1Text.text;
			Host.Run(2f);
			// Two more seconds add nothing, which shows that Next stopped the earlier typing
			// instead of letting it run on.
			Assert.Equal(partial, s.slide1Text.text);
			Assert.False(s.nextSlideButton.interactable);
			Host.Settle();
			Assert.Equal(WebViewInterface._Instance.invite_text, s.slide2Text.text);
		}

		[Fact]
		public void LoginImagesReferralHelpAndQuitPopUp()
		{
			using var g = new GameSession();
			g.Launch();
			var s = Splash;
			GameSession.Click("Canvas", "NextButtonClicked");
			Assert.Equal((true, false), (s.loginImage2.activeSelf, s.loginImage1.activeSelf));
			GameSession.Click("Canvas", "BackButtonClicked");
			Assert.Equal((false, true), (s.loginImage2.activeSelf, s.loginImage1.activeSelf));

			GameSession.Click("Canvas", "OnReferralHelpButton");
			Assert.StartsWith("REFERRAL | ", PopUp);
			Assert.Equal(new[] { "CloseButton" }, PopUpButtons());
			GameSession.Click("Canvas", "CloseButton");
			Assert.Null(GameObject.FindGameObjectWithTag("PopUp"));

			Host.PressKey(KeyCode.Escape);
			// A frame is needed so the Escape press is read and the quit popup opens.
			Host.Frame();
			Assert.True(s.quitPopUp.activeSelf);
			GameSession.Click("Canvas", "NoButtonClicked");
			Assert.False(s.quitPopUp.activeSelf);
			Assert.False(Host.QuitRequested);
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			GameSession.Click("Canvas", "YesButtonClicked");
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void FbLogOutCreatesLoginObjectOrLogsOut()
		{
			using var g = new GameSession();
			FacebookAccount.Set("Riya Sen", "riya@example.com");
			g.Launch();
			// With a signed-in account, the first FbLogOut only creates the login object and keeps
			// the player logged in; the second one logs out.
			GameSession.Click("Canvas", "FbLogOut");
			Assert.NotNull(GameObject.Find("FBinitObj"));
			Assert.NotNull(g.Player);
			Assert.Equal(0, FacebookAccount.LoggedOut);
			GameSession.Click("Canvas", "FbLogOut");
			Assert.Equal(1, FacebookAccount.LoggedOut);
			// The second click must not create a second login object.
			Assert.Single(Host.SceneObjects(), o => o.name == "FBinitObj");
		}
	}
}
