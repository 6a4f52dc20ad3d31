/*
 * Runs one dungeon stage as a turn loop on a grid. Ready resets the state and calls Build, which
 * places the cells, the player, the enemies and the items of the current floor, and also builds
 * the walkability maps used for pathfinding. Once a wipe re-enables the component, Update moves a
 * State machine forward. Action points pay for moves and attacks, and the loop pauses while any
 * effect in the effects list is still playing. Reaching the goal with the key loads the next floor
 * or shows the result screen, and a player HP of 0 or less starts FailProcess.
 */
using UnityEngine;
using JALTATOR;
using System;
using System.Collections;
using System.Collections.Generic;
using GameKit;

public class Battle : MonoBehaviour {
		/// <summary>
		/// A click made while effects are playing is kept and still used as a command if the player
		/// becomes ready within this many seconds of real time.
		/// </summary>
		const float precedeInputDuration = 0.5f;
		
		[SerializeField]
		GameObject playerPrefab  = null;
		[SerializeField]
		GameObject goalPrefab    = null;
		[SerializeField]
		BattleUI UI              = null;
		[SerializeField]
		BattleInput input        = null;
		[SerializeField]
		CellOverlay cellOverlay  = null;
		[SerializeField]
		SpriteRenderer background = null;
		[SerializeField]
		SpriteRenderer ground     = null;

		/// <summary>
		/// Turn phases. Command waits for input or hands out action points, and Move steps the
		/// player and then the enemies. MoveAnimation checks the goal and item pickups after a
		/// move. Attack queues attacks, and AttackAnimation resolves deaths and one queued attack
		/// per pass.
		/// </summary>
		public enum State {
				Command,
				Move,
				MoveAnimation,
				Attack,
				AttackAnimation,
		}

		static Battle mInstance;
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and
		/// after it is destroyed.
		/// </summary>
		public static Battle Instance {
				get;
				private set;
		}
		
		void Awake(){
				Instance = this;
		}
		
		void OnDestroy(){
				Instance = null;
		}

		JALTATOR.Player player;
		List<Enemy> enemies = new List<Enemy>();
		List<Item> items = new List<Item>();
		public Cell[,]  Cells {
				get;
				private set;
		}
		/// <summary>
		/// Cell value 1 means a walker may stand there and 0 means it may not; holes and walls are
		/// both 0.
		/// </summary>
		int[,] landCellWeights;
		/// <summary>
		/// 1 where a flying unit may stand and 0 where it may not; flyers cross holes, not walls.
		/// </summary>
		int[,] airCellWeights;
		/// <summary>
		/// A copy of landCellWeights where a cell is 1 only if the whole 2x2 block starting at that
		/// cell is walkable. Size-2 units use it for their minimum corner.
		/// </summary>
		int[,] landCellWeightsForDoubleSize;
		public int PlayerDamageCount {
				get;
				set;
		}
		public Cell GoalObject {
				get;
				private set;
		}
		public GameObject DisposableObject {
				get;
				private set;
		}
		
		/// <summary>
		/// Checked again on every pass of the Update loop. Only RemoveAllObjects resets it to
		/// Command.
		/// </summary>
		State state = State.Command;
		GameObject stageObject;
		
		/// <summary>
		/// A queue of pending attacks. AttackAnimation resolves index 0 and removes it, one per
		/// pass.
		/// </summary>
		List<AttackAction> attackActions = new List<AttackAction>();
		/// <summary>
		/// Counts cleared floors, so the first floor is 0. It is passed to BuildFloor and to the
		/// wipe, and it drives CurrentFloor and IsFinalFloor.
		/// </summary>
		int passedFloorCount = 0;
		Stage stage;
		List<IntRect> rooms;
		/// <summary>
		/// Adds up damage taken across every floor of the stage. Build does not reset it, so
		/// StarCount rates the whole run.
		/// </summary>
		int totalPlayerDamageCount = 0;
		int experience = 0;
		int money = 0;
		
		/// <summary>
		/// The stage is assigned after Initialize, because Initialize clears it. Build then needs
		/// it to create floor 0.
		/// </summary>
		public void Ready(BattleArgument arg){
				Initialize();
				this.stage = arg.stage;
				Build();
				
				// Update does nothing until this callback sets enabled, so no turn can run while
				// the wipe covers the screen.
				BattleWipe.WipeOut(passedFloorCount, delegate {
						enabled = true;
				});
		}
		
		/// <summary>
		/// Resets every per-run counter, the pending effects and the deferred drop rewards before
		/// the first floor is built.
		/// </summary>
		void Initialize(){
				stage = null;
				passedFloorCount = 0;
				totalPlayerDamageCount = 0;
				experience = 0;
				money = 0;
				PlayerDamageCount = 0;
				effects.Clear();
				stackMoney = 0;
				stackExperience = 0;
				dropStack.Clear();
				
				UI.Initialize ();
				RemoveAllObjects();
		}
		
		/// <summary>
		/// Destroys everything placed for a floor and returns the state machine to Command with an
		/// empty attack queue. Enemies, items and the player are also parented under
		/// DisposableObject, which is destroyed last.
		/// </summary>
		public void RemoveAllObjects(){
				state = State.Command;
				attackActions.Clear();
				
				if(stageObject != null){
						Destroy(stageObject);
						stageObject = null;
				}
				
				Cells = new Cell[Constants.stageWidth, Constants.stageHeight];
				for(int x=0; x < Constants.stageWidth; x++){
						for(int y=0; y < Constants.stageHeight; y++){
								Cells[x, y] = null;
						}
				}
				
				GoalObject = null;

				if(player != null){
						Destroy(player.gameObject);
						player = null;
				}

				foreach(var e in enemies){
						Destroy(e.gameObject);
				}
				enemies.Clear();
				
				foreach(var i in items){
						Destroy(i.gameObject);
				}
				items.Clear();

				// Clears the overlay so no highlight from the previous floor stays on screen.
				cellOverlay.Set(Color.clear, new Point2(0, 0));
				
				if(DisposableObject != null){
						Destroy(DisposableObject);
						DisposableObject = null;
				}
		}
		
