/*
 * The player's battle unit. Its stats come from GameData.Instance.playerStatus, and its HP is that
 * max minus Battle.Instance.PlayerDamageCount. ChargeLevel selects both the slash ability and the
 * charge effect that plays. Update times the move motion, keeps the charge effects in step and
 * sets the buff icon. The attack animation reports its hit through PlayerSound, which calls the
 * callback given to PlayAttackMotion.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace JALTATOR {
	public class Player : Unit {
		[SerializeField] private AttackAbility[]		slashes;
		public AttackAbility cellMagic;
		[SerializeField] private ParticleSystem[]		chargeEffects;
		[SerializeField] private SpriteRenderer			buffIconRenderer;
		[SerializeField] private Sprite 				attackUpIcon;
		[SerializeField] private Sprite 				defenseUpIcon;
		[SerializeField] private Sprite 				speedUpIcon;
		
		// プレイヤーが歩く予定の経路（暫定）
		public List<Point2> MoveScheme { get; set; }
		
		// プレイヤーが攻撃を仕掛ける予定の経路（暫定）
		public AttackAction AttackScheme { get; set; }
		
		public bool HasKey { get; set; }
		
		// 溜め段階
		public int ChargeLevel { get; set; }
		
		private Animator SpriteAnimator { get; set; }
		private float MoveMotionDuration { get; set; }
		
		private void Start() {
			SpriteAnimator					= transform.FindChild("Renderer/Sprite").GetComponent<Animator>();
			MoveScheme 						= new List<Point2>();
			HasKey							= false;
			ChargeLevel 					= 0;
			MoveMotionDuration				= 0;
			
			RefreshGauge();
		}
		
		/// <summary>
		/// After PlayMoveMotion(duration) the timer counts down. Once it drops below zero,
		/// FinishMoveMotion runs every frame.
		/// </summary>
		private void Update() {
			// 移動モーションが再生されていた場合は処理する
			MoveMotionDuration -= Time.deltaTime;
			if (MoveMotionDuration < 0) {
				FinishMoveMotion();
			}
			
			// Effect i belongs to ChargeLevel i + 1, so level 0 shows none and level 2 plays index
			// 1. All effects stop once HP is 0 or less.
			foreach (var i in Enumerable.Range(0, chargeEffects.Length)) {
				if (i + 1 == ChargeLevel && HP > 0) {
					// 同じ溜めレベルの演出が再生されていない場合は再生する
					if (!chargeEffects[i].isPlaying) {
					    chargeEffects[i].Play();
					}
				} else {
					chargeEffects[i].Stop();
				}
			}

			// When several buffs are active, the later checks win: speed over defense over attack.
			if (AttackBuff) {
				buffIconRenderer.sprite = attackUpIcon;
			}
			if (DefenseBuff) {
				buffIconRenderer.sprite = defenseUpIcon;
			}
			// actionPointSpeed defaults to 2 in Unit, so only a raised speed shows the icon.
			if (actionPointSpeed > 2) {
				buffIconRenderer.sprite = speedUpIcon;
			}
		}
		
		public AttackAbility SelectAttackAbility(IntRect targetCell) {
			// ChargeLevel indexes slashes directly, so it has to stay between 0 and
			// MaxChargeLevel.
			if (slashes[ChargeLevel].IsAttackable(this, targetCell)) {
				return slashes[ChargeLevel];
			}
			return null;
		}
		
		override public int Attack 			{ get { return GameData.Instance.playerStatus.Attack; } }		
		override public int Defense 		{ get { return GameData.Instance.playerStatus.Defense; } }		
		override public int MaxHP 			{ get { return GameData.Instance.playerStatus.MaxHP; } }		
		override public int HP 				{ get { return GameData.Instance.playerStatus.MaxHP - Battle.Instance.PlayerDamageCount; }
											  // Stores damage. For example, MaxHP 50 with HP set
											  // to 30 gives PlayerDamageCount 20.
											  set { Battle.Instance.PlayerDamageCount = GameData.Instance.playerStatus.MaxHP - value; } }
		
		public int MaxChargeLevel	{ get { return slashes.Length - 1; } }

		override public void PlayDamageMotion() {
			if (SpriteAnimator != null) {
				SpriteAnimator.SetTrigger("Damage");
			}
			SoundFXManager.Play("Damage", true, false);
		}
		
		override public void PlayAttackMotion(int level, System.Action callback) {
			if (SpriteAnimator != null) {
				// PlayerSound.OnAttack later calls this callback. If SpriteAnimator is null, no
				// callback is stored.
				animationEventProcessor.SetCallback(callback);
				SpriteAnimator.Play("Attack" + level);
			}
		}
		
		override public void PlayMoveMotion(float duration) {
			if (SpriteAnimator != null) {
				SpriteAnimator.SetTrigger("StartMove");
			}
			SoundFXManager.Play("Move", true, false);
			// Update counts this down and then triggers FinishMove.
			MoveMotionDuration = duration;
		}
		
		override public void PlayDestroyMotion() {
			if (SpriteAnimator != null) {
				SpriteAnimator.SetTrigger("Die");
			}
		}

		[SerializeField] PlayerSound animationEventProcessor;
		
	    private void FinishMoveMotion() {
			if (SpriteAnimator != null) {
				SpriteAnimator.SetTrigger("FinishMove");
			}
		}

		public void PlayMoveMotion() {
			if (SpriteAnimator != null) {
				// float.MaxValue never reaches zero in Update, so the walk keeps going until
				// StopMoveMotion.
				MoveMotionDuration = float.MaxValue;
				SpriteAnimator.SetTrigger("StartMove");
			}
		}

		public void StopMoveMotion() {
			if (SpriteAnimator != null) {
				SpriteAnimator.SetTrigger("FinishMove");
			}
		}
	}
}
