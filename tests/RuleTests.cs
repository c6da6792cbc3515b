/*
 * Checks the rules under the player jobs, partly by building map buttons and a MapScrollManager by
 * hand and calling GetDataOnDB and then SetCanPlay for each group, and partly by GameRun sessions
 * started from SQL-changed data. The in-process checks reset the engine first, because the game
 * state is shared. Log lines are read by fixed prefixes, as in the job tests.
 */
using static GameRun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules the jobs rest on: how map rows reach the map list, the missing play rows, the best lap
/// time, the gacha price, the respawn offer's gold button and the carousel past the last map.</summary>
public class RuleTests
{
	/// <summary>
	/// Builds a map button with the name, lap, time, star and lock components that the map list
	/// writes into.
	/// </summary>
	static UIMapBtnInfo MapButton(int id)
	{
		var go = new GameObject("Map Btn " + id);
		var b = go.AddComponent<UIMapBtnInfo>();
		b.nameTxt = new GameObject("name").AddComponent<Text>();
		b.lapTxt = new GameObject("laps").AddComponent<Text>();
		b.timeTxt = new GameObject("time").AddComponent<Text>();
		b.stars = new[] { new GameObject("s").AddComponent<Image>() };
		b.lockImg = new GameObject("lock").AddComponent<Image>();
		return b;
	}

	[Fact]
	public void MapRowsGoToTheirLodGroupAndAClearOpensOnlyTheNextMapOfItsGroup()
	{
		// Reset clears the shared engine state left over from earlier tests.
		Engine.Reset(); // nothing wakes until a Load: the buttons are plain objects here
		var m = new GameObject("MapSelectPanel").AddComponent<MapScrollManager>();
		var b = Enumerable.Range(0, 6).Select(MapButton).ToArray();
		m.easyPanels = new[] { b[0], b[1] };
		m.normalPanels = new[] { b[2], b[3] };
		m.hardPanels = new[] { b[4], b[5] };
		// lod = i / 2 puts maps 0 and 1 in group 0, 2 and 3 in group 1, and 4 and 5 in group 2,
		// each group matching one panel array.
		var maps = Enumerable.Range(0, 6).Select(i => new DBManager.MapData { id = i, name = "Map " + (i + 1), lod = i / 2 }).ToArray();
		// rows in reverse order; (mapid, canplay, clearmap): maps 0, 1 and 2 are cleared, 1 and 2 are shut
		int[,] rows = { { 5, 0, 0 }, { 4, 1, 0 }, { 3, 0, 0 }, { 2, 0, 1 }, { 1, 0, 1 }, { 0, 1, 1 } };
		var play = Enumerable.Range(0, 6)
			.Select(r => new playtable { mapid = rows[r, 0], canplay = rows[r, 1], clearmap = rows[r, 2], record = rows[r, 0] + 1 }).ToList();

		// The data is loaded first, and then the open state is worked out for each of the three
		// groups in turn.
		m.GetDataOnDB(play, maps);
		for (int g = 0; g < 3; g++)
			m.SetCanPlay(g);

		for (int i = 0; i < 6; i++)
		{
			// Button i gets map i even though the rows came in reverse, so the rows are matched by
			// mapid and not by their order.
			Assert.Equal(i, b[i].id);
			Assert.Equal("Map " + (i + 1), b[i].nameTxt.text);
			// record is mapid + 1, so map 2 shows "Best : 3 Laps".
			Assert.Equal("Best : " + (i + 1) + " Laps", b[i].lapTxt.text);
		}
		// map 0's clear opens map 1, map 2's opens map 3; map 1's clear does not open map 2 (next group)
		bool[] open = { true, true, false, true, true, false };
		Assert.Equal(open, b.Select(x => x.CanPlay));
		// The lock image has to be hidden exactly where the map can be played.
		Assert.Equal(open, b.Select(x => !x.lockImg.enabled));
	}

	[Fact]
	public void LoadingMakesAShutPlayRowForEachMapTheTableLacks()
	{
		// The rows of maps 4 and 5 are deleted before the game loads.
		var run = Prepared("DELETE FROM playtable WHERE mapid >= 4")
			.Run("wait 3.5", "click Map Btn", "wait 1.2", "click Hard Tab", "show");
		// Ordering by id shows that the missing rows were added after the kept ones, in mapid
		// order.
		Assert.Equal("0,1,2,3,4,5", run.Db("SELECT group_concat(mapid) FROM (SELECT mapid FROM playtable ORDER BY id)"));
		// The new rows are shut and empty: canplay, clearmap, record and laptime are all 0.
		Assert.Equal(0L, run.Db("SELECT count(*) FROM playtable WHERE mapid >= 4 AND canplay + clearmap + record + laptime <> 0"));
		// the new rows reach the map list in the same load
		Assert.Equal("Map 5", run.Text("Map 4 Name"));
		Assert.Equal("Map 6", run.Text("Map 5 Name"));
	}

