/*
 * Plays rounds through a HostSession and checks the text it prints. Tests use either separate
 * host.Run calls or one LiveHost whose Send calls carry a round forward. Screen dumps are read
 * with Screens, Shown and Meters. Inspect dumps are read with the local Field and Children helpers
 * or with Autopilot.Positions. Returning builds saved data for a player who is past the guide;
 * LiveHost takes it directly, and J5 writes it to prefs.json. Later checks in a session, such as
 * the stats and store screens in J5, rely on what earlier runs saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// J3, J4, J5, J15: rounds played from the host.
public class RunTests
{
	// A player who has done the guide; finished lists the objectives already met, goods the goods owned ("\"1\":2").
	public static string Returning(string finished = "", int coins = 0, string goods = "", int highScore = 0, int longestRun = 0, int mostCoins = 0)
	{
		// The player data is built as JSON text with newPlayer 0 and gameCount 3 fixed. For
		// example, finished "\"1\",\"2\"" gives objectiveIdList ["1","2"], and goods "\"1\":2"
		// fills goodsMap.
		string data = "{\"coinCount\":" + coins + ",\"gameCount\":3,\"highestScore\":" + highScore + ",\"longestRun\":" + longestRun + ",\"mostCoins\":" + mostCoins +
			",\"sound\":1,\"music\":1,\"newPlayer\":0,\"objectiveIdList\":[" + finished + "],\"newObjectiveIdList\":[],\"upgradeMap\":{},\"goodsMap\":{" + goods + "}}";
		// The data text is serialized again, so playerdata holds an escaped JSON string rather
		// than a nested object.
		return "{\"playerdata\":" + System.Text.Json.JsonSerializer.Serialize(data) + "}";
	}

	/// <summary>
	/// Takes the last "| name = number" match, so when the output holds several inspect dumps the
	/// latest value wins. Last throws if nothing matches. Parsing uses the invariant culture so
	/// "12.5" reads the same on any locale. The name goes into the pattern unescaped.
	/// </summary>
	static float Field(string output, string name)
	{
		return float.Parse(Regex.Matches(output, @"\| " + name + @" = ([-\d.]+)").Last().Groups[1].Value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Matches the "  Transform" line right after "inspect path" and reads its children count. If
	/// nothing matches, the group is empty and int.Parse throws.
	/// </summary>
	static int Children(string output, string path)
	{
		return int.Parse(Regex.Match(output, "inspect " + path + "\\n  Transform .*children = (\\d+)").Groups[1].Value);
	}

	[Fact]
	public void J15_GuideUnitsAndHintsComeFirstAndItsEndIsSaved()
	{
		// A fresh session with no saved data, so the first round runs the guide.
		using (HostSession host = new HostSession())
		{
			// A round with no input runs straight ahead, ends between 80 and 100 meters, and the
			// longest run appears in the saved data.
			string straight = host.Run("wait 6", "send GameUICtl MainTravel", "wait 14", "screen");
			Assert.InRange(HostSession.Meters(HostSession.Screens(straight)[0]), 80, 100);
			Assert.Contains("\"longestRun\":", straight);

			// Screens are taken 9, 14, 15.5, 20.5 and 25.5 seconds after MainTravel. This shows
			// the left hint until she tilts left, then the right hint, then the touch hint, and no
			// hint once she is past 245 meters.
			string output = host.Run("wait 6", "send GameUICtl MainTravel", "wait 9", "screen", "tilt -0.6", "wait 5", "screen",
				"tilt 0.6", "wait 1.5", "screen", "wait 5", "screen", "wait 5", "screen");
			List<string[]> s = HostSession.Screens(output);
			Assert.Equal("help_left", HostSession.Shown(s[0], "tilt/UISprite-leftdir"));
			Assert.Null(HostSession.Shown(s[1], "tilt/UISprite-leftdir"));
			Assert.Equal("help_right", HostSession.Shown(s[2], "tilt/UISprite-rightdir"));
			Assert.Equal("help_touch", HostSession.Shown(s[3], "Panel/touch"));
			Assert.Null(HostSession.Shown(s[3], "tilt/UISprite-rightdir"));
			Assert.True(HostSession.Meters(s[4]) > 245);
			Assert.Null(HostSession.Shown(s[4], "Panel/touch"));
			// Finishing the guide saves newPlayer 0.
			Assert.Contains("\"newPlayer\":0", output);
		}
	}

	[Fact]
	public void J3_ARoundCountsDownRunsSteersJumpsAndRenewsTheTrack()
	{
		// The checks below rely on each Send continuing the same round.
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, Returning()))
		{
			host.Send("wait 6", "send GameUICtl MainTravel");
			// Three one-second waits, each read for the countdown sprite, should show 3, then 2,
			// then 1.
			string[] countdown = Enumerable.Range(0, 3).Select(i => HostSession.Shown(HostSession.Screens(host.Send("wait 1"))[0], "UISprite-count")).ToArray();
			Assert.Equal(new[] { "timecount_3", "timecount_2", "timecount_1" }, countdown);
			// Kept for comparison with the later dump: speed, distance, the child counts and the
			// background texture just after the start.
			string start = host.Send("wait 2", "inspect girl", "inspect UnitCache", "inspect SphereTerrain", "inspect BackgroundCamera/BackgroundPlane");
			Assert.Equal(12f, Field(start, "verMoveSpeed"));
			Assert.InRange(HostSession.Meters(HostSession.Screens(start)[0]), 5, 20);

			string steered = host.Send("tilt 0.6", "wait 1", "inspect girl");
			// After tilting 0.6 for one second, her first coordinate should be 2.3 to two decimal
			// places.
			Assert.Equal(2.3f, Autopilot.Positions(steered)["girl"][0], 2);
			Autopilot pilot = new Autopilot(host);
			// Each Step refreshes pilot.Radius. It is read before the jump, 0.4 seconds into it
			// (above 151.5), and 1.2 seconds later (back within 149.8 to 150.3).
			pilot.Step(null, false);
			host.Send("send JumpBtn OnJumpClick", "wait 0.4");
			pilot.Step(null, false);
			Assert.True(pilot.Radius > 151.5);
			host.Send("wait 1.2");
			pilot.Step(null, false);
			Assert.InRange(pilot.Radius, 149.8f, 150.3f);

			// After 22 more seconds: speed is above 12, distance is over 300, and the background
			// has changed from sky01 to sky02.
			string later = host.Send("wait 22", "inspect girl", "inspect UnitCache", "inspect SphereTerrain", "inspect BackgroundCamera/BackgroundPlane");
			Assert.True(Field(later, "verMoveSpeed") > 12f);
			int meters = HostSession.Meters(HostSession.Screens(later)[0]);
			Assert.True(meters > 300);
			// At 360 meters, for example, SphereTerrain must hold fewer than 60 children.
			Assert.True(Children(later, "SphereTerrain") < meters / 6, "units behind are recycled");
			Assert.NotEqual(Children(start, "UnitCache"), Children(later, "UnitCache"));
			Assert.Contains("mainTexture = sky02", later);
			Assert.Contains("mainTexture = sky01", start);
		}
	}

	[Fact]
	public void J5_ABarrierOrAHoleEndsTheRoundAndTheRecordsAreSaved()
	{
		using (HostSession host = new HostSession())
		{
			// Written before Run, so this session starts as a returning player with no coins.
			System.IO.File.WriteAllText(System.IO.Path.Combine(host.Dir, "prefs.json"), Returning());
			// Without steering the round ends before 500 meters. The screen at 4 seconds shows no
			// over board, and the screen 60 seconds later shows it.
			string middle = host.Run("wait 6", "send GameUICtl MainTravel", "wait 4", "screen", "wait 60", "screen");
			List<string[]> s = HostSession.Screens(middle);
			Assert.Null(HostSession.Shown(s[0], "OverBoard/board/UILabel-score"));
			string[] over = s[1];
			// The over board must repeat the score, crystals and distance shown during play.
			Assert.Equal(HostSession.Shown(over, "Ifo1/UILabel-score"), HostSession.Shown(over, "OverBoard/board/UILabel-score"));
			Assert.Equal(HostSession.Shown(over, "Ifo2/UILabel-crystal"), HostSession.Shown(over, "OverBoard/board/UILabel-crystal"));
			Assert.Equal(HostSession.Shown(over, "Ifo1/UILabel-distance"), HostSession.Shown(over, "OverBoard/board/UILabel-distance"));
			Assert.True(HostSession.Meters(over) < 500);
			// A short round logs no interstitial call, while the long one below does.
			Assert.DoesNotContain("ShowInterstitial", middle);
			// Thousands separators are stripped, so "1,234" becomes 1234.
			int firstScore = int.Parse(HostSession.Shown(over, "Ifo1/UILabel-score").Replace(",", ""));
			int firstCoins = int.Parse(HostSession.Shown(over, "Ifo2/UILabel-crystal"));

			// Holding a right tilt for 80 seconds runs her along the edge past 500 meters until
			// she drops off it.
			string edge = host.Run("wait 6", "send GameUICtl MainTravel", "tilt 0.6", "wait 80", "inspect girl", "screen");
			string[] fell = HostSession.Screens(edge)[0];
			int far = HostSession.Meters(fell);
			Assert.True(far > 500);
			Assert.NotNull(HostSession.Shown(fell, "OverBoard/board/UILabel-score"));
			Assert.Contains("activity: ShowInterstitial()", edge);
			float[] girl = Autopilot.Positions(edge)["girl"];
			// Distance from the x axis, taken from her y and z.
			Assert.True(Math.Sqrt(girl[1] * girl[1] + girl[2] * girl[2]) < TerrainController.RADIUS - 0.5f, "she fell through the grid");
			int secondCoins = int.Parse(HostSession.Shown(fell, "OverBoard/board/UILabel-crystal"));

			// The stats screen must keep the longer second run, the larger coin count and a high
			// score above the first round's score.
			string[] rank = HostSession.Screens(host.Run("wait 6", "send GameUICtl MainStats", "wait 1", "screen"))[0];
			Assert.Equal(far.ToString(), HostSession.Shown(rank, "Rank/UILabel-longestrun"));
			Assert.Equal(Math.Max(firstCoins, secondCoins).ToString(), HostSession.Shown(rank, "Rank/UILabel-mostcoins"));
			Assert.True(int.Parse(HostSession.Shown(rank, "Rank/UILabel-highscore").Replace(",", "")) > firstScore);
			string[] store = HostSession.Screens(host.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "screen"))[0];
			// The store total is the sum of both rounds, because Returning() starts the player
			// with 0 coins.
			Assert.Equal((firstCoins + secondCoins).ToString(), HostSession.Shown(store, "Store/UILabel-coin"));
		}
	}

	// Pick-ups taken together, on tracks that bring them close: their triggers are fired as running into them would.
	[Fact]
	public void J4_ABigCoinUnderTheMagnetIsNotCountedAsWithoutIt()
	{
		// Objectives 1 to 7 are marked met, so the pause screen's first objective is the
		// magnet-free crystal one.
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, Returning("\"1\",\"2\",\"3\",\"4\",\"5\",\"6\",\"7\"")))
		{
			// Along the edge the second round has a magnet and a big coin ahead at once.
			host.Send("wait 6", "send GameUICtl MainTravel", "tilt 0.6", "wait 50", "send GameUICtl GameOverRestart", "wait 35.5");
			// Both triggers fire together, then the game is paused so the objective progress can
			// be read.
			string pause = host.Send("send magnet1/magnetKissContent DoTrigger", "send bigCoin1/bigCoinKissContent DoTrigger",
				"send GameUICtl GamePause", "wait 0.5");
			// The big coin's 20 shows, yet the magnet-free objective stays at 0 of 200.
			Assert.Equal("20", HostSession.ShownLast(pause, "EndScoreShow/num"));
			Assert.Equal("Collect 200 crystals without the magnet", HostSession.ShownLast(pause, "ItemP1/UILabel-desc"));
			Assert.Equal("(0/200)", HostSession.ShownLast(pause, "ItemP1/UILabel-taskProcs"));
		}
	}

	[Fact]
	public void J4_AGhostPotAsTheWingsFadeEndsThem()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, Returning(goods: "\"1\":1")))
		{
			// The boost ends with the wings' last seconds; a ghost pot lies ahead when they fade.
			string fading = host.Send("wait 6", "send GameUICtl MainTravel", "wait 5.5", "send GameTool1 OnGoodsIngameClick", "wait 17",
				"inspect girl/wing_L", "inspect GameSoundMgr");
			// With no Transform line under the wing inspect, the wings are gone while the
			// stateInvin clip still plays.
			Assert.DoesNotContain("inspect girl/wing_L\n  Transform", fading);
			Assert.Contains("clip = stateInvin |", fading);
			// Taking the ghost pot replaces stateInvin with stateInvis.
			string taken = host.Send("send invisPot1/invisPottKissContent DoTrigger", "inspect GameSoundMgr");
			Assert.Contains("clip = stateInvis |", taken);
			Assert.DoesNotContain("clip = stateInvin |", taken);
		}
	}

	[Fact]
	public void J4_PickUpsDoWhatTheyAreFor()
	{
		// Objectives 1 to 9 met: the round's objectives count barriers passed through and boosts.
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, Returning("\"1\",\"2\",\"3\",\"4\",\"5\",\"6\",\"7\",\"8\",\"9\"")))
		{
			host.Send("wait 6", "send GameUICtl MainTravel", "wait 4");
			Autopilot pilot = new Autopilot(host);
			// forced counts down the steps during which Step gets 0 and false instead of null and
			// true. Crystals holds the count seen at the previous step.
			int crystals = 0, forced = 0, kickScore = 0;
			bool coins = false, magnetPulled = false, bigCoinShown = false, bigCoinSettled = false, smashed = false, passedThrough = false;
			string ghost = null;
			// Stops after 4000 steps or once every flag the asserts need is set. bigCoinShown only
			// gates bigCoinSettled.
			for (int step = 0; step < 4000 && !(coins && magnetPulled && bigCoinSettled && smashed && kickScore > 0 && passedThrough); step++)
			{
				string output = pilot.Step(forced > 0 ? 0f : (float?)null, forced == 0, "inspect girl/girl01_face", "inspect girl/wing_L", "inspect girl/Bip01/Bip01 Pelvis/magnet");
				string[] screen = HostSession.Screens(output).Last();
				// When the over board appears, the round restarts and the crystal baseline resets
				// to match the new count.
				if (HostSession.Shown(screen, "OverBoard/board/UILabel-score") != null)
				{
					host.Send("wait 1", "send GameUICtl GameOverRestart", "wait 4");
					crystals = forced = 0;
					continue;
				}
				int now = int.Parse(HostSession.Shown(screen, "Ifo2/UILabel-crystal"));
				bool magnet = output.Contains("inspect girl/Bip01/Bip01 Pelvis/magnet\n  Transform");
				// A rise of less than 20 counts as small coins. For example, 10 to 13 counts, but
				// 10 to 31 does not.
				coins |= now > crystals && now < crystals + 20;
				// Coins arriving while the magnet object exists and she is more than 2.2 from the
				// center count as magnet pulls.
				magnetPulled |= magnet && now > crystals && Math.Abs(pilot.X) > 2.2f;
				bigCoinShown |= HostSession.Shown(screen, "EndScoreShow/num") == "20";
				// Settled once the 20 has shown and the count has risen by at least 20 in one
				// step.
				bigCoinSettled |= bigCoinShown && now >= crystals + 20;
				crystals = now;

				string kicks = HostSession.Shown(screen, "Ifo2/UILabel-kickbox");
				smashed |= kicks != null && int.Parse(kicks) > 0;
				// A missing label reads as 0.
				kickScore = Math.Max(kickScore, int.Parse(HostSession.Shown(screen, "KickScoreShow/num") ?? "0"));
				bool wings = output.Contains("inspect girl/wing_L\n  Transform");
				// The face texture reads None while she can pass through barriers.
				bool passable = output.Contains("material = girl01_face (Instance) | mainTexture = None");
				// Forcing starts for 15 steps when wings appear before any smash, or when she is
				// passable before a pass-through is confirmed. ghost marks only the passable case.
				if (forced == 0 && ((wings && !smashed) || (passable && !passedThrough)))
				{
					forced = 15;
					ghost = passable ? "through" : null;
				}
				else if (forced > 0 && --forced == 0 && ghost != null)
				{
					string[] pause = HostSession.Screens(host.Send("send GameUICtl GamePause", "wait 0.5"))[0];
					string progress = HostSession.Shown(pause, "ItemP1/UILabel-taskProcs");
					// Counts only if the first objective is the barrier one and its progress has
					// left (0/5).
					passedThrough = HostSession.Shown(pause, "ItemP1/UILabel-desc") == "Pass through 5 barriers in one round" && progress != "(0/5)";
					host.Send("send GameUICtl GameResume", "wait 1.5");
				}
			}
			Assert.True(coins, "small coins raise the crystal count");
			Assert.True(magnetPulled, "the magnet pulls coins in while she runs along the edge");
			Assert.True(bigCoinSettled, "the big coin's amount shows, then is added");
			Assert.True(smashed, "wings smash barriers");
			Assert.True(kickScore > 0, "the barrier score shows when the wings end");
			Assert.True(passedThrough, "the ghost pot takes her through barriers");
		}
	}
}
