/*
 * Drives the game scene through whole flows: starting as a returning player, paying into a round,
 * practising, clearing levels, failing, reviving and reloading. Control goes through Click and
 * Host.Click on named objects' methods. Where Host.Click is used, the test steps frames itself to
 * see the states in between. Results are read from GameManager's UI fields on Game, from
 * PlayerPrefs, and from the session server's request log and player record. Game is read afresh
 * after each reload, because a held reference then compares equal to null.
 */
using System;
using System.Linq;
using AppodealAds.Unity.Api;
using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
	// The game scene's start, paid and practice rounds, levels, game over and revival.
	public class GameRoundTests
	{
		/// <summary>
		/// Request strings as the session server logs them, method first and then path. Init is
		/// sent when a paid round starts, and End and Score are sent when a paid game ends.
		/// </summary>
		const string Init = "GET /v1/method17", End = "POST /v1/method18", Score = "POST /v1/method4";
		/// <summary>
		/// Counts exact matches in the request log, so a test can compare counts before and after
		/// an action.
		/// </summary>
		static int Count(GameSession g, string request) { return g.Server.Requests.Count(r => r == request); }
		/// <summary>
		/// Reads, by reflection on the current Game, the seven Text fields named by the pattern
		/// with {0} set to 1 to 7. For example, "DailyBonusDay{0}Text" reads DailyBonusDay1Text
		/// through DailyBonusDay7Text.
		/// </summary>
		static string[] Days(string field) { return Enumerable.Range(1, 7).Select(i => ((Text)typeof(GameManager).GetField(string.Format(field, i)).GetValue(Game)).text).ToArray(); }
		static string[] Texts(params Text[] texts) { return texts.Select(t => t.text).ToArray(); }

		static void Until(Func<bool> condition)
		{
			// Steps at most 500 frames while waiting. The assert after the loop makes a flow that
			// never arrives fail instead of loop forever.
			for (int i = 0; i < 500 && !condition(); i++) Host.Frame();
			Assert.True(condition());
		}

		/// <summary>Play, a paid round, past the cost pop-up and the countdown: level 1 is loaded.</summary>
		static void StartPaidRound()
		{
			Click("Canvas", "PlayButtonClicked");
			Click("Canvas", "RealGamePlayButtonClicked");
			// The cost pop-up is clicked only when it shows, since a play can skip it (see
			// FourthPaidPlayGoesStraightToTheCountdown).
			if (Game.dailyDeductionPopUp.activeSelf) Click("Canvas", "DailyDeductionPopUpButtonClicked");
		}

		static void Moves(int count)
		{
			// Level n takes n moves, as MovesClearTheLevelStoreTheNextAndReload shows. Moves(1 +
			// 2) therefore clears levels 1 and 2 and leaves level 3 loaded.
			for (int i = 0; i < count; i++) Click("Canvas", "MoveDone");
		}

		[Fact]
		public void SceneStartFillsScoresShopAndDailyBonusFromServer()
		{
			using var g = new GameSession();
			// Coins, points and claimed days 1 and 2 are set on the server before the scene
			// starts, so every value checked below must come from the server.
			g.Server.SetCoins(PlayerId, 340);
			var player = g.Player;
			player.Points = 700;
			player.ClaimedDays.AddRange(new[] { 1, 2 });
			Push.UserId = "os-riya";
			g.PlayAsReturningPlayer();
			var game = Game;

			Assert.Equal(new[] { "700", "3", "340" }, Texts(game.bestSocre, game.rankDisplayed, game.totalCoinsText));
			Assert.Equal(new[] { "Handful of Coins", "500", "Rs.10", "Vault of Coins", "8000", "Rs.100" },
				Texts(game.buyProduct1Title, game.buyProduct1Coins, game.buyProduct1Value, game.buyProduct4Title, game.buyProduct4Coins, game.buyProduct4Value));
			Assert.Equal(new[] { "coins_500", "coins_1200", "coins_3500", "coins_8000" }, new[] { game.buyProduct1Id, game.buyProduct2Id, game.buyProduct3Id, game.buyProduct4Id });
			// Only the second and third packs show a booster badge, and the two EXTRA texts below
			// belong to those packs.
			Assert.Equal(new[] { false, true, true, false }, new[] { game.boosterInApp1, game.boosterInApp2, game.boosterInApp3, game.boosterInApp4 }.Select(b => b.gameObject.activeSelf));
			Assert.Equal(new[] { "20% EXTRA", "40% EXTRA" }, Texts(game.buyProduct2boosterText, game.buyProduct3boosterText));
			Assert.Equal(new[] { "Install and Earn", "300", "Watch and Earn", "25", "Up to 250 coins a day" },
				Texts(game.installAndEarnTitleText, game.installAndEarnText, game.watchAndEarnTitleText, game.watchAndEarnText, game.uptoText));

			Assert.True(game.dailyBonusPanel.activeSelf);
			Assert.Equal(new[] { "Day 1", "Day 2", "Day 3", "Day 4", "Day 5", "Day 6", "Day 7+" }, Days("DailyBonusDay{0}Text"));
			Assert.Equal(new[] { "10", "20", "30", "40", "50", "75", "100" }, Days("DailyBonusDay{0}ValueText"));
			// Days 1 and 2 are claimed, so they show the claimed sprite and a tick. Day 3 shows
			// today's active sprite, and days 4 to 7 show the upcoming one.
			Sprite done = game.dailyBonusClaimedImageBg, today = game.dailyBonusActiveImage, later = game.dailyBonusUpcomingImage;
			Assert.Equal(new[] { done, done, today, later, later, later, later }, new[] { game.dailyBonusImage1, game.dailyBonusImage2,
				game.dailyBonusImage3, game.dailyBonusImage4, game.dailyBonusImage5, game.dailyBonusImage6, game.dailyBonusImage7 }.Select(i => i.sprite));
			Assert.Equal(new[] { true, true, false }, new[] { game.dailyBonusImage1Tick, game.dailyBonusImage2Tick, game.dailyBonusImage3Tick }.Select(i => i.gameObject.activeSelf));

			// The push user id set before start ends up stored on the server's player.
			Assert.Equal("os-riya", player.OneSignalId);
			Assert.Equal(new[] { "LEVEL: 1", "1" }, Texts(game.levelTopScreen, game.levelCenterScreen));
			Assert.True(game.MainMenuScreen.activeSelf);
			Assert.Equal(0f, game.wheelParent.anchoredPosition.x);
		}

		[Fact]
		public void SecondSceneLoadInALaunchSkipsTheOncePerLaunchBlock()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Counts are taken after the first load, so they can be compared with the counts after
			// the reload.
			int shop = Count(g, "POST /v1/method29"), ids = Count(g, "PUT /v1/u_onesignal");
			Util.SetCurrentLevel(3);
			// The key is deleted here and is 12 again after the reload. The second load still
			// writes it, even though it sends no new shop or push-id request.
			PlayerPrefs.DeleteKey("FirstTimerFB1");

			Host.Click("Canvas", "ReloadLevel");
			Host.Frame();
			// One frame after the reload the wheel sits at 576, and by Settle it has reached 0, so
			// a plain reload plays the slide-in.
			Assert.Equal(576f, Game.wheelParent.anchoredPosition.x);
			Host.Settle();
			var game = Game;
			Assert.Equal(0f, game.wheelParent.anchoredPosition.x);
			Assert.Equal("LEVEL: 3", game.levelTopScreen.text);
			Assert.False(game.dailyBonusPanel.activeSelf);
			Assert.Equal(new[] { shop, ids }, new[] { Count(g, "POST /v1/method29"), Count(g, "PUT /v1/u_onesignal") });
			Assert.Equal(12, PlayerPrefs.GetInt("FirstTimerFB1"));
		}

		[Fact]
		public void PaidRoundStartsServerGameShowsCostPopUpAndCountsDownToTheLevel()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var game = Game;
			Click("Canvas", "PlayButtonClicked");
			Assert.True(game.selectGameMode.activeSelf);
			Click("Canvas", "RealGamePlayButtonClicked");
			// Real play sends Init once and stores the game id 1001 on the WebViewInterface
			// instance before the cost pop-up opens.
			Assert.Equal(1, Count(g, Init));
			Assert.Equal(1001f, WebViewInterface._Instance.Game_ID);
			Assert.True(game.dailyDeductionPopUp.activeSelf);
			Assert.Equal("A paid round needs at least 75 coins. Good luck!", game.deductionPopUpText.text);
			Assert.False(game.MainMenuScreen.activeSelf || game.selectGameMode.activeSelf);

			Host.Click("Canvas", "DailyDeductionPopUpButtonClicked");
			// Each pass reads timerText and then advances one second, giving 3, 2, 1. Settle then
			// loads level 1, which destroys the old GameManager.
			var shown = new[] { 0, 1, 2 }.Select(_ => { string t = game.timerText.text; Host.Run(1f); return t; }).ToArray();
			Assert.Equal(new[] { "3", "2", "1" }, shown);
			Host.Settle();
			Assert.True(game == null);
			Assert.Equal("LEVEL: 1", Game.levelTopScreen.text);
			Assert.False(Game.MainMenuScreen.activeSelf);
			Assert.True(Game.touchAreaButton.activeSelf);
		}

		[Fact]
		public void PaidRoundNeedsSeventyFiveCoins()
		{
			using var g = new GameSession();
			// 74 coins is one short of the 75 a paid round needs: the insufficient pop-up opens
			// and no Init is sent.
			g.Server.SetCoins(PlayerId, 74);
			g.PlayAsReturningPlayer();
			Click("Canvas", "PlayButtonClicked");
			Click("Canvas", "RealGamePlayButtonClicked");
			Assert.True(Game.insufficientPopup.activeSelf);
			Assert.False(Game.dailyDeductionPopUp.activeSelf);
			Assert.Equal(0, Count(g, Init));

			Click("Canvas", "CloseInsufficientPopUp");
			// Exactly 75 coins is enough, so the next attempt sends Init and reaches the cost
			// pop-up.
			g.Server.SetCoins(PlayerId, 75);
			Host.Pause(false);
			Host.Settle();
			Click("Canvas", "PlayButtonClicked");
			Click("Canvas", "RealGamePlayButtonClicked");
			Assert.False(Game.insufficientPopup.activeSelf);
			Assert.Equal(1, Count(g, Init));
			Assert.True(Game.dailyDeductionPopUp.activeSelf);
		}

		[Fact]
		public void FourthPaidPlayGoesStraightToTheCountdown()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// DailyDeductionCount is already 3, so this fourth play skips the cost pop-up, goes
			// straight to the countdown and raises the count to 4.
			PlayerPrefs.SetInt("DailyDeductionCount", 3);
			var game = Game;
			Click("Canvas", "PlayButtonClicked");
			Host.Click("Canvas", "RealGamePlayButtonClicked");
			// Waits only for the timer panel, without settling, so the pop-up state can be checked
			// before the level loads.
			Until(() => game.TimerPanel.activeSelf);
			Assert.False(game.dailyDeductionPopUp.activeSelf);
			Assert.Equal(4, PlayerPrefs.GetInt("DailyDeductionCount"));
			Host.Settle();
			Assert.True(game == null);
			Assert.Equal(1, Count(g, Init));
		}

		[Fact]
		public void OfflinePlayOpensInternetPopUpAndRetryChecksAgain()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// With the server stopped, real play opens the internet pop-up instead of the cost or
			// coin pop-up, and a retry while still offline keeps it open.
			g.Server.Stop();
			Click("Canvas", "PlayButtonClicked");
			Click("Canvas", "RealGamePlayButtonClicked");
			Assert.True(Game.internetCheckPopUpPlay.activeSelf);
			Assert.False(Game.dailyDeductionPopUp.activeSelf || Game.insufficientPopup.activeSelf);
			Click("Canvas", "RetryInternetForPlayButton");
			Assert.True(Game.internetCheckPopUpPlay.activeSelf);

			// Once the server is running again, a single retry closes the pop-up, reaches the cost
			// pop-up and sends exactly one Init.
			g.Server.Start();
			Click("Canvas", "RetryInternetForPlayButton");
			Assert.False(Game.internetCheckPopUpPlay.activeSelf);
			Assert.True(Game.dailyDeductionPopUp.activeSelf);
			Assert.Equal(1, Count(g, Init));
		}

		[Fact]
		public void MovesClearTheLevelStoreTheNextAndReload()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			// One move clears level 1. On level 2 the centre text starts at 2 and drops by one per
			// move with the touch sound, and the last move plays the success sound.
			Moves(1);
			var game = Game;
			Assert.Equal(new[] { "LEVEL: 2", "2" }, Texts(game.levelTopScreen, game.levelCenterScreen));
			Host.Click("Canvas", "MoveDone");
			Assert.Equal("1", game.levelCenterScreen.text);
			Assert.True(game.soundManager.touchSound.isPlaying);
			Assert.False(game.soundManager.successSound.isPlaying);

			Host.Click("Canvas", "MoveDone");
			Assert.True(game.soundManager.successSound.isPlaying);
			// CURRENT_LEVEL and MAX_LEVEL are saved as 3 as soon as the level is cleared, before
			// the clear animation runs.
			Assert.Equal(new[] { 3, 3 }, new[] { PlayerPrefs.GetInt("CURRENT_LEVEL"), PlayerPrefs.GetInt("MAX_LEVEL") });
			// At 0.32 s the Pointer is at y 50. After another 0.32 s the wheel has slid to -576,
			// and Settle then loads level 3 as a new scene.
			Host.Run(0.32f);
			Assert.Equal(50f, Find("Pointer").GetComponent<RectTransform>().anchoredPosition.y, 1);
			Host.Run(0.32f);
			Assert.Equal(-576f, game.wheelParent.anchoredPosition.x, 1);
			Host.Settle();
			Assert.True(game == null);
			Assert.Equal(new[] { "LEVEL: 3", "3" }, Texts(Game.levelTopScreen, Game.levelCenterScreen));
		}

		[Fact]
		public void AnAdIsTriedAfterEveryThirdLevelUnlessAdsAreDisabled()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			Ads.Loaded.Add(Appodeal.SKIPPABLE_VIDEO);
			StartPaidRound();
			// Clearing levels 1 and 2 shows nothing. Clearing level 3 shows the loaded skippable
			// video, and levels 4 and 5 add no further ad.
			Moves(1 + 2);
			Assert.Empty(Ads.Shown);
			Moves(3);
			Assert.Equal(new[] { Appodeal.SKIPPABLE_VIDEO }, Ads.Shown);
			Moves(4 + 5);
			Assert.Single(Ads.Shown);
			// Setting _disable_ads stops the ad after level 6, while play still moves on to level
			// 7.
			WebViewInterface._Instance._disable_ads = true;
			Moves(6);
			Assert.Equal("LEVEL: 7", Game.levelTopScreen.text);
			Assert.Single(Ads.Shown);
		}

		[Fact]
		public void RestartFromGameOverSkipsTheSlideInOnce()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Click("Canvas", "GameOver");
			Host.Click("Canvas", "RetryButtonClicked");
			// Two frames after retrying from game over, the wheel is already at 0, so the slide-in
			// was skipped. After the next level clear it is at 576 again, so the skip lasts one
			// load only.
			Host.Frame();
			Host.Frame();
			Assert.Equal(0f, Game.wheelParent.anchoredPosition.x);
			Host.Settle();
			Host.Click("Canvas", "MoveDone");
			Until(() => Game.levelTopScreen.text == "LEVEL: 2");
			Assert.Equal(576f, Game.wheelParent.anchoredPosition.x);
		}

		[Fact]
		public void FailingOnLevelTwoEndsTheGameAndShowsTheScore()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Moves(1);
			var game = Game;
			Click("Canvas", "GameOver");
			// Failing on level 2 sends End and then Score, in that order. It stores 1 point for
			// the cleared level and sets the current level back to 1.
			Assert.Equal(new[] { End, Score }, g.Server.Requests.Where(r => r == End || r == Score));
			Assert.Equal(1, g.Player.Points);
			Assert.True(game.GameOverScreen.activeSelf);
			Assert.Equal(new[] { "1", "2", "1", "4", "200" }, Texts(game.scoreDisplayed, game.boosterScore, game.bestSocre, game.rankDisplayed, game.totalCoinsText));
			Assert.True(game.soundManager.failSound.isPlaying);
			Assert.Equal(1, Util.GetCurrentLevel());

			// Retry reloads level 1. Failing there at once shows a score of 0, and MainMenuClicked
			// returns to the menu.
			Click("Canvas", "RetryButtonClicked");
			Assert.True(game == null);
			Assert.False(Game.GameOverScreen.activeSelf);
			Assert.Equal("LEVEL: 1", Game.levelTopScreen.text);
			Click("Canvas", "GameOver");
			Assert.Equal("0", Game.scoreDisplayed.text);
			Click("Canvas", "MainMenuClicked");
			Assert.True(Game.MainMenuScreen.activeSelf);
			Assert.False(Game.GameOverScreen.activeSelf);
		}

		[Fact]
		public void FailingFromLevelThreeOffersRevivalInstead()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Moves(1 + 2);
			// Failing from level 3 opens the revival pop-up at a cost of 50, hides the touch area
			// and sends no End yet.
			Click("Canvas", "GameOver");
			Assert.True(Game.RevivalPopUp.activeSelf);
			Assert.Equal("50", Game.RevivalText.text);
			Assert.False(Game.GameOverScreen.activeSelf || Game.touchAreaButton.activeSelf);
			Assert.Equal(0, Count(g, End));
		}

		[Fact]
		public void RatePopUpShowsEveryTenthPlayUntilRated()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var game = Game;
			bool RateShown(int playsBefore)
			{
				// RatePopUpCount holds the plays made before this one. A value of 9 shows the
				// pop-up on the tenth play and 10 does not. After RateButtonClicked, even 19 does
				// not.
				PlayerPrefs.SetInt("RatePopUpCount", playsBefore);
				Click("Canvas", "PlayButtonClicked");
				Click("Canvas", "ShowSubmittingScoreScreen");
				return game.ratePopUp.activeSelf;
			}
			Assert.True(RateShown(9));
			Assert.False(RateShown(10));
			Click("Canvas", "RateButtonClicked");
			Assert.False(RateShown(19));
		}

		[Fact]
		public void RevivalDeductsTheCostAndReloadsTheLevelLaterEndsTheGame()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Moves(1 + 2);
			Click("Canvas", "GameOver");
			var game = Game;
			// Continuing takes the 50 cost from 200 coins, leaving 150. It raises ReviveCount to 1
			// and reloads level 3.
			Click("Canvas", "ContinueClicked");
			Assert.Equal(150, g.Player.Coins);
			Assert.Equal(1, DeviceData.ReviveCount);
			Assert.True(game == null);
			Assert.Equal("LEVEL: 3", Game.levelTopScreen.text);

			Click("Canvas", "GameOver");
			// A second failure answered with Later ends the game and stores a score of 2 as 2
			// points.
			Click("Canvas", "GameOverFromLaterButton");
			Assert.False(Game.RevivalPopUp.activeSelf);
			Assert.True(Game.GameOverScreen.activeSelf);
			Assert.Equal("2", Game.scoreDisplayed.text);
			Assert.Equal(2, g.Player.Points);
		}

		[Fact]
		public void ServerRefusingTheRevivalEndsTheGame()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Moves(1 + 2);
			Click("Canvas", "GameOver");
			// The server's coins drop to 20 after the pop-up has opened, so the revival is
			// refused: ReviveCount stays 0, coins stay 20 and the game ends.
			g.Server.SetCoins(PlayerId, 20);
			Click("Canvas", "ContinueClicked");
			Assert.Equal(0, DeviceData.ReviveCount);
			Assert.Equal(20, g.Player.Coins);
			Assert.True(Game.GameOverScreen.activeSelf);
			Assert.Equal(2, g.Player.Points);
		}

		[Fact]
		public void WithoutCoinsTheThreeButtonPopUpWaitsForAdOrPurchaseCoins()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			StartPaidRound();
			Moves(1 + 2);
			// 30 coins is below the 50 cost, so the three-button pop-up opens with Continue
			// disabled.
			g.Server.SetCoins(PlayerId, 30);
			Host.Pause(false);
			Click("Canvas", "GameOver");
			var game = Game;
			Assert.True(game.RevivalPopup3Button.activeSelf);
			Assert.False(game.RevivalPopUp.activeSelf);
			Assert.Equal("50", game.RevivalText3Popup.text);
			Assert.False(game.revival3PopupContinue.interactable);

			Ads.Loaded.Add(Appodeal.REWARDED_VIDEO);
			// The rewarded ad adds 25 coins, from 30 to 55. It enables Continue and disables the
			// ad and buy buttons. Continuing then costs 50, leaving 5.
			Click("Canvas", "ShowAd");
			Assert.Equal(55, g.Player.Coins);
			Assert.Equal(new[] { true, false, false }, new[] { game.revival3PopupContinue, game.watchandEarn3Popup, game.buyNowRevivalButton }.Select(b => b.interactable));
			Click("Canvas", "ContinueClicked");
			Assert.Equal(5, g.Player.Coins);

			Click("Canvas", "GameOver");
			Assert.False(Game.revival3PopupContinue.interactable);
			// With the store paying, buying adds 500 coins, from 5 to 505, which enables Continue.
			Store.Pays = true;
			Click("Canvas", "BuyNowRevivalPopUp");
			Assert.Equal(505, g.Player.Coins);
			Assert.True(Game.revival3PopupContinue.interactable);
		}

		[Fact]
		public void PracticeRoundCountsDownFailsToPopUpAndFinishesWithoutScore()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			Click("Canvas", "PlayButtonClicked");
			var game = Game;
			// A practice round counts down and loads its level without sending Init.
			Host.Click("Canvas", "PracticeButtonClicked");
			Until(() => game.TimerPanel.activeSelf);
			Host.Settle();
			Assert.True(game == null);
			Assert.Equal(0, Count(g, Init));
			Moves(1);
			// GameOverPractice opens the practice pop-up, and continuing reloads the same level,
			// here level 2.
			Click("Canvas", "GameOverPractice");
			Assert.True(Game.revivalPracticePopUp.activeSelf);
			game = Game;
			Click("Canvas", "ContinuePracticeClicked");
			Assert.True(game == null);
			Assert.Equal("LEVEL: 2", Game.levelTopScreen.text);

			Click("Canvas", "GameOverPractice");
			// Finishing shows game over with dashes in place of best score, rank and booster.
			Click("Canvas", "FinishPractice");
			Assert.False(Game.revivalPracticePopUp.activeSelf);
			Assert.True(Game.GameOverScreen.activeSelf);
			Assert.Equal(new[] { "-", "-", "-" }, Texts(Game.bestSocre, Game.rankDisplayed, Game.boosterScore));
		}

		[Fact]
		public void PracticeFailureSendsNoTerminationOrPoints()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			Click("Canvas", "PlayButtonClicked");
			Click("Canvas", "PracticeButtonClicked");
			// A plain GameOver during practice also opens the practice pop-up. Finishing then
			// sends neither End nor Score and adds no points.
			Click("Canvas", "GameOver");
			Assert.True(Game.revivalPracticePopUp.activeSelf);
			Click("Canvas", "FinishPractice");
			Assert.True(Game.GameOverScreen.activeSelf);
			Assert.Equal(0, Count(g, End) + Count(g, Score));
			Assert.Equal(0, g.Player.Points);
		}
	}
}
