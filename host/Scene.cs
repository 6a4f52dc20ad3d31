/*
 * Builds in code the whole object graph the game's controllers read, with one blank placeholder
 * sprite per name. It creates the Entity data asset parsed from Content, the registered resources,
 * the wipe and splash prefabs, the cameras and service objects, and the title, battle, result and
 * ending hierarchies, deactivating those four roots once built. Build brackets everything with
 * EngineLoop.BeginLoad and EndLoad. Go and Set read a flat spec in which each Type selects the
 * component that the following name/value pairs are written to by reflection. Convert adapts
 * values to the field types, and Asset marks objects as prefabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameKit;
using UnityEngine;
using static Content;

/// <summary>
/// The scene and the assets the editor would have saved, built in code with blank placeholder art.
/// UI roots stand at x 1000, away from the battle grid that Physics.Raycast looks at.
/// </summary>
static class Scene {
	/// <summary>
	/// Roots of each screen, reassigned on every Build.
	/// </summary>
	public static GameObject splash, title, top, menu, help, dialog, battle, result, ending;
	/// <summary>
	/// The BattleTest asset handed to BattleController; Program overwrites its stage and
	/// playerLevel for the battle command after Build.
	/// </summary>
	public static BattleTest test;
	/// <summary>
	/// One Sprite per name, so every Spr call with the same name returns the same instance; Build
	/// replaces the dictionary so a rebuild shares nothing with an earlier one.
	/// </summary>
	static Dictionary<string, Sprite> sprites;
	static readonly Vector3 ui = new Vector3(1000, 0, 0);

	public static void Build() {
		// The cache is cleared before loading so no sprite from a previous Build is handed out
		// again.
		sprites = new Dictionary<string, Sprite>();
		EngineLoop.BeginLoad();
		var entity = Entities();
		// Level 1, weapon id 1, shield id 1, five potions and stage 1; these entries are looked up
		// in entity, so Entities must run first.
		test = New<BattleTest>("playerLevel", 1, "weapon", entity.weapons[1], "shield", entity.shields[1], "potionCount", 5, "stage", entity.stages[1]);
		Resources.Register("BattleResource", MakeBattleResource());
		Resources.Register("TitleResource", New<TitleResource>("stageSelectItemPrefab", MakeStageItem(), "equipmentItemPrefab", MakeEquipmentItem()));
		Wipes();

		// The MainCamera tag is what lets Camera.main find this camera, which Program's cell
		// command converts positions with.
		var cam = Go("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), "orthographicSize", 5.5f, typeof(UICamera), typeof(WidthBasedCamera));
		cam.tag = "MainCamera";
		Go("BackgroundCamera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(UITablet));
		Go("ServiceManager", null, typeof(Camera), typeof(ServiceManager));
		Go("Locator", null, typeof(Locator));
		Go("HideNavigationBar", null, typeof(HideNavigationBar));
		Go("GoogleAnalyticsV3", null, typeof(GoogleAnalyticsV3));
		// The wipe's canvas sits at the UI offset, like the other UI roots.
		var wipe = Go("SwitchingWipe", null, ui, typeof(Canvas));
		Set(wipe, typeof(SwitchingWipe), "uiCamera", cam, "panel", Pic("WipePanel", wipe, "WipePanel"));
		splash = Go("SplashController", null, typeof(SplashController));
		BuildTitle();
		BuildBattle();
		BuildResult();
		ending = Go("Ending", null, ui, typeof(Ending));
		// Ending's Show clip lasts 10 s and fires OnFinishedAnimation at its very end.
		Clips(ending, "Idle", 0, "Show", 10, Ev(10, "OnFinishedAnimation"));
		Label("Staffroll", ending, "Thanks for playing | Staff: the team");
		Button("SkipButton", ending, On(ending, "OnSkip"));
		// The same Ending object serves both as the controller's root and as its ending component.
		Go("EndingController", null, typeof(EndingController), "rootObject", ending, "ending", ending);
		ending.SetActive(false);
		EngineLoop.EndLoad();
	}

	static Entity Entities() {
		var entity = New<Entity>();
		// Each cell kind becomes one prefab named and drawn after itself; all areas share these
		// three, and only their background and ground sprites differ.
		GameObject CellPrefab(string name) => Asset(Go(name, null, typeof(Cell), typeof(BoxCollider), typeof(SpriteRenderer), "sprite", Spr(name)));
		GameObject floor = CellPrefab("Floor"), wall = CellPrefab("Wall"), wallTop = CellPrefab("WallTop");
		foreach (var area in Enum.GetValues<AreaType>()) {
			entity.areas[area] = New<Area>("background", Spr(area + "Background"), "ground", Spr(area + "Ground"), "cellPrefab", floor, "wallTopPrefab", wallTop, "wallPrefab", wall);
		}
		// No enemy drops None, so it has no prefab.
		foreach (var type in Enum.GetValues<ItemType>().Where(t => t != ItemType.None)) {
			// Each item prefab's sprite has the same name as the item type, and its Item component
			// carries that type.
			entity.items[type] = Asset(Go("Item" + type, null, typeof(SpriteRenderer), "sprite", Spr(type.ToString()), typeof(Billboard), typeof(Item), "type", type));
		}
		// Enemy prefabs are keyed by the first cell of their row, which names the EnemyType.
		foreach (var r in Rows(Enemies)) {
			entity.enemies[E<EnemyType>(r[0])] = MakeEnemy(r);
		}
		// The limit of 6 keeps a display name with spaces together as the last cell.
		foreach (var r in Rows(Equipments, 6)) {
			var type = E<EquipmentType>(r[1]);
			// The strength column is written to attack for weapons and to defense for shields.
			// Weapons and shields both use ids 1 to 6, so they go into separate dictionaries.
			var e = New<Equipment>("id", I(r[0]), "type", type, "price", I(r[2]), type == EquipmentType.Weapon ? "attack" : "defense", I(r[3]), "starCount", I(r[4]), "displayName", r[5]);
			(type == EquipmentType.Weapon ? entity.weapons : entity.shields)[e.id] = e;
		}
		foreach (var r in Rows(Stages)) {
			var area = E<AreaType>(r[1]);
			// The display name is the area plus the stage's place within its five-stage area:
			// stage 7 gives (7−1)%5+1 = 2, so "Town 2", and stage 35 gives "DarkCastle 5".
			var stage = New<Stage>("id", I(r[0]), "area", area, "displayName", area + " " + ((I(r[0]) - 1) % 5 + 1), "floorCount", I(r[2]), "floorType", E<FloorType>(r[3]),
				"enemyTypes", List<EnemyType>(r[4]), "enemyCount", I(r[5]), "itemTypes", List<ItemType>(r[6]), "itemCount", I(r[7]), "hasBoss", r[8] != "-");
			// A "-" boss cell sets hasBoss to false and leaves boss at its default value.
			if (stage.hasBoss) {
				stage.boss = E<EnemyType>(r[8]);
			}
			entity.stages[stage.id] = stage;
		}
		Resources.Register("Entity", entity);
		return entity;
	}

	static GameObject MakeEnemy(string[] r) {
		// The centre is half the span of the cells the enemy covers: size 2 gives (0.5, 0.5, 0),
		// the middle of its 2×2 cells, while size 1 gives the origin. Both the renderer and the
		// pivot are placed there.
		int size = I(r[9]);
		var center = new Vector3((size - 1) / 2f, (size - 1) / 2f, 0);
		var go = Go("Enemy" + r[0], null);
		// The clip lengths, in seconds, are the only timing these enemy animations have.
		Clips(go, "Idle", 0, "Damage", 0.3f, "Destroy", 0.5f, "Evolve", 1);
		var look = Go("Renderer", go, center, typeof(SpriteRenderer), "sprite", Spr(r[0]), typeof(Billboard));
		// Only the Quick kinds get an after-image trail on their renderer.
		if (r[0].StartsWith("Quick")) {
			Set(look, typeof(AfterImageEmitter), "emitRate", 0.1f, "endColor", Color.clear, "lifeTime", 0.3f, "prefabRoot", go);
		}
		// Cells map by index as the column comment in Content lists them. "1" flags become true.
		// An evolve cell of "-" gives evolvable false and the default EnemyType. The ability is a
		// child object whose reach, area and power come from cells 14 to 16.
		Set(go, typeof(Enemy), "hp", I(r[1]), "attack", I(r[2]), "defense", I(r[3]), "level", I(r[4]), "experience", F(r[5]), "money", I(r[6]),
			"drop", E<ItemType>(r[7]), "dropProbability", I(r[8]), "size", size, "moveType", r[10] == "1" ? MoveType.Air : MoveType.Land,
			"fourDirectionsMove", r[11] == "1", "actionPointSpeed", I(r[12]), "attackPointCost", I(r[13]),
			"ability", Go("Ability", go, typeof(AttackAbility), "reach", I(r[14]), "area", I(r[15]), "power", F(r[16])),
			"hitProbability", F(r[17]), "criticalProbability", F(r[18]), "movable", r[19] == "1", "senior", r[20] == "1",
			"evolvable", r[21] != "-", "evolve", r[21] != "-" ? E<EnemyType>(r[21]) : default, "pivot", Go("Pivot", go, center));
		return Asset(go);
	}

	/// <summary>
	/// The player (battle prefab and the menu's demos): slashes by charge level 0-3, the sprite's Attack1-5 swings
	/// whose hit frame sends OnAttack to its PlayerSound.
	/// </summary>
	static GameObject MakePlayer(string name, GameObject parent) {
		// Hierarchy: the player root, a billboarded Renderer, and under that the Sprite that holds
		// the animator and PlayerSound.
		var go = Go(name, parent);
		var sprite = Go("Sprite", Go("Renderer", go, typeof(Billboard)), typeof(SpriteRenderer), "sprite", Spr("Player"), typeof(PlayerSound));
		// Idle comes first, so it becomes the animator's default state.
		var clips = new List<object> { "Idle", 0 };
		for (int i = 1; i <= 5; i++) {
			// Attack1 to Attack5 each last 0.4 s and send OnAttack at 0.2 s with the swing number
			// as the argument.
			clips.AddRange(new object[] { "Attack" + i, 0.4f, Ev(0.2f, "OnAttack", i) });
		}
		Clips(sprite, clips.Concat(new object[] { "Damage", 0.3f, "Die", 0.5f }).ToArray());
		// Slash i for charge level 0 to 3 has power 1 + 0.5i, giving 1, 1.5, 2 and 2.5. Its area
		// is i/3 in integer division, giving 0, 0, 0 and 1, so only the full charge hits an area.
		// The three charge effects do not play on awake and last 1e6 s once started.
		Set(go, typeof(JALTATOR.Player), "hitProbability", 0.95f, "criticalProbability", 0.1f,
			"slashes", Enumerable.Range(0, 4).Select(i => Go("Slash" + i, go, typeof(AttackAbility), "power", 1 + 0.5f * i, "area", i / 3, "motionLevel", i + 1, "slashRank", i)).ToArray(),
			"cellMagic", Go("CellMagic", go, typeof(AttackAbility), "reach", 0, "area", 2, "power", 1.5f, "cellMagic", true),
			"chargeEffects", Enumerable.Range(1, 3).Select(i => Go("Charge" + i, go, typeof(ParticleSystem), "playOnAwake", false, "duration", 1e6f)).ToArray(),
			"buffIconRenderer", Go("BuffIcon", go, new Vector3(0.3f, 0.4f, -0.1f), typeof(SpriteRenderer)),
			"attackUpIcon", Spr("AttackUpIcon"), "defenseUpIcon", Spr("DefenseUpIcon"), "speedUpIcon", Spr("SpeedUpIcon"),
			"animationEventProcessor", sprite, "pivot", Go("Pivot", go));
		return go;
	}

	static BattleResource MakeBattleResource() {
		// The boss effect is removed only when its children's particles are done too, because of
		// checkWithChildren.
		var boss = MakeEffect("BossDestroyEffect", 1.5f);
		Set(boss, typeof(RemoveOnParticleSystemFinish), "checkWithChildren", true);
		for (int i = 0; i < 3; i++) {
			// Debris forces have x = i − 1, so the three pieces fly left, straight up and right,
			// each with an upward force of 3.
			Go("Debris" + i, boss, typeof(SpriteRenderer), "sprite", Spr("Debris"), typeof(Impluse), "force", new Vector3(i - 1, 3, 0), "torque", new Vector3(0, 0, 1));
		}
		var gauge = Go("LifeGauge", null, typeof(Billboard));
		// The green bar sits below the unit and in front of it (z −0.1), drawn at order 5.
		Set(gauge, typeof(Gauge), "greenGaugeSprite", Go("Green", gauge, new Vector3(0, -0.45f, -0.1f), typeof(SpriteRenderer), "sprite", Spr("GaugeGreen"), typeof(RendererSort), "orderInLayer", 5));
		// Damage digits come from sprites named "0" to "9", indexed by digit and spaced 0.25
		// apart. The same asset's missPrefab shows a miss.
		return New<BattleResource>(
			"damagePrefab", Asset(Go("DamageNumber", null, typeof(DamageNumber), "setting", New<UI2DSpriteNumberSetting>("numberSprites", Enumerable.Range(0, 10).Select(i => Spr(i.ToString())).ToArray()),
				"spriteDistance", 0.25f, "zOffset", -1f, "prefab", Asset(Go("Digit", null, typeof(SpriteRenderer), typeof(Billboard))), "missPrefab", Asset(Go("Miss", null, typeof(SpriteRenderer), "sprite", Spr("Miss"))))),
			"criticalEffectPrefab", Asset(Go("Critical", null, typeof(SpriteRenderer), "sprite", Spr("Critical"), typeof(RendererSort), "orderInLayer", 20)),
			"cellOverlayPrefab", Asset(Go("Overlay", null, typeof(SpriteRenderer), typeof(RendererSort), "orderInLayer", 1)),
			"cellMagicEffectPrefab", Asset(MakeEffect("CellMagicEffect", 1)), "healEffectPrefab", Asset(MakeEffect("HealEffect", 0.5f)), "buffEffectPrefab", Asset(MakeEffect("BuffEffect", 0.5f)),
			"destroyEffectPrefab", Asset(MakeEffect("DestroyEffect", 0.5f)), "bossDestroyEffectPrefab", Asset(boss),
			"slashEffectPrefabs", Enumerable.Range(0, 4).Select(i => Asset(MakeEffect("Slash" + i, 0.3f))).ToArray(),
			"sleepCountPrefab", Asset(Go("SleepNumber", null, new Vector3(0.35f, 0.35f, -0.1f), typeof(SleepNumber), "sprites", Enumerable.Range(0, 6).Select(i => Spr("Sleep" + i)).ToArray(), typeof(RendererSort), "orderInLayer", 10)),
			"unitLifeGaugePrefab", Asset(gauge));
	}

	// An effect that removes itself once its particles are done.
	static GameObject MakeEffect(string name, float duration) {
		return Go(name, null, typeof(ParticleSystem), "duration", duration, typeof(RemoveOnParticleSystemFinish), typeof(Billboard));
	}

	/// <summary>
	/// The stage list item shows a name, three star pictures that switch between StarOn and
	/// StarOff, and a "New" marker.
	/// </summary>
	static GameObject MakeStageItem() {
		var item = Go("StageItem", null, typeof(BoxCollider));
		Clips(item, "Idle", 0, "Appear", 0.5f);
		Set(item, typeof(StageSelectItem), "stageNameLabel", Label("StageName", item), "starSprites", Stars(item), "newLabel", Pic("New", item, "New"),
			"positiveStarSprite", Spr("StarOn"), "negativeStarSprite", Spr("StarOff"), "effectPrefab", Asset(Go("NewStageEffect", null, typeof(UIAnchor))));
		return Asset(item);
	}

	static GameObject MakeEquipmentItem() {
		// The item's UI2DSprites holds the valid sprite first and the invalid sprite second.
		var item = Go("EquipmentItem", null, typeof(BoxCollider), typeof(UIButton), typeof(UI2DSprite), "sprite2D", Spr("ItemValid"), typeof(UI2DSprites), "sprites", new[] { Spr("ItemValid"), Spr("ItemInvalid") });
		var price = Go("Price", item);
		var invalid = Go("Invalid", item);
		Set(item, typeof(EquipmentItem), "name", Label("Name", item), "value", Label("Value", price), "price", price, "valid", Go("Valid", item), "invalid", invalid,
			"remainingStar", Label("RemainingStar", invalid), "newIcon", Pic("New", item, "New"), "soldOutIcon", Pic("SoldOut", item, "SoldOut"), "equipped", Pic("Equipped", item, "Equipped"));
		// The three markers are built active and then hidden, so a fresh item shows none of them;
		// Find looks for direct children by name.
		foreach (var icon in new[] { "New", "SoldOut", "Equipped" }) {
			item.transform.Find(icon).gameObject.SetActive(false);
		}
		return Asset(item);
	}

	static void Wipes() {
		// The wipes stand at z −5, between the camera at −10 and the battle's ground at 1 and
		// background at 5.
		var tw = Go("TitleWipe", null, new Vector3(0, 0, -5));
		Set(tw, typeof(TitleWipe), "blind", Go("Blind", tw, typeof(SpriteRenderer), "sprite", Spr("Blind"), "color", Color.black));
		Resources.Register("Wipe/TitleWipe", Asset(tw));
		var bw = Go("BattleWipe", null, new Vector3(0, 0, -5));
		// There are floor number sprites Floor1 to Floor5, matching the most floors any stage has,
		// which is 5 for stage 35.
		Set(bw, typeof(BattleWipe), "numbers", Enumerable.Range(1, 5).Select(i => Spr("Floor" + i)).ToArray(),
			"number", Go("Number", bw, typeof(SpriteRenderer)), "frame", Go("Frame", bw, typeof(SpriteRenderer)), "board", Go("Board", bw, typeof(SpriteRenderer)));
		// WipeIn completes at 0.5 s. WipeOut lasts 1 s, changes its sorting order halfway and
		// completes at the end.
		Clips(bw, "Idle", 0, "WipeIn", 0.5f, Ev(0.5f, "OnCompleteWipeIn"), "WipeOut", 1, Ev(0.5f, "OnChangeSortingOrder"), Ev(1, "OnCompleteWipeOut"));
		Resources.Register("Wipe/BattleWipe", Asset(bw));
		var rw = Go("BattleResultWipe", null, new Vector3(0, 0, -5));
		Set(rw, typeof(BattleResultWipe), "message", Go("Message", rw, typeof(SpriteRenderer)), "spriteSucceeded", Spr("Succeeded"), "spriteFailed", Spr("Failed"));
		// There is one pair of wipe-in and wipe-out clips for each outcome, each firing its
		// completion event at its last moment.
		Clips(rw, "Idle", 0, "WipeIn.Succeeded", 1, Ev(1, "OnCompleteWipeIn"), "WipeIn.Failed", 1, Ev(1, "OnCompleteWipeIn"),
			"WipeOut.Succeeded", 0.5f, Ev(0.5f, "OnCompleteWipeOut"), "WipeOut.Failed", 0.5f, Ev(0.5f, "OnCompleteWipeOut"));
		Resources.Register("Wipe/BattleResultWipe", Asset(rw));
		var root = Go("SplashRoot", null);
		// The logo's 2 s Show clip fires one event at its start and one at its end.
		Clips(Go("Logo", root, typeof(UI2DSprite), "sprite2D", Spr("Logo"), typeof(Logo)), "Show", 2, Ev(0, "OnStartedAnimation"), Ev(2, "OnFinishedAnimation"));
		Resources.Register("Splash/SplashRoot", Asset(root));
	}

	static void BuildTitle() {
		// Title hangs at the UI offset, and Go places its children at their parent's origin.
		title = Go("Title", null, ui);
		Go("TitleController", null, typeof(TitleController), "rootObject", title);
		top = Go("Top", title, typeof(TopController));
		var logo = Go("TopLogo", top, typeof(UI2DSprite), "sprite2D", Spr("TitleLogo"));
		Set(logo, typeof(TopLogo), "effectPrefab", Asset(Go("LogoSmoke", null, typeof(SpriteRenderer), "sprite", Spr("Smoke"))), "spooky", Go("Spooky", logo));
		Clips(logo, "Idle", 0, "Show", 1, Ev(0.5f, "OnAppearSpooky"));
		// The label fades from alpha 0 over 1 s, and its collider and UIButton make it the tap
		// target that starts the game.
		var tapStart = Go("TapStart", top, typeof(UILabel), "text", "Tap to start", typeof(TweenAlpha), "from", 0f, "duration", 1f, typeof(BoxCollider), typeof(UIButton), "onClick", new[] { On(top, "OnPressTapStart") });
		Set(top, typeof(TopController), "tapStart", tapStart, "topLogo", logo);
		Button("AchievementButton", top, On(top, "OnPressAchievement"));
		Button("LeaderboardButton", top, On(top, "OnPressLeaderboard"));
		Button("HelpButton", top, On(top, "OnPressHelp"));
		Button("CloseButton", top, On(top, "OnPressCloseBtn"));
		var sound = Go("SoundToggle", top, typeof(BoxCollider), typeof(SoundToggleButton), typeof(UIToggle));
		// The toggle's handler is added after SoundToggleButton exists, because On finds its
		// method on the object's current components.
		Set(sound, typeof(UIToggle), "onChange", new[] { On(sound, "OnTap") });

		menu = Go("Menu", title, typeof(MenuController));
		var header = Go("Header", menu, typeof(HeaderController));
		Set(header, typeof(HeaderController), "levelLabel", Label("Level", header), "moneyLabel", Label("Money", header), "staminaChargeLabel", Label("StaminaTimer", header),
			"experienceGauge", Pic("ExperienceGauge", header, "Gauge"), "staminaLamps", Enumerable.Range(0, 5).Select(i => Pic("Stamina" + i, header, "StaminaOn")).ToArray(),
			"positiveStaminaSprite", Spr("StaminaOn"), "negativeStaminaSprite", Spr("StaminaOff"), "starCountLabel", Label("Stars", header));
		Button("TweetButton", header, On(header, "OnPressTweetBtn"));
		var footer = Go("Footer", menu, typeof(FooterController));
		// Each footer tab calls OnPress<Tab>Button on the footer. On throws if that method is
		// missing, so a renamed handler fails during Build.
		foreach (var tab in new[] { "StageSelect", "Shop", "Status", "Top" }) {
			Button(tab + "Button", footer, On(footer, "OnPress" + tab + "Button"));
		}
		var stageSelect = Go("StageSelect", menu);
		// A vertical grid of five per line, with 600×120 cells, inside a scroll view.
		var list = Go("StageList", stageSelect, typeof(UIPanel), typeof(UIGrid), "arrangement", UIGrid.Arrangement.Vertical, "maxPerLine", 5, "cellWidth", 600f, "cellHeight", 120f, typeof(UIScrollView));
		var pages = Go("StagePages", stageSelect, typeof(ScrollViewWithArrows));
		Set(pages, typeof(ScrollViewWithArrows), "panel", list, "leftArrow", Button("LeftArrow", pages, On(pages, "OnPressLeftArrow")), "rightArrow", Button("RightArrow", pages, On(pages, "OnPressRightArrow")));
		// There is one area header per AreaType, named by the enum's number and drawn with the
		// sprite "Area" plus the enum's name.
		Set(stageSelect, typeof(StageSelectController), "page", pages, "scrollView", list, "player", MakePlayer("StageDemoPlayer", stageSelect),
			"areaHeaders", Enum.GetValues<AreaType>().Select(a => Pic("AreaHeader" + (int)a, stageSelect, "Area" + a)).ToArray());
		var shop = Go("Shop", menu, typeof(ShopController));
		GameObject Grid(string name) => Go(name, shop, typeof(UIGrid), "arrangement", UIGrid.Arrangement.Vertical, "cellHeight", 120f, typeof(UIScrollView));
		Set(shop, typeof(ShopController), "grids", new[] { Grid("WeaponGrid"), Grid("ShieldGrid") });
		// Both tabs share toggle group 1; WeaponTab starts on.
		Go("WeaponTab", shop, typeof(BoxCollider), typeof(UIToggle), "group", 1, "value", true, "onChange", new[] { On(shop, "OnChangeWeapon") });
		Go("ShieldTab", shop, typeof(BoxCollider), typeof(UIToggle), "group", 1, "onChange", new[] { On(shop, "OnChangeShield") });
		var status = Go("Status", menu);
		Set(status, typeof(StatusWindowController), "HPLabel", Label("HP", status), "attackLabel", Label("Attack", status), "weaponLabel", Label("Weapon", status),
			"defenseLabel", Label("Defense", status), "shieldLabel", Label("Shield", status), "levelLabel", Label("Level", status), "experienceLabel", Label("NextLevel", status),
			"experienceGauge", Pic("ExperienceGauge", status, "Gauge"), "player", MakePlayer("StatusDemoPlayer", status));
		Set(menu, typeof(MenuController), "stageSelect", stageSelect, "shopObject", shop, "status", status, "headerObject", header, "footerObject", footer);

		dialog = Go("Dialog", title, typeof(TitleDialogController));
		var stage = Go("StageConfirm", dialog);
		Set(stage, typeof(TitleDialogStageConfirmController), "parent", dialog, "stageName", Label("StageName", stage));
		Button("StageOkButton", stage, On(stage, "OnPressOkBtn"));
		var buy = Go("ShopConfirm", dialog);
		Set(buy, typeof(TitleDialogShopConfirmController), "parent", dialog, "name", Label("EquipmentName", buy), "beforeValue", Label("Before", buy), "afterValue", Label("After", buy),
			"price", Label("Price", buy), "type", Go("TypeIcon", buy, typeof(UI2DSprite), typeof(UI2DSprites), "sprites", new[] { Spr("WeaponIcon"), Spr("ShieldIcon") }));
		Button("BuyOkButton", buy, On(buy, "OnPressOkBtn"));
		var exit = Go("ExitConfirm", dialog, typeof(TitleDialogExitConfirmController), "parent", dialog);
		Label("ExitMessage", exit, "Quit the game?");
		Button("ExitOkButton", exit, On(exit, "OnPressOkBtn"));
		Button("ExitCancelButton", exit, On(dialog, "OnPressCloseBtn"));
		var other = Go("Other", dialog);
		Set(other, typeof(TitleDialogOtherController), "parent", dialog, "message", Go("Message", other, typeof(UI2DSprite), typeof(UI2DSprites), "sprites", new[] { Spr("TweetMessage"), Spr("RejectMessage") }));
		// The share sheet's completion is what reaches MenuController.OnCompleteTweet; here the tap stands for it.
		Button("TweetOkButton", other, On(menu, "OnCompleteTweet"), On(dialog, "OnPressCloseBtn"));
		Set(dialog, typeof(TitleDialogController), "stageConfirmController", stage, "shopConfirmController", buy, "exitConfirmController", exit, "otherController", other,
			"background", Pic("DialogBackground", dialog, "DialogBackground"), "closeBtn", Button("DialogCloseButton", dialog, On(dialog, "OnPressCloseBtn")));

		help = Go("Help", title, typeof(HelpController));
		Label("HelpText", help, "Tap a cell to walk, an enemy in reach to attack; take the key to the goal.");
		Button("HelpCloseButton", help, On(help, "OnPressCloseBtn"));
		var staffroll = Go("StaffrollTrigger", title, typeof(SpriteRenderer), "sprite", Spr("StaffrollTrigger"));
		Set(staffroll, typeof(Staffroll), "staffroll", Label("Credits", staffroll, "Staff: the team"));
		Set(title, typeof(Title), "topObject", top, "menu", menu, "dialog", dialog, "shop", shop, "help", help, "staffrollTrigger", staffroll);
		title.SetActive(false);
	}

	static void BuildBattle() {
		battle = Go("Battle", null);
		// The arrow sprite fields are named by direction plus "Sprite", as in upSprite or
		// downLeftSprite, and are filled one by one on the same component.
		var overlay = Go("CellOverlay", battle, typeof(JALTATOR.CellOverlay), "defaultSprite", Spr("Overlay"));
		foreach (var arrow in new[] { "up", "down", "right", "left", "upRight", "upLeft", "downRight", "downLeft" }) {
			Set(overlay, typeof(JALTATOR.CellOverlay), arrow + "Sprite", Spr("Arrow" + arrow));
		}
		var view = Go("BattleUI", battle, ui, typeof(BattleUI));
		var charge = Go("ChargeGauge", view, typeof(ChargeGaugeController));
		Set(charge, typeof(ChargeGaugeController), "gauges", Enumerable.Range(0, 4).Select(i => Pic("Charge" + i, charge, "Charge")).ToArray());
		Set(view, typeof(BattleUI), "chargeGaugeController", charge, "hpLabel", Label("HP", view), "levelLabel", Label("Level", view), "potionCountLabel", Label("Potions", view),
			"HPGauge", Pic("HPGauge", view, "Gauge"), "floorLabel", Label("Floor", view), "moneyLabel", Label("Money", view), "healItemEffectObject", Pic("HealItemEffect", view, "Potion"));
		var goal = Go("Goal", null, typeof(Cell), typeof(BoxCollider), typeof(SpriteRenderer), "sprite", Spr("Goal"));
		Clips(goal, "Idle", 0, "Unlock", 0.5f);
		// Battle's component is created with enabled set to false through its property; the rest
		// of its wiring points at the children made here.
		Set(battle, typeof(Battle), "enabled", false, "playerPrefab", Asset(MakePlayer("Player", null)), "goalPrefab", Asset(goal), "UI", view,
			"input", Go("BattleInput", battle, typeof(BattleInput)), "cellOverlay", overlay,
			"background", Go("Background", battle, new Vector3(0, 0, 5), typeof(SpriteRenderer)), "ground", Go("Ground", battle, new Vector3(0, 0, 1), typeof(SpriteRenderer)));
		Button("PotionButton", view, On(battle, "OnPressPotionButton"));
		// The controller gets the shared test asset that Program can retarget.
		Go("BattleController", null, typeof(BattleController), "rootObject", battle, "test", test);
		battle.SetActive(false);
	}

	static void BuildResult() {
		result = Go("BattleResult", null, ui);
		var stars = Go("Stars", result);
		// The three stars start inactive, with one active sprite and one inactive sprite for all
		// of them.
		Set(stars, typeof(UI2DSpriteArray), "sprites", Stars(stars), "activeSprites", new[] { Spr("StarOn") }, "inactiveSprites", new[] { Spr("StarOff") }, "actives", new[] { false, false, false });
		Set(result, typeof(BattleResult), "stageName", Label("StageName", result), "levelLabel", Label("Level", result), "experienceLabel", Label("Experience", result),
			"previousHPLabel", Label("PrevHP", result), "currentHPLabel", Label("HP", result), "previousAttackLabel", Label("PrevAttack", result), "currentAttackLabel", Label("Attack", result),
			"previousDefenseLabel", Label("PrevDefense", result), "currentDefenseLabel", Label("Defense", result), "moneyLabel", Label("Money", result),
			"experiencePercent", Label("ExperiencePercent", result), "experienceBar", Go("ExperienceBar", result, typeof(UIProgressBar)),
			"background", Pic("ResultBackground", result, null), "succeeded", Spr("Succeeded"), "failed", Spr("Failed"), "star", stars);
		Clips(result, "Idle", 0, "Levelup", 0.5f);
		Button("OkButton", result, On(result, "OnPressSubmit"));
		Go("BattleResultController", null, typeof(BattleResultController), "rootObject", result, "battleResult", result);
		result.SetActive(false);
	}

	/// <summary>
	/// Three star pictures that start as StarOff.
	/// </summary>
	static GameObject[] Stars(GameObject parent) {
		return Enumerable.Range(0, 3).Select(i => Pic("Star" + i, parent, "StarOff")).ToArray();
	}

	// ---- the one helper that makes an object, and its small companions ----

	/// <summary>
	/// An object under parent. Each spec item is a Vector3 (local position), a Type (that component, added unless
	/// there), or a field name followed by its value, set on the last component named (private serialized
	/// fields too; a GameObject given for a component field gives its component of that type).
	/// </summary>
	static GameObject Go(string name, GameObject parent, params object[] spec) {
		// A child is put back at its parent's origin; a Vector3 in spec then moves it relative to
		// the parent.
		var go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return Set(go, spec);
	}

	static GameObject Set(GameObject go, params object[] spec) {
		// The spec must name a Type before its first name/value pair, since pairs are written to
		// the last Type named.
		object target = null;
		for (int i = 0; i < spec.Length; i++) {
			if (spec[i] is Vector3 v) {
				go.transform.localPosition = v;
			} else if (spec[i] is Type t) {
				// An existing component is reused rather than duplicated, so Set can add fields
				// later to a component Go created.
				target = go.GetComponent(t) ?? go.AddComponent(t);
			} else {
				// The value is the item after the name, and ++i consumes it so the loop moves on
				// to the next spec item.
				Field(target, (string)spec[i], spec[++i]);
			}
		}
		return go;
	}

	/// <summary>
	/// fields alternates name and value; an odd count leaves a name without its value.
	/// </summary>
	static T New<T>(params object[] fields) where T : ScriptableObject, new() {
		var asset = ScriptableObject.CreateInstance<T>();
		for (int i = 0; i < fields.Length; i += 2) {
			Field(asset, (string)fields[i], fields[i + 1]);
		}
		return asset;
	}

	internal static void Field(object target, string name, object value) {
		// DeclaredOnly, combined with walking BaseType, also finds the private fields of base
		// classes, which a plain lookup on the derived type does not return.
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(name, flags);
			// At each class level a field wins over a property of the same name; a read-only
			// property is passed over and the search goes on to the base class.
			if (f != null) {
				f.SetValue(target, Convert(value, f.FieldType));
				return;
			}
			var p = t.GetProperty(name, flags);
			if (p != null && p.CanWrite) {
				p.SetValue(target, Convert(value, p.PropertyType));
				return;
			}
		}
		// The error names the type of the target that lacks the field.
		throw new ArgumentException(target.GetType().Name + " has no field " + name);
	}

	static object Convert(object value, Type type) {
		// Values that already fit the type, and null, are passed through unchanged.
		if (value == null || type.IsInstanceOfType(value)) {
			return value;
		}
		// A GameObject given for a component field becomes that object's component of the field's
		// type.
		if (value is GameObject go && typeof(Component).IsAssignableFrom(type)) {
			return go.GetComponent(type);
		}
		if (value is Array a) {
			// The element type comes from the array type itself, or else from the first generic
			// argument, as with List<bool>.
			var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			var array = Array.CreateInstance(element, a.Length);
			for (int i = 0; i < a.Length; i++) {
				array.SetValue(Convert(a.GetValue(i), element), i);
			}
			// Collections other than arrays are built from the converted array, so new[] { false,
			// false } can fill a List<bool> field.
			return type.IsArray ? array : Activator.CreateInstance(type, new object[] { array });
		}
		// Anything else is converted by ChangeType, for example the int 5 into an int field or 0
		// into a float field.
		return System.Convert.ChangeType(value, type);
	}

	static GameObject Asset(GameObject go) {
		EngineLoop.MakeAsset(go);
		return go;
	}

	/// <summary>
	/// Clips for go's Animator (the first is its default state): a name, a length, then that clip's events.
	/// </summary>
	static void Clips(GameObject go, params object[] spec) {
		// Clips may be added to an Animator that already exists.
		var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		for (int i = 0; i < spec.Length;) {
			string name = (string)spec[i++];
			// ToSingle lets lengths be written as ints like 0 or 10.
			float length = System.Convert.ToSingle(spec[i++]);
			var events = new List<AnimationEvent>();
			// Every AnimationEvent that follows a clip's length belongs to that clip, until the
			// next clip name.
			while (i < spec.Length && spec[i] is AnimationEvent e) {
				events.Add(e);
				i++;
			}
			animator.AddClip(name, length, events.ToArray());
		}
	}

	static AnimationEvent Ev(float time, string function, object argument = null) {
		return new AnimationEvent(time, function, argument);
	}

	/// <summary>
	/// A handler on go, as the inspector wires a UIButton or UIToggle to a script's method.
	/// </summary>
	static EventDelegate On(GameObject go, string method) {
		// The first MonoBehaviour that has a method of that name, public or not, receives the
		// call.
		foreach (var c in go.GetComponents<MonoBehaviour>()) {
			if (c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) {
				return new EventDelegate(c, method);
			}
		}
		// A missing handler stops Build with the object's name and the method's.
		throw new ArgumentException(go.name + " has no handler " + method);
	}

	static GameObject Button(string name, GameObject parent, params EventDelegate[] onClick) {
		// The box collider lets taps reach the button, and every delegate given runs on click.
		return Go(name, parent, typeof(BoxCollider), typeof(UIButton), "onClick", onClick);
	}

	static GameObject Label(string name, GameObject parent, string text = "") {
		return Go(name, parent, typeof(UILabel), "text", text);
	}

	static GameObject Pic(string name, GameObject parent, string sprite) {
		// A null sprite name leaves the picture blank, as the result screen's background is.
		return Go(name, parent, typeof(UI2DSprite), "sprite2D", sprite == null ? null : Spr(sprite));
	}

	static Sprite Spr(string name) {
		Sprite sprite;
		if (!sprites.TryGetValue(name, out sprite)) {
			// Each placeholder Sprite carries only its name and is created on first use.
			sprites[name] = sprite = new Sprite { name = name };
		}
		return sprite;
	}
}
