/*
 * Abstract base for battle units. Awake caches the Animator and the child "Renderer", clears the
 * sleep and buff flags, and turns the unit toward the world origin. Subclasses supply Attack,
 * Defense, HP and MaxHP. RefreshGauge pushes HP/MaxHP to the gauge that a subclass creates.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public abstract class Unit : MonoBehaviour {
	/// <summary>
	/// Player shows the speed icon only when this is above the default of 2.
	/// </summary>
	[Range(1,4)] public int actionPointSpeed = 2;
	[Range(0,1)] public float hitProbability = 1;
	[Range(0,1)] public float criticalProbability;
	[Range(1,2)] public int size = 1;
	public MoveType moveType;
	
	public IntRect position { get; set; }						// 現在位置。X[0..?]、Y[0..?]
	
	protected Gauge gauge;
	
	public int ActionPoint { get; set; }
	public bool Sleep { get; set; }								// 非アクティブ状態か否か
	
	protected Animator animator { get; set; }
	
	public GameObject Renderer { get; private set; }							// ユニットの見た目のエンティティ
	
	[SerializeField] public GameObject pivot;
	
	public bool AttackBuff { get; set; }
	public bool DefenseBuff { get; set; }
	
	public abstract int Attack { get; }
	public abstract int Defense { get; }
	
	public abstract int HP { get; set; }
	public abstract int MaxHP { get; }
	
	protected void Awake() {
		animator 					= GetComponent<Animator>();
		Renderer					= transform.FindChild("Renderer").gameObject;
		Sleep						= false;
		AttackBuff					= false;
		DefenseBuff					= false;
		
		// Needs Renderer, so it has to run after Renderer is set on the line above.
		LookAt(Vector3.zero);
	}
	
	// ゲージを最新状態に更新する
	public void RefreshGauge() {
		if (gauge != null) {
			// Float division, so 15 of 20 HP gives 0.75. Gauge clamps the result to 0 to 1.
			gauge.SetValue((float)HP / (float)MaxHP);
		}
	}

	// 左右のみ
	public void LookAt(Vector3 pos) {
		// Facing is set by the sign of the Renderer's x scale. A target to the right gives a
		// negative scale, one to the left a positive scale, and an equal x leaves it unchanged.
		// Abs keeps the size.
		if (transform.position.x < pos.x) {
			Renderer.transform.localScale = new Vector3(-Mathf.Abs(Renderer.transform.localScale.x), Renderer.transform.localScale.y, Renderer.transform.localScale.z);
		} else if (transform.position.x > pos.x) {
			Renderer.transform.localScale = new Vector3( Mathf.Abs(Renderer.transform.localScale.x), Renderer.transform.localScale.y, Renderer.transform.localScale.z);
		}
	}
	
	// モーションを再生する
	public virtual void PlayDamageMotion() {
		if (animator != null) {
			animator.SetTrigger("Damage");
		}
		SoundFXManager.Play("Damage", true, false);
	}
	
	// モーションを再生する
	public virtual void PlayDestroyMotion() {
		if (animator != null) {
			animator.SetTrigger("Destroy");
		}
	}
	
	// モーションを再生する
	public virtual void PlayAttackMotion(int level, System.Action callback) {
	}
	
	// モーションを再生する
	public virtual void PlayMoveMotion(float duration) {
	}
}
