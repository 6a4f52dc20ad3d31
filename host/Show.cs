/*
 * Prints the current game state to the console as plain text: the active screen roots, any running
 * wipe, the open dialog, the battle grid during a battle, every visible widget, and what can be
 * tapped. Print drives the whole output. Widgets walks each root depth-first, printing labels,
 * sprites and bars and collecting colliders into the buttons list. Grid reads Battle and scene
 * objects to draw the stage map and list its units. The small helpers format positions, compare
 * colours and read sprite names, returning an empty string when there is nothing to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The `show` command: the screen as text. Widgets print as `Owner/Name: text` (labels), `Owner/Name [sprite]`
/// (sprites not faded out, with the x scale of a gauge), `Owner/Name 0.50` (bars), where Owner is the enclosing
/// button or else the parent; `buttons:` lists what takes a tap now. The output ends with a line `--`.
/// </summary>
static class Show {
	public static void Print() {
		var screens = new List<string>();
		// Splash counts as shown when its transform has any children, not by its own active flag.
		if (Scene.splash.transform.childCount > 0) {
			screens.Add("Splash");
		}
		if (Scene.title.activeSelf) {
			// Lists the active pages joined by '+'; the menu page is expanded by Page.
			screens.Add("Title/" + string.Join("+", new[] { Scene.top, Scene.menu, Scene.help }.Where(p => p.activeSelf).Select(Page)));
		}
		foreach (var root in new[] { Scene.battle, Scene.result, Scene.ending }) {
			if (root.activeSelf) {
				// The result root always prints as "Result" whatever its GameObject is named; the
				// others print their own name.
				screens.Add(root == Scene.result ? "Result" : root.name);
			}
		}
		Console.WriteLine("screen: " + string.Join(" + ", screens));
		var wipes = new List<string>();
		if (TitleWipe.IsExist()) {
			wipes.Add("TitleWipe");
		}
		if (BattleWipe.IsExist()) {
			// Sprite returns "" when the Number child or its sprite is missing, so the line then
			// ends after the wipe's name.
			wipes.Add("BattleWipe " + Sprite(BattleWipe.Instance.transform.Find("Number")));
		}
		if (BattleResultWipe.Instance != null && BattleResultWipe.Instance.gameObject.activeSelf) {
			wipes.Add("BattleResultWipe " + Sprite(BattleResultWipe.Instance.transform.Find("Message")));
		}
		// SwitchingWipe counts as running while its Canvas is enabled, not by its active flag.
		if (SwitchingWipe.Instance != null && SwitchingWipe.Instance.GetComponent<Canvas>().enabled) {
			wipes.Add("SwitchingWipe");
		}
		if (wipes.Count > 0) {
			Console.WriteLine("wipe: " + string.Join(", ", wipes));
		}
		if (Scene.dialog.activeInHierarchy) {
			// Lists only active direct children that carry a MonoBehaviour whose type name starts
			// with TitleDialog.
			Console.WriteLine("dialog: " + string.Join(" ", Children(Scene.dialog.transform).Where(c => c.activeSelf && c.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name.StartsWith("TitleDialog"))).Select(c => c.name)));
		}
		if (Scene.battle.activeSelf) {
			// Grid also returns early on its own when the battle is not yet set up.
			Grid();
		}
		var buttons = new List<string>();
		// Buttons are gathered root by root in this order, each depth-first, so the list follows
		// the hierarchy.
		foreach (var root in new[] { Scene.splash, Scene.title, Scene.battle, Scene.result, Scene.ending }) {
			Widgets(root.transform, buttons);
		}
		// With the UICamera off (a wipe running) nothing takes a tap.
		var uiCamera = Camera.main.GetComponent<UICamera>();
		Console.WriteLine("buttons: " + (uiCamera.enabled ? string.Join(" ", buttons) : ""));
		Console.WriteLine("--");
	}

	/// <summary>
	/// A non-menu page prints its name. The menu prints "Menu/" plus its active StageSelect, Shop
	/// and Status children joined by '+', e.g. "Menu/Shop".
	/// </summary>
	static string Page(GameObject page) {
		if (page != Scene.menu) {
			return page.name;
		}
		return "Menu/" + string.Join("+", Children(page.transform).Where(c => c.activeSelf && (c.name == "StageSelect" || c.name == "Shop" || c.name == "Status")).Select(c => c.name));
	}

	static void Widgets(Transform t, List<string> buttons) {
		var go = t.gameObject;
		// An inactive object ends the walk for its whole subtree, so active children under it are
		// never printed or collected.
		if (!go.activeSelf) {
			return;
		}
		string at = Owner(t) + "/" + go.name;
		var label = go.GetComponent<UILabel>();
		if (label != null) {
			// Newlines become " | " so each widget stays on one output line.
			Console.WriteLine(at + ": " + label.text.Replace("\n", " | "));
		}
		var sprite = go.GetComponent<UI2DSprite>();
		// A sprite with alpha below 0.5 counts as faded out and is skipped. The x scale is added
		// only when it is not 1, e.g. 0.25 prints " x0.25".
		if (sprite != null && sprite.sprite2D != null && sprite.alpha >= 0.5f) {
			float scale = t.localScale.x;
			Console.WriteLine(at + " [" + sprite.sprite2D.name + "]" + (scale != 1 ? " x" + scale.ToString("0.00") : ""));
		}
		var bar = go.GetComponent<UIProgressBar>();
		if (bar != null) {
			Console.WriteLine(at + " " + bar.value.ToString("0.00"));
		}
		var collider = go.GetComponent<Collider>();
		// Any enabled collider makes the object a button, except grid cells, which carry Cell. A
		// toggle adds its state, as "Name:on" or "Name:off".
		if (collider != null && collider.enabled && go.GetComponent<Cell>() == null) {
			var toggle = go.GetComponent<UIToggle>();
			buttons.Add(go.name + (toggle == null ? "" : toggle.value ? ":on" : ":off"));
		}
		foreach (Transform child in t) {
			Widgets(child, buttons);
		}
	}

	/// <summary>
	/// The search starts at the direct parent, so a parent with a collider is the owner. With no
	/// collider above, the owner is the direct parent's name, or "" for a root.
	/// </summary>
	static string Owner(Transform t) {
		for (var p = t.parent; p != null; p = p.parent) {
			if (p.GetComponent<Collider>() != null) {
				return p.name;
			}
		}
		return t.parent == null ? "" : t.parent.name;
	}

	static readonly Dictionary<ItemType, char> itemMarks = new Dictionary<ItemType, char> {
		{ ItemType.Key, 'k' }, { ItemType.Potion, 'p' }, { ItemType.CellMagic, 'm' }, { ItemType.CellPotion, 'h' },
		{ ItemType.SpeedUp, 's' }, { ItemType.AttackUp, 'a' }, { ItemType.DefenseUp, 'd' },
	};

	/// <summary>
	/// The battle: `turn: ready` while it waits for a tap, the grid (top row first: # wall, _ hole, . floor,
	/// + floor the player can step to, G goal, @ player, E enemy, items by letter) and one line a unit and item.
	/// </summary>
	static void Grid() {
		var battle = Battle.Instance;
		var player = UnityEngine.Object.FindObjectOfType<JALTATOR.Player>();
		// Returns silently when there is no battle or player, or when the cells are not built yet
		// (Cells[0,0] is null).
		if (battle == null || player == null || battle.Cells[0, 0] == null) {
			return;
		}
		// Battle's private effects field is read by reflection; the turn is ready only while
		// Battle is enabled and that collection is empty.
		var effects = (ICollection)typeof(Battle).GetField("effects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(battle);
		Console.WriteLine("turn: " + (battle.enabled && effects.Count == 0 ? "ready" : "busy"));
		var enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
		// Items with no Position are left off both the map and the item list.
		var items = UnityEngine.Object.FindObjectsOfType<Item>().Where(i => i.Position != null).ToArray();
		var overlay = UnityEngine.Object.FindObjectOfType<JALTATOR.CellOverlay>().transform;
		var map = new char[Constants.stageWidth, Constants.stageHeight];
		for (int x = 0; x < Constants.stageWidth; x++) {
			for (int y = 0; y < Constants.stageHeight; y++) {
				var cell = battle.Cells[x, y];
				// Overlay children go column by column at index x * stageHeight + y; with a height
				// of 7, cell (2,3) is child 17.
				var tint = overlay.GetChild(x * Constants.stageHeight + y).GetComponent<SpriteRenderer>().color;
				// Precedence runs goal, wall, hole; after that, a floor tinted movableCellColor
				// prints '+' and any other floor prints '.'.
				map[x, y] = cell.isGoal ? 'G' : cell.type == CellType.Wall ? '#' : cell.type == CellType.Hole ? '_' : Same(tint, Constants.movableCellColor) ? '+' : '.';
			}
		}
		foreach (var item in items) {
			// Items overwrite the cell letter; a type missing from itemMarks prints '?'.
			map[item.Position.x, item.Position.y] = itemMarks.ContainsKey(item.type) ? itemMarks[item.type] : '?';
		}
		foreach (var enemy in enemies) {
			// Enemies are drawn after items and the player last, so later marks win on shared
			// cells. Mark fills the whole rectangle, so a 2x2 enemy shows four E's.
			Mark(map, enemy.position, 'E');
		}
		Mark(map, player.position, '@');
		// Each row is printed top row first, prefixed by its y, and then a line of x indexes
		// follows.
		for (int y = Constants.stageHeight - 1; y >= 0; y--) {
			Console.WriteLine(y + " " + string.Join(" ", Enumerable.Range(0, Constants.stageWidth).Select(x => map[x, y])));
		}
		Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, Constants.stageWidth)));
		// "speed-up" is shown only when actionPointSpeed exceeds 2.
		Console.WriteLine("player " + At(player.position) + " HP " + player.HP + "/" + player.MaxHP + " charge " + player.ChargeLevel + (player.HasKey ? " key" : "")
			+ (player.AttackBuff ? " attack-up" : "") + (player.DefenseBuff ? " defense-up" : "") + (player.actionPointSpeed > 2 ? " speed-up" : ""));
		foreach (var enemy in enemies) {
			var count = enemy.GetComponentsInChildren<SleepNumber>();
			// After "(Clone)" is removed, Substring(5) drops the first five characters of the
			// name. The count is shown only when the first SleepNumber has a sprite, with "Sleep"
			// taken out of its name.
			Console.WriteLine("enemy " + enemy.name.Replace("(Clone)", "").Substring(5) + " " + At(enemy.position) + " HP " + enemy.HP + "/" + enemy.MaxHP
				+ (enemy.Sleep ? " asleep" : " awake") + (count.Length > 0 && Sprite(count[0].transform) != "" ? " count " + Sprite(count[0].transform).Replace("Sleep", "") : ""));
		}
		foreach (var item in items) {
			Console.WriteLine("item " + item.type + " " + At(item.Position));
		}
		var goal = battle.GoalObject;
		// The goal is reported open when its animator's CurrentClip is "Unlock".
		Console.WriteLine("goal " + At(goal.Position) + (goal.GetComponent<Animator>().CurrentClip == "Unlock" ? " open" : ""));
		// Each damage number prints as its child sprite names joined together, with "Miss"
		// lowercased. Critical sprites are counted over the whole scene and reported once.
		var numbers = UnityEngine.Object.FindObjectsOfType<DamageNumber>().Select(n => string.Concat(n.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite == null ? "" : r.sprite.name)).Replace("Miss", "miss"));
		var criticals = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.sprite != null && r.sprite.name == "Critical");
		Console.WriteLine("numbers: " + string.Join(" ", numbers) + (criticals > 0 ? " critical" : ""));
		Console.WriteLine("effects: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<RemoveOnParticleSystemFinish>().Select(e => e.name.Replace("(Clone)", ""))));
		Console.WriteLine("afterimages: " + UnityEngine.Object.FindObjectsOfType<AfterImage>().Length);
	}

	/// <summary>
	/// Fills the rectangle with its max edges included, skipping cells outside the map.
	/// </summary>
	static void Mark(char[,] map, IntRect r, char mark) {
		for (int x = r.xMin; x <= r.xMax; x++) {
			for (int y = r.yMin; y <= r.yMax; y++) {
				if (x >= 0 && y >= 0 && x < map.GetLength(0) && y < map.GetLength(1)) {
					map[x, y] = mark;
				}
			}
		}
	}

	static string At(IntRect r) {
		return r.x + "," + r.y;
	}

	static string At(Point2 p) {
		return p.x + "," + p.y;
	}

	/// <summary>
	/// The absolute channel differences are summed and must stay under 0.01, so slight float drift
	/// in a tint still matches.
	/// </summary>
	static bool Same(Color a, Color b) {
		return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a) < 0.01f;
	}

	/// <summary>
	/// Returns "" when the transform is null or has no renderer or no sprite.
	/// </summary>
	static string Sprite(Transform t) {
		var r = t == null ? null : t.GetComponent<SpriteRenderer>();
		return r == null || r.sprite == null ? "" : r.sprite.name;
	}

	static IEnumerable<GameObject> Children(Transform t) {
		foreach (Transform c in t) {
			yield return c.gameObject;
		}
	}
}
