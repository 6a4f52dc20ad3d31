// Stand-in for the sign-in / leaderboard / achievement service (GameSocial): no player is signed in here, so the
// calls that need one call back false; the scores and achievements sent are kept. Each call prints one line.
using System;
using System.Collections.Generic;

public class GameSocial {
	static GameSocial sInstance;

	public static GameSocial Instance {
		get { return sInstance ?? (sInstance = new GameSocial()); }
	}

	readonly Dictionary<int, long> mLeaderboards = new Dictionary<int, long>();
	readonly Dictionary<int, float> mAchievements = new Dictionary<int, float>();

	// Last score sent to each board, last percent sent for each achievement.
	public IReadOnlyDictionary<int, long> Leaderboards {
		get { return mLeaderboards; }
	}

	public IReadOnlyDictionary<int, float> Achievements {
		get { return mAchievements; }
	}

	public void Init(Action<bool> callback) {
		Console.WriteLine("social: init");
		if (callback != null) callback(false);
	}

	public void SaveLeaderboard(int board, long score) {
		Console.WriteLine("social: leaderboard " + board + " " + score);
		mLeaderboards[board] = score;
	}

	public void SaveAchievement(int id, float percent) {
		Console.WriteLine("social: achievement " + id + " " + percent);
		mAchievements[id] = percent;
	}

	public void ShowAchievement(Action<bool> callback) {
		Console.WriteLine("social: show achievements");
		if (callback != null) callback(false);
	}

	public void ShowLeaderBoard(Action<bool> callback) {
		Console.WriteLine("social: show leaderboard");
		if (callback != null) callback(false);
	}
}
