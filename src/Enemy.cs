/*
 * Enemy unit with stats set in the inspector. HP is kept as damage taken away from max hp. An
 * ability can be chosen only once AttackPoint reaches attackPointCost, and the sleep-count label
 * shows how far off that is. Whether the enemy drops an item is rolled once in Awake. Experience
 * scales a per-level table value.
 */
using UnityEngine;

public class Enemy : Unit {
	[SerializeField] private int hp;
	[SerializeField] private int attack;
	[SerializeField] private int defense;            
	public bool fourDirectionsMove = false;
	
	// 敵の強さを表す値
	[Range(1, 99)] public int level;
	
	public int AttackPoint { get; set; }
	
	private int damageCount;	// バトルで蓄積したダメージ量
	public bool ReadyToAttackBalloon { get; set; }
	
	[Range(0, 10)] [SerializeField] private float experience = 1.0f;	// 経験値

	public AttackAbility ability;
	public int money;
	public bool dropSuccess 	{ get; private set; }
	public ItemType drop;

	[Range(0, 100)] [SerializeField] private int dropProbability;
	public bool movable 		= true;
	public bool evolvable;
	public EnemyType evolve;
	public bool senior;
	private SleepNumber sleepCountLabel;
	
	void Awake() {
		// Calls Unit.Awake explicitly so the animator and Renderer are set up before Start uses
		// them.
		base.Awake();
		// Random.Range(0, 100) returns 0 to 99, so dropProbability 30 succeeds on 30 of the 100
		// values. 0 never drops and 100 always does.
		dropSuccess 		= (dropProbability > Random.Range(0, 100));
	}
	
	void Start() {
		// 体力ゲージの作成
		GameObject obj = (GameObject)Instantiate(BattleResource.Instance.unitLifeGaugePrefab);
		obj.transform.parent 		= transform;
		obj.transform.position 		= Renderer.transform.position;
		obj.transform.localScale 	= Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		gauge 						= obj.GetComponent<Gauge>();
		
		// AP監視ラベルの作成		
		GameObject sleepCountLabelObj 	= (GameObject)Instantiate(BattleResource.Instance.sleepCountPrefab);
		sleepCountLabelObj.transform.parent 		= transform;
		// The label's offset is scaled by size, so a size-2 enemy doubles it.
		sleepCountLabelObj.transform.position 		= Renderer.transform.position + BattleResource.Instance.sleepCountPrefab.transform.localPosition * size;
		sleepCountLabel 							= sleepCountLabelObj.GetComponent<SleepNumber>();
		
		ReadyToAttackBalloon 	= false;
		Sleep 					= true;
	}
	
	public override int HP {
		get 				{ return hp - damageCount; }
		// Stores damage, not HP. For example, hp 20 with HP set to 15 gives damageCount 5.
		set 				{ damageCount = hp - value; }
	}
	public override int MaxHP			{ get { return hp; } }
	public override int Attack			{ get { return attack; } }
	public override int Defense			{ get { return defense; } }
	
	[Range(1, 5)] [SerializeField] 
	private int attackPointCost = 3;
	/// <summary>
	/// With cost 3, AP 1 gives 2 and AP 5 gives 0.
	/// </summary>
	public int AttackPointShortage 	{ get { return Mathf.Max(0, attackPointCost - AttackPoint); } }
	public AttackAbility SelectAbility(IntRect targetCell) {
		// アビリティのAPを満たしていないなら、
		// アビリティは選択できない
		if (AttackPointShortage > 0) {
			return null;
		}
		
		if (ability.IsAttackable(this, targetCell)) {
			return ability;
		}
		return null;
	}
	
	public int GetExperience() {
		// level indexes the table directly, and the result is truncated. A table value of 10 with
		// experience 1.5 gives 15.
		return (int)(Constants.enemyExperiences[level] * experience);
	}
	
	public void HideSleepCountLabel() {
		sleepCountLabel.gameObject.SetActive(false);
	}
	public void RefreshSleepCountLabel() {
		sleepCountLabel.gameObject.SetActive(true);
		if (ReadyToAttackBalloon) {
			sleepCountLabel.Set(0);
		} else {
			// Shows the shortage plus one, so an enemy whose AP is full shows 1. Only the balloon
			// state shows 0.
			sleepCountLabel.Set(AttackPointShortage + 1);
		}
		sleepCountLabel.Refresh();
	}
	
	public void PlayEvolveMotion() {
		animator.SetTrigger("Evolve");
	}
}
