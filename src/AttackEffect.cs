/*
 * Plays out one attack as a timed sequence and reports completion through IsFinished, which the
 * caller polls. The constructor starts Process on Battle.Instance, because this class has no
 * coroutine host of its own. Process waits for the ability's own effect, then shows hit motions
 * and critical labels. After 0.1 seconds it shows damage numbers and refreshes gauges, and after a
 * further 0.4 seconds it clears the enemy's attack balloon.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AttackEffect : Effect {
	
	private AttackAbility ability;
	private Unit attacker;
	private Dictionary<Unit, Damage> damages;
	private bool finished;

	public AttackEffect(Unit attacker, Dictionary<Unit, Damage> damages, AttackAbility ability) {
		this.ability = ability;
		this.attacker = attacker;
		this.damages = damages;
		Battle.Instance.StartCoroutine(Process());
	}
	
	IEnumerator Process() {
        if(attacker is Enemy) {
            ((Enemy)attacker).ReadyToAttackBalloon = true;
            ((Enemy)attacker).RefreshSleepCountLabel();
        } 
        yield return Battle.Instance.StartCoroutine(ability.ProcessEffect(attacker, damages));
        // Motions play only for hits; misses still get a number below, where the success flag
        // shows them as a miss.
        foreach(KeyValuePair<Unit, Damage> pair in damages) {
            if(pair.Value.success) {
                pair.Key.PlayDamageMotion();
            }
        }
        foreach(KeyValuePair<Unit, Damage> pair in damages) {
            if(pair.Value.success && pair.Value.critical) {
                BattleResource.Instance.CreateCriticalLabel(pair.Key);
            }
        }

        yield return new WaitForSeconds(0.1f);
        foreach(KeyValuePair<Unit, Damage> pair in damages) {
            BattleResource.Instance.CreateDamageNumber(pair.Key, pair.Value.value, pair.Value.success);
            pair.Key.RefreshGauge();
        }
	
        Battle.Instance.RefreshUI();
        
		yield return new WaitForSeconds(0.4f);
        if(attacker is Enemy) {
            ((Enemy)attacker).ReadyToAttackBalloon = false;
            ((Enemy)attacker).HideSleepCountLabel();
        }
		finished = true;	
	}
	
	public override bool IsFinished() {
		return finished;
	}
}