		/// <summary>
		/// Turns the floor layout from stage.BuildFloor into objects, and fills the walk maps at
		/// the same time. Every cell must be filled here, because later code reads Cells[x, y].type
		/// without a null check.
		/// </summary>
		void Build(){
				RemoveAllObjects();
		
				if(DisposableObject == null){
						DisposableObject = new GameObject("DisposableObject");
						DisposableObject.transform.parent = transform;
				}
			
				// The layout depends on passedFloorCount, so each floor index gets its own layout.
				var floor = stage.BuildFloor(passedFloorCount);
				Area area = Entity.Instance.areas[stage.area];

				rooms = floor.rooms;

				Cells = new Cell[Constants.stageWidth, Constants.stageHeight];

				landCellWeights = new int[7, 7];
				airCellWeights  = new int[7, 7];

				background.sprite = area.background;
				background.color = Color.white;

				ground.sprite = area.ground;
				ground.color = Color.white;
				
				// ステージオブジェクトを設置
				stageObject = new GameObject("Stage");
				stageObject.transform.parent = DisposableObject.transform;
				for (int x=0; x<Constants.stageWidth; x++) {
						for (int y=0; y<Constants.stageHeight; y++) {
								bool isGoal = (floor.goalPosition.x == x && floor.goalPosition.y == y);
								Vector3 cellPos = StageUtil.CellPosition (x, y);
								
								GameObject cellPrefab;
								// Prefab choice for each cell. The goal comes first, then floor
								// cells. A non-floor cell gets the wall-top prefab when floor lies
								// directly at y+1, or the wall-bottom prefab when floor lies at
								// y-1, and only if the area provides that prefab. Otherwise it
								// gets the plain wall prefab.
								if (isGoal) {
										cellPrefab = goalPrefab;
								} else if (floor.cells [x, y] == CellType.Floor) {
										cellPrefab = Entity.Instance.areas [stage.area].cellPrefab;
								} else if (y < floor.cells.GetLength (1) - 1 && floor.cells [x, y + 1] == CellType.Floor && area.wallTopPrefab != null) {
										cellPrefab = area.wallTopPrefab;
								} else if (y > 0 && floor.cells [x, y - 1] == CellType.Floor && area.wallBottomPrefab != null) {
										cellPrefab = area.wallBottomPrefab;
								} else {
										cellPrefab = area.wallPrefab;
								}

								GameObject obj = UnityEngine.Object.Instantiate (cellPrefab, cellPos, Quaternion.identity) as GameObject;
								Cell cell = obj.GetComponent<Cell> ();
								cell.Position = new Point2 (x, y);
										
								Cells [x, y] = cell;
										
								obj.transform.parent = stageObject.transform;

								cell.type = floor.cells [x, y];
								cell.isGoal = isGoal;
								cell.transform.localScale = new Vector3 (1, 1, Constants.cellAspect);
										
								if (isGoal) {
										GoalObject = cell;
								}
										
								// Any cell type other than Hole or Wall counts as floor for both
								// walkers and flyers.
								if (floor.cells [x, y] == CellType.Hole) {
										// 穴
										landCellWeights [x, y] = 0;
										airCellWeights [x, y] = 1;
								} else if (floor.cells [x, y] == CellType.Wall) {
										// 壁
										landCellWeights [x, y] = 0;
										airCellWeights [x, y] = 0;
								} else {
										// 床
										airCellWeights  [x, y] = 1;
										landCellWeights [x, y] = 1;
								}
						}
				}
			
				// ダブルサイズのコストマップを生成
				landCellWeightsForDoubleSize = (int[,])landCellWeights.Clone();
				// Multiplying the four 0/1 values acts as a logical AND. For example, if (2,3),
				// (3,3) and (3,4) are 1 but (2,4) is 0, then the double-size value at (2,3) is 0.
				for (int x=0; x<landCellWeightsForDoubleSize.GetLength(0)-1; x++) {
						for (int y=0; y<landCellWeightsForDoubleSize.GetLength(1)-1; y++) {
								landCellWeightsForDoubleSize[x, y] = (landCellWeights[x, y]*landCellWeights[x+1, y] * landCellWeights[x, y+1] * landCellWeights[x+1, y+1]);
						}
				}
				
				// The last row and the last column would make a 2x2 block stick out of the grid,
				// so they are forced to 0.
				for (int x=0; x<landCellWeightsForDoubleSize.GetLength(0); x++) {
						landCellWeightsForDoubleSize[x, landCellWeightsForDoubleSize.GetLength(1)-1] = 0;
				}
				for (int y=0; y<landCellWeightsForDoubleSize.GetLength(1); y++) {
						landCellWeightsForDoubleSize[landCellWeightsForDoubleSize.GetLength(0)-1, y] = 0;
				}

				GameObject playerObject = UnityEngine.Object.Instantiate(playerPrefab, StageUtil.UnitPosition(floor.playerPosition.x, floor.playerPosition.y), Quaternion.identity) as GameObject;
				player = playerObject.GetComponent<JALTATOR.Player>();
				playerObject.transform.parent = DisposableObject.transform;

				// The unit's footprint starts at the floor's spawn cell, and the prefab's size
				// sets both its width and its height.
				player.position = new IntRect(floor.playerPosition.x, floor.playerPosition.y, player.size, player.size);

				foreach (var type in floor.enemies) {
						CreateEnemy(type.Value, type.Key);
				}

				// Items go through TryCreateItem, so an item placed on a non-floor cell, or on a
				// cell that already holds an item, is silently skipped.
				foreach (var type in floor.items) {
						TryCreateItem(type.Value, type.Key);
				}

				RefreshCellOverlay();
		}
		
