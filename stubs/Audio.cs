// Stand-in for the game's audio managers (MusicManager, SoundFXManager): no sound is played; each call prints one
// line naming the clip.
using System;

public static class MusicManager {
	public static void Play(string name, bool loop = false) {
		Console.WriteLine("music: " + name);
	}
}

public static class SoundFXManager {
	// The two flags the scripts pass do not change what is printed.
	public static void Play(string name, bool flag1 = false, bool flag2 = false) {
		Console.WriteLine("sfx: " + name);
	}

	public static void Stop(string name) {
		Console.WriteLine("sfx stop: " + name);
	}
}
