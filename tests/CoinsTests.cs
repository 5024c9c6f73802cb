/*
 * Drives the game's coin features end to end through a GameSession. Each test logs in as a
 * returning player, calls UI handlers by name on the "Canvas" or "WebViewInterface" objects, steps
 * the host's frame loop, and checks both the game's objects and the server's player record. The
 * test doubles have these roles: Store records product requests and is made to pay through
 * Store.Pays, Ads holds the loaded and shown ad types, Push delivers a notification, and g.Server
 * logs each request as method and path. Host.Click is used where a test looks at the state before
 * the work ends, followed by Host.Frame, Host.Run or Host.Settle. The returning player starts at
 * 200 coins, the base of every balance checked below.
 */
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Api;
using Standin;
using UnityEngine;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
	/// <summary>Coin shop, purchases, ads, daily bonus, spin, deals, disable ads, web views.</summary>
	public class CoinsTests
	{
		static GameServer.Player Me(GameSession g) { return g.Player; }
		/// <summary>
		/// Steps the host n frames, one Host.Frame each. Zero or a negative n steps none.
		/// </summary>
		static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

		// The shop shows the server's products, its pages swap, and a paid purchase is credited and handled once.
		[Fact]
		public void ShopShowsProductsAndPaidPurchaseIsCreditedOnce()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("Canvas", "GetCoinsButtonClicked");
			var game = Game;
			Assert.True(game.getCoinsScreen.activeSelf);
			Assert.False(game.MainMenuScreen.activeSelf);
			// Product 2's title, coins, price and booster label, as the shop fills them from the
			// server's product list.
			Assert.Equal(new[] { "Bag of Coins", "1200", "Rs.20", "20% EXTRA" },
				new[] { game.buyProduct2Title.text, game.buyProduct2Coins.text, game.buyProduct2Value.text, game.buyProduct2boosterText.text });
			Assert.Equal("8000", game.buyProduct4Coins.text);
			// Only the boosters of products 2 and 3 are visible.
			Assert.Equal(new[] { false, true, true, false }, new[] { game.boosterInApp1, game.boosterInApp2, game.boosterInApp3, game.boosterInApp4 }.Select(b => b.gameObject.activeSelf));
			Assert.Equal("Up to 250 coins a day", game.uptoText.text);

			// Next is expected to show the getCoinsScreen1 objects and hide getCoinsScreen2, swap
			// the dot sprites and leave only Previous visible. Previous brings back the reverse
			// state.
			GameSession.Click("Canvas", "NextButtonClicked");
			Assert.True(game.getCoinsScreen1.All(o => o.activeSelf) && !game.getCoinsScreen2.Any(o => o.activeSelf));
			Assert.Equal((game.dotImage[1], game.dotImage[0]), (game.dot1.sprite, game.dot2.sprite));
			Assert.True(game.previousButton.gameObject.activeSelf && !game.nextButton.gameObject.activeSelf);
			GameSession.Click("Canvas", "PreviousButtonClicked");
			Assert.True(game.getCoinsScreen2.All(o => o.activeSelf) && !game.getCoinsScreen1.Any(o => o.activeSelf));
			Assert.Equal((game.dotImage[0], game.dotImage[1]), (game.dot1.sprite, game.dot2.sprite));
			Assert.True(game.nextButton.gameObject.activeSelf && !game.previousButton.gameObject.activeSelf);

			Store.Pays = true;
			// Host.Click, so the please-wait screen can be seen before the purchase finishes.
			Host.Click("Canvas", "BuyProduct2Clicked");
			// Three frames are enough for the paid purchase to reach the server: 200 + 1200 = 1400
			// coins, while the please-wait screen is still up.
			Frames(3);
			Assert.Equal(new[] { "coins_1200" }, Store.Requests);
			Assert.Equal(1400, g.Player.Coins);
			Assert.True(game.pleaseWait.activeSelf);
			Host.Settle();
			Assert.False(game.pleaseWait.activeSelf);
			// The flag is cleared and the log line is written exactly once, which shows the
			// purchase was handled a single time.
			Assert.False(Purchaser.transactionComplete);
			Assert.Single(Host.Log, l => l.message == "set to false transaction value");
			Assert.Equal("1400", game.totalCoinsText.text);

			GameSession.Click("Canvas", "BackButtonFromGetCoinScreenClicked");
			Assert.True(game.MainMenuScreen.activeSelf && !game.getCoinsScreen.activeSelf);
			Assert.Empty(GameSession.Exceptions());
		}

		// The store answers unpaid: nothing reaches the server, no coins change; the insufficient pop-up leads to the shop.
		[Fact]
		public void UnpaidPurchaseChangesNoCoins()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Opened first, so the check below shows that the deep link closes it.
			Game.insufficientPopup.SetActive(true);
			GameSession.Click("Canvas", "DeepLinkGetCoins");
			Assert.True(Game.getCoinsScreen.activeSelf && !Game.insufficientPopup.activeSelf);
			GameSession.Click("Canvas", "BuyProduct1Clicked");
			GameSession.Click("Canvas", "BuyProduct4Clicked");
			// The store is asked for both products, but method30 never reaches the server, so the
			// balance stays at the starting 200.
			Assert.Equal(new[] { "coins_500", "coins_8000" }, Store.Requests);
			Assert.DoesNotContain("POST /v1/method30", g.Server.Requests);
			Assert.Equal(200, g.Player.Coins);
			Assert.Equal("200", Game.totalCoinsText.text);
			Assert.DoesNotContain(Host.Log, l => l.message == "set to false transaction value");
		}

		// A paid purchase whose data carries a token the server does not know adds no coins.
		[Fact]
		public void PurchaseWithoutThePlayersTokenIsRefused()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("Canvas", "GetCoinsButtonClicked");
			// Replaces the token with one the server does not know. The purchase still reaches
			// method30, but no coins are added.
			WebViewInterface._Instance._Token = "0123456789abcdef";
			Store.Pays = true;
			GameSession.Click("Canvas", "BuyProduct3Clicked");
			Assert.Contains("POST /v1/method30", g.Server.Requests);
			Assert.Equal(200, g.Player.Coins);
			Assert.Equal("200", Game.totalCoinsText.text);
		}

		// With the coin screen or the free-coins screen open a finished rewarded or skippable video adds the
		// reward once; the flying text shows for 1.5 s.
		[Theory]
		[InlineData("GetCoinsButtonClicked", Appodeal.REWARDED_VIDEO)]
		[InlineData("FreeCoinsButtonPressed", Appodeal.REWARDED_VIDEO)]
		[InlineData("GetCoinsButtonClicked", Appodeal.SKIPPABLE_VIDEO)]
		[InlineData("FreeCoinsButtonPressed", Appodeal.SKIPPABLE_VIDEO)]
		public void FinishedVideoOnCoinScreensAddsRewardOnceAndShowsFlyingText(string openScreen, int ad)
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("Canvas", openScreen);
			// With no ad loaded, the button shows nothing and does not open the please-wait
			// screen.
			GameSession.Click("Canvas", "ShowAdFreeCoins");
			Assert.Empty(Ads.Shown);
			Assert.False(Game.pleaseWait.activeSelf);

			// Once the ad type is loaded, Host.Click lets the please-wait screen be checked open
			// before the video's callbacks run.
			Ads.Loaded.Add(ad);
			Host.Click("Canvas", "ShowAdFreeCoins");
			Assert.True(Game.pleaseWait.activeSelf);
			// Waits at most 20 frames for the flying text, so a missing text fails the test
			// instead of hanging it.
			for (int i = 0; i < 20 && !Game.watchAndEarnCopyText.activeSelf; i++) Host.Frame();
			// The reward is 25 coins: 200 + 25 = 225.
			Assert.Equal("25", Game.watchAndEarnTextCopytext.text);
			// 1.4 s is under the 1.5 s the flying text stays up, so it is still shown. After
			// Settle it and the please-wait screen are gone.
			Host.Run(1.4f);
			Assert.True(Game.watchAndEarnCopyText.activeSelf);
			Host.Settle();
			Assert.False(Game.watchAndEarnCopyText.activeSelf || Game.pleaseWait.activeSelf);
			Assert.Equal(225, g.Player.Coins);
			Assert.Equal("225", Game.totalCoinsText.text);
			// A rewarded video reports VIDEO_FINISHED, a skippable video SHOWN.
			Assert.Contains(ad == Appodeal.REWARDED_VIDEO ? "REWARDED_VIDEO VIDEO_FINISHED" : "SKIPPABLE_VIDEO SHOWN", g.Player.AdEvents);
		}

		// Every ad callback reports its type and interaction to the server.
		[Fact]
		public void AdEventsReachServerWithTypeAndInteraction()
		{
			using var g = new GameSession();
			// Loaded before login, so the banner shows and BANNER SHOWN is the first event.
			Ads.Loaded.Add(Appodeal.BANNER);
			g.PlayAsReturningPlayer();
			foreach (var m in new[] { "onBannerClicked", "onBannerFailedToLoad", "onInterstitialShown", "onInterstitialClicked",
				"onSkippableVideoShown", "onSkippableVideoFailedToLoad", "onRewardedVideoFailedToLoad" })
				GameSession.Click("Canvas", m);
			// Distinct drops repeats and keeps the order of first appearance.
			Assert.Equal(new[] { "BANNER SHOWN", "BANNER CLICKED", "BANNER FAILED_TO_LOAD", "INTERSTITIAL SHOWN", "INTERSTITIAL CLICKED",
				"SKIPPABLE_VIDEO SHOWN", "SKIPPABLE_VIDEO FAILED_TO_LOAD", "REWARDED_VIDEO FAILED_TO_LOAD" }, g.Player.AdEvents.Distinct());
		}

		// ShowAd tries rewarded, then skippable, then interstitial; with none loaded it shows nothing.
		[Fact]
		public void ShowAdOrderRewardedSkippableInterstitial()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var loaded = new[] { Appodeal.REWARDED_VIDEO, Appodeal.SKIPPABLE_VIDEO, Appodeal.INTERSTITIAL };
			// i runs 0 to 3 and each round drops the first i types: all three loaded shows
			// rewarded, then skippable, then interstitial alone, then nothing. So Ads.Shown must
			// equal the list itself.
			for (int i = 0; i <= loaded.Length; i++)
			{
				Ads.Loaded.Clear();
				Ads.Loaded.UnionWith(loaded.Skip(i));
				GameSession.Click("Canvas", "ShowAd");
				// Only the round with the interstitial alone loaded checks that the please-wait
				// screen opens. Each round ends by closing it.
				if (i == 2) Assert.True(Game.pleaseWait.activeSelf);
				GameSession.Click("Canvas", "ClosePLeaseButtonClicked");
			}
			Assert.Equal(loaded, Ads.Shown);
			Assert.False(Game.pleaseWait.activeSelf);
		}

		// The watch-and-earn button is enabled only while some ad is loaded.
		[Fact]
		public void WatchButtonEnabledOnlyWhileSomeAdIsLoaded()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var states = new List<bool>();
			// 0 stands for no ad loaded. A banner alone leaves the button disabled, and every
			// other type enables it.
			foreach (var type in new[] { 0, Appodeal.INTERSTITIAL, 0, Appodeal.SKIPPABLE_VIDEO, Appodeal.BANNER, Appodeal.REWARDED_VIDEO })
			{
				Ads.Loaded.Clear();
				if (type != 0) Ads.Loaded.Add(type);
				Host.Frame();
				states.Add(Game.watchAndEarnButton.interactable);
			}
			Assert.Equal(new[] { false, true, false, true, false, true }, states);
		}

		// Claim sends the current day, the server credits it, the tick and value show, the panel closes after 1.5 s.
		[Fact]
		public void ClaimCreditsCurrentDayThenNextDay()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var game = Game;
			Assert.True(game.dailyBonusPanel.activeSelf);
			// Counted before claiming, so the check after Settle shows the bonus data was fetched
			// again when the panel closed.
			int fetches = g.Server.Requests.Count(r => r == "POST /v1/method29");
			Host.Click("Canvas", "ClaimButtonClicked");
			Host.Frame();
			Assert.Equal(new[] { 1 }, g.Player.ClaimedDays);
			// Day 1 is worth 10 coins: 200 + 10 = 210.
			Assert.Equal(210, g.Player.Coins);
			Assert.True(game.dailyBonusImage1Tick.gameObject.activeSelf && game.FlyingClaimObject.activeSelf);
			Assert.Equal("10", game.claimFlyingText.text);
			// Under the 1.5 s delay the panel stays open. Settle lets it close.
			Host.Run(1.4f);
			Assert.True(game.dailyBonusPanel.activeSelf);
			Host.Settle();
			Assert.False(game.dailyBonusPanel.activeSelf || game.FlyingClaimObject.activeSelf);
			Assert.True(g.Server.Requests.Count(r => r == "POST /v1/method29") > fetches);
			Assert.Equal("210", game.totalCoinsText.text);

			// Day 2 is worth 20 coins: 210 + 20 = 230.
			GameSession.Click("Canvas", "ClaimButtonClicked");
			Assert.Equal(new[] { 1, 2 }, g.Player.ClaimedDays);
			Assert.Equal("230", game.totalCoinsText.text);
			Assert.True(game.dailyBonusImage2Tick.gameObject.activeSelf);
		}

		// The panel drawn again from the same login marks day 1 again; claiming it twice adds nothing.
		[Fact]
		public void SecondClaimOfTheSameDayAddsNothing()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			GameSession.Click("Canvas", "ClaimButtonClicked");
			// Redraws the panel from the same login, which marks day 1 again. Both claims send
			// method46, but the server credits day 1 only once.
			GameSession.Click("Canvas", "DailyBonusCheck");
			GameSession.Click("Canvas", "ClaimButtonClicked");
			Assert.Equal(2, g.Server.Requests.Count(r => r == "POST /v1/method46"));
			Assert.Equal(new[] { 1 }, g.Player.ClaimedDays);
			Assert.Equal(210, g.Player.Coins);
		}

		// Enough coins: the spend is deducted and the wheel opens; too few: the insufficient pop-up.
		[Fact]
		public void SpinCoinsDeductsAndOpensWheelElseInsufficient()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// The spin costs 30 coins: 200 - 30 = 170.
			GameSession.Click("Canvas", "GetSpinCoinsIn");
			Assert.Equal(170, g.Player.Coins);
			Assert.Equal("170", Game.totalCoinsText.text);
			Assert.True(Game.spinWheelPanel.activeSelf && !Game.insufficientPopup.activeSelf);

			// The wheel is closed and the server balance is set to 20, below the cost, so the
			// second try must open the insufficient pop-up and leave 20 coins.
			Game.spinWheelPanel.SetActive(false);
			g.Server.SetCoins(GameSession.PlayerId, 20);
			GameSession.Click("Canvas", "GetSpinCoinsIn");
			Assert.Equal(20, g.Player.Coins);
			Assert.True(Game.insufficientPopup.activeSelf && !Game.spinWheelPanel.activeSelf);
		}

		// A known deal opens its banner; the please-wait screen hides when the image arrives; Buy asks for the deal's product.
		[Fact]
		public void KnownDealOpensBannerAndBuyAsksForItsProduct()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// A push for deal id 5 of in-app type 1, which the server knows.
			Push.Receive("Deal", "Today only", new Dictionary<string, object> { { "inapp_type", "1" }, { "id", "5" } }, true);
			var game = Game;
			Host.Click("Canvas", "DealsButtonClicked");
			// Up to 20 frames for the banner to appear. The please-wait screen stays up until the
			// banner image has arrived.
			for (int i = 0; i < 20 && !game.inAppNotification.activeSelf; i++) Host.Frame();
			Assert.True(game.pleaseWaitScreen.activeSelf);
			Assert.Equal(new[] { "Rs.30", "3000", "2000", "05:59:59" },
				new[] { game.inAppAmountText.text, game.inAppOfferCoinsText.text, game.inAppOriginalCoinsText.text, game.inAppTimeLeft.text });
			Host.Settle();
			Assert.False(game.pleaseWaitScreen.activeSelf);
			// After Settle the deal's image is set as the banner's sprite, a texture 400 wide.
			Assert.Equal(400, game.bgInApp.sprite.texture.width);

			GameSession.Click("Canvas", "InAppBuyClicked");
			// Buy asks the store for the deal's own product and closes the banner. Reopening and
			// closing the banner leaves both deals buttons usable.
			Assert.Equal(new[] { "deal_coins_5" }, Store.Requests);
			Assert.False(game.inAppNotification.activeSelf);
			GameSession.Click("Canvas", "DealsButtonClicked");
			GameSession.Click("Canvas", "CloseInAppBanner");
			Assert.False(game.inAppNotification.activeSelf);
			Assert.True(game.dealsButton.interactable && game.dealsButtonGameOver.interactable);
		}

		// An unknown deal id disables both deals buttons and deletes the stored push keys.
		[Fact]
		public void UnknownDealDisablesDealsButtonsAndDropsPushKeys()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Deal id 9 is unknown to the server.
			Push.Receive("Deal", "Gone", new Dictionary<string, object> { { "inapp_type", "1" }, { "id", "9" }, { "extra_text", "x" } }, true);
			GameSession.Click("Canvas", "DealsButtonClicked");
			Assert.False(Game.inAppNotification.activeSelf);
			Assert.False(Game.dealsButton.interactable || Game.dealsButtonGameOver.interactable);
			// None of the three keys may remain in PlayerPrefs.
			Assert.DoesNotContain(new[] { "PushKey", "extra_text", "id" }, PlayerPrefs.HasKey);
		}

		// More coins than the cost: the server deducts them and disables ads, the banner hides, the server's text shows.
		[Fact]
		public void DisableAdsForCoinsHidesBannerAndShowsServerText()
		{
			using var g = new GameSession();
			// Loaded before login, so the banner is already visible.
			Ads.Loaded.Add(Appodeal.BANNER);
			g.PlayAsReturningPlayer();
			Assert.True(Ads.BannerVisible);
			var game = Game;
			GameSession.Click("Canvas", "DisableAdsButtonPressed");
			Assert.Equal("Disable Ads for a day with just 100 coins", game.payNowText.text);
			GameSession.Click("Canvas", "CloseButtonClicked");
			Assert.False(game.BanAdsPopUp.activeSelf);
			GameSession.Click("Canvas", "DisableAdsButtonPressed");
			// 200 coins exceed the cost of 100, so 100 remain and ads are disabled on the server.
			GameSession.Click("Canvas", "DisAbleAdforCoins");
			Assert.True(g.Player.AdsDisabled);
			Assert.Equal(100, g.Player.Coins);
			Assert.False(Ads.BannerVisible || game.BanAdsPopUp.activeSelf);
			Assert.True(game.showDisabledTextPopUp.activeSelf);
			Assert.Equal("Ads are now off for a day. Enjoy your game!", game.disableAdsTextFromServer.text);
			Assert.Equal("100", game.totalCoinsText.text);

			GameSession.Click("Canvas", "CloseButttonDisabledTextPopup");
			Assert.False(game.showDisabledTextPopUp.activeSelf);
			// Once ads are off, the button opens the disabled-text pop-up instead of the offer and
			// shows ADS DISABLED.
			GameSession.Click("Canvas", "DisableAdsButtonPressed");
			Assert.True(game.showDisabledTextPopUp.activeSelf && !game.BanAdsPopUp.activeSelf);
			Assert.Equal("ADS DISABLED", game.thankYouText.text);
		}

		// Exactly the cost is not enough: the insufficient pop-up opens and nothing is sent.
		[Fact]
		public void DisableAdsWithExactlyTheCostOpensInsufficient()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// 100 equals the cost, which is not enough: the offer needs more coins than it costs.
			g.Server.SetCoins(GameSession.PlayerId, 100);
			GameSession.Click("Canvas", "GetCoinsButtonClicked");
			GameSession.Click("Canvas", "DisableAdsButtonPressed");
			GameSession.Click("Canvas", "DisAbleAdforCoins");
			Assert.True(Game.insufficientPopup.activeSelf && !Game.BanAdsPopUp.activeSelf);
			Assert.DoesNotContain("POST /v1/disable_ad", g.Server.Requests);
			Assert.False(g.Player.AdsDisabled);
		}

		// Each web view opens on its URL with its margins, visible; the close buttons destroy it.
		[Fact]
		public void WebViewsOpenOnTheirUrlsAndCloseButtonsDestroyThem()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			// Checks that the web view is visible and has the margins 5, 240, 5, 274, then gives
			// its URL.
			string Url() { var w = GameSession.Get<WebViewObject>("WebViewObject"); Assert.True(w.visible); Assert.Equal(new[] { 5, 240, 5, 274 }, w.margins); return w.url; }
			// Both the web view and the sample view's clone must be gone after a close.
			void Closed() { Assert.Null(GameObject.Find("WebViewObject")); Assert.Null(GameObject.Find("SampleWebView(Clone)")); }
			string token = g.Player.Token;

			GameSession.Click("Canvas", "InstallButtonClicked");
			// The offer wall URL carries the player's token, the device IMEI and appid 4.
			Assert.Equal(g.Server.Url + "/offerwall?key1=" + token + "&imei=" + Device.Imei + "&appid=4", Url());
			Assert.True(Game.ShowHeaderClose.activeSelf);
			GameSession.Click("Canvas", "CloseInstallApps");
			Closed();
			GameSession.Click("Canvas", "OpenSmartLink");
			Assert.Equal(g.Server.Url + "/p_offers?key1=" + token + "&appid=4", Url());
			GameSession.Click("Canvas", "CloseInstallApps");
			Closed();
			// Skip(1) passes over the first screen recorded before these clicks. Each of the two
			// offer-wall opens adds one entry in both trackers.
			Assert.Equal(new[] { "OFFER_WALL_CLICKED", "OFFER_WALL_CLICKED" }, GoogleAnalyticsV4.instance.screens.Skip(1));
			Assert.Equal(2, GameSession.Get<AdtixInitializer>("WebViewInterface").screens.Count(s => s == "OFFER WALL CLICKED"));

			GameSession.Click("Canvas", "TermsButtonClicked");
			Assert.Equal(g.Server.Url + "/terms", Url());
			GameSession.Click("Canvas", "CloseTerms");
			Closed();
			Assert.False(Game.CloseTermsButton.activeSelf);

			// With false and 0 no web view remains. With true and 1 the view opens on the
			// partner-offers URL.
			GameSession.Click("WebViewInterface", "LoadOfferWall", false, 0);
			Closed();
			GameSession.Click("WebViewInterface", "LoadOfferWall", true, 1);
			Assert.Equal("http://offers.gallery.example/offers/v1/partner_offers.html", Url());
			Assert.Empty(GameSession.Exceptions());
		}
	}
}