		public void RefreshUI(){
				UI.Refresh(player, money, CurrentFloor, stage.FloorCount);
		}
		
		public void PlayGettingPotionEffect(Vector3 itemPos, Action callback){
				UI.PlayGettingHealItemEffect(Camera.main.WorldToScreenPoint(itemPos), callback);
		}
		
		/// <summary>
		/// One-based for display. For example, passedFloorCount 0 shows floor 1.
		/// </summary>
		public int CurrentFloor {
				get {
						return 1 + passedFloorCount;
				}
		}
		
		/// <summary>
		/// True when the current floor is the last one. For example, with passedFloorCount 2 and
		/// FloorCount 3, 3 &gt;= 3 is true.
		/// </summary>
		public bool IsFinalFloor {
				get {
						return (passedFloorCount+1) >= (stage.FloorCount);
				}
		}
		
		/// <summary>
		/// Rates the damage taken over the whole run as a share of max HP. For example, 12 damage
		/// against 30 max HP gives 0.4, which is 2 stars. Float division by a max HP of 0 gives
		/// Infinity or NaN, and both fall through to 1 star.
		/// </summary>
		public int StarCount {
				get {
						var maxHP = GameData.Instance.playerStatus.MaxHP;
						float ratio = (float)totalPlayerDamageCount / (float)maxHP;
						if(ratio < 0.33f){
								return 3;
						} else if(ratio < 0.66f){
								return 2;
						} else {
								return 1;
						}
				}
		}

