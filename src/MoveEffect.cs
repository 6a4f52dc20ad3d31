/*
 * Tweens a unit linearly to the goal cell's unit position over 0.1 seconds, turning it toward that
 * point and playing its move motion. It reports finished once those 0.1 seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class MoveEffect : Effect {

	private const float duration = 0.1f;
	
	private float createdAt;
	
	public MoveEffect (Unit target, Point2 goal) {
		var pos = StageUtil.UnitPosition(goal.x, goal.y);
		iTween.MoveTo(target.gameObject, new Hashtable {
			{"position", pos},
			{"time", duration},
			{"easetype", iTween.EaseType.linear},
		});
        
		createdAt = Time.time;
		
		target.LookAt(pos);		
		target.PlayMoveMotion(0.2f);
	}
	
	public override bool IsFinished() {
		return Time.time - createdAt > duration;
	}
}
