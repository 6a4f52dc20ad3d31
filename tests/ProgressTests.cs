/*
 * Checks the player's progress rules: level from experience thresholds, stamina that recharges
 * over time and once per day, what the shop lets the player buy, and game data surviving a save
 * and reload through the PlayerPrefs file. ProgressContent builds a small Entity with three
 * weapons, two shields, three enemies and three stages and registers it as "Entity". A GameData
 * created after that starts with weapon 1 and shield 1 from this set, as the shop test asserts.
 * The save test points PlayerPrefs at a temporary file and restores the default path when it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A small content set registered as the Resources asset "Entity".
/// </summary>
static class ProgressContent {
	/// <summary>
	/// Weapon 2 costs 100 with no stars needed. Weapon 3 costs 300 and needs a star count of 2. The
	/// item with id 1 of each kind is free.
	/// </summary>
	public static Entity Register() {
		var entity = ScriptableObject.CreateInstance<Entity>();
		entity.weapons.Add(1, Equip(1, EquipmentType.Weapon, 0, 0, 2));
		entity.weapons.Add(2, Equip(2, EquipmentType.Weapon, 100, 0, 5));
		entity.weapons.Add(3, Equip(3, EquipmentType.Weapon, 300, 2, 9));
		entity.shields.Add(1, Equip(1, EquipmentType.Shield, 0, 0, 1));
		entity.shields.Add(2, Equip(2, EquipmentType.Shield, 100, 0, 3));
		// Each enemy object goes through MakeAsset between BeginLoad and EndLoad before it is put
		// in the table. Zako0 has size 1 and the other two have size 2.
		EngineLoop.BeginLoad();
		foreach (var type in new[] { EnemyType.Zako0, EnemyType.Zako1, EnemyType.Boss0 }) {
			var go = new GameObject(type.ToString());
			go.AddComponent<Enemy>().size = type == EnemyType.Zako0 ? 1 : 2;
			EngineLoop.MakeAsset(go);
			entity.enemies.Add(type, go);
		}
		EngineLoop.EndLoad();
		for (int id = 1; id <= 3; id++) {
			var stage = ScriptableObject.CreateInstance<Stage>();
			stage.id = id;
			entity.stages.Add(id, stage);
		}
		Resources.Register("Entity", entity);
		return entity;
	}

	static Equipment Equip(int id, EquipmentType type, int price, int starCount, int value) {
		var e = ScriptableObject.CreateInstance<Equipment>();
		e.id = id;
		e.type = type;
		e.price = price;
		e.starCount = starCount;
		// The last argument becomes attack for a weapon and defense for anything else.
		if (type == EquipmentType.Weapon) e.attack = value; else e.defense = value;
		return e;
	}
}

public class ProgressTests {
	[Fact]
	public void LevelFollowsExperienceThresholds() {
		// Experience one point below levelExperiences[3] leaves the player at level 2, one point
		// short of level 3, so the progress is just under 1.
		var status = new PlayerStatus { experience = Constants.levelExperiences[3] - 1 };
		status.TryLevelUp();
		Assert.Equal(2, status.level);
		Assert.Equal(1, status.ExperienceToNextLevel());
		Assert.InRange(status.ExperienceToNextLevelProgress(), 0.9f, 0.999f);
		int hp = status.MaxHP, attack = status.BaseAttack;
		// One more point reaches the threshold exactly: level 3 with progress back at 0, and both
		// MaxHP and BaseAttack grow.
		status.experience++;
		status.TryLevelUp();
		Assert.Equal(3, status.level);
		Assert.Equal(0f, status.ExperienceToNextLevelProgress());
		Assert.True(status.MaxHP > hp && status.BaseAttack > attack);
		// BattleResult's bar start: the level before the battle with the experience before it.
		Assert.Equal(0.5f, PlayerStatus.ExperienceToNextLevelProgress(2, (Constants.levelExperiences[2] + Constants.levelExperiences[3]) / 2));
		// The largest possible experience stops at level 99. It leaves no experience to go and
		// reports progress 0.
		status.experience = int.MaxValue;
		status.TryLevelUp();
		Assert.Equal(99, status.level);
		Assert.Equal(0, status.ExperienceToNextLevel());
		Assert.Equal(0f, status.ExperienceToNextLevelProgress());
	}

	[Fact]
	public void StaminaRechargesOverTimeAndOncePerDay() {
		// Full for a day: the charge counts from when a point is spent.
		var stamina = new Stamina { chargedAt = DateTime.Now.AddDays(-1) };
		// Spending 2 from the full 5 leaves 3. The next point comes about one chargeInterval after
		// the spend.
		stamina.Value -= 2;
		Assert.Equal(3, stamina.Value);
		Assert.InRange(stamina.WillChargeAfter(), Stamina.chargeInterval - 2, Stamina.chargeInterval);
		// Time passes while the game is closed: one whole interval and ten seconds.
		stamina.chargedAt = DateTime.Now.AddSeconds(-Stamina.chargeInterval - 10);
		// One whole interval has passed, so 3 becomes 4. The next point is due about 10 seconds
		// less than a full interval away.
		Assert.Equal(4, stamina.Value);
		Assert.InRange(stamina.WillChargeAfter(), Stamina.chargeInterval - 12, Stamina.chargeInterval - 8);
		stamina.chargedAt = DateTime.Now.AddDays(-1);
		Assert.Equal(5, stamina.Value);

		stamina.Value = 2;
		// The daily bonus adds one point, 2 to 3. A second try on the same day is refused.
		Assert.True(stamina.ChargeOnceDaily());
		Assert.Equal(3, stamina.Value);
		Assert.False(stamina.ChargeOnceDaily());
		// Last bonus a second before midnight: today is a new day.
		stamina.dailyChargedAt = DateTime.Now.Date.AddSeconds(-1);
		Assert.True(stamina.ChargeOnceDaily());
		Assert.Equal(4, stamina.Value);
		// A full stamina keeps the day's bonus.
		stamina.dailyChargedAt = DateTime.Now.AddDays(-1);
		stamina.Value = 5;
		Assert.False(stamina.ChargeOnceDaily());
		// The refusal at full stamina did not use up the day's bonus, so at 4 it is still granted.
		stamina.Value = 4;
		Assert.True(stamina.ChargeOnceDaily());
	}

	[Fact]
	public void ShopSellsByMoneyStarsAndPossession() {
		var entity = ProgressContent.Register();
		var data = GameData.Instance = new GameData();
		Equipment w1 = entity.weapons[1], w2 = entity.weapons[2], w3 = entity.weapons[3], s2 = entity.shields[2];
		Assert.Same(w1, data.playerStatus.weapon);
		Assert.Same(entity.shields[1], data.playerStatus.shield);
		Assert.True(w1.PossessedByPlayer());
		// Weapon 1 is already owned, so it cannot be bought even though its price is 0.
		Assert.False(w1.CanBuy());

		data.money = 99;
		// Weapon 2's price of 100 is over 99 but within 300.
		Assert.False(w2.CanBuy());
		data.money = 300;
		Assert.True(w2.CanBuy());
		data.stars[1] = 1;
		// One star on stage 1 is under weapon 3's star count of 2. Adding a star on stage 2
		// reaches it.
		Assert.False(w3.CanBuy());
		data.stars[2] = 1;
		Assert.True(w3.CanBuy());

		// A stronger weapon makes the weaker ones sold out, but not the shields.
		data.playerStatus.weapon = w3;
		Assert.True(w2.PossessedByPlayer());
		Assert.False(w2.CanBuy());
		Assert.False(s2.PossessedByPlayer());
		Assert.True(s2.CanBuy());
	}

	[Fact]
	public void ProgressSurvivesARestart() {
		var entity = ProgressContent.Register();
		// The temporary file is deleted at once, so the first TryLoad finds no save and returns
		// null.
		string file = Path.GetTempFileName(), other = file + ".other";
		File.Delete(file);
		try {
			PlayerPrefs.FilePath = file;
			Assert.Null(SaveData.TryLoad());
			var data = GameData.Instance = new GameData();
			data.playerStatus.level = 4;
			data.playerStatus.experience = 95;
			data.playerStatus.weapon = entity.weapons[3];
			data.playerStatus.shield = entity.shields[2];
			data.money = 123;
			data.potionCount = 7;
			data.stamina.Value = 2;
			data.stamina.dailyChargedAt = DateTime.Now.AddDays(-2);
			data.stars = new Dictionary<int, int> { { 1, 3 }, { 2, 2 } };
			data.tryCountTillClear = new Dictionary<int, int> { { 3, 4 } };
			var chargedAt = data.stamina.chargedAt;
			SaveData.Save(data);

			// A restart: the prefs are read again from the file into a new game.
			PlayerPrefs.FilePath = other;
			// An empty path gives null, which shows that the load reads from the current FilePath
			// and not from memory.
			Assert.Null(SaveData.TryLoad());
			PlayerPrefs.FilePath = file;
			var loaded = GameData.Instance = new GameData();
			loaded.Deserialize(SaveData.TryLoad());
			Assert.Equal((4, 95, 123, 7), (loaded.playerStatus.level, loaded.playerStatus.experience, loaded.money, loaded.potionCount));
			Assert.Same(entity.weapons[3], loaded.playerStatus.weapon);
			Assert.Same(entity.shields[2], loaded.playerStatus.shield);
			Assert.Equal((2, chargedAt, data.stamina.dailyChargedAt), (loaded.stamina.Value, loaded.stamina.chargedAt, loaded.stamina.dailyChargedAt));
			Assert.Equal(data.stars, loaded.stars);
			Assert.Equal(data.tryCountTillClear, loaded.tryCountTillClear);
			// The total is 3 stars on stage 1 plus 2 on stage 2, which makes 5.
			Assert.Equal(5, loaded.ComputeTotalStarCount());
			Assert.Equal(3, loaded.UnlockedStage);
			loaded.stars[3] = 1;
			// A star on stage 3 still leaves the unlocked stage at 3.
			Assert.Equal(3, loaded.UnlockedStage);
		} finally {
			// Restoring the default path keeps later tests away from the deleted temporary file.
			PlayerPrefs.FilePath = "PlayerPrefs.json";
			File.Delete(file);
		}
	}
}