		/// <summary>
		/// Animations that block the turn loop. While any effect is unfinished, Update stops
		/// advancing the state.
		/// </summary>
		List<Effect> effects = new List<Effect>();
		/// <summary>
		/// Runs as many state transitions as it can within one frame. It stops when an effect
		/// starts playing, when the component is disabled, or when the Command phase waits for
		/// input.
		/// </summary>
		void Update(){
				// Any click cancels the rest of a multi-cell walk, so the player stops after the
				// step in progress.
				if(input.GetMouseButtonDown()){
						player.MoveScheme.Clear();
				}

				while(true){
						RefreshEffects();

						bool hasEffects = effects.Count > 0;
						// The click is buffered rather than dropped, and the Command phase may use
						// it once the effects end.
						if(hasEffects){
								if(input.GetMouseButtonDown()){
										mPrecedeInput = input.MousePosition;
										mPrecedeInputTime = Time.realtimeSinceStartup;
								}
								break;
						}
						
						// Checked after the effects, so finishing effects on the goal or on death
						// still play before the loop stops.
						if(!enabled){
								break;
						}

						// Refreshed on every pass. The AttackAnimation branch below first pays out
						// the rewards and drops that the previous pass deferred, so they appear
						// only after that pass's DestroyEffect has finished.
						RefreshUI();

						// エンドフェイズをシミュレート
						if(state == State.AttackAnimation){
								// ドロップアイテムを生成
								experience += stackExperience;
								money      += stackMoney;
								foreach(var drop in dropStack){
										TryCreateItem(drop.Value, drop.Key);
								}
								stackExperience = 0;
								stackMoney      = 0;
								dropStack.Clear();
					
								// プレイヤー死亡判定
								if(player.HP <= 0){
										// Disabling the component does not end this pass. Dead
										// enemies are still collected, and the loop breaks at the
										// enabled check on its next iteration.
										StartCoroutine(FailProcess());
										enabled = false;
								}

								// 死亡した敵を取り除く
								var destroyUnits = new List<Unit>();
								// The index only advances when an enemy survives, because RemoveAt
								// shifts the next enemy into slot i.
								for(int i = 0; i < enemies.Count; ){
										if(enemies[i].HP <= 0){
												stackExperience += enemies[i].GetExperience();
												stackMoney      += enemies[i].money;
												
												if(enemies[i].dropSuccess
														&& !dropStack.ContainsKey(enemies[i].position.Center)){
														// Only one drop is kept per cell in each pass. A
														// second enemy dying at the same center loses its
														// drop.
														dropStack.Add(enemies[i].position.Center, enemies[i].drop);
												}

												destroyUnits.Add(enemies[i]);
												enemies.RemoveAt(i);

												// Any kill refills the player's charge gauge
												// completely.
												player.ChargeLevel = player.MaxChargeLevel;
										} else {
												i++;
										}
								}
					
								// Deaths take priority over the attack queue. The queue waits
								// until the DestroyEffect finishes, and the next pass then pays
								// out the stacked rewards.
								if(destroyUnits.Count > 0){
										effects.Add(new DestroyEffect(destroyUnits, player.pivot.transform.position));
								} else if(attackActions.Count > 0){
										var attack = attackActions[0];
										var targetList = attack.ability.FindAllTargets(attack.attacker, attack.targetCell);
										// An attacker that died earlier in the queue, or an
										// ability with no targets, skips the damage, but the
										// action is still removed below.
										if(attack.attacker != null
												&& attack.attacker.HP > 0
												&& targetList != null){
												var damageList = new Dictionary<Unit, Damage>();
												foreach(var target in targetList){
														var damage = attack.ability.GenerateDamage(attack.attacker, target);
														damageList.Add(target, damage);
														// Damage also wakes the target. When the player is
														// hit, any planned walk is cancelled, the damage is
														// counted for StarCount, and the charge rises by
														// one.
														if(damage.success){
																target.HP -= damage.value;
																target.Sleep = false;

																if(target == player){
																		player.MoveScheme.Clear();

																		// プレイヤーの場合はダメージ量を累積し、チャージゲージを増やす
																		totalPlayerDamageCount += damage.value;

																		if(player.ChargeLevel < player.MaxChargeLevel){
																				player.ChargeLevel ++;
																		}
																}
														}
												}
												effects.Add(new AttackEffect(attack.attacker, damageList, attack.ability));

												// Called only when the attack was actually carried
												// out.
												attack.ability.OnExecuted(attack.attacker);
										}
										// Removed whether or not it was carried out, so a broken
										// action cannot block the queue.
										attackActions.RemoveAt(0);
								} else {
										// With no deaths and no queued attacks left, the turn goes
										// back to movement.
										state = State.Move;
								}
						}
						
						// コマンドを選択している間の処理
						else if(state == State.Attack){
								// Action points of 2 or more are needed for any action. If no unit
								// has them, the turn returns to Command so points can be handed
								// out.
								if(!SomeUnitsAreReadyToAction()){
										state = State.Command;
								} else {
										RefreshEnemiesSleepCountLabel();
										
										// The player's queued attack costs the same 2 points as a
										// move.
										if(player.AttackScheme != null){
												attackActions.Add(player.AttackScheme);
												player.ActionPoint -= 2;
												
												player.AttackScheme = null;
										}
								
										// Enemies that can use an ability queue it against the
										// player's center cell. They pay 2 action points and their
										// attack points reset to 0.
										foreach(var enemy in enemies){
												if(enemy.ActionPoint >= 2){
														var ability = enemy.SelectAbility(player.position);
														if(ability != null){
																var action = new AttackAction();
																action.attacker = enemy;
																action.targetCell = player.position.Center;
																action.ability = ability;

																attackActions.Add(action);
																enemy.ActionPoint -= 2;
																enemy.AttackPoint = 0;
														}
												}
										}
										
										state = State.AttackAnimation;
								}
						}

						// プレイヤーの移動アニメーションが終了したイベントを取得
						else if(state == State.MoveAnimation){
								// Only the goal cell under the player's minimum corner is checked,
								// and the goal does nothing without the key. The component is
								// disabled right away so no further turns run during the wipe.
								if(Cells[player.position.x, player.position.y].isGoal
										&& player.HasKey){
										enabled = false;
										
										if(IsFinalFloor){
												BattleResultWipe.WipeIn (delegate {
														Locator.SharedInstance.ActivateController<BattleResultController>(new BattleResultArgument(true, money, experience, stage, StarCount));
												}, true);
										} else {
												// On a non-final floor, the next floor is built
												// while the screen is covered, and play resumes once
												// the wipe-out finishes.
												BattleWipe.WipeIn(delegate{
														passedFloorCount ++;
														Build();

														BattleWipe.WipeOut (passedFloorCount, delegate {
																enabled = true;
														});
												});
										}
								}

								// アイテム取得判定
								var item = FindItemByPosition(player.position.x, player.position.y);
								// Each item type is handled differently. Key and Potion leave
								// their objects to their effects instead of destroying them here.
								if(item != null){
										switch(item.type){
										case ItemType.Key:
												items.Remove(item);
												player.HasKey = true;

												effects.Add(new GettingKeyEffect(item.gameObject));

												break;
										// Queues a cell-magic attack on the player's own cell. It
										// adds 2 action points because the Attack phase subtracts
										// 2 when it queues the attack.
										case ItemType.CellMagic:
												Destroy(item.gameObject);
												items.Remove(item);
			
												player.AttackScheme = new AttackAction();
												player.AttackScheme.ability = player.cellMagic;
				
												player.AttackScheme.attacker = player;
												player.AttackScheme.targetCell = player.position.Center;

												player.ActionPoint += 2;
			
												SoundFXManager.Play("CellMagic", false, false);
			
												SoundFXManager.Play("Item", false, false);

												break;
										case ItemType.AttackUp:
												Destroy(item.gameObject);
												items.Remove(item);
				
												player.AttackBuff = true;
				
												effects.Add(new BuffEffect(player));
			
												SoundFXManager.Play("Item", false, false);

												break;
										case ItemType.DefenseUp:
												Destroy(item.gameObject);
												items.Remove(item);
				
												player.DefenseBuff = true;
				
												effects.Add(new BuffEffect(player));

												SoundFXManager.Play("Item", false, false);

												break;
										case ItemType.SpeedUp:
												Destroy(item.gameObject);
												items.Remove(item);
				
												// This sets how many action points each Command tick
												// adds. At 4, a single tick pays for two 2-point
												// actions.
												player.actionPointSpeed = 4;
				
												effects.Add(new BuffEffect(player));
			
												SoundFXManager.Play("Speedup", false, false);

												break;
										case ItemType.Potion:
												// The potion count is capped at 9. At the cap the
												// item stays on the floor and can be picked up
												// later.
												if(GameData.Instance.potionCount < 9){
														items.Remove(item);
			
														GameData.Instance.potionCount ++;
														effects.Add(new GettingPotionEffect(item.gameObject));
												}
												break;
					
										case ItemType.CellPotion:
												Destroy(item.gameObject);
												items.Remove(item);
													
												player.HP = player.MaxHP;
													
												effects.Add(new HealEffect(player));
												
												SoundFXManager.Play("Item", false, false);
												break;
					
										default:
												Debug.LogError("wrong item");
												break;
										}
								}
								// Attacks are checked after every move, so enemies that became
								// able to use an ability act in the same round.
								state = State.Attack;
								continue;
						}
								
						// コマンド実行フェイズ
						else if(state == State.Move){
								// Refreshing the labels and the overlay here means the highlights
								// match positions from before this step.
								if(!SomeUnitsAreReadyToAction()){
										state = State.Command;
								} else {
										RefreshEnemiesSleepCountLabel();
										RefreshCellOverlay();
										
										// プレイヤーを移動させる
										bool recognizeCompleateMove = false;
										// With 2 or more points but no planned path, the player
										// idles and the state returns to Command. In that case
										// enemies do not move this pass.
										if(player.ActionPoint >= 2){
												if(player.MoveScheme.Count > 0){
														IntRect rect = player.position;
														rect.x = player.MoveScheme[0].x;
														rect.y = player.MoveScheme[0].y;
										
														// A step into an occupied cell cancels the whole
														// path and waits for new input, instead of waiting
														// for the unit to move away.
														if(FindUnitByPosition(rect, player) == null){
																player.position = new IntRect(rect.x, rect.y, player.position.width, player.position.height);
																player.MoveScheme.RemoveAt(0);
																player.ActionPoint -= 2;

																if(player.ChargeLevel < player.MaxChargeLevel){
																		player.ChargeLevel ++;
																}

																effects.Add(new MoveEffect (player, new Point2(player.position.x, player.position.y)));

																recognizeCompleateMove = true;
														} else {
																player.MoveScheme.Clear();
																state = State.Command;
														}
												} else {
														state = State.Command;
												}
										} else {
												// A player without enough points does not block the
												// round. Enemies still move.
												recognizeCompleateMove = true;
										}

										if(recognizeCompleateMove){
												state = State.MoveAnimation;
										
												// 敵の移動と取得目的地を算出する
												foreach(var enemy in enemies){
														// Enemies with an available ability stay in place so
														// the Attack phase can use it. Every other enemy
														// with enough points pays 2, even if it cannot move
														// or its step is blocked.
														if(enemy.ActionPoint >= 2
																&& enemy.SelectAbility(player.position) == null){
																enemy.ActionPoint -= 2;
								
																if(enemy.movable){
																		DistanceMap<Point2> distance;
																		if(enemy.fourDirectionsMove){
																				distance = Create4DirectionsRouteGraphWithUnit(enemy).ComputeDistancesFrom(new Point2(enemy.position.x, enemy.position.y));
																		} else {
																				distance = Create8DirectionsRouteGraphWithUnit(enemy).ComputeDistancesFrom(new Point2(enemy.position.x, enemy.position.y));
																		}
																		
																		// The player's cell carries extra cost but is not
																		// removed from the graph. If it is unreachable, the
																		// nearest reachable cell in the ring around the
																		// player becomes the target instead. If no ring cell
																		// is reachable, the target stays the player's
																		// center.
																		Point2 dest = player.position.Center;
														
																		// ゴールを検索
																		if(!distance.distanceMap.ContainsKey(dest)){
																				var aroundGoalCells = ComputeAroundGoalCells(player, enemy);
																				int minDistance = int.MaxValue;
																				
																				foreach(var cell in aroundGoalCells){
																						if(distance.distanceMap.ContainsKey(cell)
																								&& distance.distanceMap[cell] < minDistance){
																								minDistance = distance.distanceMap[cell];
																								dest.x = cell.x;
																								dest.y = cell.y;
																						}
																				}
																		}
														
																		// The route starts at the enemy's own cell, so index
																		// 1 is the single step taken this turn. A null route
																		// leaves the enemy where it is.
																		var routes = distance.ComputeRouteTo(dest);
																		if(routes != null){
																				var newPosition = enemy.position;
																				newPosition.x = routes[1].x;
																				newPosition.y = routes[1].y;
																
																				// The whole footprint is checked against the other
																				// units, so a 2x2 enemy cannot step into any
																				// overlap.
																				if(FindUnitByPosition(newPosition, enemy) == null){
																						enemy.position = newPosition;
																						effects.Add(new MoveEffect(enemy, new Point2(enemy.position.x, enemy.position.y)));
																				}
																		}
																}
														}
												}
										}
								}
						}

						// プレイヤーの行動を待つ
						else if(player.ActionPoint >= 2){
								// Plans that are already set skip input. A walk keeps going one
								// cell per round, and a queued attack goes straight to Attack.
								if(player.MoveScheme.Count > 0){
										state = State.Move;
								} else if(player.AttackScheme != null){
										state = State.Attack;
								} else {
										// Only a buffered click younger than precedeInputDuration
										// is used. Holding the mouse after a press that began on a
										// cell overrides it with the current pointer position.
										Nullable<Vector3> precedeInput = null;
										if(mPrecedeInput.HasValue 
												&& (Time.realtimeSinceStartup - mPrecedeInputTime <= precedeInputDuration)){
												precedeInput = mPrecedeInput;
										}
					
										if(input.GetMouseButton() && RaycastCell(input.StartMousePosition) != null){
												precedeInput = input.MousePosition;
										}

										if(precedeInput.HasValue){
												mPrecedeInput = null;
												Cell cell = RaycastCell(precedeInput.Value);
												if(cell != null){
														// A click on another unit attacks it if the player
														// has an ability that reaches it. Otherwise the
														// player takes one step along the 8-direction route
														// toward it.
														Unit unit = FindUnitByPosition(new IntRect(cell.Position.x, cell.Position.y, 1, 1), player);
														if(unit != null){
																var attackAbility = player.SelectAttackAbility (unit.position);
																if(attackAbility == null) {
																		Graph<Point2> routeGraph = Create8DirectionsRouteGraphWithUnit(player);
																		var distance = routeGraph.ComputeDistancesFrom(player.position.Center);
																		var routes = distance.ComputeRouteTo(cell.Position);
																		if (routes != null) {
																				player.MoveScheme = new List<Point2>() {
																						routes [1]
																				};
																				state = State.Move;
																		}
																} else {
																		var attack = new AttackAction();
																		attack.attacker = player;
																		attack.targetCell = unit.position.Center;
																		attack.ability = attackAbility;
												
																		player.AttackScheme = attack;
																		state = State.Attack;
																}
														} else {
																// With no enemies left, the whole route is planned
																// so one click walks the full path. While enemies
																// remain, only the first step is taken, so each
																// click moves one cell.
																if(enemies.Count == 0){
																		var distance = Create8DirectionsRouteGraphWithUnit(player).ComputeDistancesFrom(player.position.Center);
																		var routes = distance.ComputeRouteTo(cell.Position);
																		if(routes != null){
																				routes.RemoveAt(0); // 始点となる現在の位置を削る
																				player.MoveScheme = routes;
																				state = State.Move;
																		}
																} else {
																		var distance = Create8DirectionsRouteGraphWithUnit(player).ComputeDistancesFrom(player.position.Center);
																		var routes = distance.ComputeRouteTo(cell.Position);
																		if(routes != null){
																				player.MoveScheme = new List<Point2>(){ routes[1] }; // 始点となる現在の位置を削る
																				state = State.Move;
																		}
																}
														}
												}
										}
								}
								// Waits for the next frame whether or not a plan was made. A state
								// set above takes effect on the next Update.
								break;

						} else {
								// A tick in the Command phase. A sleeping player gains no points,
								// and each awake enemy gains both attack points and action points.
								if(!player.Sleep){
										player.ActionPoint += player.actionPointSpeed;
								}

								// Every enemy whose center lies in the same room as the player's
								// center wakes up.
								foreach(var room in rooms){
										if(room.Contains(player.position.Center.x, player.position.Center.y)){
												foreach(var enemy in enemies){
														if(room.Contains(enemy.position.Center.x, enemy.position.Center.y)){
																enemy.Sleep = false;
														}
												}
										}
								}
								foreach(var enemy in enemies){
										if(enemy.Sleep){
												// This finds the closest pair of cells between the
												// two footprints. For example, a player at (3,3) and
												// a 2x2 enemy at (4,4) give a gap of 1 on each axis,
												// so a diagonal contact also wakes the enemy.
												Point2 p = player.position.NearestPointTo(enemy.position);
												Point2 e = enemy.position.NearestPointTo(p);
												if(Mathf.Abs(p.x - e.x) <= 1 && Mathf.Abs(p.y - e.y) <= 1){
														enemy.Sleep = false;
												}
										}
										
										if(!enemy.Sleep){
												// The balloon shows whether the enemy had enough
												// attack points before this tick's increase.
												enemy.ReadyToAttackBalloon = (enemy.AttackPointShortage == 0);
												enemy.AttackPoint ++;
												enemy.ActionPoint += enemy.actionPointSpeed;
										}
								}
				
								RefreshCellOverlay();
								RefreshEnemiesSleepCountLabel();
	
								state = State.Move;
						}
				}
		}
		
