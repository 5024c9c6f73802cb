using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Example;
using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
	public class PushAndSettingsTests
	{
		/// <summary>
		/// These are the PlayerPrefs keys a stored push can leave behind; tests check that none of
		/// them remain after a pop-up's button, or after a push that should store nothing.
		/// </summary>
		static readonly string[] PushKeys = { "PushKey", "PushOneTitle", "PushOneText", "button_text", "image_url", "download_url", "extra_text", "id" };


		/// <summary>The app quits and is launched again; the kept splash objects stay, the game scene loads anew.</summary>
		static void Relaunch()
		{
			// After the quit, the game scene loads directly rather than through the splash, so
			// objects kept from the splash scene stay while the game scene starts anew.
			Host.Quit();
			Host.LoadFirstScene(Scenes.Game);
			Host.Settle();
		}

		/// <summary>
		/// Pairs are read two at a time, so Data("a", "1", "b", "2") gives {a: "1", b: "2"}. A
		/// repeated key keeps its last value, and an odd count throws on pairs[i + 1].
		/// </summary>
		static Dictionary<string, object> Data(params string[] pairs)
		{
			var data = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2) data[pairs[i]] = pairs[i + 1];
			return data;
		}

		/// <summary>
		/// Only direct children with a Text component count. Sorting the texts makes the comparison
		/// independent of the order the children are laid out in.
		/// </summary>
		static string[] Texts(GameObject go)
		{
			return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).GetComponent<Text>())
				.Where(t => t != null).Select(t => t.text).OrderBy(t => t).ToArray();
		}

		/// <summary>
		/// The frame after the key press is what lets the scripts' Update see Escape.
		/// </summary>
		static void Back() { Host.PressKey(KeyCode.Escape); Host.Frame(); }

		/// <summary>
		/// Each touch phase gets its own frame, so the swipe handler sees a start at x 540 and an
		/// end at 540 + dx, with dx as the only movement.
		/// </summary>
		static void Swipe(float dx)
		{
			Host.Touch(new Vector2(540, 960), TouchPhase.Began); Host.Frame();
			Host.Touch(new Vector2(540 + dx, 960), TouchPhase.Ended); Host.Frame();
		}

		// An opened push of each kind shows its pop-up at the next launch; each button does its part and clears the keys.
		[Fact]
		public void OpenedPushesShowTheirPopUpAtTheNextLaunch()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			string code = g.Player.InviteCode, store = "https://play.google.com/store/apps/details?id=com.mivivel.wallet";
			// Each case holds the push kind, the pop-up's object name, the button as "object
			// method" (split at the click), and the one URL that button should open, or null for
			// none.
			var cases = new (string kind, string popUp, string button, string url)[]
			{
				("display_notification", "displayNotification", "Canvas CloseDisplayNotification", null),
				("download_notification", "downloadNotification", "Canvas CloseDownloadNotification", null),
				("download_notification", "downloadNotification", "Canvas NotificationDownloadButtonClicked", "https://store.example/apps/partner-game"),
				("wallet_body", "walletNotificationPopUp", "Canvas WalletNotificationClosed", null),
				("wallet_body", "walletNotificationPopUp", "WalletButton openWallPopup2", store),
				("free_coins", "freeCoinsNotificationPopUp", "Canvas FreeCoinsNotificationClosed", null),
				("free_coins", "freeCoinsNotificationPopUp", "Canvas FreeCoinsNotificationButtonClicked", null),
				("interstitial_type", "interstitialNotification", "Canvas CloseInterstitialBanner", null),
				("interstitial_type", "interstitialNotification", "Canvas InterstitialDownloadClicked", "https://store.example/p?ref=" + code),
			};
			foreach (var (kind, popUp, button, url) in cases)
			{
				// The payload's download_url ends in "#inv". The interstitial case expects that
				// marker replaced by the player's invite code. The download case expects a
				// different URL, read from the server's link reply, as the link test below shows.
				Push.Open("Weekend cup", "Double points", Data(kind, "1", "button_text", "Claim", "extra_text", "500 coins free",
					"image_url", g.Server.Url + "/images/placeholder.png", "download_url", "https://store.example/p?ref=#inv"));
				Relaunch();
				var p = GameSession.Find(popUp);
				// The interstitial pop-up shows only extra_text, and kinds ending in
				// "notification" show title and body. The wallet and free-coins pop-ups also show
				// button_text; "Claim" sorts first.
				var texts = kind == "interstitial_type" ? new[] { "500 coins free" } : kind.EndsWith("notification") ? new[] { "Double points", "Weekend cup" } : new[] { "Claim", "Double points", "Weekend cup" };
				Assert.Equal(texts, Texts(p));
				if (kind == "interstitial_type")
				{
					// The banner sprite must come from the image downloaded from the server, and
					// the wait screen must be gone once it is shown.
					Assert.Equal(400, Game.bgInterstitial.sprite.texture.width);
					Assert.False(Game.pleaseWaitScreen.activeSelf);
				}
				// Only URLs opened after this count are checked. SingleOrDefault gives null when
				// the click opens nothing, and fails if it opens more than one.
				int seen = Host.OpenedUrls.Count;
				GameSession.Click(button.Split(' ')[0], button.Split(' ')[1]);
				Assert.False(p.activeSelf);
				Assert.Equal(url, Host.OpenedUrls.Skip(seen).SingleOrDefault());
				// HasKey serves as the predicate, so this fails if any push key survives the
				// button.
				Assert.DoesNotContain(PushKeys, PlayerPrefs.HasKey);
				// Only the free-coins claim button leaves the free coins screen open.
				Assert.Equal(button.EndsWith("FreeCoinsNotificationButtonClicked"), Game.freeCoinScreen.activeSelf);
			}

			// An in-app push keeps just its kind and offer id, and the offer's amounts and timer
			// are filled in at the next launch.
			Push.Open("Deal", "Deal of the day", Data("inapp_type", "1", "id", "5"));
			Relaunch();
			Assert.True(Game.inAppNotification.activeSelf);
			Assert.Equal(new[] { "Rs.30", "3000", "2000", "05:59:59" }, new[] { Game.inAppAmountText.text, Game.inAppOfferCoinsText.text, Game.inAppOriginalCoinsText.text, Game.inAppTimeLeft.text });
		}

		// A push link reply with more keys than the link opens the link once, after it is read.
		[Fact]
		public void PushLinkReplyWithSeveralKeysOpensTheLinkOnce()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Binding to port 0 lets the system pick a free port. The listener is stopped right
			// away so that HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using var server = new HttpListener();
			server.Prefixes.Add(url + "/");
			server.Start();
			// Answers a single request with a status and a link. The bridge reads the link from
			// that reply before opening it.
			server.BeginGetContext(r =>
			{
				var c = server.EndGetContext(r);
				c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"status\":200,\"link\":\"https://store.example/apps/partner-game\"}"));
				c.Response.Close();
			}, null);
			WebViewInterface._Instance.URL = url;
			GameSession.Click("Canvas", "NotificationDownloadButtonClicked");
			Assert.Equal(new[] { "https://store.example/apps/partner-game" }, Host.OpenedUrls);
		}

		// A push carrying several kinds is stored as the first kind of the handler's order, and only that pop-up shows.
		[Fact]
		public void OpenedPushWithSeveralKindsKeepsTheFirstInOrder()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// The push kinds in the order the handler checks them; the first one present in a
			// payload wins.
			var order = new[] { "earnpoints", "play", "wallet", "leaderboard", "earncash", "contest", "dailypass", "disable_ads", "install_app",
				"display_notification", "download_notification", "interstitial_type", "inapp_type", "wallet_body", "free_coins" };
			for (int i = 0; i < order.Length; i++)
			{
				// The payload holds order[i] and every later kind, inserted in reverse, so the
				// winner cannot come from insertion order. For i = 0, free_coins is inserted
				// first, but earnpoints is stored.
				Push.Open("T", "B", order.Skip(i).Reverse().ToDictionary(k => k, k => (object)"1"));
				Assert.Equal(order[i], PlayerPrefs.GetString("PushKey"));
			}
			// display_notification comes before wallet_body and free_coins in the order, so it
			// wins. button_text, which that kind does not use, is then left unstored.
			Push.Open("Weekend cup", "Double points", Data("free_coins", "1", "wallet_body", "1", "display_notification", "1", "button_text", "Claim"));
			Assert.False(PlayerPrefs.HasKey("button_text"));
			Relaunch();
			Assert.Equal(new[] { true, false, false }, new[] { Game.displayNotification, Game.walletNotificationPopUp, Game.freeCoinsNotificationPopUp }.Select(p => p.activeSelf));
		}

		// A push received out of focus stores nothing; in focus it stores the interstitial or in-app keys (other kinds nothing).
		[Fact]
		public void ReceivedPushIsStoredOnlyInFocus()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var offer = Data("interstitial_type", "1", "image_url", g.Server.Url + "/images/placeholder.png", "download_url", "https://store.example/q", "extra_text", "Tonight only");
			// The last argument is focus. Out of focus, neither the interstitial nor the in-app
			// push stores anything. In focus, a display push or a push without data stores nothing
			// either.
			Push.Receive("Offer", "Body", offer, false);
			Push.Receive("Deal", "Body", Data("inapp_type", "1", "id", "5"), false);
			Push.Receive("News", "Body", Data("display_notification", "1"), true);
			Push.Receive("Empty", "Body", null, true);
			Assert.DoesNotContain(PushKeys, PlayerPrefs.HasKey);
			// The main menu is where a stored interstitial would appear, so its staying hidden
			// confirms nothing was kept.
			GameSession.Click("Canvas", "MainMenuClicked");
			Assert.False(Game.interstitialNotification.activeSelf);

			// In focus, the in-app push stores its kind and id at once.
			Push.Receive("Deal", "Body", Data("inapp_type", "1", "id", "5"), true);
			Assert.Equal(("inapp_type", "5"), (PlayerPrefs.GetString("PushKey"), PlayerPrefs.GetString("id")));
			Push.Receive("Offer", "Body", offer, true);
			GameSession.Click("Canvas", "MainMenuClicked");
			Assert.True(Game.interstitialNotification.activeSelf);
			Assert.Equal("Tonight only", Game.interstitialNotificationText.text);
			Assert.Equal("https://store.example/q", Game.interstitialDownloadURL);
		}

		// Settings open and close with the stored flag; the notification toggle flips the pref, both sprites and the subscription.
		[Fact]
		public void SettingsAndNotificationToggle()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var gm = Game;
			// Local functions read the sprites afresh on each call, so each check sees the current
			// state.
			Sprite Main() { return gm.notificationButtonmain.GetComponent<Image>().sprite; }
			Sprite Over() { return gm.notificationButtonOver.GetComponent<Image>().sprite; }
			// The first press opens the settings buttons, records 1 and leaves the subscription
			// on.
			GameSession.Click("Canvas", "SettingsButtonClicked");
			Assert.All(gm.settingsButton, b => Assert.True(b.activeSelf));
			Assert.Equal((1, true), (PlayerPrefs.GetInt("SettingButtonPressed"), Push.Subscribed));
			Assert.Same(gm.notificationImage[1], Main());

			// The toggle turns the Notification pref, the subscription, and the sprites on both
			// the main and over buttons off together.
			GameSession.Click("Canvas", "NotificationButtonClicked");
			Assert.Equal((0, false), (PlayerPrefs.GetInt("Notification"), Push.Subscribed));
			Assert.Equal(new[] { gm.notificationImage[0], gm.notificationImage[0] }, new[] { Main(), Over() });
			// A second press on the same button closes the settings again and records 0.
			GameSession.Click("Canvas", "SettingsButtonClicked");
			Assert.All(gm.settingsButton, b => Assert.False(b.activeSelf));
			Assert.Equal(0, PlayerPrefs.GetInt("SettingButtonPressed"));

			// The game-over settings have their own buttons but share the Notification pref, so
			// the subscription stays off until this toggle turns it back on.
			GameSession.Click("Canvas", "SettingsButtonGameOverClicked");
			Assert.All(gm.settingsButtonGameOver, b => Assert.True(b.activeSelf));
			Assert.False(Push.Subscribed);
			GameSession.Click("Canvas", "NotificationButtonGameOverClicked");
			Assert.Equal((1, true), (PlayerPrefs.GetInt("Notification"), Push.Subscribed));
			Assert.Equal(new[] { gm.notificationImage[1], gm.notificationImage[1] }, new[] { Main(), Over() });
			GameSession.Click("Canvas", "SettingsButtonGameOverClicked");
			Assert.All(gm.settingsButtonGameOver, b => Assert.False(b.activeSelf));
		}

		// Mute flips and saves, the icon follows, the kept music stops and plays again across a scene load, effects only unmuted.
		[Fact]
		public void MuteStopsMusicAndEffectsAcrossSceneLoads()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var music = GameSession.Get<AudioSource>("BackgroundMusic");
			var mute = GameSession.Get<muteFunScipt>("MuteButton");
			Assert.True(music.isPlaying);
			Assert.Same(mute.muteOffSpr, mute.GetComponent<Image>().sprite);

			// Host.Click without settling: the mute flag and pref change at once, but the icon
			// changes only after the next frame.
			Host.Click("MuteButton", "MuteFun");
			Assert.Equal((true, 1), (Game.soundManager.isMute, PlayerPrefs.GetInt("Mute")));
			Assert.Same(mute.muteOffSpr, mute.GetComponent<Image>().sprite);
			Host.Frame();
			Assert.Same(mute.muteOnSpr, mute.GetComponent<Image>().sprite);
			Assert.False(music.isPlaying);
			// A move while muted must not play the success sound.
			Host.Click("Canvas", "MoveDone");
			Assert.False(Game.soundManager.successSound.isPlaying);
			// Settling lets the finished move load the next level. Mute and the stopped music must
			// survive that scene load.
			Host.Settle();

			Assert.Equal(2, PlayerPrefs.GetInt("CURRENT_LEVEL"));
			Assert.True(Game.soundManager.isMute);
			Assert.False(music.isPlaying);
			// Unmuting saves 0 and restarts the kept music after a frame.
			Host.Click("MuteButton", "MuteFun");
			Host.Frame();
			Assert.Equal((false, 0), (Game.soundManager.isMute, PlayerPrefs.GetInt("Mute")));
			Assert.True(music.isPlaying);
			GameSession.Click("Canvas", "MoveDone");
			// Once unmuted, a move plays its sound again.
			Assert.True(Game.soundManager.touchSound.isPlaying);
		}

		// Stars, rating to mail or store (the pop-up then stays away), later, mail, more games and the wallet link.
		[Fact]
		public void RateMailMoreGamesAndWalletLinks()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// The most recently opened URL.
			string Last() { return Host.OpenedUrls.Last(); }
			GameSession.Click("Canvas", "GameOver");
			Assert.True(Game.ratePopUp.activeSelf);
			GameSession.Click("Canvas", "LaterButtonClicked");
			Assert.False(Game.ratePopUp.activeSelf);
			GameSession.Click("Canvas", "GameOver");
			// Two stars light the first two of the four star objects.
			GameSession.Click("Canvas", "ShowStars", 2);
			Assert.Equal(new[] { true, true, false, false }, Game.ratedStar.Select(s => s.activeSelf));
			// With two stars, rating opens a feedback mail. The pop-up then stays away on the next
			// game over.
			GameSession.Click("Canvas", "RateButtonClicked");
			Assert.Equal("mailto:support@mivivel.com?subject=Feedback%3A%20Match%20The%20Color&body=", Last(), ignoreCase: true);
			Assert.False(Game.ratePopUp.activeSelf);
			GameSession.Click("Canvas", "GameOver");
			Assert.False(Game.ratePopUp.activeSelf);

			// After a relaunch the pop-up returns. Three stars send the rating to the store page
			// and save RateButtonClicked as 1.
			Relaunch();
			GameSession.Click("Canvas", "GameOver");
			GameSession.Click("Canvas", "ShowStars", 3);
			GameSession.Click("Canvas", "RateButtonClicked");
			Assert.Equal("https://play.google.com/store/apps/details?id=com.example.colormatch", Last());
			Assert.Equal((false, 1), (Game.ratePopUp.activeSelf, PlayerPrefs.GetInt("RateButtonClicked")));

			GameSession.Click("Canvas", "MailButtonClicked");
			Assert.Equal("mailto:support@mivivel.com?subject=Match%20The%20Color%20-%20Support&body=", Last());
			GameSession.Click("Canvas", "MoreGamesButtonClicked");
			Assert.Equal("https://play.google.com/store/search?q=mivivel", Last());
			// The more-games click is also recorded as a screen on the ad initializer.
			Assert.Contains("MG_ICON_CLICKED", GameSession.Get<AdtixInitializer>("WebViewInterface").screens);
			// Without the wallet app, redeeming opens its store page. Once the app is installed,
			// the same button opens the wallet's deep link instead.
			GameSession.Click("Canvas", "DeepLinkReedeemCoins");
			Assert.Equal("https://play.google.com/store/apps/details?id=com.mivivel.wallet", Last());
			Device.InstalledPackages.Add("com.mivivel.wallet");
			GameSession.Click("Canvas", "DeepLinkReedeemCoins");
			Assert.Equal("wallet://transfer_coins", Last());
		}

		// The free coins screen shows the invite code and the server's texts; the question pop-up opens and closes.
		[Fact]
		public void FreeCoinsScreenAndQuestionPopUp()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("Canvas", "FreeCoinsButtonPressed");
			var gm = Game;
			Assert.True(gm.freeCoinScreen.activeSelf);
			// The invite code shown must be the one the server holds for this player.
			Assert.Equal(g.Player.InviteCode, gm.inviteCodeText.text);
			Assert.Equal("Invite your friends with your invite code and earn coins when they join.", gm.friendInviteText.text);
			// These texts come from the server, not from the scene.
			Assert.Equal(new[] { "Install a partner app to earn coins.", "Watch a short video to earn coins.", "Open the app once after installing it and the coins are added." },
				new[] { gm.appInstallText.text, gm.watchVideoFullText.text, gm.subTextForAppInstall.text });
			GameSession.Click("Canvas", "FreeCoinsClosed");
			Assert.False(gm.freeCoinScreen.activeSelf);
			GameSession.Click("Canvas", "QuestionButtonClicked");
			Assert.True(gm.questionMarkPopup.activeSelf);
			GameSession.Click("Canvas", "QuestionMarkCloseClicked");
			Assert.False(gm.questionMarkPopup.activeSelf);
		}

		// Help pages turn by button and by a swipe of more than 100 pixels either way, not by a shorter one.
		[Fact]
		public void HelpPagesTurnByButtonAndLongSwipe()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var gm = Game;
			bool[] Pages() { return new[] { gm.helpscreen1.activeSelf, gm.helpscreen2.activeSelf }; }
			// Activated directly because the scene's help button opens the panel through an
			// Inspector listener, which is not a script method the test can click.
			gm.helpPanel.SetActive(true);   // as the help button's Inspector listener does
			// A swipe of exactly 100 pixels is not enough; more than 100 leftward turns to the
			// next page, and more than 100 rightward turns back.
			Swipe(-100);
			Assert.Equal(new[] { true, false }, Pages());
			Swipe(-101);
			Assert.Equal(new[] { false, true }, Pages());
			Swipe(100);
			Assert.Equal(new[] { false, true }, Pages());
			Swipe(101);
			Assert.Equal(new[] { true, false }, Pages());
			GameSession.Click("Canvas", "NextHelpScreenButtonClicked");
			Assert.Equal(new[] { false, true }, Pages());
			GameSession.Click("Canvas", "PrevHelpScreenButtonClicked");
			Assert.Equal(new[] { true, false }, Pages());
		}

		// Back closes an open pop-up and web view first, then steps out of each screen, or asks to quit; Yes quits, No closes.
		[Fact]
		public void BackKeyStepsOutOfScreensAndAsksToQuit()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var gm = Game;
			// The daily bonus panel is open right after sign-in.
			Assert.True(gm.dailyBonusPanel.activeSelf);
			GameSession.Click("Canvas", "TermsButtonClicked");
			var webView = GameSession.Find("WebViewObject");
			// One Back closes both the bonus panel and the web view without asking to quit. The
			// extra frame lets the destroyed web view object disappear.
			Back();
			Host.Frame();
			Assert.False(gm.dailyBonusPanel.activeSelf);
			// Unity's == reports a destroyed object as null. The bridge must also drop its
			// reference to the web view.
			Assert.True(webView == null && WebViewInterface._Instance._SampleWebViewObject == null);
			Assert.False(gm.quitPopUp.activeSelf);

			// With nothing left open on the main menu, Back asks to quit.
			Back();
			Assert.True(gm.quitPopUp.activeSelf);
			GameSession.Click("Canvas", "NoButtonClicked");
			Assert.False(gm.quitPopUp.activeSelf);

			// From the mode select, the get coins screen and the game over screen, Back returns to
			// the main menu without asking to quit.
			GameSession.Click("Canvas", "PlayButtonClicked");
			Back();
			Assert.Equal((false, true, false), (gm.selectGameMode.activeSelf, gm.MainMenuScreen.activeSelf, gm.quitPopUp.activeSelf));
			GameSession.Click("Canvas", "GetCoinsButtonClicked");
			Back();
			Assert.Equal((false, true), (gm.getCoinsScreen.activeSelf, gm.MainMenuScreen.activeSelf));
			GameSession.Click("Canvas", "GameOver");
			Assert.True(gm.GameOverScreen.activeSelf);
			Back();
			Assert.Equal((false, true, false), (gm.GameOverScreen.activeSelf, gm.MainMenuScreen.activeSelf, gm.quitPopUp.activeSelf));

			Back();
			Assert.True(gm.quitPopUp.activeSelf);
			// Asking to quit does not quit; only Yes sets QuitRequested.
			Assert.False(Host.QuitRequested);
			GameSession.Click("Canvas", "YesButtonClicked");
			Assert.True(Host.QuitRequested);
		}
	}
}
