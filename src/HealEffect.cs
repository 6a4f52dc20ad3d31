/*
 * Spawns heal visuals on the target and refreshes its gauge. It finishes after more than 0.3
 * seconds of game time.
 */
using UnityEngine;

public class HealEffect : Effect {
	private const float duration = 0.3f;
	private float createdAt;
	
	public HealEffect(Unit target) {
		BattleResource.Instance.CreateHealEffect(target.gameObject);
		target.RefreshGauge();
		createdAt = Time.time;
	}
	
	public override bool IsFinished() {
		return Time.time - createdAt > duration;
	}
}
