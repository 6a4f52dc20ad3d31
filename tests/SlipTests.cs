/*
 * Runs the whole game in this process through Program.Start and drives it with Program.Run
 * commands such as "wait" and "tap", then checks game state directly. Begin gives each test a
 * fresh PlayerPrefs file and a fixed random seed before starting the game with the given
 * arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameKit;
using Xunit;

/// <summary>
/// The mended slips and finds, each through the game as the host starts it, in this process.
/// </summary>
public class SlipTests {
	internal static void Begin(params string[] args) {
		// A new file named by a Guid means no progress saved by another test is loaded.
		UnityEngine.PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		// Seed 1 makes the random draws in each run repeat the same way.
		UnityEngine.Random.InitState(1);
		Program.Start(args);
	}

	[Fact]
	public void ReplayWithFewerStarsKeepsTheBetterCount() {
		Begin();
		GameData.Instance.stars[1] = 3;
		// Stage 1 already has 3 stars. After the battle result for stage 1 is shown, the stored
		// count must still be 3.
		BattleResultWipe.WipeIn(delegate {
			Locator.SharedInstance.ActivateController<BattleResultController>(new BattleResultArgument(true, 0, 0, Entity.Instance.stages[1], 1));
		}, true);
		Program.Run("wait 3");
		Assert.Equal(3, GameData.Instance.stars[1]);
	}

	[Fact]
	public void DeadAttackersQueuedAttackDoesNotLand() {
		Begin("battle", "1", "1");
		Program.Run("wait 2");
		// The player is read by reflection from Battle's non-public field named "player".
		var player = (JALTATOR.Player)typeof(Battle).GetField("player", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Battle.Instance);
		var enemy = UnityEngine.Object.FindObjectOfType<Enemy>();
		player.hitProbability = 1;
		// With HP at 0 and a hit probability of 1, the attack queued next would surely hit if it
		// were carried out. The enemy's full HP shows it was not.
		player.HP = 0;
		player.AttackScheme = new AttackAction { attacker = player, targetCell = enemy.position.Center, ability = player.cellMagic };
		Program.Run("wait 1");
		Assert.Equal(enemy.MaxHP, enemy.HP);
	}

	[Fact]
	public void TabSwitchWipeReturnsToWhereItCovers() {
		Begin();
		Program.Run("wait 3");
		Program.Run("tap TapStart");
		Program.Run("wait 1.2");
		// This is the wipe position after the start tap. After the tab switch the wipe must come
		// back to the same x.
		float x = SwitchingWipe.Instance.transform.localPosition.x;
		Program.Run("tap ShopButton");
		Program.Run("wait 1");
		Assert.Equal(x, SwitchingWipe.Instance.transform.localPosition.x);
	}

	[Fact]
	public void AfterImagesOfAnEnemyAtTheSceneRoot() {
		Begin("battle", "4", "3");
		Program.Run("wait 2");
		var free = Battle.Instance.Cells.Cast<Cell>().First(c => c.type == CellType.Floor && Battle.Instance.FindUnitByPosition(new IntRect(c.Position.x, c.Position.y, 1, 1), null) == null);
		var quick = Battle.Instance.CreateEnemy(EnemyType.Quick0, free.Position);
		// Detaching the enemy puts it at the scene root. The after-images with no parent must show
		// the enemy's current sprite.
		quick.transform.parent = null;
		Program.Run("wait 0.2");
		var sprite = quick.Renderer.GetComponent<UnityEngine.SpriteRenderer>().sprite;
		var copies = UnityEngine.Object.FindObjectsOfType<AfterImage>().Where(a => a.transform.parent == null).ToList();
		Assert.NotEmpty(copies);
		Assert.All(copies, a => Assert.Equal(sprite, a.GetComponent<UnityEngine.SpriteRenderer>().sprite));
	}
}