		/// <summary>
		/// Casts from the main camera through a screen point. It returns null on a miss, or when
		/// the hit object has no Cell component.
		/// </summary>
		Cell RaycastCell(Vector3 screenPos){
				Ray ray = Camera.main.ScreenPointToRay(screenPos);
				RaycastHit raycastHit;
				if(Physics.Raycast(ray, out raycastHit)){
						return raycastHit.transform.GetComponent<Cell>();
				}
				return null;
		}
		
		/// <summary>
		/// Sleeping enemies keep their labels as they are.
		/// </summary>
		public void RefreshEnemiesSleepCountLabel(){
				foreach(var enemy in enemies){
						if (!enemy.Sleep) {
								enemy.RefreshSleepCountLabel();
						}
				}
		}

		// 座標(x, y)上に存在するユニットを取得する
		public Unit FindUnitByPosition(IntRect pos, Unit ignoreUnit){
				// The player is checked first, then the enemies in list order, and the first
				// footprint that overlaps is returned. ignoreUnit lets a unit test a move without
				// colliding with itself.
				if(ignoreUnit != player && player.position.Overlaps(pos)){
						return player;
				}
				
				foreach(var enemy in enemies){
						if(ignoreUnit != enemy && enemy.position.Overlaps(pos)){
								return enemy;
						}
				}
				
				return null;
		}
		
