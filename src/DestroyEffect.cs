/*
 * Removes defeated enemies in stages and reports completion through IsFinished. The constructor
 * sorts units into junior and senior lists and records which ones evolve, keyed by their center
 * cell. Process then waits a frame, removes juniors after 0.5 seconds, and gives seniors a longer
 * shake-and-explosion sequence. Last, it spawns any evolved enemies while the background is
 * dimmed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DestroyEffect : Effect {

	private Vector3 playerPosition;
	
	private List<Unit> juniorUnits = new List<Unit>();
	private List<Unit> seniorUnits = new List<Unit>();
	private Dictionary<Point2, EnemyType> evolvedEnemies = new Dictionary<Point2, EnemyType>();

	private bool finished;
	
	public DestroyEffect(ICollection<Unit> units, Vector3 playerPosition) {
        this.playerPosition = playerPosition;
		// Each element is cast to Enemy, so every unit passed must be one. Two evolvable enemies
		// sharing a center cell would make Add throw.
		foreach(Enemy unit in units) {
			if(unit.senior) {
				seniorUnits.Add(unit);
			} else {
                juniorUnits.Add(unit);
			}
            if(unit.evolvable) {
                evolvedEnemies.Add(unit.position.Center, unit.evolve);
            }
		}
		Battle.Instance.StartCoroutine(Process());
	}
	
	IEnumerator Process() {
		yield return null;
		if(juniorUnits.Count != 0) {
			foreach(Unit unit in juniorUnits) {
				BattleResource.Instance.CreateDestroyEffect(unit.pivot.transform.position);
				unit.PlayDestroyMotion();
			}

			yield return new WaitForSeconds(0.5f);

			foreach(Unit unit in juniorUnits) {
				Destroy(unit.gameObject);
			}
		}

		if(seniorUnits != null && seniorUnits.Count > 0) {
			foreach(Unit unit in seniorUnits) {
				unit.PlayDestroyMotion();
			}
			
			// Seniors take 1.0 second in all: the shake starts 0.2 s after the motion, the boss
			// explosion and camera shake follow 0.5 s later, and removal comes 0.3 s after that.
			yield return new WaitForSeconds(0.2f);

			foreach(Unit unit in seniorUnits) {
				iTween.ShakePosition(unit.gameObject, new Vector3(0.2f, 0, 0), 1f);
			}
			yield return new WaitForSeconds(0.5f);
			
			foreach(Unit unit in seniorUnits) {
				BattleResource.Instance.CreateBossDestroyEffect(unit.pivot.transform.position);
			}
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(0, 0.4f, 0), 1f);
			
			yield return new WaitForSeconds(0.3f);
			
			foreach(Unit unit in seniorUnits) {
				Destroy(unit.gameObject);
			}
		}
		
        if(evolvedEnemies != null && evolvedEnemies.Count > 0) {

            // Evolution adds 8 seconds: a 1 s pause, a 2 s fade to dark, the new enemies facing
            // the player's position, 2 s more, then a 1 s fade back.
            yield return new WaitForSeconds(1.0f);
			
            Battle.Instance.TweenBackgroundLight(1, 0, 2.0f);
            yield return new WaitForSeconds(2.0f);
			
            foreach(KeyValuePair<Point2, EnemyType> pair in evolvedEnemies) {
                Enemy evolved = Battle.Instance.CreateEnemy(pair.Value, pair.Key);
                evolved.PlayEvolveMotion();
                evolved.LookAt(playerPosition);
            }
			
            yield return new WaitForSeconds(2.0f);
            Battle.Instance.TweenBackgroundLight(0, 1, 1.0f);
            yield return new WaitForSeconds(1.0f);
        }

		finished = true;
	}
	
	public override bool IsFinished() {
		return finished;
	}
}
