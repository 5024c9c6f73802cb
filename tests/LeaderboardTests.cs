using System;
using System.Collections.Generic;
using System.Linq;
using Standin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LeaderboardTests
	{
		/// <summary>
		/// Reads the rows the leaderboard shows, in child order, as "rank name score cash".
		/// Inactive children are skipped, so the count covers only rows on screen, not rows that
		/// were built earlier and hidden.
		/// </summary>
		static string[] Rows()
		{
			var list = GameSession.Find("List").transform;
			return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).gameObject).Where(g => g.activeSelf)
				.Select(g => g.GetComponent<PlayerDetail>()).Select(d => $"{d._Rank.text} {d._PlayerName.text} {d._PlayerScore.text} {d._PlayerCash.text}").ToArray();
		}

		/// <summary>
		/// The header text shows which day is displayed: a pending message for today, or a dated
		/// title for yesterday.
		/// </summary>
		static string Header() { return GameSession.Get<Leaderboard>("LeaderBoard")._HeaderMessage.text; }
		/// <summary>
		/// Whether a day button can be pressed; the button of the day already shown is expected to
		/// be disabled.
		/// </summary>
		static bool Usable(string button) { return GameSession.Get<Button>(button).interactable; }

		// Today's rows in rank order (the current user's own record not added), Yesterday, Today, redraws, Back.
		[Fact]
		public void LeaderboardShowsTodayAndYesterdayAndCloses()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Giving the signed-in player 700 points on the server puts them third among today's
			// rows, between the 1250 and 600 scores.
			g.Player.Points = 700;
			GameSession.Click("LeaderboardButton", "LeaderboardShow");
			var today = new[] { "1 Asha Rao 1800 500", "2 Lucas Martin 1250 300", "3 Riya Sen 700 200", "4 Emma Tremblay 600 100" };
			Assert.Equal(today, Rows());
			Assert.Equal("Final winners will be displayed at 12 a.m", Header());
			Assert.True(Usable("Yesterday"));
			Assert.False(Usable("Today"));

			// Switching to yesterday swaps both the rows and the header, and re-enables the Today
			// button.
			GameSession.Click("LeaderBoard", "Yesterday");
			var yesterday = new[] { "1 Asha Rao 2100 500", "2 Lucas Martin 1700 300", "3 Emma Tremblay 900 200" };
			Assert.Equal(yesterday, Rows());
			Assert.Equal("Final winners of 2025-01-14", Header());
			Assert.True(Usable("Today"));

			GameSession.Click("LeaderBoard", "Today");
			Assert.Equal(today, Rows());
			// Each of these redraw methods must leave exactly the rows of its day, with no rows
			// left over from the previous draw.
			GameSession.Click("LeaderBoard", "ShowYesterdaysLeaderBoardData");
			Assert.Equal(yesterday, Rows());
			GameSession.Click("LeaderBoard", "TodaysStoredData");
			Assert.Equal(today, Rows());
			GameSession.Click("LeaderBoard", "ShowLeaderBoardData");
			Assert.Equal(today, Rows());

			// GameObject.Find only returns active objects, so null here means the board was hidden
			// or destroyed.
			GameSession.Click("LeaderboardBackButton", "disableFun");
			Assert.Null(GameObject.Find("LeaderBoard"));
			// Script exceptions are only logged, not thrown into the test, so this check is what
			// catches them.
			Assert.Empty(GameSession.Exceptions());
		}

		// Reopening reloads and clears the old rows; a day nobody has scored yet shows no rows.
		[Fact]
		public void ReopeningClearsOldRowsAndAnEmptyListShowsNone()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("LeaderboardButton", "LeaderboardShow");
			// Without points of their own, the signed-in player is not listed, which leaves only
			// the three seeded players.
			Assert.Equal(3, Rows().Length);
			GameSession.Click("LeaderboardBackButton", "disableFun");
			// Zeroing every seeded player leaves the server with no one on today's board, so any
			// row still shown after reopening would be a stale one.
			foreach (var id in new[] { "fb-seed-1", "fb-seed-2", "fb-seed-3" }) g.Server.GetPlayer(id).Points = 0;

			GameSession.Click("LeaderboardButton", "LeaderboardShow");
			Assert.Empty(Rows());
			Assert.Equal("Final winners will be displayed at 12 a.m", Header());
			// Yesterday stays pressable even when today has no rows.
			Assert.True(Usable("Yesterday"));
		}

		// Not installed: the download pop-up, Store opens the store page, Close closes; installed: nothing opens.
		[Fact]
		public void WalletPopUpOffersTheStoreUnlessTheWalletIsInstalled()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			const string store = "https://play.google.com/store/apps/details?id=com.mivivel.wallet";
			// While the wallet package is not on the device, this shows the download pop-up
			// instead of opening anything.
			GameSession.Click("WalletButton", "openWallPopup");
			Assert.NotNull(GameObject.Find("WalletDownloadPopUp"));
			// The store button opens the store page and also closes the pop-up.
			GameSession.Click("WalletButton", "OpenWalletInStore");
			Assert.Equal(new[] { store }, Host.OpenedUrls);
			Assert.Null(GameObject.Find("WalletDownloadPopUp"));
			GameSession.Click("WalletButton", "openWallPopup");
			GameSession.Click("WalletButton", "CloseWalletDownload");
			Assert.Null(GameObject.Find("WalletDownloadPopUp"));
			// openWallPopup2 skips the pop-up and opens the store page directly, which makes two
			// opened URLs in all.
			GameSession.Click("WalletButton", "openWallPopup2");
			Assert.Equal(2, Host.OpenedUrls.Count);

			// From here the device reports the wallet as installed.
			Device.InstalledPackages.Add("com.mivivel.wallet");
			GameSession.Click("WalletButton", "openWallPopup");
			GameSession.Click("WalletButton", "openWallPopup2");
			Assert.Null(GameObject.Find("WalletDownloadPopUp"));
			Assert.Equal(2, Host.OpenedUrls.Count);
			// Host.SceneObjects also lists inactive objects, so this checks that exactly one
			// DeepLinkObj exists, whether or not it is active.
			Assert.Single(Host.SceneObjects(), o => o.name == "DeepLinkObj");
		}

		/// <summary>
		/// The share pop-up starts inactive, and GameObject.Find cannot see it, so it is taken from
		/// all scene objects and switched on by hand.
		/// </summary>
		static GameObject OpenSharePopUp()
		{
			var popUp = Host.SceneObjects().Single(o => o.name == "SharePopUp");
			popUp.SetActive(true);
			return popUp;
		}

		// Ok closes the pop-up; Share hands the device a "Share Via" chooser and closes it.
		[Fact]
		public void ShareHandsTheDeviceAChooserAndOkCloses()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var popUp = OpenSharePopUp();
			GameSession.Click("SharePopUp", "Ok");
			// Unity's == treats a destroyed object as null, which Assert.Null would not, because
			// it checks the plain reference.
			Assert.True(popUp == null);
			Assert.Empty(Device.StartedActivities);

			// Reloading the game scene brings back a fresh share pop-up, since the first one was
			// destroyed by Ok.
			SceneManager.LoadScene(Example.Scenes.Game);
			Host.Settle();
			popUp = OpenSharePopUp();
			GameSession.Click("SharePopUp", "OnShare");
			// The device receives a chooser intent whose title is "Share Via", with the SEND
			// intent carrying subject and text nested inside its extras.
			var chooser = Assert.Single(Device.StartedActivities);
			Assert.Equal("Share Via", chooser.fields["android.intent.extra.TITLE"]);
			var send = (AndroidJavaObject)chooser.fields["android.intent.extra.INTENT"];
			Assert.Equal("android.intent.action.SEND", send.fields["action"]);
			Assert.Equal("Jump Ninja", send.fields["android.intent.extra.SUBJECT"]);
			Assert.Equal(Example.Scenes.ShareMessage, send.fields["android.intent.extra.TEXT"]);
			Assert.True(popUp == null);
		}

		// Each key of the API panel reaches its endpoint and answers the callback stored before; an unknown key is only logged.
		[Fact]
		public void ApiPanelKeysReachTheirEndpointsAndAnswerTheStoredCallback()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var heard = new List<string>();
			// This call stores heard.Add as the callback; the panel keys below have no callback of
			// their own and reply through the stored one.
			WebCall.Instance.CheckInternet(heard.Add);
			Host.Settle();
			// Each panel key maps to the single method and path the server should see for it.
			var keys = new Dictionary<string, string> {
				{ "checkinternet", "GET /v1/method25" }, { "notification", "GET /v1/notification" }, { "getpoints", "GET /v1/method3" },
				{ "yesterdaysreward", "GET /v1/method13" }, { "gameinitiating", "GET /v1/method17" }, { "updatepoints", "POST /v1/method4" },
				{ "leaderboard", "GET /v1/method5" }, { "yesterdayswinners", "GET /v1/method12" }, { "transferhistory", "GET /v1/method6" },
				{ "paytmtransfer", "POST /v1/method11" }, { "feedback", "POST /v1/method16" }, { "hourlycontest", "GET /v1/method19" } };
			foreach (var key in keys)
			{
				heard.Clear();
				// Only requests made after this count are compared, so earlier traffic from
				// sign-in does not matter.
				int before = g.Server.Requests.Count;
				WebCall.Instance.OnButtonClick(key.Key);
				Host.Settle();
				Assert.Equal(new[] { key.Value }, g.Server.Requests.Skip(before));
				// Only checkinternet answers with the JSON status body; every other key answers
				// "TRUE".
				Assert.Equal(new[] { key.Key == "checkinternet" ? "{\"status\":200,\"msg\":\"Success\"}" : "TRUE" }, heard);
			}
			int count = g.Server.Requests.Count;
			heard.Clear();
			// A key missing from the table sends no request and calls no callback; only a log line
			// with the key followed by "not found" is written.
			WebCall.Instance.OnButtonClick("leaderbord");
			Host.Settle();
			Assert.Equal(count, g.Server.Requests.Count);
			Assert.Empty(heard);
			Assert.Contains(Host.Log, l => l.message == "leaderbordnot found");
			Assert.Equal(20, g.Player.Points);
			Assert.Empty(GameSession.Exceptions());
		}

		// A key used before any request stored a callback: the reply reaches no one, and nothing throws.
		[Fact]
		public void ApiPanelKeyBeforeAnyRequestThrowsNothing()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// No request has stored a callback yet, so the replies have nowhere to go; the test
			// only checks that nothing throws.
			WebCall.Instance.OnButtonClick("checkinternet");
			WebCall.Instance.OnButtonClick("getpoints");
			Host.Settle();
			Assert.Empty(GameSession.Exceptions());
		}

		// A WebCall whose bridge the designer set in the Inspector is still the instance the leaderboard uses.
		[Fact]
		public void LeaderboardWorksWhenTheBridgeIsSetInTheInspector()
		{
			using var g = new GameSession();
			// Signs in by hand instead of through PlayAsReturningPlayer, so the game scene can be
			// reached without settling pending work.
			PlayerPrefs.SetInt("FirstTimerFB1", 12);
			FacebookAccount.Set("Riya Sen", "riya@example.com");
			Host.LoadFirstScene(Example.Scenes.Splash);
			// Runs at most 3000 frames until the game scene is active, leaving its web calls
			// unfinished.
			for (int i = 0; i < 3000 && Host.ActiveScene != Example.Scenes.Game; i++) Host.Frame();
			// Setting the bridge field directly mimics a value assigned in the Inspector before
			// the scene's own setup finishes.
			GameSession.Get<WebCall>("Canvas")._WVinterfaceInstance = WebViewInterface._Instance;
			Host.Settle();
			GameSession.Click("LeaderboardButton", "LeaderboardShow");
			Assert.Equal(3, Rows().Length);
			Assert.Empty(GameSession.Exceptions());
		}

		// Two requests in a row: both replies reach the callback stored last.
		[Fact]
		public void RepliesGoToTheCallbackStoredLast()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var first = new List<string>();
			var last = new List<string>();
			// The second call replaces the stored callback before either reply comes in, so after
			// settling, both replies land in the last list.
			WebCall.Instance.GetPoints(first.Add);
			WebCall.Instance.Notification(last.Add);
			Host.Settle();
			Assert.Empty(first);
			Assert.Equal(new[] { "TRUE", "TRUE" }, last);
		}
	}
}