		/// <summary>
		/// Items are matched by exact cell, and the first match is returned.
		/// </summary>
		public Item FindItemByPosition(int x, int y){
				foreach(var item in items){
						if(item.Position.x == x && item.Position.y == y){
								return item;
						}
				}
				
				return null;
		}
		
		/// <summary>
		/// The enemy is parented under DisposableObject so the next RemoveAllObjects destroys it.
		/// </summary>
		public Enemy CreateEnemy(EnemyType type, Point2 pos){
				GameObject obj = UnityEngine.Object.Instantiate(Entity.Instance.enemies[type], StageUtil.UnitPosition(pos.x, pos.y), Quaternion.identity) as GameObject;
				Enemy enemy = obj.GetComponent<Enemy>();
				enemy.position = new IntRect(pos.x, pos.y, enemy.size, enemy.size);
				enemies.Add(enemy);
				obj.transform.parent = DisposableObject.transform;
				
				return enemy;
		}
		
		/// <summary>
		/// Rewards from enemies that died in one pass. They are held here until the following
		/// AttackAnimation pass.
		/// </summary>
		Dictionary<Point2, ItemType> dropStack = new Dictionary<Point2, ItemType>();
		int stackMoney = 0;
		int stackExperience = 0;

		/// <summary>
		/// Returns null without placing anything when the target cell is not floor.
		/// </summary>
		Item TryCreateItem(ItemType type, Point2 pos){
				// 穴
				if(Cells[pos.x, pos.y].type != CellType.Floor){
						return null;
				}

				// An existing item blocks a new one, except for ItemType.None. A None item
				// replaces the old item: the old one is destroyed, and a None item is then created
				// in its place.
				var oldItem = FindItemByPosition(pos.x, pos.y);
				if(oldItem != null){
						if(type == ItemType.None){
								items.Remove(oldItem);
								Destroy(oldItem.gameObject);
						} else {
								return null;
						}
				}
			
				// アイテムを置く
				GameObject obj = UnityEngine.Object.Instantiate(Entity.Instance.items[type], StageUtil.CellPosition(pos.x, pos.y), Quaternion.identity) as GameObject;
				Item item = obj.GetComponent<Item>();
				item.Position = pos;
				items.Add(item);
				obj.transform.parent = DisposableObject.transform;

				return item;
		}
		
