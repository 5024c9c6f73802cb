/*
 * Runs the server calls of WebViewInterface that no screen reaches, for a returning player, and
 * checks the fields each response fills and what the server keeps for that player. Every call goes
 * through Call, which counts its callback only after Host.Settle. The first test chains all its
 * calls on one session, so later checks build on earlier ones, such as the wallet after two
 * transfers and the coin total after two awards. The second test checks that a recharge above the
 * balance is refused and leaves the player unchanged.
 */
using System;
using Xunit;

namespace Tests
{
	public class ServerCallsTests
	{

		/// <summary>Makes a call of the signed-in player's WebViewInterface and checks that its callback is answered once.</summary>
		static void Call(Action<WebViewInterface.Callback> call)
		{
			int heard = 0;
			call(() => heard++);
			// Settle lets pending work finish first, so a callback answered after the call returns
			// is still counted; asking for exactly one also catches a callback answered twice.
			Standin.Host.Settle();
			Assert.Equal(1, heard);
		}

		// The calls that no screen reaches answer their callbacks with the fields their parsers fill.
		[Fact]
		public void UnreachedCallsAnswerTheirCallbacksWithTheParsedFields()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var web = WebViewInterface._Instance;

			Call(cb => web.ReferralCheck("ASHA01", cb));
			Assert.True(web._IsValidReferral);
			Assert.Equal("Valid invite code", web._ReferralMessage);
			Call(cb => web.ReferralCheck("NOBODY9", cb));
			Assert.False(web._IsValidReferral);
			Assert.Equal("This invite code is not valid.", web._ReferralMessage);
			Call(web.TemporaryBan);
			Call(web.Earn_Credits);
			Assert.Equal(new[] { "Install a partner app to earn credits.", "Watch a video to earn credits.", "Invite a friend to earn credits.", "Earn free credits every day." },
				new[] { web._InstallMsg, web._VideoMsg, web._InviteMsg, web._InfoMsg });
			Assert.Equal(new[] { "1", "2", "3" }, web.strArr);
			Call(web.Update_Credits);
			Call(web.Extra_Credits);
			Assert.Equal(("EXTRA CREDITS", "You have extra credits today.", 50), (web._CreditsTitle, web._CreditsMessage, web._ExtraCredits));
			Call(web.DailyPass);
			Assert.Equal(1, web._DailypassFlag);
			// Both are cleared first, so the check below can only pass if OfferWallNew fills them
			// again.
			web.smartLink = web._teaser = null;
			Call(web.OfferWallNew);
			Assert.Equal(("https://offers.example/smart?app=4", "Install apps and earn up to 2000 coins"), (web.smartLink, web._teaser));

			Call(cb => web.PayTm_Recharge("5550100000", "10", cb));
			Assert.Equal(("200", true, "Your transfer request is received."), (web._PayTmRequestStatus, web.IsPayTmDataRecieved, web._PayTmMsg));
			Call(cb => web.PayPal_Recharge("riya@example.com", "5", cb));
			Call(web.Get_payTMHistory);
			Assert.True(web._bHistory);
			Assert.Equal(new[] { "PAYTM", "PAYPAL" }, web.payTMTransactionType);
			Assert.Equal(new[] { 10f, 5f }, web.payTMAmount);
			// The wallet starts at 50, as the refused-recharge test shows, and both transfers
			// above come out of it: 50 - 10 - 5 = 35.
			Assert.Equal(35, g.Player.Wallet);

			Call(web.myYesterdayStatus);
			Assert.Equal(("YESTERDAY", "You finished third yesterday and won Rs.300.", 300, 1, true),
				(web._YesterdayTitle, web._YesterdayMsg, web._YesterdaysWinningAmount, web._YesterdayStatus, web._YesterdayDataRecieved));
			Call(web.HourlyContest);
			Assert.Equal((200f, 1f, "The hourly contest is on.", "10:00 - 11:00", "Ends in 42 minutes", 350f, 4f, 2f),
				(web._fContestStatus, web._fContestFlag, web._strContestMessage, web.sSessionTime, web.sSessionEndsIn, web.sTotalPointsEarned,
				web._fGamesPlayedInThisSession, web._fGamesWonInThisSession));
			Assert.Equal(new[] { "Asha Rao", "Lucas Martin" }, web.PrevSessionPlayerName);
			Call(cb => web.Update_Feedback("riya@example.com", "Lovely rounds", cb));
			Assert.True(web._IsFeedbackRecieved);
			Assert.Equal(new[] { "riya@example.com: Lovely rounds" }, g.Player.Feedback);

			// The total from before the bonus is kept so that each award is checked as a
			// difference: coins + 40 after the bonus, then the spin award on top of that.
			float coins = web.playerCoins;
			Call(cb => web.BonusCollectedAPI("40", cb));
			Assert.Equal(coins + 40, web.playerCoins);
			// A spin award of zero would let the next check pass even if SpinCoinsCollectedAPI
			// added nothing.
			Assert.NotEqual(0, web._bonus_coins);
			Call(web.SpinCoinsCollectedAPI);
			Assert.Equal(coins + 40 + web._bonus_coins, web.playerCoins);
			Assert.Equal(web.playerCoins, g.Player.Coins);

			// The fields and the arguments carry the same country and code, so the saved values
			// checked below match whichever of them the call reads.
			web._country_id = 3;
			web._usedReferalCode = "LUCAS02";
			Call(cb => web.Update_Country(cb, 3, "LUCAS02"));
			Assert.Equal((200, "Your country is saved. Welcome aboard!", "Rs", 1400, 500),
				(web.statusCountry, web.succ_message, web.currency_text, web.total_prize, web.top_prize));
			Assert.Equal((3, "LUCAS02"), (g.Player.CountryId, g.Player.UsedInvite));
			Call(web.Disabled_Ads);
			Assert.True(web._disable_ads);
			Assert.True(g.Player.AdsDisabled);
			Call(web.Wallet_Check);
			Assert.Equal("GET /v1/method9", g.Server.Requests[^1]);
			// No exception may have been recorded at any point in the whole chain of calls.
			Assert.Empty(GameSession.Exceptions());
		}

		// A recharge above the wallet is refused: the status and message reach the client, and nothing is transferred.
		[Fact]
		public void RefusedRechargeReportsItsStatus()
		{
			using var g = new GameSession();
			g.PlayAsReturningPlayer();
			var web = WebViewInterface._Instance;
			// 500 is above the starting wallet of 50, so the answer is status 402, the received
			// flag stays false, and no transfer is recorded.
			Call(cb => web.PayTm_Recharge("5550100000", "500", cb));
			Assert.Equal(("402", false, "The amount is above your wallet balance."), (web._PayTmRequestStatus, web.IsPayTmDataRecieved, web._PayTmMsg));
			Assert.Equal(50, g.Player.Wallet);
			Assert.Empty(g.Player.Transfers);
		}
	}
}
