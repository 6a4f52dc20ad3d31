// Stand-in for the Unity engine (UnityEngine): Random.
namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// 0 to 1, both included.
		public static float value { get { return (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1)); } }

		// The maximum is excluded; an empty range gives min.
		public static int Range(int min, int max) { return max > min ? min + generator.Next(max - min) : min; }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
