/*
 * Spawns buff visuals on the target and finishes once more than 0.3 seconds of game time have
 * passed.
 */
using UnityEngine;

public class BuffEffect : Effect {
	private const float duration = 0.3f;
	private float createdAt;
	
	public BuffEffect(Unit target) {
		BattleResource.Instance.CreateBuffEffect(target.gameObject);
		createdAt = Time.time;
	}
	
	public override bool IsFinished() {
		return Time.time - createdAt > duration;
	}
}
