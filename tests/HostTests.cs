/*
 * Drives the built host program as a player would: each test starts Host.dll in its own process,
 * types commands on its standard input, and checks the screen text printed back and the progress
 * saved in its PlayerPrefs JSON file. Game owns the process and the save file; Do is the only way
 * commands are sent, and every call ends with show so the output can be read up to its end marker.
 * Saved writes a returning player's save before the host starts, Play takes turns in a battle
 * until it ends, and FinalRun plays the final stage once and shares its output among the tests
 * that need it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of design.md (1-26), each through the built host program, as a player would type.
/// </summary>
public class HostTests {
	/// <summary>
	/// The host as a subprocess with its own save file and seed 1. Do sends commands and then `show`, and returns
	/// all they printed.
	/// </summary>
	sealed class Game : IDisposable {
		readonly Process process;
		public readonly string Prefs;

		public Game(string args = "", string prefs = null) {
			// A new file in the temp folder, unless a test passes one in to keep progress across
			// two runs.
			Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " " + args) {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			// The save path goes to the host in PLAYERPREFS_FILE; Stored later reads that file in
			// the Ints, Floats and Strings layout PlayerPrefs writes.
			info.Environment["PLAYERPREFS_FILE"] = Prefs;
			info.Environment["GAME_SEED"] = "1";
			process = Process.Start(info);
			// Standard error is read and thrown away so the host never stalls on a full error
			// pipe.
			process.ErrorDataReceived += delegate { };
			process.BeginErrorReadLine();
		}

		public string Do(params string[] commands) {
			try {
				// Writing fails with IOException once the host has exited, as after ExitOkButton;
				// the read below still returns what it printed.
				foreach (var command in commands.Append("show")) {
					process.StandardInput.WriteLine(command);
				}
			} catch (IOException) {
			}
			var text = new StringBuilder();
			string line;
			// Output up to a line of just "--", which ends the show output, or up to end of stream
			// when the host has quit.
			while ((line = process.StandardOutput.ReadLine()) != null && line != "--") {
				text.AppendLine(line);
			}
			return text.ToString();
		}

		/// <summary>
		/// True if the host exits within five seconds.
		/// </summary>
		public bool Exited { get { return process.WaitForExit(5000); } }

		public JsonNode Stored { get { return JsonNode.Parse(File.ReadAllText(Prefs)); } }

		/// <summary>
		/// SaveData is JSON text kept as a string pref, so it is parsed a second time.
		/// </summary>
		public JsonNode Save { get { return JsonNode.Parse((string)Stored["Strings"]["SaveData"]); } }

		public void Dispose() {
			try {
				// An IOException here means the pipe is already closed because the host has quit.
				process.StandardInput.Close();
			} catch (IOException) {
			}
			if (!process.WaitForExit(10000)) {
				process.Kill();
			}
		}
	}

	/// <summary>
	/// A save file as a returning player's: the given progress, stamina charging from now.
	/// </summary>
	static string Saved(int level = 1, int experience = 0, int money = 0, int stamina = 5, string stars = "{}") {
		var prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		// staminaDailyChargedAt is the earliest date, so the day's tweet bonus in Job11 has not
		// been taken yet; weapon and shield 1 are the items shown as equipped at grid 000.
		var save = $"{{\"level\":{level},\"experience\":{experience},\"weapon\":1,\"shield\":1,\"money\":{money},\"potionCount\":3,\"stamina\":{stamina},"
			+ $"\"staminaChargedAt\":\"{DateTime.Now:o}\",\"staminaDailyChargedAt\":\"0001-01-01T00:00:00\",\"stars\":{stars},\"tryCountTillClear\":{{}}}}";
		// Stored as the string pref SaveData, where Save reads it back.
		File.WriteAllText(prefs, new JsonObject { ["Strings"] = new JsonObject { ["SaveData"] = save } }.ToJsonString());
		return prefs;
	}

	static string Menu(Game g) {
		// Three seconds of splash, the start tap, then 1.2 seconds for the wipe, ending on the
		// stage select page.
		return g.Do("wait 3", "tap TapStart", "wait 1.2");
	}

	static (int x, int y) At(string screen, string what) {
		// One digit each for x and y, as the grid is 6 by 7: "player 2,3 HP 10/10" gives (2,3); no
		// such line gives (-1,-1).
		var m = Regex.Match(screen, "^" + what + @" (\d),(\d)", RegexOptions.Multiline);
		return m.Success ? (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)) : (-1, -1);
	}

	static int Distance((int x, int y) a, (int x, int y) b) {
		return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
	}

	static IEnumerable<(string c, (int x, int y) at)> Cells(string screen) {
		// Each grid row prints as its y digit and then its cells split by spaces, so "3 . # +"
		// yields (".", (0,3)), ("#", (1,3)) and ("+", (2,3)).
		return Regex.Matches(screen, @"^(\d) (.*)$", RegexOptions.Multiline).SelectMany(m => m.Groups[2].Value.Split(' ').Select((c, x) => (c, (x, int.Parse(m.Groups[1].Value)))));
	}

	static int Number(string screen, string pattern) {
		// The first group of the first match; no match parses an empty text and throws.
		return int.Parse(Regex.Match(screen, pattern).Groups[1].Value);
	}

	/// <summary>
	/// Plays the battle on screen until it ends or until(screen): attacks the nearest enemy, picks up items, takes
	/// the key to the goal; when a tap changes nothing it tries the next choice. Returns all that was printed.
	/// </summary>
	static string Play(Game g, Func<string, bool> until = null) {
		var log = new StringBuilder();
		var ignored = new HashSet<(int, int)>();
		string last = null;
		int skip = 0;
		// At most 600 rounds of 0.2 seconds each, 120 seconds of game time, so a stuck battle
		// still ends.
		for (int i = 0; i < 600; i++) {
			var s = g.Do("wait 0.2");
			log.Append(s);
			if (!s.Contains("screen: Battle") || (until != null && until(s))) {
				break;
			}
			// Taps are sent only when the host reports the player's turn as ready.
			if (!s.Contains("turn: ready")) {
				continue;
			}
			var player = At(s, "player");
			var rows = Regex.Matches(s, @"^(enemy|item) (\w+) (\d),(\d)", RegexOptions.Multiline).Select(m => (kind: m.Groups[1].Value + " " + m.Groups[2].Value, at: (int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value)))).ToList();
			// Items under the player's own cell are remembered and never aimed at again.
			ignored.UnionWith(rows.Where(r => r.at == player).Select(r => r.at));
			// Candidates in order: enemies nearest first, other items nearest first, the key, the
			// goal, then the nine cells around and under the player.
			var targets = rows.Where(r => r.kind.StartsWith("enemy")).Select(r => r.at).OrderBy(a => Distance(a, player))
				.Concat(rows.Where(r => r.kind.StartsWith("item") && r.kind != "item Key" && !ignored.Contains(r.at)).Select(r => r.at).OrderBy(a => Distance(a, player)))
				.Concat(rows.Where(r => r.kind == "item Key").Select(r => r.at)).Append(At(s, "goal"))
				.Concat(from dx in new[] { -1, 0, 1 } from dy in new[] { -1, 0, 1 } select (player.x + dx, player.y + dy)).ToList();
			string state = string.Join("|", Regex.Matches(s, "^(player|enemy|item) .*$", RegexOptions.Multiline).Select(m => m.Value));
			// If units and items print the same as on the last ready turn, the tap did nothing, so
			// the next candidate is tried: skip 0 aims at the first, 1 at the second, wrapping
			// round by the modulo.
			skip = state == last ? skip + 1 : 0;
			last = state;
			var target = targets[skip % targets.Count];
			log.Append(g.Do($"cell {target.Item1} {target.Item2}"));
		}
		return log.ToString();
	}

	static string finalRun;

	/// <summary>
	/// The final stage at level 99, played to the end: result, OK, the whole ending, title.
	/// </summary>
	static string FinalRun() {
		// The lock gives a single run even if tests call this at once; later calls return the
		// stored text.
		lock (typeof(HostTests)) {
			if (finalRun == null) {
				using var g = new Game("battle 35 99");
				g.Do("wait 2");
				// The battle, then the result, OK, and eleven seconds for the ending to run back
				// to the title.
				finalRun = Play(g) + g.Do("wait 3", "tap OkButton", "wait 2") + g.Do("wait 11");
			}
			return finalRun;
		}
	}

	[Fact]
	public void Job01_SplashRunsStartupOnceThenTitle() {
		using var g = new Game();
		Assert.Contains("screen: Splash", g.Do());
		var s = g.Do("wait 3");
		foreach (var line in new[] { "music: Splash", "ad: init", "social: init", "lang: ", "partytrack: start", "analytics: dispatch", "analytics: session", "music: Title", "screen: Title/Top" }) {
			Assert.Contains(line, s);
		}
		// Two more seconds add no second ad init, so startup ran once.
		Assert.Single(Regex.Matches(s + g.Do("wait 2"), "ad: init"));
	}

	[Fact]
	public void Job02_TopPageTapStartWipesToMenu() {
		using var g = new Game();
		Assert.Contains("Top/TopLogo [TitleLogo]", g.Do("wait 3"));
		var s = g.Do("tap TapStart");
		Assert.Contains("wipe: TitleWipe", s);
		// An empty button list while the wipe plays; a tap then is not delivered.
		Assert.Contains("buttons: \n", s);
		Assert.Contains("not delivered", g.Do("tap TapStart"));
		s = g.Do("wait 1.2");
		Assert.Contains("screen: Title/Menu/StageSelect", s);
		Assert.Contains("ad: interstitial", s);
		Assert.DoesNotContain("wipe:", s);
	}

	[Fact]
	public void Job03_AchievementsAndLeaderboard() {
		using var g = new Game();
		g.Do("wait 3");
		Assert.Contains("social: show achievements", g.Do("tap AchievementButton"));
		Assert.Contains("social: show leaderboard", g.Do("tap LeaderboardButton"));
	}

	[Fact]
	public void Job04_HelpOpensOverLockedTopAndCloses() {
		using var g = new Game();
		g.Do("wait 3");
		var s = g.Do("tap HelpButton");
		Assert.Contains("screen: Title/Top+Help", s);
		Assert.Contains("buttons: HelpCloseButton\n", s);
		// The staff-roll trigger is not offered while help covers the top page.
		Assert.DoesNotContain("StaffrollTrigger", s);
		s = g.Do("tap HelpCloseButton");
		Assert.Contains("screen: Title/Top\n", s);
		Assert.Contains("buttons: TapStart", s);
	}

	[Fact]
	public void Job05_ExitDialogCancelsOrQuits() {
		using var g = new Game();
		g.Do("wait 3");
		var s = g.Do("tap CloseButton");
		Assert.Contains("dialog: ExitConfirm", s);
		Assert.Contains("buttons: ExitOkButton ExitCancelButton\n", s);
		Assert.Contains("screen: Title/Top\n", g.Do("tap ExitCancelButton"));
		g.Do("tap CloseButton");
		// After ExitOkButton nothing more prints and the process ends.
		Assert.DoesNotContain("screen:", g.Do("tap ExitOkButton"));
		Assert.True(g.Exited);
	}

	[Fact]
	public void Job06_SoundToggleIsKeptAcrossRuns() {
		string prefs;
		using (var g = new Game()) {
			g.Do("wait 3");
			Assert.Contains("SoundToggle:off", g.Do("tap SoundToggle"));
			prefs = g.Prefs;
		}
		using (var g = new Game("", prefs)) {
			Assert.Contains("SoundToggle:off", g.Do("wait 3"));
			// Sound off is kept as 0 in the float pref Audio.Volume, and on as 1.
			Assert.Equal(0f, (float)g.Stored["Floats"]["Audio.Volume"]);
			Assert.Contains("SoundToggle:on", g.Do("tap SoundToggle"));
			Assert.Equal(1f, (float)g.Stored["Floats"]["Audio.Volume"]);
		}
	}

	[Fact]
	public void Job07_HeaderShowsTheSavedProgress() {
		using var g = new Game("", Saved(level: 3, experience: 65, money: 123, stamina: 2, stars: "{\"1\":2,\"2\":3}"));
		var s = Menu(g);
		// Stars sum over stages, 2 + 3 = 5; stamina slots count from 0, so with stamina 2 slot 1
		// is on and slot 2 off.
		foreach (var line in new[] { "Header/Level: 3", "Header/Money: 123", "Header/Stars: 5", "Header/ExperienceGauge [Gauge] x0.50", "Header/Stamina1 [StaminaOn]", "Header/Stamina2 [StaminaOff]" }) {
			Assert.Contains(line, s);
		}
		// Charging began at save time, so the timer shows a full 30:00 or has just dropped below
		// it.
		Assert.Matches(@"Header/StaminaTimer: (30:00|29:\d\d)", s);
	}

	[Fact]
	public void Job08_FooterTabsSwitchUnderTheWipe() {
		using var g = new Game();
		Menu(g);
		foreach (var tab in new[] { "Shop", "Status", "StageSelect" }) {
			var s = g.Do($"tap {tab}Button");
			Assert.Contains("wipe: SwitchingWipe", s);
			Assert.Contains("sfx: Switching", s);
			s = g.Do("wait 1");
			Assert.Contains($"screen: Title/Menu/{tab}\n", s);
			Assert.Contains("ad: interstitial", s);
		}
		// Tapping the tab already shown plays no switch sound.
		Assert.DoesNotContain("sfx: Switching", g.Do("tap StageSelectButton"));
		Assert.Contains("screen: Title/Top\n", g.Do("tap TopButton", "wait 1.2"));
	}

	[Fact]
	public void Job09_StageSelectPagesStarsAndNewMarks() {
		// Five pages to scroll on opening: the header of the last is drawn at the scroll's final offset.
		var prefs = Saved(stars: "{\"5\":3,\"25\":3}");
		using (var g = new Game("", prefs)) {
			var s = Menu(g);
			Assert.Contains("StageSelect/AreaHeader5 [AreaMountainPass]", s);
			Assert.DoesNotContain("AreaHeader4", s);
			Assert.Contains("030/StageName: MountainPass 1", s);
			Assert.Contains("030/New [New]", s);
			Assert.Contains("001/Star2 [StarOn]", s);
			Assert.DoesNotContain("031/", s);
			Assert.Matches("buttons: .*LeftArrow", s);
			Assert.DoesNotMatch("buttons: .*RightArrow", s);
			s = g.Do("tap LeftArrow", "wait 0.5");
			Assert.Contains("StageSelect/AreaHeader4 [AreaSwamp]", s);
			Assert.DoesNotContain("AreaHeader5", s);
			Assert.Matches("buttons: .*RightArrow", s);
		}
		using (var g = new Game("", prefs)) {
			// A second run from the same save shows no new marks.
			Assert.DoesNotContain("[New]", Menu(g));
		}
	}

	[Fact]
	public void Job10_StageDialogSpendsStaminaOrRejects() {
		using (var g = new Game()) {
			Menu(g);
			var s = g.Do("tap 005");
			Assert.Contains("dialog: StageConfirm", s);
			Assert.Contains("StageConfirm/StageName: Highway 1", s);
			Assert.Contains("screen: Battle", g.Do("tap StageOkButton", "wait 2"));
			// One stage from the starting stamina of 5 leaves 4.
			Assert.Equal(4, (int)g.Save["stamina"]);
		}
		using (var g = new Game("", Saved(stamina: 0))) {
			Menu(g);
			var s = g.Do("tap 005");
			Assert.Contains("dialog: Other", s);
			Assert.Contains("Other/Message [RejectMessage]", s);
			// With no stamina the dialog rejects the stage and offers no OK.
			Assert.DoesNotContain("StageOkButton", s);
		}
	}

	[Fact]
	public void Job11_TweetGivesOneStaminaADay() {
		using var g = new Game("", Saved(stamina: 3));
		Menu(g);
		var s = g.Do("tap TweetButton");
		Assert.Contains("Other/Message [TweetMessage]", s);
		s = g.Do("tap TweetOkButton");
		Assert.DoesNotContain("dialog:", s);
		Assert.Contains("Header/Stamina3 [StaminaOn]", s);
		Assert.Equal(4, (int)g.Save["stamina"]);
		// A second tweet on the same day adds nothing: slot 4 stays off and stamina stays 4.
		Assert.Contains("Header/Stamina4 [StaminaOff]", g.Do("tap TweetButton", "tap TweetOkButton"));
		Assert.Equal(4, (int)g.Save["stamina"]);
	}

	[Fact]
	public void Job12_ShopSellsByMoneyAndStars() {
		using var g = new Game("", Saved(money: 500, stars: "{\"1\":3}"));
		Menu(g);
		var s = g.Do("tap ShopButton", "wait 1");
		Assert.Contains("000/Equipped [Equipped]", s);
		Assert.Contains("002/New [New]", s);
		Assert.Contains("WeaponGrid/003 [ItemInvalid]", s);
		// Item 003 needs 10 stars and the save has 3, so 7 more.
		Assert.Contains("003/RemainingStar: 10必要（あと7）", s);
		Assert.DoesNotContain("004/", s);
		// A locked item opens no dialog.
		Assert.DoesNotContain("dialog:", g.Do("tap 003"));
		s = g.Do("tap 002");
		Assert.Contains("dialog: ShopConfirm", s);
		Assert.Contains("ShopConfirm/EquipmentName: Steel Sword", s);
		Assert.Contains("ShopConfirm/Before: 7", s);
		Assert.Contains("ShopConfirm/After: 14", s);
		s = g.Do("tap BuyOkButton");
		// 500 money minus the sword leaves 200; the saved weapon is the grid index plus one, 002
		// giving 3, as weapon 1 is item 000.
		Assert.Contains("Header/Money: 200", s);
		Assert.Contains("002/Equipped [Equipped]", s);
		Assert.Contains("001/SoldOut [SoldOut]", s);
		Assert.DoesNotContain("[New]", s);
		Assert.Equal(3, (int)g.Save["weapon"]);
		Assert.Equal(200, (int)g.Save["money"]);
		s = g.Do("tap ShieldTab");
		Assert.Contains("000/Name: Wooden Shield", s);
		Assert.Contains("ShieldTab:on", s);
	}

	[Fact]
	public void Job13_StatusWindow() {
		using var g = new Game("", Saved(level: 3, experience: 65));
		Menu(g);
		var s = g.Do("tap StatusButton", "wait 1");
		// Level 3 with 65 experience: 25 more to the next level and the gauge half full, as in the
		// header.
		foreach (var line in new[] { "Status/HP: 28", "Status/Attack: 9", "Status/Defense: 4", "Status/Weapon: Wooden Sword", "Status/Shield: Wooden Shield", "Status/Level: 3", "Status/NextLevel: 25", "Status/ExperienceGauge [Gauge] x0.50" }) {
			Assert.Contains(line, s);
		}
	}

	[Fact]
	public void Job14_FloorIsBuiltFromTheStage() {
		// Stage 1 uses walls (#) and stage 3 holes (_), never both.
		foreach (var (stage, obstacle, other) in new[] { (1, '#', '_'), (3, '_', '#') }) {
			using var g = new Game("battle " + stage);
			var s = g.Do("wait 2");
			var grid = string.Concat(Regex.Matches(s, @"^\d (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
			// 42 cells, the 6 by 7 grid.
			Assert.Equal(42, grid.Count(c => c != ' '));
			Assert.Contains(obstacle, grid);
			Assert.DoesNotContain(other, grid);
			// One player (@), one goal (G) and one key (k).
			foreach (var mark in "@Gk") {
				Assert.Single(grid, mark);
			}
			Assert.Contains('E', grid);
		}
	}

	[Fact]
	public void Job15_OneStepWithEnemiesWholePathWithout() {
		using var g = new Game("battle 1");
		var s = g.Do("wait 2");
		var player = At(s, "player");
		var far = Cells(s).Where(c => c.c == "+" && Distance(c.at, player) >= 2).Select(c => c.at).First();
		s = g.Do($"cell {far.Item1} {far.Item2}", "wait 1");
		// While enemies remain, a tap on a far cell moves the player one step only.
		Assert.Equal(1, Distance(At(s, "player"), player));
		s = Play(g, screen => !screen.Contains("enemy ") && screen.Contains("turn: ready"));
		s = s.Substring(s.LastIndexOf("screen:"));
		Assert.DoesNotContain("+", s);
		player = At(s, "player");
		// With no enemies left the '+' marks are gone, and one tap walks the whole way to a '.'
		// cell two or more off.
		var target = Cells(s).Where(c => c.c == "." && Distance(c.at, player) >= 2).Select(c => c.at).First();
		Assert.Equal(target, At(g.Do($"cell {target.x} {target.y}", "wait 2"), "player"));
	}

	[Fact]
	public void Job16_AttackUsesTheSlashOfTheChargeLevel() {
		using var g = new Game("battle 1");
		g.Do("wait 2");
		// Stops on a ready turn with the first listed enemy one cell away.
		var s = Play(g, screen => screen.Contains("turn: ready") && Regex.IsMatch(screen, "^enemy", RegexOptions.Multiline) && Distance(At(screen, @"enemy \w+"), At(screen, "player")) == 1);
		s = s.Substring(s.LastIndexOf("screen:"));
		int charge = Number(s, @"player .* charge (\d)");
		var enemy = At(s, @"enemy \w+");
		s = g.Do($"cell {enemy.x} {enemy.y}", "wait 0.3");
		Assert.Contains("sfx: Sword", s);
		// The slash effect's number is the charge level printed before the attack.
		Assert.Matches($"effects: .*Slash{charge}", s);
		Assert.Matches(@"numbers: (\d+|miss)", g.Do("wait 0.5"));
	}

	[Fact]
	public void Job17_EnemiesWakeCountDownAndAttack() {
		using var g = new Game("battle 18");
		g.Do("wait 2");
		// The back-reference matches only when HP is below its maximum: "HP 7/10" matches, "HP
		// 10/10" does not.
		var s = Play(g, screen => Regex.IsMatch(screen, @"player \S+ HP (\d+)/(?!\1\b)"));
		Assert.Contains(" asleep", s);
		Assert.Matches(@"awake count [1-5]", s);
		Assert.Matches(@"player \S+ HP (\d+)/(?!\1\b)", s.Substring(s.LastIndexOf("screen:")));
	}

	[Fact]
	public void Job18_DefeatsPayAndTheLastBossEvolves() {
		var s = FinalRun();
		Assert.Contains("enemy Boss6 ", s);
		Assert.Contains("effects: BossDestroyEffect", s);
		// The evolved boss shows up only after the boss's destroy effect.
		Assert.Contains("enemy Boss6Evolved ", s.Substring(s.IndexOf("effects: BossDestroyEffect")));
		Assert.Contains("effects: DestroyEffect", s);
		Assert.True(Number(s, @"BattleResult/Experience: (\d+)") > 0);
		Assert.True(Number(s, @"BattleResult/Money: (\d+)") > 0);
	}

	[Fact]
	public void Job19_ItemsTakeEffect() {
		using (var g = new Game("battle 5 30")) {
			g.Do("wait 2");
			var s = Play(g);
			foreach (var line in new[] { "sfx: Unlock", "vibrate: 100", "sfx: Speedup", "speed-up", "sfx: CellMagic", "effects: CellMagicEffect" }) {
				Assert.Contains(line, s);
			}
			Assert.Matches(@"goal \d,\d open", s);
		}
		using (var g = new Game("battle 3 30")) {
			g.Do("wait 2");
			var s = Play(g);
			Assert.Contains("attack-up", s);
			Assert.Contains("defense-up", s);
			Assert.Contains("BattleUI/Potions: 6", s);
		}
	}

	[Fact]
	public void Job20_PotionButtonHeals() {
		using var g = new Game("battle 20");
		g.Do("wait 2");
		var s = Play(g, screen => screen.Contains("turn: ready") && Regex.IsMatch(screen, @"player \S+ HP (\d+)/(?!\1\b)"));
		s = s.Substring(s.LastIndexOf("screen:"));
		int potions = Number(s, @"Potions: (\d+)");
		s = g.Do("tap PotionButton", "wait 0.5");
		// Here both numbers must be the same: the potion brought HP back to full.
		Assert.Matches(@"player \S+ HP (\d+)/\1\b", s);
		Assert.Contains($"Potions: {potions - 1}", s);
		// The spent potion is saved at once.
		Assert.Equal(potions - 1, (int)g.Save["potionCount"]);
	}

	[Fact]
	public void Job21_GoalWithKeyLeadsToNextFloorThenResult() {
		using var g = new Game("battle 1");
		g.Do("wait 2");
		var s = Play(g);
		// Battle 1 has two floors: the goal leads to floor 2, then to the success result.
		Assert.Contains("wipe: BattleWipe Floor2", s);
		Assert.Contains("Floor: 2/2階", s);
		Assert.Contains("wipe: BattleResultWipe Succeeded", s);
		Assert.Contains("screen: Result", s);
	}

	[Fact]
	public void Job22_DeathShowsTheFailureResult() {
		using var g = new Game("battle 20");
		g.Do("wait 2");
		var s = Play(g) + g.Do("wait 1");
		Assert.Contains("wipe: BattleResultWipe Failed", s);
		Assert.Contains("BattleResult/ResultBackground [Failed]", s);
		Assert.Contains("analytics: Battle Failure LevelAtStage20", s);
		// A failure counts one try toward the stage and gives it no stars.
		Assert.Equal(1, (int)g.Save["tryCountTillClear"]["20"]);
		Assert.Null(g.Save["stars"]["20"]);
	}

	[Fact]
	public void Job23_ResultThenBackToTitle() {
		// One experience short of Constants.levelExperiences[2], so clearing the stage brings
		// level 2.
		using var g = new Game("", Saved(experience: Constants.levelExperiences[2] - 1));
		Menu(g);
		g.Do("tap 005", "tap StageOkButton", "wait 2");
		var s = Play(g);
		Assert.Contains("BattleResult/StageName: Highway 1", s);
		Assert.Contains("BattleResult/ResultBackground [Succeeded]", s);
		Assert.Contains("analytics: Battle Success LevelAtStage1 2", s);
		// The stars lit on the last result screen, between 1 and 3, must match the leaderboard
		// call, the stage list and the save.
		int stars = Regex.Matches(s.Substring(s.LastIndexOf("screen:")), @"Stars/Star\d \[StarOn\]").Count;
		Assert.InRange(stars, 1, 3);
		Assert.Contains("social: leaderboard 0 " + stars, s);
		s = g.Do("wait 3");
		Assert.Contains("sfx: Levelup", s);
		Assert.Contains("BattleResult/Level: 2\n", s);
		// Max HP at level 2 as PlayerStatus computes it.
		Assert.Contains("BattleResult/HP: " + new PlayerStatus { level = 2 }.MaxHP + "\n", s);
		Assert.True(float.Parse(Regex.Match(s, @"ExperienceBar (\S+)").Groups[1].Value) > 0);
		Assert.Contains("sfx stop: Experience", s);
		s = g.Do("tap OkButton", "wait 2");
		Assert.Contains("screen: Title/Menu/StageSelect", s);
		// Clearing stage 1, listed as 005, marks 004 as new.
		Assert.Contains("004/New [New]", s);
		Assert.Equal(stars, Regex.Matches(s, @"005/Star\d \[StarOn\]").Count);
		Assert.Equal(stars, (int)g.Save["stars"]["1"]);
		// One achievement per five stages unlocked: the last stage cleared sends 0 to 5.
		Assert.Contains("social: achievement 5 100", FinalRun());
	}

	[Fact]
	public void Job24_EndingAfterTheFinalStage() {
		var s = FinalRun();
		Assert.Contains("screen: Ending", s);
		Assert.Contains("Ending/Staffroll:", s);
		// The title follows the ending within the eleven seconds FinalRun waits.
		Assert.Contains("screen: Title/Top", s.Substring(s.IndexOf("screen: Ending")));
		using var g = new Game("battle 35 99");
		g.Do("wait 2");
		Play(g);
		// Level 99 stays 99 after the result.
		Assert.Contains("BattleResult/Level: 99\n", g.Do("wait 3"));
		Assert.Contains("screen: Ending", g.Do("tap OkButton", "wait 2"));
		// SkipButton leaves the ending for the title.
		Assert.Contains("screen: Title/Top", g.Do("tap SkipButton", "wait 1.2"));
	}

	[Fact]
	public void Job25_BattleAloneUsesTheBattleTestAsset() {
		using var g = new Game("battle 10 7");
		var s = g.Do("wait 2");
		// The second argument is the player's level, as "battle 35 99" gives level 99 in Job24.
		Assert.Contains("BattleUI/Level: 7", s);
		Assert.Contains("BattleUI/Floor: 1/4階", s);
		Assert.Contains("BattleUI/Potions: 5", s);
	}

	[Fact]
	public void Job26_ReusableComponentsInTheAssets() {
		using var g = new Game("battle 4 3");
		g.Do("wait 2");
		var s = Play(g, screen => screen.Contains("effects: Slash"));
		// While a slash effect plays, one to nine afterimages are printed; 1.5 seconds later the
		// effects list is empty.
		Assert.Matches("afterimages: [1-9]", s);
		Assert.Matches(@"effects: \n", g.Do("wait 1.5"));
	}
}
