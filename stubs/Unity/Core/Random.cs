// Stand-in for the Unity engine's Random (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(1);

		internal static void Reseed(int seed) { rng = new System.Random(seed); }

		// The max is excluded.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * (rng.Next(0, (1 << 24) + 1) / (float)(1 << 24)); }
	}
}
