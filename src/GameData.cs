using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// The player's progress, one per run. A new game starts at level 1 with the cheapest weapon and
/// shield.
/// </summary>
public class GameData {
	static GameData mInstance;
	/// <summary>
	/// Created on first use; set to null to start a new run (the next use makes a new game).
	/// </summary>
	public static GameData Instance {
		get { return mInstance ?? (mInstance = new GameData()); }
		set { mInstance = value; }
	}

	public PlayerStatus playerStatus = new PlayerStatus();
	public int money;
	public int potionCount = 3;
	public Stamina stamina = new Stamina();
	/// <summary>
	/// Stars by stage id; a stage is cleared once it has an entry.
	/// </summary>
	public Dictionary<int, int> stars = new Dictionary<int, int>();
	/// <summary>
	/// Failures by stage id.
	/// </summary>
	public Dictionary<int, int> tryCountTillClear = new Dictionary<int, int>();

	public GameData() {
		playerStatus.weapon = Cheapest(Entity.Instance.weapons.Values);
		playerStatus.shield = Cheapest(Entity.Instance.shields.Values);
	}

	static Equipment Cheapest(IEnumerable<Equipment> equipments) {
		return equipments.OrderBy(e => e.price).FirstOrDefault();
	}

	/// <summary>
	/// The highest cleared stage + 1, at most the last stage.
	/// </summary>
	public int UnlockedStage {
		get {
			int cleared = stars.Count > 0 ? stars.Keys.Max() : 0;
			return System.Math.Min(cleared + 1, Entity.Instance.stages.Keys.Max());
		}
	}

	public int ComputeTotalStarCount() {
		return stars.Values.Sum();
	}

	/// <summary>
	/// Restores what SaveData.TryLoad read; equipment is found by id in Entity.
	/// </summary>
	public void Deserialize(Dictionary<string, JsonElement> dic) {
		playerStatus.level = dic["level"].GetInt32();
		playerStatus.experience = dic["experience"].GetInt32();
		playerStatus.weapon = Entity.Instance.weapons[dic["weapon"].GetInt32()];
		playerStatus.shield = Entity.Instance.shields[dic["shield"].GetInt32()];
		money = dic["money"].GetInt32();
		potionCount = dic["potionCount"].GetInt32();
		stamina.value = dic["stamina"].GetInt32();
		stamina.chargedAt = dic["staminaChargedAt"].GetDateTime();
		stamina.dailyChargedAt = dic["staminaDailyChargedAt"].GetDateTime();
		stars = dic["stars"].Deserialize<Dictionary<int, int>>();
		tryCountTillClear = dic["tryCountTillClear"].Deserialize<Dictionary<int, int>>();
	}
}