		/// <summary>
		/// Every straight step costs 100.
		/// </summary>
		public Graph<Point2> Create4DirectionsRouteGraphWithUnit(Unit unit){
				Dictionary<Point2, int> directionCosts = new Dictionary<Point2, int>(4){
						{ new Point2(+1, 0), 100 },
						{ new Point2(0, +1), 100 },
						{ new Point2(-1, 0), 100 },
						{ new Point2(0, -1), 100 },
				};
				return CreateRouteGraphWithUnit(directionCosts, unit);
		}

		/// <summary>
		/// Diagonal steps cost 110. For example, reaching (1,1) costs 110 diagonally against 200 in
		/// two straight steps, so diagonals are used when they shorten the path.
		/// </summary>
		public Graph<Point2> Create8DirectionsRouteGraphWithUnit(Unit unit){
				Dictionary<Point2, int> directionCosts = new Dictionary<Point2, int>(4){
						{ new Point2(+1, 0), 100 },
						{ new Point2(0, +1), 100 },
						{ new Point2(-1, 0), 100 },
						{ new Point2(0, -1), 100 },
						{ new Point2(+1, +1), 110 },
						{ new Point2(-1, +1), 110 },
						{ new Point2(-1, -1), 110 },
						{ new Point2(+1, -1), 110 },
				};
				return CreateRouteGraphWithUnit(directionCosts, unit);
		}
		
		/// <summary>
		/// Builds a pathfinding graph for one unit from a cloned cost map, so the shared maps are
		/// never changed. Other units add cost to cells, and corner-cutting around walls is
		/// removed.
		/// </summary>
		public Graph<Point2> CreateRouteGraphWithUnit(Dictionary<Point2, int> directionCosts, Unit unit){
				int[,] cost;
				// Size 2 takes priority. A 2x2 flyer therefore still uses the land-based
				// double-size map.
				if(unit.size == 2){
						cost = (int[,])landCellWeightsForDoubleSize.Clone();
				} else if(unit.moveType == MoveType.Air){
						cost = (int[,])airCellWeights.Clone();
				} else {
						cost = (int[,])landCellWeights.Clone();
				}

				if(unit != player){ // プレイヤーを障害物とするコストマップを生成
						// The player's footprint is widened by the mover's size into every origin
						// cell that would overlap it. For example, a 2x2 mover and a player at
						// (5,5) give (4..5, 4..5). Only nonzero cells get +100, the cost of one
						// straight step.
						for(int x = player.position.xMin - unit.position.width + 1; x <= player.position.xMax; x++){
								for(int y = player.position.yMin - unit.position.height + 1; y <= player.position.yMax; y++){
										if(x >= 0 && y >= 0 && cost[x, y] != 0){
												cost[x, y] += 100;
										}
								}
						}
				}

				foreach (var enemy in enemies) { // 敵を障害物とするコストマップを生成
						if(unit != enemy){
								for(int x = enemy.position.xMin - unit.position.width + 1; x <= enemy.position.xMax; x++){
										for(int y = enemy.position.yMin - unit.position.height + 1; y <= enemy.position.yMax; y++){
												if(x >= 0 && y >= 0 && cost[x, y] != 0){
														cost[x, y] += 100;
												}
										}
								}
						}
				}

				var graph = GraphUtil.ConvertToGraph(cost, directionCosts);	// コストマップをグラフに変換
				
				// 斜めの壁抜け防止
				for(int x = 0; x < Cells.GetLength(0); x++){
						for(int y = 0; y < Cells.GetLength(1); y++){
								// For each wall, the link between each neighbouring pair of its
								// four orthogonal neighbours is removed, so a diagonal move cannot
								// slip past the wall's corner.
								if(Cells[x, y].type == CellType.Wall){
										Point2 right = new Point2(x + 1, y    );
										Point2 over  = new Point2(x    , y + 1);
										Point2 left  = new Point2(x - 1, y    );
										Point2 under = new Point2(x    , y - 1);
					
										graph.DoubleOrderedUnlink(right, over);
										graph.DoubleOrderedUnlink(over, left);
										graph.DoubleOrderedUnlink(left, under);
										graph.DoubleOrderedUnlink(under, right);
								}
						}
				}
				
				return graph;
		}
				
