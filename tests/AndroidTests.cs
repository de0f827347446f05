using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// J10, J13, J14, J17: what crosses to the Android side and the game server, through the host.
public class AndroidTests
{
	const string Sdcard = "/sdcard/lorratia/xrunner/";

	/// <summary>
	/// FF D8 is the JPEG start-of-image marker, and the size floor rejects an empty or truncated
	/// file.
	/// </summary>
	static bool IsJpeg(string file) { byte[] b = File.ReadAllBytes(file); return b.Length > 100 && b[0] == 0xFF && b[1] == 0xD8; }

	// A leaderboard as Facebook's side sends it: 30 friends unless told, this player fifth.
	static string Leaderboard(int friends = 30)
	{
		// Row i gets id 100+i and score 5000 - 100i, except row 4, which gets id me42. So the
		// player has 4600, and the 30th row (i = 29) has 2100.
		IEnumerable<string> rows = Enumerable.Range(0, friends).Select(i =>
			"{\"user\":{\"id\":\"" + (i == 4 ? "me42" : (100 + i).ToString()) + "\",\"name\":\"Friend " + i + "\"},\"score\":" + (5000 - i * 100) + "}");
		// The host's Run splits a line into at most four parts, so the whole JSON, including the
		// spaces in names, plus the trailing #me42 reaches UpdateScoreList as one argument.
		return "send UIFbCtl UpdateScoreList {\"data\":[" + string.Join(",", rows) + "]}#me42";
	}

