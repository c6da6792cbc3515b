/*
 * Drives the game through whole player sessions: each test hands GameRun a list of text commands
 * (waits, clicks, touches, drags, keys and show) and then checks the printed log, named texts,
 * saved preferences and SQL reads of the saved data. Prepared starts a run from saved data changed
 * by one SQL statement, and Then joins more commands onto the PlayMap0 sequence. Most checks pick
 * log lines by an exact prefix, so they depend on the wording the game prints.
 */
using static GameRun;
using Xunit;

/// <summary>One short test a job of JOBS.md, through the start as a player would drive it.</summary>
public class JobTests
{
	[Fact]
	public void J01_LaunchGoesToMainAfterThreeSecondsWithSoundOnAndServicesStarted()
	{
		// The three shows fall at 0 s, 2.8 s and 3.3 s, so the switch to Main has to happen
		// between 2.8 and 3.3 seconds.
		var game = GameRun.Play("show", "wait 2.8", "show", "wait 0.5", "show");
		// Substring(7) drops the seven characters of "scene: ", leaving only the scene name of
		// each show.
		Assert.Equal(new[] { "Loading", "Loading", "Main" }, game.Output.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()));
		Assert.Equal("1", game.Pref("sound"));
		Assert.Contains("[analytics] session started", game.Output);
		Assert.Contains("[social] signed in", game.Output);
	}

	[Fact]
	public void J02_SavedProgressIsLoadedAndTheFirstEntryCountsDown()
	{
		// Each field gets a value that differs from fresh data, so the texts read after loading
		// can only come from the save.
		var game = Prepared("UPDATE data SET gold = 1234, cmcount = 3, admobcount = 2, currentchr = 1, chrarray = replace(chrarray, '\"chr1\":false', '\"chr1\":true')");
		game.Run("wait 3.5", "show", "click Car Btn", "show", "quit");
		Assert.Equal("1234", game.Text("Gold Text"));
		Assert.Equal("Car 1", game.Text("Car Name"));
		Assert.Contains("[sound] bgm", game.Output);
		Assert.Contains("[iap] store initialized with 4 products", game.Output);
		// The asserts expect the entry to take one off each counter: cmcount goes from 3 to 2 and
		// admobcount from 2 to 1.
		Assert.Equal(2L, game.Db("SELECT cmcount FROM data"));
		Assert.Equal(1L, game.Db("SELECT admobcount FROM data"));
	}

	[Fact]
	public void J03_MapListShowsTheTabsMapsAndPlaysOnlyAnOpenMap()
	{
		// Map Btn 3 sits on the Normal tab and fresh data leaves it shut, so its click must not
		// change scene; Map Btn 2 is the first Normal map and does start a game.
		var game = GameRun.Play("wait 3.5", "click Map Btn", "show", "wait 1.2", "click Normal Tab", "click Map Btn 3", "wait 0.5", "show",
			"click Map Btn 2", "wait 0.5", "show");
		Assert.Contains("Map Block Text: Loading maps", game.Output);
		Assert.Contains("Map 2 Name: Map 3", game.Output);
		Assert.Contains("Map 3 Laps: Best : 0 Laps", game.Output);
		Assert.Contains("Map 2 Time: 00:00:00", game.Output);
		// One scene line comes from each show: the two on the map list stay in Main, and only the
		// click on the open map reaches Game.
		Assert.Equal(new[] { "Main", "Main", "Game" }, game.Output.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()));
		Assert.Equal("<color=yellow>NORMAL</color> / STAGE 1", game.Text("Stage Text"));
	}

	[Fact]
	public void J04_CarouselSnapsShowsMetersAndStartsTheCentredOpenMap()
	{
		// After the first game the Home button leads back to Main, where the carousel is dragged
		// one step each way; Start is clicked at both positions.
		var game = GameRun.Play(Then(PlayMap0, "wait 5", "touch left", "wait 1.5", "release", "wait 1.5", "click Nope Btn", "wait 1", "click Home Btn", "wait 0.5",
			"show", "drag MapCarousel -300", "wait 1", "show", "click Start Btn", "drag MapCarousel 300", "wait 1", "click Start Btn", "wait 0.5", "show"));
		string[] before = game.Output.Split('\n').Where(l => l.StartsWith("Before Meter: ")).ToArray();
		Assert.Equal("Before Meter: 500", before[0].Trim());
		Assert.Equal("Before Meter: 600", before[1].Trim());
		// A Start click at the dragged-to map (600 m) finds no button, so only a map that is open
		// may be started from the carousel.
		Assert.Contains("no button Start Btn", game.Output);
		// Dragging back by 300 re-centres the easy map at 500 m, and its Start launches EASY stage
		// 2.
		Assert.Equal("<color=cyan>EASY</color> / STAGE 2", game.Text("Stage Text"));
	}

	[Fact]
	public void J05_CarListChoosesAnOwnedCarAndSavesIt()
	{
		// Car 1 is marked owned in the saved list, so the carousel can stop on it and it can be
		// kept.
		var game = Prepared("UPDATE data SET chrarray = replace(chrarray, '\"chr1\":false', '\"chr1\":true')");
		// A drag of -200 moves the car carousel by one car, from the current car to Car 1.
		game.Run("wait 3.5", "click Car Btn", "drag CarSelectPanel -200", "wait 1", "show", "click Close Car Btn", "wait 0.2", "quit");
		Assert.Contains("[sound] scroll", game.Output);
		Assert.Equal("Car 1", game.Text("Car Name"));
		Assert.Contains("[social] achievement YOUR_ACHIEVEMENT_ID_CAR_1 100", game.Output);
		// The quit at the end is what lets the saved choice be read back.
		Assert.Equal(1L, game.Db("SELECT currentchr FROM data"));
	}

	[Fact]
	public void J06_GachaTakesAThousandAndGivesASavedRandomCar()
	{
		// 1500 gold pays for one draw only, which leaves 500.
		var game = Prepared("UPDATE data SET gold = 1500");
		game.Run("wait 3.5", "click Gacha Btn", "click Get Car Btn", "wait 1", "show", "click Return Btn", "wait 1", "click Close Gacha Btn",
			"click Car Btn", "show", "quit");
		Assert.Contains("[anim] GachaManager GachaGetCar", game.Output);
		Assert.Contains("[sound] getcar", game.Output);
		// Substring(4) drops "Car " from the shown name, so "Car 17" gives 17.
		int car = int.Parse(game.Text("Gacha Name").Substring(4));
		// The draw only ever gives car numbers 2 to 28.
		Assert.InRange(car, 2, 28);
		Assert.Equal("Unique " + car, game.Text("Gacha Unique"));
		Assert.Equal(500L, game.Db("SELECT gold FROM data"));
		// The drawn car is written into the JSON ownership list as "chrN":true.
		Assert.Contains("\"chr" + car + "\":true", (string)game.Db("SELECT chrarray FROM data"));
		Assert.Equal("Car " + car, game.Text("Car Name"));
		// Return sets the gacha animation back to idle.
		Assert.Contains("[anim] GachaManager GachaIdle", game.Output);
	}

	[Fact]
	public void J07_PlayingAMapCollectsCoinsCountsLapsAndSavesTheBestLap()
	{
		// Eleven and a half seconds of play with no input give three laps on map 0.
		var game = GameRun.Play(Then(PlayMap0, "wait 0.5", "show", "wait 11", "show", "quit"));
		Assert.Equal("<color=cyan>EASY</color> / STAGE 1", game.Text("Stage Text"));
		Assert.Contains("Tutorial: Touch left or right to steer", game.Output);
		Assert.Equal("3", game.Text("Lap Count Text"));
		Assert.Equal("120", game.Text("Gold Text")); // the four coins of each of the three pieces passed: none go from ahead of the car
		Assert.Contains("[sound] coin", game.Output);
		Assert.Contains("[anim] Lap Stars LabIn3", game.Output);
		Assert.Contains("[anim] TrackNum0(Clone) TrackDespawn", game.Output);
		// A finished lap marks the map as cleared in its play row.
		Assert.Equal(1L, game.Db("SELECT clearmap FROM playtable WHERE mapid = 0"));
		// Three laps in about 11.5 s should leave a best lap near 3.8 s or less; the range from 2
		// to 3.4 leaves room for a quicker lap.
		Assert.InRange((double)game.Db("SELECT laptime FROM playtable WHERE mapid = 0"), 2, 3.4);
	}

	[Fact]
	public void J07_SteeringTakesTheCarRoundATurningMap()
	{
		// Map 1 turns, and it is opened here so that the Easy tab can start it.
		var game = Prepared("UPDATE playtable SET canplay = 1 WHERE mapid = 1");
		game.Run("wait 3.5", "click Map Btn", "wait 1.2", "click Easy Tab", "click Map Btn 1", "wait 2.4", "touch right", "wait 1", "release", "wait 2", "show");
		// Only while the car is held right through the turn does it come round without a fall and
		// finish one lap.
		Assert.Equal("1", game.Text("Lap Count Text"));
		Assert.Contains("[sound] drift", game.Output);
		Assert.DoesNotContain("1_ux_respawn", game.Output);
	}

	[Fact]
	public void J08_AFallOffersARespawnOnceThenEndsTheGame()
	{
		// 500 gold covers the 300 the gold respawn costs.
		var game = Prepared("UPDATE data SET gold = 500");
		game.Run(Then(PlayMap0, "wait 3", "touch left", "wait 1.5", "release", "wait 1.5", "click GIVECRYSTAL Btn", "wait 1", "show",
			"touch left", "wait 1.5", "release", "wait 2"));
		// The respawn offer is counted over the whole run: after the first fall it comes once, and
		// a second fall goes straight to the dead panel.
		Assert.Equal(1, game.Output.Split('\n').Count(l => l.Trim() == "[anim] 1_IngamePanel 1_ux_respawn"));
		Assert.Contains("[sound] respawn", game.Output);
		// After paying 300 out of 500, the gold stays below 300 even with the coins picked up.
		Assert.True(int.Parse(game.Text("Gold Text")) < 300);
		Assert.Contains("[anim] 2_DeadPanel 2_ux_in", game.Output);

		// A new run where the rewarded ad pays for the respawn instead of gold.
		game = GameRun.Play(Then(PlayMap0, "wait 3", "touch left", "wait 1.5", "release", "wait 1.5", "click Respawn ADS Btn", "wait 1"));
		Assert.Contains("[ads] rewarded rewardedVideoZone", game.Output);
		Assert.Contains("[sound] respawn", game.Output);
		// The ad respawn must not end the game right after.
		Assert.DoesNotContain("2_ux_in", game.Output);
	}

	[Fact]
	public void J09_ResultPanelCountsLapsAndOffersAdsOnEveryFourthResult()
	{
		// Each pass dies on map 0, turns down the respawn and waits for the result panel.
		string[] die = { "wait 3", "touch left", "wait 1.5", "release", "wait 1.5", "click Nope Btn", "wait 1" };
		var commands = Then(PlayMap0, "wait 4").Concat(die).Append("show").ToList();
		// Three replays on top of the first game make four results, and the show after them is on
		// the fourth.
		for (int i = 0; i < 3; i++) commands.AddRange(new[] { "click Replay Button", "wait 0.5" }.Concat(die));
		// On that fourth result the ADS button plays the rewarded ad; a fifth game follows.
		commands.AddRange(new[] { "show", "click ADS Btn", "wait 0.1", "show", "click Replay Button", "wait 0.5" });
		commands.AddRange(die);
		commands.AddRange(new[] { "show", "click Home Btn", "wait 0.5", "show" });
		var game = GameRun.Play(commands.ToArray());
		Assert.Contains("Best Laps Text: Best : 1 Laps", game.Output);
		Assert.Contains("Result Laps Text: 1", game.Output);
		Assert.Contains("[social] score YOUR_LEADERBOARD_ID_LAPCOUNT 0", game.Output);
		Assert.Contains("[ads] rewarded rewardedVideoZone", game.Output);
		// Substring(16) drops "Callback Text: +", so "Callback Text: +950" gives 950.
		int reward = int.Parse(game.Output.Split('\n').Last(l => l.StartsWith("Callback Text: +")).Trim().Substring(16));
		Assert.InRange(reward, 800, 1099);
		// Five results give exactly one interstitial ad.
		Assert.Equal(1, game.Count("[ads] interstitial"));
		Assert.Equal("Main", game.Output.Split('\n').Last(l => l.StartsWith("scene: ")).Substring(7).Trim());
		string[] gold = game.Output.Split('\n').Where(l => l.StartsWith("Gold Text: ")).ToArray();
		// The last two gold texts are the final result panel and Main after Home, and they must be
		// equal.
		Assert.Equal(gold[^2], gold[^1]); // the game's gold reaches Main
		Assert.Equal(long.Parse(game.Text("Gold Text")), game.Db("SELECT gold FROM data"));
	}

	[Fact]
	public void J10_SoundButtonMutesAndTheNextLaunchHonoursIt()
	{
		// The button is pressed two seconds into the game, and the six seconds after it have to
		// stay silent.
		var game = GameRun.Play(Then(PlayMap0, "wait 2", "show", "click SoundBtn", "wait 6"));
		Assert.Equal("0", game.Pref("sound"));
		// The log after the last Game scene may hold no sound line.
		Assert.DoesNotContain("[sound]", game.Output.Substring(game.Output.LastIndexOf("scene: Game")));
		// The second launch has to start muted, because the preference saved "0".
		game.Run(Then(PlayMap0, "wait 1", "show", "click SoundBtn", "wait 5"));
		int on = game.Output.LastIndexOf("scene: Game");
		// The whole log before the last Game scene must be free of sound, Loading and Main
		// included.
		Assert.DoesNotContain("[sound]", game.Output.Substring(0, on));
		// After the button is pressed again, the coins make a sound.
		Assert.Contains("[sound] coin", game.Output.Substring(on));
		Assert.Equal("1", game.Pref("sound"));
	}

	[Fact]
	public void J11_ShareAchievementsLeaderboardLinksAndPopups()
	{
		var game = GameRun.Play(Then(PlayMap0, "wait 3", "touch left", "wait 1.5", "release", "wait 1.5", "click Nope Btn", "wait 1",
			"click SHARE Btn", "click Achivement ", "click Ranking Btn", "click Home Btn", "wait 0.5",
			"click FB Btn", "click Rate Btn", "click Credit Btn", "show", "click InApp Btn", "click Close Credit Btn", "click InApp Btn", "click Close InApp Btn"));
		// Share, achievements and ranking are reached from the result panel; Facebook, Rate and
		// Credit from Main after Home.
		Assert.Contains("[share] Oops! I fall in love with", game.Output);
		Assert.Contains("[social] achievements screen", game.Output);
		Assert.Contains("[social] leaderboard screen", game.Output);
		Assert.Contains("[url] https://www.facebook.com/", game.Output);
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=YOUR_APP_ID", game.Output);
		Assert.Equal("Credits", game.Text("Credit Text"));
		// While the credit popup is open the InApp button is not found, once; after the popup
		// closes it opens and has its close button.
		Assert.Equal(1, game.Count("no button InApp Btn"));
		Assert.DoesNotContain("no button Close InApp Btn", game.Output);
	}

	[Fact]
	public void J14_BackKeyAsksToQuitAndYesSavesAndQuits()
	{
		// The first Escape opens the quit dialog and No closes it; the second Escape opens it
		// again and Yes quits.
		var game = GameRun.Play("wait 3.5", "key Escape", "show", "click No Btn", "key Escape", "click Yes Btn", "show");
		Assert.Equal("Quit the game?", game.Text("Quit Text"));
		// Quit text lines and session-stopped lines together must total two.
		Assert.Equal(2, game.Output.Split('\n').Count(l => l.StartsWith("Quit Text: ")) + game.Count("[analytics] session stopped"));
		// Only the first show prints a scene line, as nothing is left to show after Yes.
		Assert.Equal(1, game.Output.Split('\n').Count(l => l.StartsWith("scene: ")));
		// The counter decremented on entry reaches the save through Yes.
		Assert.Equal(2L, game.Db("SELECT cmcount FROM data"));
	}
}