		/// <summary>
		/// The player is always at index 0, followed by the enemies in list order.
		/// </summary>
		public List<Unit> AllUnits(){
				var unit = new List<Unit>(enemies.Count + 1);
				unit.Add(player);
				foreach(var enemy in enemies){
						unit.Add(enemy);
				}
				return unit;
		}
		
		/// <summary>
		/// True if the player or any enemy has the 2 points that an action costs.
		/// </summary>
		public bool SomeUnitsAreReadyToAction(){
				if(player.ActionPoint >= 2){
						return true;
				}
				
				foreach(var enemy in enemies){
						if(enemy.ActionPoint >= 2){
								return true;
						}
				}
				return false;
		}
		
		/// <summary>
		/// Lists the cells just outside the block of mover origins that would overlap the target.
		/// Corners are not included. For example, two 1x1 units at (5,5) give (5,4), (5,6), (4,5)
		/// and (6,5).
		/// </summary>
		static public List<Point2> ComputeAroundGoalCells(Unit target, Unit mover){
				int xMin = target.position.xMin - mover.position.width + 1;
				int xMax = target.position.xMax;
				int yMin = target.position.yMin - mover.position.height + 1;
				int yMax = target.position.yMax;
				
				var cells = new List<Point2>((xMax - xMin + 1 + yMax - yMin + 1) * 2 + 1);
				for(int i = xMin; i <= xMax; i++){
						cells.Add(new Point2(i, yMin - 1));
						cells.Add(new Point2(i, yMax + 1));
				}
				
				for(int i = yMin; i <= yMax; i++){
						cells.Add(new Point2(xMin - 1, i));
						cells.Add(new Point2(xMax + 1, i));
				}
				return cells;
		}
		
		/// <summary>
		/// Potions can only be used in the Command phase and when HP is below max. The reduced
		/// count is saved right away.
		/// </summary>
		public void OnPressPotionButton(){
				if(state == State.Command
						&& GameData.Instance.potionCount > 0
						&& player.HP < player.MaxHP){
						GameData.Instance.potionCount --;
						player.HP = player.MaxHP;
						SaveData.Save (GameData.Instance);
					
						effects.Add(new HealEffect(player));
				}
		}
		
		/// <summary>
		/// Removes finished effects in place, and only advances the index when an effect is kept.
		/// </summary>
		void RefreshEffects(){
				for(int i = 0; i < effects.Count; ){
						if(effects[i].IsFinished()){
								effects.RemoveAt(i);
						} else {
								i++;
						}
				}
		}
		
		/// <summary>
		/// Floor cells show white and other cells show clear. Cells the player can reach are
		/// tinted, and each stores its offset from the player's position.
		/// </summary>
		void RefreshCellOverlay(){
				var movable = (enemies.Count > 0) ? ComputePlayerMovableCell() : new HashSet<Point2>();
		
				Color[,] colors = new Color[Constants.stageWidth, Constants.stageHeight];
				Point2[,] directions = new Point2[Constants.stageWidth, Constants.stageHeight];
				for(int x = 0; x < colors.GetLength(0); x++){
						for(int y = 0; y < colors.GetLength(1); y++){
								directions[x, y] = new Point2(0, 0);
								if(Cells[x, y].type == CellType.Floor){
										colors[x, y] = Color.white;
								} else {
										colors[x, y] = Color.clear;
								}

								if(movable.Contains(new Point2(x, y))){
										directions[x, y] = new Point2(x - player.position.x, y - player.position.y);
										colors[x, y] = Constants.movableCellColor;
								}
						}
				}

				cellOverlay.Set(colors, directions);
		}
		
		/// <summary>
		/// Builds the player's 8-direction graph and keeps each destination whose route list
		/// contains the player's center cell.
		/// </summary>
		public HashSet<Point2> ComputePlayerMovableCell(){
				var result = new HashSet<Point2>();
				var routeGraph = Create8DirectionsRouteGraphWithUnit(player);
				var distance = routeGraph.ComputeDistancesFrom(player.position.Center);
				
				foreach(var route in distance.routes){
						if(route.Value.Contains(player.position.Center)){
								result.Add(route.Key);
						}
				}

				return result;
		}
		
		/// <summary>
		/// The death motion plays for one second of scaled time, and then the result screen opens
		/// as a failure with 0 stars.
		/// </summary>
		IEnumerator FailProcess(){
				player.PlayDestroyMotion();

				yield return new WaitForSeconds (1.0f);
				
				BattleResultWipe.WipeIn (delegate {
						Locator.SharedInstance.ActivateController<BattleResultController>(new BattleResultArgument(false, money, experience, stage, 0));
				}, false);
		}
		
		/// <summary>
		/// The tween value is used as a grey tint on both the background and the ground. 1 keeps
		/// the sprites unchanged and lower values darken them.
		/// </summary>
		public void TweenBackgroundLight(float from, float to, float time){
				ValueTween.Create(from, to, time, delegate(float t) {
						background.color = new Color(t, t, t);
						ground.color = new Color(t, t, t);
				});
		}
		
		/// <summary>
		/// The screen position of a click buffered during effects. It is cleared once it is used,
		/// and mPrecedeInputTime records when it happened.
		/// </summary>
		Nullable<Vector3> mPrecedeInput = null;
		float mPrecedeInputTime = 0;
}
