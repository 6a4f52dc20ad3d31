using UnityEngine;

/// <summary>
/// The player's level and equipment. experience is the total earned, compared with
/// Constants.levelExperiences.
/// </summary>
public class PlayerStatus {
	public int level = 1;
	public int experience;
	public Equipment weapon;
	public Equipment shield;

	public int MaxHP       { get { return 16 + 4 * level; } }
	public int BaseAttack  { get { return 4 + level; } }
	public int BaseDefense { get { return 2 + level / 2; } }
	public int Attack      { get { return BaseAttack + weapon.attack; } }
	public int Defense     { get { return BaseDefense + shield.defense; } }

	public void TryLevelUp() {
		while (level < Constants.maxLevel && experience >= Constants.levelExperiences[level + 1]) {
			level++;
		}
	}

	public int ExperienceToNextLevel() {
		return level < Constants.maxLevel ? Mathf.Max(0, Constants.levelExperiences[level + 1] - experience) : 0;
	}

	public float ExperienceToNextLevelProgress() {
		return ExperienceToNextLevelProgress(level, experience);
	}

	/// <summary>
	/// 0 at the start of the level to 1 at the next; 0 at the highest level, which has no next
	/// (BattleResult counts a bar that ends at 1 as a level gained).
	/// </summary>
	public static float ExperienceToNextLevelProgress(int level, int experience) {
		if (level >= Constants.maxLevel) {
			return 0;
		}
		int from = Constants.levelExperiences[level];
		return Mathf.Clamp01((float)(experience - from) / (Constants.levelExperiences[level + 1] - from));
	}
}
