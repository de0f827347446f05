/*
 * Drives the built host through batches of commands and checks the screens it prints after each
 * batch. Each test opens a HostSession, which is a temporary folder with its own prefs file, and
 * often seeds prefs.json through RunTests.Returning or a direct file write. It then sends wait,
 * send, key, tilt, add and inspect commands. LiveHost.Send adds a closing screen command, so every
 * answer ends with the screen that ShownLast reads. Some expected numbers are computed by calling
 * Rule or PlayerStateMgr instead of being written out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// J6, J7, J8, J9, J11, J12, J18: the boards and the rest of the round, through the host.
public class BoardTests
{
	/// <summary>
	/// The distance label is parsed after its trailing "m" is trimmed; if the last screen has no
	/// distance label, Shown gives null and the call throws instead of returning a number.
	/// </summary>
	static int Meters(string output) { return HostSession.Meters(HostSession.Screens(output).Last()); }

	/// <summary>
	/// The score label carries thousands separators, so commas are removed before int.Parse; for
	/// example "2,580" becomes 2580.
	/// </summary>
	static int Score(string output) { return int.Parse(HostSession.ShownLast(output, "Ifo1/UILabel-score").Replace(",", "")); }

	[Fact]
	public void J6_ObjectivesShowPopUpAreSavedAndRaiseTheMultiplier()
	{
		// No prefs JSON is passed here, so LiveHost writes no prefs file into the new temporary
		// folder before the host starts.
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session))
		{
			// The two tilts use the same steering values that Autopilot sends. The waits total 32
			// s, and the separate four-second batch after them is the one expected to show the
			// completion pop-up for the 300 m objective.
			host.Send("wait 6", "send GameUICtl MainTravel", "wait 9", "tilt -0.6", "wait 5", "tilt 0.6", "wait 12");
			string met = host.Send("wait 4");
			Assert.Equal("Run 300m in one round", HostSession.ShownLast(met, "TaskCompShow/ItemCWhenGameStart0/UILabel-desc"));
			// Objective completion must also leave the taskFinish clip on GameSoundMgr's
			// AudioSource.
			Assert.Contains("AudioSource | clip = taskFinish", host.Send("inspect GameSoundMgr"));
			string pause = host.Send("send GameUICtl GamePause", "wait 1");
			Assert.Equal("achivs_symbol_comp", HostSession.ShownLast(pause, "ItemP1/UISprite-symbol"));
			Assert.Equal("(0/50)", HostSession.ShownLast(pause, "ItemP2/UILabel-taskProcs"));
			// The pause batch's raw output must contain the saved JSON, with objective "1"
			// completed and "4" listed as new.
			Assert.Contains("\"objectiveIdList\":[\"1\"],\"newObjectiveIdList\":[\"4\"]", pause);

			// Restarting from pause starts a new round; six seconds in, slot S3 carries the new
			// objective's icon and slot S1 carries none.
			string next = host.Send("send GameUICtl GamePauseRestart", "wait 6");
			Assert.Equal("Collect 2 magnets in a row", HostSession.ShownLast(next, "ItemS3/UILabel-desc"));
			Assert.Equal("achivs_new", HostSession.ShownLast(next, "ItemS3/UISprite-iconnew"));
			Assert.Null(HostSession.ShownLast(next, "ItemS1/UISprite-iconnew"));
			int meters = Meters(next);
			// The score is expected to be distance alone: multiplier 2 times meters times the
			// distance rate, truncated by the int cast. For example, 50 m at a rate of 1 gives
			// 100.
			Assert.Equal((int)(2 * meters * Rule.GetDistRate(meters)), Score(next));
		}
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, RunTests.Returning("\"1\",\"2\",\"3\",\"4\",\"5\",\"6\"", goods: "\"1\":1")))
		{
			// Prefs hold objectives 1 to 6 and one unit of good "1". Using that good 5.5 s into
			// the round counts as a power-up, so the score-without-power-ups objective in slot P1
			// must read Failed.
			host.Send("wait 6", "send GameUICtl MainTravel", "wait 5.5", "send GameTool1 OnGoodsIngameClick", "wait 1");
			string pause = host.Send("send GameUICtl GamePause", "wait 1");
			Assert.Equal("Score 5000 points without power-ups", HostSession.ShownLast(pause, "ItemP1/UILabel-desc"));
			Assert.Equal("Failed", HostSession.ShownLast(pause, "ItemP1/UILabel-taskProcs"));
			host.Send("send GameUICtl GameResume", "wait 2");
			// UntilOver waits one second at a time, for at most 120 steps, until the over board's
			// score label appears.
			string over = host.UntilOver();
			Assert.Equal("achivs_cup_comp", HostSession.ShownLast(over, "AchivsShow/Button-Achivs-cup"));
			Assert.Equal("achivscomp_1", HostSession.ShownLast(over, "GainAchivs/UILabel"));
			// The first over screen shows multiplier 7 and the screen four seconds later shows 8.
			Assert.Equal("7", HostSession.ShownLast(over, "UILabel-multi"));
			Assert.Equal("8", HostSession.ShownLast(host.Send("wait 4"), "UILabel-multi"));
		}
	}

	[Fact]
	public void J7_PauseStopsTheGameAndResumeGoesOn()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, RunTests.Returning()))
		{
			// The pause comes 1.2 s after Travel, during the start countdown, which is why the
			// result is named inCount.
			host.Send("wait 6", "send GameUICtl MainTravel", "wait 1.2");
			string inCount = host.Send("send GameUICtl GamePause", "wait 2");
			Assert.Equal("Paused", HostSession.ShownLast(inCount, "Panel - Pause/UILabel-title"));
			// Resume is sent twice in one batch, yet the countdown still starts at 3 and then
			// steps down once per second.
			Assert.Equal("timecount_3", HostSession.ShownLast(host.Send("send GameUICtl GameResume", "send GameUICtl GameResume", "wait 0.2"), "UISprite-count"));
			Assert.Equal("timecount_2", HostSession.ShownLast(host.Send("wait 1"), "UISprite-count"));
			Assert.Equal("timecount_1", HostSession.ShownLast(host.Send("wait 1"), "UISprite-count"));
			// Two seconds after the countdown ends, the round must have covered between 5 and 40
			// m.
			Assert.InRange(Meters(host.Send("wait 2")), 5, 40);

			// Each pair is one way to stop the game and one way to start it again. For every pair,
			// distance must stay unchanged for 2 s while stopped and then advance 5 to 30 m in the
			// 2 s after resuming.
			foreach (string[] pauseResume in new[]
			{
				new[] { "send GameUICtl GamePause", "send GameUICtl GameResume" },
				new[] { "key Escape", "key Escape" },
				new[] { "send ComScriptTarget onWindowFocusChanged false", "send GameUICtl GameResume" },
				new[] { "send ComScriptTarget OnApplicationPause", "send GameUICtl GameResume" },
				new[] { "key C", "key C" },
			})
			{
				string paused = host.Send(pauseResume[0], "wait 1");
				int at = Meters(paused);
				// Of these ways to stop, only the C key stops the game without showing the pause
				// panel, so its title label must be absent.
				Assert.Equal(pauseResume[0] == "key C" ? null : "Paused", HostSession.ShownLast(paused, "Panel - Pause/UILabel-title"));
				Assert.Equal(at, Meters(host.Send("wait 2")));
				string goesOn = host.Send(pauseResume[1], "wait 2");
				Assert.InRange(Meters(goesOn), at + 5, at + 30);
				Assert.Null(HostSession.ShownLast(goesOn, "Panel - Pause/UILabel-title"));
			}

			// Restarting from the pause board puts distance back to 0 m.
			string restarted = host.Send("send GameUICtl GamePause", "wait 1", "send GameUICtl GamePauseRestart", "wait 2");
			Assert.Equal(0, Meters(restarted));
			string menu = host.Send("send GameUICtl GamePause", "wait 1", "send GameUICtl GotoMainMenu", "wait 1");
			Assert.Equal("Travel", HostSession.ShownLast(menu, "MainStartBtn/zi"));
			Assert.Null(HostSession.ShownLast(menu, "Panel - Pause/UILabel-title"));
			// A pause 0.2 s into a round followed by resume must, 3.2 s later, still show
			// countdown 1 with 0 m covered.
			string early = host.Send("send GameUICtl MainTravel", "wait 0.2", "send GameUICtl GamePause", "wait 1", "send GameUICtl GameResume", "wait 3.2");
			Assert.Equal("timecount_1", HostSession.ShownLast(early, "UISprite-count"));
			Assert.Equal(0, Meters(early));
		}
	}

	[Fact]
	public void J8_OverBoardButtonsGoWhereTheySay()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, RunTests.Returning()))
		{
			host.Send("wait 6", "send GameUICtl MainTravel");
			string over = host.UntilOver();
			// Opening the store must hide the over board; closing the store must bring the board
			// back with the same score it showed before.
			string store = host.Send("send UIStoreCtl PanelStoreShow", "wait 1");
			Assert.NotNull(HostSession.ShownLast(store, "Store/UILabel-coin"));
			Assert.Null(HostSession.ShownLast(store, "OverBoard/board/UILabel-score"));
			Assert.Equal(HostSession.ShownLast(over, "OverBoard/board/UILabel-score"), HostSession.ShownLast(host.Send("send UIStoreCtl PanelStoreEndShow", "wait 1"), "OverBoard/board/UILabel-score"));
			// The rank board also hides the over board; after it closes, only the presence of the
			// score label is checked.
			string rank = host.Send("send UIRankCtl PanelRankShow", "wait 1");
			Assert.NotNull(HostSession.ShownLast(rank, "Rank/UILabel-highscore"));
			Assert.Null(HostSession.ShownLast(rank, "OverBoard/board/UILabel-score"));
			Assert.NotNull(HostSession.ShownLast(host.Send("send UIRankCtl PanelRankEndShow", "wait 1"), "OverBoard/board/UILabel-score"));

			// Restart from the over board gives a fresh round at 0 m with the board gone. A second
			// UntilOver then reaches the board again, so GotoMainMenu can be checked from there.
			string again = host.Send("send GameUICtl GameOverRestart", "wait 2");
			Assert.Equal(0, Meters(again));
			Assert.Null(HostSession.ShownLast(again, "OverBoard/board/UILabel-score"));
			host.UntilOver();
			string cover = host.Send("send GameUICtl GotoMainMenu", "wait 1");
			Assert.Equal("Travel", HostSession.ShownLast(cover, "MainStartBtn/zi"));
			Assert.Null(HostSession.ShownLast(cover, "OverBoard/board/UILabel-score"));
		}
	}

	[Fact]
	public void J9_StoreListsBuysSavesAndSendsToTheShop()
	{
		using (HostSession session = new HostSession())
		{
			// The prefs file is written directly because session.Run starts a separate host for
			// each call. Each Run sends all its commands at once, and Screens returns the printed
			// blocks in order as s[0], s[1] and s[2].
			File.WriteAllText(Path.Combine(session.Dir, "prefs.json"), RunTests.Returning(coins: 3000));
			string output = session.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "screen",
				"send ItemA1 OnUpgradeClick", "send ItemB1 OnGoodsClick", "screen", "send ItemA5 OnUpgradeClick", "wait 1", "screen");
			List<string[]> s = HostSession.Screens(output);
			Assert.Equal("Mega coin worth " + Rule.GetUpgradeEffect("1", 1) + " crystals", HostSession.Shown(s[0], "ItemA1/UILabel-desc"));
			Assert.Equal(Rule.GetUpgradeCoin("4", 1).ToString(), HostSession.Shown(s[0], "ItemA4/UILabel-price"));
			Assert.Equal("Crystals worth x2 after 2000m", HostSession.Shown(s[0], "ItemA5/UILabel-desc"));
			Assert.Equal("20", HostSession.Shown(s[0], "ItemA1/UILabel-totalLevel"));
			Assert.Equal("Boost 1000m at the start", HostSession.Shown(s[0], "ItemB1/UILabel-desc"));
			// Buying one A1 upgrade and one B1 good together takes the coins from 3000 down to
			// 1500.
			Assert.Equal("1500", HostSession.Shown(s[1], "Store/UILabel-coin"));
			Assert.Equal("1", HostSession.Shown(s[1], "ItemA1/UILabel-curLevel"));
			Assert.Equal(Rule.GetUpgradeCoin("1", 2).ToString(), HostSession.Shown(s[1], "ItemA1/UILabel-price"));
			Assert.Equal("1", HostSession.Shown(s[1], "ItemB1/UILabel-count"));
			// After ItemA5 is clicked, the third screen shows the coin shop's price and no store
			// coin label.
			Assert.Equal("$0.99", HostSession.Shown(s[2], "ItemD1/UILabel-price"));
			Assert.Null(HostSession.Shown(s[2], "Store/UILabel-coin"));

			// This second Run reads the same prefs file, so its first screen must still show 1500
			// coins and level 1. After a coin purchase and four A5 upgrades, A5 reads Max Level
			// and shows no price.
			s = HostSession.Screens(session.Run("wait 6", "send GameUICtl MainPowerup", "wait 1", "screen", "send GameMgr BuyCoin xrunner5",
				"send ItemA5 OnUpgradeClick", "send ItemA5 OnUpgradeClick", "send ItemA5 OnUpgradeClick", "send ItemA5 OnUpgradeClick", "screen"));
			Assert.Equal("1500", HostSession.Shown(s[0], "Store/UILabel-coin"));
			Assert.Equal("1", HostSession.Shown(s[0], "ItemA1/UILabel-curLevel"));
			Assert.Equal("Max Level", HostSession.Shown(s[1], "ItemA5/UILabel-upgrade"));
			Assert.Null(HostSession.Shown(s[1], "ItemA5/UILabel-price"));
		}
	}

	[Fact]
	public void J11_AnOwnedGoodBoostsTheRoundAndIsUsedUp()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session, RunTests.Returning(goods: "\"1\":1")))
		{
			string start = host.Send("wait 6", "send GameUICtl MainTravel", "wait 5.5");
			// One owned unit of good "1" puts its icon in GameTool1 and leaves GameTool2 empty.
			Assert.Equal("gameshop_Gicon_0", HostSession.ShownLast(start, "GameTools/GameTool1"));
			Assert.Null(HostSession.ShownLast(start, "GameTools/GameTool2"));
			string boosted = host.Send("send GameTool1 OnGoodsIngameClick", "wait 1", "inspect girl", "inspect girl/wing_L");
			Assert.Null(HostSession.ShownLast(boosted, "GameTools/GameTool1"));
			// The girl's vertical speed must equal 12 plus PlayerStateMgr.BOOST_SPEED while
			// boosted. The wing_L inspect must be followed directly by a Transform line, so the
			// wing object must exist.
			Assert.Contains("| verMoveSpeed = " + (12 + PlayerStateMgr.BOOST_SPEED) + " |", boosted);
			Assert.Contains("inspect girl/wing_L\n  Transform", boosted);
			Assert.True(Meters(boosted) - Meters(start) > 40);
			// Back in the store after the round, the good's count must read 0, so the boost used
			// up the only unit.
			string store = host.Send("send GameUICtl GamePause", "wait 1", "send GameUICtl GotoMainMenu", "wait 1", "send GameUICtl MainPowerup", "wait 1");
			Assert.Equal("0", HostSession.ShownLast(store, "ItemB1/UILabel-count"));
		}
	}

	[Fact]
	public void J12_RankBoardShowsTheRecordsAndEveryObjective()
	{
		using (HostSession session = new HostSession())
		{
			// Seeding objectives 1 and 3 plus three records lets the rank screen's labels and cup
			// icons be checked against known values.
			File.WriteAllText(Path.Combine(session.Dir, "prefs.json"), RunTests.Returning("\"1\",\"3\"", highScore: 12345, longestRun: 678, mostCoins: 90));
			List<string[]> s = HostSession.Screens(session.Run("wait 6", "send GameUICtl MainStats", "wait 1", "screen", "send ItemC05 compAchivs", "screen",
				"send UIRankCtl PanelRankEndShow", "wait 1", "screen"));
			Assert.Equal("12,345", HostSession.Shown(s[0], "Rank/UILabel-highscore"));
			Assert.Equal("678", HostSession.Shown(s[0], "Rank/UILabel-longestrun"));
			Assert.Equal("90", HostSession.Shown(s[0], "Rank/UILabel-mostcoins"));
			Assert.Equal("x 3", HostSession.Shown(s[0], "Rank/UILabel-multiple"));
			Assert.Equal("achivs_cup_comp", HostSession.Shown(s[0], "ItemC04/UISprite-icon"));
			Assert.Equal("achivs_cup_uncomp", HostSession.Shown(s[0], "ItemC05/UISprite-icon"));
			Assert.Equal("achivs_cup_comp", HostSession.Shown(s[0], "ItemC06/UISprite-icon"));
			Assert.Equal("Use 2 boosts in one round", HostSession.Shown(s[0], "ItemC14/UILabel-desc"));
			// Sending compAchivs to ItemC05 still leaves its cup uncompleted.
			Assert.Equal("achivs_cup_uncomp", HostSession.Shown(s[1], "ItemC05/UISprite-icon"));
			Assert.Equal("Travel", HostSession.Shown(s[2], "MainStartBtn/zi"));
		}
	}

	[Fact]
	public void J18_OtherBehavioursRunAndDoWhatTheirCodeSays()
	{
		using (HostSession session = new HostSession())
		using (LiveHost host = new LiveHost(session))
		{
			// Each add command attaches a behaviour. The text checks below look for lines that
			// these behaviours print when they start.
			string added = host.Send("wait 6", "add FpsDisplay", "add PNGAnimationScript", "add FauxGravityBody", "add AnimationPreview", "add ITweenTest",
				"add TextureTest", "add TestAnimation", "add TestClass", "add TestDynamicObject", "add TestSameClass", "add TestKeyBoardAndPhone",
				"add WingUVEffect", "add ShowRotateRound", "add Test", "add TestClick", "add TestInitVariable", "add TestPlayerData", "wait 1");
			Assert.Contains("texture2d info:ARGB32", added);
			Assert.Contains("TestClassInner say hi ..", added);
			Assert.Contains("TestSameClass start ... ", added);
			Assert.Contains("create object", added);
			string pressed = host.Send("send MainStartBtn ShowBtnAnim");
			Assert.Equal("main_btn_light", HostSession.ShownLast(pressed, "MainBtnLights/MainStartBtn-anim"));
			Assert.Null(HostSession.ShownLast(pressed, "MainStartBtn/zi"));
			string later = host.Send("wait 3", "inspect FauxGravityBody", "inspect PNGAnimationScript", "inspect WingUVEffect", "inspect ShowRotateRound",
				"inspect dy object", "inspect baopo/baozha(Clone)");
			Assert.Contains("Default-Diffuse (Instance)", later);
			Dictionary<string, float[]> pos = Autopilot.Positions(later);
			// After three seconds the body's y position must be below 10.
			Assert.True(pos["FauxGravityBody"][1] < 10, "pulled toward the centre");
			Assert.Contains("mainTextureOffset = (1.0, -1.0)", later);
			// These patterns accept either of two texture offsets, since the effects animate in
			// steps and the exact frame depends on timing.
			Assert.Matches(@"inspect WingUVEffect\n(.*\n)*.*mainTextureOffset = \(0\.0, 0\.[37]\)", later);
			Assert.Matches(@"inspect baopo/baozha\(Clone\)\n(.*\n)*.*mainTextureOffset = \(1\.[05], -?[01]\.[05]\)", later);
			Assert.NotEqual("(0.0, 0.0, 0.0)", System.Text.RegularExpressions.Regex.Match(later, @"inspect ShowRotateRound\n.*rotation = (\([^)]*\))").Groups[1].Value);
			Assert.Contains("inspect dy object", later);

			string round = host.Send("send MainStartBtn EndShowBtnAnim", "send GameUICtl MainTravel", "wait 6", "inspect Sky", "inspect girl");
			pos = Autopilot.Positions(round);
			// Sky's z must equal the girl's z plus 20 times her y over 150, with both sides
			// rounded to whole units. For example, a girl at y 150 and z 10 gives a sky z of 30.
			Assert.Equal(pos["girl"][2] + 20 * pos["girl"][1] / 150, pos["Sky"][2], 0);
			string shadow = host.Send("send GameUICtl GamePause", "wait 1", "send Button-Resume ShowShadow");
			Assert.Equal("btn_shadow", HostSession.ShownLast(shadow, "Button-Resume/btn-shadow"));
			Assert.Null(HostSession.ShownLast(host.Send("send Button-Resume EndShowShadow"), "Button-Resume/btn-shadow"));
			// Every output collected in this session must be free of the word Exception.
			Assert.DoesNotContain("Exception", added + later + round + shadow);
		}
	}
}