	[Fact]
	public void J10_ShopBuysGoToBillingAndItsSuccessAddsThePack()
	{
		using (HostSession session = new HostSession())
		{
			string output = session.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "send UIShopCtl PanelShopShow", "wait 1", "screen",
				"send ItemD1 OnBuyCoinClick", "wait 1", "send UIShopCtl PanelShopEndShow", "wait 1", "screen",
				"send GameMgr BuyCoin xrunner2", "send UIShopCtl PanelShopShow", "wait 1", "send UIShopCtl PanelShopEndShow", "wait 1", "screen");
			List<string[]> s = HostSession.Screens(output);
			Assert.Equal("$0.99", HostSession.Shown(s[0], "ItemD1/UILabel-price"));
			Assert.Equal("180000", HostSession.Shown(s[0], "ItemD5/UILabel-desc-coinnum"));
			Assert.Null(HostSession.Shown(s[0], "ItemD1/UILabel-desc-discount"));
			Assert.Contains("activity: buyItem(0, 0)", output);
			Assert.Equal("0", HostSession.Shown(s[1], "Store/UILabel-coin"));
			// The product id sets the amount: from zero, xrunner2 brings the shown coins to 12000.
			Assert.Equal("12000", HostSession.Shown(s[2], "Store/UILabel-coin"));
			// A second Run starts over with wait 6 and must still show 12000, so the purchase has
			// to outlive the first run.
			string next = session.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "screen");
			Assert.Equal("12000", HostSession.ShownLast(next, "Store/UILabel-coin"));
		}
	}

	[Fact]
	public void J13_ShareShowsTheLeaderboardAndFailuresReturnToTheirBoard()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, RunTests.Returning()))
		{
			string loading = host.Send("wait 6", "send GameUICtl MainStats", "wait 1", "send Button-ViewFb OnViewScoreClick", "send UIFbCtl SubmitStartLoading");
			// The share call carries the screenshot path, then a 0 after the ###### separator, and
			// the file at that path must be a real JPEG.
			Assert.Contains("activity: shareScore(" + Sdcard + "xrunner.jpg######0)", loading);
			Assert.True(IsJpeg(Sdcard + "xrunner.jpg"));
			Assert.Equal("Loading...", HostSession.ShownLast(loading, "Submit/loading/UILabel-desc"));
			string board = host.Send(Leaderboard(), "wait 1");
			// With 30 rows, items go up to ItemFB000000025 (Friend 24) and 26 is absent, so Show
			// more is offered. AddFbItems then fills up to row 30, score 2100.
			Assert.Equal("Friend 24", HostSession.ShownLast(board, "ItemFB000000025/UILabel-name"));
			Assert.Null(HostSession.ShownLast(board, "ItemFB000000026/UILabel-name"));
			// The player's own row, row 4, shows as ME, ranked "5." with 4600.
			Assert.Equal("ME", HostSession.ShownLast(board, "MEItem/UILabel-name"));
			Assert.Equal("5.", HostSession.ShownLast(board, "MEItem/UILabel-index"));
			Assert.Equal("4600", HostSession.ShownLast(board, "MEItem/UILabel-score"));
			Assert.Equal("Show more", HostSession.ShownLast(board, "Facebook/ShowMore"));
			string more = host.Send("send UIFbCtl AddFbItems", "send UIFbCtl InviteFriends");
			Assert.Equal("2100", HostSession.ShownLast(more, "ItemFB000000030/UILabel-score"));
			Assert.Null(HostSession.ShownLast(more, "Facebook/ShowMore"));
			Assert.Contains("activity: inviteFriends()", more);
			// Escape from the board goes back to the rank panel the share was started from.
			Assert.NotNull(HostSession.ShownLast(host.Send("key Escape", "wait 1"), "Rank/UILabel-highscore"));

			// A failed share shows its message, and one more second of game time returns to the
			// rank board.
			string failed = host.Send("send Button-ViewFb OnViewScoreClick", "send UIFbCtl SubmitStartLoading", "send UIFbCtl SubmitFail");
			Assert.Equal("Share failed", HostSession.ShownLast(failed, "Submit/sharefail/UILabel-desc"));
			string back = host.Send("wait 1");
			Assert.Null(HostSession.ShownLast(back, "Submit/sharefail/UILabel-desc"));
			Assert.NotNull(HostSession.ShownLast(back, "Rank/UILabel-highscore"));
			// A second Escape leaves the rank panel for the cover, where the Travel button shows.
			Assert.Equal("Travel", HostSession.ShownLast(host.Send("key Escape", "wait 1"), "MainStartBtn/zi"));

			// After MainTravel and UntilOver, the over board is expected. From there,
			// EndShowLoading's argument becomes the failure text, Escape cancels loading, and a
			// leaderboard hides the board until PanelFacobookEndShow.
			host.Send("send GameUICtl MainTravel");
			host.UntilOver();
			string message = host.Send("send Button-Share OnSubmitClick", "send UIFbCtl SubmitStartLoading", "send UIFbCtl EndShowLoading Could not connect");
			Assert.Equal("Could not connect", HostSession.ShownLast(message, "Submit/sharefail/UILabel-desc"));
			Assert.NotNull(HostSession.ShownLast(host.Send("wait 1"), "OverBoard/board/UILabel-score"));
			string cancelled = host.Send("send Button-Share OnSubmitClick", "send UIFbCtl SubmitStartLoading", "key Escape", "wait 1");
			Assert.Null(HostSession.ShownLast(cancelled, "Submit/loading/UILabel-desc"));
			Assert.NotNull(HostSession.ShownLast(cancelled, "OverBoard/board/UILabel-score"));
			string fromOver = host.Send("send Button-Share OnSubmitClick", "send UIFbCtl SubmitStartLoading", Leaderboard(), "wait 1");
			Assert.Equal("ME", HostSession.ShownLast(fromOver, "MEItem/UILabel-name"));
			Assert.Null(HostSession.ShownLast(fromOver, "OverBoard/board/UILabel-score"));
			Assert.NotNull(HostSession.ShownLast(host.Send("send UIFbCtl PanelFacobookEndShow", "wait 1"), "OverBoard/board/UILabel-score"));
			// With exactly 25 friends every row fits, so Show more is not offered.
			string full = host.Send("send Button-Share OnSubmitClick", "send UIFbCtl SubmitStartLoading", Leaderboard(25), "wait 1");
			Assert.Equal("Friend 24", HostSession.ShownLast(full, "ItemFB000000025/UILabel-name"));
			Assert.Null(HostSession.ShownLast(full, "Facebook/ShowMore"));
		}
	}

	[Fact]
	public void J14_DiscountSaleFromTheServerShowsOnTheCoverAndInTheShop()
	{
		using (HostSession session = new HostSession())
		{
			GameServer server;
			// With --rate 20 the server's sale shows as 20% in the shop's rate label and on
			// ItemD3.
			using (server = new GameServer(session, "--rate", "20"))
			{
				// The first run fetches the notice picture over the network and stores it as
				// discount.jpg on the sdcard path. Inspect must find DiscountPic's material
				// textured, and closeDiscount must leave the cover with Travel.
				string output = session.Run("wait 6", "screen", "inspect DiscountCamera/DiscountPic", "send GameUICtl closeDiscount", "screen");
				Assert.Contains("\"rate\":20", output);
				Assert.Contains("read discount pic form net:http://game-server.example/game/notice.jpg", output);
				Assert.True(IsJpeg(Sdcard + "discount.jpg"));
				List<string[]> s = HostSession.Screens(output);
				Assert.Equal("Sale!", HostSession.Shown(s[0], "DiscountUI/UILabel-discount"));
				Assert.DoesNotContain("mainTexture = None", output);
				Assert.Null(HostSession.Shown(s[1], "DiscountUI/UILabel-discount"));
				Assert.Equal("Travel", HostSession.Shown(s[1], "MainStartBtn/zi"));

				// The second run, with the server still up, loads the stored picture ('read old
				// discount pic !') instead of reporting an error. Buying xrunner1 must send
				// buyItem(0, 1) and log 6000 coins added.
				string shop = session.Run("wait 6", "inspect DiscountCamera/DiscountPic", "send UIShopCtl PanelShopShow", "send GameUICtl goShopCloseDiscount", "wait 1", "screen",
					"send ItemD1 OnBuyCoinClick", "send GameMgr BuyCoin xrunner1");
				Assert.Contains("read old discount pic !", shop);
				Assert.DoesNotContain("get discount pic error", shop);
				Assert.DoesNotContain("mainTexture = None", shop);
				Assert.Equal("20%", HostSession.ShownLast(shop, "discount/UILabel-rate"));
				Assert.Equal("20%", HostSession.ShownLast(shop, "ItemD3/UILabel-desc-discount"));
				Assert.Null(HostSession.ShownLast(shop, "DiscountUI/UILabel-discount"));
				Assert.Contains("activity: buyItem(0, 1)", shop);
				Assert.Contains("buy coin:xrunner1,add coin:6000", shop);
			}
			Assert.Contains("function=discountSell&deviceid=standin-device-0001", server.Output);
			// A refusing server answers errorCode 1 with the tip 'no sale now'. The game logs that
			// tip, shows no rate label and keeps ItemD1 at $0.99.
			using (new GameServer(session, "--refuse"))
			{
				string refused = session.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "send UIShopCtl PanelShopShow", "wait 1", "screen");
				Assert.Contains("Error: request error:no sale now", refused);
				Assert.Null(HostSession.ShownLast(refused, "discount/UILabel-rate"));
				Assert.Equal("$0.99", HostSession.ShownLast(refused, "ItemD1/UILabel-price"));
			}
			// With no server at all the discount request fails, and the cover still comes up with
			// Travel.
			string absent = session.Run("wait 6", "screen");
			Assert.Contains("Error: get discount info error:", absent);
			Assert.Equal("Travel", HostSession.ShownLast(absent, "MainStartBtn/zi"));
		}
	}

	[Fact]
	public void J17_ActivityGetsAdsAndLifecycleAndTheBackKeyCloses()
	{
		using (HostSession session = new HostSession())
		{
			// Seeds the session's prefs.json with RunTests.Returning() before the host starts.
			File.WriteAllText(Path.Combine(session.Dir, "prefs.json"), RunTests.Returning());
			string output = session.Run("wait 6", "send GameUICtl MainMore", "send GameUICtl MainTravel", "wait 6",
				"send ComScriptTarget OnApplicationPause", "wait 1", "screen", "inspect GameSoundMgr",
				"send ComScriptTarget onWindowFocusChanged true", "inspect GameSoundMgr", "send GameUICtl GotoMainMenu", "wait 1",
				"send GameUICtl MainPowerup", "wait 1", "key Escape", "wait 1", "screen", "send GameUICtl MainStats", "wait 1", "key Escape", "wait 1", "screen",
				"key Escape", "wait 1", "screen");
			string[] lines = output.Split('\n');
			// Order is checked against the EndShowAd line: InitAd and ShowAd must appear before
			// it.
			int travel = System.Array.IndexOf(lines, "activity: EndShowAd()");
			Assert.True(System.Array.IndexOf(lines, "activity: InitAd()") < travel && System.Array.IndexOf(lines, "activity: ShowAd()") < travel);
			Assert.Contains("activity: ShowMore()", output);
			List<string[]> s = HostSession.Screens(output);
			Assert.Equal("Paused", HostSession.Shown(s[0], "Panel - Pause/UILabel-title"));
			// OnApplicationPause mutes the menu music and regaining focus restores 0.6. The
			// trailing newline stops "volume = 0" from also matching "volume = 0.6".
			Assert.Contains("AudioSource | clip = bgMusicMenu | loop = True | volume = 0\n", output);
			Assert.Contains("AudioSource | clip = bgMusicMenu | loop = True | volume = 0.6\n", output);
			// Escape from the shop and from stats each return to the cover; the first screen,
			// taken after pausing, shows Paused.
			Assert.Equal("Travel", HostSession.Shown(s[1], "MainStartBtn/zi"));
			Assert.Null(HostSession.Shown(s[1], "Store/UILabel-coin"));
			Assert.Null(HostSession.Shown(s[2], "Rank/UILabel-highscore"));
			// The script has four screen commands but only three screens appear. The third Escape,
			// on the cover, calls FinishApp, and the host stops before its last screen.
			Assert.Contains("activity: FinishApp()", output);
			Assert.Equal(3, s.Count);
		}
	}
}
