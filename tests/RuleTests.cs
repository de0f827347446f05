/*
 * Checks the game's rules in-process, with the expected numbers written out: upgrade prices and
 * effects, score arithmetic, goods runs, objective checks, number formatting, angle maths, data
 * parsing, track units and analytics output. Tests that touch GameMgr.instance or PlayerPrefs
 * first set a new GameMgr or a new temporary prefs path. The analytics test swaps
 * EngineLoop.Output for a StringWriter and restores it in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

// The rules the jobs rest on that need no running level, called on the first commit's classes directly.
// They share the game's singletons, so they stay in one class (run one after another).
public class RuleTests
{
	/// <summary>
	/// Each row gives an upgrade id, a level and the expected price. The three rows for id "4" pin
	/// the price at levels 5, 10 and 11, and id "9" is expected to cost 0.
	/// </summary>
	[Theory]
	[InlineData("1", 5, 4500)]
	[InlineData("2", 6, 8400)]
	[InlineData("3", 16, 64000)]
	[InlineData("4", 5, 15000)]
	[InlineData("4", 10, 66000)]
	[InlineData("4", 11, 105600)]
	[InlineData("5", 4, 80000)]
	[InlineData("5", 5, 100000)]
	[InlineData("9", 1, 0)]
	public void UpgradePriceFollowsItsBand(string id, int level, int price)
	{
		Assert.Equal(price, Rule.GetUpgradeCoin(id, level));
	}

	[Fact]
	public void UpgradeEffectsAndCoinMultiplier()
	{
		Assert.Equal(20f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_MEGA_COIN, 0));
		Assert.Equal(50f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_MEGA_COIN, 2));
		Assert.Equal(12f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_MAGNET, 2));
		Assert.Equal(10f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_INVIS, 2));
		Assert.Equal(8f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_INVIN, 2));
		Assert.Equal(6000f, Rule.GetUpgradeEffect(DataConstant.UPGRADE_COIN_VALUE, 2));
		// The level-2 pair (4000, 3) matches the coin multiplier of 3 at 4000 m that the
		// coin-value test below expects for the same level.
		Assert.Equal(new Vector2(4000, 3), Rule.GetMultiCoinInfo(2));
	}

	[Fact]
	public void BarrierScoreIsCutWhenBoostedAndDistanceRaisesTheRate()
	{
		Assert.Equal(96, Rule.GetBarrierScore(4, 2, false));
		// With boost on, 96 drops to 19, which is 96 divided by 5 with the fraction dropped.
		Assert.Equal(19, Rule.GetBarrierScore(4, 2, true));
		Assert.Equal(2f, Rule.GetDistRate(4000));
	}

	[Fact]
	public void RoundScoreAddsDistanceCoinsAndSettledScores()
	{
		// SettleBarrierDestroyScore reads isBoostBeforeSettle from GameMgr.instance, so a new
		// GameMgr is put in place first.
		GameMgr.instance = new GameMgr();
		GameRoundInfo round = new GameRoundInfo { scoreMulti = 2, distance = 1000, coinNum = 10, periodCoinNum = 25, periodDestroyNum = 4 };
		// 2580 is 2500 plus 2 × 10 coins × 4, so period coins do not count until they are settled.
		Assert.Equal(2580, round.GetScore());
		round.SettleCoinScore();
		Assert.Equal(35, round.coinNum);
		Assert.Equal(0, round.periodCoinNum);
		GameMgr.instance.isBoostBeforeSettle = true;
		round.SettleBarrierDestroyScore();
		Assert.Equal(0, round.periodDestroyNum);
		// After settling, the coin term uses 35 coins and the boosted barrier score of 19 for 4
		// barriers at multiplier 2 is added: 2500 + 280 + 19 = 2799.
		Assert.Equal(2500 + 2 * 35 * 4 + 19, round.GetScore());
	}

	[Fact]
	public void GoodsSequencesCountOnlyTheLatestRun()
	{
		GameRoundInfo round = new GameRoundInfo();
		foreach (string id in new[] { "1", "1", "2", "2", "2" })
			round.AddGoods(id);
		// After ids 1, 1, 2, 2, 2, the invincibility run is 3 and the magnet run is 0. One
		// invisibility good then makes the invisibility run 1 and resets the invincibility run to
		// 0.
		Assert.Equal(3, round.maxInvinSeqNum);
		Assert.Equal(0, round.maxMagnetSeqNum);
		round.AddGoods(DataConstant.GOODS_INVIS);
		Assert.Equal(1, round.maxInvisSeqNum);
		Assert.Equal(0, round.maxInvinSeqNum);
	}

	static ObjectiveVO Objective(string id, int type, string param)
	{
		return new ObjectiveVO { id = id, type = type, param = param, desc = "{0}" };
	}

	[Fact]
	public void ObjectiveCheckFinishesTheFirstMetOne()
	{
		// At 600 m and 5 coins, only the 500 m objective is met. CheckObjective returns it and
		// marks it finished, and a second call returns null because the finished objective is not
		// returned again.
		GameRoundInfo round = new GameRoundInfo { distance = 600, coinNum = 5 };
		ObjectiveVO coins = Objective("a", DataConstant.OBJECTIVE_TYPE_COIN, "10");
		ObjectiveVO distance = Objective("b", DataConstant.OBJECTIVE_TYPE_DISTANCE, "500");
		round.objectiveList = new Array(coins, distance);
		Assert.Same(distance, ObjectiveUtil.CheckObjective(round));
		Assert.True(distance.isFinished);
		Assert.False(coins.isFinished);
		Assert.Null(ObjectiveUtil.CheckObjective(round));
	}

	[Fact]
	public void ScoreWithoutPowerUpFailsAfterAPickUp()
	{
		GameRoundInfo round = new GameRoundInfo { distance = 100, scoreMulti = 1 };
		ObjectiveVO pure = Objective("a", DataConstant.OBJECTIVE_TYPE_SCORE_WO_POWERUP, "50");
		ObjectiveVO smash = Objective("b", DataConstant.OBJECTIVE_TYPE_DESTROY_BARRIER, "3");
		round.objectiveList = new Array(pure, smash);
		// Without power-ups, curValue tracks the round's score. Once a magnet is counted it
		// becomes -1, the barrier objective reads 2 of 3, and neither objective is met.
		ObjectiveUtil.FillGroundInfo(round);
		Assert.Equal(round.GetScore(), (int)pure.curValue);
		round.magnetNum = 1;
		round.barrierDestroyNum = 2;
		ObjectiveUtil.FillGroundInfo(round);
		Assert.Equal(-1f, pure.curValue);
		Assert.Equal(2f, smash.curValue);
		Assert.Null(ObjectiveUtil.CheckObjective(round));
	}

	[Theory]
	[InlineData(0, "0")]
	[InlineData(999, "999")]
	[InlineData(1005, "1,005")]
	[InlineData(1050, "1,050")]
	[InlineData(1234567, "1,234,567")]
	public void ThousandFormatGroupsDigits(int num, string text)
	{
		// Digits are grouped in threes, and inner zeros are kept, so 1005 becomes "1,005".
		Assert.Equal(text, ThousandFormat.GetFormatNum(num));
	}

	[Fact]
	public void MathUtilAnglesAroundTheSphere()
	{
		// GetAngle returns radians in the range 0 to 2π, so (1, -1) gives 7π/4 instead of -π/4.
		// GetVectorFromAngle takes degrees, so 90 gives (0, 1).
		Assert.Equal(Mathf.PI / 2, MathUtil.GetAngle(new Vector2(0, 1)), 4);
		Assert.Equal(Mathf.PI * 7 / 4, MathUtil.GetAngle(new Vector2(1, -1)), 4);
		Assert.Equal(Mathf.PI * 5 / 4, MathUtil.GetAngle(new Vector2(-1, -1)), 4);
		Vector2 up = MathUtil.GetVectorFromAngle(90);
		Assert.Equal(0f, up.x, 4);
		Assert.Equal(1f, up.y, 4);
		Assert.Equal(2.288f, MathUtil.GetCosinAngle(150, 5.99f), 2);
		// With 150 and 6, the expected radius is √(150² − 3²), using half of the 6.
		Assert.Equal(Mathf.Sqrt(150 * 150 - 9), MathUtil.GetTangentCircleRadius(150, 6), 3);
	}

	[Fact]
	public void GameDataIsReadInOrderAndMergedWithPlayerData()
	{
		DataParser parser = new DataParser();
		parser.Parse();
		Assert.Equal(11, parser.objectiveList.length);
		int[] types = { 101, 102, 103, 201, 202, 203, 301, 302, 401, 402, 501 };
		for (int i = 0; i < types.Length; i++)
			Assert.Equal(types[i], ((ObjectiveVO)parser.objectiveList[i]).type);
		string[] upgrades = { DataConstant.UPGRADE_MEGA_COIN, DataConstant.UPGRADE_MAGNET, DataConstant.UPGRADE_INVIS, DataConstant.UPGRADE_INVIN, DataConstant.UPGRADE_COIN_VALUE };
		for (int i = 0; i < upgrades.Length; i++)
			Assert.Equal(upgrades[i], ((UpgradeVO)parser.upgradeList[i]).id);
		Assert.Equal("1000", parser.GetGoodsVO(DataConstant.GOODS_ONE_THOUSAND).param);
		Assert.Equal("xrunner1", ((PayVO)parser.payList[0]).id);
		// Parsing a second time must still leave 5 pay entries, so re-parsing does not add
		// duplicates.
		parser.Parse();
		Assert.Equal(5, parser.payList.length);

		PlayerData saved = new PlayerData();
		saved.objectiveIdList.Add("2");
		saved.newObjectiveIdList.Add("3");
		saved.upgradeMap["4"] = 7;
		saved.goodsMap["1"] = 2;
		// Merging saved player data and generating it again must give back the saved objectives
		// and goods, while the upgrade level lands on the parser's UpgradeVO.
		parser.MergePlayerData(saved);
		PlayerData again = parser.GenPlayerData();
		Assert.Equal("2", again.objectiveIdList[0]);
		Assert.Equal("3", again.newObjectiveIdList[0]);
		Assert.Equal(7, parser.GetUpgradeVO("4").level);
		Assert.Equal(2, again.goodsMap["1"]);
	}

	[Fact]
	public void TrackDataHasAUnitAtEveryLevelAndTheGuideUnits()
	{
		BarrierParser parser = BarrierParser.Instance();
		for (int quotiety = 0; quotiety <= 10; quotiety++)
		{
			// Every level from 0 to 10 must have an entity unit with the flag off and with it on,
			// plus a grid unit.
			Assert.NotNull(parser.GetUnit(UnitVO.TYPE_ENTITY, quotiety.ToString(), false));
			Assert.NotNull(parser.GetUnit(UnitVO.TYPE_ENTITY, quotiety.ToString(), true));
			Assert.Equal(UnitVO.TYPE_GRID, parser.GetUnit(UnitVO.TYPE_GRID, quotiety.ToString(), false).type);
		}
		Assert.DoesNotContain("j", parser.GetUnit(UnitVO.TYPE_ENTITY, "5", true).id);
		Assert.Equal("lrm", parser.GetUnit(UnitVO.TYPE_ENTITY, "0", false).id);
		Assert.Equal("l", parser.GetUnitByShunType(DataConstant.SHUN_TYPE_LEFT).id);
		Assert.Equal("r", parser.GetUnitByShunType(DataConstant.SHUN_TYPE_RIGHT).id);
		Assert.Equal("jlrm", parser.GetUnitByShunType(DataConstant.SHUN_TYPE_JUMP).id);
		Assert.Equal("lrm", parser.GetUnitByShunType(DataConstant.SHUN_TYPE_ALL).id);

		StyleParser styles = StyleParser.Instance();
		// Every listed style id, including the grid style, must resolve to a style.
		foreach (string id in new[] { "101", "204", "104", "0", "202", "103", "111", "201", "102", "203", UnitCacheMgr.GRID_STYLE })
			Assert.NotNull(styles.GetStyle(id));
	}

	[Fact]
	public void CoinValueUpgradeMultipliesCoinsFromItsDistance()
	{
		GameMgr.instance = new GameMgr();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		PlayerDataMgr data = new PlayerDataMgr();
		UpgradeVO coinValue = data.dataParser.GetUpgradeVO(DataConstant.UPGRADE_COIN_VALUE);
		// At upgrade level 0 the multiplier stays 1 even at 5000 m. At level 2 it becomes 2 from
		// 2000 m and 3 from 4000 m, and 1999 m is still 1.
		Assert.Equal(1, data.GetCoinMulti(5000));
		coinValue.level = 2;
		Assert.Equal(1, data.GetCoinMulti(1999));
		Assert.Equal(2, data.GetCoinMulti(2000));
		Assert.Equal(3, data.GetCoinMulti(4000));
		coinValue.level = 0;
	}

	[Fact]
	public void CommonFunctionsFindByTagAndConvertInput()
	{
		GameObject near = new GameObject("near") { tag = "Finish" };
		GameObject far = new GameObject("far") { tag = "Finish" };
		far.transform.position = new Vector3(0, 0, 50);
		ArrayList found = CommonFunctions.GetGameObjectALByTag("Finish");
		Assert.Equal(2, found.Count);
		// From z 40, the far object at z 50 is 10 away and the near one at the origin is 40 away,
		// so the far object is expected.
		Assert.Same(far, CommonFunctions.FindClosestGameObject(new Vector3(0, 0, 40), found));
		Assert.Same(near, CommonFunctions.GetGameObjectByTag("Finish"));
		Assert.NotNull(CommonFunctions.GetComponentByTag("Finish", "Transform"));
		Assert.Null(CommonFunctions.GetComponentByTag("Finish", "Camera"));
		Assert.Equal(1, CommonFunctions.WindowsPhaseToTouchPhase(EventType.MouseDrag));
		Assert.Equal(3, CommonFunctions.WindowsPhaseToTouchPhase(EventType.MouseUp));
		Assert.Equal(-90f, CommonFunctions.GetConvertedAngle(270));
		Assert.Equal(new Vector2(), CommonFunctions.WorldToScreenPosition(Vector3.zero));
		// Both objects are destroyed at the end because the tag lookups above find every
		// Finish-tagged object that exists.
		UnityEngine.Object.Destroy(near);
		UnityEngine.Object.Destroy(far);
	}

	// J17's analytics: nothing in the game calls FlurryMgr, so its calls are made here, as the game would.
	[Fact]
	public void FlurryCallsReachTheActivityWithTheirArguments()
	{
		GameMgr.instance = new GameMgr();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		StringWriter output = new StringWriter();
		TextWriter console = EngineLoop.Output;
		// Analytics lines go to EngineLoop.Output, so it is swapped for a StringWriter here and
		// restored in finally, even if a call throws.
		EngineLoop.Output = output;
		try
		{
			FlurryMgr.BuyCoins(0.99f, 5000);
			FlurryMgr.StoreUpgrade(1);
			FlurryMgr.StoreItem(2);
			FlurryMgr.TaskComp("3", "Scorer");
			FlurryMgr.DisRecord("640");
			FlurryMgr.ScoreRecord("1234");
			FlurryMgr.FBShare("1234", "640");
		}
		finally
		{
			EngineLoop.Output = console;
		}
		// Only lines starting with "activity:" are compared. StoreUpgrade and StoreItem print
		// their description templates with {0} left unfilled.
		Assert.Equal(new[]
		{
			"activity: BuyCoins(0.99, 5000)",
			"activity: StoreUpgrade(1, 0, Magnet lasts {0} seconds)",
			"activity: StoreItem(2, Boost {0}m at the start)",
			"activity: TaskComp(3, Scorer)",
			"activity: DisRecord(640)",
			"activity: ScoreRecord(1234)",
			"activity: FBShare(1234, 640)",
		}, output.ToString().Split('\n').Where(l => l.StartsWith("activity:")).ToArray());
	}
}