	[Fact]
	public void ALapSavesItsTimeOnlyWhenItBeatsTheBest()
	{
		// One lap of map 0 in five seconds, run against two different saved bests.
		string[] lap = Then(PlayMap0, "wait 5", "show");
		var kept = Prepared("UPDATE playtable SET laptime = 0.5 WHERE mapid = 0").Run(lap);
		Assert.Equal("1", kept.Text("Lap Count Text"));
		// A saved best of 0.5 s cannot be beaten, so it stays.
		Assert.Equal(0.5, kept.Db("SELECT laptime FROM playtable WHERE mapid = 0"));
		// The best time is shown as minutes, seconds and hundredths, so 0.5 s prints as 00:00:50.
		Assert.Equal("Best 00:00:50", kept.Text("Best Lap Time Text"));

		// A saved best of 99 s is beaten by the first lap.
		var beaten = Prepared("UPDATE playtable SET laptime = 99 WHERE mapid = 0").Run(lap);
		Assert.Equal("1", beaten.Text("Lap Count Text"));
		Assert.InRange((double)beaten.Db("SELECT laptime FROM playtable WHERE mapid = 0"), 0.1, 10);
		// The same lap sets the record to 1 lap and marks the map cleared.
		Assert.Equal(1L, beaten.Db("SELECT record FROM playtable WHERE mapid = 0"));
		Assert.Equal(1L, beaten.Db("SELECT clearmap FROM playtable WHERE mapid = 0"));
	}

	[Fact]
	public void TheGachaTakes1000GoldDownTo1000AndNothingBelow()
	{
		// 2000 gold pays for two draws at 1000 each; the third Get Car click comes at 0 gold.
		var run = Prepared("UPDATE data SET gold = 2000").Run("wait 3.5", "click Gacha Btn",
			"click Get Car Btn", "wait 1", "click Return Btn", "wait 1",
			"click Get Car Btn", "wait 1", "click Return Btn", "wait 1",
			"click Get Car Btn", "wait 1", "show");
		Assert.Equal(2, run.Count("[anim] GachaManager GachaGetCar"));
		// At 0 gold the Get Car button is gone, so the third click finds nothing.
		Assert.Equal(1, run.Count("no button Get Car Btn"));
		Assert.Equal("0", run.Text("Gold Text"));
		Assert.Equal(0L, run.Db("SELECT gold FROM data"));
	}

	static int[] Golds(GameRun run)
	{
		// Substring(11) drops "Gold Text: ", so the result holds every shown gold value in log
		// order.
		return run.Output.Split('\n').Where(l => l.StartsWith("Gold Text: ")).Select(l => int.Parse(l.Substring(11).Trim())).ToArray();
	}

	[Fact]
	public void TheRespawnOfferShowsThe300GoldButtonOnlyAt300Gold()
	{
		// The first show is on the respawn offer, and the second follows the click on the gold
		// button.
		string[] fall = Then(PlayMap0, "wait 2.5", "touch left", "wait 2", "release", "show", "click GIVECRYSTAL Btn", "show");
		var poor = GameRun.Play(fall); // 0 gold and a few coins
		Assert.Contains("[anim] 1_IngamePanel 1_ux_respawn", poor.Output);
		// With less than 300 gold the gold button is not offered, so no respawn follows.
		Assert.Contains("no button GIVECRYSTAL Btn", poor.Output);
		Assert.DoesNotContain("[sound] respawn", poor.Output);

		var rich = Prepared("UPDATE data SET gold = 300").Run(fall);
		Assert.Contains("[anim] 1_IngamePanel 1_ux_respawn", rich.Output);
		Assert.DoesNotContain("no button GIVECRYSTAL Btn", rich.Output);
		Assert.Contains("[sound] respawn", rich.Output);
		int[] gold = Golds(rich);
		Assert.True(gold[^2] >= 300);
		// At 300 or more gold the click takes exactly 300: going from 330 to 30, for instance.
		Assert.Equal(gold[^2] - 300, gold[^1]);
	}

	[Fact]
	public void PastTheLastMapTheCarouselCentresOnTheLastMapAndStartsIt()
	{
		// 25 seconds of play carry the carousel past the last map; the Home button leads to Main.
		var run = GameRun.Play(Then(PlayMap0, "wait 25", "touch left", "wait 2", "release", "wait 2", "click Nope Btn", "wait 3",
			"click Home Btn", "wait 2", "show", "click Start Btn", "wait 1", "show"));
		// The carousel stops on the last map at 900 m and not beyond it.
		Assert.Contains("Before Meter: 900", run.Output);
		Assert.Equal("Game", run.Output.Split('\n').Last(l => l.StartsWith("scene: ")).Substring(7).Trim());
	}
}
