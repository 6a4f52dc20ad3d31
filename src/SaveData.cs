using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps GameData as one JSON object under one PlayerPrefs key.
/// </summary>
public static class SaveData {
	const string key = "SaveData";

	public static void Save(GameData data) {
		var dic = new Dictionary<string, object> {
			{ "level", data.playerStatus.level },
			{ "experience", data.playerStatus.experience },
			{ "weapon", data.playerStatus.weapon.id },
			{ "shield", data.playerStatus.shield.id },
			{ "money", data.money },
			{ "potionCount", data.potionCount },
			{ "stamina", data.stamina.value },
			{ "staminaChargedAt", data.stamina.chargedAt },
			{ "staminaDailyChargedAt", data.stamina.dailyChargedAt },
			{ "stars", data.stars },
			{ "tryCountTillClear", data.tryCountTillClear },
		};
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(dic));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// What Save wrote, for GameData.Deserialize, or null when nothing was saved.
	/// </summary>
	public static Dictionary<string, JsonElement> TryLoad() {
		if (!PlayerPrefs.HasKey(key)) {
			return null;
		}
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(PlayerPrefs.GetString(key));
	}
}
