using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One attack a unit can make: the player's slash of a charge level, the cell-magic item, or an
/// enemy's ability. Distances are in cells, counted as king moves between rectangles.
/// </summary>
public class AttackAbility : MonoBehaviour {
	public int reach = 1;						// from the attacker's rectangle to the target's
	public int area;							// radius around the target cell of the units hit
	public float power = 1;
	public int motionLevel;						// the player's Attack<N> clip; 0 none
	public int slashRank = -1;					// BattleResource slash effect; -1 none
	public bool cellMagic;

	const float buffRate = 1.5f;
	const float criticalRate = 2;

	public bool IsAttackable(Unit attacker, IntRect target) {
		return Distance(attacker.position, target) <= reach;
	}

	/// <summary>
	/// The player's attacks hit enemies and an enemy's hit the player; cell magic aimed at the
	/// player's own cell therefore hits the enemies around the player.
	/// </summary>
	public List<Unit> FindAllTargets(Unit attacker, Point2 targetCell) {
		var targets = new List<Unit>();
		var cell = new IntRect(targetCell.x, targetCell.y, 1, 1);
		foreach (var unit in Battle.Instance.AllUnits()) {
			if ((unit is Enemy) != (attacker is Enemy) && Distance(unit.position, cell) <= area) {
				targets.Add(unit);
			}
		}
		return targets;
	}

	public Damage GenerateDamage(Unit attacker, Unit target) {
		var damage = new Damage();
		damage.success = Random.Range(0, 100) < attacker.hitProbability * 100;
		if (!damage.success) {
			return damage;
		}
		float attack = attacker.Attack * power * (attacker.AttackBuff ? buffRate : 1);
		float defense = target.Defense * (target.DefenseBuff ? buffRate : 1);
		damage.value = System.Math.Max(1, (int)(attack - defense));
		damage.critical = Random.Range(0, 100) < attacker.criticalProbability * 100;
		if (damage.critical) {
			damage.value = (int)(damage.value * criticalRate);
		}
		return damage;
	}

	public void OnExecuted(Unit attacker) {
		var player = attacker as JALTATOR.Player;
		if (player != null && !cellMagic) {
			player.ChargeLevel = 0;
		}
	}

	public IEnumerator ProcessEffect(Unit attacker, Dictionary<Unit, Damage> damages) {
		foreach (var target in damages.Keys) {
			attacker.LookAt(target.transform.position);
			break;
		}
		if (attacker is JALTATOR.Player && motionLevel > 0) {
			// The swing's hit frame (PlayerSound.OnAttack) calls back.
			bool hit = false;
			attacker.PlayAttackMotion(motionLevel, delegate { hit = true; });
			while (!hit) {
				yield return null;
			}
		}
		if (slashRank >= 0) {
			foreach (var target in damages.Keys) {
				BattleResource.Instance.CreateSlashEffect(target.pivot.transform.position, slashRank);
			}
		}
		if (cellMagic) {
			BattleResource.Instance.CreateCellMagic();
		}
		yield return new WaitForSeconds(0.3f);
	}

	static int Distance(IntRect a, IntRect b) {
		int dx = System.Math.Max(0, System.Math.Max(b.xMin - a.xMax, a.xMin - b.xMax));
		int dy = System.Math.Max(0, System.Math.Max(b.yMin - a.yMax, a.yMin - b.yMax));
		return System.Math.Max(dx, dy);
	}
}
