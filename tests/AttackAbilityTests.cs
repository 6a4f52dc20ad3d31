/*
 * Checks AttackAbility's targeting and damage on units made by MakeUnit, each a GameObject whose
 * Unit covers a size×size rectangle. The Battle's private player and enemies fields are filled by
 * reflection, so FindAllTargets sees these units without any floor being built. Each test starts
 * with EngineLoop.Reset, and the assembly attribute runs tests one at a time because engine state
 * such as the object list and Random is static.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AttackAbilityTests {
	/// <summary>
	/// A Unit whose attack and defense the test sets directly, with MaxHP fixed at 10.
	/// </summary>
	class Fighter : Unit {
		public int attack, defense;
		public override int Attack { get { return attack; } }
		public override int Defense { get { return defense; } }
		public override int HP { get; set; }
		public override int MaxHP { get { return 10; } }
	}

	static T MakeUnit<T>(int x, int y, int size) where T : Unit {
		var go = new GameObject(typeof(T).Name);
		new GameObject("Renderer").transform.parent = go.transform;
		var unit = go.AddComponent<T>();
		unit.size = size;
		unit.position = new IntRect(x, y, size, size);
		return unit;
	}

	static AttackAbility Ability(int reach, int area, bool cellMagic = false) {
		var ability = new GameObject("Ability").AddComponent<AttackAbility>();
		ability.reach = reach;
		ability.area = area;
		ability.cellMagic = cellMagic;
		return ability;
	}

	[Fact]
	public void ReachAndAreaCountFromRectangles() {
		EngineLoop.Reset();
		var player = MakeUnit<JALTATOR.Player>(2, 2, 1);
		var big = MakeUnit<Enemy>(3, 3, 2);
		var far = MakeUnit<Enemy>(5, 0, 1);
		var near = MakeUnit<Enemy>(1, 1, 1);
		var battle = new GameObject("Battle").AddComponent<Battle>();
		typeof(Battle).GetField("player", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(battle, player);
		var enemies = (List<Enemy>)typeof(Battle).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle);
		enemies.AddRange(new[] { big, far, near });

		var slash = Ability(1, 0);
		// Reach counts from rectangle edges: the player at (2,2) is one diagonal step from the 2x2
		// rectangle ending at (1,1), while far at (5,0) is three columns away.
		Assert.True(slash.IsAttackable(player, new IntRect(0, 0, 2, 2)));
		Assert.False(slash.IsAttackable(player, far.position));
		// Big covers (3,3) to (4,4), so (5,5) touches its corner and (6,2) is two columns off.
		Assert.True(slash.IsAttackable(big, new IntRect(5, 5, 1, 1)));
		Assert.False(slash.IsAttackable(big, new IntRect(6, 2, 1, 1)));
		// Area 0 at (4,4) takes only the unit covering that cell.
		Assert.Equal(new Unit[] { big }, slash.FindAllTargets(player, new Point2(4, 4)));

		var magic = Ability(0, 1, true);
		// Area 1 around the player's cell (2,2) takes big and near but not far, in the order the
		// enemies were added; the player, as attacker, is left out.
		Assert.Equal(new Unit[] { big, near }, magic.FindAllTargets(player, player.position.Center));
		// An enemy's area hits only the player, not the enemies beside it.
		Assert.Equal(new Unit[] { player }, magic.FindAllTargets(near, player.position.Center));

		// Cell magic leaves the charge level as it was, while the slash spends it back to 0.
		player.ChargeLevel = 2;
		magic.OnExecuted(player);
		Assert.Equal(2, player.ChargeLevel);
		slash.OnExecuted(player);
		Assert.Equal(0, player.ChargeLevel);
	}

	[Fact]
	public void DamageFollowsBuffsCriticalsAndMisses() {
		EngineLoop.Reset();
		var attacker = MakeUnit<Fighter>(0, 0, 1);
		var target = MakeUnit<Fighter>(1, 0, 1);
		attacker.attack = 10;
		target.defense = 4;
		var ability = Ability(1, 0);
		var plain = ability.GenerateDamage(attacker, target);
		Assert.True(plain.success && !plain.critical && plain.value > 1);
		attacker.AttackBuff = true;
		var buffed = ability.GenerateDamage(attacker, target);
		Assert.True(buffed.value > plain.value);
		target.DefenseBuff = true;
		var shielded = ability.GenerateDamage(attacker, target);
		Assert.True(shielded.value < buffed.value);
		attacker.criticalProbability = 1;
		var critical = ability.GenerateDamage(attacker, target);
		Assert.True(critical.critical && critical.value > shielded.value);

		attacker.criticalProbability = 0;
		attacker.attack = 1;
		// Attack 1 against defense 4 is still expected to deal exactly 1.
		Assert.Equal(1, ability.GenerateDamage(attacker, target).value);
		attacker.hitProbability = 0;
		var miss = ability.GenerateDamage(attacker, target);
		Assert.False(miss.success || miss.critical);
	}
}
